/*
 * Ways an IPv4 address is obtained; the last member names two of the others combined.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum Ipv4AddressSourceType
	{
		Dhcpv4,
		AutoIp,
		Fixed,
		AutoIpDhcpv4,
	}
}
