namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   J1939DcmIPdu
     * 
     * Specializations of:
     *   IPdu
     * 
     * Super Classes:
     *   IPdu
     */
    public interface IJ1939DcmIPdu: 
        IIPdu, IPdu, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// A read-only, non-nullable long.
        /// </summary>
        long DiagnosticMessageType { get; }
    }
}
