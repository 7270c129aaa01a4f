/*
 * Routes one I-signal triggering, as the source, to another as the target.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISignalMapping
	{
		IISignalTriggering SourceSignal { get; }
		IISignalTriggering TargetSignal { get; }
	}
}
