/*
 * Bundles ITpNode with IIdentifiable and IExtractable and adds no members.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IFlexRayIsoTpNode : ITpNode, IIdentifiable, IExtractable
	{
	}
}
