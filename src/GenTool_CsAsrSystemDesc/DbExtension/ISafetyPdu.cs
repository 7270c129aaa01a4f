/*
 * Holds one signal I-PDU and a bool flag for creating PDU gap signals.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISafetyPdu
	{
		ISignalIPdu SignalIPdu
		{
			get;
			set;
		}

		bool CreatePduGapSignals
		{
			get;
			set;
		}
	}
}
