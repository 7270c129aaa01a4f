/*
 * Bus protocols known to the model.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum ProtocolType
	{
		CAN,
		LIN,
		MOST,
		FlexRay,
		Ethernet,
	}
}
