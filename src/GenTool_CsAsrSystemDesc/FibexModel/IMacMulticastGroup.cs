/*
 * A named MAC multicast group of a cluster, with its address kept as a settable string.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMacMulticastGroup : INamedElement
	{
		ICluster Parent
		{
			get;
		}

		string MacMulticastAddress
		{
			get;
			set;
		}

	}
}
