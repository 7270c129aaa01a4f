/*
 * Maps J1939 CAN frames from a loaded bus database onto a system description model built through a
 * SystemManager. SetPdus splits each frame identifier into bit fields and sorts the frame into a
 * broadcast case or a destination-specific case. From that it sets transport flags, metadata
 * lengths, I-PDU group names and receive/transmit masks, and creates shared and per-PGN transport
 * N-PDUs on demand. SetRxPdus, SetTxPdus and CreateMissingTpConnectors later connect those N-PDUs
 * to an ECU by looking up the "FT_", "PT_" and "FP_" names that setPdu and the port helpers build,
 * so SetPdus must run on a PDU first. The class has no instance fields; the model inside the
 * SystemManager is the only state its calls share.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// A single stateless object, reached through Instance, that holds J1939 mapping helpers; every
    /// method works only on its arguments and the model objects they reach.
    /// </summary>
    internal sealed class J1939
    {
        /// <summary>
        /// The private constructor leaves the static field at the end of the class as the only
        /// instance.
        /// </summary>
        private J1939()
        {
        }

        /// <summary>
        /// Fills in the J1939 transport and addressing data of one I-PDU (arTpSdu) from its
        /// database frame and attributes, writing masks to arCanFrameTriggering. Where the steps
        /// set the same property, the later one wins: the requestable block overrides
        /// MetaDataLength and TxMask chosen just before it. Transport N-PDUs come from getNPdu and
        /// getDirectNPdu and are reused per clSuffix. Steps that write to the triggering do nothing
        /// when it is null.
        /// </summary>
        public void SetPdus(DbcAttributes attributes, ICANBus dbCanBus, string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.ICanFrameTriggering arCanFrameTriggering, ICANFrame dbCanFrame, DbcAttrCanFrame attrCanFrame, Model40.IIPdu arTpSdu, Model40.SystemManager arSystemManager)
        {
            // Only the four message types listed here can mark the PDU requestable; for any other
            // type J1939Requestable is left untouched.
            if ((attrCanFrame.MessageType == MessageType.SigJ1939) || (attrCanFrame.MessageType == MessageType.ApplJ1939) || (attrCanFrame.MessageType == MessageType.Mx) || (attrCanFrame.MessageType == MessageType.Mx2))
            {
                if ((attrCanFrame.GenMsgRequestable == 1) && (attrCanFrame.GenMsgRequestable != null))
                {
                    arTpSdu.J1939Requestable = true;
                }
            }

            // A PDU counts as a transport PG only when it is longer than 8 bytes and the frame has
            // at least one receiving or sending node. For example, Length 20 with no nodes at all
            // gives false. Later steps read this value with .Value.
            arTpSdu.J1939TpPg = ((arTpSdu.Length > 8)
                                 && ((dbCanFrame.RxCANNodes.Count > 0) || (dbCanFrame.TxCANNodes.Count > 0)));

            // Clears bit 31, so the bit fields below come from the 29 identifier bits only.
            var ftIdentifier = dbCanFrame.ID & 0x7fffffff;

            // ftPdu_Ps holds bits 16-23, ftPdu_Da bits 0-15, ftPdu_Sa bits 8-15 and ftPdu_Pf bits
            // 0-7; the code uses these names as they stand.
            var ftPdu_Ps = (ftIdentifier & 0x0000ff0000) >> 16;
            var ftPdu_Da = (ftIdentifier & 0x0000ffff) >> 0;
            var ftPdu_Sa = (ftIdentifier & 0x0000ff00) >> 8;
            var ftPdu_Pf = (ftIdentifier & 0x000000ff) >> 0;

            // When bits 16-23 are 240 or more, the PGN keeps bits 8-25. Otherwise it keeps bits
            // 16-25 and its low byte is zero. For example, 0x18FEF100 gives 0xFEF1, while
            // 0x18EA00F9 gives 0xEA00.
            var ftPdu_Dp_Pgn = ((ftPdu_Ps >= 240) ? (ftIdentifier & 0x3ffff00) : (ftIdentifier & 0x3ff0000)) >> 8;

            // True only when bits 16-17 of the PGN are 01, the PGN is not 0x1EF00 and the length
            // lies between 9 and 223 inclusive. When true, no TPDT/TPCM N-PDUs are created and a
            // direct N-PDU is created at the end instead.
            var isFpTp = ((ftPdu_Dp_Pgn & 0x30000) == 0x10000) && (ftPdu_Dp_Pgn != 0x1EF00) && (arTpSdu.Length >= 9) && (arTpSdu.Length <= 223);

            // Broadcast case: bits 16-23 are at least 240 or bits 8-15 equal 255. IsPdu2 and
            // SetPdurIPduGroups use the same split, with the else branch as its opposite.
            if ((ftPdu_Ps >= 240) || (ftPdu_Sa == 255))
            {
                // The transport fields are only written for transport PGs; shorter PDUs keep
                // whatever values they already had.
                if (arTpSdu.J1939TpPg.Value)
                {
                    arTpSdu.J1939TpPgPGN = ftPdu_Dp_Pgn;
                    // The dynamic-length flag is true only when the TpJ1939VarDlc attribute is
                    // present and true; a missing attribute counts as false.
                    arTpSdu.J1939TpPgDynLength = ((attrCanFrame.TpJ1939VarDlc.HasValue)
                                                  && (attrCanFrame.TpJ1939VarDlc.Value));
                    // Here no destination is stored, unlike the destination-specific branch, which
                    // also writes J1939TpDa.
                    arTpSdu.J1939TpBroadcast = true;
                    arTpSdu.J1939TpFpTp = isFpTp;
                    // J1939TpSa takes the low identifier byte, ftPdu_Pf.
                    arTpSdu.J1939TpSa = ftPdu_Pf;
                    // getNPdu returns the same "TPDT_Tp" and "TPCM_Tp" N-PDU objects for every PDU
                    // with the same clSuffix. A null result means creation failed, and
                    // SetRxPdus/SetTxPdus then skip that PDU.
                    arTpSdu.J1939TpDataPdu = (isFpTp) ? null : getNPdu(dbCanBus, clSuffix, arCanPhysicalChannel, "TPDT", 0xebfefe, 0x3ff0000, arSystemManager); // BAM (Broadcast Announce Message)
                    arTpSdu.J1939TpFlowControlPdu = (isFpTp) ? null : getNPdu(dbCanBus, clSuffix, arCanPhysicalChannel, "TPCM", 0xecfefe, 0x3ff0000, arSystemManager); // TP_CM_BAM 
                }

                if (attrCanFrame.MessageType == MessageType.SigJ1939)
                {
                    // Precondition: a SigJ1939 PDU must implement IISignalIPdu, or this cast
                    // throws InvalidCastException.
                    var arSignalIPdu = ((Model40.IISignalIPdu)arTpSdu);
                    arSignalIPdu.RxIPduGroup = "_BC";
                    // For example, a low byte of 0xF9 gives Rx group "_BC" and Tx group
                    // "_0xF9_BC"; format X2 always yields two upper-case hex digits.
                    arSignalIPdu.TxIPduGroup = "_0x" + ftPdu_Pf.ToString("X2") + "_BC";
                }

                // Any other message type takes the else branch, which sets masks without the
                // requestable handling.
                if ((attrCanFrame.MessageType == MessageType.SigJ1939) || (attrCanFrame.MessageType == MessageType.ApplJ1939) || (attrCanFrame.MessageType == MessageType.Mx) || (attrCanFrame.MessageType == MessageType.Mx2))
                {
                    // A low byte of 0xFE gets one metadata byte and masks that ignore the low
                    // identifier byte. Any other value only gets a receive mask over bits 0-25.
                    if (ftPdu_Pf == 0xfe)
                    {
                        // Requests which are broadcast from the dispatcher (MID=254), always provide a DST
                        arTpSdu.MetaDataLength = 1;
                        setRxMask(arCanFrameTriggering, 0x3ffff00);
                        // setTxMask ORs in 0xe0000000, so the stored value is 0xFFFFFF00.
                        setTxMask(arCanFrameTriggering, 0x1fffff00);
                    }
                    else
                    {
                        setRxMask(arCanFrameTriggering, 0x3ffffff);
                    }

                    // This block runs after the masks above and overwrites MetaDataLength and
                    // TxMask where it sets them. Its first branch sets MetaDataLength to 2 for
                    // transport PGs and 1 otherwise when the low byte is 0xFE, and to 2 or null
                    // when it is not.
                    if ((attrCanFrame.GenMsgRequestable == 1) && (attrCanFrame.GenMsgRequestable != null))
                    {
                        // Inside the broadcast case, a value below 240 here means the frame
                        // entered only because bits 8-15 were 255.
                        if (ftPdu_Ps >= 240)
                        {
                            if (ftPdu_Pf == 0xfe)
                            {
                                // Dispatcher Requests (MID=254) dissolved into broadcasts, always provide an DST, but the SA is lost --> OPEN
                                arTpSdu.MetaDataLength = (arTpSdu.J1939TpPg.Value) ? 2 : 1;
                                // The stored mask keeps bits 8-31 and leaves the low byte free.
                                setTxMask(arCanFrameTriggering, 0x1fffff00);
                            }
                            else
                            {
                                // Handling of Requests which are broadcast from normal J1939 nodes
                                // this is a really theoretical case, as there is not yet such a node so far --> OPEN
                                arTpSdu.MetaDataLength = (arTpSdu.J1939TpPg.Value) ? (long?)2 : null;
                            }
                        }
                        else
                        {
                            // Requests for other ECUs
                            if (ftPdu_Pf == 0xfe)
                            {
                                // Dispatcher Requests (MID=254), which will be handled by the (A)COM, always provide a DST
                                arTpSdu.MetaDataLength = 2;
                                // Stored as 0xFFFF0000, so both low bytes of the identifier are
                                // left free for the metadata.
                                setTxMask(arCanFrameTriggering, 0x1fff0000);
                            }
                            else
                            {
                                // normal Requests (MID not 254), which aren't handled by the (A)COM, providing a SA, DST, but NO MID
                                // if both have a length of 2 bytes each the RxMask must allow both bytes to be used --> OPEN
                                arTpSdu.MetaDataLength = 2;
                                // Stored as 0xFFFF00FF, which frees only bits 8-15.
                                setTxMask(arCanFrameTriggering, 0x1fff00ff);
                            }
                        }
                    }
                }
                else
                {
                    // We currently don't know which J1939 PDUs are senden/received by normal J1939 ECUs, but as we don't know otherwise we assume PDU Format 2 --> OPEN
                    if (ftPdu_Ps >= 240)
                    {
                        // Frames with bits 16-23 of 240 or more match on bits 8-25 when received,
                        // and their transmit mask covers every identifier bit.
                        setRxMask(arCanFrameTriggering, 0x3ffff00);
                        setTxMask(arCanFrameTriggering, 0x1fffffff);
                    }
                    else
                    {
                        // A zero-length PDU keeps its earlier MetaDataLength; every other length
                        // gets two bytes.
                        if (arTpSdu.Length != 0)
                        {
                            arTpSdu.MetaDataLength = 2;
                        }
                        // Receive matching ignores bits 0-15, while transmit keeps bits 0-7 and
                        // frees bits 8-15.
                        setRxMask(arCanFrameTriggering, 0x3ff0000);
                        setTxMask(arCanFrameTriggering, 0x1fff00ff);
                    }
                }
            }
            else
            {
                // Same transport setup as the broadcast branch, with J1939TpBroadcast false and
                // the destination byte recorded.
                if (arTpSdu.J1939TpPg.Value)
                {
                    arTpSdu.J1939TpPgPGN = ftPdu_Dp_Pgn;
                    arTpSdu.J1939TpPgDynLength = ((attrCanFrame.TpJ1939VarDlc.HasValue) && (attrCanFrame.TpJ1939VarDlc.Value));
                    arTpSdu.J1939TpBroadcast = false;
                    arTpSdu.J1939TpFpTp = isFpTp;
                    arTpSdu.J1939TpSa = ftPdu_Pf;
                    // J1939TpDa takes bits 8-15 (ftPdu_Sa).
                    arTpSdu.J1939TpDa = ftPdu_Sa;
                    arTpSdu.J1939TpDataPdu = (isFpTp) ? null : getNPdu(dbCanBus, clSuffix, arCanPhysicalChannel, "TPDT", 0xebfefe, 0x3ff0000, arSystemManager); // CA => CA_Message
                    arTpSdu.J1939TpFlowControlPdu = (isFpTp) ? null : getNPdu(dbCanBus, clSuffix, arCanPhysicalChannel, "TPCM", 0xecfefe, 0x3ff0000, arSystemManager); // CA => CA_Message
                    // The same TPCM object is used as the reverse flow-control PDU. SetRxPdus
                    // wires it as transmitted and SetTxPdus as received, so the ECU gets that
                    // frame in both directions.
                    arTpSdu.J1939TpFlowControlRevPdu = arTpSdu.J1939TpFlowControlPdu;
                }

                if (attrCanFrame.MessageType == MessageType.SigJ1939)
                {
                    var arSignalIPdu = (Model40.IISignalIPdu)arTpSdu;
                    // For example, bits 8-15 of 0x00 and a low byte of 0xF9 give Rx group "_0x00"
                    // and Tx group "_0xF9".
                    arSignalIPdu.RxIPduGroup = "_0x" + ftPdu_Sa.ToString("X2");
                    arSignalIPdu.TxIPduGroup = "_0x" + ftPdu_Pf.ToString("X2");
                }

                if ((attrCanFrame.MessageType == MessageType.SigJ1939) || (attrCanFrame.MessageType == MessageType.ApplJ1939) || (attrCanFrame.MessageType == MessageType.Mx) || (attrCanFrame.MessageType == MessageType.Mx2))
                {
                    // The else-if chain is tested in order: both low bytes 0xFE, then only bits
                    // 8-15 0xFE, then only bits 0-7 0xFE. An identifier ending in 0xFEFE therefore
                    // always takes this first branch.
                    if (ftPdu_Da == 0xfefe)
                    {
                        arTpSdu.MetaDataLength = 2;
                        setRxMask(arCanFrameTriggering, 0x3ff0000);
                        setTxMask(arCanFrameTriggering, 0x1fff0000);
                    }
                    else if (ftPdu_Sa == 0xfe)
                    {
                        // Requests for this ECU, sent from displatcher, always provide an DST
                        arTpSdu.MetaDataLength = 2;
                        // Receive matching frees bits 8-15 and transmit keeps them free too,
                        // stored as 0xFFFF00FF.
                        setRxMask(arCanFrameTriggering, 0x3ff00ff);
                        setTxMask(arCanFrameTriggering, 0x1fff00ff);
                    }
                    else if (ftPdu_Pf == 0xfe)
                    {
                        // Requests send from this ECU to other ECUs, always provide a DST and a SA, but NO MID
                        // if PGN-Length (14 bit) and DST (8 bit) would both occupy more than 3 bytes we can't use RxMask correctly --> OPEN
                        arTpSdu.MetaDataLength = 1;
                        // Receive matching covers bits 8-25, so only the low byte varies.
                        setRxMask(arCanFrameTriggering, 0x3ffff00);
                        setTxMask(arCanFrameTriggering, 0x1fffff00);
                    }
                    else
                    {
                        // No metadata length is set here; receive matching covers bits 0-25 and
                        // the transmit mask is left as it was.
                        setRxMask(arCanFrameTriggering, 0x3ffffff);
                    }

                    // This overrides the MetaDataLength and TxMask picked above. Both branches use
                    // two bytes; only the freed identifier bytes differ.
                    if ((attrCanFrame.GenMsgRequestable == 1) && (attrCanFrame.GenMsgRequestable != null))
                    {
                        if (ftPdu_Pf == 0xfe)
                        {
                            // Handle this chip's own Dispatcher Request (MID=254), normal DST but provides no SA
                            arTpSdu.MetaDataLength = 2;
                            // Stored as 0xFFFF0000.
                            setTxMask(arCanFrameTriggering, 0x1fff0000);
                        }
                        else
                        {
                            // Can not be handled by this chip, neither DST, nor SA
                            arTpSdu.MetaDataLength = 2;
                            // Stored as 0xFFFF00FF.
                            setTxMask(arCanFrameTriggering, 0x1fff00ff);
                        }
                    }
                }
                else
                {
                    // Same rule as the broadcast case: a zero length keeps the earlier metadata
                    // length.
                    if (arTpSdu.Length != 0)
                    {
                        arTpSdu.MetaDataLength = 2;
                    }
                    // Destination-specific frames of these other types match on bits 16-25 when
                    // received and free bits 8-15 when sent.
                    setRxMask(arCanFrameTriggering, 0x3ff0000);
                    setTxMask(arCanFrameTriggering, 0x1fff00ff);
                }
            }

            if (arTpSdu.J1939TpPg.Value)
            {
                // A direct N-PDU is needed when the PDU has a dynamic length or when isFpTp holds.
                // Otherwise J1939TpDirectPdu is left unchanged.
                if (((arTpSdu.J1939TpPgDynLength.HasValue) && (arTpSdu.J1939TpPgDynLength.Value)) || isFpTp)
                {
                    // The address keeps the PGN bits and fills the free bytes with 0xFE. For
                    // example, 0x18EA00F9 gives 0xEAFEFE with receive mask 0x3ff0000, and
                    // 0x18FEF100 gives 0xFEF1FE. The transmit mask of 0 becomes 0xe0000000 inside
                    // setPdu.
                    arTpSdu.J1939TpDirectPdu = ((ftPdu_Ps >= 240) ? getDirectNPdu(dbCanBus, clSuffix, arCanPhysicalChannel, "TPDirect_", (ftIdentifier & 0x3ffff00) | 0xfe, 0x3ffff00, 0, arSystemManager) : getDirectNPdu(dbCanBus, clSuffix, arCanPhysicalChannel, "TPDirect_", (ftIdentifier & 0x3ff0000) | 0xfefe, 0x3ff0000, 0, arSystemManager));
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no triggering; the mask is stored unchanged.
        /// </summary>
        private void setRxMask(Model40.ICanFrameTriggering arCanFrameTriggering, long frRxMask)
        {
            if (arCanFrameTriggering != null)
            {
                arCanFrameTriggering.RxMask = frRxMask;
            }
        }

        private void setTxMask(Model40.ICanFrameTriggering arCanFrameTriggering, long frTxMask)
        {
            if (arCanFrameTriggering != null)
            {
                // Every transmit mask gets bits 29-31 set, so callers pass only the 29-bit part.
                arCanFrameTriggering.TxMask = frTxMask | 0xe0000000;
            }
        }

        /// <summary>
        /// Returns the N-PDU named frName + "_Tp" for clSuffix, building it once together with an
        /// 8-byte frame. Later calls find it through GetNPdu and return the same object. Returns
        /// null if the frame or the N-PDU cannot be created.
        /// </summary>
        private Model40.INPdu getNPdu(ICANBus dbCanBus, string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, string frName, long ftIdentifierAddr, long frMask, Model40.SystemManager arSystemManager)
        {
            var npduName = frName + "_Tp";

            Model40.INPdu arNPdu = arSystemManager.GetNPdu(npduName, clSuffix);
            if (arNPdu != null) return arNPdu;

            // Adding 0x9c000000 sets bit 31, which setPdu reads as extended addressing before it
            // strips the bit. For 0xebfefe the value is 0x9CEBFEFE, which becomes identifier
            // 0x1CEBFEFE.
            var ftIdentifier = 0x9c000000 + (uint)ftIdentifierAddr;
            var arCanFrameLength = 8;

            Model40.ICanFrame arCanFrame = arSystemManager.CreateCanFrame("CanFrame", frName, clSuffix, "", arCanFrameLength);
            if (arCanFrame == null) return null;

            arNPdu = arSystemManager.CreateNPdu("PDU", npduName, clSuffix, "", arCanFrameLength);
            if (arNPdu == null) return null;

            // Every transport N-PDU built here declares four metadata bytes, whatever the metadata
            // length of the SDU.
            arNPdu.MetaDataLength = 4;

            // The same mask is passed for receive and transmit; setPdu adds the top three bits to
            // the transmit copy only.
            setPdu(arCanPhysicalChannel, frName, ftIdentifier, frMask, frMask, arCanFrame, arNPdu);

            return arNPdu;
        }

        /// <summary>
        /// Works like getNPdu, but it takes separate receive and transmit masks, uses base
        /// 0x98000000, and builds the frame name from the address.
        /// </summary>
        private Model40.INPdu getDirectNPdu(ICANBus dbCanBus, string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, string frPrefix, long ftIdentifierAddr, long frRxMask, long frTxMask, Model40.SystemManager arSystemManager)
        {
            // Bits 16-23 below 0xF0 name the frame by addr >> 16 in three hex digits, otherwise by
            // addr >> 8 in five. For example, 0xEAFEFE gives "TPDirect_0EA" and 0xFEF1FE gives
            // "TPDirect_0FEF1".
            var frName = (((ftIdentifierAddr & 0x00ff0000) < 0x00f00000) ? frPrefix + (ftIdentifierAddr >> 16).ToString("X3") : frPrefix + (ftIdentifierAddr >> 8).ToString("X5"));

            var npduName = frName + "_Tp";

            Model40.INPdu arNPdu = arSystemManager.GetNPdu(npduName, clSuffix);
            if (arNPdu != null) return arNPdu;

            // Bit 31 marks extended addressing; after setPdu strips it, 0xEAFEFE becomes
            // identifier 0x18EAFEFE.
            var ftIdentifier = 0x98000000 + (uint)ftIdentifierAddr;
            var arCanFrameLength = 8;

            Model40.ICanFrame arCanFrame = arSystemManager.CreateCanFrame("CanFrame", frName, clSuffix, "", arCanFrameLength);
            if (arCanFrame == null) return null;

            arNPdu = arSystemManager.CreateNPdu("PDU", npduName, clSuffix, "", arCanFrameLength);
            if (arNPdu == null) return null;

            arNPdu.MetaDataLength = 4;

            setPdu(arCanPhysicalChannel, frName, ftIdentifier, frRxMask, frTxMask, arCanFrame, arNPdu);

            return arNPdu;
        }

        /// <summary>
        /// Maps the PDU at offset 0 into the frame, adds a frame triggering "FT_" + frName and a
        /// PDU triggering "PT_" + PDU name to the channel, and links the two. setRxPdu and setTxPdu
        /// later find these objects again by the same names. The method stops silently at the first
        /// null result, leaving the objects created so far in place.
        /// </summary>
        private void setPdu(Model40.ICanPhysicalChannel arCanPhysicalChannel, string frName, uint frID, long frRxMask, long frTxMask, Model40.ICanFrame arCanFrame, Model40.IPdu arPdu)
        {
            Model40.IPduToFrameMapping arPduToFrameMapping = arCanFrame.CreatePduToFrameMapping(arPdu.ShortName, "", Model40.ByteOrder.MostSignificantByteLast, arPdu, 0, null);

            if (arPduToFrameMapping == null) return;

            string ftName = "FT_" + frName;
            // An ID of 0x80000000 or more is treated as extended; for example, 0x9CEBFEFE is
            // extended and becomes 0x1CEBFEFE once bit 31 is cleared.
            Model40.CanAddressingMode ftAddressingMode = (frID >= 0x80000000) ? Model40.CanAddressingMode.Extended : Model40.CanAddressingMode.Standard;
            long ftIdentifier = frID & 0x7fffffff;

            Model40.ICanFrameTriggering arCanFrameTriggering = arCanPhysicalChannel.CreateCanFrameTriggering(ftName, "", arCanFrame, ftAddressingMode, ftIdentifier, true);
            if (arCanFrameTriggering == null) return;

            arCanFrameTriggering.RxMask = frRxMask;
            // Like setTxMask, this sets bits 29-31 of the transmit mask; the receive mask is
            // stored as given.
            arCanFrameTriggering.TxMask = frTxMask | 0xe0000000;

            string ptName = "PT_" + arPdu.ShortName;

            Model40.IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(ptName, "", arPdu);
            if (arPduTriggering == null) return;

            // This reference is what setRxPdu and setTxPdu later fetch with
            // GetPduTriggeringRefConditional to register the ECU.
            Model40.IPduTriggeringRefConditional arPduTriggeringRefConditional = arCanFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
        }

        /// <summary>
        /// Wires the transport N-PDUs of a PDU the ECU receives. Data, flow control and direct PDUs
        /// become inputs, while the reverse flow-control PDU becomes an output, since the receiver
        /// sends it back. Null entries are skipped.
        /// </summary>
        public void SetRxPdus(string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.IEcuInstance arEcuInstance, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.IIPdu arTpSdu)
        {
            if (arTpSdu.J1939TpDataPdu != null)
            {
                setRxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpDataPdu), arTpSdu.J1939TpDataPdu);
            }

            if (arTpSdu.J1939TpFlowControlPdu != null)
            {
                setRxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpFlowControlPdu), arTpSdu.J1939TpFlowControlPdu);
            }

            if (arTpSdu.J1939TpFlowControlRevPdu != null)
            {
                setTxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpFlowControlRevPdu), arTpSdu.J1939TpFlowControlRevPdu);
            }

            if (arTpSdu.J1939TpDirectPdu != null)
            {
                setRxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpDirectPdu), arTpSdu.J1939TpDirectPdu);
            }
        }

        /// <summary>
        /// Mirror of SetRxPdus for a sending ECU: every direction is swapped, including the reverse
        /// flow-control PDU, which becomes an input.
        /// </summary>
        public void SetTxPdus(string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.IEcuInstance arEcuInstance, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.IIPdu arTpSdu)
        {
            if (arTpSdu.J1939TpDataPdu != null)
            {
                setTxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpDataPdu), arTpSdu.J1939TpDataPdu);
            }

            if (arTpSdu.J1939TpFlowControlPdu != null)
            {
                setTxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpFlowControlPdu), arTpSdu.J1939TpFlowControlPdu);
            }

            if (arTpSdu.J1939TpFlowControlRevPdu != null)
            {
                setRxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpFlowControlRevPdu), arTpSdu.J1939TpFlowControlRevPdu);
            }

            if (arTpSdu.J1939TpDirectPdu != null)
            {
                setTxPdu(clSuffix, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, getFrameName(arTpSdu.J1939TpDirectPdu), arTpSdu.J1939TpDirectPdu);
            }
        }

        private string getFrameName(Model40.INPdu arNPdu)
        {
            // Drops the last three characters, the "_Tp" that getNPdu and getDirectNPdu append,
            // giving back the frame name used in the "FT_" and "FP_" names. A short name under
            // three characters would throw ArgumentOutOfRangeException.
            return arNPdu.ShortName.Substring(0, arNPdu.ShortName.Length - 3);
        }

        /// <summary>
        /// Connects one N-PDU as input for the ECU: it creates a frame port and an I-PDU port,
        /// attaches them to the triggerings built by setPdu, and registers the ECU on each object.
        /// It stops at the first missing object.
        /// </summary>
        private void setRxPdu(string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.IEcuInstance arEcuInstance, Model40.ICanCommunicationConnector arCanCommunicationConnector, string frName, Model40.IPdu arPdu)
        {
            string FP_ucName = "FP_" + frName + "_Rx";

            Model40.IFramePort arFramePort = arCanCommunicationConnector.GetFramePort(FP_ucName);

            // An existing "FP_<frame>_Rx" port means this connector already has the frame, so a
            // TPDT/TPCM frame shared by many PDUs is wired only once per connector.
            if (arFramePort != null) return;

            arFramePort = arCanCommunicationConnector.CreateFramePort(FP_ucName, "", Model40.CommunicationDirection.In);

            if (arFramePort == null) return;

            arFramePort.RegisterEcu(arEcuInstance);

            string FT_ucName = "FT_" + frName;

            Model40.ICanFrameTriggering arCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(FT_ucName);

            if (arCanFrameTriggering == null) return;

            arCanFrameTriggering.AddFramePort(arFramePort);
            arCanFrameTriggering.RegisterEcu(arEcuInstance);

            string PP_ucName = "PP_" + arPdu.ShortName + "_Rx";

            // No lookup is done for the I-PDU port; the frame-port check above is what stops it
            // from being created twice.
            Model40.IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(PP_ucName, "", Model40.CommunicationDirection.In);

            if (arIPduPort == null) return;

            arIPduPort.RegisterEcu(arEcuInstance);

            string PT_ucName = "PT_" + arPdu.ShortName;

            Model40.IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(PT_ucName);

            if (arPduTriggering == null) return;

            arPduTriggering.AddIPduPort(arIPduPort);

            Model40.IPduTriggeringRefConditional arPduTriggeringRefConditional = arCanFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);

            if (arPduTriggeringRefConditional == null) return;

            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
        }

        /// <summary>
        /// Same steps as setRxPdu with direction Out and "_Tx" names, so a connector can hold one
        /// Rx and one Tx port for the same frame.
        /// </summary>
        private void setTxPdu(string clSuffix, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.IEcuInstance arEcuInstance, Model40.ICanCommunicationConnector arCanCommunicationConnector, string frName, Model40.IPdu arPdu)
        {
            string FP_ucName = "FP_" + frName + "_Tx";

            Model40.IFramePort arFramePort = arCanCommunicationConnector.GetFramePort(FP_ucName);

            if (arFramePort != null) return;

            arFramePort = arCanCommunicationConnector.CreateFramePort(FP_ucName, "", Model40.CommunicationDirection.Out);

            if (arFramePort == null) return;

            arFramePort.RegisterEcu(arEcuInstance);

            string FT_ucName = "FT_" + frName;

            Model40.ICanFrameTriggering arCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(FT_ucName);

            if (arCanFrameTriggering == null) return;

            arCanFrameTriggering.AddFramePort(arFramePort);
            arCanFrameTriggering.RegisterEcu(arEcuInstance);

            string PP_ucName = "PP_" + arPdu.ShortName + "_Tx";

            Model40.IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(PP_ucName, "", Model40.CommunicationDirection.Out);

            if (arIPduPort == null) return;

            arIPduPort.RegisterEcu(arEcuInstance);

            string PT_ucName = "PT_" + arPdu.ShortName;

            Model40.IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(PT_ucName);

            if (arPduTriggering == null) return;

            arPduTriggering.AddIPduPort(arIPduPort);

            Model40.IPduTriggeringRefConditional arPduTriggeringRefConditional = arCanFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);

            if (arPduTriggeringRefConditional == null) return;

            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
        }

        /// <summary>
        /// Sets the PduR group names of a user-defined I-PDU with the same broadcast or
        /// destination-specific rule and the same name formats that SetPdus uses for signal I-PDUs.
        /// </summary>
        public void SetPdurIPduGroups(ICANFrame dbCanFrame, Model40.IUserDefinedIPdu arUserDefinedIPdu)
        {
            var ftIdentifier = dbCanFrame.ID & 0x7fffffff;

            var ftPdu_Ps = (ftIdentifier & 0x0000ff0000) >> 16;
            var ftPdu_Sa = (ftIdentifier & 0x0000ff00) >> 8;
            var ftPdu_Pf = (ftIdentifier & 0x000000ff) >> 0;

            if ((ftPdu_Ps >= 240) || (ftPdu_Sa == 255))
            {
                arUserDefinedIPdu.RxPdurIPduGroup = "_BC";
                arUserDefinedIPdu.TxPdurIPduGroup = "_0x" + ftPdu_Pf.ToString("X2") + "_BC";
            }
            else
            {
                arUserDefinedIPdu.RxPdurIPduGroup = "_0x" + ftPdu_Sa.ToString("X2");
                arUserDefinedIPdu.TxPdurIPduGroup = "_0x" + ftPdu_Pf.ToString("X2");
            }
        }

        /// <summary>
        /// Goes through every frame that has no receiving nodes or no sending nodes and attaches a
        /// per-cluster tester ECU to its side of a transport PDU. If no receivers are listed, the
        /// tester is the receiver; otherwise it is the sender. Frames that are not transport PGs,
        /// or whose model objects are missing, are skipped.
        /// </summary>
        public void CreateMissingTpConnectors(DbcAttributes attributes, ICANBus dbCanBus, Model40.IAbstractCanCluster arCanCluster, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.SystemManager arSystemManager)
        {
            // This suffix has to match the clSuffix under which the I-PDUs and transport N-PDUs
            // were created, or the lookups below find nothing.
            var clName = "_o" + arCanCluster.ShortName;

            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                // A frame with both lists empty also passes this test. If J1939TpPg came from
                // SetPdus, though, it is false for such a frame, so the frame is skipped below.
                if ((dbCanFrame.RxCANNodes.Count == 0) || (dbCanFrame.TxCANNodes.Count == 0))
                {
                    Model40.IIPdu arTpSdu = null;

                    var msgType = attributes.GetValues(dbCanFrame, null).MessageType;

                    // With the AR40 flag set, J1939Dcm frames are looked up as signal I-PDUs like
                    // SigJ1939 ones; without it they use the J1939Dcm I-PDU lookup. Any other type
                    // is skipped.
                    if ((msgType == MessageType.SigJ1939) || (msgType == MessageType.J1939Dcm && arSystemManager.AR40))
                    {
                        arTpSdu = arSystemManager.GetISignalIPdu(dbCanFrame.Name, clName);
                        if (arTpSdu == null) continue;
                    }
                    else if (msgType == MessageType.J1939Dcm)
                    {
                        arTpSdu = arSystemManager.GetJ1939DcmIPdu(dbCanFrame.Name, clName);
                        if (arTpSdu == null) continue;
                    }
                    else
                    {
                        continue;
                    }

                    // A null J1939TpPg means SetPdus never set it for this PDU, and the frame is
                    // skipped.
                    if (arTpSdu.J1939TpPg != null)
                    {
                        if (arTpSdu.J1939TpPg.Value)
                        {
                            // getTpEcuInstance returns the same tester ECU for every frame of the
                            // cluster, creating it on first use.
                            Model40.IEcuInstance arEcuInstance = getTpEcuInstance(arCanCluster, arCanPhysicalChannel, arSystemManager);

                            if (arEcuInstance == null) continue;

                            string CC_ucName = "CN_" + arCanCluster.ShortName;

                            Model40.ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(CC_ucName);

                            if (arCanCommunicationConnector == null) continue;

                            // The receiving case is checked first, so it wins whenever the
                            // receiver list is empty.
                            if (dbCanFrame.RxCANNodes.Count == 0)
                            {
                                string PP_ucName = "PP_" + dbCanFrame.Name + "_Rx";

                                Model40.IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(PP_ucName, "", Model40.CommunicationDirection.In);

                                if (arIPduPort == null) continue;

                                arIPduPort.RegisterEcu(arEcuInstance);

                                string PT_ucName = "PT_" + dbCanFrame.Name;

                                Model40.IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(PT_ucName);

                                if (arPduTriggering == null) continue;

                                arPduTriggering.AddIPduPort(arIPduPort);
                                arPduTriggering.RegisterEcu(arEcuInstance);

                                // After the I-PDU itself is wired, its transport N-PDUs are
                                // connected to the tester with the same clName suffix.
                                SetRxPdus(clName, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arTpSdu);
                            }
                            else
                            {
                                string PP_ucName = "PP_" + dbCanFrame.Name + "_Tx";

                                Model40.IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(PP_ucName, "", Model40.CommunicationDirection.Out);

                                if (arIPduPort == null) continue;

                                arIPduPort.RegisterEcu(arEcuInstance);

                                string PT_ucName = "PT_" + dbCanFrame.Name;

                                Model40.IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(PT_ucName);

                                if (arPduTriggering == null) continue;

                                arPduTriggering.AddIPduPort(arIPduPort);
                                arPduTriggering.RegisterEcu(arEcuInstance);

                                SetTxPdus(clName, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arTpSdu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or creates the ECU "DiagTester_" + cluster name. A new ECU gets a controller "CT_",
        /// a controller variant, and a connector "CN_" that is added to the channel, with the ECU
        /// registered on each. Returns null if any creation step fails.
        /// </summary>
        private Model40.IEcuInstance getTpEcuInstance(Model40.IAbstractCanCluster arCanCluster, Model40.ICanPhysicalChannel arCanPhysicalChannel, Model40.SystemManager arSystemManager)
        {
            string EI_ucName = "DiagTester_" + arCanCluster.ShortName;

            Model40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(EI_ucName);

            // An ECU that already exists is returned as is; its controller and connector are not
            // checked again.
            if (arEcuInstance != null) return arEcuInstance;

            arEcuInstance = arSystemManager.CreateEcuInstance("ECU", EI_ucName, "");

            if (arEcuInstance == null) return null;

            arEcuInstance.RegisterEcu(arEcuInstance);
            arCanCluster.RegisterEcu(arEcuInstance);

            string CC_ucName = "CT_" + arCanCluster.ShortName;

            Model40.ICanCommunicationController arCanCommunicationController = arEcuInstance.CreateCanCommunicationController(CC_ucName, "");

            if (arCanCommunicationController == null) return null;

            // The controller variant is only checked for null here; the method does not otherwise
            // use it.
            Model40.ICanCommunicationControllerConditional arCanCommunicationControllerConditional = arCanCommunicationController.CreateCanCommunicationControllerVariant();

            if (arCanCommunicationControllerConditional == null) return null;

            string CC_ucName2 = "CN_" + arCanCluster.ShortName;

            Model40.ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.CreateCanCommunicationConnector(CC_ucName2, "", arCanCommunicationController);

            if (arCanCommunicationConnector == null) return null;

            Model40.ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional = arCanPhysicalChannel.CreateCommunicationConnectorRefConditional(arCanCommunicationConnector);

            if (arCommunicationConnectorRefConditional == null) return null;

            arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);

            return arEcuInstance;
        }

        /// <summary>
        /// Derives the PGN the same way SetPdus does and maps a fixed set of PGNs to index numbers.
        /// Frames whose PGN is not listed return 0.
        /// </summary>
        public long GetDiagnosticMessageType(ICANFrame dbCanFrame)
        {
            // The test (ID & 0xff0000) >= 0xf00000 matches bits 16-23 >= 240. For example, ID
            // 0x18FECA00 gives PGN 0xFECA, which returns 1.
            var ftPdu_Dp_Pgn = ((dbCanFrame.ID & 0xff0000) >= 0xf00000) ? (dbCanFrame.ID & 0x3ffff00) >> 8 : (dbCanFrame.ID & 0x3ff0000) >> 8;

            switch (ftPdu_Dp_Pgn)
            {
                case 0x0feca: return 1;
                case 0x0fecb: return 2;
                case 0x0fecc: return 3;
                case 0x0fecd: return 4;
                case 0x0fece: return 5;
                case 0x0fecf: return 6;
                case 0x0e300: return 7;
                case 0x0fed0: return 8;
                case 0x0fed2: return 10;
                case 0x0fed3: return 11;
                case 0x0fed4: return 12;
                case 0x0df00: return 13;
                case 0x0d900: return 14;
                case 0x0d800: return 15;
                case 0x0d700: return 16;
                case 0x0d600: return 17;
                case 0x0d400: return 18;
                case 0x0d300: return 19;
                case 0x0c200: return 20;
                case 0x0c100: return 21;
                case 0x0c300: return 22;
                case 0x0fdb5: return 23;
                case 0x0fdb6: return 24;
                case 0x0fdb7: return 25;
                case 0x0fdb8: return 26;
                case 0x0fd82: return 27;
                case 0x0fd80: return 28;
                case 0x09e00: return 29;
                case 0x0a400: return 30;
                case 0x0a300: return 31;
                case 0x0a200: return 32;
                case 0x0a100: return 33;
                case 0x0a000: return 34;
                case 0x09f00: return 35;
                case 0x0fd64: return 36;
                case 0x0fd63: return 37;
                case 0x0fd62: return 38;
                case 0x0fd61: return 39;
                case 0x0fd60: return 40;
                case 0x0fd5f: return 41;
                case 0x0fd5e: return 42;
                case 0x0fd5d: return 43;
                case 0x0fd5c: return 44;
                case 0x0fd5b: return 45;
                case 0x0fd5a: return 46;
                case 0x0fd59: return 47;
                case 0x0fd58: return 48;
                case 0x0fd57: return 49;
                case 0x0fd56: return 50;
                case 0x0fd55: return 51;
                case 0x0fd54: return 52;
                case 0x0fcd1: return 53;
                case 0x0fcd2: return 54;
                case 0x0fcd3: return 55;
                case 0x0fcc7: return 56;
                case 0x0fcc6: return 57;
                // The indices run from 1 to 57, with 9 not produced; every other PGN returns 0.
                default: return 0;
            }
        }

        /// <summary>
        /// The single shared instance, built when the type is initialized.
        /// </summary>
        public static J1939 Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Returns true exactly when SetPdus would take its destination-specific branch: bits 16-23
        /// below 240 and bits 8-15 not 255. For example, 0x18EA00F9 gives true and 0x18FEF100 gives
        /// false.
        /// </summary>
        public bool IsPdu2(long ftIdentifier)
        {
            var ftPdu_Ps = (ftIdentifier & 0x0000ff0000) >> 16;
            var ftPdu_Sa = (ftIdentifier & 0x0000ff00) >> 8;

            if ((ftPdu_Ps < 240) && (ftPdu_Sa != 255))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Readonly and built in a static initializer, so Instance returns the same object on every
        /// call.
        /// </summary>
        private static readonly J1939 instance = new J1939();
    }
}
