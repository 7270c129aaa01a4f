namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   IPduPort
     * 
     * Specializations of:
     *   CommConnectorPort
     * 
     * Super Classes:
     *   CommConnectorPort
     */
    public interface IIPduPort: ICommConnectorPort, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// The property has the same name as its nullable enum type, which C# allows. Null means no
        /// processing mode is set.
        /// </summary>
        IPduSignalProcessing? IPduSignalProcessing { get; set; }
        bool? RxSecurityVerification { get; set; }
    }
}
