/*
 * Models a signal group tied to one system signal group, keeping a name suffix, the receiving
 * communication connectors and the member signals. Its Extractable is given the system signal
 * group, and ECU registration goes through that helper. Member signals are deduplicated by
 * ArObject.makeKey of their short name and listed in sorted key order. Connectors keep their
 * insertion order.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class ISignalGroup : Identifiable, IISignalGroup {
        private readonly Extractable extractable;
        
        private readonly String suffix;
        
        private readonly ISystemSignalGroup systemSignalGroup;
        
        private readonly List<ICommunicationConnector> allRxCommunicationConnectors = new List<ICommunicationConnector>();
        
        private readonly SortedDictionary<String, IISignal> allISignals = new SortedDictionary<String, IISignal>();
        
        public ISignalGroup(String package, String shortName, String suffix, String desc, ISystemSignalGroup systemSignalGroup):
                base(package, shortName, desc) {
            // The system signal group is the only object handed to the Extractable, which
            // RegisterEcu and RegisteredEcus then use.
            extractable = new Extractable(new IExtractable[] {
                        systemSignalGroup});
            this.suffix = suffix;
            this.systemSignalGroup = systemSignalGroup;
        }
        
        public void RegisterEcu(IEcuInstance ecuInstance) {
            extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get { return extractable.RegisteredEcus; }
        }
        
        public String Suffix {
            get { return suffix; }
        }
        
        /// <summary>
        /// Appends the suffix to the short name; for example, Grp with suffix _Rx gives Grp_Rx.
        /// </summary>
        public String ShortNameSuffix {
            get { return ShortName + suffix; }
        }
        
        public ISystemSignalGroup SystemSignalGroup {
            get { return systemSignalGroup; }
        }
        
        /// <summary>
        /// A null connector is ignored. There is no duplicate check, so the same connector can be
        /// listed twice, and ContainsRxCommunicationConnector still answers correctly.
        /// </summary>
        public void AddRxCommunicationConnector(ICommunicationConnector connector) {
            if (connector == null) {
                return;
            }
            allRxCommunicationConnectors.Add(connector);
        }
        
        public Boolean ContainsRxCommunicationConnector(ICommunicationConnector connector) {
            if (connector == null) {
                return false;
            }
            // List.Contains compares using the Equals method of the connector type.
            return allRxCommunicationConnectors.Contains(connector);
        }
        
        /// <summary>
        /// A null signal is ignored. A signal whose key is already present is dropped, so the first
        /// signal with that short name stays.
        /// </summary>
        public void AddISignal(IISignal iSignal) {
            if (iSignal == null) {
                return;
            }
            String key = ArObject.makeKey(iSignal.ShortName);
            if (allISignals.ContainsKey(key)) {
                return;
            }
            allISignals.Add(key, iSignal);
        }
        
        public List<IISignal> ISignals {
            get {
                List<IISignal> tempResult = new List<IISignal>();
                foreach (KeyValuePair<String, IISignal> kvp in allISignals) {
                    tempResult.Add(kvp.Value);
                }
                return tempResult;
            }
        }
    }
}
