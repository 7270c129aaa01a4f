/*
 * Declares the base physical channel under cluster content. It holds connector references, CAN,
 * LIN and FlexRay frame triggerings, PDU triggerings and signal triggerings, and each kind has its
 * own Create, Get and list members. Lookups go by short name, except that connector references are
 * found by the connector object and CAN triggerings also have an identifier lookup.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPhysicalChannel

    public interface IPhysicalChannel : IIdentifiable, IReferrable, IArObject
    {
        ICommunicationClusterContent Parent { get; }

        ICommunicationConnectorRefConditional CreateCommunicationConnectorRefConditional(ICommunicationConnector communicationConnector);

        ICommunicationConnectorRefConditional GetCommunicationConnectorRefConditional(ICommunicationConnector communicationConnector);

        List<ICommunicationConnectorRefConditional> CommunicationConnectorRefConditionals { get; }

        /// <summary>
        /// CAN triggerings need an addressing mode, an Int64 identifier and a unique flag, none of
        /// which may be null.
        /// </summary>
        ICanFrameTriggering CreateCanFrameTriggering(String shortName, String desc, IFrame frame, CanAddressingMode addressingMode, Int64 identifier, Boolean unique);

        ICanFrameTriggering GetCanFrameTriggering(String shortName);

        /// <summary>
        /// This overload looks a CAN triggering up by its Int64 identifier instead of its short
        /// name.
        /// </summary>
        ICanFrameTriggering GetCanFrameTriggering(Int64 identifier);
        List<ICanFrameTriggering> CanFrameTriggerings { get; }

        /// <summary>
        /// The LIN triggering identifier and checksum type are nullable and may be omitted.
        /// </summary>
        ILinFrameTriggering CreateLinFrameTriggering(String shortName, String desc, IFrame frame, Int64? identifier, LinChecksumType? linChecksum);

        ILinFrameTriggering GetLinFrameTriggering(String shortName);

        List<ILinFrameTriggering> LinFrameTriggerings { get; }

        /// <summary>
        /// FlexRay takes a nullable dynamic-length flag and message ID, but its payload preamble
        /// indicator is required.
        /// </summary>
        IFlexrayFrameTriggering CreateFlexrayFrameTriggering(String shortName, String desc, IFrame frame, Boolean? allowDynamicLSduLength, Int64? messageId, Boolean payloadPreambleIndicator);

        IFlexrayFrameTriggering GetFlexrayFrameTriggering(String shortName);
        List<IFlexrayFrameTriggering> FlexrayFrameTriggerings { get; }

        IPduTriggering CreatePduTriggering(String shortName, String desc, IPdu iPdu);

        IPduTriggering GetPduTriggering(String shortName);

        List<IPduTriggering> PduTriggerings { get; }

        /// <summary>
        /// Two overloads create a signal triggering for a single signal or for a signal group; both
        /// are found through the same GetISignalTriggering.
        /// </summary>
        IISignalTriggering CreateISignalTriggering(String shortName, String desc, IISignal iSignal);
        IISignalTriggering CreateISignalTriggering(String shortName, String desc, IISignalGroup iSignalGroup);

        IISignalTriggering GetISignalTriggering(String shortName);

        List<IISignalTriggering> ISignalTriggerings { get; }
    }

    #endregion IPhysicalChannel
}
