/*
 * Marks return parameters as a distinct IParameterType with no added members.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IReturnParameter : IParameterType
	{
	}
}
