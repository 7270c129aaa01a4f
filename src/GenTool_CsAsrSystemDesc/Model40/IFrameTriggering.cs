/*
 * Describes how a frame is triggered on a physical channel: the frame, its parent channel, the
 * frame ports added to it and conditional references to PDU triggerings.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FrameTriggering
     * 
     * Indirect Sub-classes:
     *   CanFrameTriggering, FlexrayFrameTriggering
     * 
     * Super Classes:
     *   Identifiable, Extractable
     */
    public interface IFrameTriggering: IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IPhysicalChannel Parent { get; }
        IFrame Frame { get; }
        void AddFramePort(IFramePort framePort);
        List<IFramePort> FramePorts
        {
            get;
        }
        /// <summary>
        /// Create and Get both take the IPduTriggering itself, so the triggering is the key for
        /// finding its reference again.
        /// </summary>
        IPduTriggeringRefConditional CreatePduTriggeringRefConditional(IPduTriggering pduTriggering);
        IPduTriggeringRefConditional GetPduTriggeringRefConditional(IPduTriggering pduTriggering);
        List<IPduTriggeringRefConditional> PduTriggeringRefConditionals
        {
            get;
        }
    }
}
