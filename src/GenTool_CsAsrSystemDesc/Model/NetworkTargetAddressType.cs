/*
 * Selects whether a transport target address is functional or physical.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum NetworkTargetAddressType
	{
		Functional,
		Physical,
	}
}
