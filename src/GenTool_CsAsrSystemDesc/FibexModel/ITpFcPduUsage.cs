/*
 * Holds one settable PDU triggering used for flow-control PDUs.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpFcPduUsage : IElement
	{
		IPduTriggering PduTriggering
		{
			get;
			set;
		}

	}
}
