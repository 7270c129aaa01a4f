/*
 * Couples CAN Nm clusters. AddCoupledCluster takes one cluster at a time, CoupledClusters exposes
 * them as a list, and two optional enable flags sit alongside.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanNmClusterCoupling : INmClusterCoupling
    {

        #region Operations

        void AddCoupledCluster(ICanNmCluster canNmCluster);

        #endregion
        #region Properties

        bool? NmBusloadReductionEnabled { get; set; }
        bool? NmImmediateRestartEnabled { get; set; }
        List<ICanNmCluster> CoupledClusters { get; }

        #endregion
    }
}
