/*
 * Declares a required SOME/IP service instance that mirrors the provided one. It has an optional,
 * read-only instance ID and settable version and timing values that stay null when unset. Its
 * required event groups are created and found by short name.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IRequiredSomeipServiceInstance

    public interface IRequiredSomeipServiceInstance : IAdaptivePlatformServiceInstance
    {
        Int64? RequiredServiceInstanceId { get; }
        Int64? RequiredServiceVersionMajor { get; set; }
        Int64? RequiredServiceVersionMinor { get; set; }
        Double? InitialDelayMaxValue { get; set; }
        Double? InitialDelayMinValue { get; set; }
        Double? InitialRepetitionsBaseDelay { get; set; }
        Int64? InitialRepetitionsMax { get; set; }
        /// <summary>
        /// A find time-to-live takes the place of the provided side's offer time-to-live.
        /// </summary>
        Int64? ServiceFindTimeToLive { get; set; }

        ISomeipRequiredEventGroup CreateRequiredEventGroup(String shortName, ISomeipEventGroup eventGroup);

        ISomeipRequiredEventGroup GetRequiredEventGroup(String shortName);
        List<ISomeipRequiredEventGroup> RequiredEventGroups { get; }
    }

    #endregion IRequiredSomeipServiceInstance
}
