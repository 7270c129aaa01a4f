/*
 * Declares the NM configuration root. It creates and finds CAN, J1939 and FlexRay NM clusters,
 * each bound to a communication cluster. It creates CAN and FlexRay cluster couplings without
 * arguments. It also creates NM ECUs linked to an ECU instance. Clusters and ECUs are found by
 * short name, while couplings can only be listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmConfig

    public interface INmConfig : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// A read-only Int64 at configuration level, separate from the per-cluster nullable
        /// NmChannelID.
        /// </summary>
        Int64 MaxNmChannelID { get; }

        ICanNmCluster CreateCanNmCluster(String shortName, String desc, ICommunicationCluster communicationCluster);

        ICanNmCluster GetCanNmCluster(String shortName);
        List<ICanNmCluster> CanNmClusters { get; }

        IJ1939NmCluster CreateJ1939NmCluster(String shortName, String desc, ICommunicationCluster communicationCluster);

        IJ1939NmCluster GetJ1939NmCluster(String shortName);
        List<IJ1939NmCluster> J1939NmClusters { get; }

        IFlexrayNmCluster CreateFlexrayNmCluster(String shortName, String desc, ICommunicationCluster communicationCluster);

        IFlexrayNmCluster GetFlexrayNmCluster(String shortName);
        List<IFlexrayNmCluster> FlexrayNmClusters { get; }

        ICanNmClusterCoupling CreateCanNmClusterCoupling();

        List<ICanNmClusterCoupling> CanNmClusterCouplings { get; }

        IFlexrayNmClusterCoupling CreateFlexrayNmClusterCoupling();

        List<IFlexrayNmClusterCoupling> FlexrayNmClusterCouplings { get; }

        /// <summary>
        /// Takes one Boolean each for canNm, j1939Nm and frNm alongside the ECU instance.
        /// </summary>
        INmEcu CreateNmEcu(String shortName, String desc, Boolean canNm, Boolean j1939Nm, Boolean frNm, IEcuInstance ecuInstance);

        INmEcu GetNmEcu(String shortName);
        List<INmEcu> NmEcus { get; }
    }

    #endregion INmConfig
}
