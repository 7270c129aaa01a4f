/*
 * Maximum message length variants accepted by a FlexRay TP channel.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum TpMaximumMessageLengthType
	{
		Iso,
		Iso6,
		L4g,
	}
}
