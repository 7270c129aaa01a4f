/*
 * Conditional reference whose only own member is the referenced signal triggering.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   Extractable
     */
    public interface IISignalTriggeringRefConditional: IArObject, IExtractable
    {
        IISignalTriggering ISignalTriggering { get; }
    }
}
