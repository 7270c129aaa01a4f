/*
 * Selects deferred or immediate processing for a signal I-PDU.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum SignalProcessing
	{
		Defered,
		Immediate,
	}
}
