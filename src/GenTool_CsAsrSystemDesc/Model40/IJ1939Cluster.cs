/*
 * Describes a J1939 cluster on top of the CAN cluster contract. It adds a variant factory that
 * takes only a protocol name and version, and a getter listing objects of the returned variant
 * type.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   J1939ClusterVariant
     * 
     * Indirect Sub-classes:
     *   J1939ClusterConditional
     * 
     * Specializations of:
     *   AbstractCanCluster
     * 
     * Super Classes:
     *   AbstractCanCluster
     */
    public interface IJ1939Cluster: 
        IAbstractCanCluster, ICommunicationCluster, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IJ1939ClusterConditional CreateJ1939ClusterVariant(
            string protocolName,
            string protocolVersion);
        List<IJ1939ClusterConditional> J1939ClusterVariants
        {
            get;
        }
    }
}
