/*
 * Holds one settable PDU triggering used by a TP connection.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpPduUsage : IElement
	{
		IPduTriggering PduTriggering
		{
			get;
			set;
		}

	}
}
