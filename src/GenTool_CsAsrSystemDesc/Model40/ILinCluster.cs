/*
 * Declares a LIN communication cluster with an optional baud rate and optional J2602 tolerances,
 * each nullable so an unset value stays null. It also holds a list of variants, each created from
 * a protocol name and version.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinCluster

    public interface ILinCluster : ICommunicationCluster
    {
        Int64? BaudRate { get; set; }
        Int64? J2602HeaderTolerance { get; set; }
        Int64? J2602ResponseTolerance { get; set; }

        ILinClusterConditional CreateLinClusterVariant(String protocolName, String protocolVersion);

        List<ILinClusterConditional> LinClusterVariants { get; }
    }

    #endregion ILinCluster
}
