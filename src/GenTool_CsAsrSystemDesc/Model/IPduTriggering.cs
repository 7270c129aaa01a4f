/*
 * Places one PDU on one physical channel and records which ports send or receive it and which
 * signal triggerings it carries. Adding a port does more than store it. The port's connector is
 * registered on the PDU as a receiver or sender, and, when the PDU is an IIPdu, this triggering is
 * indexed on the connector's owner, where gateway derivation later pairs received and sent
 * triggerings.
 */
using System;
using System.Collections.Generic;


using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.Model {
  
  
  
  
    internal class IPduTriggering : Identifiable, IIPduTriggering {
        
        
        private readonly Extractable extractable;
        
        
        private readonly PhysicalChannel parent;
        
        
        private readonly IPdu iPdu;
        
        
        private readonly IPduTiming timingRequirement;
        
        private readonly SortedDictionary<String, IIPduPort> allIPduPorts = new SortedDictionary<String, IIPduPort>();
        private readonly SortedDictionary<String, IISignalTriggering> allISignalTriggerings = new SortedDictionary<String, IISignalTriggering>();
        public IPduTriggering(PhysicalChannel parent, string package, string shortName, string desc, IPdu iPdu) : 
                base(package, shortName, desc) {
            // The PDU is the only child given to the Extractable helper. The timing object is
            // created here with this triggering as its owner, so every triggering has one from the
            // start.
            this.extractable = new Extractable(new IExtractable[] { iPdu });
            this.parent = parent;
            this.iPdu = iPdu;
            this.timingRequirement = new IPduTiming(this);
        }
        public void RegisterEcu(IEcuInstance ecuInstance) {
            this.extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get {
                return this.extractable.RegisteredEcus;
            }
        }
        
        public IPhysicalChannel Parent {
            get {
                return this.parent;
            }
        }
        
        public IPdu IPdu {
            get {
                return this.iPdu;
            }
        }
        
        public IIPduTiming TimingRequirement {
            get {
                return this.timingRequirement;
            }
        }

        public void AddIPduPort(IIPduPort iPduPort) {
            if ((iPduPort == null)) {
                return;
            }
            // The key combines the short names of the connector's owner, the connector and the
            // port, so equal port names under different connectors stay distinct.
            string key = Identifiable.makeKey(iPduPort.Parent.Parent.ShortName, iPduPort.Parent.ShortName, iPduPort.ShortName);
            // A repeated port returns before the side effects below, so the connector and the
            // owner's index are registered once per port.
            if (this.allIPduPorts.ContainsKey(key)) {
                return;
            }
            this.allIPduPorts.Add(key, iPduPort);
            // Any direction other than In is treated as sending.
            if ((iPduPort.Direction == CommunicationDirection.In)) {
                this.iPdu.AddRxCommunicationConnector(iPduPort.Parent);
            }
            else {
                this.iPdu.AddTxCommunicationConnector(iPduPort.Parent);
            }
            // Only IIPdu PDUs are entered into the owner's routing indexes.
            if (this.iPdu is IIPdu) {
                if ((iPduPort.Direction == CommunicationDirection.In)) {
                    iPduPort.Parent.Parent.AddRxIPduTriggering(this);
                } else {
                    iPduPort.Parent.Parent.AddTxIPduTriggering(this);
                }
            }
        }

        public List<IIPduPort> IPduPorts {
            get {
                List<IIPduPort> retVal = new List<IIPduPort>();
                foreach (KeyValuePair<String, IIPduPort> entry in this.allIPduPorts) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        public void AddISignalTriggering(IISignalTriggering iSignalTriggering) {
            if ((iSignalTriggering == null)) {
                return;
            }
            // Key built from the short names of the triggering's parent, that parent's own parent,
            // and the triggering itself. A duplicate key is ignored.
            string key = Identifiable.makeKey(iSignalTriggering.Parent.Parent.ShortName, iSignalTriggering.Parent.ShortName, 
                    iSignalTriggering.ShortName);
            if (this.allISignalTriggerings.ContainsKey(key)) {
                return;
            }
            this.allISignalTriggerings.Add(key, iSignalTriggering);
        }
        
        public List<IISignalTriggering> ISignalTriggerings {
            get {
                List<IISignalTriggering> retVal = new List<IISignalTriggering>();
                foreach (KeyValuePair<String, IISignalTriggering> entry in this.allISignalTriggerings) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
    }
}
