/*
 * Immutable record of an ECU's FlexRay TP settings, where a null cycle time or a null duplex flag
 * means the value was not given. ECU registration is handed to a private Extractable.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class FlexrayTpEcu : ArObject, IFlexrayTpEcu {
        /// <summary>
        /// Built with the parameterless constructor. RegisterEcu and RegisteredEcus only forward to
        /// it, so the ECU registration rules are those of Extractable.
        /// </summary>
        private readonly Extractable extractable;
        
        private readonly double? cycleTimeMainFunction = null;
        
        private readonly IEcuInstance ecuInstance;
        
        private readonly bool? fullDuplexEnabled = null;
        
        public FlexrayTpEcu(double? cycleTimeMainFunction, IEcuInstance ecuInstance, bool? fullDuplexEnabled) {
            extractable = new Extractable();
            this.cycleTimeMainFunction = cycleTimeMainFunction;
            this.ecuInstance = ecuInstance;
            this.fullDuplexEnabled = fullDuplexEnabled;
        }
        
        public void RegisterEcu(IEcuInstance ecuInstance) {
            extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get { return extractable.RegisteredEcus; }
        }
        
        public Double? CycleTimeMainFunction {
            get { return cycleTimeMainFunction; }
        }
        
        public IEcuInstance EcuInstance {
            get { return ecuInstance; }
        }
        
        public Boolean? FullDuplexEnabled {
            get { return fullDuplexEnabled; }
        }
    }
}
