/*
 * Whether a diagnostic message is a request or a response.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum DiagnosticDirection
	{
		Request,
		Response,
	}
}
