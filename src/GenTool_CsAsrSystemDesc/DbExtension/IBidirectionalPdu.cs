/*
 * Holds one signal I-PDU through a single read-write property and declares nothing else.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IBidirectionalPdu
	{
		ISignalIPdu SignalIPdu
		{
			get;
			set;
		}
	}
}
