/*
 * Groups system signals into a named set that also tracks ECU registrations. Adding a signal links
 * both ways: the group stores it and the signal is told about the group through
 * AddSystemSignalGroup.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class SystemSignalGroup : Identifiable, ISystemSignalGroup
    {
        private readonly Extractable extractable;
        private readonly SortedDictionary<string, ISystemSignal> allSystemSignals = new SortedDictionary<string, ISystemSignal>();
        public SystemSignalGroup(string package, string shortName, string desc)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
        }
        /// <summary>
        /// Registers the ECU on the group and on every signal already in it; AddSystemSignal does
        /// not register ECUs on signals added later, so call order matters.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
            foreach(KeyValuePair<string, ISystemSignal> kvp in this.allSystemSignals)
            {
                kvp.Value.RegisterEcu(ecuInstance);
            }
        }
        public List<IEcuInstance> RegisteredEcus
        {
            get { return this.extractable.RegisteredEcus; }
        }
        public void AddSystemSignal(ISystemSignal systemSignal)
        {
            if (systemSignal == null)
            {
                return;
            }
            // ContainsSystemSignal builds the same makeKey form, so membership checks match what
            // was added.
            string key = ArObject.makeKey(systemSignal.ShortName);
            if (this.allSystemSignals.ContainsKey(key))
            {
                return;
            }
            this.allSystemSignals.Add(key, systemSignal);
            // Runs only on the first add of a key, so a repeated add does not tell the signal
            // about the group again.
            systemSignal.AddSystemSignalGroup(this);
        }
        public bool ContainsSystemSignal(ISystemSignal systemSignal)
        {
            if (systemSignal == null)
            {
                return false;
            }
            string key = ArObject.makeKey(systemSignal.ShortName);
            return this.allSystemSignals.ContainsKey(key);
        }
        public List<ISystemSignal> SystemSignals
        {
            get
            {
                List<ISystemSignal> all = new List<ISystemSignal>();
                foreach(KeyValuePair<string,ISystemSignal> kvp in this.allSystemSignals)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
    }
}
