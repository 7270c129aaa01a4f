/*
 * Direction of communication, seen from the owner.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum CommunicationDirection
	{
		In,
		Out,
	}
}
