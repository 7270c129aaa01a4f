// -----------------------------------------------------------------------------------------------
// Packages used
// -----------------------------------------------------------------------------------------------
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        // -----------------------------------------------------------------------------------------------
        // Class-private functions
        // -----------------------------------------------------------------------------------------------

        private void writeISignal(IISignal iSignal)
        {
            // Emits one I-SIGNAL element with its children in a fixed order: short name, long
            // name, description, data type policy, optional initial value, length, optional
            // network representation props, and finally the system signal reference. Reordering
            // these calls changes the element order in the written XML.
            writeStartElementCR("I-SIGNAL");
            writeShortName(iSignal.ShortNameSuffix);
            writeLongName(iSignal.LongName);
            writeDesc(iSignal.Desc);
            writeDataTypePolicy(iSignal.DataTypePolicy);
            // The INIT_VALUE block is written only when at least one of the two initial values is
            // set. If both are set, the double InitValue is used and UInitValue is not written.
            if (iSignal.InitValue != null || iSignal.UInitValue != null)
            {
                writeStartElementCR(INIT_VALUE);
                // A base type goes to the value specification only when there is exactly one
                // SW-DATA-DEF-PROPS variant. With no props, zero variants, or two or more
                // variants, the call gets null, because no single base type can be chosen. For
                // example, two variants with different base types lead to the null branch below.
                if(iSignal.NetworkRepresentationProps != null && iSignal.NetworkRepresentationProps.SwDataDefPropsVariants.Count == 1)
                {
                    if(iSignal.InitValue != null)
                    {
                        // The cast picks the double overload, and the signal length is passed
                        // along with the single variant's base type.
                        writeValueSpecification(iSignal.NetworkRepresentationProps.SwDataDefPropsVariants[0].BaseType, iSignal.Length, (double)iSignal.InitValue);
                    }
                    else
                    {
                        // UInitValue is known to be non-null here: the outer condition required
                        // one of the two values, and InitValue was null.
                        writeValueSpecification(iSignal.NetworkRepresentationProps.SwDataDefPropsVariants[0].BaseType, iSignal.Length, (ulong)iSignal.UInitValue);
                    }
                }
                else
                {
                    // Same precedence as above, with InitValue first and UInitValue otherwise, but
                    // no base type is passed.
                    if(iSignal.InitValue != null)
                    {
                        writeValueSpecification(null, iSignal.Length, (double)iSignal.InitValue);
                    }
                    else
                    {
                        writeValueSpecification(null, iSignal.Length, (ulong)iSignal.UInitValue);
                    }
                }
                // Closes the INIT_VALUE element opened before the branches, whichever branch ran.
                writeEndElementCR();
            }
            
            writeElementValue(LENGTH, iSignal.Length);
            // Network representation props are optional; when they are absent, LENGTH is followed
            // directly by the system signal reference.
            if (iSignal.NetworkRepresentationProps != null)
            {
                writeStartElementCR(NETWORK_REPRESENTATION_PROPS);
                // Each variant becomes one SW_DATA_DEF_PROPS_CONDITIONAL inside a single
                // SW_DATA_DEF_PROPS_VARIANTS wrapper. An empty variant list still yields both
                // wrapper elements with nothing inside.
                writeStartElementCR(SW_DATA_DEF_PROPS_VARIANTS);
                foreach(var swDataDefVariant in iSignal.NetworkRepresentationProps.SwDataDefPropsVariants)
                {
                    writeStartElementCR(SW_DATA_DEF_PROPS_CONDITIONAL);
                    writeBaseTypeRef(swDataDefVariant.BaseType);
                    writeCompuMethodRef(swDataDefVariant.CompuMethod);
                    // The invalid value is optional per variant. It is written with that variant's
                    // own base type and the signal's length, converted to double.
                    if(swDataDefVariant.InvalidValue != null)
                    {
                        writeStartElementCR(INVALID_VALUE);
                        writeValueSpecification(swDataDefVariant.BaseType, iSignal.Length, (double)swDataDefVariant.InvalidValue);
                        writeEndElementCR();
                    }
                    writeUnitRef(swDataDefVariant.Unit);
                    writeEndElementCR();
                }
                // These two end calls close SW_DATA_DEF_PROPS_VARIANTS and then
                // NETWORK_REPRESENTATION_PROPS, matching the two start calls before the loop.
                writeEndElementCR();
                writeEndElementCR();
            }
            writeSystemSignalRef(iSignal.SystemSignal);
            // Closes I-SIGNAL, which was opened at the top of the method.
            writeEndElementCR();
        }
        private void writeISignalGroup(IISignalGroup iSignalGroup)
        {
            // Emits one I-SIGNAL-GROUP: names and description, then the list of member signal
            // references, then the system signal group reference.
            writeStartElementCR("I-SIGNAL-GROUP");
            writeShortName(iSignalGroup.ShortNameSuffix);
            writeLongName(iSignalGroup.LongName);
            writeDesc(iSignalGroup.Desc);
            writeStartElementCR(I_SIGNAL_REFS);
            foreach (IISignal iSignal in iSignalGroup.ISignals)
            {
                // setFilter is given the group and the current signal before each reference is
                // written, so each reference is written with that pair set.
                setFilter(iSignalGroup, iSignal);
                writeISignalRef(iSignal);
            }
            // After the loop, the filter is set back to the group alone. This happens before
            // I_SIGNAL_REFS is closed and before the system signal group reference is written.
            setFilter(iSignalGroup);
            writeEndElementCR();
            writeSystemSignalGroupRef(iSignalGroup.SystemSignalGroup);
            writeEndElementCR();
        }
        private void writeShortName(string shortName)
        {
            writeElementValue(SHORT_NAME, shortName);
        }
        private void writeIdent(ITpConnection tpConnection)
        {
            // The connection's short name is written as a SHORT_NAME element nested inside an
            // IDENT element.
            writeElementElementString(IDENT, SHORT_NAME, tpConnection.ShortName);
        }
        private void writeLongName(SortedDictionary<string, string> longName)
        {
            // A null or empty dictionary produces no LONG_NAME element at all.
            if (longName == null || longName.Count == 0) return;
            // longNameEnum is a field, not a local, and is reassigned on every call. Here it is
            // used only to look at the first entry in the dictionary's sorted key order.
            longNameEnum = longName.GetEnumerator();
            if (longNameEnum.MoveNext()) // There is at least one element in the dictionary
            {
                // An empty key on the first entry marks a language-independent text. A single L-4
                // is written with the for-all language attribute, and any further entries are
                // skipped.
                if (longNameEnum.Current.Key == "")
                {
                    writeElementElementAttributeString(LONG_NAME, L_4, "L", L_ENUM_SIMPLE__FOR_ALL, longNameEnum.Current.Value);
                    return;
                }
            }
            // Otherwise each entry becomes one L-4 element whose L attribute is the key, written
            // in the dictionary's sorted key order.
            writeStartElementCR(LONG_NAME);
            foreach (var entry in longName)
            {
                writeElementAttributeString(L_4, "L", entry.Key, entry.Value);
            }
            writeEndElementCR();
        }
        private void writeDesc(SortedDictionary<string, string> desc)
        {
            // Works like writeLongName but writes DESC with L-2 children, and it reuses the
            // descEnum field to look at the first entry.
            if (desc == null || desc.Count == 0) return;
            descEnum = desc.GetEnumerator();
            if (descEnum.MoveNext()) // There is at least one element in the dictionary
            {
                if (descEnum.Current.Key == "")
                {
                    writeElementElementAttributeString(DESC, L_2, "L", L_ENUM_SIMPLE__FOR_ALL, descEnum.Current.Value);
                    return;
                }
            }
            writeStartElementCR(DESC);
            foreach (var entry in desc)
            {
                writeElementAttributeString(L_2, "L", entry.Key, entry.Value);
            }
            writeEndElementCR();
        }

        private void writeCategory(string category)
        {
            // A null or empty category produces no CATEGORY element.
            if(category == null || category == "")
            {
                return;
            }
            writeElementValue(CATEGORY, category);
        }

        private void writeDirection(ArgumentDirection direction)
        {
            // Only InOut and In are tested; any other direction value is written as "OUT".
            writeElementValue(DIRECTION, direction == ArgumentDirection.InOut ? ARGUMENT_DIRECTION_ENUM__INOUT : (direction == ArgumentDirection.In ? "IN" : "OUT"));
        }
        private void writeTransportProtocol(TransportLayerProtocol? transportProtocol)
        {
            // A null protocol leaves out the element. Otherwise Tcp maps to the TCP constant and
            // every other value to UDP.
            if (transportProtocol == null)
            {
                return;
            }

            writeElementValue(TRANSPORT_PROTOCOL, transportProtocol == TransportLayerProtocol.Tcp ? TRANSPORT_LAYER_PROTOCOL_ENUM__TCP : TRANSPORT_LAYER_PROTOCOL_ENUM__UDP);

        }
        private void writeNmScheduleVariant(FlexrayNmScheduleVariant? nmScheduleVariant)
        {
            if (nmScheduleVariant == null)
            {
                return;
            }

            // Variants 1 through 6 are matched explicitly; any other non-null value falls through
            // to the variant 7 constant.
            writeElementValue(NM_SCHEDULE_VARIANT, nmScheduleVariant == FlexrayNmScheduleVariant.ScheduleVariant1 ? FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_1 :
                                                   (nmScheduleVariant == FlexrayNmScheduleVariant.ScheduleVariant2 ? FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_2 :
                                                   (nmScheduleVariant == FlexrayNmScheduleVariant.ScheduleVariant3 ? FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_3 :
                                                   (nmScheduleVariant == FlexrayNmScheduleVariant.ScheduleVariant4 ? FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_4 :
                                                   (nmScheduleVariant == FlexrayNmScheduleVariant.ScheduleVariant5 ? FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_5 :
                                                   (nmScheduleVariant == FlexrayNmScheduleVariant.ScheduleVariant6 ? FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_6 : FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_7))))));

        }
        private void writeTpAddress(long? tpAddress)
        {
            if (tpAddress == null)
            {
                return;
            }

            // The cast to long is valid because null returned above. This call names the element
            // with a string literal rather than a constant.
            writeElementValue("TP-ADDRESS", (long)tpAddress);
        }
        private void writeChannelMode(CanTpChannelMode? channelMode)
        {
            if (channelMode == null)
            {
                return;
            }

            // Full duplex is matched explicitly; any other non-null mode is written as half
            // duplex.
            writeElementValue(CHANNEL_MODE, channelMode == CanTpChannelMode.FullDuplexMode ? CAN_TP_CHANNEL_MODE_TYPE__FULL_DUPLEX_MODE : CAN_TP_CHANNEL_MODE_TYPE__HALF_DUPLEX_MODE);
        }
        private void writeAddressingFormat(CanTpAddressingFormat? addressingFormat)
        {
            if(addressingFormat == null)
            {
                return;
            }

            // Standard and Extended are written as literals; any other non-null format becomes the
            // MIXED constant.
            writeElementValue(ADDRESSING_FORMAT, addressingFormat == CanTpAddressingFormat.Standard ? "STANDARD" : (addressingFormat == CanTpAddressingFormat.Extended ? "EXTENDED" : CAN_TP_ADDRESSING_FORMAT_TYPE__MIXED));
        }

        private void writeTaType(NetworkTargetAddressType taType)
        {
            // The parameter is not nullable, so TA_TYPE is always written. Any value other than
            // Physical, Functional and FunctionalCanFD ends up as the PHYSICAL_CAN_FD constant.
            writeElementValue(TA_TYPE, (taType == NetworkTargetAddressType.Physical) ?"PHYSICAL" :((taType == NetworkTargetAddressType.Functional) ? "FUNCTIONAL" : 
                                       ((taType == NetworkTargetAddressType.FunctionalCanFD) ? NETWORK_TARGET_ADDRESS_TYPE__FUNCTIONAL_CAN_FD :NETWORK_TARGET_ADDRESS_TYPE__PHYSICAL_CAN_FD)));
        }
        private void writeAckType(FrArTpAckType? ackType)
        {
            if (ackType == null)
            {
                return;
            }

            // NoAck and AckWithRt are written as literals; any other non-null value becomes the
            // ACK_WITHOUT_RT constant.
            writeElementValue(ACK_TYPE, ackType == FrArTpAckType.NoAck ? "NO-ACK" : (ackType == FrArTpAckType.AckWithRt ? "ACK-WITH-RT" : FR_AR_TP_ACK_TYPE__ACK_WITHOUT_RT));
        }

        private void writeMaximumMessageLength(MaximumMessageLengthType? maximumMessageLength)
        {
            if (maximumMessageLength == null)
            {
                return;
            }

            // Iso and Iso6 are matched; any other non-null value maps to the I_4_G constant.
            writeElementValue(MAXIMUM_MESSAGE_LENGTH, maximumMessageLength == MaximumMessageLengthType.Iso ? MAXIMUM_MESSAGE_LENGTH_TYPE__ISO :
                                                     (maximumMessageLength == MaximumMessageLengthType.Iso6 ? MAXIMUM_MESSAGE_LENGTH_TYPE__ISO_6 : MAXIMUM_MESSAGE_LENGTH_TYPE__I_4_G));
        }
        /// <summary>
        /// This overload takes a different ack enum. Only NoAck is tested, so every other non-null
        /// value is written as "ACK-WITH-RT".
        /// </summary>
        private void writeAckType(TpAckType? ackType)
        {
            if (ackType == null)
            {
                return;
            }

            writeElementValue(ACK_TYPE, (ackType == TpAckType.NoAck) ? "NO-ACK" : "ACK-WITH-RT");
        }
        private void writeRunMode(RunMode runMode)
        {
            // RunContinuous is matched; every other value is written as the run-once constant.
            writeElementValue(RUN_MODE, (runMode == RunMode.RunContinuous) ? RUN_MODE__RUN_CONTINUOUS : RUN_MODE__RUN_ONCE);
        }
        private void writeChannelName(FlexrayChannelName channelName)
        {
            // ChannelA is matched; any other channel name is written as the channel B constant.
            writeElementValue(CHANNEL_NAME, (channelName == FlexrayChannelName.ChannelA) ? FLEXRAY_CHANNEL_NAME__CHANNEL_A : FLEXRAY_CHANNEL_NAME__CHANNEL_B);
        }
        private void writeTriggerMode(TriggerMode? triggerMode)
        {
            if (triggerMode == null)
            {
                return;
            }

            // None, static part trigger and dynamic part trigger are matched. Any remaining
            // non-null mode becomes the static-or-dynamic constant.
            writeElementValue(TRIGGER_MODE, triggerMode == TriggerMode.None ? "NONE" :
                                           (triggerMode == TriggerMode.StaticPartTrigger ? TRIGGER_MODE__STATIC_PART_TRIGGER :
                                           (triggerMode == TriggerMode.DynamicPartTrigger ? TRIGGER_MODE__DYNAMIC_PART_TRIGGER :
                                                                                            TRIGGER_MODE__STATIC_OR_DYNAMIC_PART_TRIGGER)));
        }
        private void writeCanAddressingMode(CanAddressingMode addressingMode)
        {
            // Standard is matched; every other addressing mode is written as "EXTENDED".
            writeElementValue(CAN_ADDRESSING_MODE, addressingMode == CanAddressingMode.Standard ? "STANDARD" : "EXTENDED");
        }
        private void writeOvtpOperationMode(OvtpOperationMode? ovtpOperationMode)
        {
            if (ovtpOperationMode == null)
                return;

            // After the null return, the client mode writes the CLIENT constant and every other
            // value writes the SERVER constant, under the GID__DV_OvtpOperationMode element name.
            writeElementValue(GID__DV_OvtpOperationMode, ovtpOperationMode != null && ovtpOperationMode == OvtpOperationMode.CLIENT ? OVTP_OPERATION_MODE_TYPE__CLIENT : OVTP_OPERATION_MODE_TYPE__SERVER);
        }

        private void writeCanFrameRxBehavior(CanFrameRxBehavior? canFrameRxBehavior)
        {
            if (canFrameRxBehavior == null)
                return;

            // Any and Can20 are matched; any other non-null value becomes "CAN-FD".
            writeElementValue(CAN_FRAME_RX_BEHAVIOR, canFrameRxBehavior == CanFrameRxBehavior.Any ? "ANY" : (canFrameRxBehavior == CanFrameRxBehavior.Can20 ? "CAN-20" : "CAN-FD"));
        }

        private void writeCanFrameTxBehavior(CanFrameTxBehavior? canFrameTxBehavior)
        {
            if (canFrameTxBehavior == null)
                return;

            // Unlike the receive side, there is no ANY case here: Can20 is matched and everything
            // else becomes "CAN-FD".
            writeElementValue(CAN_FRAME_TX_BEHAVIOR, canFrameTxBehavior == CanFrameTxBehavior.Can20 ? "CAN-20" : "CAN-FD");
        }

        private void writeLinChecksum(LinChecksumType? linChecksum)
        {
            if (linChecksum == null)
                return;

            // Classic is matched; any other non-null checksum type is written as enhanced.
            writeElementValue(LIN_CHECKSUM, linChecksum == LinChecksumType.Classic ? LIN_CHECKSUM_TYPE__CLASSIC : LIN_CHECKSUM_TYPE__ENHANCED);
        }


        private void writeCycleRepetition(CycleRepetitionType cycleRepetition)
        {
            // The parameter is not nullable, so the element is always written. The chain tests
            // repetitions 50, 40, 32, 20, 16, 10, 8, 5, 4, 2 and 1 in that order. A value that
            // matches none of them falls through to the final 64 constant.
            writeElementValue(CYCLE_REPETITION, (cycleRepetition == CycleRepetitionType.CycleRepetition50) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_50 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition40) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_40 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition32) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_32 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition20) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_20 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition16) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_16 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition10) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_10 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition8) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_8 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition5) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_5 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition4) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_4 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition2) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_2 :
            (cycleRepetition == CycleRepetitionType.CycleRepetition1) ? CYCLE_REPETITION_TYPE__CYCLE_REPETITION_1 :
                                                                        CYCLE_REPETITION_TYPE__CYCLE_REPETITION_64);
        }
        private void writeIpv4AddressSource(Ipv4AddressSource? ipv4AddressSource)
        {
            if (ipv4AddressSource == null)
                return;

            // AutoIp, AutoIpDoip, AutoIpDhcpv4 and Dhcpv4 are matched; any other non-null source
            // is written as "FIXED".
            writeElementValue(IPV_4_ADDRESS_SOURCE, ipv4AddressSource == Ipv4AddressSource.AutoIp ? IPV_4_ADDRESS_SOURCE_ENUM__AUTO_IP :
                                                   (ipv4AddressSource == Ipv4AddressSource.AutoIpDoip ? IPV_4_ADDRESS_SOURCE_ENUM__AUTO_IP__DOIP :
                                                   (ipv4AddressSource == Ipv4AddressSource.AutoIpDhcpv4 ? IPV_4_ADDRESS_SOURCE_ENUM__AUTO_IPDHCPV_4 :
                                                   ipv4AddressSource == Ipv4AddressSource.Dhcpv4 ? IPV_4_ADDRESS_SOURCE_ENUM__DHCPV_4 : "FIXED")));

        }
        private void writeIpv6AddressSource(Ipv6AddressSource? ipv6AddressSource)
        {
            if (ipv6AddressSource == null)
                return;

            // Dhcpv6, Fixed, LinkLocal and LinkLocalDoip are matched; any other non-null source
            // becomes the router advertisement constant.
            writeElementValue(IPV_6_ADDRESS_SOURCE, ipv6AddressSource == Ipv6AddressSource.Dhcpv6 ? IPV_6_ADDRESS_SOURCE_ENUM__DHCPV_6 :
                                                   (ipv6AddressSource == Ipv6AddressSource.Fixed ? "FIXED" :
                                                   (ipv6AddressSource == Ipv6AddressSource.LinkLocal ? IPV_6_ADDRESS_SOURCE_ENUM__LINK_LOCAL :
                                                   ipv6AddressSource == Ipv6AddressSource.LinkLocalDoip ? IPV_6_ADDRESS_SOURCE_ENUM__LINK_LOCAL__DOIP :
                                                   IPV_6_ADDRESS_SOURCE_ENUM__ROUTER_ADVERTISEMENT)));
        }


        private void writeCommunicationDirection(CommunicationDirection direction)
        {
            // In is matched; every other communication direction is written as "OUT".
            writeElementValue(COMMUNICATION_DIRECTION, direction == CommunicationDirection.In ? "IN" : "OUT");
        }
        private void writeIPduSignalProcessing(IPduSignalProcessing? processing)
        {
            if (processing == null)
                return;
            // Deferred is matched; any other non-null value becomes the immediate constant.
            writeElementValue(I_PDU_SIGNAL_PROCESSING, processing == IPduSignalProcessing.Deferred ? I_PDU_SIGNAL_PROCESSING__DEFERRED : I_PDU_SIGNAL_PROCESSING__IMMEDIATE);
        }
        private void writeDataFilterType(DataFilterType dataFilterType)
        {
            // Only MaskedNewDiffersX is tested; any other filter type is written as the NEVER
            // constant.
            writeElementValue(DATA_FILTER_TYPE, dataFilterType == DataFilterType.MaskedNewDiffersX ? DATA_FILTER_TYPE_ENUM__MASKED_NEW_DIFFERS_X : DATA_FILTER_TYPE_ENUM__NEVER);
        }
        private void writeTransferProperty(TransferProperty? transferProperty)
        {
            if (transferProperty == null)
                return;
            // Pending, Triggered, TriggeredWithoutRepetition and TriggeredOnChange are matched
            // explicitly. Any other non-null property becomes triggered on change without
            // repetition.
            writeElementValue(TRANSFER_PROPERTY, transferProperty == TransferProperty.Pending ? TRANSFER_PROPERTY_ENUM__PENDING :
                                                (transferProperty == TransferProperty.Triggered ? TRANSFER_PROPERTY_ENUM__TRIGGERED :
                                                (transferProperty == TransferProperty.TriggeredWithoutRepetition ? TRANSFER_PROPERTY_ENUM__TRIGGERED_WITHOUT_REPETITION: 
                                                (transferProperty == TransferProperty.TriggeredOnChange ? TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE : TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE_WITHOUT_REPETITION))));
        }
        private void writeDiagPduType(DiagPduType pduType)
        {
            // DiagRequest is matched; every other PDU type is written as the response constant.
            writeElementValue(DIAG_PDU_TYPE, (pduType == DiagPduType.DiagRequest) ? DIAG_PDU_TYPE__DIAG_REQUEST : DIAG_PDU_TYPE__DIAG_RESPONSE);
        }
        private void writeDataTypePolicy(DataTypePolicy policy)
        {
            writeElementValue(DATA_TYPE_POLICY, DATA_TYPE_POLICY_ENUM__LEGACY);
        }
        private void writePncGatewayType(PncGatewayType? pncGatewayType)
        {
            if (pncGatewayType == null)
                return;
            // None is written as a literal and Active as its constant; any other non-null value is
            // written as passive.
            writeElementValue(PNC_GATEWAY_TYPE, pncGatewayType == PncGatewayType.None ? "NONE" : (pncGatewayType == PncGatewayType.Active ? PNC_GATEWAY_TYPE_ENUM__ACTIVE : PNC_GATEWAY_TYPE_ENUM__PASSIVE));
        }
        private void writeCyclicTiming(CyclicTiming timing)
        {
            // CYCLIC_TIMING is skipped only when both the offset and the period lack a value. If
            // either one is set, both child elements are written.
            if (timing.TimeOffset.Value == null && timing.TimePeriod.Value == null)
                return;
            writeStartElementCR(CYCLIC_TIMING);
            {
                writeElementValue(TIME_OFFSET, timing.TimeOffset);
                writeElementValue(TIME_PERIOD, timing.TimePeriod);
            }
            writeEndElementCR();
        }
        private void writeEventControlledTiming(EventControlledTiming timing)
        {
            // The element is skipped only when the repetition count is null and the repetition
            // period has no value.
            if(timing.NumberOfRepetitions == null && timing.RepetitionPeriod.Value == null)
                return;
            writeStartElementCR(EVENT_CONTROLLED_TIMING);
            {
                // A repetition count of -1 is treated like a missing one and produces no
                // NUMBER_OF_REPETITIONS element, while REPETITION_PERIOD is still written. For
                // example, a count of 3 gives both children, and a count of -1 gives only the
                // period.
                if(timing.NumberOfRepetitions != null && timing.NumberOfRepetitions != -1L)
                    writeElementValue(NUMBER_OF_REPETITIONS, timing.NumberOfRepetitions);
                writeElementValue(REPETITION_PERIOD, timing.RepetitionPeriod);
            }
            writeEndElementCR();
        }

        private void writeBaseTypeEncoding(BaseTypeEncoding? encoding)
        {
            if(encoding == null)
                return;
            // Fourteen values, from OneC through Void, are tested in turn. Any other non-null
            // encoding falls through to the BOOLEAN constant.
            writeElementValue(BASE_TYPE_ENCODING, encoding == BaseTypeEncoding.OneC ? BASE_TYPE_ENCODING__1C : (encoding == BaseTypeEncoding.TwoC ? BASE_TYPE_ENCODING__2C : 
                                                 (encoding == BaseTypeEncoding.BCD_P ? BASE_TYPE_ENCODING__BCD_P : (encoding == BaseTypeEncoding.BCD_UP ? BASE_TYPE_ENCODING__BCD_UP : 
                                                 (encoding == BaseTypeEncoding.DSP_Fractional ? BASE_TYPE_ENCODING__DSP_FRACTIONAL :(encoding == BaseTypeEncoding.SM ? BASE_TYPE_ENCODING__SM :
                                                 (encoding == BaseTypeEncoding.IEEE754 ? BASE_TYPE_ENCODING__IEEE754 : (encoding == BaseTypeEncoding.ISO_8859_1 ? BASE_TYPE_ENCODING__ISO_8859_1 :
                                                 (encoding == BaseTypeEncoding.ISO_8859_2 ? BASE_TYPE_ENCODING__ISO_8859_2 : (encoding == BaseTypeEncoding.Windows_1252 ? BASE_TYPE_ENCODING__WINDOWS_1252 : 
                                                 (encoding == BaseTypeEncoding.UTF_8 ? BASE_TYPE_ENCODING__UTF_8 : encoding == BaseTypeEncoding.UCS_2 ? BASE_TYPE_ENCODING__UCS_2 : 
                                                 encoding == BaseTypeEncoding.None ? "NONE": encoding == BaseTypeEncoding.Void ? BASE_TYPE_ENCODING__VOID: BASE_TYPE_ENCODING__BOOLEAN)))))))))));
        }

        private void writeArraySizeSemantics(ArraySizeSemantics? semantics)
        {
            if(semantics == null)
                return;
            // FixedSize is matched; any other non-null value becomes the variable-size constant.
            writeElementValue(ARRAY_SIZE_SEMANTICS, semantics == ArraySizeSemantics.FixedSize ? ARRAY_SIZE_SEMANTICS_ENUM__FIXED_SIZE : ARRAY_SIZE_SEMANTICS_ENUM__VARIABLE_SIZE);
        }

        private void writeSwCalibrationAccess(SwCalibrationAccess? access)
        {
            if(access == null)
                return;
            // NotAccessible and ReadOnly are matched; any other non-null access value becomes
            // read-write.
            writeElementValue(SW_CALIBRATION_ACCESS, access == SwCalibrationAccess.NotAccessible ? SW_CALIBRATION_ACCESS_ENUM__NOT_ACCESSIBLE : 
                                                     (access == SwCalibrationAccess.ReadOnly ? SW_CALIBRATION_ACCESS_ENUM__READ_ONLY : 
                                                     SW_CALIBRATION_ACCESS_ENUM__READ_WRITE));
        }

        private void writeSwImplPolicy(SwImplPolicy? policy)
        {
            if(policy == null)
                return;
            // Const, Fixed, MeasurementPoint and Queued are matched; any other non-null policy is
            // written as "STANDARD".
            writeElementValue(SW_IMPL_POLICY, policy == SwImplPolicy.Const ? SW_IMPL_POLICY_ENUM__CONST : 
                                             (policy == SwImplPolicy.Fixed ? "FIXED" : (policy == SwImplPolicy.MeasurementPoint ? SW_IMPL_POLICY_ENUM__MEASUREMENT_POINT :
                                              (policy == SwImplPolicy.Queued ? SW_IMPL_POLICY_ENUM__QUEUED : "STANDARD"))));
        }

        private void writeHandleInvalid(HandleInvalid handleInvalid)
        {
            // The parameter is not nullable, so HANDLE_INVALID is always written. Keep and
            // DontInvalidate are matched, and any other value becomes "REPLACE".
            writeElementValue(HANDLE_INVALID, handleInvalid == HandleInvalid.Keep ? HANDLE_INVALID_ENUM__KEEP : (handleInvalid == HandleInvalid.DontInvalidate ? HANDLE_INVALID_ENUM__DONT_INVALIDATE : "REPLACE"));
        }
    }
}
