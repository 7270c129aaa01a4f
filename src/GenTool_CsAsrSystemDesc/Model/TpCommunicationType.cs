/*
 * Lists the transport communication kinds the model distinguishes.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum TpCommunicationType
	{
		Functional,
		Physical,
		PhysicalUudt,
	}
}
