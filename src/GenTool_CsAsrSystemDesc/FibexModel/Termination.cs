/*
 * Kinds of termination, where Length means no end marker.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum Termination
	{
		None,
		Zero,
		HexFF,
		Length,
	}
}
