/*
 * Describes a coupling of FlexRay NM clusters with two settable options and a list of coupled
 * clusters, plus an add method that takes IFlexrayNmCluster objects.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayNmClusterCoupling
     * 
     * Specializations of:
     *   NmClusterCoupling
     * 
     * Super Classes:
     *   NmClusterCoupling
     */
    public interface IFlexrayNmClusterCoupling: INmClusterCoupling, IArObject
    {
        /// <summary>
        /// Both options are nullable, so null leaves each one unspecified.
        /// </summary>
        bool? NmControlBitVectorEnabled { get; set; }
        FlexrayNmScheduleVariant? NmScheduleVariant { get; set; }
        void AddCoupledCluster(IFlexrayNmCluster flexrayNmCluster);
        List<IFlexrayNmCluster> CoupledClusters
        {
            get;
        }
    }
}
