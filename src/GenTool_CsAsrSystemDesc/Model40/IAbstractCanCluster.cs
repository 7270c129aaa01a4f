/*
 * A CAN cluster with settable CAN FD, J1939 and TP address flags that lists its variant contents.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAbstractCanCluster : ICommunicationCluster, IIdentifiable, IReferrable, IArObject, IExtractable
	{
		bool CanFD { get; set; }
		bool J1939 { get; set; }
		bool HasTpAddresses { get; set; }
		List<IAbstractCanClusterContent> AbstractCanClusterVariants { get; }
	}
}
