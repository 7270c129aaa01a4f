/*
 * Turns parts of a system description model into XML elements through the writer's start and end
 * helpers. It covers ECU instances with their controllers, connectors and port instances, machines
 * with Ethernet connectors and service discovery settings, gateways, I-PDU groups, and CAN and LIN
 * frames. Each method opens one outer element, writes short name, long name and description,
 * writes the nested children, and closes every element it opened. writeEndElementCR takes no
 * element name, so the nesting the writer tracks is the state these methods share, and each method
 * must leave it balanced. Some children are gated by the ar42, ar00042 and ar00043 flags, and
 * frame writing brackets each PDU mapping with setFilter calls.
 */
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Writes one ECU-INSTANCE in this order: identity, optional ADMIN-DATA, I-PDU group
        /// references, COM time base values, the COMM-CONTROLLERS and CONNECTORS blocks, then
        /// diagnostic and wake-up values. Children appear in the XML in the order of these calls,
        /// so reordering calls reorders the output. Each guarded block opens and closes its wrapper
        /// inside the same if, so skipping a block leaves the nesting intact.
        /// </summary>
        private void writeEcu(IEcuInstance ecuInstance)
        {
            writeStartElementCR("ECU-INSTANCE");

            // Short name, long name and description are written first for the ECU and for each
            // named child below, before any element-specific content.
            writeShortName(ecuInstance.ShortName);
            writeLongName(ecuInstance.LongName);
            writeDesc(ecuInstance.Desc);

            // The Ovtp ADMIN-DATA block is written when either Ovtp value is set. When both are
            // null, the block is absent rather than empty.
            if (ecuInstance.OvtpEcuAddress != null || ecuInstance.OvtpOperationMode != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeStartElementCR(SDG);
                // The SDG carries its group id as an attribute, so the attribute must be written
                // right after the SDG start and before any child SD element.
                writeAttributeValue("GID", GID__DV_OvtpConfiguration);
                // The ECU address is passed even when only the operation mode opened this block,
                // so writeSD can get null here. The operation mode is guarded because ToString is
                // called on it.
                writeSD(GID__DV_OvtpEcuAddress, ecuInstance.OvtpEcuAddress);
                if (ecuInstance.OvtpOperationMode != null)
                    writeSD(GID__DV_OvtpOperationMode, ecuInstance.OvtpOperationMode.ToString());
                // These three ends close SDG, SDGS and ADMIN-DATA, innermost first.
                writeEndElementCR();
                writeEndElementCR();
                writeEndElementCR();
            }

            // The reference lists are wrapped only when they have entries. An ECU without
            // associated groups therefore gets no empty reference wrapper.
            if (ecuInstance.AssociatedComIPduGroups.Count > 0)
            {
                writeStartElementCR(ASSOCIATED_COM_I_PDU_GROUP_REFS);
                foreach (IISignalIPduGroup associatedComIPduGroup in ecuInstance.AssociatedComIPduGroups)
                {
                    writeAssociatedComIPduGroupRef(associatedComIPduGroup);
                }
                writeEndElementCR();
            }

            if (ecuInstance.AssociatedPdurIPduGroups.Count > 0)
            {
                writeStartElementCR(ASSOCIATED_PDUR_I_PDU_GROUP_REFS);
                foreach (IPdurIPduGroup associatedPdurIPduGroup in ecuInstance.AssociatedPdurIPduGroups)
                {
                    writeAssociatedPdurIPduGroupRef(associatedPdurIPduGroup);
                }
                writeEndElementCR();
            }

            // These three values are passed straight through with no guard. How a null is rendered
            // is left to writeElementValue.
            writeElementValue(COM_CONFIGURATION_RX_TIME_BASE, ecuInstance.ComConfigurationRxTimeBase);
            writeElementValue(COM_CONFIGURATION_TX_TIME_BASE, ecuInstance.ComConfigurationTxTimeBase);
            writeElementValue(COM_ENABLE_MDT_FOR_CYCLIC_TRANSMISSION, ecuInstance.ComEnableMdtForCyclicTransmission);

            // COMM-CONTROLLERS is opened unconditionally, so an ECU with no controllers still gets
            // an empty wrapper. The CAN, FlexRay, LIN master and LIN slave loops write into it in
            // that fixed order, and it is closed after the LIN slaves.
            writeStartElementCR(COMM_CONTROLLERS);

            foreach (ICanCommunicationController canCommunicationController in ecuInstance.CanCommunicationControllers)
            {
                writeStartElementCR("CAN-COMMUNICATION-CONTROLLER");
                writeShortName(canCommunicationController.ShortName);
                writeLongName(canCommunicationController.LongName);
                writeDesc(canCommunicationController.Desc);
                // The variants wrapper is written for every controller, so an empty variant list
                // yields an empty variants element. Each list entry gets its own conditional
                // element inside the wrapper.
                writeStartElementCR(CAN_COMMUNICATION_CONTROLLER_VARIANTS);
                foreach (ICanCommunicationControllerConditional canCommunicationControllerConditional in canCommunicationController.CanCommunicationControllerVariants)
                {
                    writeStartElementCR(CAN_COMMUNICATION_CONTROLLER_CONDITIONAL);

                    // CAN-CONTROLLER-ATTRIBUTES opens only if at least one of the nine timing
                    // values is set. This condition is the union of the two inner conditions, so
                    // an opened wrapper always gets at least one child block. Example: with only
                    // MinSamplePoint set, the wrapper holds just the requirements block. With all
                    // nine values null, the conditional element is empty.
                    if (canCommunicationControllerConditional.TimeSeg1 != null || canCommunicationControllerConditional.TimeSeg2 != null ||
                        canCommunicationControllerConditional.SyncJumpWidth != null || canCommunicationControllerConditional.MaxNumberOfTimeQuantaPerBit != null ||
                        canCommunicationControllerConditional.MaxSamplePoint != null || canCommunicationControllerConditional.MaxSyncJumpWidth != null ||
                        canCommunicationControllerConditional.MinNumberOfTimeQuantaPerBit != null || canCommunicationControllerConditional.MinSamplePoint != null ||
                        canCommunicationControllerConditional.MinSyncJumpWidth != null)
                    {
                        writeStartElementCR(CAN_CONTROLLER_ATTRIBUTES);

                        // Explicit bit-timing values are grouped here. Once any one of the three
                        // is set, all three are passed to writeElementValue, so the other two may
                        // be null.
                        if (canCommunicationControllerConditional.TimeSeg1 != null || canCommunicationControllerConditional.TimeSeg2 != null || canCommunicationControllerConditional.SyncJumpWidth != null)
                        {
                            writeStartElementCR(CAN_CONTROLLER_CONFIGURATION);
                            writeElementValue(SYNC_JUMP_WIDTH, canCommunicationControllerConditional.SyncJumpWidth);
                            writeElementValue(TIME_SEG_1, canCommunicationControllerConditional.TimeSeg1);
                            writeElementValue(TIME_SEG_2, canCommunicationControllerConditional.TimeSeg2);
                            writeEndElementCR();
                        }

                        // The min/max requirement values go here. As above, one non-null value
                        // opens the block and all six are handed to writeElementValue.
                        if (canCommunicationControllerConditional.MaxNumberOfTimeQuantaPerBit != null || canCommunicationControllerConditional.MaxSamplePoint != null ||
                            canCommunicationControllerConditional.MaxSyncJumpWidth != null || canCommunicationControllerConditional.MinNumberOfTimeQuantaPerBit != null ||
                            canCommunicationControllerConditional.MinSamplePoint != null || canCommunicationControllerConditional.MinSyncJumpWidth != null)
                        {
                            writeStartElementCR(CAN_CONTROLLER_CONFIGURATION_REQUIREMENTS);
                            writeElementValue(MAX_NUMBER_OF_TIME_QUANTA_PER_BIT, canCommunicationControllerConditional.MaxNumberOfTimeQuantaPerBit);
                            writeElementValue(MAX_SAMPLE_POINT, canCommunicationControllerConditional.MaxSamplePoint);
                            writeElementValue(MAX_SYNC_JUMP_WIDTH, canCommunicationControllerConditional.MaxSyncJumpWidth);
                            writeElementValue(MIN_NUMBER_OF_TIME_QUANTA_PER_BIT, canCommunicationControllerConditional.MinNumberOfTimeQuantaPerBit);
                            writeElementValue(MIN_SAMPLE_POINT, canCommunicationControllerConditional.MinSamplePoint);
                            writeElementValue(MIN_SYNC_JUMP_WIDTH, canCommunicationControllerConditional.MinSyncJumpWidth);
                            writeEndElementCR();
                        }

                        writeEndElementCR();
                    }

                    writeEndElementCR();
                }
                // These two ends close the variants wrapper and then the CAN controller element.
                writeEndElementCR();
                writeEndElementCR();
            }

            foreach (IFlexrayCommunicationController flexrayCommunicationController in ecuInstance.FlexrayCommunicationControllers)
            {
                // FlexRay controllers have no guard at conditional level. Every conditional passes
                // all 31 parameters below to writeElementValue in this fixed sequence, and any
                // null handling is up to that helper.
                writeStartElementCR("FLEXRAY-COMMUNICATION-CONTROLLER");
                writeShortName(flexrayCommunicationController.ShortName);
                writeLongName(flexrayCommunicationController.LongName);
                writeDesc(flexrayCommunicationController.Desc);
                writeStartElementCR(FLEXRAY_COMMUNICATION_CONTROLLER_VARIANTS);
                foreach (IFlexrayCommunicationControllerConditional flexrayCommunicationControllerConditional in flexrayCommunicationController.FlexrayCommunicationControllerVariants)
                {
                    writeStartElementCR(FLEXRAY_COMMUNICATION_CONTROLLER_CONDITIONAL);
                    writeElementValue(ACCEPTED_STARTUP_RANGE, flexrayCommunicationControllerConditional.AcceptedStartupRange);
                    writeElementValue(ALLOW_HALT_DUE_TO_CLOCK, flexrayCommunicationControllerConditional.AllowHaltDueToClock);
                    writeElementValue(ALLOW_PASSIVE_TO_ACTIVE, flexrayCommunicationControllerConditional.AllowPassiveToActive);
                    writeElementValue(CLUSTER_DRIFT_DAMPING, flexrayCommunicationControllerConditional.ClusterDriftDamping);
                    writeElementValue(DECODING_CORRECTION, flexrayCommunicationControllerConditional.DecodingCorrection);
                    writeElementValue(DELAY_COMPENSATION_A, flexrayCommunicationControllerConditional.DelayCompensationA);
                    writeElementValue(DELAY_COMPENSATION_B, flexrayCommunicationControllerConditional.DelayCompensationB);
                    writeElementValue(EXTERN_OFFSET_CORRECTION, flexrayCommunicationControllerConditional.ExternOffsetCorrection);
                    writeElementValue(EXTERN_RATE_CORRECTION, flexrayCommunicationControllerConditional.ExternRateCorrection);
                    writeElementValue(EXTERNAL_SYNC, flexrayCommunicationControllerConditional.ExternalSync);
                    writeElementValue(FALL_BACK_INTERNAL, flexrayCommunicationControllerConditional.FallBackInternal);
                    writeElementValue(KEY_SLOT_ID, flexrayCommunicationControllerConditional.KeySlotID);
                    writeElementValue(KEY_SLOT_ONLY_ENABLED, flexrayCommunicationControllerConditional.KeySlotOnlyEnabled);
                    writeElementValue(KEY_SLOT_USED_FOR_START_UP, flexrayCommunicationControllerConditional.KeySlotUsedForStartUp);
                    writeElementValue(KEY_SLOT_USED_FOR_SYNC, flexrayCommunicationControllerConditional.KeySlotUsedForSync);
                    writeElementValue(LATEST_TX, flexrayCommunicationControllerConditional.LatestTx);
                    writeElementValue(LISTEN_TIMEOUT, flexrayCommunicationControllerConditional.ListenTimeout);
                    writeElementValue(MACRO_INITIAL_OFFSET_A, flexrayCommunicationControllerConditional.MacroInitialOffsetA);
                    writeElementValue(MACRO_INITIAL_OFFSET_B, flexrayCommunicationControllerConditional.MacroInitialOffsetB);
                    writeElementValue(MAXIMUM_DYNAMIC_PAYLOAD_LENGTH, flexrayCommunicationControllerConditional.MaximumDynamicPayloadLength);
                    writeElementValue(MICRO_INITIAL_OFFSET_A, flexrayCommunicationControllerConditional.MicroInitialOffsetA);
                    writeElementValue(MICRO_INITIAL_OFFSET_B, flexrayCommunicationControllerConditional.MicroInitialOffsetB);
                    writeElementValue(MICRO_PER_CYCLE, flexrayCommunicationControllerConditional.MicroPerCycle);
                    writeElementValue(MICROTICK_DURATION, flexrayCommunicationControllerConditional.MicrotickDuration);
                    writeElementValue(NM_VECTOR_EARLY_UPDATE, flexrayCommunicationControllerConditional.NmVectorEarlyUpdate);
                    writeElementValue(OFFSET_CORRECTION_OUT, flexrayCommunicationControllerConditional.OffsetCorrectionOut);
                    writeElementValue(RATE_CORRECTION_OUT, flexrayCommunicationControllerConditional.RateCorrectionOut);
                    writeElementValue(SAMPLES_PER_MICROTICK, flexrayCommunicationControllerConditional.SamplesPerMicrotick);
                    writeElementValue(SECOND_KEY_SLOT_ID, flexrayCommunicationControllerConditional.SecondKeySlotID);
                    writeElementValue(TWO_KEY_SLOT_MODE, flexrayCommunicationControllerConditional.TwoKeySlotMode);
                    writeElementValue(WAKE_UP_PATTERN, flexrayCommunicationControllerConditional.WakeUpPattern);
                    writeEndElementCR();
                }
                writeEndElementCR();
                writeEndElementCR();
            }

            foreach (ILinMaster linMaster in ecuInstance.LinMasters)
            {
                // Each LIN master conditional writes its protocol version as text through
                // writeElementString. The two time base values go through writeElementValue.
                writeStartElementCR("LIN-MASTER");
                writeShortName(linMaster.ShortName);
                writeLongName(linMaster.LongName);
                writeDesc(linMaster.Desc);
                writeStartElementCR(LIN_MASTER_VARIANTS);
                foreach (ILinMasterConditional linMasterConditional in linMaster.LinMasterVariants)
                {
                    writeStartElementCR(LIN_MASTER_CONDITIONAL);
                    writeElementString(PROTOCOL_VERSION, linMasterConditional.ProtocolVersion);
                    writeElementValue(TIME_BASE, linMasterConditional.TimeBase);
                    writeElementValue(TIME_BASE_JITTER, linMasterConditional.TimeBaseJitter);
                    writeEndElementCR();
                }
                writeEndElementCR();
                writeEndElementCR();
            }

            foreach (ILinSlave linSlave in ecuInstance.LinSlaves)
            {
                writeStartElementCR("LIN-SLAVE");
                writeShortName(linSlave.ShortName);
                writeLongName(linSlave.LongName);
                writeDesc(linSlave.Desc);
                writeStartElementCR(LIN_SLAVE_VARIANTS);
                foreach (ILinSlaveConditional linSlaveConditional in linSlave.LinSlaveVariants)
                {
                    // Slave conditionals follow the same pattern as masters, with node addressing
                    // and identification values around an optional error response block.
                    writeStartElementCR(LIN_SLAVE_CONDITIONAL);
                    writeElementString(PROTOCOL_VERSION, linSlaveConditional.ProtocolVersion);
                    writeElementValue(CONFIGURED_NAD, linSlaveConditional.ConfiguredNAD);
                    writeElementValue(FUNCTION_ID, linSlaveConditional.FunctionID);
                    // The error response block appears only when LinErrorResponse is set.
                    // ResponseErrorPosition is written inside that block, so it does not appear at
                    // all when there is no error response, whatever its own value.
                    if (linSlaveConditional.LinErrorResponse != null)
                    {
                        writeStartElementCR(LIN_ERROR_RESPONSE);
                        writeFrameTriggeringRef(linSlaveConditional.LinErrorResponse);
                        writeElementValue(RESPONSE_ERROR_POSITION, linSlaveConditional.ResponseErrorPosition);
                        writeEndElementCR();
                    }
                    writeElementValue(SUPPLIER_ID, linSlaveConditional.SupplierID);
                    writeElementValue(VARIANT_ID, linSlaveConditional.VariantID);
                    writeEndElementCR();
                }
                writeEndElementCR();
                writeEndElementCR();
            }

            // This closes COMM-CONTROLLERS. The CONNECTORS wrapper that follows is also opened
            // unconditionally, so an ECU without connectors gets an empty wrapper.
            writeEndElementCR();

            writeStartElementCR(CONNECTORS);

            // Each CAN connector writes identity, optional network management ADMIN-DATA, the
            // controller reference, port instances, and then its PNC wake-up values, in that
            // order.
            foreach (ICanCommunicationConnector canCommunicationConnector in ecuInstance.CanCommunicationConnectors)
            {
                writeStartElementCR("CAN-COMMUNICATION-CONNECTOR");
                writeShortName(canCommunicationConnector.ShortName);
                writeLongName(canCommunicationConnector.LongName);
                writeDesc(canCommunicationConnector.Desc);
                // ADMIN-DATA is written when either network management value is set.
                // writeSDG_CanNm writes the SDG, so only ADMIN-DATA and SDGS are opened and closed
                // here.
                if (canCommunicationConnector.NmNodeType != null || canCommunicationConnector.NmEcuType != null)
                {
                    writeStartElementCR(ADMIN_DATA);
                    writeStartElementCR(SDGS);
                    writeSDG_CanNm(canCommunicationConnector);
                    writeEndElementCR();
                    writeEndElementCR();
                }
                writeCommControllerRef(canCommunicationConnector.CommController);

                // ECU-COMM-PORT-INSTANCES

                if (canCommunicationConnector.FramePorts.Count > 0 || canCommunicationConnector.IPduPorts.Count > 0 || canCommunicationConnector.ISignalPorts.Count > 0)
                {
                    // The port instance wrapper is written only when at least one of the three
                    // port lists has entries. Inside it, frame ports come first, then I-PDU ports,
                    // then I-signal ports.
                    writeStartElementCR(ECU_COMM_PORT_INSTANCES);

                    foreach (IFramePort framePort in canCommunicationConnector.FramePorts)
                    {
                        // Frame ports carry only identity and communication direction.
                        writeStartElementCR("FRAME-PORT");
                        writeShortName(framePort.ShortName);
                        writeLongName(framePort.LongName);
                        writeDesc(framePort.Desc);
                        writeCommunicationDirection(framePort.Direction);
                        writeEndElementCR();
                    }

                    foreach (IIPduPort iPduPort in canCommunicationConnector.IPduPorts)
                    {
                        writeStartElementCR("I-PDU-PORT");
                        writeShortName(iPduPort.ShortName);
                        writeLongName(iPduPort.LongName);
                        writeDesc(iPduPort.Desc);
                        writeCommunicationDirection(iPduPort.Direction);
                        // Signal processing and RX security verification are written only when one
                        // of the three version flags is set. Both checks test the same flags, so
                        // for other versions the port holds just identity and direction.
                        if (ar42 || ar00042 || ar00043)
                            writeIPduSignalProcessing(iPduPort.IPduSignalProcessing);
                        if (ar42 || ar00042 || ar00043)
                            writeElementValue(RX_SECURITY_VERIFICATION, iPduPort.RxSecurityVerification);
                        writeEndElementCR();
                    }

                    foreach (IISignalPort iSignalPort in canCommunicationConnector.ISignalPorts)
                    {
                        writeStartElementCR("I-SIGNAL-PORT");
                        writeShortName(iSignalPort.ShortName);
                        writeLongName(iSignalPort.LongName);
                        writeDesc(iSignalPort.Desc);
                        // CAN I-signal ports get ADMIN-DATA from writeSDG_Com when any of the four
                        // timeout or init values is set. That block comes before the direction
                        // element.
                        if (iSignalPort.FirstTimeout != null || iSignalPort.TimeoutAction != null || iSignalPort.TimeoutSubstitutionValue != null || iSignalPort.InitValue != null)
                        {
                            writeStartElementCR(ADMIN_DATA);
                            writeStartElementCR(SDGS);
                            writeSDG_Com(iSignalPort);
                            writeEndElementCR();
                            writeEndElementCR();
                        }
                        writeCommunicationDirection(iSignalPort.Direction);
                        // The timeout value is passed for every I-signal port, with no guard.
                        writeElementValue(TIMEOUT, iSignalPort.Timeout);
                        writeEndElementCR();
                    }

                    writeEndElementCR(); // ECU-COMM-PORT-INSTANCES
                }

                // The PNC gateway type goes through its own helper. The five wake-up values that
                // follow are handed to writeElementValue without guards.
                writePncGatewayType(canCommunicationConnector.PncGatewayType);
                writeElementValue(PNC_WAKEUP_CAN_ID, canCommunicationConnector.PncWakeupCanID);
                writeElementValue(PNC_WAKEUP_CAN_ID_EXTENDED, canCommunicationConnector.PncWakeupCanIDExtended);
                writeElementValue(PNC_WAKEUP_CAN_ID_MASK, canCommunicationConnector.PncWakeupCanIDMask);
                writeElementValue(PNC_WAKEUP_DATA_MASK, canCommunicationConnector.PncWakeupDataMask);
                writeElementValue(PNC_WAKEUP_DLC, canCommunicationConnector.PncWakeupDlc);
                writeEndElementCR();
            }

            // FlexRay connectors use the same port-instance layout as CAN, with no connector-level
            // ADMIN-DATA. In this method, their I-PDU ports write only the version-gated signal
            // processing, and their I-signal ports write only direction and timeout.
            foreach (IFlexrayCommunicationConnector flexrayCommunicationConnector in ecuInstance.FlexrayCommunicationConnectors)
            {
                writeStartElementCR("FLEXRAY-COMMUNICATION-CONNECTOR");
                writeShortName(flexrayCommunicationConnector.ShortName);
                writeLongName(flexrayCommunicationConnector.LongName);
                writeDesc(flexrayCommunicationConnector.Desc);
                writeCommControllerRef(flexrayCommunicationConnector.CommController);

                // ECU-COMM-PORT-INSTANCES

                if (flexrayCommunicationConnector.FramePorts.Count > 0 || flexrayCommunicationConnector.IPduPorts.Count > 0 || flexrayCommunicationConnector.ISignalPorts.Count > 0)
                {
                    writeStartElementCR(ECU_COMM_PORT_INSTANCES);

                    foreach (IFramePort framePort in flexrayCommunicationConnector.FramePorts)
                    {
                        writeStartElementCR("FRAME-PORT");
                        writeShortName(framePort.ShortName);
                        writeLongName(framePort.LongName);
                        writeDesc(framePort.Desc);
                        writeCommunicationDirection(framePort.Direction);
                        writeEndElementCR();
                    }

                    foreach (IIPduPort iPduPort in flexrayCommunicationConnector.IPduPorts)
                    {
                        writeStartElementCR("I-PDU-PORT");
                        writeShortName(iPduPort.ShortName);
                        writeLongName(iPduPort.LongName);
                        writeDesc(iPduPort.Desc);
                        writeCommunicationDirection(iPduPort.Direction);
                        if (ar42 || ar00042 || ar00043)
                            writeIPduSignalProcessing(iPduPort.IPduSignalProcessing);
                        writeEndElementCR();
                    }

                    foreach (IISignalPort iSignalPort in flexrayCommunicationConnector.ISignalPorts)
                    {
                        writeStartElementCR("I-SIGNAL-PORT");
                        writeShortName(iSignalPort.ShortName);
                        writeLongName(iSignalPort.LongName);
                        writeDesc(iSignalPort.Desc);
                        writeCommunicationDirection(iSignalPort.Direction);
                        writeElementValue(TIMEOUT, iSignalPort.Timeout);
                        writeEndElementCR();
                    }

                    writeEndElementCR(); // ECU-COMM-PORT-INSTANCES
                }

                writePncGatewayType(flexrayCommunicationConnector.PncGatewayType);
                // PNC-FILTER-DATA-MASK is gated by the same three version flags. WAKE-UP-CHANNEL
                // is passed for every FlexRay connector.
                if (ar42 || ar00042 || ar00043)
                    writeElementValue(PNC_FILTER_DATA_MASK, flexrayCommunicationConnector.PncFilterDataMask);
                writeElementValue(WAKE_UP_CHANNEL, flexrayCommunicationConnector.WakeUpChannel);
                writeEndElementCR();
            }

            // LIN connectors repeat the FlexRay port layout and end with INITIAL-NAD after the PNC
            // gateway type.
            foreach (ILinCommunicationConnector linCommunicationConnector in ecuInstance.LinCommunicationConnectors)
            {
                writeStartElementCR("LIN-COMMUNICATION-CONNECTOR");
                writeShortName(linCommunicationConnector.ShortName);
                writeLongName(linCommunicationConnector.LongName);
                writeDesc(linCommunicationConnector.Desc);
                writeCommControllerRef(linCommunicationConnector.CommController);

                // ECU-COMM-PORT-INSTANCES

                if (linCommunicationConnector.FramePorts.Count > 0 || linCommunicationConnector.IPduPorts.Count > 0 || linCommunicationConnector.ISignalPorts.Count > 0)
                {
                    writeStartElementCR(ECU_COMM_PORT_INSTANCES);

                    foreach (IFramePort framePort in linCommunicationConnector.FramePorts)
                    {
                        writeStartElementCR("FRAME-PORT");
                        writeShortName(framePort.ShortName);
                        writeLongName(framePort.LongName);
                        writeDesc(framePort.Desc);
                        writeCommunicationDirection(framePort.Direction);
                        writeEndElementCR();
                    }

                    foreach (IIPduPort iPduPort in linCommunicationConnector.IPduPorts)
                    {
                        writeStartElementCR("I-PDU-PORT");
                        writeShortName(iPduPort.ShortName);
                        writeLongName(iPduPort.LongName);
                        writeDesc(iPduPort.Desc);
                        writeCommunicationDirection(iPduPort.Direction);
                        if (ar42 || ar00042 || ar00043)
                            writeIPduSignalProcessing(iPduPort.IPduSignalProcessing);
                        writeEndElementCR();
                    }

                    foreach (IISignalPort iSignalPort in linCommunicationConnector.ISignalPorts)
                    {
                        writeStartElementCR("I-SIGNAL-PORT");
                        writeShortName(iSignalPort.ShortName);
                        writeLongName(iSignalPort.LongName);
                        writeDesc(iSignalPort.Desc);
                        writeCommunicationDirection(iSignalPort.Direction);
                        writeElementValue(TIMEOUT, iSignalPort.Timeout);
                        writeEndElementCR();
                    }

                    writeEndElementCR(); // ECU-COMM-PORT-INSTANCES
                }

                writePncGatewayType(linCommunicationConnector.PncGatewayType);
                writeElementValue(INITIAL_NAD, linCommunicationConnector.InitialNAD);
                writeEndElementCR();
            }

            // This closes CONNECTORS. The three values after it are direct children of
            // ECU-INSTANCE, and the final end closes ECU-INSTANCE itself.
            writeEndElementCR();

            writeElementValue(DIAGNOSTIC_ADDRESS, ecuInstance.DiagnosticAddress);
            writeElementValue(SLEEP_MODE_SUPPORTED, ecuInstance.SleepModeSupported);
            writeElementValue(WAKE_UP_OVER_BUS_SUPPORTED, ecuInstance.WakeUpOverBusSupported);

            writeEndElementCR();
        }

        /// <summary>
        /// Writes a MACHINE with its Ethernet connectors and, when present, its SOME/IP service
        /// discovery configs. COMMUNICATION-CONNECTORS is always written, even when empty.
        /// SERVICE-DISCOVER-CONFIGS appears only when it has at least one entry.
        /// </summary>
        private void writeMachine(IMachine machine)
        {
            writeStartElementCR(MACHINE);

            writeShortName(machine.ShortName);
            writeLongName(machine.LongName);
            writeDesc(machine.Desc);

            writeStartElementCR(COMMUNICATION_CONNECTORS);

            foreach (IEthernetCommunicationConnector ethernetCommunicationConnector in machine.EthernetCommunicationConnectors)
            {
                writeStartElementCR("ETHERNET-COMMUNICATION-CONNECTOR");
                writeShortName(ethernetCommunicationConnector.ShortName);
                writeLongName(ethernetCommunicationConnector.LongName);
                writeDesc(ethernetCommunicationConnector.Desc);

                // NETWORK-ENDPOINT-REFS

                if (ethernetCommunicationConnector.NetworkEndpoints.Count > 0)
                {
                    writeStartElementCR(NETWORK_ENDPOINT_REFS);

                    foreach (INetworkEndpoint networkEndpoint in ethernetCommunicationConnector.NetworkEndpoints)
                    {
                        // Each endpoint becomes one reference inside the wrapper. An empty
                        // endpoint list produces no wrapper, but the unicast reference below is
                        // still written for every connector, after the list.
                        writeNetworkEndpointRef(networkEndpoint);
                    }

                    writeEndElementCR();
                }

                // UNICAST-NETWORK-ENDPOINT-REF

                writeUnicastNetworkEndpointRef(ethernetCommunicationConnector.UnicastNetworkEndpoint);

                writeEndElementCR();
            }

            writeEndElementCR();

            if (machine.SomeipServiceDiscoverys.Count > 0)
            {
                writeStartElementCR(SERVICE_DISCOVER_CONFIGS);
                foreach (ISomeipServiceDiscovery someipServiceDiscovery in machine.SomeipServiceDiscoverys)
                {
                    // Each discovery config writes its multicast address reference first and then
                    // the port value.
                    writeStartElementCR(SOMEIP_SERVICE_DISCOVERY);
                    writeMulticastSdIpAddressRef(someipServiceDiscovery.MulticastSdIpAddress);
                    writeElementValue(SOMEIP_SERVICE_DISCOVERY_PORT, someipServiceDiscovery.SomeipServiceDiscoveryPort);
                    writeEndElementCR();
                }
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        /// <summary>
        /// Writes a GATEWAY with its ECU reference and its I-PDU and signal mappings. Each mapping
        /// wrapper is emitted only when its list is non-empty, and each mapping gets its own
        /// element inside.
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
                    writeStartElementCR(I_PDU_MAPPING);
                    writeSourceIPduRef(iPduMapping.SourceIPdu);
                    // TARGET-I-PDU opens when either the default value or the target PDU is set.
                    // Both helpers are then called, so one of them can get null. The default value
                    // always comes before the target reference.
                    if (iPduMapping.TargetDefaultValue != null || iPduMapping.TargetIPdu != null)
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
                    // Each signal mapping writes its source reference and then its target
                    // reference, with no guard.
                    writeStartElementCR(I_SIGNAL_MAPPING);
                    writeSourceSignalRef(signalMapping.SourceSignal);
                    writeTargetSignalRef(signalMapping.TargetSignal);
                    writeEndElementCR();
                }
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        /// <summary>
        /// Writes an I-SIGNAL-I-PDU-GROUP with identity and direction, then two reference lists.
        /// Each list entry is wrapped in its own conditional element, and a list is omitted
        /// entirely when it is empty.
        /// </summary>
        private void writeISignalIPduGroup(IISignalIPduGroup iSignalIPduGroup)
        {
            writeStartElementCR("I-SIGNAL-I-PDU-GROUP");
            writeShortName(iSignalIPduGroup.ShortName);
            writeLongName(iSignalIPduGroup.LongName);
            writeDesc(iSignalIPduGroup.Desc);
            writeCommunicationDirection(iSignalIPduGroup.Direction);

            if (iSignalIPduGroup.ISignalIPduRefConditionals.Count > 0)
            {
                // The I-signal PDUs list comes before the NM PDUs list.
                writeStartElementCR(I_SIGNAL_I_PDUS);
                foreach (IISignalIPduRefConditional iSignalIPdu in iSignalIPduGroup.ISignalIPduRefConditionals)
                {
                    writeStartElementCR(I_SIGNAL_I_PDU_REF_CONDITIONAL);
                    writeISignalIPduRef(iSignalIPdu.ISignalIPdu);
                    writeEndElementCR();
                }
                writeEndElementCR();
            }

            if (iSignalIPduGroup.NmPduRefConditionals.Count > 0)
            {
                writeStartElementCR(NM_PDUS);
                foreach (INmPduRefConditional nmPdu in iSignalIPduGroup.NmPduRefConditionals)
                {
                    writeStartElementCR(NM_PDU_REF_CONDITIONAL);
                    writeNmPduRef(nmPdu.NmPdu);
                    writeEndElementCR();
                }
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        /// <summary>
        /// Writes a PDUR-I-PDU-GROUP. Unlike the I-signal group, I-PDUS is opened unconditionally,
        /// so a group with no triggerings yields an empty I-PDUS element. Each entry writes one PDU
        /// triggering reference inside its own conditional wrapper.
        /// </summary>
        private void writePdurIPduGroup(IPdurIPduGroup pdurIPduGroup)
        {
            writeStartElementCR("PDUR-I-PDU-GROUP");
            writeShortName(pdurIPduGroup.ShortName);
            writeLongName(pdurIPduGroup.LongName);
            writeDesc(pdurIPduGroup.Desc);

            writeStartElementCR(I_PDUS);
            foreach (IPduTriggeringRefConditional pduTriggeringRefConditional in pdurIPduGroup.PduTriggeringRefConditionals)
            {
                writeStartElementCR(PDU_TRIGGERING_REF_CONDITIONAL);
                writePduTriggeringRef(pduTriggeringRefConditional.PduTriggering);
                writeEndElementCR();
            }
            writeEndElementCR();

            writeEndElementCR();
        }

        /// <summary>
        /// Writes a CAN-FRAME, using ShortNameSuffix rather than ShortName as its short name,
        /// followed by its length and, when there are any, its PDU-to-frame mappings.
        /// </summary>
        private void writeCanFrame(ICanFrame canFrame)
        {
            writeStartElementCR("CAN-FRAME");
            writeShortName(canFrame.ShortNameSuffix);
            writeLongName(canFrame.LongName);
            writeDesc(canFrame.Desc);
            writeElementValue(FRAME_LENGTH, canFrame.Length);

            if (canFrame.PduToFrameMappings.Count > 0)
            {
                writeStartElementCR(PDU_TO_FRAME_MAPPINGS);
                foreach (IPduToFrameMapping pduToFrameMapping in canFrame.PduToFrameMappings)
                {
                    // setFilter is called with the frame and the mapping's PDU before that
                    // mapping's elements are written. It is called with the frame alone after the
                    // last mapping. Writes for a mapping must stay between these calls, and when
                    // the mapping list is empty, neither call is made.
                    setFilter(canFrame, pduToFrameMapping.Pdu);
                    writeStartElementCR(PDU_TO_FRAME_MAPPING);
                    writeShortName(pduToFrameMapping.ShortName);
                    writeLongName(pduToFrameMapping.LongName);
                    writeDesc(pduToFrameMapping.Desc);
                    writeElementValue(PACKING_BYTE_ORDER, pduToFrameMapping.PackingByteOrder);
                    writePduRef(pduToFrameMapping.Pdu);
                    // The start position and the update indication bit position are written after
                    // the PDU reference in each mapping.
                    writeElementValue(START_POSITION, pduToFrameMapping.StartPosition);
                    writeElementValue(UPDATE_INDICATION_BIT_POSITION, pduToFrameMapping.UpdateIndicationBitPosition);
                    writeEndElementCR();
                }
                // The one-argument call runs after the loop but before the mappings wrapper is
                // closed.
                setFilter(canFrame);
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        /// <summary>
        /// Writes a LIN-UNCONDITIONAL-FRAME with the same layout and setFilter sequence as
        /// writeCanFrame. The two methods are separate copies, so a layout change in one is not
        /// reflected in the other.
        /// </summary>
        private void writeLinUnconditionalFrame(ILinUnconditionalFrame linUnconditionalFrame)
        {
            writeStartElementCR("LIN-UNCONDITIONAL-FRAME");
            writeShortName(linUnconditionalFrame.ShortNameSuffix);
            writeLongName(linUnconditionalFrame.LongName);
            writeDesc(linUnconditionalFrame.Desc);
            writeElementValue(FRAME_LENGTH, linUnconditionalFrame.Length);

            if (linUnconditionalFrame.PduToFrameMappings.Count > 0)
            {
                writeStartElementCR(PDU_TO_FRAME_MAPPINGS);
                foreach (IPduToFrameMapping pduToFrameMapping in linUnconditionalFrame.PduToFrameMappings)
                {
                    // The PDU is set before the mapping element opens and the frame alone is set
                    // after the loop, as in writeCanFrame.
                    setFilter(linUnconditionalFrame, pduToFrameMapping.Pdu);
                    writeStartElementCR(PDU_TO_FRAME_MAPPING);
                    writeShortName(pduToFrameMapping.ShortName);
                    writeLongName(pduToFrameMapping.LongName);
                    writeDesc(pduToFrameMapping.Desc);
                    writeElementValue(PACKING_BYTE_ORDER, pduToFrameMapping.PackingByteOrder);
                    writePduRef(pduToFrameMapping.Pdu);
                    writeElementValue(START_POSITION, pduToFrameMapping.StartPosition);
                    writeElementValue(UPDATE_INDICATION_BIT_POSITION, pduToFrameMapping.UpdateIndicationBitPosition);
                    writeEndElementCR();
                }
                setFilter(linUnconditionalFrame);
                writeEndElementCR();
            }

            writeEndElementCR();
        }
    }
}
