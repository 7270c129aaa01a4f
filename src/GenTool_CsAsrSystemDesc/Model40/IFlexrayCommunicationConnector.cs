namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayCommunicationConnector
     * 
     * Specializations of:
     *   CommunicationConnector
     * 
     * Super Classes:
     *   CommunicationConnector
     */
    public interface IFlexrayCommunicationConnector: ICommunicationConnector, IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// This is the only settable member here. As a ulong, the mask keeps all 64 bits unsigned.
        /// </summary>
        ulong? PncFilterDataMask { get; set; }
        bool? WakeUpChannel { get; }
    }
}
