/*
 * Groups PDU triggerings by wrapping each one in a PduTriggeringRefConditional. Entries are keyed
 * by ArObject.makeKey over the triggering's third ancestor name, its parent name and its own name,
 * so the same triggering name under a different parent is a separate entry. Create refuses
 * duplicates with null, Get looks entries up with the same key, and the list comes out in sorted
 * key order.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class PdurIPduGroup : Identifiable, IPdurIPduGroup {
        private readonly Extractable extractable;
        
        private readonly SortedDictionary<String, PduTriggeringRefConditional> allPduTriggeringRefConditionals = new SortedDictionary<String, PduTriggeringRefConditional>();
        
        public PdurIPduGroup(String package, String shortName, String desc):
                base(package, shortName, desc) {
            extractable = new Extractable();
        }
        
        public void RegisterEcu(IEcuInstance ecuInstance) {
            extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get { return extractable.RegisteredEcus; }
        }
        
        public IPduTriggeringRefConditional CreatePduTriggeringRefConditional(IPduTriggering pduTriggering) {
            if (pduTriggering == null) {
                return null;
            }
            // Parent and Parent.Parent.Parent must be non-null, because their short names are read
            // to build the key.
            String pduTriggeringRefConditionalKey = ArObject.makeKey(pduTriggering.Parent.Parent.Parent.ShortName, pduTriggering.Parent.ShortName, pduTriggering.ShortName);
            PduTriggeringRefConditional ptrc;
            if (this.allPduTriggeringRefConditionals.TryGetValue(pduTriggeringRefConditionalKey, out ptrc)) {
                // The existing entry is kept and null signals that nothing was created. A caller
                // that needs the existing entry uses GetPduTriggeringRefConditional.
                return null;
            }
            ptrc = new PduTriggeringRefConditional(pduTriggering);
            allPduTriggeringRefConditionals.Add(pduTriggeringRefConditionalKey, ptrc);
            return ptrc;
        }
        
        public IPduTriggeringRefConditional GetPduTriggeringRefConditional(IPduTriggering pduTriggering) {
            if (pduTriggering == null) {
                return null;
            }
            // Uses the same key as CreatePduTriggeringRefConditional. Returns null when the entry
            // is absent or the triggering is null.
            String pduTriggeringRefConditionalKey = ArObject.makeKey(pduTriggering.Parent.Parent.Parent.ShortName, pduTriggering.Parent.ShortName, pduTriggering.ShortName);
            PduTriggeringRefConditional ptrc;
            allPduTriggeringRefConditionals.TryGetValue(pduTriggeringRefConditionalKey, out ptrc);
            return ptrc;
        }
        
        public List<IPduTriggeringRefConditional> PduTriggeringRefConditionals {
            get {
                List<IPduTriggeringRefConditional> tempResult = new List<IPduTriggeringRefConditional>();
                foreach (KeyValuePair<String, PduTriggeringRefConditional> kvp in allPduTriggeringRefConditionals) {
                    tempResult.Add(kvp.Value);
                }
                return tempResult;
            }
        }
    }
}
