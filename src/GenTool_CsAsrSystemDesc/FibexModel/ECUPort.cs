/*
 * Models a port on a connector that refers to one frame triggering and to either the complete
 * frame or a chosen set of included PDUs and referenced signal instances. When CompleteFrame is
 * true, IncludedPdus reports an empty list even though the stored PDUs remain.
 * UpdateSignalInstances rebinds the referenced signal instances from the frame they came from to
 * the frame reached through FrameTriggering, matching them by ID. FrameTriggering must be set
 * before that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class ECUPort : Element, IECUPort
    {
        /// <summary>
        /// Fixed at construction and exposed only as IConnector, so a port cannot be moved to
        /// another connector.
        /// </summary>
        private readonly Connector parent;
        private SortedDictionary<string, string> desc = null;
        private IFrameTriggering frameTriggering = null;
        private bool completeFrame = false;
        private bool hidden = false;
        /// <summary>
        /// Included PDUs are owned and created here with this port as their parent. Signal
        /// instances are only referenced: they are supplied from outside through AddSignalInstance.
        /// </summary>
        private readonly List<IncludedPdu> allIncludedPdus = new List<IncludedPdu>();
        private readonly List<ISignalInstance> refSignalInstances = new List<ISignalInstance>();

        public ECUPort(Connector parent, string id)
            : base(id)
        {
            this.parent = parent;
        }

        public IConnector Parent
        {
            get
            {
                return parent;
            }
        }

        public SortedDictionary<string, string> Desc
        {
            get
            {
                return desc;
            }
            set
            {
                desc = value;
            }
        }

        public IFrameTriggering FrameTriggering
        {
            get
            {
                return frameTriggering;
            }
            set
            {
                frameTriggering = value;
            }
        }

        public bool CompleteFrame
        {
            get
            {
                return completeFrame;
            }
            set
            {
                completeFrame = value;
            }
        }

        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                hidden = value;
            }
        }

        public IIncludedPdu CreateIncludedPdu()
        {
            // Passing this lets each included PDU reach back to its port.
            IncludedPdu includedPdu = new IncludedPdu(this);
            allIncludedPdus.Add(includedPdu);
            return includedPdu;
        }

        /// <summary>
        /// Removes the first entry that is the same object as the argument, and ignores an argument
        /// that is not in the list. The break is required because Remove changes the list, and
        /// continuing a foreach over a modified List throws.
        /// </summary>
        public void DeleteIncludedPdu(IIncludedPdu includedPdu)
        {
            foreach (IncludedPdu localIncPdu in allIncludedPdus)
            {
                if (localIncPdu == includedPdu)
                {
                    allIncludedPdus.Remove(localIncPdu);
                    break;
                }
            }
        }

        public List<IIncludedPdu> IncludedPdus
        {
            get
            {
                List<IIncludedPdu> includedPdus = new List<IIncludedPdu>();
                // The stored selection is hidden from readers without being deleted. Setting
                // CompleteFrame back to false makes those PDUs visible again.
                if (completeFrame)
                {
                    return includedPdus;
                }
                foreach (IncludedPdu includedPdu in allIncludedPdus)
                {
                    includedPdus.Add(includedPdu);
                }
                return includedPdus;
            }
        }

        /// <summary>
        /// Duplicates are not filtered; adding the same instance twice stores it twice.
        /// </summary>
        public void AddSignalInstance(ISignalInstance signalInstance)
        {
            refSignalInstances.Add(signalInstance);
        }

        /// <summary>
        /// List.Remove drops only the first matching occurrence and does nothing if the instance is
        /// absent.
        /// </summary>
        public void RemoveSignalInstance(ISignalInstance signalInstance)
        {
            refSignalInstances.Remove(signalInstance);
        }

        /// <summary>
        /// Returns the stored list itself, unlike the copying getters, so callers that change it
        /// change this port.
        /// </summary>
        public List<ISignalInstance> SignalInstances
        {
            get
            {
                return refSignalInstances;
            }
        }

        public void UpdateSignalInstances()
        {
            // With no references there is no source frame to read from, so nothing changes.
            if (refSignalInstances.Count == 0)
            {
                return;
            }
            // The first reference alone decides the source frame; the others are taken to share
            // it.
            IFrame srcFrame = refSignalInstances[0].ParentFrame;
            // The target is the sub-frame's parent frame when a sub-frame is set, otherwise the
            // triggering's frame. This line throws if FrameTriggering is null.
            IFrame dstFrame = frameTriggering.SubFrame == null ? frameTriggering.Frame : frameTriggering.SubFrame.Parent;
            if (dstFrame == null)
            {
                return;
            }
            // The destination ID is expected to start with the source ID, and the remainder
            // becomes the suffix. For example, source "F1" and destination "F1_2" give "_2".
            // Substring throws if the destination ID is shorter than the source ID.
            string idSuffix = dstFrame.ID.Substring(srcFrame.ID.Length);
            List<string> oldIDs = new List<string>();
            foreach (ISignalInstance signalInstance in refSignalInstances)
            {
                // Each old ID plus the suffix gives the ID expected in the destination frame; with
                // suffix "_2", "S1" becomes "S1_2".
                oldIDs.Add(signalInstance.ID + idSuffix);
            }
            // The list is cleared before matching, so references with no counterpart in the
            // destination frame are dropped.
            refSignalInstances.Clear();
            // This walks the destination frame's own order, so the rebuilt list follows that order
            // rather than the old one.
            foreach (ISignalInstance signalInstance in dstFrame.SignalInstances)
            {
                if (oldIDs.Contains(signalInstance.ID))
                {
                    refSignalInstances.Add(signalInstance);
                }
            }
        }
    }
}
