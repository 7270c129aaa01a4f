/*
 * Marks input parameters as a distinct IParameterType with no added members.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IInputParameter : IParameterType
	{
	}
}
