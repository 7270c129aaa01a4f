/*
 * Groups system signals under short-name keys and keeps the link two-way. Adding a signal also
 * tells that signal about this group, and registering an ECU on the group registers it on every
 * member signal present at that moment.
 */
using System;
using System.Collections.Generic;


using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.Model {
  
  
  
  

    internal class SystemSignalGroup : Identifiable, ISystemSignalGroup {
        
        
        private readonly Extractable extractable;

        private readonly SortedDictionary<String, ISystemSignal> allSystemSignals = new SortedDictionary<String, ISystemSignal>();
        
        public SystemSignalGroup(string package, string shortName, string desc) : 
                base(package, shortName, desc) {
            this.extractable = new Extractable(new IExtractable[0]);
        }
        
        /// <summary>
        /// Only signals already in the group when this is called are registered, so a signal added
        /// later does not receive earlier ECU registrations.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance) {
            this.extractable.RegisterEcu(ecuInstance);
            foreach (KeyValuePair<String, ISystemSignal> entry in this.allSystemSignals) {
                entry.Value.RegisterEcu(ecuInstance); // Needed, because System Signals are aggregated.
            }
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get {
                return this.extractable.RegisteredEcus;
            }
        }
        
        /// <summary>
        /// Ignores null and duplicate short names. The back-link through AddSystemSignalGroup is
        /// made only on the first add.
        /// </summary>
        public void AddSystemSignal(ISystemSignal systemSignal) {
            if ((systemSignal == null)) {
                return;
            }
            string key = Identifiable.makeKey(systemSignal.ShortName);
            if (this.allSystemSignals.ContainsKey(key)) {
                return;
            }
            this.allSystemSignals.Add(key, systemSignal);
            systemSignal.AddSystemSignalGroup(this);
        }
        
        /// <summary>
        /// Matches by short-name key, not by object identity.
        /// </summary>
        public bool ContainsSystemSignal(ISystemSignal systemSignal) {
            if ((systemSignal == null)) {
                return false;
            }
            string key = Identifiable.makeKey(systemSignal.ShortName);
            return this.allSystemSignals.ContainsKey(key);
        }
        
        public List<ISystemSignal> SystemSignals {
            get {
                List<ISystemSignal> retVal = new List<ISystemSignal>();
                foreach (KeyValuePair<String, ISystemSignal> entry in this.allSystemSignals) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
    }
}
