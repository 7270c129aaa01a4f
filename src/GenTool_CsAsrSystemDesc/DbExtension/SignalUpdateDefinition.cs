/*
 * Holds one signal update definition: the signal I-PDU it applies to, the signal that indicates
 * the update, and the sets of updated signals and signal groups. Both sets are keyed by short
 * name, so adding is idempotent per name. Listing returns the entries sorted by name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class SignalUpdateDefinition : ISignalUpdateDefinition
    {
        private ISignalIPdu signalIPdu;
        private ISystemSignal updateIndicationSignal;

        /// <summary>
        /// SortedDictionary with the default string comparer, so keys are ordered by the current
        /// culture's string comparison rather than by insertion order.
        /// </summary>
        private readonly SortedDictionary<string, ISystemSignal> refUpdatedSignals = 
            new SortedDictionary<string, ISystemSignal>();
        private readonly SortedDictionary<string, ISystemSignalGroup> refUpdatedSignalGroups = 
            new SortedDictionary<string, ISystemSignalGroup>();

        // --- Constructors ---

        public SignalUpdateDefinition()
        {
        }

        // --- Properties ---

        public ISignalIPdu SignalIPdu
        {
            get { return this.signalIPdu; }
            set { this.signalIPdu = value; }
        }

        public ISystemSignal UpdateIndicationSignal
        {
            get { return this.updateIndicationSignal; }
            set { this.updateIndicationSignal = value; }
        }

        public void AddUpdatedSignal(ISystemSignal systemSignal)
        {
            // If a signal with the same short name is already present, the call returns and the
            // first object is kept. For example, adding B, then A, then another A lists A and B,
            // with the first A. A null ShortName makes the dictionary throw.
            if (this.refUpdatedSignals.ContainsKey(systemSignal.ShortName))
            {
                return;
            }

            this.refUpdatedSignals.Add(systemSignal.ShortName, systemSignal);
        }

        /// <summary>
        /// Returns a new list of the values in key order on each call, so changes to that list do
        /// not reach this definition.
        /// </summary>
        public List<ISystemSignal> UpdatedSignals
        {
            get
            {
                List<ISystemSignal> result = new List<ISystemSignal>();

                foreach (KeyValuePair<string, ISystemSignal> keyValue in this.refUpdatedSignals)
                {
                    result.Add(keyValue.Value);
                }

                return result;
            }
        }

        /// <summary>
        /// Follows the same rule as for signals: the first group added under a short name is kept,
        /// and later ones with that name are ignored.
        /// </summary>
        public void AddUpdatedSignalGroup(ISystemSignalGroup systemSignalGroup)
        {
            if (this.refUpdatedSignalGroups.ContainsKey(systemSignalGroup.ShortName))
            {
                return;
            }

            this.refUpdatedSignalGroups.Add(systemSignalGroup.ShortName, systemSignalGroup);
        }

        public List<ISystemSignalGroup> UpdatedSignalGroups
        {
            get
            {
                List<ISystemSignalGroup> result = new List<ISystemSignalGroup>();

                foreach (KeyValuePair<string, ISystemSignalGroup> keyValue in this.refUpdatedSignalGroups)
                {
                    result.Add(keyValue.Value);
                }

                return result;
            }
        }
    }
}
