/*
 * One alternative. Its I-PDU and selector code are read-only, and its initial flag is settable.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDynamicPartAlternative
    {
        #region Properties
        IISignalIPdu IPdu { get; }
        bool InitialDynamicPart { get; set; }
        long SelectorFieldCode { get; }
        #endregion properties
    }
}
