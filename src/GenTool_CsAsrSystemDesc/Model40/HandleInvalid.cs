/*
 * How an invalid value is handled: not invalidated, kept or replaced.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum HandleInvalid
	{
		DontInvalidate,
		Keep,
		Replace,
	}
}
