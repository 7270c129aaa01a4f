/*
 * Direction of communication, inbound or outbound.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CommunicationDirection
	{
		In,
		Out,
	}

}
