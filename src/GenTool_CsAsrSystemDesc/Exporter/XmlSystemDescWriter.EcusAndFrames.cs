/*
 * Writes ECU instances, gateways, I-PDU groups, frames, substitution frames and signal I-PDUs from
 * the model as nested XML elements, using the start-element and end-element helpers of the base
 * writer. Each method opens one element and writes short name, long name and description first. It
 * then writes child elements and closes every element it opened, innermost first, so each start
 * call is matched by an end call. Optional containers are guarded by null or count checks, and the
 * ar31 and ar32 flags decide which version-specific elements appear. The frame, substitution-frame
 * and signal I-PDU writers call setFilter with the owner and each child before that child is
 * written, then call it with the owner alone after the loop.
 */
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
    partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Builds one ECU-INSTANCE element in a fixed order: names, optional admin data and
        /// optional group refs, then the processing period. Next comes a controllers container
        /// holding CAN, FlexRay, LIN master and LIN slave entries in that order, then a connectors
        /// container holding CAN, generic and FlexRay connectors, and last the diagnostic address.
        /// Element order in the output follows call order, so moving a call moves its element.
        /// </summary>
        private void writeEcu(IEcuInstance ecuInstance)
        {
            writeStartElementCR("ECU-INSTANCE");

            writeShortName(ecuInstance.ShortName);
            writeLongName(ecuInstance.LongName);
            writeDesc(ecuInstance.Desc);

            // The admin block opens only when at least one NM timing value is set or the ECU is
            // flagged OBD-relevant. With both values null and the flag false, no ADMIN_DATA or
            // SDGS element is written.
            if ((ecuInstance.NmMsgCycleOffset != null) || 
                (ecuInstance.NmMsgReducedTime != null) ||
                ecuInstance.IsOBDrelevant)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                //SDG_CanNm - Start
                if (ar31)
                {
                    writeSDG_CanNm(ecuInstance);
                }
                //SDG_CanNm - Finish
                //SDG_Dcm - Start
                writeSDG_Dcm(ecuInstance);
                //SDG_Dcm - Finish
                writeEndElementCR();
                // This second close matches ADMIN_DATA; the one just above matches SDGS.
                writeEndElementCR();
            }

            // Refs are emitted only for a non-empty list, so an ECU without associated groups gets
            // no empty ASSOCIATED_I_PDU_GROUP_REFS container.
            if (ecuInstance.AssociatedIPduGroups.Count > 0)
            {
                writeStartElementCR(ASSOCIATED_I_PDU_GROUP_REFS);
                foreach (IIPduGroup iPduGroup in ecuInstance.AssociatedIPduGroups)
                {
                    writeAssociatedIPduGroupRef(iPduGroup);
                }
                writeEndElementCR();
            }

            // Called for every ECU with no guard, unlike the optional blocks around it.
            writeElementValue(COM_PROCESSING_PERIOD, ecuInstance.ComProcessingPeriod);

            // This container is opened unconditionally, so it appears even for an ECU with no
            // controllers of any kind. It stays open across all four controller loops and is
            // closed only after the LIN slave loop.
            writeStartElementCR(COMM_CONTROLLERS);
            foreach (ICanCommunicationController controller in ecuInstance.CanCommunicationControllers)
            {
                writeStartElementCR("CAN-COMMUNICATION-CONTROLLER");

                writeShortName(controller.ShortName);
                writeLongName(controller.LongName);
                writeDesc(controller.Desc);

                // The outer guard is the union of the two inner guards, so
                // CAN_CONTROLLER_ATTRIBUTES always has at least one child. Example: with only
                // MinSamplePoint set, the outer test is true, the configuration block is skipped
                // because the timing values are null, and the requirements block is written.
                if ((controller.TimeSeg1 != null) ||
                    (controller.TimeSeg2 != null) ||
                    (controller.SyncJumpWidth != null) ||
                    (controller.MinNumberOfTimeQuantaPerBit != null) ||
                    (controller.MaxNumberOfTimeQuantaPerBit != null) ||
                    (controller.MinSamplePoint != null) ||
                    (controller.MaxSamplePoint != null) ||
                    (controller.MinSyncJumpWidth != null) ||
                    (controller.MaxSyncJumpWidth != null))
                {
                    writeStartElementCR(CAN_CONTROLLER_ATTRIBUTES);

                    // Once any one of the three timing values is set, all three are passed to
                    // writeElementValue, including those that are null.
                    if ((controller.TimeSeg1 != null) ||
                        (controller.TimeSeg2 != null) ||
                        (controller.SyncJumpWidth != null))
                    {
                        writeStartElementCR(CAN_CONTROLLER_CONFIGURATION);
                        writeElementValue(SYNC_JUMP_WIDTH, controller.SyncJumpWidth);
                        writeElementValue(TIME_SEG_1, controller.TimeSeg1);
                        writeElementValue(TIME_SEG_2, controller.TimeSeg2);
                        writeEndElementCR();
                    }

                    // The same rule applies here: one non-null requirement value causes all six to
                    // be passed on, null or not.
                    if ((controller.MinNumberOfTimeQuantaPerBit != null) ||
                        (controller.MaxNumberOfTimeQuantaPerBit != null) ||
                        (controller.MinSamplePoint != null) ||
                        (controller.MaxSamplePoint != null) ||
                        (controller.MinSyncJumpWidth != null) ||
                        (controller.MaxSyncJumpWidth != null))
                    {
                        writeStartElementCR(CAN_CONTROLLER_CONFIGURATION_REQUIREMENTS);
                        // Max values are written before Min values. Keep this sequence when adding
                        // fields, because element order comes only from call order.
                        writeElementValue(MAX_NUMBER_OF_TIME_QUANTA_PER_BIT, controller.MaxNumberOfTimeQuantaPerBit);
                        writeElementValue(MAX_SAMPLE_POINT, controller.MaxSamplePoint);
                        writeElementValue(MAX_SYNC_JUMP_WIDTH, controller.MaxSyncJumpWidth);
                        writeElementValue(MIN_NUMBER_OF_TIME_QUANTA_PER_BIT, controller.MinNumberOfTimeQuantaPerBit);
                        writeElementValue(MIN_SAMPLE_POINT, controller.MinSamplePoint);
                        writeElementValue(MIN_SYNC_JUMP_WIDTH, controller.MinSyncJumpWidth);
                        writeEndElementCR();
                    }

                    writeEndElementCR();
                }

                // Each of the three NM values is gated separately by ar32. Under ar31 alone, a CAN
                // controller gets none of them.
                if (ar32)
                {
                    writeElementValue(NM_MSG_CYCLE_OFFSET, controller.NmMsgCycleOffset);
                }

                if (ar32)
                {
                    writeElementValue(NM_MSG_REDUCED_TIME, controller.NmMsgReducedTime);
                }

                if (ar32)
                {
                    writeElementValue(NM_USER_DATA_ENABLED, controller.NmUserDataEnabled);
                }

                writeEndElementCR();
            }

            // FlexRay controller parameters are written flat, without grouping or null guards.
            // Only MAX_DRIFT and SINGLE_SLOT_ENABLED depend on ar31, and only NM_USER_DATA_ENABLED
            // depends on ar32.
            foreach (IFlexRayCommunicationController controller in ecuInstance.FlexRayCommunicationControllers)
            {
                writeStartElementCR("FLEXRAY-COMMUNICATION-CONTROLLER");

                writeShortName(controller.ShortName);
                writeLongName(controller.LongName);
                writeDesc(controller.Desc);

                writeElementValue(ACCEPTED_STARTUP_RANGE, controller.AcceptedStartupRange);
                writeElementValue(ALLOW_HALT_DUE_TO_CLOCK, controller.AllowHaltDueToClock);
                writeElementValue(ALLOW_PASSIVE_TO_ACTIVE, controller.AllowPassiveToActive);
                writeElementValue(CLUSTER_DRIFT_DAMPING, controller.ClusterDriftDamping);
                writeElementValue(DECODING_CORRECTION, controller.DecodingCorrection);
                writeElementValue(DELAY_COMPENSATION_A, controller.DelayCompensationA);
                writeElementValue(DELAY_COMPENSATION_B, controller.DelayCompensationB);
                writeElementValue(EXTERN_OFFSET_CORRECTION, controller.ExternOffsetCorrection);
                writeElementValue(EXTERN_RATE_CORRECTION, controller.ExternRateCorrection);
                writeElementValue(KEY_SLOT_ID, controller.KeySlotID);
                writeElementValue(KEY_SLOT_USED_FOR_START_UP, controller.KeySlotUsedForStartUp);
                writeElementValue(KEY_SLOT_USED_FOR_SYNC, controller.KeySlotUsedForSync);
                writeElementValue(LATEST_TX, controller.LatestTx);
                writeElementValue(LISTEN_TIMEOUT, controller.ListenTimeout);
                writeElementValue(MACRO_INITIAL_OFFSET_A, controller.MacroInitialOffsetA);
                writeElementValue(MACRO_INITIAL_OFFSET_B, controller.MacroInitialOffsetB);
                // MAX_DRIFT sits in the fixed sequence between the macro offsets and the dynamic
                // payload length, and is written only under ar31.
                if (ar31)
                {
                    writeElementValue(MAX_DRIFT, controller.MaxDrift);
                }
                writeElementValue(MAXIMUM_DYNAMIC_PAYLOAD_LENGTH, controller.MaxDynamicPayloadLength);
                writeElementValue(MICRO_INITIAL_OFFSET_A, controller.MicroInitialOffsetA);
                writeElementValue(MICRO_INITIAL_OFFSET_B, controller.MicroInitialOffsetB);
                writeElementValue(MICRO_PER_CYCLE, controller.MicroPerCycle);
                writeElementValue(MICRO_PER_MACRO_NOM, controller.MicroPerMacroNom);
                writeElementValue(MICROTICK_DURATION, controller.MicrotickDuration);
                if (ar32)
                {
                    writeElementValue(NM_USER_DATA_ENABLED, controller.NmUserDataEnabled);
                }
                writeElementValue(OFFSET_CORRECTION_OUT, controller.OffsetCorrectionOut);
                writeElementValue(RATE_CORRECTION_OUT, controller.RateCorrectionOut);
                writeElementValue(SAMPLES_PER_MICROTICK, controller.SamplesPerMicrotick);
                if (ar31)
                {
                    writeElementValue(SINGLE_SLOT_ENABLED, controller.SingleSlotEnabled);
                }
                writeElementValue(WAKE_UP_PATTERN, controller.WakeUpPattern);

                writeEndElementCR();
            }

            // Beyond the names, a LIN master carries only the time base and its jitter.
            foreach (ILinMaster linMaster in ecuInstance.LinMasters)
            {
                writeStartElementCR("LIN-MASTER");

                writeShortName(linMaster.ShortName);
                writeLongName(linMaster.LongName);
                writeDesc(linMaster.Desc);
                writeElementValue(TIME_BASE, linMaster.TimeBase);
                writeElementValue(TIME_BASE_JITTER, linMaster.TimeBaseJitter);

                writeEndElementCR();
            }

            foreach (ILinSlave linSlave in ecuInstance.LinSlaves)
            {
                writeStartElementCR("LIN-SLAVE");

                writeShortName(linSlave.ShortName);
                writeLongName(linSlave.LongName);
                writeDesc(linSlave.Desc);                
                writeElementValue(CONFIGURED_NAD, linSlave.ConfiguredNAD);

                // The guard protects both reads through LinErrorResponse; without it, a slave with
                // no error response would throw when FrameTriggering is accessed.
                if (linSlave.LinErrorResponse != null)
                {
                    writeStartElementCR(LIN_ERROR_RESPONSE);
                    writeFrameTriggeringRef(linSlave.LinErrorResponse.FrameTriggering);
                    writeElementValue(RESPONSE_ERROR_POSITION, linSlave.LinErrorResponse.ResponseErrorPosition);
                    writeEndElementCR();
                }

                // This is the only call to writeElementString in this code; every other scalar
                // goes through writeElementValue.
                writeElementString(PROTOCOL_VERSION, linSlave.ProtocolVersion);

                writeEndElementCR();
            }


            // Closes the controllers container opened before the CAN loop. CONNECTORS must open
            // after this close, or it would end up nested inside the controllers element.
            writeEndElementCR();

            // Like the controllers container, CONNECTORS is opened unconditionally. It holds three
            // connector loops in fixed order: CAN, generic, then FlexRay.
            writeStartElementCR(CONNECTORS);
            foreach (ICanCommunicationConnector connector in ecuInstance.CanCommunicationConnectors)
            {
                writeStartElementCR("CAN-COMMUNICATION-CONNECTOR");

                writeShortName(connector.ShortName);
                writeLongName(connector.LongName);
                writeDesc(connector.Desc);

                // For CAN connectors, the admin block depends only on NmNodeType and contains only
                // the CanNm group.
                if (connector.NmNodeType != null)
                {
                    writeStartElementCR(ADMIN_DATA);
                    writeStartElementCR(SDGS);
                    //SDG_CanNm - Start
                    writeSDG_CanNm(connector);
                    //SDG_CanNm - Finish                    
                    writeEndElementCR();
                    writeEndElementCR();
                }

                // Channel and controller refs are written for every connector, after admin data
                // and before the ports.
                writeChannelRef(connector.Channel);
                writeCommControllerRef(connector.CommController);

                // ECU_COMM_PORT_INSTANCES opens if any of the three port lists is non-empty.
                // Inside, frame ports, I-PDU ports and signal ports follow in that order, and an
                // empty list among them adds nothing.
                if ((connector.FramePorts.Count > 0) || (connector.IPduPorts.Count > 0) || (connector.SignalPorts.Count > 0))
                {
                    writeStartElementCR(ECU_COMM_PORT_INSTANCES);

                    foreach (IFramePort framePort in connector.FramePorts)
                    {
                        writeStartElementCR("FRAME-PORT");
                        writeShortName(framePort.ShortName);
                        writeLongName(framePort.LongName);
                        writeDesc(framePort.Desc);
                        writeCommunicationDirection(framePort.Direction);
                        writeEndElementCR();
                    }

                    foreach (IIPduPort iPduPort in connector.IPduPorts)
                    {
                        writeStartElementCR("I-PDU-PORT");
                        writeShortName(iPduPort.ShortName);
                        writeLongName(iPduPort.LongName);
                        writeDesc(iPduPort.Desc);
                        writeCommunicationDirection(iPduPort.Direction);
                        writeEndElementCR();
                    }

                    foreach (ISignalPort signalPort in connector.SignalPorts)
                    {
                        writeStartElementCR("SIGNAL-PORT");
                        writeShortName(signalPort.ShortName);
                        writeLongName(signalPort.LongName);
                        writeDesc(signalPort.Desc);
                        writeCommunicationDirection(signalPort.Direction);
                        // Signal ports on CAN and generic connectors carry a TIMEOUT; the FlexRay
                        // connector loop writes its signal ports without one.
                        writeElementValue(TIMEOUT, signalPort.Timeout);
                        writeEndElementCR();
                    }

                    writeEndElementCR();
                }
                // After the ports, a CAN connector writes its NM address, then the PNC gateway
                // type with no version check, then the five PNC wakeup values.
                writeNmAddress(connector.NmAddress);
                writePncGatewayType(connector.PncGatewayType);
                writeElementValue(PNC_WAKEUP_CAN_ID, connector.PncWakeupCanID);
                writeElementValue(PNC_WAKEUP_CAN_ID_EXTENDED, connector.PncWakeupCanIDExtended);
                writeElementValue(PNC_WAKEUP_CAN_ID_MASK, connector.PncWakeupCanIDMask);
                writeElementValue(PNC_WAKEUP_DATA_MASK, connector.PncWakeupDataMask);
                writeElementValue(PNC_WAKEUP_DLC, connector.PncWakeupDlc);

                writeEndElementCR();
            }

            // For a generic connector, the admin block opens when NmNodeType or
            // FunctionalTpAddress is set. Once open, both the CanNm and the Dcm writers are called
            // inside it.
            foreach (ICommunicationConnector connector in ecuInstance.CommunicationConnectors)
            {
                writeStartElementCR("COMMUNICATION-CONNECTOR");

                writeShortName(connector.ShortName);
                writeLongName(connector.LongName);
                writeDesc(connector.Desc);

                if ((connector.NmNodeType != null) || (connector.FunctionalTpAddress != null))
                {
                    writeStartElementCR(ADMIN_DATA);
                    writeStartElementCR(SDGS);
                    //SDG_CanNm - Start
                    writeSDG_CanNm(connector );
                    //SDG_CanNm - Finish
                    //SDG_Dcm - Start
                    writeSDG_Dcm(connector);
                    //SDG_Dcm - Finish
                    writeEndElementCR();
                    writeEndElementCR();
                }

                writeChannelRef(connector.Channel);
                writeCommControllerRef(connector.CommController);

                if ((connector.FramePorts.Count > 0) || (connector.IPduPorts.Count > 0) || (connector.SignalPorts.Count > 0))
                {
                    writeStartElementCR(ECU_COMM_PORT_INSTANCES);

                    foreach (IFramePort framePort in connector.FramePorts)
                    {
                        writeStartElementCR("FRAME-PORT");
                        writeShortName(framePort.ShortName);
                        writeLongName(framePort.LongName);
                        writeDesc(framePort.Desc);
                        writeCommunicationDirection(framePort.Direction);
                        writeEndElementCR();
                    }

                    foreach (IIPduPort iPduPort in connector.IPduPorts)
                    {
                        writeStartElementCR("I-PDU-PORT");
                        writeShortName(iPduPort.ShortName);
                        writeLongName(iPduPort.LongName);
                        writeDesc(iPduPort.Desc);
                        writeCommunicationDirection(iPduPort.Direction);
                        writeEndElementCR();
                    }

                    foreach (ISignalPort signalPort in connector.SignalPorts)
                    {
                        writeStartElementCR("SIGNAL-PORT");
                        writeShortName(signalPort.ShortName);
                        writeLongName(signalPort.LongName);
                        writeDesc(signalPort.Desc);
                        writeCommunicationDirection(signalPort.Direction);
                        writeElementValue(TIMEOUT, signalPort.Timeout);
                        writeEndElementCR();
                    }

                    writeEndElementCR();
                }

                // Unlike the CAN connector, the TP address here is ar31-only and the PNC gateway
                // type is ar32-only. With neither flag set, only the NM address follows the ports.
                writeNmAddress(connector.NmAddress);
                if (ar31)
                {
                    writeTpAddress(connector.TpAddress);
                }
                if (ar32)
                {
                    writePncGatewayType(connector.PncGatewayType);
                }

                writeEndElementCR();
            }

            // A FlexRay connector uses the FrNm group in place of CanNm. It ends with
            // WAKE_UP_CHANNEL, which is written after the version-gated addresses.
            foreach (IFlexRayCommunicationConnector connector in ecuInstance.FlexRayCommunicationConnectors)
            {
                writeStartElementCR("FLEX-RAY-COMMUNICATION-CONNECTOR");

                writeShortName(connector.ShortName);
                writeLongName(connector.LongName);
                writeDesc(connector.Desc);

                if ((connector.PncWakeupDataMask != null) || (connector.FunctionalTpAddress != null))
                {
                    writeStartElementCR(ADMIN_DATA);
                    writeStartElementCR(SDGS);
                    //SDG_FrNm - Start
                    writeSDG_FrNm(connector);
                    //SDG_FrNm - Finish
                    //SDG_Dcm - Start
                    writeSDG_Dcm(connector);
                    //SDG_Dcm - Finish
                    writeEndElementCR();
                    writeEndElementCR();
                }

                writeChannelRef(connector.Channel);
                writeCommControllerRef(connector.CommController);

                if ((connector.FramePorts.Count > 0) || (connector.IPduPorts.Count > 0) || (connector.SignalPorts.Count > 0))
                {
                    writeStartElementCR(ECU_COMM_PORT_INSTANCES);

                    foreach (IFramePort framePort in connector.FramePorts)
                    {
                        writeStartElementCR("FRAME-PORT");
                        writeShortName(framePort.ShortName);
                        writeLongName(framePort.LongName);
                        writeDesc(framePort.Desc);
                        writeCommunicationDirection(framePort.Direction);
                        writeEndElementCR();
                    }

                    foreach (IIPduPort iPduPort in connector.IPduPorts)
                    {
                        writeStartElementCR("I-PDU-PORT");
                        writeShortName(iPduPort.ShortName);
                        writeLongName(iPduPort.LongName);
                        writeDesc(iPduPort.Desc);
                        writeCommunicationDirection(iPduPort.Direction);
                        writeEndElementCR();
                    }

                    // The TIMEOUT value is not written for these signal ports.
                    foreach (ISignalPort signalPort in connector.SignalPorts)
                    {
                        writeStartElementCR("SIGNAL-PORT");
                        writeShortName(signalPort.ShortName);
                        writeLongName(signalPort.LongName);
                        writeDesc(signalPort.Desc);
                        writeCommunicationDirection(signalPort.Direction);
                        writeEndElementCR();
                    }

                    writeEndElementCR();
                }

                writeNmAddress(connector.NmAddress);
                if (ar31)
                {
                    writeTpAddress(connector.TpAddress);
                }
                if (ar32)
                {
                    writePncGatewayType(connector.PncGatewayType);
                }
                writeElementValue(WAKE_UP_CHANNEL, connector.WakeUpChannel);

                writeEndElementCR();
            }

            // Closes CONNECTORS. DIAGNOSTIC_ADDRESS is then written directly under ECU-INSTANCE,
            // just before that element is closed.
            writeEndElementCR();

            writeElementValue(DIAGNOSTIC_ADDRESS, ecuInstance.DiagnosticAddress);
            writeEndElementCR();
        }

        /// <summary>
        /// Writes a GATEWAY with its ECU ref, followed by an I-PDU mappings container and a signal
        /// mappings container. Each container is emitted only when its list is non-empty.
        /// </summary>
        private void writeGateway(IGateway gateway)
        {
            writeStartElementCR("GATEWAY");

            writeShortName(gateway.ShortName);
            writeLongName(gateway.LongName);
            writeDesc(gateway.Desc);
            writeEcuRef(gateway.Ecu);

            if (gateway.IPduMappings.Count > 0)
            {
                writeStartElementCR(I_PDU_MAPPINGS);
                foreach (IIPduMapping iPduMapping in gateway.IPduMappings)
                {
                    // I_PDU_MAPPING is opened for every mapping. When source and target are both
                    // absent, it is written with no children.
                    writeStartElementCR(I_PDU_MAPPING);
                    // SOURCE_I_PDU opens when either the default value or the source PDU is set,
                    // and both helpers are then called. Example: SourceDefaultValue set and
                    // SourceIPdu null opens the element, gives the value to writeDefaultValue and
                    // passes null to writeSourceIPduRef.
                    if ((iPduMapping.SourceDefaultValue != null) || (iPduMapping.SourceIPdu != null))
                    {
                        writeStartElementCR(SOURCE_I_PDU);
                        writeDefaultValue( iPduMapping.SourceDefaultValue );
                        writeSourceIPduRef(iPduMapping.SourceIPdu);
                        writeEndElementCR();
                    }
                    // The target side follows the same rule as the source side.
                    if ((iPduMapping.TargetDefaultValue != null) || (iPduMapping.TargetIPdu != null))
                    {
                        writeStartElementCR(TARGET_I_PDU);
                        writeDefaultValue(iPduMapping.TargetDefaultValue);
                        writeTargetIPduRef(iPduMapping.TargetIPdu);
                        writeEndElementCR();
                    }
                    writeEndElementCR();
                }
                writeEndElementCR();
            }

            if (gateway.SignalMappings.Count > 0)
            {
                writeStartElementCR(SIGNAL_MAPPINGS);
                foreach (ISignalMapping signalMapping in gateway.SignalMappings)
                {
                    // Each signal mapping writes its source ref and then its target ref, with no
                    // null check in this method.
                    writeStartElementCR(SIGNAL_MAPPING);
                    writeSourceSignalRef(signalMapping.SourceSignal);
                    writeTargetSignalRef(signalMapping.TargetSignal);
                    writeEndElementCR();
                }
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        /// <summary>
        /// Writes one I-PDU-GROUP: names and direction, then refs to any nested groups, then refs
        /// to its PDUs. Groups are referenced by ref here rather than written inline.
        /// </summary>
        private void writeIPDUGroup(IIPduGroup iPduGroup)
        {
            writeStartElementCR("I-PDU-GROUP");

            writeShortName(iPduGroup.ShortName);
            writeLongName(iPduGroup.LongName);
            writeDesc(iPduGroup.Desc);
            writeCommunicationDirection(iPduGroup.Direction);

            // The nested-group container is omitted when the group contains no other groups.
            if (iPduGroup.ContainedIPduGroups.Count > 0)
            {
                writeStartElementCR(CONTAINED_I_PDU_GROUPS_REFS);
                foreach (IIPduGroup containedIPduGroup in iPduGroup.ContainedIPduGroups)
                {
                    writeContainedIPduGroupsRef(containedIPduGroup);
                }
                writeEndElementCR();
            }

			// I_PDU_REFS is opened without a count check, so a group with no PDUs still gets an
			// empty container, unlike the nested-group refs above.
			writeStartElementCR(I_PDU_REFS);
            foreach (IIPdu iPdu in iPduGroup.IPdus)
            {
				writeIPduRef(iPdu);
            }
            writeEndElementCR();
            
            writeEndElementCR();
        }

        /// <summary>
        /// Writes a FRAME whose short name comes from ShortNameSuffix rather than a plain short
        /// name; the substitution-frame and signal I-PDU writers use the same property.
        /// </summary>
        private void writeFrame(IFrame frame)
        {
            writeStartElementCR("FRAME");

            writeShortName(frame.ShortNameSuffix);
            writeLongName(frame.LongName);
            writeDesc(frame.Desc);

            writeElementValue(FRAME_LENGTH, frame.Length);

            if (frame.PduToFrameMappings.Count > 0)
            {
                writeStartElementCR(PDU_TO_FRAME_MAPPINGS);

                foreach (IPduToFrameMapping mapping in frame.PduToFrameMappings)
                {
                    // setFilter receives the frame and this mapping's PDU before any of the
                    // mapping's elements are written. Whatever it sets is therefore in place for
                    // writePduRef and the other writes in this iteration.
                    setFilter(frame, mapping.Pdu);

                    writeStartElementCR(PDU_TO_FRAME_MAPPING);
                    writeShortName(mapping.ShortName);
                    writeLongName(mapping.LongName);
                    writeDesc(mapping.Desc);
                    writeElementValue(PACKING_BYTE_ORDER, mapping.PackingByteOrder);
                    writePduRef(mapping.Pdu);
                    writeElementValue(START_POSITION, mapping.StartPosition);
                    writeElementValue(UPDATE_INDICATION_BIT_POSITION, mapping.UpdateIndicationBitPosition);
                    writeEndElementCR();
                }
                // After the loop, the one-argument overload is called with the frame alone, so the
                // last mapping's PDU is not left as the second argument. This call happens only
                // when there was at least one mapping.
                setFilter(frame);
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        private void writeSubstitutionFrame(ISubstitutionFrame substitutionFrame)
        {
            writeStartElementCR("SUBSTITUTION-FRAME");

            writeShortName(substitutionFrame.ShortNameSuffix);
            writeLongName(substitutionFrame.LongName);
            writeDesc(substitutionFrame.Desc);

            writeElementValue(FRAME_LENGTH, substitutionFrame.Length);

            // Substituted frames are written as refs only, and only when the list is non-empty.
            if (substitutionFrame.SubstitutedFrames.Count > 0)
            {
                writeStartElementCR(SUBSTITUTED_FRAME_REFS);

                foreach (IFrame substitutedFrame in substitutionFrame.SubstitutedFrames)
                {
                    // This follows the same pairing as in writeFrame: the owner and the current
                    // child are set before that child's ref is written.
                    setFilter( substitutionFrame, substitutedFrame);
                    writeSubstitutedFrameRef(substitutedFrame);
                }
                // Resets setFilter to the substitution frame alone, inside the count guard, so it
                // runs only if the loop ran.
                setFilter(substitutionFrame);
                writeEndElementCR();
            }

            // The substitution type is written after the refs container, whether or not there were
            // any substituted frames.
            writeSubstitutionType(substitutionFrame.SubstitutionType);

            writeEndElementCR();
        }

        /// <summary>
        /// Writes a SIGNAL-I-PDU in this order: optional admin data, length, and then, only if
        /// signals are mapped, the timing specification and the mapping list.
        /// </summary>
        private void writeSignalIPdu(ISignalIPdu signalIPdu)
        {
            writeStartElementCR("SIGNAL-I-PDU");

            writeShortName(signalIPdu.ShortNameSuffix);
            writeLongName(signalIPdu.LongName);
            writeDesc(signalIPdu.Desc);

            // The admin block opens if any of five PDU-level values is set, or if access rights
            // exist. The && chain checks the mapping count and then IPduTimingSpecification for
            // null before reading AccessRights, so a PDU without a timing specification is never
            // dereferenced. Example: one mapping and a timing specification with AccessRights null
            // make the last term false.
            if ((signalIPdu.Processing != null) || 
                (signalIPdu.RouteDlc != null) ||
                (signalIPdu.IPduGroupStateIndependentTimeout != null) ||
                (signalIPdu.TxEventDlMonTimeoutFactor != null) ||
                (signalIPdu.J1939TpPg != null) ||
                ((signalIPdu.ISignalToIPduMappings.Count > 0) && (signalIPdu.IPduTimingSpecification != null) && (signalIPdu.IPduTimingSpecification.AccessRights != null)))
            {
                writeStartElementCR(ADMIN_DATA);
                // Once the block is open, the Com, J1939Tp and AccessRights writers are all
                // called, whichever condition opened it.
                writeStartElementCR(SDGS);
                //SDG_Com - Start
                writeSDG_Com(signalIPdu);
                //SDG_Com - Finish
                //SDG_J1939Tp - Start
                writeSDG_J1939Tp(signalIPdu);
                //SDG_J1939Tp - Finish
                //SDG_AccessRights - Start
                writeSDG_AccessRights(signalIPdu);
                //SDG_AccessRights - Finish
                writeEndElementCR();
                writeEndElementCR();
            }

            // The length is written for every signal I-PDU, through writeLength rather than
            // writeElementValue.
            writeLength(signalIPdu.Length);

            // The timing specification and the mapping container are written only when the PDU has
            // at least one signal mapping. A PDU without mappings gets neither, even if
            // IPduTimingSpecification is set.
            if (signalIPdu.ISignalToIPduMappings.Count > 0)
            {
                writeIPduTiming(I_PDU_TIMING_SPECIFICATION, signalIPdu.IPduTimingSpecification);

                writeStartElementCR(SIGNAL_TO_PDU_MAPPINGS);

                foreach (IISignalToIPduMapping mapping in signalIPdu.ISignalToIPduMappings)
                {

                    // Each mapping sets the filter to this PDU and the mapped signal before
                    // writing the mapping, so writeSignalRef runs with that pair in place.
                    setFilter (signalIPdu, mapping.Signal);
                    
                    writeStartElementCR("I-SIGNAL-TO-I-PDU-MAPPING");
                    writeShortName(mapping.ShortName);
                    writeLongName(mapping.LongName);
                    writeDesc(mapping.Desc);
                    writeElementValue(PACKING_BYTE_ORDER, mapping.PackingByteOrder);
                    writeSignalRef(mapping.Signal);
                    writeElementValue(START_POSITION, mapping.StartPosition);
                    // ar31 selects TransferProperty31 and any other case selects TransferProperty,
                    // so each mapping gets exactly one transfer property.
                    if (ar31)
                    {
                        writeTransferProperty(mapping.TransferProperty31);
                    }
                    else
                    {
                        writeTransferProperty(mapping.TransferProperty);
                    }
                    writeElementValue(UPDATE_INDICATION_BIT_POSITION, mapping.UpdateIndicationBitPosition);
                    writeEndElementCR();
                }
                // The one-argument reset with the PDU alone runs after the last mapping, before
                // SIGNAL_TO_PDU_MAPPINGS is closed.
                setFilter(signalIPdu);
                writeEndElementCR();
            }

            writeEndElementCR();
        }
    }
}
