/*
 * Declares a function model type that adds nothing beyond INamedElement.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IFunction : INamedElement
	{
	}
}
