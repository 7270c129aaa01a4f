/*
 * Whether an array has a fixed size or a variable size.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum ArraySizeSemantics
	{
		FixedSize,
		VariableSize,
	}
}
