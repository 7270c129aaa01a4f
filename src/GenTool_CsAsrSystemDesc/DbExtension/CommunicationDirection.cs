/*
 * Two-value direction, In or Out; IPncGroup stores it as a nullable, so it may also be null.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public enum CommunicationDirection
	{
		In,
		Out
	}
}
