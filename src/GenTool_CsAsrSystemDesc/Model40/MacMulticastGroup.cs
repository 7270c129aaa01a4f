/*
 * A named Ethernet MAC multicast group that keeps its address string and the Ethernet cluster
 * content it was created under, both fixed at construction. The address is stored exactly as
 * given, with no format check.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    
    internal class MacMulticastGroup : Identifiable, IMacMulticastGroup {
        private readonly EthernetClusterContent parent;
        
        private String macMulticastAddress = "";
        
        public MacMulticastGroup(EthernetClusterContent parent, String package, String shortName, String desc, String macMulticastAddress):
                base(package, shortName, desc) {
            this.parent = parent;
            this.macMulticastAddress = macMulticastAddress;
        }
        
        public IEthernetClusterContent Parent {
            get { return null; }
        }
        
        public String MacMulticastAddress {
            get { return macMulticastAddress; }
        }
    }
}
