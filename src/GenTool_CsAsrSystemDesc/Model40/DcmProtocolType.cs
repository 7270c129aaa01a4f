/*
 * Diagnostic protocol types: OBD, UDS, ROE and SAE J1939.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum DcmProtocolType
	{
		OBD,
		UDS,
		ROE,
		SAE_J1939,
	}
}
