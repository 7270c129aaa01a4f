/*
 * Writes the reference and small value elements of a system description document through the
 * XmlArWriter element calls. Most methods follow one pattern: return with no output when the model
 * object is null, pick an element-type string from the object's runtime interface, and pass the
 * tag name, that type and a path from a make...Path helper to writeElementRef. When an object
 * matches none of the listed interfaces, some methods write nothing, and others fall back to a
 * generic type string. Several methods share a path builder and differ only in the tag they write.
 * writeElementTimeRange and writeElementValue write nested value elements, and their start and end
 * calls must stay balanced.
 */
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Writes a time value with an optional tolerance. With Value = 0.01 and AbsoluteTolerance
        /// = 0.001, the output is element &gt; TOLERANCE &gt; ABSOLUTE-TOLERANCE &gt; ABSOLUTE
        /// holding 0.001, followed by a VALUE sibling holding 0.01. If both tolerances are set,
        /// only the absolute one is written.
        /// </summary>
        private void writeElementTimeRange(string element, TimeRangeType timeRange)
        {
            // A missing Value suppresses the whole element, so a tolerance set on its own is
            // dropped without output.
            if (!timeRange.Value.HasValue)
            {
                return;
            }
            // Absolute tolerance is tested first, so it takes precedence over a relative tolerance
            // on the same range.
            if (timeRange.AbsoluteTolerance.HasValue)
            {
                writeStartElementCR(element);
                cr();
                // These three nested start calls are closed by the three writeEndElement calls
                // below. Adding or removing a level means changing both sides, or later output
                // lands in the wrong parent.
                writeStartElement(TOLERANCE);
                writeStartElement(ABSOLUTE_TOLERANCE);
                writeStartElement(ABSOLUTE);
                writeValue(timeRange.AbsoluteTolerance.Value);
                writeEndElement();
                writeEndElement();
                writeEndElement();
                cr();
                // VALUE is opened after the tolerance block has closed, so it is a sibling of
                // TOLERANCE inside the element and not a child of it.
                writeStartElement(VALUE);
                writeValue(timeRange.Value.Value);
                writeEndElement();
                // Closes the element opened by writeStartElementCR at the top of this branch.
                writeEndElementCR();

            }
            else if (timeRange.RelativeTolerance.HasValue)
            {
                // Same layout as the absolute branch, with RELATIVE-TOLERANCE / RELATIVE in place
                // of the absolute pair. It is reached only when no absolute tolerance is set.
                writeStartElementCR(element);
                cr();
                writeStartElement(TOLERANCE);
                writeStartElement(RELATIVE_TOLERANCE);
                writeStartElement(RELATIVE);
                writeValue(timeRange.RelativeTolerance.Value);
                writeEndElement();
                writeEndElement();
                writeEndElement();
                cr();
                writeStartElement(VALUE);
                writeValue(timeRange.Value.Value);
                writeEndElement();
                writeEndElementCR();
            }
            else
            {
                // With no tolerance, the element holds only VALUE. This branch uses cr() followed
                // by plain writeStartElement instead of the CR start and end variants used above.
                cr();
                writeStartElement(element);
                writeStartElement(VALUE);
                writeValue(timeRange.Value.Value);
                writeEndElement();
                writeEndElement();
            }
        }

        /// <summary>
        /// Writes the byte order as a text element. Only MostSignificantByteLast maps to the LAST
        /// constant; every other enum value is written as MOST_SIGNIFICANT_BYTE_FIRST.
        /// </summary>
        private void writeElementValue(string element, ByteOrder byteOrder)
        {
            cr();
            writeStartElement(element);
            if (byteOrder == ByteOrder.MostSignificantByteLast)
            {
                writeString(BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_LAST);
            }
            else
            {
                writeString(BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_FIRST);
            }
            writeEndElement();
        }

        /// <summary>
        /// Maps an element to one of fourteen FIBEX reference types. The first matching test in the
        /// chain wins, so SUBSTITUTION-FRAME is tested before FRAME to give the narrower type when
        /// an object satisfies both. Moving a test changes which type is written for such objects.
        /// </summary>
        private void writeFibexElementRef(IIdentifiable fibexElement)
        {
            if (fibexElement == null)
            {
                return;
            }
            // The empty initial value is never written: every branch that reaches writeElementRef
            // assigns a type, and the unmatched case returns.
            string type = "";
            if (fibexElement is ICanCluster)
            {
                type = "CAN-CLUSTER";
            }
            else if (fibexElement is ILinCluster)
            {
                type = "LIN-CLUSTER";
            }
            else if (fibexElement is IFlexRayCluster)
            {
                type = "FLEXRAY-CLUSTER";
            }
            else if (fibexElement is IEcuInstance)
            {
                type = "ECU-INSTANCE";
            }
            else if (fibexElement is IGateway)
            {
                type = "GATEWAY";
            }
            else if (fibexElement is IIPduGroup)
            {
                type = "I-PDU-GROUP";
            }
            else if (fibexElement is ISubstitutionFrame)
            {
                type = "SUBSTITUTION-FRAME";
            }
            else if (fibexElement is IFrame)
            {
                type = "FRAME";
            }
            else if (fibexElement is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (fibexElement is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (fibexElement is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else if (fibexElement is INmPdu)
            {
                type = "NM-PDU";
            }
            else if (fibexElement is INPdu)
            {
                type = "N-PDU";
            }
            else if (fibexElement is IISignal)
            {
                type = "I-SIGNAL";
            }
            else
            {
                // An element of any unlisted kind is skipped without output or error.
                return;
            }
            writeElementRef(FIBEX_ELEMENT_REF, type, makeFibexElementPath(fibexElement));
        }

        /// <summary>
        /// Only FlexRay channels get their own type. Any other non-null channel is written as
        /// PHYSICAL-CHANNEL, so nothing but null is skipped here.
        /// </summary>
        private void writeChannelRef(IPhysicalChannel physicalChannel)
        {
            if (physicalChannel == null)
            {
                return;
            }
            string type = "";
            if (physicalChannel is IFlexRayPhysicalChannel)
            {
                type = "FLEXRAY-PHYSICAL-CHANNEL";
            }
            else
            {
                type = "PHYSICAL-CHANNEL";
            }
            writeElementRef(CHANNEL_REF, type, makePhysicalChannelPath(physicalChannel));
        }

        /// <summary>
        /// Schedule tables have a single type string, so no runtime type test is needed.
        /// </summary>
        private void writeScheduleTableRef(ILinScheduleTable scheduleTable)
        {
            if (scheduleTable == null)
            {
                return;
            }
            writeElementRef(SCHEDULE_TABLE_REF, "LIN-SCHEDULE-TABLE", makeLinScheduleTablePath(scheduleTable));
        }

        /// <summary>
        /// The three LIN frame-triggering writers share the type string and
        /// makeFrameTriggeringPath; only the tag differs (FRAME_TRIGGERING_REF here).
        /// </summary>
        private void writeFrameTriggeringRef(ILinFrameTriggering linFrameTriggering)
        {
            if (linFrameTriggering == null)
            {
                return;
            }
            writeElementRef(FRAME_TRIGGERING_REF, "LIN-FRAME-TRIGGERING", makeFrameTriggeringPath(linFrameTriggering));
        }

        /// <summary>
        /// Same target and type as writeFrameTriggeringRef, written under
        /// ASSIGNED_FRAME_TRIGGERING_REF.
        /// </summary>
        private void writeAssignedFrameTriggeringRef(ILinFrameTriggering linFrameTriggering)
        {
            if (linFrameTriggering == null)
            {
                return;
            }
            writeElementRef(ASSIGNED_FRAME_TRIGGERING_REF, "LIN-FRAME-TRIGGERING", makeFrameTriggeringPath(linFrameTriggering));
        }

        /// <summary>
        /// Same target and type, written under UNASSIGNED_FRAME_TRIGGERING_REF.
        /// </summary>
        private void writeUnassignedFrameTriggeringRef(ILinFrameTriggering linFrameTriggering)
        {
            if (linFrameTriggering == null)
            {
                return;
            }
            writeElementRef(UNASSIGNED_FRAME_TRIGGERING_REF, "LIN-FRAME-TRIGGERING", makeFrameTriggeringPath(linFrameTriggering));
        }

        /// <summary>
        /// The three I-PDU triggering writers share the type and makeIPduTriggeringPath; this one
        /// uses I_PDU_TRIGGERING_REF.
        /// </summary>
        private void writeIPduTriggeringRef(IIPduTriggering iPduTriggering)
        {
            if (iPduTriggering == null)
            {
                return;
            }
            writeElementRef(I_PDU_TRIGGERING_REF, "I-PDU-TRIGGERING", makeIPduTriggeringPath(iPduTriggering));
        }

        /// <summary>
        /// Writes the same I-PDU triggering path under SOURCE_I_PDU_REF.
        /// </summary>
        private void writeSourceIPduRef(IIPduTriggering iPduTriggering)
        {
            if (iPduTriggering == null)
            {
                return;
            }
            writeElementRef(SOURCE_I_PDU_REF, "I-PDU-TRIGGERING", makeIPduTriggeringPath(iPduTriggering));
        }

        /// <summary>
        /// Writes the same I-PDU triggering path under TARGET_I_PDU_REF.
        /// </summary>
        private void writeTargetIPduRef(IIPduTriggering iPduTriggering)
        {
            if (iPduTriggering == null)
            {
                return;
            }
            writeElementRef(TARGET_I_PDU_REF, "I-PDU-TRIGGERING", makeIPduTriggeringPath(iPduTriggering));
        }

        /// <summary>
        /// The three I-signal triggering writers share the type and makeISignalTriggeringPath,
        /// differing only in tag.
        /// </summary>
        private void writeISignalTriggeringRef(IISignalTriggering iSignalTriggering)
        {
            if (iSignalTriggering == null)
            {
                return;
            }
            writeElementRef(I_SIGNAL_TRIGGERING_REF, "I-SIGNAL-TRIGGERING", makeISignalTriggeringPath(iSignalTriggering));
        }

        /// <summary>
        /// Source side of a signal link, using the same path builder as writeISignalTriggeringRef.
        /// </summary>
        private void writeSourceSignalRef(IISignalTriggering iSignalTriggering)
        {
            if (iSignalTriggering == null)
            {
                return;
            }
            writeElementRef(SOURCE_SIGNAL_REF, "I-SIGNAL-TRIGGERING", makeISignalTriggeringPath(iSignalTriggering));
        }

        /// <summary>
        /// Target side of a signal link, using the same path builder.
        /// </summary>
        private void writeTargetSignalRef(IISignalTriggering iSignalTriggering)
        {
            if (iSignalTriggering == null)
            {
                return;
            }
            writeElementRef(TARGET_SIGNAL_REF, "I-SIGNAL-TRIGGERING", makeISignalTriggeringPath(iSignalTriggering));
        }

        /// <summary>
        /// Both TP address writers use the TP-ADDRESS type and makeTpAddressPath.
        /// </summary>
        private void writeTpAddressRef(ITpAddress tpAddress)
        {
            if (tpAddress == null)
            {
                return;
            }
            writeElementRef(TP_ADDRESS_REF, "TP-ADDRESS", makeTpAddressPath(tpAddress));
        }

        /// <summary>
        /// A multicast target is a plain TP address, so only the tag differs from
        /// writeTpAddressRef.
        /// </summary>
        private void writeMulticastRef(ITpAddress multicast)
        {
            if (multicast == null)
            {
                return;
            }
            writeElementRef(MULTICAST_REF, "TP-ADDRESS", makeTpAddressPath(multicast));
        }

        /// <summary>
        /// The writeSourceRef and writeTargetRef overloads share the SOURCE_REF and TARGET_REF
        /// tags, and their type string depends on the overload chosen. The compiler picks the
        /// overload from the argument's declared type, not its runtime type.
        /// </summary>
        private void writeSourceRef(ICanTpNode source)
        {
            if (source == null)
            {
                return;
            }
            writeElementRef(SOURCE_REF, "CAN-TP-NODE", makeTpNodePath(source));
        }

        /// <summary>
        /// CAN TP node as target, paired with the CAN writeSourceRef overload above.
        /// </summary>
        private void writeTargetRef(ICanTpNode target)
        {
            if (target == null)
            {
                return;
            }
            writeElementRef(TARGET_REF, "CAN-TP-NODE", makeTpNodePath(target));
        }

        /// <summary>
        /// LIN overload. It has the same tag as the CAN one but the LIN-TP-NODE type;
        /// makeTpNodePath is shared by all TP node kinds.
        /// </summary>
        private void writeSourceRef(ILinTpNode source)
        {
            if (source == null)
            {
                return;
            }
            writeElementRef(SOURCE_REF, "LIN-TP-NODE", makeTpNodePath(source));
        }

        /// <summary>
        /// LIN TP node as target.
        /// </summary>
        private void writeTargetRef(ILinTpNode target)
        {
            if (target == null)
            {
                return;
            }
            writeElementRef(TARGET_REF, "LIN-TP-NODE", makeTpNodePath(target));
        }

        /// <summary>
        /// FlexRay TP node overload of writeSourceRef.
        /// </summary>
        private void writeSourceRef(IFlexRayTpNode source)
        {
            if (source == null)
            {
                return;
            }
            writeElementRef(SOURCE_REF, "FLEXRAY-TP-NODE", makeTpNodePath(source));
        }

        /// <summary>
        /// FlexRay TP node overload of writeTargetRef.
        /// </summary>
        private void writeTargetRef(IFlexRayTpNode target)
        {
            if (target == null)
            {
                return;
            }
            writeElementRef(TARGET_REF, "FLEXRAY-TP-NODE", makeTpNodePath(target));
        }

        /// <summary>
        /// ISO TP nodes use TRANSMITTER_REF and RECEIVER_REF instead of source and target, with the
        /// same makeTpNodePath builder.
        /// </summary>
        private void writeTransmitterRef(IFlexRayIsoTpNode transmitter)
        {
            if (transmitter == null)
            {
                return;
            }
            writeElementRef(TRANSMITTER_REF, "FLEXRAY-ISO-TP-NODE", makeTpNodePath(transmitter));
        }

        /// <summary>
        /// Receiver counterpart of writeTransmitterRef.
        /// </summary>
        private void writeReceiverRef(IFlexRayIsoTpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }
            writeElementRef(RECEIVER_REF, "FLEXRAY-ISO-TP-NODE", makeTpNodePath(receiver));
        }

        /// <summary>
        /// Both PDU pool writers use the same type and makeIsoTpPduPoolPath; only the rx and tx tag
        /// differs.
        /// </summary>
        private void writeRxPduPoolRef(IFlexRayIsoTpPduPool rxPduPool)
        {
            if (rxPduPool == null)
            {
                return;
            }
            writeElementRef(RX_PDU_POOL_REF, "FLEXRAY-ISO-TP-PDU-POOL", makeIsoTpPduPoolPath(rxPduPool));
        }

        /// <summary>
        /// Transmit-side counterpart of writeRxPduPoolRef.
        /// </summary>
        private void writeTxPduPoolRef(IFlexRayIsoTpPduPool txPduPool)
        {
            if (txPduPool == null)
            {
                return;
            }
            writeElementRef(TX_PDU_POOL_REF, "FLEXRAY-ISO-TP-PDU-POOL", makeIsoTpPduPoolPath(txPduPool));
        }

        /// <summary>
        /// Connection control objects have a single type, so the type is fixed.
        /// </summary>
        private void writeTpConnectionControlRef(IFlexRayIsoTpConnectionControl tpConnectionControl)
        {
            if (tpConnectionControl == null)
            {
                return;
            }
            writeElementRef(TP_CONNECTION_CONTROL_REF, "FLEXRAY-ISO-TP-CONNECTION-CONTROL", makeTpConnectionControlPath(tpConnectionControl));
        }

        /// <summary>
        /// Both ECU writers produce the same type and path, written under ECU_INSTANCE_REF here and
        /// ECU_REF below.
        /// </summary>
        private void writeEcuInstanceRef(IEcuInstance ecuInstance)
        {
            if (ecuInstance == null)
            {
                return;
            }
            writeElementRef(ECU_INSTANCE_REF, "ECU-INSTANCE", makeEcuPath(ecuInstance));
        }

        /// <summary>
        /// Same ECU reference as writeEcuInstanceRef, under the ECU_REF tag.
        /// </summary>
        private void writeEcuRef(IEcuInstance ecuInstance)
        {
            if (ecuInstance == null)
            {
                return;
            }
            writeElementRef(ECU_REF, "ECU-INSTANCE", makeEcuPath(ecuInstance));
        }

        /// <summary>
        /// Accepts four controller kinds: CAN, FlexRay, LIN master and LIN slave. A controller of
        /// any other kind writes nothing.
        /// </summary>
        private void writeCommControllerRef(ICommunicationController communicationController)
        {
            if (communicationController == null)
            {
                return;
            }
            string type = "";
            if (communicationController is ICanCommunicationController)
            {
                type = "CAN-COMMUNICATION-CONTROLLER";
            }
            else if (communicationController is IFlexRayCommunicationController)
            {
                type = "FLEXRAY-COMMUNICATION-CONTROLLER";
            }
            else if (communicationController is ILinMaster)
            {
                type = "LIN-MASTER";
            }
            else if (communicationController is ILinSlave)
            {
                type = "LIN-SLAVE";
            }
            else
            {
                return;
            }
            writeElementRef(COMM_CONTROLLER_REF, type, makeCommunicationControllerPath(communicationController));
        }

        /// <summary>
        /// Narrower than writeCommControllerRef: only LIN masters and slaves are written, so a CAN
        /// or FlexRay controller passed here produces no element.
        /// </summary>
        private void writeAssignedControllerRef(ICommunicationController communicationController)
        {
            if (communicationController == null)
            {
                return;
            }
            string type = "";
            if (communicationController is ILinMaster)
            {
                type = "LIN-MASTER";
            }
            else if (communicationController is ILinSlave)
            {
                type = "LIN-SLAVE";
            }
            else
            {
                return;
            }
            writeElementRef(ASSIGNED_CONTROLLER_REF, type, makeCommunicationControllerPath(communicationController));
        }

        /// <summary>
        /// Has three outcomes: CAN and FlexRay connectors get their own types, and any other
        /// non-null connector falls back to COMMUNICATION-CONNECTOR, so nothing but null is
        /// skipped.
        /// </summary>
        private void writeConnectorRef(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return;
            }
            string type = "";
            if (connector is ICanCommunicationConnector)
            {
                type = "CAN-COMMUNICATION-CONNECTOR";
            }
            else if (connector is IFlexRayCommunicationConnector)
            {
                type = "FLEX-RAY-COMMUNICATION-CONNECTOR";
            }
            else
            {
                type = "COMMUNICATION-CONNECTOR";
            }
            writeElementRef(CONNECTOR_REF, type, makeCommunicationConnectorPath(connector));
        }

        /// <summary>
        /// Unlike writeConnectorRef, there is no CAN case here, so a CAN connector is written with
        /// the generic COMMUNICATION-CONNECTOR type.
        /// </summary>
        private void writeSourceRef(ICommunicationConnector source)
        {
            if (source == null)
            {
                return;
            }
            string type = "";
            if (source is IFlexRayCommunicationConnector)
            {
                type = "FLEX-RAY-COMMUNICATION-CONNECTOR";
            }
            else
            {
                type = "COMMUNICATION-CONNECTOR";
            }
            writeElementRef(SOURCE_REF, type, makeCommunicationConnectorPath(source));
        }

        /// <summary>
        /// Mirrors writeSourceRef for connectors: FlexRay gets its own type, and every other
        /// non-null connector is written as COMMUNICATION-CONNECTOR.
        /// </summary>
        private void writeTargetRef(ICommunicationConnector target)
        {
            if (target == null)
            {
                return;
            }
            string type = "";
            if (target is IFlexRayCommunicationConnector)
            {
                type = "FLEX-RAY-COMMUNICATION-CONNECTOR";
            }
            else
            {
                type = "COMMUNICATION-CONNECTOR";
            }
            writeElementRef(TARGET_REF, type, makeCommunicationConnectorPath(target));
        }

        /// <summary>
        /// All three port writers build paths with makeCommConnectorPortPath and write a fixed type
        /// per port kind.
        /// </summary>
        private void writeFramePortRef(IFramePort framePort)
        {
            if (framePort == null)
            {
                return;
            }
            writeElementRef(FRAME_PORT_REF, "FRAME-PORT", makeCommConnectorPortPath(framePort));
        }

        /// <summary>
        /// I-PDU port reference, sharing the port path builder with writeFramePortRef.
        /// </summary>
        private void writeIPduPortRef(IIPduPort iPduPort)
        {
            if (iPduPort == null)
            {
                return;
            }
            writeElementRef(I_PDU_PORT_REF, "I-PDU-PORT", makeCommConnectorPortPath(iPduPort));
        }

        /// <summary>
        /// The tag constant is I_SIGNAL_PORT_REF, while the type string written is SIGNAL-PORT.
        /// </summary>
        private void writeISignalPortRef(ISignalPort signalPort)
        {
            if (signalPort == null)
            {
                return;
            }
            writeElementRef(I_SIGNAL_PORT_REF, "SIGNAL-PORT", makeCommConnectorPortPath(signalPort));
        }

        /// <summary>
        /// The three I-PDU group writers share the type and makeIPduGroupPath, differing only in
        /// tag.
        /// </summary>
        private void writeAssociatedIPduGroupRef(IIPduGroup iPduGroup)
        {
            if (iPduGroup == null)
            {
                return;
            }
            writeElementRef(ASSOCIATED_I_PDU_GROUP_REF, "I-PDU-GROUP", makeIPduGroupPath(iPduGroup));
        }

        /// <summary>
        /// Writes one group reference per call, so a caller emitting a list calls this once for
        /// each contained group.
        /// </summary>
        private void writeContainedIPduGroupsRef(IIPduGroup iPduGroup)
        {
            if (iPduGroup == null)
            {
                return;
            }
            writeElementRef(CONTAINED_I_PDU_GROUPS_REF, "I-PDU-GROUP", makeIPduGroupPath(iPduGroup));
        }

        /// <summary>
        /// The same I-PDU group path, written under PNC_GROUP_REF.
        /// </summary>
        private void writePncGroupRef(IIPduGroup iPduGroup)
        {
            if (iPduGroup == null)
            {
                return;
            }
            writeElementRef(PNC_GROUP_REF, "I-PDU-GROUP", makeIPduGroupPath(iPduGroup));
        }

        /// <summary>
        /// Substitution frames are tested first; any other non-null frame is written as FRAME, so
        /// no frame is skipped.
        /// </summary>
        private void writeFrameRef(IFrame frame)
        {
            if (frame == null)
            {
                return;
            }
            string type = "";
            if (frame is ISubstitutionFrame)
            {
                type = "SUBSTITUTION-FRAME";
            }
            else
            {
                type = "FRAME";
            }
            writeElementRef(FRAME_REF, type, makeFramePath(frame));
        }

        /// <summary>
        /// Same type choice as writeFrameRef, written under SUBSTITUTED_FRAME_REF.
        /// </summary>
        private void writeSubstitutedFrameRef(IFrame frame)
        {
            if (frame == null)
            {
                return;
            }
            string type = "";
            if (frame is ISubstitutionFrame)
            {
                type = "SUBSTITUTION-FRAME";
            }
            else
            {
                type = "FRAME";
            }
            writeElementRef(SUBSTITUTED_FRAME_REF, type, makeFramePath(frame));
        }

        /// <summary>
        /// Maps five PDU kinds; a PDU of any other kind writes nothing.
        /// </summary>
        private void writePduRef(IPdu pdu)
        {
            if (pdu == null)
            {
                return;
            }
            string type = "";
            if (pdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (pdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (pdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else if (pdu is INmPdu)
            {
                type = "NM-PDU";
            }
            else if (pdu is INPdu)
            {
                type = "N-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(PDU_REF, type, makePduPath(pdu));
        }

        /// <summary>
        /// This overload takes IIPdu and accepts only signal, multiplexed and DCM I-PDUs. The IPdu
        /// overload below writes the same I_PDU_REF tag but also accepts NM-PDU and N-PDU, and the
        /// compiler picks between them from the argument's declared type.
        /// </summary>
        private void writeIPduRef(IIPdu iPdu)
        {
            if (iPdu == null)
            {
                return;
            }
            string type = "";
            if (iPdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (iPdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (iPdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(I_PDU_REF, type, makePduPath(iPdu));
        }

        /// <summary>
        /// Accepts the same five kinds as writePduRef but writes them under I_PDU_REF. Reached when
        /// the argument is declared as IPdu rather than IIPdu.
        /// </summary>
        private void writeIPduRef(IPdu pdu)
        {
            if (pdu == null)
            {
                return;
            }
            string type = "";
            if (pdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (pdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (pdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else if (pdu is INmPdu)
            {
                type = "NM-PDU";
            }
            else if (pdu is INPdu)
            {
                type = "N-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(I_PDU_REF, type, makePduPath(pdu));
        }

        /// <summary>
        /// The four SDU writers below share the three-kind mapping of writeIPduRef(IIPdu) and
        /// makePduPath, differing only in tag. Kinds outside the three write nothing.
        /// </summary>
        private void writeTpSduRef(IIPdu iPdu)
        {
            if (iPdu == null)
            {
                return;
            }
            string type = "";
            if (iPdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (iPdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (iPdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(TP_SDU_REF, type, makePduPath(iPdu));
        }

        /// <summary>
        /// Same three-kind mapping, written under LIN_TP_N_SDU_REF.
        /// </summary>
        private void writeLinTpNSduRef(IIPdu iPdu)
        {
            if (iPdu == null)
            {
                return;
            }
            string type = "";
            if (iPdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (iPdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (iPdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(LIN_TP_N_SDU_REF, type, makePduPath(iPdu));
        }

        /// <summary>
        /// Same three-kind mapping, written under DIRECT_TP_SDU_REF.
        /// </summary>
        private void writeDirectTpSduRef(IIPdu iPdu)
        {
            if (iPdu == null)
            {
                return;
            }
            string type = "";
            if (iPdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (iPdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (iPdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(DIRECT_TP_SDU_REF, type, makePduPath(iPdu));
        }

        /// <summary>
        /// Same three-kind mapping, written under REVERSED_TP_SDU_REF.
        /// </summary>
        private void writeReversedTpSduRef(IIPdu iPdu)
        {
            if (iPdu == null)
            {
                return;
            }
            string type = "";
            if (iPdu is ISignalIPdu)
            {
                type = "SIGNAL-I-PDU";
            }
            else if (iPdu is IMultiplexedIPdu)
            {
                type = "MULTIPLEXED-I-PDU";
            }
            else if (iPdu is IDcmIPdu)
            {
                type = "DCM-I-PDU";
            }
            else
            {
                return;
            }
            writeElementRef(REVERSED_TP_SDU_REF, type, makePduPath(iPdu));
        }

        /// <summary>
        /// The five N-PDU writers share the N-PDU type and makePduPath; only the tag differs.
        /// </summary>
        private void writeNPduRef(INPdu nPdu)
        {
            if (nPdu == null)
            {
                return;
            }
            writeElementRef(N_PDU_REF, "N-PDU", makePduPath(nPdu));
        }

        /// <summary>
        /// N-PDU written under DATA_PDU_REF.
        /// </summary>
        private void writeDataPduRef(INPdu nPdu)
        {
            if (nPdu == null)
            {
                return;
            }
            writeElementRef(DATA_PDU_REF, "N-PDU", makePduPath(nPdu));
        }

        /// <summary>
        /// N-PDU written under FLOW_CONTROL_REF.
        /// </summary>
        private void writeFlowControlRef(INPdu nPdu)
        {
            if (nPdu == null)
            {
                return;
            }
            writeElementRef(FLOW_CONTROL_REF, "N-PDU", makePduPath(nPdu));
        }

        /// <summary>
        /// N-PDU written under FLOW_CONTROL_PDU_REF, a separate tag from FLOW_CONTROL_REF above
        /// with the same target.
        /// </summary>
        private void writeFlowControlPduRef(INPdu nPdu)
        {
            if (nPdu == null)
            {
                return;
            }
            writeElementRef(FLOW_CONTROL_PDU_REF, "N-PDU", makePduPath(nPdu));
        }

        /// <summary>
        /// N-PDU written under TRANSMIT_PDU_REF.
        /// </summary>
        private void writeTransmitPduRef(INPdu nPdu)
        {
            if (nPdu == null)
            {
                return;
            }
            writeElementRef(TRANSMIT_PDU_REF, "N-PDU", makePduPath(nPdu));
        }

        /// <summary>
        /// Points at a signal-to-PDU mapping object rather than at the signal itself, using its own
        /// path builder.
        /// </summary>
        private void writeSignalInIPduRef(IISignalToIPduMapping signalInIPdu)
        {
            if (signalInIPdu == null)
            {
                return;
            }
            writeElementRef(SIGNAL_IN_I_PDU_REF, "I-SIGNAL-TO-I-PDU-MAPPING", makeISignalToIPduMappingPath(signalInIPdu));
        }

        /// <summary>
        /// Writes a direct I-signal reference with a fixed type.
        /// </summary>
        private void writeSignalRef(IISignal iSignal)
        {
            if (iSignal == null)
            {
                return;
            }
            writeElementRef(SIGNAL_REF, "I-SIGNAL", makeISignalPath(iSignal));
        }

        /// <summary>
        /// Maps six primitive type kinds, where the first match wins. A type of any other kind
        /// writes nothing.
        /// </summary>
        private void writeDataTypeRef(IPrimitiveType dataType)
        {
            if (dataType == null)
            {
                return;
            }
            string type = "";
            if (dataType is IBooleanType)
            {
                type = "BOOLEAN-TYPE";
            }
            else if (dataType is IOpaqueType)
            {
                type = "OPAQUE-TYPE";
            }
            else if (dataType is IIntegerType)
            {
                type = "INTEGER-TYPE";
            }
            else if (dataType is IRealType)
            {
                type = "REAL-TYPE";
            }
            else if (dataType is ICharType)
            {
                type = "CHAR-TYPE";
            }
            else if (dataType is IStringType)
            {
                type = "STRING-TYPE";
            }
            else
            {
                return;
            }
            writeElementRef(DATA_TYPE_REF, type, makeDataTypePath(dataType));
        }

        /// <summary>
        /// Same six-kind mapping and path as writeDataTypeRef, written under TYPE_TREF instead of
        /// DATA_TYPE_REF.
        /// </summary>
        private void writeTypeTref(IPrimitiveType dataType)
        {
            if (dataType == null)
            {
                return;
            }
            string type = "";
            if (dataType is IBooleanType)
            {
                type = "BOOLEAN-TYPE";
            }
            else if (dataType is IOpaqueType)
            {
                type = "OPAQUE-TYPE";
            }
            else if (dataType is IIntegerType)
            {
                type = "INTEGER-TYPE";
            }
            else if (dataType is IRealType)
            {
                type = "REAL-TYPE";
            }
            else if (dataType is ICharType)
            {
                type = "CHAR-TYPE";
            }
            else if (dataType is IStringType)
            {
                type = "STRING-TYPE";
            }
            else
            {
                return;
            }
            writeElementRef(TYPE_TREF, type, makeDataTypePath(dataType));
        }

        /// <summary>
        /// Compu method reference, written with a fixed type.
        /// </summary>
        private void writeCompuMethodRef(ICompuMethod compuMethod)
        {
            if (compuMethod == null)
            {
                return;
            }
            writeElementRef(COMPU_METHOD_REF, "COMPU-METHOD", makeCompuMethodPath(compuMethod));
        }

        /// <summary>
        /// Unit reference, written with a fixed type.
        /// </summary>
        private void writeUnitRef(IUnit unit)
        {
            if (unit == null)
            {
                return;
            }
            writeElementRef(UNIT_REF, "UNIT", makeUnitPath(unit));
        }

        /// <summary>
        /// Physical dimension reference, written with a fixed type.
        /// </summary>
        private void writePhysicalDimensionRef(IPhysicalDimension physicalDimension)
        {
            if (physicalDimension == null)
            {
                return;
            }
            writeElementRef(PHYSICAL_DIMENSION_REF, "PHYSICAL-DIMENSION", makePhysicalDimensionPath(physicalDimension));
        }

        /// <summary>
        /// Maps six literal kinds to their types, where the first match wins. A value specification
        /// of any other kind writes nothing.
        /// </summary>
        private void writeInitValueRef(IValueSpecification initValue)
        {
            if (initValue == null)
            {
                return;
            }
            string type = "";
            if (initValue is IBooleanLiteral)
            {
                type = "BOOLEAN-LITERAL";
            }
            else if (initValue is IOpaqueLiteral)
            {
                type = "OPAQUE-LITERAL";
            }
            else if (initValue is IIntegerLiteral)
            {
                type = "INTEGER-LITERAL";
            }
            else if (initValue is IRealLiteral)
            {
                type = "REAL-LITERAL";
            }
            else if (initValue is ICharLiteral)
            {
                type = "CHAR-LITERAL";
            }
            else if (initValue is IStringLiteral)
            {
                type = "STRING-LITERAL";
            }
            else
            {
                return;
            }
            writeElementRef(INIT_VALUE_REF, type, makeValueSpecificationPath(initValue));
        }

        /// <summary>
        /// The overload for the abstract signal type tests the runtime type and accepts only a
        /// system signal or a system signal group. Any other signal kind writes nothing.
        /// </summary>
        private void writeSystemSignalRef(IAbstractSignal systemSignal)
        {
            if (systemSignal == null)
            {
                return;
            }
            string type = "";
            if (systemSignal is ISystemSignal)
            {
                type = "SYSTEM-SIGNAL";
            }
            else if (systemSignal is ISystemSignalGroup)
            {
                type = "SYSTEM-SIGNAL-GROUP";
            }
            else
            {
                return;
            }
            writeElementRef(SYSTEM_SIGNAL_REF, type, makeSystemSignalPath(systemSignal));
        }

        /// <summary>
        /// The overload for ISystemSignal needs no runtime test and always writes SYSTEM-SIGNAL.
        /// The compiler chooses it over the IAbstractSignal overload when the argument is declared
        /// as ISystemSignal.
        /// </summary>
        private void writeSystemSignalRef(ISystemSignal systemSignal)
        {
            if (systemSignal == null)
            {
                return;
            }
            writeElementRef(SYSTEM_SIGNAL_REF, "SYSTEM-SIGNAL", makeSystemSignalPath(systemSignal));
        }
    }
}
