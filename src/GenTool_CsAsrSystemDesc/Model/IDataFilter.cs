/*
 * Declares no members and inherits nothing, so any class may implement it.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IDataFilter
	{
	}
}
