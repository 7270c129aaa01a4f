/*
 * Standard or extended addressing format for CAN transport protocol.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum CanTpAddressingFormat
	{
		Standard,
		Extended,
	}
}
