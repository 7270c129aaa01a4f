/*
 * Enumerates five signal kinds; ResponseError comes first, so its value is zero.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum SignalTypeType
	{
		ResponseError,
		Request,
		AliveCounter,
		Checksum,
		Other,
	}
}
