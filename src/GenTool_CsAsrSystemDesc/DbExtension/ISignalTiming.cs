/*
 * Per-signal timing: a system signal with a nullable send type and a nullable receive timeout.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISignalTiming
	{
		ISystemSignal SystemSignal
		{
			get;
			set;
		}

		SignalSendType? SignalSendType
		{
			get;
			set;
		}

		double? RxTimeout
		{
			get;
			set;
		}
	}
}
