/*
 * Acknowledgement modes accepted by FlexRay TP channels.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum TpAckType
	{
		NoAck,
		AckWithoutRt,
		AckWithRt,
	}
}
