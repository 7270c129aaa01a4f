/*
 * Holds J1939 transport protocol nodes and connections for one communication cluster. Nodes are
 * keyed by their short name, and connections by a key built from three flags and the node names.
 * Both creators return null instead of replacing an existing entry. GetJ1939TpConnection rebuilds
 * the same key from the same flags and nodes, so the two methods must stay in step. Lists come out
 * in sorted key order.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class J1939TpConfig : TpConfig, IJ1939TpConfig {
        
        private readonly SortedDictionary<String, J1939TpNode> allJ1939TpNodes = new SortedDictionary<String, J1939TpNode>();
        
        private readonly SortedDictionary<String, J1939TpConnection> allJ1939TpConnections = new SortedDictionary<String, J1939TpConnection>();
        
        public J1939TpConfig(String package, String shortName, String desc, ICommunicationCluster communicationCluster):
                base(package, shortName, desc, communicationCluster) {
        }
        
        public IJ1939TpConnection CreateJ1939TpConnection(Boolean broadcast, Boolean fptp, Boolean diagnostic, INPdu dataPdu, INPdu directPdu, INPdu flowControlPdu0, INPdu flowControlPdu1, IJ1939TpNode receiver, IIPdu tpSdu, IJ1939TpNode transmitter) {
            // Without a transmitter there is no key, so null is returned and nothing is stored.
            if (transmitter == null) {
                return null;
            }
            // Each flag becomes 1 for true and 2 for false, followed by the transmitter name. For
            // example, broadcast true, fptp false and diagnostic true with transmitter T1 gives
            // 121__T1. The receiver name is appended only when the receiver has a TP address,
            // giving 121__T1__R1 for such a receiver R1. A receiver without an address therefore
            // shares its key with a connection that has no receiver.
            String j1939ConnectionKey = ((broadcast ? "1" : "2") + (fptp ? "1" : "2") + (diagnostic ? "1" : "2")) + "__" + transmitter.ShortName;
            if (receiver != null && receiver.TpAddress != null) {
                j1939ConnectionKey = j1939ConnectionKey + "__" + receiver.ShortName;
            }
            J1939TpConnection j1939TpConn;
            if (allJ1939TpConnections.TryGetValue(j1939ConnectionKey, out j1939TpConn)) {
                return null;
            }
            // fptp takes part only in the key. The receiver and the TP SDU are added after
            // construction, and only when they are non-null.
            j1939TpConn = new J1939TpConnection(broadcast, diagnostic, dataPdu, directPdu, flowControlPdu0, flowControlPdu1, transmitter);
            if (receiver != null) {
                j1939TpConn.AddReceiver(receiver);
            }
            if (tpSdu != null) {
                j1939TpConn.AddTpSdu(tpSdu);
            }
            allJ1939TpConnections.Add(j1939ConnectionKey, j1939TpConn);
            return j1939TpConn;
        }
        
        public IJ1939TpConnection GetJ1939TpConnection(Boolean broadcast, Boolean fptp, Boolean diagnostic, IJ1939TpNode receiver, IJ1939TpNode transmitter) {
            if (transmitter == null) {
                return null;
            }
            // Must match the key built in CreateJ1939TpConnection exactly, so any change to the
            // key format has to be made in both places.
            String j1939ConnectionKey = ((broadcast ? "1" : "2") + (fptp ? "1" : "2") + (diagnostic ? "1" : "2")) + "__" + transmitter.ShortName;
            if (receiver != null && receiver.TpAddress != null) {
                j1939ConnectionKey = j1939ConnectionKey + "__" + receiver.ShortName;
            }
            J1939TpConnection j1939TpConn;
            // A missing key leaves the result null.
            allJ1939TpConnections.TryGetValue(j1939ConnectionKey, out j1939TpConn);
            return j1939TpConn;
        }
        
        public List<IJ1939TpConnection> J1939TpConnections {
            get {
                List<IJ1939TpConnection> result = new List<IJ1939TpConnection>();
                foreach (KeyValuePair<String, J1939TpConnection> kvp in allJ1939TpConnections) {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }
        
        /// <summary>
        /// Keys on the raw short name. A second node with the same name gets null and the first is
        /// kept. The new node gets this config as its parent and shares this config's package.
        /// </summary>
        public IJ1939TpNode CreateJ1939TpNode(String shortName, String desc, ICommunicationConnector connector, ITpAddress tpAddress) {
            J1939TpNode j1939TpNode;
            if (allJ1939TpNodes.TryGetValue(shortName, out j1939TpNode)) {
                return null;
            }
            j1939TpNode = new J1939TpNode(this, this.Package, shortName, desc, connector, tpAddress);
            allJ1939TpNodes.Add(shortName, j1939TpNode);
            return j1939TpNode;
        }
        
        public IJ1939TpNode GetJ1939TpNode(String shortName) {
            J1939TpNode result;
            allJ1939TpNodes.TryGetValue(shortName, out result);
            return result;
        }
        
        public List<IJ1939TpNode> J1939TpNodes {
            get {
                List<IJ1939TpNode> result = new List<IJ1939TpNode>();
                foreach (KeyValuePair<String, J1939TpNode> kvp in allJ1939TpNodes) {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }
    }
}
