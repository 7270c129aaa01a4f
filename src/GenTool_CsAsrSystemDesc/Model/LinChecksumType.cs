/*
 * Lists the two LIN checksum kinds, classic and enhanced.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum LinChecksumType
	{
		Classic,
		Enhanced,
	}
}
