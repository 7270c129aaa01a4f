/*
 * Adjusts the generic DBC conversion for one OEM value. After the base sets NM and diagnostic
 * attributes, it gives each ECU connector an NM address taken from an NM frame the node transmits,
 * and it builds diagnostic connection names from frame-name patterns. Safety handling depends on
 * signal-name suffixes: a PDU is a safety PDU when it has both a _CRC or _CHK signal and a _BZ
 * signal, and its timing is rewritten so only those signals send on write. Frames whose first-bit
 * signal ends in _SNI get a two-byte NM header, and their other signals become NM user data.
 */
using System;
using System.Linq;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;
using IIPduTiming = GenTool_CsAsrSystemDesc.DbExtension.IIPduTiming;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcConverter4TELBEVO : DbcConverter
    {
        public DbcConverter4TELBEVO(DbcAttributes4TELBEVO attributes)
            : base(Oem.Telbevo, attributes)
        {
        }

        public override void SetCanNmAttributes(ICANBus dbCanBus, ICanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            base.SetCanNmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);

            // Without a cluster NM base address no offset can be computed, so the connectors stay
            // unchanged.
            if (arCanCluster.NmBaseAddress.HasValue == false)
                return;

            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                string nodeName = getNodeName(dbCanNode, xtSystemManager);
                IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, nodeName);
                if (arEcuInstance == null)
                    continue;

                string communicationConnectorName = "CN_" + arCanCluster.ShortName;
                ICommunicationConnector arCommunicationConnector;
                // AR32 models use the CAN-specific connector lookup and other models use the
                // generic one. Both search for "CN_" plus the cluster short name.
                if (arSystemManager.AR32 == true)
                    arCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(communicationConnectorName);
                else
                    arCommunicationConnector = arEcuInstance.GetCommunicationConnector(communicationConnectorName);
                if (arCommunicationConnector == null)
                    continue;
                
                foreach (ICANFrame dbFrame in dbCanNode.TxCANFrames)
                {
                    MessageType messageType = attributes.GetValues(dbFrame, null).MessageType;
                    if (messageType != MessageType.Nm)
                        continue;
                    // A nonzero address that is already set is kept, so the first NM frame wins. A
                    // zero address counts as unset and can be overwritten by a later NM frame.
                    if (arCommunicationConnector.NmAddress.HasValue == true && arCommunicationConnector.NmAddress.Value != 0)
                        continue;

                    uint id = dbFrame.ID & (uint)0x7FFFFFFF;
                    // The address is the masked frame ID minus the cluster base; for example, ID
                    // 0x512 with base 0x500 gives 0x12.
                    arCommunicationConnector.NmAddress = id - arCanCluster.NmBaseAddress.Value;
                }
            }
        }

        public override void SetDcmAttributes(ICANBus dbCanBus, ICanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            base.SetDcmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);

            string channelName = "__" + arCanCluster.ShortName;

            foreach (ICANFrame dbFrame in dbCanBus.CANFrames)
            {
                MessageType messageType = attributes.GetValues(dbFrame, null).MessageType;
                if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmPhysRsp)
                {
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbFrame.Name, channelName);
                    if (arDcmIPdu != null && arDcmIPdu.CommunicationType == TpCommunicationType.Physical)
                    {
                        if (arDcmIPdu.Direction == DiagnosticDirection.Request)
                        {
                            // The request marker is removed using the first pattern that matches,
                            // in this order: suffix _Req, infix _Req_, prefix Request_. For
                            // example, Diag_Req_ECU becomes Diag_ECU and Request_ECU becomes ECU.
                            // A name that matches none of them leaves ConnectionName unchanged.
                            if (dbFrame.Name.EndsWith("_Req") == true)
                                arDcmIPdu.ConnectionName = dbFrame.Name.Substring(0, dbFrame.Name.Length - 4);
                            else if (dbFrame.Name.Contains("_Req_") == true)
                                arDcmIPdu.ConnectionName = dbFrame.Name.Replace("_Req_", "_");
                            else if (dbFrame.Name.StartsWith("Request_") == true)
                                arDcmIPdu.ConnectionName = dbFrame.Name.Substring(8);
                        }
                        else
                        {
                            // Responses use the same three patterns with _Resp, _Resp_ and
                            // Response_; for example, ECU_Resp becomes ECU.
                            if (dbFrame.Name.EndsWith("_Resp") == true)
                                arDcmIPdu.ConnectionName = dbFrame.Name.Substring(0, dbFrame.Name.Length - 5);
                            else if (dbFrame.Name.Contains("_Resp_") == true)
                                arDcmIPdu.ConnectionName = dbFrame.Name.Replace("_Resp_", "_");
                            else if (dbFrame.Name.StartsWith("Response_") == true)
                                arDcmIPdu.ConnectionName = dbFrame.Name.Substring(9);
                        }
                    }
                }
            }
        }

        protected override void CreateCanTpConnectionChannels(ICanCluster arCanCluster, SystemManager arSystemManager)
        {
            // Returning without calling the base means no CAN TP connection channels are created
            // for this converter.
            return;
        }

        protected override bool processGenSigTimeoutTime()
        {
            return false;
        }

        protected override double? getInvalidValue(ISignal dbSignal)
        {
            return null;
        }

        /// <summary>
        /// Scans the non-multiplexor signals whose unique multiplexor value equals
        /// selectorFieldCode; a null value matches only a null value. Update signals and NM header
        /// signals are skipped. The PDU counts as a safety PDU only when it has both a _CRC or _CHK
        /// signal and a _BZ signal.
        /// </summary>
        protected override bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
        {
            bool hasCrc = false;
            bool hasLockStepProtocol = false;

            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor == true)
                    continue;

                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    continue;
                if (isUpdateSignal(dbSignal) == true || isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit) == true)
                    continue;

                long? muxValue = getUniqueMultiplexorValue(dbMappedSignal);
                if (muxValue != selectorFieldCode)
                    continue;

                string signalName = getSignalName(dbFrameOrPDU, dbSignal);
                if (signalName.EndsWith("_CRC") == true || signalName.EndsWith("_CHK") == true)
                    hasCrc = true;
                if (signalName.EndsWith("_BZ") == true)
                    hasLockStepProtocol = true;
            }

            // The warning fires only when both markers were found and the frame also has
            // multiplexed signals, which is a case where true is still returned. The selector is
            // printed as at least two hex digits, for example 0x0A.
            if (hasCrc == true)
            {
                if (hasLockStepProtocol == true && dbFrameOrPDU.MultiplexedSignals.Count > 0)
                {
                    if (selectorFieldCode.HasValue == true)
                        VConsole.WriteWarning("Multiplexed message {0}(0x{1:X2}) will not be CRC checked", getFrameName(dbFrameOrPDU), selectorFieldCode.Value);
                    else
                        VConsole.WriteWarning("Multiplexed message {0}(-) will not be CRC checked", getFrameName(dbFrameOrPDU));
                }
            }

            return hasCrc && hasLockStepProtocol;
        }

        protected override bool isSafetySignal(IFrameOrPDU dbFrameOrPDU, ISignal dbSignal)
        {
            string signalName = getSignalName(dbFrameOrPDU, dbSignal);
            // Any of the three safety suffixes marks a safety signal. updateSafetyPduTiming uses
            // this to choose OnWrite.
            return signalName.EndsWith("_CRC") == true || signalName.EndsWith("_CHK") == true || signalName.EndsWith("_BZ") == true;
        }

        /// <summary>
        /// Returns the first non-multiplexor _CRC or _CHK signal name with its four-character
        /// suffix removed, so Brake_CRC gives Brake. If there is no such signal, it returns the
        /// frame name.
        /// </summary>
        protected override string getPduGapSignalName(IFrameOrPDU dbFrameOrPDU)
        {
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor == true)
                    continue;

                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    continue;

                string signalName = getSignalName(dbFrameOrPDU, dbSignal);
                if (signalName.EndsWith("_CRC") == true || signalName.EndsWith("_CHK") == true)
                    return signalName.Substring(0, signalName.Length - 4);
            }

            return getFrameName(dbFrameOrPDU);
        }

        /// <summary>
        /// Reuses the timing whose signal IPdu is named ipName, but searches for it only when
        /// pduTimingsDefined is true; otherwise it creates a new timing. It then clears the PDU
        /// send type, sets a zero minimum delay and gives each relevant signal its own send type.
        /// </summary>
        protected override void updateSafetyPduTiming(IFrameOrPDU dbFrameOrPDU, bool pduTimingsDefined, string ipName, ISystemManager xtSystemManager)
        {
            IIPduTiming xtIPduTiming = null;
            if (pduTimingsDefined == true)
            {
                foreach (IIPduTiming xtIPduTiming_ in xtSystemManager.IPduTimings)
                {
                    if (xtIPduTiming_.SignalIPdu == null)
                        continue;

                    if (xtIPduTiming_.SignalIPdu.ShortName != ipName)
                        continue;

                    xtIPduTiming = xtIPduTiming_;
                    break;
                }
            }

            if (xtIPduTiming == null)
            {
                xtIPduTiming = xtSystemManager.CreateIPduTiming();
                // If the timing cannot be created, the PDU is left without timing and no signal
                // timings are written.
                if (xtIPduTiming == null)
                    return;
                xtIPduTiming.SignalIPdu = xtSystemManager.GetSignalIPdu(ipName);
            }

            xtIPduTiming.PduSendType = PduSendType.None;
            xtIPduTiming.MinimumDelay = 0;

            // Evaluated once before the loop, so the search runs only when timings already existed
            // on entry.
            bool signalTimingsDefined = (xtIPduTiming.SignalTimings.Count > 0);
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor == true)
                    continue;

                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    continue;
                if (isUpdateSignal(dbSignal) == true || isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit) == true)
                    continue;

                string signalName = getSignalName(dbFrameOrPDU, dbSignal);

                ISignalTiming xtSignalTiming = null;
                if (signalTimingsDefined == true)
                {
                    foreach (ISignalTiming xtSignalTiming_ in xtIPduTiming.SignalTimings)
                    {
                        if (xtSignalTiming_.SystemSignal == null)
                            continue;

                        if (xtSignalTiming_.SystemSignal.ShortName != signalName)
                            continue;

                        xtSignalTiming = xtSignalTiming_;
                        break;
                    }
                }

                if (xtSignalTiming == null)
                {
                    xtSignalTiming = xtIPduTiming.CreateSignalTiming();
                    if (xtSignalTiming == null)
                        continue;
                    xtSignalTiming.SystemSignal = xtSystemManager.GetSystemSignal(signalName);
                }

                // Safety signals send on write and all other mapped signals get no send type.
                if (isSafetySignal(dbFrameOrPDU, dbSignal) == true)
                    xtSignalTiming.SignalSendType = SignalSendType.OnWrite;
                else
                    xtSignalTiming.SignalSendType = SignalSendType.None;
            }
        }

        protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            // Only CAN frames of NM type that carry the _SNI signal have NM header signals, and
            // only in the first 16 bits.
            if ((dbFrameOrPDU is ICANFrame) == false)
                return false;
            if (bitPosition >= 16 || containsSniSignal((ICANFrame)dbFrameOrPDU) == false)
                return false;
            MessageType msgType = attributes.GetValues((ICANFrame)dbFrameOrPDU, null).MessageType;
            return (msgType == MessageType.Nm);
        }

        /// <summary>
        /// Decides from the NM PDU as already configured: a bit below 16 is a header bit only when
        /// NmNidPosition is 0, which setNmUserData sets for _SNI frames.
        /// </summary>
        private bool isNmSignal(INmPdu arNmPdu, long bitPosition)
        {
            if (bitPosition < 16)
            {
                if (arNmPdu.NmNidPosition.HasValue == true)
                    return (arNmPdu.NmNidPosition.Value == 0);
            }

            return false;
        }

        private long getNmOffset(INmPdu arNmPdu, long bitPosition)
        {
            // The header offset is 16 bits when the NID is at position 0, so a signal at frame bit
            // 24 lands at bit 8 of the user-data PDU. Otherwise the offset is 0.
            return ((arNmPdu.NmNidPosition.HasValue == true && arNmPdu.NmNidPosition.Value == 0) ? 16 : 0);
        }

        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            if (containsSniSignal(dbCanFrame) == false)
            {
                // Without _SNI both positions are set to 0xFF and the whole frame length counts as
                // user data.
                arNmPdu.NmCbvPosition = 0xFF;
                arNmPdu.NmNidPosition = 0xFF;
                arNmPdu.NmUserDataLength = getLength(dbCanFrame);
            }
            else
            {
                // With _SNI, the CBV at 8 and the NID at 0 reserve two header bytes, so an 8-byte
                // frame leaves 6 user-data bytes. If nothing remains, the length is clamped to 0
                // and no signals are mapped.
                arNmPdu.NmCbvPosition = 8;
                arNmPdu.NmNidPosition = 0;
                arNmPdu.NmUserDataLength = getLength(dbCanFrame) - 2;
                if (arNmPdu.NmUserDataLength <= 0)
                {
                    arNmPdu.NmUserDataLength = 0;
                    return;
                }
            }

            // For AR31, user data goes into a separate signal IPdu named after the frame plus
            // _NMUD, sized at 8 bits per user-data byte and linked from the NM PDU. Signal
            // positions are shifted down by the header offset.
            if (arSystemManager.AR31 == true)
            {
                string asrIPduName = dbCanFrame.Name + "_NMUD";
                ISignalIPdu arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, asrIPduName, clSuffix, "", 8 * arNmPdu.NmUserDataLength.Value, false);
                if (arSignalIPdu == null)
                    return;
                INmUserData arNmUserData = arNmPdu.CreateNmUserData("", arSignalIPdu, false);
                if (arNmUserData == null)
                    return;

                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                {
                    long bitPosition = dbMappedSignal.Startbit;
                    if (isNmSignal(arNmPdu, bitPosition) == true)
                        continue;

                    bitPosition -= getNmOffset(arNmPdu, bitPosition);
                    ISignal dbSignal = dbMappedSignal.Signal;
                    if (dbSignal == null)
                        continue;

                    string signalName = getSignalName(dbCanFrame, dbSignal);
                    ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(signalName);
                    if (arSystemSignal == null)
                        continue;

                    IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalName, frSuffix, "", arSystemSignal);
                    if (arISignal == null)
                        continue;

                    createISignalToIPduMapping(dbCanFrame, arSignalIPdu, signalName, "", getByteOrder(dbMappedSignal), arISignal, bitPosition);
                }
            }

            // For AR32, the user-data signals map straight into the NM PDU at their start bits in
            // the frame, with no offset applied.
            if (arSystemManager.AR32 == true)
            {
                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                {
                    long bitPosition = dbMappedSignal.Startbit;
                    if (isNmSignal(arNmPdu, bitPosition) == true)
                        continue;

                    ISignal dbSignal = dbMappedSignal.Signal;
                    if (dbSignal == null)
                        continue;

                    string signalName = getSignalName(dbCanFrame, dbSignal);
                    ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(signalName);
                    if (arSystemSignal == null)
                        continue;

                    IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalName, frSuffix, "", arSystemSignal);
                    if (arISignal == null)
                        continue;

                    createISignalToIPduMapping(dbCanFrame, arNmPdu, signalName, "", getByteOrder(dbMappedSignal), arISignal, bitPosition);
                }
            }
        }

        /// <summary>
        /// Looks at signals starting at the frame's first bit, which is start bit 0 for Intel
        /// layout or 7 for Motorola. The first such signal decides the result by whether its name
        /// ends in _SNI. If that entry has no signal, the search stops and returns false.
        /// </summary>
        private bool containsSniSignal(ICANFrame dbCanFrame)
        {
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                if (dbMappedSignal.IsMotorola == false && dbMappedSignal.Startbit != 0)
                    continue;
                if (dbMappedSignal.IsMotorola == true && dbMappedSignal.Startbit != 7)
                    continue;
                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    break;
                return getSignalName(dbCanFrame, dbSignal).EndsWith("_SNI");                
            }

            return false;
        }

        protected override NmType getNmType(string nmType)
        {
            // Only the exact string "NM-High" maps to a known NM type; anything else, including
            // null, gives Unknown.
            if (nmType == "NM-High")
                return NmType.TELBEVONmHigh;
            return NmType.Unknown;
        }

        protected override bool isUpdateSignal(ISignal dbSignal)
        {
            // Names ending in _upd mark update signals, which the safety and timing scans in this
            // class skip.
            return getSignalName(dbSignal).EndsWith("_upd");
        }
    }
}
