/*
 * Base for placing a frame on a physical channel. It ties one frame to its parent channel,
 * collects frame ports and references to PDU triggerings, and records which ECU instances use it.
 * ECU tracking goes to an Extractable built with the frame. Ports and PDU references are kept in
 * sorted maps under composite keys from ArObject.makeKey, so lists come back in key order and
 * repeated entries are dropped.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal abstract class FrameTriggering : Identifiable, IFrameTriggering
    {
        private readonly Extractable extractable;
        private readonly PhysicalChannel parent;
        private readonly IFrame frame;

        /// <summary>
        /// Ports are keyed by their grandparent's, parent's and own short names, so ports with the
        /// same name under different owners stay separate.
        /// </summary>
        private readonly SortedDictionary<string, IFramePort> allFramePorts = new SortedDictionary<string, IFramePort>();
        private readonly SortedDictionary<string, PduTriggeringRefConditional> allPduTriggeringRefConditionals = new SortedDictionary<string, PduTriggeringRefConditional>();

        protected FrameTriggering(PhysicalChannel parent, string package, string shortName, string desc, IFrame frame)
            : base(package, shortName, desc)
        {
            // The frame is handed to the Extractable, and RegisterEcu and RegisteredEcus forward
            // to it.
            extractable = new Extractable(frame);
            this.parent = parent;
            this.frame = frame;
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

        public IPhysicalChannel Parent
        {
            get
            {
                return parent;
            }
        }

        public IFrame Frame
        {
            get
            {
                return frame;
            }
        }

        /// <summary>
        /// Silently ignores a null port and any port whose key is already present, so the first
        /// port added under a key wins. framePort.Parent and its Parent must be non-null, or
        /// building the key throws.
        /// </summary>
        public void AddFramePort(IFramePort framePort)
        {
            if (framePort == null)
            {
                return;
            }
            string key = ArObject.makeKey(framePort.Parent.Parent.ShortName, framePort.Parent.ShortName,
                framePort.ShortName);
            if (allFramePorts.ContainsKey(key))
            {
                return;
            }
            allFramePorts.Add(key, framePort);
        }

        public List<IFramePort> FramePorts
        {
            get
            {
                List<IFramePort> framePorts = new List<IFramePort>();
                foreach (KeyValuePair<string, IFramePort> item in allFramePorts)
                {
                    framePorts.Add(item.Value);
                }
                return framePorts;
            }
        }

        /// <summary>
        /// Returns null both for a null triggering and for one already referenced, so a null result
        /// does not tell the two cases apart; use GetPduTriggeringRefConditional to fetch an
        /// existing reference. The key uses the short name three levels up the parent chain, then
        /// the parent's and the triggering's own short names.
        /// </summary>
        public IPduTriggeringRefConditional CreatePduTriggeringRefConditional(IPduTriggering pduTriggering)
        {
            if (pduTriggering == null)
            {
                return null;
            }
            string key = ArObject.makeKey(pduTriggering.Parent.Parent.Parent.ShortName, 
                pduTriggering.Parent.ShortName, pduTriggering.ShortName);
            PduTriggeringRefConditional pduTriggeringRefConditional;
            if (allPduTriggeringRefConditionals.TryGetValue(key, out pduTriggeringRefConditional))
            {
                return null;
            }
            pduTriggeringRefConditional = new PduTriggeringRefConditional(pduTriggering);
            allPduTriggeringRefConditionals.Add(key, pduTriggeringRefConditional);
            return pduTriggeringRefConditional;
        }

        /// <summary>
        /// Builds the same key as CreatePduTriggeringRefConditional, so a lookup only matches a
        /// triggering with the same names along that parent chain. Returns null when nothing was
        /// created for it.
        /// </summary>
        public IPduTriggeringRefConditional GetPduTriggeringRefConditional(IPduTriggering pduTriggering)
        {
            if (pduTriggering == null)
            {
                return null;
            }
            string key = ArObject.makeKey(pduTriggering.Parent.Parent.Parent.ShortName,
                pduTriggering.Parent.ShortName, pduTriggering.ShortName);
            PduTriggeringRefConditional pduTriggeringRefConditional;
            allPduTriggeringRefConditionals.TryGetValue(key, out pduTriggeringRefConditional);
            return pduTriggeringRefConditional;
        }

        /// <summary>
        /// A fresh list on every read, in key order.
        /// </summary>
        public List<IPduTriggeringRefConditional> PduTriggeringRefConditionals
        {
            get
            {
                List<IPduTriggeringRefConditional> pduTriggeringRefConditionals = new List<IPduTriggeringRefConditional>();
                foreach (KeyValuePair<string, PduTriggeringRefConditional> item in allPduTriggeringRefConditionals)
                {
                    pduTriggeringRefConditionals.Add(item.Value);
                }
                return pduTriggeringRefConditionals;
            }
        }
    }
}
