/*
 * Marks a diagnostic PDU as a request or a response.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum DiagPduType
	{
		DiagRequest,
		DiagResponse,
	}
}
