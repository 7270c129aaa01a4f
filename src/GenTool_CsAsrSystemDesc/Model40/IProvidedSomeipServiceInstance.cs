/*
 * Declares a provided SOME/IP service instance with an optional, read-only instance ID and
 * settable, nullable timing and offer values. Its provided event groups are each created from a
 * short name and an event group, and are found by short name.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IProvidedSomeipServiceInstance

    public interface IProvidedSomeipServiceInstance : IAdaptivePlatformServiceInstance
    {
        /// <summary>
        /// Unlike the timing values below, the instance ID has no setter.
        /// </summary>
        Int64? ServiceInstanceId { get; }
        Double? InitialDelayMaxValue { get; set; }
        Double? InitialDelayMinValue { get; set; }
        Double? InitialRepetitionsBaseDelay { get; set; }
        Int64? InitialRepetitionsMax { get; set; }
        Double? OfferCyclicDelay { get; set; }
        Double? RequestResponseDelayMaxValue { get; set; }
        Double? RequestResponseDelayMinValue { get; set; }
        /// <summary>
        /// The offer time-to-live is an Int64 value, while the delays above are doubles.
        /// </summary>
        Int64? ServiceOfferTimeToLive { get; set; }

        ISomeipProvidedEventGroup CreateProvidedEventGroup(String shortName, ISomeipEventGroup eventGroup);

        ISomeipProvidedEventGroup GetProvidedEventGroup(String shortName);
        List<ISomeipProvidedEventGroup> ProvidedEventGroups { get; }
    }

    #endregion IProvidedSomeipServiceInstance
}
