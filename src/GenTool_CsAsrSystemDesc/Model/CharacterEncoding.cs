/*
 * Character encodings supported for text.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum CharacterEncoding
	{
		ISO_8859_1,
		UTF_16,
	}
}
