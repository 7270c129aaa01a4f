/*
 * CAN TP addressing formats: standard, extended or mixed.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CanTpAddressingFormat
	{
		Standard,
		Extended,
		Mixed,
	}

}
