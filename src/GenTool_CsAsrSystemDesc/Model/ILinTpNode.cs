/*
 * Ties ITpNode, IIdentifiable and IExtractable together with no extra members.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinTpNode : ITpNode, IIdentifiable, IExtractable
	{
	}
}
