/*
 * Pairs one application data type with one implementation data type, both read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDataTypeMap : IExtractable
    {
        #region Properties

        IApplicationDataType ApplicationDataType { get; }
        IImplementationDataType ImplementationDataType { get; }

        #endregion
    }
}
