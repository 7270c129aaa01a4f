namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   InvalidationPolicy
     * 
     * Super Classes:
     *   ArObject
     */
    public interface IInvalidationPolicy: IArObject
    {
        IVariableDataPrototype DataElement { get; }
        /// <summary>
        /// This is a non-nullable enum, so every policy carries a value.
        /// </summary>
        HandleInvalid HandleInvalid { get; }
    }
}
