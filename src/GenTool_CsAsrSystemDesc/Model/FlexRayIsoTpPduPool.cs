/*
 * Keeps a named pool of N-PDUs for one FlexRay physical channel, together with the ECUs registered
 * on it through an Extractable helper. AddNPdu files each PDU once, under a key made from its
 * short name, and NPdus returns the PDUs in key order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model {
    internal class FlexRayIsoTpPduPool : Identifiable, IFlexRayIsoTpPduPool {
        private readonly Extractable extractable;
        private readonly FlexRayPhysicalChannel parent;
        private readonly SortedDictionary<string, INPdu> allNPdus = new SortedDictionary<string, INPdu>();

        public FlexRayIsoTpPduPool(FlexRayPhysicalChannel parent, string package, string shortName, string desc)
            : base(package, shortName, desc) {
            this.extractable = new Extractable();
            this.parent = parent;
        }

        public void RegisterEcu(IEcuInstance ecuInstance) {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus {
            get { return extractable.RegisteredEcus; }
        }

        public IFlexRayPhysicalChannel Parent {
            get { return parent; }
        }

        /// <summary>
        /// A null PDU is ignored, and a PDU whose key is already present is dropped silently, so
        /// the first PDU added under a short name wins.
        /// </summary>
        public void AddNPdu(INPdu nPdu) {
            if (nPdu == null)
                return;

            string key = makeKey(nPdu.ShortName);

            if (allNPdus.ContainsKey(key))
                return;

            allNPdus.Add(key, nPdu);
        }

        /// <summary>
        /// Builds a fresh list on every read, so callers cannot add PDUs through it.
        /// </summary>
        public List<INPdu> NPdus {
            get {
                var result = new List<INPdu>();

                foreach (var pair in allNPdus)
                    result.Add(pair.Value);

                return result;
            }
        }
    }
}
