/*
 * Selects legacy or override handling of data types.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum DataTypePolicy
	{
		Legacy,
		Override,
	}
}
