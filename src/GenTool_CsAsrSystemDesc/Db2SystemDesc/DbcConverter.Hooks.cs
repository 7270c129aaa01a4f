/*
 * Provides the overridable hooks and small helpers used when DBC CAN data is turned into AUTOSAR
 * model elements. It classifies CAN frames and signals from DBC attribute values read through the
 * shared `attributes` object, and builds NM user-data PDUs and their signal mappings. It also
 * creates and looks up diagnostic PDUs, maps DBC send types onto model send types and transfer
 * properties, and converts repetition counts and CanTp STmin values. Many virtual members only
 * return a fixed default so a derived converter can replace them. NM handling throughout treats
 * bits 0–15 (the first two bytes) of an NM frame as NM control data and everything from bit 16 on
 * as user data.
 */
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.DbExtension;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class DbcConverter : Converter
    {

        /// <summary>
        /// Values carry explicit integers; in this file getNmType only ever produces Unknown, OSEK,
        /// NmAsr or NmStMgr, and derived converters may return the others.
        /// </summary>
        protected enum NmType : int
        {
            Unknown = -1,
            NmAsr = 0,
            OSEK = 1,
            NmStMgr = 2,
            RalretorClassB = 3,
            RalretorClassC = 4,
            GMLAN = 5,
            TELBEVONmHigh = 6,
        }

        #region generateCanTpNode
        /// <summary>
        /// Looks the node up first and creates it only when absent, using the name "TN_" plus the
        /// ECU short name (ECU "Gw" gives "TN_Gw"), so the same ECU on the same channel is meant to
        /// share one node.
        /// </summary>
        private ICanTpNode getCanTpNode(IPhysicalChannel arPhysicalChannel, IEcuInstance arEcuInstance)
        {
            string tpNodeName = "TN_" + arEcuInstance.ShortName;
            ICanTpNode arCanTpNode = arPhysicalChannel.GetCanTpNode(tpNodeName);
            if (arCanTpNode != null)
            {                                 
                return arCanTpNode;                 
            }

            return arPhysicalChannel.CreateCanTpNode(tpNodeName, "", null, null);

        }
        #endregion

        #region processTxModeFalse
        /// <summary>
        /// Default hook that does nothing and reports success; derived converters override it.
        /// </summary>
        protected virtual bool processTxModeFalse()
        {
            return true;
        }
        #endregion

        #region processGenSigTimeoutTime
        /// <summary>
        /// Default hook that does nothing and reports success; derived converters override it.
        /// </summary>
        protected virtual bool processGenSigTimeoutTime()
        {
            return true;
        }
        #endregion

        #region getPduLength
        /// <summary>
        /// SigPhysReq messages get a fixed length of 8 bytes whatever length the DBC gives; every
        /// other type uses the frame's own length.
        /// </summary>
        private long getPduLength(MessageType messageType, IFrameOrPDU dbFrameOrPDU)
        {
          
                if (messageType == MessageType.SigPhysReq)
                    return 8;

                return getLength(dbFrameOrPDU);
           

        }
        #endregion

        #region isSignalMessage
        /// <summary>
        /// Only CAN frames can qualify; any other frame or PDU type gives false before attributes
        /// are read.
        /// </summary>
        protected override bool isSignalMessage(IFrameOrPDU dbFrameOrPDU)
        {
            var dbCanFrame = dbFrameOrPDU as ICANFrame;

            if (dbCanFrame == null)
                return false;

            return attributes.GetValues(dbCanFrame).IsSigMessageAR3;
        }
        #endregion

        #region isBidirectionalMessage
        /// <summary>
        /// Default: no frame is treated as bidirectional unless a derived converter says so.
        /// </summary>
        protected virtual bool isBidirectionalMessage(ICANFrame dbCanFrame)
        {
            return false;
        }
        #endregion

        #region getInitValue
        /// <summary>
        /// Passes the nullable GenSigStartValue attribute through unchanged, so a missing start
        /// value stays null.
        /// </summary>
        protected override double? getInitValue(ISignal dbSignal)
        {
            return attributes.GetValues(dbSignal).GenSigStartValue;
        }
        #endregion

        #region isNmUserDataMessage
        /// <summary>
        /// Non-CAN input gives false; otherwise the DBC message type attribute must be Nm.
        /// </summary>
        protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
        {
            var dbCanFrame = dbFrameOrPDU as ICANFrame;

            if (dbCanFrame == null)
                return false;

            return attributes.GetValues(dbCanFrame).MessageType == MessageType.Nm;
        }
        #endregion

        #region isNmSignal
        /// <summary>
        /// Only the first two bytes of an NM frame hold NM signals: a signal at start bit 8 in an
        /// Nm frame gives true, one at bit 16 gives false, and any signal in a non-Nm frame gives
        /// false.
        /// </summary>
        protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            var dbCanFrame = dbFrameOrPDU as ICANFrame;

            if (dbCanFrame == null)
                return false;

            if (bitPosition >= 16)
                return false;

            return attributes.GetValues(dbCanFrame).MessageType == MessageType.Nm;
        }

        /// <summary>
        /// Overload used while building user data; it ignores the PDU and applies only the bits
        /// 0–15 rule, since the frame is already known to be an NM frame.
        /// </summary>
        private bool isNmSignal(INmPdu arNmPdu, long bitPosition)
        {
            return bitPosition < 16;
        }
        #endregion

        #region getNmOffset
        /// <summary>
        /// Constant 16-bit (two-byte) shift that moves a user-data signal from its frame position
        /// to its position in the separate user-data PDU, e.g. start bit 20 becomes bit 4.
        /// </summary>
        private long getNmOffset(INmPdu arNmPdu, long bitPosition)
        {
            return 16;
        }
        #endregion

        #region setNmUserData
        /// <summary>
        /// Only two bus setups produce user data: an OSEK bus gets a separate "_NMUD" signal PDU
        /// with the user signals shifted down by two bytes, and an AR32 system maps user signals
        /// straight onto the NM PDU at their original bits; any other case leaves the NM PDU
        /// untouched.
        /// </summary>
        protected virtual void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            if (attrCanBus.NmType == "OSEK")
            {
                // User-data length is the frame length minus the two NM bytes, e.g. an 8-byte
                // frame gives 6 bytes; frames of 2 bytes or less are clamped to 0 and nothing more
                // is built.
                arNmPdu.NmUserDataLength = getLength(dbCanFrame) - 2;
                if (arNmPdu.NmUserDataLength <= 0)
                {
                    arNmPdu.NmUserDataLength = 0;
                    return;
                }

                {
					// First pass only checks whether any mapped signal starts at bit 16 or later;
					// without one no user-data PDU is created, though the length set above stays
					// on the NM PDU.
					bool isNmUserData = false;
                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                    {
                        long bitPosition = dbMappedSignal.Startbit;
                        if (!isNmSignal(arNmPdu, bitPosition))
                        {
                            isNmUserData = true;
                        }
                    }

                    if (!isNmUserData)
                        return;
                }

                {
					// The PDU size is given in bits, 8 × user-data length (6 bytes gives 48 bits);
					// reading .Value is safe because the length was assigned a positive value
					// above.
					ISignalIPdu arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, dbCanFrame.Name + "_NMUD", clSuffix, "", 8 * arNmPdu.NmUserDataLength.Value, false);
                    if (arSignalIPdu == null)
                        return;

                    {
						// Both NmUserData entries point at the same signal PDU and differ only in
						// name and the boolean flag; the second is created only if the first
						// succeeded.
						INmUserData arNmUserDataW = arNmPdu.CreateNmUserData("DV:WakeupReason", arSignalIPdu, false);
                        if (arNmUserDataW == null)
                            return;
                        
                        {
							INmUserData arNmUserDataA = arNmPdu.CreateNmUserData("DV:AwakeReason", arSignalIPdu, true);
                            if (arNmUserDataA == null)
                                return;

                            {
                                // Second pass performs the mapping; each signal at bit 16 or later
                                // is shifted by getNmOffset before it is placed in the user-data
                                // PDU.
                                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                                {
                                    long bitPosition = dbMappedSignal.Startbit;
                                    if (!isNmSignal(arNmPdu, bitPosition))
                                    {
                                        // NM Signals are on bytes 0+1                                    ///////////////////////////////////////////////////////////
                                        // NM User data are starting after byte 1                         ///////////////////////////////////////////////////////////
                                        bitPosition -= getNmOffset(arNmPdu, bitPosition);
                                        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

                                        ISignal dbSignal = dbMappedSignal.Signal;
                                        // A signal with no DBC signal, no matching system signal
                                        // or no created ISignal is skipped on its own; the
                                        // remaining signals are still mapped.
                                        if (dbSignal == null)
                                            continue;

                                        string dbSignalName = getSignalName(dbCanFrame, dbSignal);

                                        ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(dbSignalName);
                                        if (arSystemSignal == null)
                                            continue;

                                        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, dbSignalName, frSuffix, "", arSystemSignal);
                                        if (arISignal == null)
                                            continue;

                                        // Uses the shifted bit position, so positions are relative
                                        // to the start of the "_NMUD" PDU rather than the CAN
                                        // frame.
                                        createISignalToIPduMapping(dbCanFrame, arSignalIPdu, dbSignalName, "", getByteOrder(dbMappedSignal), arISignal, bitPosition);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (arSystemManager.AR32)
            {
                // Same length rule as the OSEK branch: frame length minus two bytes, clamped to 0
                // with an early return.
                arNmPdu.NmUserDataLength = getLength(dbCanFrame) - 2;
                if (arNmPdu.NmUserDataLength <= 0)
                {
                    arNmPdu.NmUserDataLength = 0;
                    return;
                }

                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                {
                    // Same bits 0–15 boundary as isNmSignal, but here the signal keeps its frame
                    // start bit because it is mapped onto the NM PDU itself.
                    if (dbMappedSignal.Startbit >= 16)
                    {
                        ISignal dbSignal = dbMappedSignal.Signal;
                        if (dbSignal == null)
                            continue;

                        string dbSignalName = getSignalName(dbCanFrame, dbSignal);

                        ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(dbSignalName);
                        if (arSystemSignal == null)
                            continue;

                        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, dbSignalName, frSuffix, "", arSystemSignal);
                        if (arISignal == null)
                            continue;

                        // Maps onto arNmPdu with the unshifted start bit, unlike the OSEK branch,
                        // which maps onto a separate PDU.
                        createISignalToIPduMapping(dbCanFrame, arNmPdu, dbSignalName, "", getByteOrder(dbMappedSignal), arISignal, dbMappedSignal.Startbit);
                    }
                }
            }
        }
        #endregion

        #region getNmType
        /// <summary>
        /// Order matters: the "Indirect-OSEK" suffix must be tested before the general "OSEK"
        /// suffix, or such buses would be classified as OSEK. Matching is case-sensitive, a null
        /// string throws, and any value not listed gives Unknown.
        /// </summary>
        protected virtual NmType getNmType(string nmType)
        {
            if (nmType.EndsWith("Indirect-OSEK"))
                return NmType.NmStMgr;

            if (nmType.EndsWith("OSEK"))
                return NmType.OSEK;

            if (nmType == "Vector")
                return NmType.OSEK;

            if (nmType == "NmAsr")
                return NmType.NmAsr;

            if (nmType == "NmStMgr")
                return NmType.NmStMgr;

            return NmType.Unknown;
        }
        #endregion

        #region getNmPosition
        /// <summary>
        /// Finds which NM byte, 0 or 1, holds the signal whose name ends in sgSuffix: Intel start
        /// bit 0 or Motorola start bit 7 gives byte 0, and Intel 8 or Motorola 15 gives byte 1. The
        /// first match in mapping order wins; the scan stops and returns null at the first mapping
        /// without a signal, or when nothing matches.
        /// </summary>
        private long? getNmPosition(ICANFrame dbCanFrame, string sgSuffix)
        {
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    break;

                if ((dbMappedSignal.IsMotorola == false) && (dbMappedSignal.Startbit == 0
                    && (getSignalName(dbCanFrame, dbSignal).EndsWith(sgSuffix))))
                    return 0;

                if ((dbMappedSignal.IsMotorola == true) && (dbMappedSignal.Startbit == 7
                    && (getSignalName(dbCanFrame, dbSignal).EndsWith(sgSuffix))))
                    return 0;

                if ((dbMappedSignal.IsMotorola == false) && (dbMappedSignal.Startbit == 8
                   && (getSignalName(dbCanFrame, dbSignal).EndsWith(sgSuffix))))
                    return 1;

                if ((dbMappedSignal.IsMotorola == true) && (dbMappedSignal.Startbit == 15
                    && (getSignalName(dbCanFrame, dbSignal).EndsWith(sgSuffix))))
                    return 1;
            }

            return null;
        }
        #endregion

        #region getFunctionalAddressingFormat
        /// <summary>
        /// Default addressing for functional CanTp connections; derived converters may override it.
        /// </summary>
        protected virtual CanTpAddressingFormat getFunctionalAddressingFormat()
        {
            return CanTpAddressingFormat.Standard;
        }
        #endregion

        #region getPhysicalAddressingFormat
        /// <summary>
        /// Default addressing for physical CanTp connections; derived converters may override it.
        /// </summary>
        protected virtual CanTpAddressingFormat getPhysicalAddressingFormat()
        {
            return CanTpAddressingFormat.Standard;
        }
        #endregion

        #region createDcmIPdus
        /// <summary>
        /// Picks the PDU kind from the message type. A functional request is one byte shorter than
        /// the frame (8-byte frame gives 56 bits), a physical request uses the full frame (64
        /// bits), and every other type becomes a physical response of full length. The new PDU is
        /// then linked to the given N-PDU.
        /// </summary>
        protected virtual void createDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, INPdu arNPdu,
                                              ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            IDcmIPdu arDcmIPdu = (messageType == MessageType.DcmFuncReq) ? arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", 8 * (getLength(dbCanFrame) - 1), DiagnosticDirection.Request, TpCommunicationType.Functional)
              : (messageType == MessageType.DcmPhysReq) ? arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", 8 * getLength(dbCanFrame), DiagnosticDirection.Request, TpCommunicationType.Physical)
              : arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dbCanFrame.Name, clSuffix, "", 8 * getLength(dbCanFrame), DiagnosticDirection.Response, TpCommunicationType.Physical);
            if (arDcmIPdu == null)
                return;

            arDcmIPdu.TransmitPdu = arNPdu;
        }
        #endregion

        #region getDcmIPdus
        /// <summary>
        /// Returns a list with zero or one element: the Dcm PDU looked up by frame name and cluster
        /// suffix, or an empty list when none exists yet, so callers can iterate without null
        /// checks.
        /// </summary>
        protected virtual List<IDcmIPdu> getDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix,
                                                     ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();

            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, clSuffix);
            if (arDcmIPdu == null)
                return arDcmIPdus;

            arDcmIPdus.Add(arDcmIPdu);
            return arDcmIPdus;
        }
        #endregion

        #region getRxDcmIPdus
        /// <summary>
        /// Delegates to getDcmIPdus, so the receiving node has no effect on the result in this
        /// default.
        /// </summary>
        protected virtual List<IDcmIPdu> getRxDcmIPdus(MessageType messageType, ICANNode dbCanNode, ICANFrame dbCanFrame, string clSuffix,
                                                       ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            return getDcmIPdus(messageType, dbCanFrame, clSuffix, xtSystemManager, arSystemManager);
        }
        #endregion

        #region writeWarningSignalSendTypeConflict1
        /// <summary>
        /// Warning for a plain message mixing two signal send types; the follow-up line says the
        /// second type decides the event-controlled timing.
        /// </summary>
        private void writeWarningSignalSendTypeConflict1(ICANFrame dbCanFrame, string sendType1, string sendType2)
        {
            VConsole.WriteWarning("DBC message {0} contains {1} and {2} signals",
            dbCanFrame.Name, sendType1, sendType2);
            VConsole.AppndWarning("SignalIPdu.EventControlledTiming will be defined by {0} signals",
                sendType2);
        }
        #endregion

        #region writeWarningSignalSendTypeConflict2
        /// <summary>
        /// Same warning for a multiplexed message; the X2 format shows the selector as at least two
        /// hex digits, e.g. 5 becomes "05".
        /// </summary>
        private void writeWarningSignalSendTypeConflict2(ICANFrame dbCanFrame, long selectorFieldCode, string sendType1, string sendType2)
        {
            VConsole.WriteWarning("DBC multiplexed message {0}(0x{1:X2}) contains {2} and {3} signals",
            dbCanFrame.Name, selectorFieldCode, sendType1, sendType2);
            VConsole.AppndWarning("SignalIPdu.EventControlledTiming will be defined by {0} signals",
                sendType2);
        }
        #endregion

        #region writeErrorSignalSendTypeIllegal1
        /// <summary>
        /// Error for a multiplexed message whose selector value carries signals of a send type
        /// given by the caller.
        /// </summary>
        private void writeErrorSignalSendTypeIllegal1(ICANFrame dbCanFrame, long selectorFieldCode, string sendType)
        {
            VConsole.WriteError("DBC multiplexed message {0}(0x{1:X2}) contains {2} signals",
            dbCanFrame.Name, selectorFieldCode, sendType);
        }
        #endregion

        #region writeErrorSignalSendTypeIllegal2
        /// <summary>
        /// Variant of the error above with "(-)" printed in place of a selector value.
        /// </summary>
        private void writeErrorSignalSendTypeIllegal2(ICANFrame dbCanFrame, string sendType)
        {
            VConsole.WriteError("DBC multiplexed message {0}(-) contains {1} signals",
            dbCanFrame.Name, sendType);
        }
        #endregion

        #region getSigSendType
        /// <summary>
        /// Copies each listed send type one-to-one by name; any other value becomes NoSigSendType.
        /// </summary>
        private SigSendType getSigSendType(SignalSendType signalSendType)
        {
            switch (signalSendType)
            {


                #region case SignalSendType.Cyclic : return SigSendType.Cyclic;
                case SignalSendType.Cyclic:
                    return SigSendType.Cyclic;
                #endregion

                #region case SignalSendType.OnWrite : return SigSendType.OnWrite;
                case SignalSendType.OnWrite:
                    return SigSendType.OnWrite;
                #endregion

                #region case SignalSendType.OnWriteWithRepetition : return SigSendType.OnWriteWithRepetition;
                case SignalSendType.OnWriteWithRepetition:
                    return SigSendType.OnWriteWithRepetition;
                #endregion

                #region case SignalSendType.OnChange : return SigSendType.OnChange;
                case SignalSendType.OnChange:
                    return SigSendType.OnChange;
                #endregion

                #region case SignalSendType.OnChangeWithRepetition : return SigSendType.OnChangeWithRepetition;
                case SignalSendType.OnChangeWithRepetition:
                    return SigSendType.OnChangeWithRepetition;
                #endregion

                #region case SignalSendType.IfActive : return SigSendType.IfActive;
                case SignalSendType.IfActive:
                    return SigSendType.IfActive;
                #endregion

                #region case SignalSendType.IfActiveWithRepetition : return SigSendType.IfActiveWithRepetition;
                case SignalSendType.IfActiveWithRepetition:
                    return SigSendType.IfActiveWithRepetition;
                #endregion

                #region default: return SigSendType.NoSigSendType;
                default:
                    return SigSendType.NoSigSendType;
                    #endregion
            }
        }
        #endregion

        #region getMsgSendType
        /// <summary>
        /// Only Cyclic and IfActive carry over; every other PDU send type becomes NoMsgSendType.
        /// </summary>
        private MsgSendType getMsgSendType(PduSendType pduSendType)
        {
            switch (pduSendType)
            {
                #region case pduSendType.Cyclic : return MsgSendType.Cyclic;
                case PduSendType.Cyclic:
                    return MsgSendType.Cyclic;
                #endregion

                #region case pduSendType.IfActive : return MsgSendType.IfActive;
                case PduSendType.IfActive:
                    return MsgSendType.IfActive;
                #endregion

                #region default: return MsgSendType.NoMsgSendType;
                default:
                    return MsgSendType.NoMsgSendType;
                    #endregion
            }
        }
        #endregion

        #region getTransferProperty
        /// <summary>
        /// The with-repetition variants of OnWrite and OnChange map to the plain Triggered
        /// properties, and those without repetition map to the WithoutRepetition ones. Both
        /// OnChangeAndIfActive variants map to TriggeredOnChangeWithoutRepetition, and Cyclic,
        /// IfActive and anything else fall back to Pending.
        /// </summary>
        private TransferProperty getTransferProperty(SigSendType sigSendType)
        {
            switch (sigSendType)
            {
                #region case SigSendType.OnWrite : return TransferProperty.TriggeredWithoutRepetition;
                case SigSendType.OnWrite:
                    return TransferProperty.TriggeredWithoutRepetition;
                #endregion

                #region case SigSendType.OnWriteWithRepetition : return TransferProperty.Triggered;
                case SigSendType.OnWriteWithRepetition:
                    return TransferProperty.Triggered;
                #endregion

                #region case SigSendType.OnChange : return TransferProperty.TriggeredOnChangeWithoutRepetition;
                case SigSendType.OnChange:
                    return TransferProperty.TriggeredOnChangeWithoutRepetition;
                #endregion

                #region case SigSendType.OnChangeWithRepetition : return TransferProperty.TriggeredOnChange;
                case SigSendType.OnChangeWithRepetition:
                    return TransferProperty.TriggeredOnChange;
                #endregion

                #region case SigSendType.OnChangeAndIfActive : return TransferProperty.TriggeredOnChangeWithoutRepetition;
                case SigSendType.OnChangeAndIfActive:
                    return TransferProperty.TriggeredOnChangeWithoutRepetition;
                #endregion

                #region case SigSendType.OnChangeAndIfActiveWithRepetition : return TransferProperty.TriggeredOnChangeWithoutRepetition;
                case SigSendType.OnChangeAndIfActiveWithRepetition:
                    return TransferProperty.TriggeredOnChangeWithoutRepetition;
                #endregion

                #region default: return TransferProperty.Pending;
                default:
                    return TransferProperty.Pending;
                    #endregion
            }
        }
        #endregion

        #region getNumberOfRepetitions
        /// <summary>
        /// Subtracts one from a positive count and passes zero, negative values and null through
        /// unchanged: 3 gives 2, 1 gives 0, 0 gives 0, -1 gives -1.
        /// </summary>
        protected virtual long? getNumberOfRepetitions(long? genMsgNrOfRepetition)
        {
            return (genMsgNrOfRepetition != null)
                    ? ((genMsgNrOfRepetition <= 0)
                            ? genMsgNrOfRepetition
                            : (genMsgNrOfRepetition - 1))
                    : null;
        }
        #endregion

        #region getTpSTmin
        /// <summary>
        /// Converts a CanTp STmin byte (ISO 15765-2) to seconds. 0xF1–0xF9 mean 100–900 µs, so 0xF3
        /// gives 3 / 10000 = 0.0003 s. Every other value is read as milliseconds, so 20 gives 0.02
        /// s.
        /// </summary>
        private double getTpSTmin(long canTpSTmin)
        {
            return (canTpSTmin >= 0xF1 && canTpSTmin <= 0xF9)
                ? (canTpSTmin - 0xF0) / 10000.0
                : (canTpSTmin / 1000.0);
        }
        #endregion

        #region getPaddingActivation
        /// <summary>
        /// Default enables padding; the nullable return lets a derived converter return null.
        /// </summary>
        protected virtual bool? getPaddingActivation()
        {
            return true;
        }
        #endregion
    }
}
