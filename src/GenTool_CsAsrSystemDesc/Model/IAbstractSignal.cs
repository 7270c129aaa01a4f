/*
 * Combines IIdentifiable and IExtractable under one name without adding members.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IAbstractSignal : IIdentifiable, IExtractable
	{
	}
}
