/*
 * Groups ISignalIPdus and NmPdus under one communication direction, each held as a conditional
 * reference in its own sorted dictionary. Entries are keyed by ArObject.makeKey of the PDU's
 * ShortNameSuffix, so each PDU suffix can be registered at most once per kind. The Create methods
 * add entries; the Get methods and list properties read them. ECU registration is handed to a
 * private Extractable instance.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// A group of ISignalIPdus.
    /// </summary>
    internal class ISignalIPduGroup : Identifiable, IISignalIPduGroup
    {
        readonly Extractable extractable;

        readonly CommunicationDirection direction;

        /// <summary>
        /// A SortedDictionary makes the list properties return entries ordered by key, not by
        /// insertion order.
        /// </summary>
        readonly SortedDictionary<string, ISignalIPduRefConditional> allISignalIPduRefConditionals = new SortedDictionary<string, ISignalIPduRefConditional>();

        readonly SortedDictionary<string, NmPduRefConditional> allNmPduRefConditionals = new SortedDictionary<string, NmPduRefConditional>();

        public ISignalIPduGroup(string package, string shortName, string desc, CommunicationDirection direction)
            : base(package, shortName, desc)
        {
            // Built without a referenced object, unlike the Extractable inside a conditional
            // reference, which receives its target.
            extractable = new Extractable();
            this.direction = direction;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }

        public CommunicationDirection Direction
        {
            get
            {
                return direction;
            }
        }

        /// <summary>
        /// Returns null for a null PDU and also when its key is already present. In the second case
        /// the existing entry is kept and not replaced, so callers must use
        /// GetISignalIPduRefConditional to reach it.
        /// </summary>
        public IISignalIPduRefConditional CreateISignalIPduRefConditional(IISignalIPdu iSignalIPdu)
        {
            if (iSignalIPdu == null)
            {
                return null;
            }
            // Only the suffix forms the key: two different PDUs whose suffixes give the same key
            // collide here, and the second one is refused.
            string key = ArObject.makeKey(iSignalIPdu.ShortNameSuffix);
            ISignalIPduRefConditional existing;
            if (allISignalIPduRefConditionals.TryGetValue(key, out existing))
            {
                return null;
            }
            ISignalIPduRefConditional created = new ISignalIPduRefConditional(iSignalIPdu);
            allISignalIPduRefConditionals.Add(key, created);
            return created;
        }

        public IISignalIPduRefConditional GetISignalIPduRefConditional(IISignalIPdu iSignalIPdu)
        {
            if (iSignalIPdu == null)
            {
                return null;
            }
            string key = ArObject.makeKey(iSignalIPdu.ShortNameSuffix);
            ISignalIPduRefConditional getted;
            // When the key is absent, TryGetValue leaves getted null, so null is returned.
            allISignalIPduRefConditionals.TryGetValue(key, out getted);
            return getted;
        }

        public List<IISignalIPduRefConditional> ISignalIPduRefConditionals
        {
            get
            {
                // A new list is built on every call, so adding to or removing from it does not
                // change the group.
                List<IISignalIPduRefConditional> list = new List<IISignalIPduRefConditional>();
                foreach (KeyValuePair<string, ISignalIPduRefConditional> kvp in allISignalIPduRefConditionals)
                {
                    list.Add(kvp.Value);
                }
                return list;
            }
        }

        /// <summary>
        /// Follows the same null and duplicate rules as CreateISignalIPduRefConditional. NM entries
        /// sit in a separate dictionary, so an NmPdu and an ISignalIPdu with the same suffix do not
        /// collide.
        /// </summary>
        public INmPduRefConditional CreateNmPduRefConditional(INmPdu nmPdu)
        {
            if (nmPdu == null)
            {
                return null;
            }
            string key = ArObject.makeKey(nmPdu.ShortNameSuffix);
            NmPduRefConditional existing;
            if (allNmPduRefConditionals.TryGetValue(key, out existing))
            {
                return null;
            }
            NmPduRefConditional created = new NmPduRefConditional(nmPdu);
            allNmPduRefConditionals.Add(key, created);
            return created;
        }

        public INmPduRefConditional GetNmPduRefConditional(INmPdu nmPdu)
        {
            if (nmPdu == null)
            {
                return null;
            }
            string key = ArObject.makeKey(nmPdu.ShortNameSuffix);
            NmPduRefConditional getted;
            allNmPduRefConditionals.TryGetValue(key, out getted);
            return getted;
        }

        public List<INmPduRefConditional> NmPduRefConditionals
        {
            get
            {
                // A fresh copy in key order, like ISignalIPduRefConditionals.
                List<INmPduRefConditional> list = new List<INmPduRefConditional>();
                foreach (KeyValuePair<string, NmPduRefConditional> kvp in allNmPduRefConditionals)
                {
                    list.Add(kvp.Value);
                }
                return list;
            }
        }
    }
}
