/*
 * Ties a data filter to the signal-to-I-PDU mapping it applies to.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ITransmissionModeCondition
	{
		IDataFilter DataFilter { get; }
		IISignalToIPduMapping SignalInIPdu { get; }
	}
}
