/*
 * Direction of an argument data prototype: in, in-out or out.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum ArgumentDirection
	{
		In,
		InOut,
		Out,
	}
}
