namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayTpEcu
     * 
     * Super Classes:
     *   ArObject, Extractable
     */
    public interface IFlexrayTpEcu:
        IArObject, IExtractable
    {
        double? CycleTimeMainFunction { get; }
        /// <summary>
        /// This instance is the key that GetFlexrayTpEcu searches by.
        /// </summary>
        IEcuInstance EcuInstance { get; }
        bool? FullDuplexEnabled { get; }
    }
}
