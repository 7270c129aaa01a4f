/*
 * Read-only pairing of a source and a target PDU triggering with a target default value array.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IIPduMapping
    {
        IPduTriggering SourceIPdu { get; }
        int[] TargetDefaultValue { get; }
        IPduTriggering TargetIPdu { get; }
    }
}
