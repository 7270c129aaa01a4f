using System;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;
using Vector.COMdbLib;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using IIPduTiming = GenTool_CsAsrSystemDesc.DbExtension.IIPduTiming;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// Converter for Oem.Telbevo: derives diagnostic connection names from frame names, detects
    /// safety PDUs from signal name suffixes and applies a fixed NM frame layout.
    /// </summary>
    class DbcConverter4TELBEVO : DbcConverter
    {
        public DbcConverter4TELBEVO(DbcAttributes4TELBEVO attributes)
            : base(Oem.Telbevo, attributes)
        {
        }

        /// <summary>
        /// Set the uds specific attributes for the given frame
        /// TELBEVO_20 PDUs are only created for diag messages
        /// CDD files for diag messages are named *.odx-d
        /// </summary>
        /// <param name="dbCanBus"></param>
        /// <param name="arCanCluster"></param>
        /// <param name="xtSystemManager"></param>
        /// <param name="arSystemManager"></param>
        public override void SetDcmAttributes(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // With cluster "CAN1" the lookup suffix is "_oCAN1", and the second diagnostic PDU
            // uses "_oCAN1_20".
            String channelSuffix = "_o" + arCanCluster.ShortName;
            String channelSuffix4Canfd20 = channelSuffix + "_20";
            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                // Only physical request and response frames get connection names; functional and
                // other frames are left untouched.
                DbcAttrCanFrame frameAttributes = attributes.GetValues(dbCanFrame, xtSystemManager);
                if (MessageType.DcmPhysReq == frameAttributes.MessageType || MessageType.DcmPhysRsp == frameAttributes.MessageType)
                {
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, channelSuffix);
                    if (arDcmIPdu != null && TpCommunicationType.Physical == arDcmIPdu.CommunicationType)
                    {
                        if (DiagPduType.DiagRequest == arDcmIPdu.PduType)
                        {
                            // EndsWith is tested first, so "Request_Door_Req" becomes
                            // "Request_Door". A name matching none of the three patterns keeps its
                            // previous ConnectionName.
                            if (dbCanFrame.Name.EndsWith("_Req"))
                            {
                                // Cuts the 4 characters of "_Req": "Door_Req" becomes "Door".
                                arDcmIPdu.ConnectionName = dbCanFrame.Name.Substring(0, dbCanFrame.Name.Length - 4);
                            }
                            else if (dbCanFrame.Name.Contains("_Req_"))
                            {
                                // Every "_Req_" is replaced: "Door_Req_Fd" becomes "Door_Fd".
                                arDcmIPdu.ConnectionName = dbCanFrame.Name.Replace("_Req_", "_");
                            }
                            else if (dbCanFrame.Name.StartsWith("Request_"))
                            {
                                // Skips the 8 characters of "Request_": "Request_Door" becomes
                                // "Door".
                                arDcmIPdu.ConnectionName = dbCanFrame.Name.Substring(8);
                            }
                        }
                        else
                        {
                            if (dbCanFrame.Name.EndsWith("_Resp"))
                            {
                                // Cuts the 5 characters of "_Resp": "Door_Resp" becomes "Door".
                                arDcmIPdu.ConnectionName = dbCanFrame.Name.Substring(0, dbCanFrame.Name.Length - 5);
                            }
                            else if (dbCanFrame.Name.Contains("_Resp_"))
                            {
                                arDcmIPdu.ConnectionName = dbCanFrame.Name.Replace("_Resp_", "_");
                            }
                            else if (dbCanFrame.Name.StartsWith("Response_"))
                            {
                                // Skips the 9 characters of "Response_": "Response_Door" becomes
                                // "Door".
                                arDcmIPdu.ConnectionName = dbCanFrame.Name.Substring(9);
                            }
                        }
                        // Must follow the naming above, because the second PDU copies the name
                        // just derived and appends "_20". The PDU is found by the first PDU's
                        // ShortName, not by the frame name.
                        if (arSystemManager.AR42_00043 && arCanCluster.CanFD
                            && frameAttributes.IsCanFDMessage && !frameAttributes.DiagFdOnly)   // generate 20 diag PDUs only for cdd messages
                        {
                            IDcmIPdu arDcmIPdu2 = arSystemManager.GetDcmIPdu(arDcmIPdu.ShortName, channelSuffix4Canfd20);
                            if (arDcmIPdu2 != null)
                            {
                                arDcmIPdu2.ConnectionName = arDcmIPdu.ConnectionName + "_20";
                            }
                        }
                    }
                }
            }           
        }

        /// <summary>
        /// No signal of this OEM gets an invalid value.
        /// </summary>
        protected override double? getInvalidValue(ISignal dbSignal)
        {
            return null;
        }

        /// <summary>
        /// A PDU counts as safety only if, within the given selector, it has both a "_CRC"/"_CHK"
        /// signal and a "_BZ" signal. Multiplexor, UPDATE and NM signals are not counted.
        /// </summary>
        protected override bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
        {
            bool containsCrc = false;
            bool containsBz = false;
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor) continue;
                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal != null && !isUpdateSignal(dbSignal))  //UPDATE signals in TELBEVO are no longer "safety" signals
                {
                    if (isNmSignal(dbFrameOrPDU, getStartPosition(dbMappedSignal)))
                    {
                        continue;   // ignore NM signals
                    }
                    long? multiplexor = getUniqueMultiplexorValue(dbMappedSignal);
                    // The comparison is on nullable values. A null selector matches only signals
                    // without a unique multiplexor value, and a set selector matches only signals
                    // with that exact value.
                    if (multiplexor != selectorFieldCode) continue;
                    string sgName = getSignalName(dbFrameOrPDU, dbSignal);
                    if (sgName.EndsWith("_CRC") || sgName.EndsWith("_CHK"))
                    {
                        containsCrc = true;
                    }
                    if (sgName.EndsWith("_BZ"))
                    {
                        containsBz = true;
                    }
                }

            }
            // The multiplexed case only adds a warning; the PDU is still reported as safety below.
            if (containsCrc && containsBz
                && (dbFrameOrPDU.MultiplexedSignals.Count > 0))
            {   // multiplexed messages, seems to have CRC, but probably CRC is not working.
                if (selectorFieldCode != null)
                {
                    // X2 prints at least two hex digits: selector 5 gives "(0x05)".
                    VConsole.WriteWarning("Multiplexed message {0}(0x{1:X2}) will not be CRC checked", getFrameName(dbFrameOrPDU), selectorFieldCode.Value);
                }
                else
                {
                    VConsole.WriteWarning("Multiplexed message {0}(-) will not be CRC checked", getFrameName(dbFrameOrPDU));
                }
            }
            return (containsCrc && containsBz);
        }

        /// <summary>
        /// Suffix test only. Unlike isSafetyPdu, UPDATE and NM signals are not filtered out here.
        /// </summary>
        protected override bool isSafetySignal(IFrameOrPDU dbFrameOrPDU, ISignal dbSignal)
        {
            string sgName = getSignalName(dbFrameOrPDU, dbSignal);
            return sgName.EndsWith("_CRC") || sgName.EndsWith("_CHK") || sgName.EndsWith("_BZ");
        }

        /// <summary>
        /// Uses the first non-multiplexor signal ending in "_CRC" or "_CHK" and drops those 4
        /// characters: "Brake_CRC" gives "Brake".
        /// </summary>
        protected override string getPduGapSignalName(IFrameOrPDU dbFrameOrPDU)
        {
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor) continue;
                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal != null)
                {
                    string sgName = getSignalName(dbFrameOrPDU , dbSignal);
                    if (sgName.EndsWith("_CRC") || sgName.EndsWith("_CHK"))
                    {
                        return sgName.Substring(0, sgName.Length - 4);
                    }
                }
            }
            return getFrameName(dbFrameOrPDU);  // not normal for safety PDUs
        }

        /// <summary>
        /// Reuses the timing whose SignalIPdu has ipName as ShortName, or creates one. When
        /// pduTimingsDefined is false, no search is made and a new timing is always created.
        /// </summary>
        protected override void updateSafetyPduTiming(IFrameOrPDU dbFrameOrPDU, bool pduTimingsDefined, string ipName, ISystemManager xtSystemManager)
        {
            IIPduTiming xtIPduTiming = null;
            if (pduTimingsDefined)
            {
                foreach (IIPduTiming ipduTiming in xtSystemManager.IPduTimings)
                {
                    if (ipduTiming.SignalIPdu != null && ipduTiming.SignalIPdu.ShortName == ipName)
                    {
                        xtIPduTiming = ipduTiming;
                        break;
                    }
                }
            }
            if (xtIPduTiming == null)
            {
                xtIPduTiming = xtSystemManager.CreateIPduTiming();
                if (xtIPduTiming == null) return;   //happens if the pdu timings are in the template but the IPDU is not present.
                xtIPduTiming.SignalIPdu = xtSystemManager.GetSignalIPdu(ipName);
            }

            // initially set to NONE and 0 due to no transmission required
            xtIPduTiming.PduSendType = PduSendType.None;
            xtIPduTiming.MinimumDelay = 0;

            // Evaluated once, before the loop adds timings. When it is false, no lookup is done
            // and every signal gets a newly created timing.
            bool sgTimingsDefined = (xtIPduTiming.SignalTimings.Count > 0);
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor) continue;
                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null || isUpdateSignal(dbSignal) )
                { // UPDATE signals are no longer "safety" signals
                    continue;
                }
                if (isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
                {
                    continue;   // ignore network management signals
                }

                string systemSignalName = getSignalName(dbFrameOrPDU, dbSignal);
                ISignalTiming xtSignalTiming = null;
                if (sgTimingsDefined)
                {
                    foreach (ISignalTiming signalTiming in xtIPduTiming.SignalTimings)
                    {
                        if (signalTiming.SystemSignal != null && signalTiming.SystemSignal.ShortName == systemSignalName)
                        {
                            xtSignalTiming = signalTiming;
                            break;
                        }
                    }
                }
                if (xtSignalTiming == null)
                {
                    xtSignalTiming = xtIPduTiming.CreateSignalTiming();
                    if (xtSignalTiming == null) continue;   //happens if the pdu timings are in the template but the IPDU is not present.
                    xtSignalTiming.SystemSignal = xtSystemManager.GetSystemSignal(systemSignalName);
                }
                // Safety signals are sent on write. All other signals, including those of a reused
                // timing, are reset to None.
                if (isSafetySignal(dbFrameOrPDU, dbSignal))
                {
                    xtSignalTiming.SignalSendType = SignalSendType.OnWrite;
                }
                else
                {   // set to NONE and 0 due to no transmission required
                    xtSignalTiming.SignalSendType = SignalSendType.None;
                }
            }
        }

        /// <summary>
        /// Validate, if the frame will probably carry a NM signal
        /// TELBEVO NM PDUS starts with SNI signal
        /// </summary>
        /// <param name="dbFrameOrPDU">frame, to modify</param>
        /// <param name="bitPosition">startbit of the current signal</param>
        /// <returns>true, if the current signal is a NM signal</returns>
        override protected bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            // Only CAN frames can carry NM signals. A signal counts only if it starts in the first
            // 16 bits, the frame has an SNI signal and its message type is Nm.
            if (!(dbFrameOrPDU is ICANFrame)) return false;
            if (bitPosition < 16 && containsSniSignal((ICANFrame)dbFrameOrPDU))
            {
                DbcAttrCanFrame dbcAttrCanFrame = attributes.GetValues((ICANFrame)dbFrameOrPDU, null);
                return (MessageType.Nm == dbcAttrCanFrame.MessageType);
            }
            return false;
        }

        override protected NmType getNmType(string nmType)
        {
            // Exact, case-sensitive match; every other string maps to Unknown.
            if (nmType == "NM-High") return NmType.TELBEVONmHigh;
            return NmType.Unknown;
        }

        /// <summary>
        /// Set TELBEVO specific NM data for this canCluster
        /// </summary>
        /// <param name="arCanNmCluster"></param>
        override protected void setNmData(ICanNmCluster arCanNmCluster)
        {
            // The NID is at byte 0 and the CBV at byte 1, followed by 6 user data bytes: 2 + 6 = 8
            // bytes.
            arCanNmCluster.NmCbvPosition = 1;
            arCanNmCluster.NmNidPosition = 0;
            arCanNmCluster.NmUserDataLength = 6;
        }

        /// <summary>
        /// Set TELBEVO specific NM data for this canCluster
        /// </summary>
        /// <param name="arCanNmCluster"></param>
        /// <param name="lMaxNmFrameLength"></param>
        override protected void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
        {
            // One reserved byte for each position that is set. With lMaxNmFrameLength 64 and both
            // positions set, the user data length is 62; with neither set, it is 64.
            long reserved = 0;
            if (arCanNmCluster.NmCbvPosition != null)
            {
                arCanNmCluster.NmCbvPosition = arCanNmCluster.NmCbvPosition.Value;
                reserved += 1;
            }
            if (arCanNmCluster.NmNidPosition != null)
            { 
                reserved += 1;
                arCanNmCluster.NmNidPosition = arCanNmCluster.NmNidPosition.Value;
            }
            arCanNmCluster.NmUserDataLength = lMaxNmFrameLength - reserved;
        }

        /// <summary>
        /// Inspect the given CAN frame and return the Nm Position for signals with status "_CBV". 
        /// The position depends on the field of the signal.
        ///  * If the score of the signal is between Bit 0 and Bit 7, NM Position is 0
        ///  * If the score of the signal is between Bit 8 and Bit 15, NM Position is 1
        /// Other "_CBV" values are not permitted within TELBEVO NM Messages. 
        /// The control bit vector must be present in every message, either as dedicated or generic value.
        /// Other signals within the Range of Bit 0 to Bit 15 are also not permitted.
        /// The first 16 bits of every NM message are reserved for Source Node Identifier (NID) and Control Bit Vector (CBV).
        /// </summary>
        /// <param name="dbCanFrame"></param>
        /// <returns></returns>
        override protected long? getNmPosition(ICANFrame dbCanFrame, string sgSuffix)
        {
            // Only "_CBV" gets the TELBEVO bit-range check; other suffixes use the base rule.
            if (!sgSuffix.Equals("_CBV"))
            {
                return base.getNmPosition(dbCanFrame, sgSuffix);
            }
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                ISignal signal = dbMappedSignal.Signal;
                // A mapped entry without a signal ends the search, so later entries are not
                // examined and null is returned.
                if (signal == null) break;
                string systemSignalName = getSystemSignalName(dbCanFrame, signal);
                // Contains, not EndsWith: the first signal with "_CBV" anywhere in its system
                // signal name decides.
                if (systemSignalName.Contains(sgSuffix))
                {
                    return checkStartAndEndBit(dbMappedSignal);
                }
            }
            return null;
        }

        /// <summary>
        /// The whole signal must fit in one of the first two bytes. Start 8 with 8 bits ends at 15
        /// and gives 1. Start 4 with 8 bits ends at 11, straddles both bytes and gives null.
        /// </summary>
        private long? checkStartAndEndBit(IMappedSignal dbMappedSignal)
        {
            if (dbMappedSignal.Startbit < 8 && (dbMappedSignal.Startbit + dbMappedSignal.Signal.Bitcount) - 1 < 8)
            {
                return 0;
            }
            if (dbMappedSignal.Startbit > 7 && (dbMappedSignal.Startbit + dbMappedSignal.Signal.Bitcount) - 1 < 16)
            {
                return 1;
            }
            return null;
        }

        /// <summary>
        /// Determine whether the given CAN-Frame contains a signal that starts with "SNI".
        /// Only such a signal will be accepted as NM signal.
        /// If a normal signal starts with the byte 0, the TELBEVO-NM heuristic would also take this message as NM message.
        /// </summary>
        /// <param name="dbCanFrame"></param>
        /// <returns></returns>
        private bool containsSniSignal(ICANFrame dbCanFrame)
        {
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                // Accepts an Intel signal at start bit 0 or a Motorola signal at start bit 7; both
                // begin in byte 0. Only the first such signal decides, and a missing signal ends
                // the search with false.
                if (dbMappedSignal.IsMotorola || dbMappedSignal.Startbit == 0)
                {
                    if (!dbMappedSignal.IsMotorola || dbMappedSignal.Startbit == 7)
                    {
                        ISignal signal = dbMappedSignal.Signal;
                        if (signal == null) break;
                        return getSignalName(dbCanFrame, signal).EndsWith("_SNI");
                    }
                }
            }
            return false;
        }

        override protected bool isUpdateSignal(ISignal dbSignal)
        {
            // Case-sensitive: "Speed_upd" matches and "Speed_UPD" does not.
            return getSignalName(dbSignal).EndsWith("_upd");
        }
    }
}
