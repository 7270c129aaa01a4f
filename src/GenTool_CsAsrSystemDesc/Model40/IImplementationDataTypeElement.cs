/*
 * Read-only description of one sub-element of an implementation data type.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ImplementationDataTypeElement
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IImplementationDataTypeElement: IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// ArraySize and ArraySizeSemantics are nullable, matching the nullable arguments of
        /// CreateSubElement.
        /// </summary>
        long? ArraySize { get; }
        ArraySizeSemantics? ArraySizeSemantics { get; }
        IImplementationDataType ImplementationDataType { get; }
    }
}
