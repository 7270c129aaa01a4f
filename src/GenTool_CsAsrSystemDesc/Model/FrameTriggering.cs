/*
 * Abstract base that places one frame on a physical channel. It records the channel and frame,
 * collects the frame ports linked to it and the I-PDU triggerings it carries, and forwards ECU
 * registration to an Extractable built over the frame. Ports and I-PDU triggerings are keyed by a
 * composite of three short names, so items with the same name under different owners stay
 * distinct, while repeated keys are ignored.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// Abstraction of <c>FRAME-TRIGGERING</c> element of NOTM
    /// </summary>
    internal abstract class FrameTriggering : Identifiable, IFrameTriggering
    {
        protected FrameTriggering(
                PhysicalChannel parent,
                String package,
                String shortName,
                String desc,
                IFrame frame
            )
            : base(package, shortName, desc)
        {
            // The frame is the only item handed to the extractable.
            this.extractable = new Extractable(new IExtractable[] { frame });

            this.parent = parent;
            this.frame = frame;
        }

        // IExtractable interface

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        // IFrameTriggering interface

        public IPhysicalChannel Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// FRAME
        /// </summary>
        public IFrame Frame
        {
            get
            {
                return this.frame;
            }
        }

        public void AddFramePort(IFramePort framePort)
        {
            if (framePort == null)
            {
                return;
            }

            // The key combines the short names of the port's grandparent, its parent and the port
            // itself. Two ports both named P under different parents therefore get different keys.
            // framePort.Parent and its Parent are dereferenced here, so both must be set.
            string key = Identifiable.makeKey(
                framePort.Parent.Parent.ShortName,
                framePort.Parent.ShortName,
                framePort.ShortName);

            // A port already present under the same key is ignored, so adding the same port twice
            // keeps one entry.
            if (this.allFramePorts.ContainsKey(key))
            {
                return;
            }

            this.allFramePorts.Add(key, framePort);
        }


        public List<IFramePort> FramePorts
        {
            get
            {
                // A fresh list in the dictionary's key order; editing it does not change the
                // triggering.
                List<IFramePort> result = new List<IFramePort>();
                foreach (KeyValuePair<string, IFramePort> framePort in
                    this.allFramePorts)
                {
                    result.Add(framePort.Value);
                }
                return result;
            }
        }

        public void AddIPduTriggering(IIPduTriggering iPduTriggering)
        {
            if (iPduTriggering == null)
            {
                return;
            }

            // Same three-level key as for frame ports, built from the triggering's grandparent,
            // parent and own short name.
            string key = Identifiable.makeKey(
                iPduTriggering.Parent.Parent.ShortName,
                iPduTriggering.Parent.ShortName,
                iPduTriggering.ShortName);

            if (this.allIPduTriggerings.ContainsKey(key))
            {
                return;
            }
            
            this.allIPduTriggerings.Add(key, iPduTriggering);
        }

        public bool ContainsIPduTriggering(IIPduTriggering iPduTriggering)
        {
            if (iPduTriggering == null)
            {
                return false;
            }

            // The key is built exactly as in AddIPduTriggering. A triggering therefore counts as
            // contained if any triggering with the same three short names was added, even a
            // different object.
            string key = Identifiable.makeKey(
                iPduTriggering.Parent.Parent.ShortName,
                iPduTriggering.Parent.ShortName,
                iPduTriggering.ShortName);

            return this.allIPduTriggerings.ContainsKey(key);
        }

        public List<IIPduTriggering> IPduTriggerings
        {
            get
            {
                // A fresh list in key order, independent of the stored dictionary.
                List<IIPduTriggering> result = new List<IIPduTriggering>();
                foreach (KeyValuePair<string, IIPduTriggering>
                    iPduTriggering in this.allIPduTriggerings)
                {
                    result.Add(iPduTriggering.Value);
                }
                return result;
            }
        }

        private readonly Extractable extractable;
        private readonly PhysicalChannel parent;
        private readonly IFrame frame;

        private readonly SortedDictionary<string, IFramePort>
                allFramePorts =
                        new SortedDictionary<string, IFramePort>();

        private readonly SortedDictionary<string, IIPduTriggering>
                allIPduTriggerings =
                        new SortedDictionary<string, IIPduTriggering>();
    }
}
