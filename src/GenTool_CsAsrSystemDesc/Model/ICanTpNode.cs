/*
 * Joins ITpNode, IIdentifiable and IExtractable into one member-free type.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ICanTpNode : ITpNode, IIdentifiable, IExtractable
	{
	}
}
