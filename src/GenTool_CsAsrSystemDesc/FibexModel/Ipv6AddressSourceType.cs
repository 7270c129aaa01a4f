/*
 * Ways an IPv6 address is obtained.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum Ipv6AddressSourceType
	{
		Dhcpv6,
		LinkLocal,
		Fixed,
		RouterAdvertisement,
	}
}
