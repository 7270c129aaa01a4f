/*
 * Merges ITpNode, IIdentifiable and IExtractable into a single empty interface.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IFlexRayTpNode : ITpNode, IIdentifiable, IExtractable
	{
	}
}
