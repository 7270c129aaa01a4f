/*
 * Lists the two data filter kinds this model supports.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum DataFilterType
	{
		Never,
		MaskedNewDiffersX,
	}

}
