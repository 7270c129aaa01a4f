/*
 * Models a gateway on one ECU that collects I-PDU mappings and signal mappings between
 * triggerings. Each mapping is stored under a string key built from the source and target short
 * names plus the short names of their parents. A second mapping with the same key is refused with
 * null. Both collections are sorted dictionaries, so the list properties return mappings in key
 * order rather than creation order.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class Gateway : Identifiable, IGateway {
        private readonly Extractable extractable;
        
        /// <summary>
        /// This is the ECU hosting the gateway, and it is separate from the ECUs registered through
        /// RegisterEcu.
        /// </summary>
        private readonly IEcuInstance ecu;
        
        private readonly SortedDictionary<String, IPduMapping> allIPduMappings = new SortedDictionary<String, IPduMapping>();
        
        private readonly SortedDictionary<String, SignalMapping> allSignalMappings = new SortedDictionary<String, SignalMapping>();
        
        public Gateway(String package, String shortName, String desc, IEcuInstance ecu):
                base(package, shortName, desc) {
            extractable = new Extractable();
            this.ecu = ecu;
        }
        
        public void RegisterEcu(IEcuInstance ecuInstance) {
            extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get { return extractable.RegisteredEcus; }
        }
        
        public IEcuInstance Ecu {
            get { return ecu; }
        }
        
        /// <summary>
        /// The key layout is source__target__srcAncestor_srcParent__tgtAncestor_tgtParent, where
        /// ancestor is Parent.Parent.Parent. For example, A under parent P with third ancestor X,
        /// mapped to B under Q with third ancestor Y, gives A__B__X_P__Y_Q. Both triggerings and
        /// their parent chains must be non-null.
        /// </summary>
        public IIPduMapping CreateIPduMapping(IPduTriggering sourceIPdu, IPduTriggering targetIPdu, Boolean computeTargetDefaultValue) {
            String ipduMappingKey = sourceIPdu.ShortName + "__" + targetIPdu.ShortName + "__" + 
                    sourceIPdu.Parent.Parent.Parent.ShortName + "_" + sourceIPdu.Parent.ShortName + "__" + 
                    targetIPdu.Parent.Parent.Parent.ShortName + "_" + targetIPdu.Parent.ShortName;
            IPduMapping ipdum;
            if (allIPduMappings.TryGetValue(ipduMappingKey, out ipdum)) {
                // On a duplicate key, the existing mapping is kept and null tells the caller
                // nothing was created.
                return null;
            }
            ipdum = new IPduMapping(sourceIPdu, targetIPdu, computeTargetDefaultValue);
            allIPduMappings.Add(ipduMappingKey, ipdum);
            return ipdum;
        }
        
        public List<IIPduMapping> IPduMappings {
            get {
                List<IIPduMapping> tempResult = new List<IIPduMapping>();
                foreach (KeyValuePair<String, IPduMapping> kvp in allIPduMappings) {
                    tempResult.Add(kvp.Value);
                }
                return tempResult;
            }
        }
        
        /// <summary>
        /// Uses the same key scheme and duplicate rule as CreateIPduMapping, but in a separate
        /// dictionary, so an I-PDU mapping and a signal mapping may share a key.
        /// </summary>
        public ISignalMapping CreateSignalMapping(IISignalTriggering sourceSignal, IISignalTriggering targetSignal) {
            String signalMappingKey = sourceSignal.ShortName + "__" + targetSignal.ShortName + "__" + 
                    sourceSignal.Parent.Parent.Parent.ShortName + "_" + sourceSignal.Parent.ShortName + "__" + 
                    targetSignal.Parent.Parent.Parent.ShortName + "_" + targetSignal.Parent.ShortName;
            SignalMapping signalm;
            if (allSignalMappings.TryGetValue(signalMappingKey, out signalm)) {
                return null;
            }
            signalm = new SignalMapping(sourceSignal, targetSignal);
            allSignalMappings.Add(signalMappingKey, signalm);
            return signalm;
        }
        
        public List<ISignalMapping> SignalMappings {
            get {
                List<ISignalMapping> tempResult = new List<ISignalMapping>();
                foreach (KeyValuePair<String, SignalMapping> kvp in allSignalMappings) {
                    tempResult.Add(kvp.Value);
                }
                return tempResult;
            }
        }
    }
}
