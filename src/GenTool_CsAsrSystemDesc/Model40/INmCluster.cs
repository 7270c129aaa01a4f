/*
 * Declares a network-management cluster under an NM configuration that refers to one communication
 * cluster. It holds NM nodes for CAN, J1939 and FlexRay, and each node kind has its own Create,
 * Get-by-short-name and list members. Each node is created with a controller and the NM ECU it
 * belongs to.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmCluster

    public interface INmCluster : IIdentifiable, IReferrable, IArObject
    {
        INmConfig Parent { get; }

        ICommunicationCluster CommunicationCluster { get; }

        /// <summary>
        /// The channel ID and the sleep-master and synchronizing-network flags are nullable and
        /// settable, so they can be left null.
        /// </summary>
        Int64? NmChannelID { get; set; }
        Boolean? NmChannelSleepMaster { get; set; }
        Boolean? NmSynchronizingNetwork { get; set; }

        ICanNmNode CreateCanNmNode(String shortName, String desc, ICommunicationController controller, INmEcu nmIfEcu);

        ICanNmNode GetCanNmNode(String shortName);
        List<ICanNmNode> CanNmNodes { get; }

        IJ1939NmNode CreateJ1939NmNode(String shortName, String desc, ICommunicationController controller, INmEcu nmIfEcu);

        IJ1939NmNode GetJ1939NmNode(String shortName);
        List<IJ1939NmNode> J1939NmNodes { get; }

        IFlexrayNmNode CreateFlexrayNmNode(String shortName, String desc, ICommunicationController controller, INmEcu nmIfEcu);

        IFlexrayNmNode GetFlexrayNmNode(String shortName);
        List<IFlexrayNmNode> FlexrayNmNodes { get; }
    }

    #endregion INmCluster
}
