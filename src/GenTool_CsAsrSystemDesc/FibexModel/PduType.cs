/*
 * Kinds of PDU; declared order sets the underlying ints, so Application is 0 and
 * XcpRuntimeConfigured is 10.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum PduType
	{
        Application,
        Bap,
        DiagRequest,
        DiagResponse,
        DiagState,
        Nm,
        Other,
        Service,
        Tpl,
        XcpPreConfigured,
        XcpRuntimeConfigured,
	}
}
