/*
 * A CAN cluster whose conditional variants are created by protocol name and version and then
 * listed.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface ICanCluster : IAbstractCanCluster, ICommunicationCluster, IIdentifiable, IReferrable, IArObject, IExtractable
	{
		ICanClusterConditional CreateCanClusterVariant(string protocolName, string protocolVersion);
		List<ICanClusterConditional> CanClusterVariants { get; }    
  	}
}
