/*
 * Converts a CAN database into an AUTOSAR 4.0 system model for one platform family, switching
 * between two variants through the is19PF flag taken from the attributes at construction. Most
 * overrides either defer to the base DbcConverter for 19PF and write fixed values or do nothing
 * for CCS, or the reverse. Transmission-condition flags that setAttributes copies from frame
 * attributes onto an I-PDU are read back by createISignalIPduRefConditionals to place that PDU in
 * extra groups. For CCS, OSEK network management is recognised by CAN identifiers 0x440 to 0x47F,
 * and cluster, ECU and node NM parameters get constant values.
 */
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using IIPduTiming = GenTool_CsAsrSystemDesc.Model40.IIPduTiming;
using ByteOrder = GenTool_CsAsrSystemDesc.Model40.ByteOrder;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model40.ISystemSignal;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
    internal class DbcConverter4CALRERA : DbcConverter {
        /// <summary>
        /// Set once from attributes.Is19PF and never changed afterwards; it selects the branch that
        /// many of the overrides below take.
        /// </summary>
        private readonly bool is19PF;

        #region constructor

        /// <summary>
        /// The Oem value passed to the base is fixed, so the CALRERA attributes alone decide the
        /// variant.
        /// </summary>
        public DbcConverter4CALRERA(DbcAttributes4CALRERA attributes)
            : base(Oem.Calrera, attributes) {
            is19PF = attributes.Is19PF;
        }

        #endregion

        #region protected methods overridden

        /// <summary>
        /// Yields "19PF" when the flag is set and "CCS" otherwise.
        /// </summary>
        protected override string Platform {
            get {
                return is19PF ? "19PF" : "CCS";
            }
        }

        /// <summary>
        /// For 19PF both Rx and Tx behaviour follow canFD alone and messageType is ignored; CCS
        /// uses the base rules.
        /// </summary>
        protected override void setRxTxBehavior(ICanFrameTriggering arCanFrameTriggering, MessageType messageType,
            bool canFD) {
            if (is19PF) {
                arCanFrameTriggering.CanFrameRxBehavior = canFD ? CanFrameRxBehavior.CanFD : CanFrameRxBehavior.Can20;
                arCanFrameTriggering.CanFrameTxBehavior = canFD ? CanFrameTxBehavior.CanFD : CanFrameTxBehavior.Can20;
            }
            else {
                base.setRxTxBehavior(arCanFrameTriggering, messageType, canFD);
            }
        }

        /// <summary>
        /// Copies the eight power-mode transmission flags onto the PDU;
        /// createISignalIPduRefConditionals later reads these same properties, so a flag left false
        /// here means no group for that condition.
        /// </summary>
        protected override void setAttributes(DbcAttrCanFrame attrCanFrame, IISignalIPdu arISignalIPdu) {
            arISignalIPdu.TxConditionPlusBOn = attrCanFrame.GenMsgTxConditionPlusBOn;
            arISignalIPdu.TxConditionPlusBAOn = attrCanFrame.GenMsgTxConditionPlusBAOn;
            arISignalIPdu.TxConditionAccOn = attrCanFrame.GenMsgTxConditionAccOn;
            arISignalIPdu.TxConditionIg1On = attrCanFrame.GenMsgTxConditionIg1On;
            arISignalIPdu.TxConditionIg2On = attrCanFrame.GenMsgTxConditionIg2On;
            arISignalIPdu.TxConditionIgROn = attrCanFrame.GenMsgTxConditionIgROn;
            arISignalIPdu.TxConditionIgPOn = attrCanFrame.GenMsgTxConditionIgPOn;
            arISignalIPdu.TxConditionSpecialOn = attrCanFrame.GenMsgTxConditionSpecialOn;
        }

        /// <summary>
        /// The base handling runs first, then each true flag adds the PDU to one more group named
        /// with that condition's suffix; a PDU with AccOn and Ig1On set therefore gets two extra
        /// group references besides the base ones.
        /// </summary>
        public override void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, string clName,
            CommunicationDirection direction, IISignalIPdu arISignalIPdu, SystemManager arSystemManager) {
            base.createISignalIPduRefConditionals(arEcuInstance, clName, direction, arISignalIPdu, arSystemManager);
            if (arISignalIPdu.TxConditionPlusBOn)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_PlusBOn", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionPlusBAOn)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_PlusBAOn", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionAccOn)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_AccOn", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionIg1On)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_Ig1On", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionIg2On)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_Ig2On", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionIgROn)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_IgROn", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionIgPOn)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_IgPOn", arISignalIPdu,
                    arSystemManager);
            if (arISignalIPdu.TxConditionSpecialOn)
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_SpecialOn", arISignalIPdu,
                    arSystemManager);
        }

        /// <summary>
        /// Builds the group short name as ECU name + "_o" + cluster name + "_Rx" or "_Tx" + suffix;
        /// for ECU "E1", cluster "C1", direction Out and "_AccOn" this gives "E1_oC1_Tx_AccOn".
        /// Every direction other than In maps to "_Tx".
        /// </summary>
        private void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, string clName,
            CommunicationDirection direction, string txCondition, IISignalIPdu arISignalIPdu,
            SystemManager arSystemManager) {
            var isignalIPduGroupShortname =
                arEcuInstance.ShortName + "_o" + clName + (direction == CommunicationDirection.In ? "_Rx" : "_Tx") +
                txCondition;
            var arIScIPduGroup = getISignalIPduGroup(arEcuInstance, isignalIPduGroupShortname, direction, arSystemManager);
            // When no group is found or created, the reference is skipped without error.
            if (arIScIPduGroup == null)
                return;
            arIScIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
        }

        /// <summary>
        /// NM PDUs are grouped only for 19PF, into a group ending in "_Rx_NM" or "_Tx_NM"; for CCS
        /// nothing is created.
        /// </summary>
        public override void createNmPduRefConditionals(IEcuInstance arEcuInstance, string clName,
            CommunicationDirection direction, INmPdu arNmPdu, SystemManager arSystemManager) {
            if (!is19PF)
                return;
            var isignalIPduGroupShortname = arEcuInstance.ShortName + "_o" + clName +
                                            (direction == CommunicationDirection.In ? "_Rx_NM" : "_Tx_NM");
            var arIScIPduGroup = getISignalIPduGroup(arEcuInstance, isignalIPduGroupShortname, direction, arSystemManager);
            if (arIScIPduGroup == null)
                return;
            arIScIPduGroup.CreateNmPduRefConditional(arNmPdu);
        }

        /// <summary>
        /// For 19PF, when period, repetitions and repetition period are all absent, the two
        /// repetition values become 0 so they are written explicitly; timePeriod stays null. Any
        /// other combination passes through unchanged.
        /// </summary>
        protected override void postProcessTxMode(long? timePeriod, ref long? numberOfRepetitions, ref long? repetitionPeriod) {
            if(is19PF && timePeriod == null && numberOfRepetitions == null && repetitionPeriod == null) {
                numberOfRepetitions = 0;
                repetitionPeriod = 0;
            }
        }

        /// <summary>
        /// Both variants take the signal timeout from GenSigTimeoutTime.
        /// </summary>
        protected override bool adoptGenSigTimeoutTime() {
            return true;
        }

        /// <summary>
        /// Diagnostic attributes are set only for 19PF; for CCS this does nothing.
        /// </summary>
        public override void SetDcmAttributes(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager) {
            if (is19PF)
                base.SetDcmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);
        }

        /// <summary>
        /// Transport-protocol configuration is created only for 19PF.
        /// </summary>
        public override void CreateTpConfig(IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager) {
            if (is19PF)
                base.CreateTpConfig(arCanCluster, xtSystemManager, arSystemManager);
        }

        /// <summary>
        /// In both variants a signal counts as a status signal when its start bit lies between 8
        /// and 15 inclusive; start bit 7 or 16 does not qualify.
        /// </summary>
        protected override bool isStatusSignal(IMappedSignal dbMappedSignal) {
            return dbMappedSignal.Startbit >= 8 && dbMappedSignal.Startbit <= 15;
        }

        /// <summary>
        /// NM user-data frames exist only for 19PF; CCS always returns false.
        /// </summary>
        protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU) {
            return is19PF && base.isNmUserDataMessage(dbFrameOrPDU);
        }

        /// <summary>
        /// As above, CCS never treats a signal as an NM signal.
        /// </summary>
        protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition) {
            return is19PF && base.isNmSignal(dbFrameOrPDU, bitPosition);
        }

        /// <summary>
        /// For 19PF, after the base setup, a one-byte opaque signal named "null" is mapped into the
        /// NM PDU; for CCS the PDU is only marked OSEK with unused bits set to 0.
        /// </summary>
        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager) {
            if (is19PF) {
                base.setNmUserData(attrCanBus, dbCanFrame, clSuffix, frSuffix, arNmPdu, arSystemManager);

                const string baseType = "uint8";
                ISwBaseType swBaseType = arSystemManager.GetSwBaseType(baseType);
                // The uint8 base type is created on first use and reused on later calls; if
                // creation fails the method returns before any signal is added.
                if (swBaseType == null) {
                    swBaseType = arSystemManager.CreateSwBaseType(PACKAGE_DATATYPE, baseType, "", 8, null, BaseTypeEncoding.None);
                    if (swBaseType == null)
                        return;
                    swBaseType.Category = "FIXED_LENGTH";
                }

                // The same short name serves both the system signal and the I-signal.
                const string systemSignalAndISignalShortName = "null";
                ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(systemSignalAndISignalShortName);
                // The shared system signal is likewise created once and reused; a failed creation
                // stops the method.
                if (arSystemSignal == null) {
                    arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, systemSignalAndISignalShortName, "", false, null, null, null);
                    if (arSystemSignal == null)
                        return;
                }

                // A new I-signal is created on each call, with frSuffix passed so each NM frame
                // gets its own I-signal that refers to the shared system signal.
                IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, systemSignalAndISignalShortName, frSuffix, "", DataTypePolicy.Legacy, null, null, 0, swBaseType, null, null, null, arSystemSignal);
                if (arISignal == null)
                    return;

                // The mapping starts at bit 40 for OSEK NM PDUs and at bit 16 otherwise.
                var startPosition = arNmPdu.Osek ? 40 : 16;
                var arISignalToIPduMapping = arNmPdu.CreateISignalToIPduMapping(systemSignalAndISignalShortName, "", arISignal, ByteOrder.Opaque, startPosition, null);
                if (arISignalToIPduMapping == null)
                    return;
                
                // The 0.4 transmit timeout is set only when the mapping was created and the PDU is
                // OSEK.
                if (arNmPdu.Osek)
                    arNmPdu.NmTxTimeout = 0.4;
            }
            else {
                arNmPdu.Osek = true;
                arNmPdu.UnusedBitPattern = 0;
            }
        }

        /// <summary>
        /// 19PF always uses OSEK, whatever text the database holds; CCS lets the base interpret the
        /// string.
        /// </summary>
        protected override NmType getNmType(string nmType) {
            return is19PF ? NmType.OSEK : base.getNmType(nmType);
        }

        /// <summary>
        /// CCS never yields a CanNm cluster; 19PF needs the base check to agree as well.
        /// </summary>
        protected override bool isCanNmCluster(ICANBus dbCanBus, bool osek, bool j1939) {
            return is19PF && base.isCanNmCluster(dbCanBus, osek, j1939);
        }

        /// <summary>
        /// Same rule at node level: CCS never yields a CanNm node.
        /// </summary>
        protected override bool isCanNmNode(ICANNode dbCanNode, bool osek, bool j1939) {
            return is19PF && base.isCanNmNode(dbCanNode, osek, j1939);
        }

        /// <summary>
        /// For CCS the bus is an OSEK NM cluster when any frame with identifier in 0x440..0x47F has
        /// at least one transmitting node; an empty frame list returns false.
        /// </summary>
        protected override bool isOsekNmCluster(ICANBus dbCanBus, bool osek) {
            if (is19PF)
                return base.isOsekNmCluster(dbCanBus, osek);

            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames) {
                // Clearing bit 31 makes, for example, ID 0x80000450 compare as 0x450, which falls
                // inside the range.
                long id = dbCanFrame.ID & 0x7FFFFFFF;
                if (id >= 0x440 && id <= 0x47F && dbCanFrame.TxCANNodes.Count > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For CCS a node is an OSEK NM node when any frame it receives or sends has an identifier
        /// in 0x440..0x47F; received frames are checked first and no transmitter count is needed.
        /// </summary>
        protected override bool isOsekNmNode(ICANNode dbCanNode, bool osek) {
            if (is19PF)
                return base.isOsekNmNode(dbCanNode, osek);

            foreach (ICANFrame dbCanFrame in dbCanNode.RxCANFrames) {
                long id = dbCanFrame.ID & 0x7FFFFFFF;
                if (id >= 0x440 && id <= 0x47F)
                    return true;
            }
            foreach (ICANFrame dbCanFrame in dbCanNode.TxCANFrames) {
                long id = dbCanFrame.ID & 0x7FFFFFFF;
                if (id >= 0x440 && id <= 0x47F)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// CCS turns off bus-load reduction and immediate restart on the coupling; 19PF keeps the
        /// base values.
        /// </summary>
        protected override void setNmData(ICanNmClusterCoupling arCanNmClusterCoupling) {
            if (is19PF)
                base.setNmData(arCanNmClusterCoupling);
            else {
                arCanNmClusterCoupling.NmBusloadReductionEnabled = false;
                arCanNmClusterCoupling.NmImmediateRestartEnabled = false;
            }
        }

        /// <summary>
        /// 19PF sets only the user-data length: 3 for OSEK clusters, 6 for the rest.
        /// </summary>
        protected override void setNmData(ICanNmCluster arCanNmCluster) {
            if (is19PF) {
                if (arCanNmCluster.Osek)
                    arCanNmCluster.NmUserDataLength = 3;
                else
                    arCanNmCluster.NmUserDataLength = 6;
            }
            else {
                arCanNmCluster.NmChannelSleepMaster = false;
                arCanNmCluster.NmSynchronizingNetwork = false;
                arCanNmCluster.NmBusloadReductionActive = false;
                arCanNmCluster.NmChannelActive = true;
                arCanNmCluster.NmMessageTimeoutTime = 0.26;
                arCanNmCluster.NmMsgCycleTime = 0.1;
                arCanNmCluster.NmNetworkTimeout = 0.0;
                arCanNmCluster.NmRemoteSleepIndicationTime = 0.0;
                arCanNmCluster.NmRepeatMessageTime = 0.0;
                arCanNmCluster.NmUserDataLength = 0;
                arCanNmCluster.NmWaitBusSleepTime = 1.5;
            }
        }

        /// <summary>
        /// The maximum NM frame length is ignored and the one-argument overload decides.
        /// </summary>
        protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength) {
            setNmData(arCanNmCluster);
        }

        /// <summary>
        /// For CCS the ECU's bus-specific NM part is cast to ICanNmEcu, so it must be that type;
        /// the feature switches are turned off.
        /// </summary>
        protected override void setNmData(INmEcu arNmEcu, NmType nmType) {
            if (is19PF)
                base.setNmData(arNmEcu, nmType);
            else {
                ((ICanNmEcu)arNmEcu.BusSpecificNmEcu).NmRepeatMsgIndicationEnabled = false;
                arNmEcu.NmBusSynchronizationEnabled = false;
                arNmEcu.NmNodeDetectionEnabled = false;
                // Set to null rather than false, so this setting is left without a value.
                arNmEcu.NmPduRxIndicationEnabled = null;
                arNmEcu.NmRepeatMsgIndEnabled = false;
                arNmEcu.NmUserDataEnabled = false;
            }
        }

        /// <summary>
        /// For CCS the node's CAN ID range is set to 0x440..0x47F, the same range used above to
        /// detect OSEK NM clusters and nodes.
        /// </summary>
        protected override void setNmData(ICanNmNode arCanNmNode) {
            if(is19PF)
                base.setNmData(arCanNmNode);
            else {
                arCanNmNode.NmMsgCycleOffset = 0.0;
                arCanNmNode.NmMsgReducedTime = 0.0;
                arCanNmNode.LowerCanID = 0x440;
                arCanNmNode.UpperCanID = 0x47F;
            }
        }

        /// <summary>
        /// Neither variant treats any signal as an update bit.
        /// </summary>
        protected override bool isUpdateSignal(ISignal dbSignal) {
            return false;
        }

        /// <summary>
        /// For 19PF the three CanTp settings below and the main-function cycle time return null,
        /// while CCS takes the base values.
        /// </summary>
        protected override CanTpChannelMode? getChannelMode() {
            if(is19PF)
                return null;
            return base.getChannelMode();
        }
        protected override CanTpAddressingFormat? getFunctionalAddressingFormat() {
            if(is19PF)
                return null;
            return base.getFunctionalAddressingFormat();
        }
        protected override CanTpAddressingFormat? getPhysicalAddressingFormat() {
            if(is19PF)
                return null;
            return base.getPhysicalAddressingFormat();
        }

        protected override double? getCycleTimeMainFunction() {
            if(is19PF)
                return null;
            return base.getCycleTimeMainFunction();
        }

        /// <summary>
        /// When a PDU has no transmission-mode conditions, the value and both tolerances of the
        /// false-timing cyclic period and offset are cleared; this expects
        /// TransmissionModeFalseTiming and its CyclicTiming to exist.
        /// </summary>
        protected override void checkIPduTiming(IIPduTiming arIPduTiming) {
            if (arIPduTiming.TransmissionModeConditions.Count == 0) {
                arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.Value = null;
                arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.AbsoluteTolerance = null;
                arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.RelativeTolerance = null;
                arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.Value = null;
                arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.AbsoluteTolerance = null;
                arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.RelativeTolerance = null;
            }
        }

        /// <summary>
        /// Repetition does not change the result: write-based send types give Triggered, all
        /// on-change kinds including "if active" give TriggeredOnChange, and every other send type
        /// gives Pending.
        /// </summary>
        public override TransferProperty getTransferProperty(SigSendType sigSendType) {
            if (sigSendType == SigSendType.OnWrite)
                return TransferProperty.Triggered;
            if (sigSendType == SigSendType.OnWriteWithRepetition)
                return TransferProperty.Triggered;
            if (sigSendType == SigSendType.OnChange)
                return TransferProperty.TriggeredOnChange;
            if (sigSendType == SigSendType.OnChangeWithRepetition)
                return TransferProperty.TriggeredOnChange;
            if (sigSendType == SigSendType.OnChangeAndIfActive)
                return TransferProperty.TriggeredOnChange;
            if (sigSendType == SigSendType.OnChangeAndIfActiveWithRepetition)
                return TransferProperty.TriggeredOnChange;
            return TransferProperty.Pending;
        }

        #endregion
    }
}
