/*
 * Models a port prototype blueprint for one port interface, with numeric initial values for data
 * prototypes. Init values are keyed by ArObject.makeKey of the data prototype's parent name and
 * its own name, so each data prototype holds at most one value. A repeat returns null and the
 * first value stays. The interface is handed to the Extractable, and ECU registration forwards to
 * it.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class PortPrototypeBlueprint : Identifiable, IPortPrototypeBlueprint {
        private readonly Extractable extractable;
        
        private readonly IPortInterface interface_;
        
        private readonly SortedDictionary<String, PortPrototypeBlueprintInitValue> allInitValues = new SortedDictionary<String, PortPrototypeBlueprintInitValue>();
        
        public PortPrototypeBlueprint(String package, String shortName, String desc, IPortInterface interface_):
                base(package, shortName, desc) {
            extractable = new Extractable(new IExtractable[] {
                        interface_});
            this.interface_ = interface_;
        }
        
        public void RegisterEcu(IEcuInstance ecuInstance) {
            extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get { return extractable.RegisteredEcus; }
        }
        
        public IPortInterface Interface {
            get { return interface_; }
        }
        
        /// <summary>
        /// A null data prototype gives null. The value is a Double, so only numeric init values fit
        /// here. dataPrototype.Parent must be non-null to build the key.
        /// </summary>
        public IPortPrototypeBlueprintInitValue CreateInitValue(IAutosarDataPrototype dataPrototype, Double value) {
            if (dataPrototype == null) {
                return null;
            }
            String portPrototypeBlueprintInitValueKey = ArObject.makeKey(dataPrototype.Parent.ShortName, dataPrototype.ShortName);
            PortPrototypeBlueprintInitValue initValue;
            if (this.allInitValues.TryGetValue(portPrototypeBlueprintInitValueKey, out initValue)) {
                return null;
            }
            initValue = new PortPrototypeBlueprintInitValue(dataPrototype, value);
            allInitValues.Add(portPrototypeBlueprintInitValueKey, initValue);
            return initValue;
        }
        
        /// <summary>
        /// Returns a new list on each call, in sorted key order.
        /// </summary>
        public List<IPortPrototypeBlueprintInitValue> InitValues {
            get {
                List<IPortPrototypeBlueprintInitValue> tempResult = new List<IPortPrototypeBlueprintInitValue>();
                foreach (KeyValuePair<String, PortPrototypeBlueprintInitValue> kvp in allInitValues) {
                    tempResult.Add(kvp.Value);
                }
                return tempResult;
            }
        }
    }
}
