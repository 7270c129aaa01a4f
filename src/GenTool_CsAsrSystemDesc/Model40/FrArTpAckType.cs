/*
 * Holds the same names as TpAckType but in a different order, so their numeric values differ.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum FrArTpAckType
	{
		NoAck,
		AckWithRt,
		AckWithoutRt,
	}
}
