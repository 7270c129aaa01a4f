/*
 * Kinds of substitution frame: sporadic or event triggered.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum SubstitutionType
	{
		Sporadic,
		EventTriggered,
	}
}
