/*
 * Serializes LIN sporadic and event-triggered frames, FlexRay frames and several PDU kinds from
 * the model into nested XML elements, with one private method per kind. Each method opens its
 * element and writes the short name (taken from ShortNameSuffix), the long name and the
 * description. It then writes an optional ADMIN_DATA/SDGS block of special data groups, the
 * length, any version-dependent values and child lists, and closes with a matching
 * writeEndElementCR; start and end calls must stay balanced and in order. The ar40, ar41, ar42,
 * ar00042 and ar00043 flags decide which elements appear, notably whether MetaDataLength only
 * opens the admin data block or is written as META_DATA_LENGTH. Around references to other
 * elements the methods call setFilter, mostly with the owner and the referenced item, and then
 * call it again with the owner alone once the list is done, so this filter state is shared across
 * the nested writes.
 */
using System.Xml;
using GenTool_CsAsrSystemDesc.Model40;
namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    /// <summary>
    /// Subclass of XmlArWriter to handle the
    /// pduTransmissionModeChoice node.
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Subclass XmlWriter.writeLinSporadicFrame
        /// to change/add sub nodes
        /// </summary>
        /// <param name="linSporadicFrame"></param>
        private void writeLinSporadicFrame(ILinSporadicFrame linSporadicFrame)
        {
            // The element opened here is closed by the last writeEndElementCR of the method, so
            // every start written in between must be closed before that call.
            writeStartElementCR(LIN_SPORADIC_FRAME);
            writeShortName(linSporadicFrame.ShortNameSuffix);
            writeLongName(linSporadicFrame.LongName);
            writeDesc(linSporadicFrame.Desc);
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(FRAME_LENGTH, linSporadicFrame.Length);
            // An empty SubstitutedFrames list produces no SUBSTITUTED_FRAME_REFS element at all,
            // rather than an empty container.
            if (linSporadicFrame.SubstitutedFrames.Count > 0)
            {
                writeStartElementCR(SUBSTITUTED_FRAME_REFS);
                foreach (ILinUnconditionalFrame unconditionalFrame in linSporadicFrame.SubstitutedFrames)
                {
                    // setFilter is paired with each substituted frame just before that frame's
                    // reference is written, so the order of these two calls matters.
                    setFilter(linSporadicFrame, unconditionalFrame);
                    writeSubstitutedFrameRef(unconditionalFrame);
                }
                // Once the loop ends, setFilter is called with the frame alone, which returns the
                // filter state to the owning frame before the container closes. The mapping and
                // condition loops below use the same set-per-item, reset-after pattern.
                setFilter(linSporadicFrame);
                writeEndElementCR();
            }
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeLinEventTriggeredFrame
        /// to change/add sub nodes
        /// </summary>
        /// <param name="linEventTriggeredFrame"></param>
        private void writeLinEventTriggeredFrame(ILinEventTriggeredFrame linEventTriggeredFrame)
        {
            writeStartElementCR(LIN_EVENT_TRIGGERED_FRAME);
            writeShortName(linEventTriggeredFrame.ShortNameSuffix);
            writeLongName(linEventTriggeredFrame.LongName);
            writeDesc(linEventTriggeredFrame.Desc);
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(FRAME_LENGTH, linEventTriggeredFrame.Length);
            // A null schedule writes no collision-resolving element and makes no setFilter call.
            if (linEventTriggeredFrame.CollisionResolvingSchedule != null)
            {
                // The second argument is not the schedule itself but its ancestor three Parent
                // levels up. Each Parent in that chain must be non-null, or reading the next one
                // throws NullReferenceException. The filter is reset to the frame alone right
                // after the schedule is written.
                setFilter(linEventTriggeredFrame, linEventTriggeredFrame.CollisionResolvingSchedule.Parent.Parent.Parent);
                writeCollisionResolvingSchedule(linEventTriggeredFrame.CollisionResolvingSchedule);
                setFilter(linEventTriggeredFrame);
            }
            // As with the sporadic frame, the LIN_UNCONDITIONAL_FRAME_REFS container is left out
            // when the list is empty.
            if (linEventTriggeredFrame.LinUnconditionalFrames.Count > 0)
            {
                writeStartElementCR(LIN_UNCONDITIONAL_FRAME_REFS);
                foreach (ILinUnconditionalFrame unconditionalFrame in linEventTriggeredFrame.LinUnconditionalFrames)
                {
                    setFilter(linEventTriggeredFrame, unconditionalFrame);
                    writeLinUnconditionalFrameRef(unconditionalFrame);
                }
                setFilter(linEventTriggeredFrame);
                writeEndElementCR();
            }
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeFlexrayFrame
        /// to change/add sub nodes
        /// </summary>
        /// <param name="flexrayFrame"></param>
        private void writeFlexrayFrame(IFlexrayFrame flexrayFrame)
        {
            writeStartElementCR(FLEXRAY_FRAME);
            writeShortName(flexrayFrame.ShortNameSuffix);
            writeLongName(flexrayFrame.LongName);
            writeDesc(flexrayFrame.Desc);
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(FRAME_LENGTH, flexrayFrame.Length);
            // Each mapping first sets the filter to the frame paired with the mapped PDU, then
            // writes a PDU_TO_FRAME_MAPPING element. The reset to the frame alone happens once,
            // after all mappings.
            if (flexrayFrame.PduToFrameMappings.Count > 0)
            {
                writeStartElementCR(PDU_TO_FRAME_MAPPINGS);
                foreach (IPduToFrameMapping pduToFrameMapping in flexrayFrame.PduToFrameMappings)
                {
                    setFilter(flexrayFrame, pduToFrameMapping.Pdu);

                    writeStartElementCR(PDU_TO_FRAME_MAPPING);
                    writeShortName(pduToFrameMapping.ShortName);
                    writeLongName(pduToFrameMapping.LongName);
                    writeDesc(pduToFrameMapping.Desc);
                    // Byte-order values go through the unqualified writeElementValue, while
                    // numeric values use base.writeElementValue. The base qualifier binds to the
                    // XmlArWriter implementation even if this class declares its own override or
                    // overload, so the two groups can be handled by different code.
                    writeElementValue(PACKING_BYTE_ORDER, pduToFrameMapping.PackingByteOrder);
                    writePduRef(pduToFrameMapping.Pdu);
                    base.writeElementValue(START_POSITION, pduToFrameMapping.StartPosition);
                    base.writeElementValue(UPDATE_INDICATION_BIT_POSITION, pduToFrameMapping.UpdateIndicationBitPosition);

                    writeEndElementCR();
                }
                setFilter(flexrayFrame);
                writeEndElementCR();
            }
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeISignalIPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="iSignalIPdu"></param>
        private void writeISignalIPdu(IISignalIPdu iSignalIPdu)
        {
            writeStartElementCR(I_SIGNAL_I_PDU);
            writeShortName(iSignalIPdu.ShortNameSuffix);
            writeLongName(iSignalIPdu.LongName);
            writeDesc(iSignalIPdu.Desc);
            // ADMIN_DATA opens when any listed field is set, and MetaDataLength and J1939TpPg
            // count only under ar40. Example: under ar41 with only MetaDataLength set and every
            // other field null, empty or zero-count, the condition is false, so no ADMIN_DATA is
            // written and the value appears further down as META_DATA_LENGTH instead.
            if ((ar40 && iSignalIPdu.MetaDataLength != null)   ||
                iSignalIPdu.J1939Requestable != null            ||
                iSignalIPdu.ChecksumEnable != null              ||
                iSignalIPdu.J2602ResponseTolerance != null      ||
                iSignalIPdu.GwRoutingTimeout != null            ||
                iSignalIPdu.PduRRoutingPathIgnore != null       ||
                iSignalIPdu.NmMonitoredPdu != null              ||
                iSignalIPdu.NmRxNodeIDs.Count > 0               ||
                (ar40 && iSignalIPdu.J1939TpPg != null)         ||
                iSignalIPdu.MultiplexedIPdu != null             ||
                iSignalIPdu.Challenge != "" ||
                iSignalIPdu.Counter != "" ||
                iSignalIPdu.ResetCounter != null ||
                iSignalIPdu.Response != "" ||
                iSignalIPdu.TripCounter != null)
            {

                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                // Once the block is open, the SDG writers run in this fixed order whether or not
                // their own fields are set; each of them decides what it emits.
                writeSDG_EcuC(iSignalIPdu);
                writeSDG_CanIf(iSignalIPdu);
                writeSDG_LinIf(iSignalIPdu);
                writeSDG_Com(iSignalIPdu);
                writeSDG_PduR(iSignalIPdu);
                writeSDG_Nm(iSignalIPdu);
                if (ar40)
                {
                    // The J1939Tp group is gated by ar40, matching the ar40-only J1939TpPg term in
                    // the opening condition.
                    writeSDG_J1939Tp(iSignalIPdu);
                }
                writeSDG_Cdd(iSignalIPdu);
                writeSDG_SecOC(iSignalIPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, iSignalIPdu.Length);
            // Under ar40 no META_DATA_LENGTH element is written here; there the value only takes
            // part in the ADMIN_DATA condition. If none of the five flags is set, MetaDataLength
            // is not used at all.
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, iSignalIPdu.MetaDataLength);
            }
            // The owning PDU is passed with each timing so that the transmission mode conditions
            // inside it can set the filter against this PDU.
            if (iSignalIPdu.IPduTimingSpecifications.Count > 0)
            {
                writeStartElementCR(I_PDU_TIMING_SPECIFICATIONS);
                foreach (IIPduTiming iPduTiming in iSignalIPdu.IPduTimingSpecifications)
                {
                    writeIPduTiming(iSignalIPdu, iPduTiming);
                }
                writeEndElementCR();
            }
            if (iSignalIPdu.ISignalToIPduMappings.Count > 0)
            {
                writeStartElementCR(I_SIGNAL_TO_PDU_MAPPINGS);
                foreach (IISignalToIPduMapping iSignalToIPduMapping in iSignalIPdu.ISignalToIPduMappings)
                {
                    // The two checks are independent. A mapping with both a signal and a group
                    // gets two setFilter calls, signal first and group second; a mapping with
                    // neither gets no setFilter call before its element is written.
                    if (iSignalToIPduMapping.ISignal != null)
                    {
                        setFilter(iSignalIPdu, iSignalToIPduMapping.ISignal);
                    }
                    if (iSignalToIPduMapping.ISignalGroup != null)
                    {
                        setFilter(iSignalIPdu, iSignalToIPduMapping.ISignalGroup);
                    }

                    writeStartElementCR(I_SIGNAL_TO_I_PDU_MAPPING);
                    writeShortName(iSignalToIPduMapping.ShortName);
                    writeLongName(iSignalToIPduMapping.LongName);
                    writeDesc(iSignalToIPduMapping.Desc);
                    // The per-mapping ADMIN_DATA block opens when any of these five fields is set,
                    // and then always calls the Nm, Issm and Cdd writers in that order.
                    if (iSignalToIPduMapping.NmFunction != "" ||
                        iSignalToIPduMapping.NmRxNodeIDs.Count > 0 ||
                        iSignalToIPduMapping.AnmSignal != null ||
                        iSignalToIPduMapping.SelectorFieldLevel != null ||
                        iSignalToIPduMapping.SelectorFieldCode != null)
                    {

                        writeStartElementCR(ADMIN_DATA);
                        writeStartElementCR(SDGS);
                        writeSDG_Nm(iSignalToIPduMapping);
                        writeSDG_Issm(iSignalToIPduMapping);
                        writeSDG_Cdd(iSignalToIPduMapping);
                        writeEndElementCR();
                        writeEndElementCR();
                    }
                    // Both reference writers are called for every mapping, with whatever value the
                    // mapping holds. The element order is group ref, signal ref, byte order, start
                    // position, transfer property, then update bit position.
                    writeISignalGroupRef(iSignalToIPduMapping.ISignalGroup);
                    writeISignalRef(iSignalToIPduMapping.ISignal);
                    writeElementValue(PACKING_BYTE_ORDER, iSignalToIPduMapping.PackingByteOrder);
                    base.writeElementValue(START_POSITION, iSignalToIPduMapping.StartPosition);
                    writeTransferProperty(iSignalToIPduMapping.TransferProperty);
                    base.writeElementValue(UPDATE_INDICATION_BIT_POSITION, iSignalToIPduMapping.UpdateIndicationBitPosition);
                    writeEndElementCR();
                }
                setFilter(iSignalIPdu);
                writeEndElementCR();
            }
            // UNUSED_BIT_PATTERN comes after the mapping list and is the last child before the PDU
            // element closes.
            base.writeElementValue(UNUSED_BIT_PATTERN, iSignalIPdu.UnusedBitPattern);
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeIPduTiming
        /// to change/add sub nodes
        /// </summary>
        /// <param name="iSignalIPdu"></param>
        /// <param name="iPduTiming"></param>
        private void writeIPduTiming(IISignalIPdu iSignalIPdu, IIPduTiming iPduTiming)
        {
            writeStartElementCR(I_PDU_TIMING);
            // MINIMUM_DELAY is always written and comes before any transmission mode declaration.
            base.writeElementValue(MINIMUM_DELAY, iPduTiming.MinimumDelay);
            // This condition is the OR of the condition count and the eight timing values tested
            // by the two inner checks, so TRANSMISSION_MODE_DECLARATION opens only when at least
            // one child will follow. Example: with only the true timing's TimePeriod set, the
            // declaration holds just TRANSMISSION_MODE_TRUE_TIMING. The .Value reads are
            // unguarded, so both timing objects and their nested timing parts must be non-null.
            if (iPduTiming.TransmissionModeConditions.Count > 0 ||
                iPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.Value != null ||
                iPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.Value != null ||
                iPduTiming.TransmissionModeFalseTiming.EventControlledTiming.NumberOfRepetitions != null ||
                iPduTiming.TransmissionModeFalseTiming.EventControlledTiming.RepetitionPeriod.Value != null ||
                iPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value != null ||
                iPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value != null ||
                iPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions != null ||
                iPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value != null)
            {

                writeStartElementCR(TRANSMISSION_MODE_DECLARATION);
                if (iPduTiming.TransmissionModeConditions.Count > 0)
                {
                    writeStartElementCR(TRANSMISSION_MODE_CONDITIONS);
                    foreach (ITransmissionModeCondition transmissionModeCondition
                        in iPduTiming.TransmissionModeConditions)
                    {
                        // ISignalInIPdu must be non-null, because its ISignal is read for the
                        // filter before anything is written for the condition.
                        setFilter(iSignalIPdu, transmissionModeCondition.ISignalInIPdu.ISignal);
                        writeStartElementCR(TRANSMISSION_MODE_CONDITION);
                        writeStartElementCR(DATA_FILTER);
                        writeDataFilterType(transmissionModeCondition.DataFilterType);
                        base.writeElementValue(MASK, transmissionModeCondition.Mask);
                        // This element name is given as the literal "X" rather than as a named
                        // constant.
                        base.writeElementValue("X", transmissionModeCondition.X);
                        writeEndElementCR();
                        writeISignalInIPduRef(transmissionModeCondition.ISignalInIPdu);
                        writeEndElementCR();
                    }
                    setFilter(iSignalIPdu);
                    writeEndElementCR();
                }
                // False timing is written before true timing. Once a block opens, both the cyclic
                // and the event-controlled writer run. Example: if only NumberOfRepetitions = 3 is
                // set, writeCyclicTiming is still called, with an empty cyclic timing.
                if (iPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.Value != null ||
                iPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.Value != null ||
                iPduTiming.TransmissionModeFalseTiming.EventControlledTiming.NumberOfRepetitions != null ||
                iPduTiming.TransmissionModeFalseTiming.EventControlledTiming.RepetitionPeriod.Value != null)
                {
                    writeStartElementCR(TRANSMISSION_MODE_FALSE_TIMING);
                    writeCyclicTiming(iPduTiming.TransmissionModeFalseTiming.CyclicTiming);
                    writeEventControlledTiming(iPduTiming.TransmissionModeFalseTiming.EventControlledTiming);
                    writeEndElementCR();
                }
                if (iPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value != null ||
                    iPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value != null ||
                    iPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions != null ||
                    iPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value != null)
                {
                    writeStartElementCR(TRANSMISSION_MODE_TRUE_TIMING);
                    writeCyclicTiming(iPduTiming.TransmissionModeTrueTiming.CyclicTiming);
                    writeEventControlledTiming(iPduTiming.TransmissionModeTrueTiming.EventControlledTiming);
                    writeEndElementCR();
                }
                writeEndElementCR();
            }
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeMultiplexedIPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="multiplexedIPdu"></param>
        private void writeMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu)
        {
            writeStartElementCR(MULTIPLEXED_I_PDU);
            writeShortName(multiplexedIPdu.ShortNameSuffix);
            writeLongName(multiplexedIPdu.LongName);
            writeDesc(multiplexedIPdu.Desc);

            // Meta data length is used for both AR40 and others AR-versions
            if ((ar40 && multiplexedIPdu.MetaDataLength != null)    ||
                multiplexedIPdu.J1939Requestable != null            ||
                multiplexedIPdu.ChecksumEnable != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_EcuC(multiplexedIPdu);
                writeSDG_CanIf(multiplexedIPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, multiplexedIPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, multiplexedIPdu.MetaDataLength);
            }
            // When a dynamic part exists, DYNAMIC_PARTS holds exactly one DYNAMIC_PART. Both
            // SEGMENT_POSITIONS and DYNAMIC_PART_ALTERNATIVES are written even if their lists are
            // empty, unlike the lists elsewhere in this file.
            IDynamicPart dynamicPart = multiplexedIPdu.DynamicPart;
            if (dynamicPart != null)
            {
                writeStartElementCR(DYNAMIC_PARTS);
                writeStartElementCR(DYNAMIC_PART);
                writeStartElementCR(SEGMENT_POSITIONS);
                foreach (ISegmentPosition segmentPosition in dynamicPart.SegmentPositions)
                {
                    // SEGMENT_POSITION names both the wrapper for each item and the value element
                    // inside it, so the output nests a SEGMENT_POSITION inside a SEGMENT_POSITION.
                    writeStartElementCR(SEGMENT_POSITION);
                    writeElementValue(SEGMENT_BYTE_ORDER,
                                      segmentPosition.SegmentByteOrder);
                    base.writeElementValue(SEGMENT_LENGTH,
                                      segmentPosition.SegmentLength);
                    base.writeElementValue(SEGMENT_POSITION,
                                      segmentPosition.SegmentPosition_);
                    writeEndElementCR();
                }
                writeEndElementCR();

                writeStartElementCR(DYNAMIC_PART_ALTERNATIVES);
                foreach (IDynamicPartAlternative dynamicPartAlternative in dynamicPart.DynamicPartAlternatives)
                {
                    // Here setFilter receives only the alternative's IPdu, with no owner argument.
                    // After the loop it is reset to the multiplexed PDU.
                    setFilter(dynamicPartAlternative.IPdu);
                    writeStartElementCR(DYNAMIC_PART_ALTERNATIVE);
                    writeIPduRef(dynamicPartAlternative.IPdu);
                    base.writeElementValue(INITIAL_DYNAMIC_PART,
                                      dynamicPartAlternative.InitialDynamicPart);
                    base.writeElementValue(SELECTOR_FIELD_CODE,
                                      dynamicPartAlternative.SelectorFieldCode);
                    writeEndElementCR();
                }
                setFilter(multiplexedIPdu);
                // These three closes end DYNAMIC_PART_ALTERNATIVES, DYNAMIC_PART and
                // DYNAMIC_PARTS, in that order.
                writeEndElementCR();
                writeEndElementCR();
                writeEndElementCR();
            }

            // The three selector field values sit between the dynamic and static parts, and they
            // are written even when no dynamic part exists.
            writeElementValue(SELECTOR_FIELD_BYTE_ORDER,
                              multiplexedIPdu.SelectorFieldByteOrder);
            base.writeElementValue(SELECTOR_FIELD_LENGTH,
                              multiplexedIPdu.SelectorFieldLength);
            base.writeElementValue(SELECTOR_FIELD_START_POSITION,
                              multiplexedIPdu.SelectorFieldStartPosition);
            IStaticPart staticPart = multiplexedIPdu.StaticPart;
            if (staticPart != null)
            {
                writeStartElementCR(STATIC_PARTS);
                // The filter is set to the static part's IPdu before STATIC_PART opens, and reset
                // to the multiplexed PDU after STATIC_PART closes but before STATIC_PARTS closes.
                // Both the segment list and the IPdu reference are written under that filter.
                setFilter(staticPart.IPdu);
                writeStartElementCR(STATIC_PART);
                writeStartElementCR(SEGMENT_POSITIONS);
                foreach (ISegmentPosition segmentPosition in staticPart.SegmentPositions)
                {
                    writeStartElementCR(SEGMENT_POSITION);
                    writeElementValue(SEGMENT_BYTE_ORDER,
                                      segmentPosition.SegmentByteOrder);
                    base.writeElementValue(SEGMENT_LENGTH,
                                      segmentPosition.SegmentLength);
                    base.writeElementValue(SEGMENT_POSITION,
                                      segmentPosition.SegmentPosition_);
                    writeEndElementCR();
                }
                writeEndElementCR();
                writeIPduRef(staticPart.IPdu);
                writeEndElementCR();
                setFilter(multiplexedIPdu);
                writeEndElementCR();
            }

            // Trigger mode and unused bit pattern close the element's content, after the static
            // parts.
            writeTriggerMode(multiplexedIPdu.TriggerMode);
            base.writeElementValue(UNUSED_BIT_PATTERN, multiplexedIPdu.UnusedBitPattern);
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeUserDefinedIPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="userDefinedIPdu"></param>
        private void writeUserDefinedIPdu(IUserDefinedIPdu userDefinedIPdu)
        {
            writeStartElementCR(USER_DEFINED_I_PDU);
            writeShortName(userDefinedIPdu.ShortNameSuffix);
            writeLongName(userDefinedIPdu.LongName);
            writeDesc(userDefinedIPdu.Desc);

            // Only J1939Requestable opens this block regardless of version; MetaDataLength and
            // J1939TpPg count only under ar40. Inside the block, the J1939Tp group is written only
            // under ar40, matching the condition.
            if ((ar40 && userDefinedIPdu.MetaDataLength != null) ||
                 userDefinedIPdu.J1939Requestable != null        ||
                (ar40 && userDefinedIPdu.J1939TpPg != null))
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_EcuC(userDefinedIPdu);
                if (ar40)
                {
                    writeSDG_J1939Tp(userDefinedIPdu);
                }
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, userDefinedIPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, userDefinedIPdu.MetaDataLength);
            }
            writeEndElementCR();
        }

        private void writeOvTpIPdu(IOvTpIPdu ovTpIPdu)
        {
            // A true IsInternal returns before anything is written, so such a PDU leaves no
            // element at all, not even an empty one.
            if (ovTpIPdu.IsInternal == true)
            {
                // Don't export internal OvTp IPdu
                return;
            }

            // OvTp PDUs are written under the same USER_DEFINED_I_PDU element name as user-defined
            // IPdus. They differ in two ways: OvtpApplicationId is an extra trigger for
            // ADMIN_DATA, and a CDD_TYPE value follows the lengths.
            writeStartElementCR(USER_DEFINED_I_PDU);
            writeShortName(ovTpIPdu.ShortNameSuffix);
            writeLongName(ovTpIPdu.LongName);
            writeDesc(ovTpIPdu.Desc);

            if ((ar40 && ovTpIPdu.MetaDataLength != null) ||
                 ovTpIPdu.J1939Requestable != null ||
                (ar40 && ovTpIPdu.J1939TpPg != null) ||
                 ovTpIPdu.OvtpApplicationId != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_EcuC(ovTpIPdu);
                if (ar40)
                {
                    writeSDG_J1939Tp(ovTpIPdu);
                }
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the frame length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, ovTpIPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, ovTpIPdu.MetaDataLength);
            }
            // CDD_TYPE is always written after LENGTH and, for the later version flags, after
            // META_DATA_LENGTH.
            base.writeElementValue(CDD_TYPE, ovTpIPdu.CddType);
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeUserDefinedPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="userDefinedPdu"></param>
        private void writeUserDefinedPdu(IUserDefinedPdu userDefinedPdu)
        {
            writeStartElementCR(USER_DEFINED_PDU);
            writeShortName(userDefinedPdu.ShortNameSuffix);
            writeLongName(userDefinedPdu.LongName);
            writeDesc(userDefinedPdu.Desc);

            // ADMIN_DATA opens for an ar40 MetaDataLength or for at least one NM receive node ID,
            // and then writes both the EcuC and Nm groups.
            if ((ar40 && userDefinedPdu.MetaDataLength != null) ||
                 userDefinedPdu.NmRxNodeIDs.Count > 0)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_EcuC(userDefinedPdu);
                writeSDG_Nm(userDefinedPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the PDU length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, userDefinedPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, userDefinedPdu.MetaDataLength);
            }
            // As for OvTp PDUs, CDD_TYPE is the last child of the element.
            base.writeElementValue(CDD_TYPE, userDefinedPdu.CddType);
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeJ1939DcmPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="j1939DcmIPdu"></param>
        private void writeJ1939DcmIPdu(IJ1939DcmIPdu j1939DcmIPdu)
        {
            writeStartElementCR(J_1939_DCM_I_PDU);
            writeShortName(j1939DcmIPdu.ShortNameSuffix);
            writeLongName(j1939DcmIPdu.LongName);
            writeDesc(j1939DcmIPdu.Desc);
            // Under ar40 or ar41 the J1939Dcm ADMIN_DATA block is written unconditionally, with no
            // field check; under the other flags it is never written.
            if (ar40 || ar41)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_J1939Dcm(j1939DcmIPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the metaData is always there, regardless the value is 0 or not.
            // Same change was also done for Length
            base.writeElementValue(LENGTH, j1939DcmIPdu.Length);
            // Unlike most other PDU writers, META_DATA_LENGTH is written here under every version
            // flag, ar40 included.
            base.writeElementValue(META_DATA_LENGTH, j1939DcmIPdu.MetaDataLength);
            // DIAGNOSTIC_MESSAGE_TYPE is limited to ar42, ar00042 and ar00043, so ar40 and ar41
            // output never carries it.
            if (ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(DIAGNOSTIC_MESSAGE_TYPE, j1939DcmIPdu.DiagnosticMessageType);
            }
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeDcmPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="dcmIPdu"></param>
        private void writeDcmIPdu(IDcmIPdu dcmIPdu)
        {
            writeStartElementCR(DCM_I_PDU);
            writeShortName(dcmIPdu.ShortNameSuffix);
            writeLongName(dcmIPdu.LongName);
            writeDesc(dcmIPdu.Desc);
            // The DCM PDU always gets ADMIN_DATA with the EcuC and Dcm groups, with no version or
            // field check.
            writeStartElementCR(ADMIN_DATA);
            writeStartElementCR(SDGS);
            writeSDG_EcuC(dcmIPdu);
            writeSDG_Dcm(dcmIPdu);
            writeEndElementCR();
            writeEndElementCR();

            // To make sure the metaData is always there, regardless the value is 0 or not.
            // Same change was also done for Length.
            base.writeElementValue(LENGTH, dcmIPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, dcmIPdu.MetaDataLength);
            }
            // The diagnostic PDU type is written after the lengths as the last child.
            writeDiagPduType(dcmIPdu.PduType);

            writeEndElementCR();
        }

        private void writeSecuredIPdu(ISecuredIPdu securedIPdu)
        {
            // The element name is given as a literal string rather than as a named constant.
            writeStartElementCR("SECURED-I-PDU");
            writeShortName(securedIPdu.ShortNameSuffix);
            writeLongName(securedIPdu.LongName);
            writeDesc(securedIPdu.Desc);
            // Only FreshnessAlgorithm decides whether the SecOC admin data is written.
            if (securedIPdu.FreshnessAlgorithm != "")
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_SecOC(securedIPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // Both LENGTH and META_DATA_LENGTH are written here with no version check.
            base.writeElementValue(LENGTH, securedIPdu.Length);
            base.writeElementValue(META_DATA_LENGTH, securedIPdu.MetaDataLength);

            // The payload reference comes before the security properties.
            writePayloadRef(securedIPdu.Payload);
            
            // SECURE_COMMUNICATION_PROPS is always written and holds these six values in a fixed
            // order.
            writeStartElementCR(SECURE_COMMUNICATION_PROPS);

            base.writeElementValue(AUTH_INFO_TX_LENGTH, securedIPdu.AuthInfoTxLength);
            base.writeElementValue(DATA_ID, securedIPdu.DataId);
            base.writeElementValue(FRESHNESS_COUNTER_SYNC_ATTEMPTS, securedIPdu.FreshnessCounterSyncAttempts);
            base.writeElementValue(FRESHNESS_VALUE_ID, securedIPdu.FreshnessValueId);
            base.writeElementValue(FRESHNESS_VALUE_LENGTH, securedIPdu.FreshnessValueLength);
            base.writeElementValue(FRESHNESS_VALUE_TX_LENGTH, securedIPdu.FreshnessValueTxLength);
            
            writeEndElementCR();

            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeXcpPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="xcpPdu"></param>
        private void writeXcpPdu(IXcpPdu xcpPdu)
        {
            writeStartElementCR(XCP_PDU);
            writeShortName(xcpPdu.ShortNameSuffix);
            writeLongName(xcpPdu.LongName);
            writeDesc(xcpPdu.Desc);

            // Meta data length is used for both AR40 and others AR-versions
            if (ar40 && xcpPdu.MetaDataLength != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_EcuC(xcpPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the PDU length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, xcpPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, xcpPdu.MetaDataLength);
            }
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeNmPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="nmPdu"></param>
        private void writeNmPdu(INmPdu nmPdu)
        {
            writeStartElementCR(NM_PDU);
            writeShortName(nmPdu.ShortNameSuffix);
            writeLongName(nmPdu.LongName);
            writeDesc(nmPdu.Desc);

            // Meta data length is used for both AR40 and others AR-versions
            if ((ar40 && nmPdu.MetaDataLength != null) ||
                nmPdu.NmUserDatas.Count > 0)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_EcuC(nmPdu);
                writeSDG_NmUserData(nmPdu);
                writeEndElementCR();
                writeEndElementCR();
            }
            // To make sure the PDU length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, nmPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, nmPdu.MetaDataLength);
            }
            // These mappings use the same filter pairing and reset as the ISignalIPdu mappings,
            // but no per-mapping ADMIN_DATA block is written.
            if (nmPdu.ISignalToIPduMappings.Count > 0)
            {
                writeStartElementCR(I_SIGNAL_TO_I_PDU_MAPPINGS);
                foreach (IISignalToIPduMapping iSignalToIPduMapping in nmPdu.ISignalToIPduMappings)
                {
                    if (iSignalToIPduMapping.ISignal != null)
                    {
                        setFilter(nmPdu, iSignalToIPduMapping.ISignal);
                    }
                    if (iSignalToIPduMapping.ISignalGroup != null)
                    {
                        setFilter(nmPdu, iSignalToIPduMapping.ISignalGroup);
                    }

                    writeStartElementCR(I_SIGNAL_TO_I_PDU_MAPPING);
                    writeShortName(iSignalToIPduMapping.ShortName);
                    writeLongName(iSignalToIPduMapping.LongName);
                    writeDesc(iSignalToIPduMapping.Desc);
                    writeISignalGroupRef(iSignalToIPduMapping.ISignalGroup);
                    writeISignalRef(iSignalToIPduMapping.ISignal);
                    writeElementValue(PACKING_BYTE_ORDER, iSignalToIPduMapping.PackingByteOrder);
                    base.writeElementValue(START_POSITION, iSignalToIPduMapping.StartPosition);
                    writeTransferProperty(iSignalToIPduMapping.TransferProperty);
                    base.writeElementValue(UPDATE_INDICATION_BIT_POSITION, iSignalToIPduMapping.UpdateIndicationBitPosition);
                   writeEndElementCR();
                }
                setFilter(nmPdu);
                writeEndElementCR();
            }
            // The NM data and vote information and the unused bit pattern follow the mapping list,
            // in that order.
            base.writeElementValue(NM_DATA_INFORMATION, nmPdu.NmDataInformation);
            base.writeElementValue(NM_VOTE_INFORMATION, nmPdu.NmVoteInformation);
            base.writeElementValue(UNUSED_BIT_PATTERN, nmPdu.UnusedBitPattern);
            writeEndElementCR();
        }

        /// <summary>
        /// Subclass XmlWriter.writeNPdu
        /// to change/add sub nodes
        /// </summary>
        /// <param name="nPdu"></param>
        private void writeNPdu(INPdu nPdu)
        {
            writeStartElementCR(N_PDU);
            writeShortName(nPdu.ShortNameSuffix);
            writeLongName(nPdu.LongName);
            writeDesc(nPdu.Desc);

            // Meta data length is used for both AR40 and others AR-versions
            if (ar40)
            {
                // Together with the enclosing ar40 check, this equals the XCP PDU's condition:
                // admin data is written only under ar40 with a non-null MetaDataLength.
                if (nPdu.MetaDataLength != null)
                {
                    writeStartElementCR(ADMIN_DATA);
                    writeStartElementCR(SDGS);
                    writeSDG_EcuC(nPdu);
                    writeEndElementCR();
                    writeEndElementCR();
                }
            }
            // To make sure the PDU length is always there, regardless the value is 0 or not.
            base.writeElementValue(LENGTH, nPdu.Length);
            if (ar41 || ar42 || ar00042 || ar00043)
            {
                base.writeElementValue(META_DATA_LENGTH, nPdu.MetaDataLength);
            }
            writeEndElementCR();
        }

    }
}
