/*
 * Describes one PNC group: an optional numeric identifier, a name that starts empty, an optional
 * communication direction, and collections of signal and multiplexed I-PDUs keyed by short name.
 * Adding a PDU whose short name is already held is ignored, and removing an absent one does
 * nothing, so neither call throws in those cases. Both list properties return the PDUs ordered by
 * short name under the default string comparer.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class PncGroup : IPncGroup {
        private long? pncIdentifier;
        private string pncName = "";
        private CommunicationDirection? communicationDirection;
        /// <summary>
        /// Because the key is ShortName, two different PDU objects with the same short name cannot
        /// both be held; the first one added stays.
        /// </summary>
        private readonly SortedDictionary<string, ISignalIPdu> refSignalIPdus = new SortedDictionary<string, ISignalIPdu>();
        private readonly SortedDictionary<string, IMultiplexedIPdu> refMultiplexedIPdus = new SortedDictionary<string, IMultiplexedIPdu>();

        public PncGroup() { }

        public long? PncIdentifier {
            get {
                return pncIdentifier;
            }
            set {
                pncIdentifier = value;
            }
        }

        public string PncName {
            get {
                return pncName;
            }
            set {
                pncName = value;
            }
        }

        public CommunicationDirection? CommunicationDirection {
            get {
                return communicationDirection;
            }
            set {
                communicationDirection = value;
            }
        }

        public void AddSignalIPdu(ISignalIPdu signalIPdu) {
            // Checking first avoids the ArgumentException that SortedDictionary.Add throws on a
            // duplicate key.
            if (refSignalIPdus.ContainsKey(signalIPdu.ShortName)) {
                // ignore
            } else {
                refSignalIPdus.Add(signalIPdu.ShortName, signalIPdu);
            }
        }

        public void RemoveSignalIPdu(ISignalIPdu signalIPdu) {
            if (refSignalIPdus.ContainsKey(signalIPdu.ShortName)) {
                refSignalIPdus.Remove(signalIPdu.ShortName);
            } else {
                // ignore
            }
        }

        public List<ISignalIPdu> SignalIPdus {
            get {
                // Built anew on each read, so edits to the returned list do not change the group,
                // and each read allocates a new list.
                List<ISignalIPdu> newList = new List<ISignalIPdu>();
                foreach (KeyValuePair<string, ISignalIPdu> kvp in refSignalIPdus) {
                    newList.Add(kvp.Value);
                }

                return newList;
            }
        }

        public void AddMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu) {
            if (refMultiplexedIPdus.ContainsKey(multiplexedIPdu.ShortName)) {
                // ignore
            } else {
                refMultiplexedIPdus.Add(multiplexedIPdu.ShortName, multiplexedIPdu);
            }
        }

        public void RemoveMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu) {
            if (refMultiplexedIPdus.ContainsKey(multiplexedIPdu.ShortName)) {
                refMultiplexedIPdus.Remove(multiplexedIPdu.ShortName);
            } else {
                // ignore
            }
        }

        /// <summary>
        /// Same copy-on-read behaviour as SignalIPdus.
        /// </summary>
        public List<IMultiplexedIPdu> MultiplexedIPdus {
            get {
                List<IMultiplexedIPdu> newList = new List<IMultiplexedIPdu>();
                foreach (KeyValuePair<string, IMultiplexedIPdu> kvp in refMultiplexedIPdus) {
                    newList.Add(kvp.Value);
                }

                return newList;
            }
        }
    }
}
