/*
 * A J1939 variant of CAN cluster content that adds nothing and passes its parent cluster, protocol
 * name and version straight to AbstractCanClusterContent.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    
    internal class J1939ClusterConditional : AbstractCanClusterContent, IJ1939ClusterConditional {
        
        public J1939ClusterConditional(CommunicationCluster parent, String protocolName, String protocolVersion):
                base(parent, protocolName, protocolVersion) {
        }
    }
}
