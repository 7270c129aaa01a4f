/*
 * Conditional reference whose only own member is the referenced signal I-PDU.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   ArObject
     */
    public interface IISignalIPduRefConditional: IArObject
    {
        IISignalIPdu ISignalIPdu { get; }
    }
}
