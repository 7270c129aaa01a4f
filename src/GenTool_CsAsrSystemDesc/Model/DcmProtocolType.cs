/*
 * Diagnostic protocol kinds.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum DcmProtocolType
	{
		OBD,
		UDS,
		ROE,
		J1939,
	}
}
