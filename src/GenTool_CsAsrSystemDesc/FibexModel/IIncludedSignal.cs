/*
 * One settable reference to a signal instance, used as an entry of an included PDU.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IIncludedSignal
	{
		ISignalInstance SignalInstance
		{
			get;
			set;
		}

	}
}
