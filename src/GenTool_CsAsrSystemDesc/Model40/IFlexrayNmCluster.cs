namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayNmCluster
     * 
     * Indirect Sub-classes:
     *   FlexrayNmClusterConditional
     * 
     * Super Classes:
     *   NmCluster
     */
    public interface IFlexrayNmCluster:
        INmCluster, IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// All three settings are nullable and can be changed after construction. Null is distinct
        /// from false or 0.
        /// </summary>
        bool? NmControlBitVectorActive { get; set; }
        long? NmDataCycle { get; set; }
        long? NmVotingCycle { get; set; }
    }
}
