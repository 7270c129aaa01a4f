/*
 * Converts one CAN bus of the signal database into a cluster of the system description, in three
 * stages inside CreateCanCluster. It first creates either a J1939 cluster or a CAN cluster, each
 * with exactly one physical channel. It then walks the frames of the bus and builds frames, PDUs,
 * signals and their triggerings on that channel. Finally it walks the nodes and creates ECU
 * instances, connectors and the Rx and Tx ports that attach them to those triggerings. The node
 * stage finds the frame-stage objects again only by name, so the FT_, PT_ and ST_ prefixes and the
 * _o suffixes built in both stages must match exactly.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    using System;
    using System.Collections.Generic;
    using Vector.COMdbLib;
    using GenTool_CsAsrSystemDesc.Logging;

    using GenTool_CsAsrSystemDesc.DbExtension;
    using GenTool_CsAsrSystemDesc.Model40;
    using ByteOrder = GenTool_CsAsrSystemDesc.Model40.ByteOrder;
    using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
    using ICanCluster = GenTool_CsAsrSystemDesc.Model40.ICanCluster;
    using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
    using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
    using IJ1939Cluster = GenTool_CsAsrSystemDesc.Model40.IJ1939Cluster;
    using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu;
    using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;

    //---------------------------------------------------------------

    internal partial class DbcConverter : Converter
    {
        /// <summary>
        /// Returns the new cluster, or null in two cases: a CAN or J1939 cluster of the same name
        /// already exists, or the cluster, its variant or its channel cannot be created. In those
        /// cases no frames or ECUs are converted. Frames, PDUs, ports or nodes that fail later are
        /// skipped with continue, so a non-null result can still be partial. Before returning, the
        /// method renumbers the ECU indexes of the whole system manager.
        /// </summary>
        public IAbstractCanCluster CreateCanCluster(String clName, ICANBus dbCanBus, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // The bus attributes are read once, before anything else. ProtocolType selects between
            // a J1939 cluster and a CAN cluster, and BusType decides the CanFD flag.
            DbcAttrCanBus cluster = attributes.GetValues(dbCanBus);

            // Both variables stay null until one of the two branches below assigns them. Each
            // branch returns null on any failure, so both are non-null after the branch.
            IAbstractCanCluster arCluster = null;
            ICanPhysicalChannel arCanPhysicalChannel = null;

            // The name is checked against both kinds of cluster, so this bus cannot reuse a name
            // already taken by either a CAN or a J1939 cluster in this system manager.
            if (arSystemManager.GetCanCluster(clName) != null)
            {
                VConsole.WriteError("CAN cluster {0} already exists", clName);
                return null;
            }

            // Both checks run before the protocol is examined. A bus whose name matches an
            // existing J1939 cluster is therefore refused even if it would become a plain CAN
            // cluster.
            if (arSystemManager.GetJ1939Cluster(clName) != null)
            {
                VConsole.WriteError("J1939 cluster {0} already exists", clName);
                return null;
            }

            // A dedicated J1939 cluster is built only when the AR41_00043 flag is set and the bus
            // protocol is J1939 or ISO11783. Every other combination takes the CAN branch,
            // including a J1939 bus without that flag, and that branch marks J1939 on the CAN
            // cluster instead.
            if (arSystemManager.AR41_00043 &&
                (cluster.ProtocolType == ATTR_PROTOCOL_TYPE__J1939 ||
                 cluster.ProtocolType == ATTR_PROTOCOL_TYPE__ISO11783))
            {
                // The J1939 cluster takes the bus comment as its description and clName as its
                // name inside PACKAGE_CLUSTER. A null result means creation failed, and nothing
                // else is built.
                arCluster = arSystemManager.CreateJ1939Cluster(PACKAGE_CLUSTER, clName, dbCanBus.Comment);

                if (arCluster == null)
                {
                    return null;
                }

                // The variant is named after the protocol type string, so a J1939 bus and an
                // ISO11783 bus get differently named variants.
                IJ1939ClusterConditional arClusterConditional = ((IJ1939Cluster)arCluster).CreateJ1939ClusterVariant(cluster.ProtocolType, "");

                if (arClusterConditional == null)
                {
                    return null;
                }

                // Every cluster gets one physical channel named CHNL. All frame, PDU and signal
                // triggerings and all connector references below are created on this channel.
                arCanPhysicalChannel = arClusterConditional.CreateCanPhysicalChannel("CHNL", "");

                if (arCanPhysicalChannel == null)
                {
                    return null;
                }
            }
            else
            {
                // Every bus that does not take the J1939 branch becomes a CAN cluster in the same
                // package, with the bus comment. A null result ends the conversion with null.
                arCluster = arSystemManager.CreateCanCluster(PACKAGE_CLUSTER, clName, dbCanBus.Comment);

                if (arCluster == null)
                {
                    return null;
                }

                // CanFD is true only for the CAN FD bus type. It later controls CanFDFrameSupport,
                // setRxTxBehavior and the extra CAN 2.0 frames for diagnostic messages.
                arCluster.CanFD = cluster.BusType == ATTR_BUS_TYPE__CAN_FD;
                arCluster.J1939 = cluster.ProtocolType == ATTR_PROTOCOL_TYPE__J1939 ||
                                  cluster.ProtocolType == ATTR_PROTOCOL_TYPE__ISO11783;

                // Plain CAN buses get a variant named CAN. J1939 or ISO11783 buses that reach this
                // branch get the protocol type string as the variant name.
                ICanClusterConditional arClusterConditional = ((ICanCluster)arCluster).CreateCanClusterVariant(!arCluster.J1939 ? "CAN" : cluster.ProtocolType, "");

                if (arClusterConditional == null)
                {
                    return null;
                }

                // The same single CHNL channel as on the J1939 side, created here on the CAN
                // variant.
                arCanPhysicalChannel = arClusterConditional.CreateCanPhysicalChannel("CHNL", "");

                if (arCanPhysicalChannel == null)
                {
                    return null;
                }
            }

            // The database bus name becomes the long name. clName, supplied by the caller, is the
            // short name and the base of every suffix built below.
            arCluster.AddLongName("", dbCanBus.Name);
            // Oem and Platform come from converter state shared across the partial class. The Oem
            // value is read again at the multiplexed IPdu step to pick the selector byte order.
            arCluster.Oem = oem;
            arCluster.Platform = Platform;

            // The cluster name is stored on the shared extension manager before any frame
            // attribute is read through it.
            xtSystemManager.CurrentClusterName = clName;

            /*
             * INTERACTION LAYER
             */
            string suffixFrame = "_o" + clName;

            // Frame stage, one iteration per database frame. Names use suffixFrame, which is _o
            // plus the cluster name; for cluster Body and frame Msg1, suffixFrame is _oBody and
            // suffixPdu is _oMsg1_oBody. A continue anywhere in the body, including inside the
            // switch statements, abandons only the rest of that frame. No later layer is then
            // built for it.
            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                // Frame attributes are read through the extension manager, and MessageType drives
                // every step below. Each step tests msgType on its own, so one frame can pass
                // through several steps. For example, a SigPhysReq frame gets both an NPdu and a
                // signal IPdu.
                DbcAttrCanFrame msg = attributes.GetValues(dbCanFrame, xtSystemManager);
                MessageType msgType = msg.MessageType;

                // Frames of type Int, Obs, Err, J1939Tp, J1939Nm or J1939Rm get no model objects.
                // The node stage repeats the same filter in its Rx and Tx loops, so these frames
                // never receive ports either.
                if (msgType == MessageType.Int || msgType == MessageType.Obs ||
                    msgType == MessageType.Err ||
                    msgType == MessageType.J1939Tp || msgType == MessageType.J1939Nm || msgType == MessageType.J1939Rm)
                {
                    continue;
                }

                // For dynamic-length frames on J1939 clusters, TpJ1939VarDlc is cleared on the
                // attribute object when getFinalSignal finds no last signal. This happens before
                // msg is passed to setAttributes and the J1939 helpers below.
                if (arCluster.J1939 && isDynamicLengthPdu(dbCanFrame))
                {
                    IMappedSignal dbSignalLast = getFinalSignal(dbCanFrame);

                    if (dbSignalLast == null)
                    {
                        msg.TpJ1939VarDlc = false;
                    }
                }

                // suffixPdu names signals per frame and per cluster, so equally named signals in
                // two frames, or on two clusters, stay distinct.
                string suffixPdu       = "_o" + dbCanFrame.Name + suffixFrame;
                // payloadLength is the base length for every IPdu created below. For Sec frames,
                // the security step shortens it before the signal IPdu is created.
                long payloadLength     = getLength(dbCanFrame);
                // messageProperties is passed unchanged to every CreateISignalIPdu call for this
                // frame. It is 0xff on J1939 clusters and 0x00 otherwise.
                long messageProperties = arCluster.J1939 ? 0xff : 0x00;

                // Both stay null when needsFrame declines the frame. Later steps then pass null to
                // createPduToFrameMapping and createPduTriggeringRefConditional.
                ICanFrame arCanFrame = null;
                ICanFrameTriggering arCanFrameTriggering = null;

                // Only frames accepted by needsFrame get a CAN frame and a frame triggering. The
                // frame length comes from getPduLength, which depends on the message type, not
                // from payloadLength.
                if (needsFrame(msgType, msg.IsCanFDMessage, dbCanFrame))
                {
                    // The frame is created in PACKAGE_CANFRAME under the frame name plus
                    // suffixFrame, so equally named frames on two clusters become two separate
                    // frames. A null result skips the frame, and none of its PDUs are built.
                    arCanFrame = arSystemManager.CreateCanFrame(PACKAGE_CANFRAME, dbCanFrame.Name, suffixFrame, dbCanFrame.Comment, getPduLength(msgType, dbCanFrame));
                    
                    if (arCanFrame == null)
                    {
                        continue;
                    }

                    string canFrameTriggeringName = "FT_" + dbCanFrame.Name;
                    // Bit 31 of the database ID marks extended addressing and is masked off for
                    // the triggering identifier. ID 0x98FEF100 gives Extended and identifier
                    // 0x18FEF100; ID 0x123 gives Standard and 0x123.
                    CanAddressingMode canAddressingMode = dbCanFrame.ID >= 0x80000000 ? CanAddressingMode.Extended : CanAddressingMode.Standard;
                    long idValue = dbCanFrame.ID & 0x7FFFFFFFU;

                    // The triggering is named FT_ plus the frame name. The Rx and Tx loops look it
                    // up by exactly this name to attach frame ports.
                    arCanFrameTriggering = arCanPhysicalChannel.CreateCanFrameTriggering(canFrameTriggeringName, "", arCanFrame, canAddressingMode, idValue, true);
                    
                    // If the triggering cannot be created, the frame is skipped and none of its
                    // PDUs are created. On CAN FD clusters the triggering also records whether
                    // this message is an FD frame and gets its Rx and Tx behavior from
                    // setRxTxBehavior.
                    if (arCanFrameTriggering == null)
                    {
                        continue;
                    }
                    else if (arCluster.CanFD)
                    {
                        arCanFrameTriggering.CanFDFrameSupport = msg.IsCanFDMessage;
                        setRxTxBehavior(arCanFrameTriggering, msgType, msg.IsCanFDMessage);
                    }
                }

                // Tp, SigPhysReq, all diagnostic request and response kinds and all OvTp kinds
                // first get an NPdu named frame plus _Tp, with its own triggering. The later Dcm,
                // OvTp and SigPhysReq steps find this NPdu and its PT_ triggering by name, so this
                // step must run first.
                switch (msgType)
                {
                    case MessageType.Tp:
                    case MessageType.SigPhysReq:
                    case MessageType.DcmPhysReq:
                    case MessageType.DcmFuncReq:
                    case MessageType.DcmBothReq:
                    case MessageType.DcmPhysRsp:
                    case MessageType.OvTpPhysReq:
                    case MessageType.OvTpFuncReq:
                    case MessageType.OvTpBothReq:
                    case MessageType.OvTpPhysRsp:
                    case MessageType.OvTp:
                    {
                        string nPduNameLong = dbCanFrame.Name + "_Tp";
                        // The NPdu length comes from getPduLength, like the frame. If the NPdu
                        // cannot be created, the whole frame is dropped, including its later
                        // diagnostic PDUs and signal IPdu.
                        INPdu arNPdu = arSystemManager.CreateNPdu(PACKAGE_PDU, nPduNameLong, suffixFrame, "", getPduLength(msgType, dbCanFrame));

                        if (arNPdu == null)
                        {
                            continue;
                        }

                        createPduToFrameMapping(arCanFrame, arNPdu);

                        // The triggering name PT_ plus frame plus _Tp is the key that the Dcm and
                        // OvTp steps and the node stage use to find it. For frame Msg1 it is
                        // PT_Msg1_Tp.
                        string nPduTriggeringName = "PT_" + nPduNameLong;
                        IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(nPduTriggeringName, "", arNPdu);
                        
                        if (arPduTriggering == null)
                        {
                            continue;
                        }
                        else
                        {
                            // The NPdu triggering is linked to the frame triggering. The frame
                            // triggering is null for frames that needsFrame declined.
                            createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);
                        }

                        // The flow-control frame ID, block size and STmin are copied only when the
                        // payload does not fit in one frame: more than 64 bytes for CAN FD
                        // messages, more than 8 bytes otherwise. A classic message of 8 bytes
                        // keeps the defaults; one of 20 bytes takes the values. Each value is set
                        // only when the attribute has one.
                        if (msg.IsCanFDMessage ? payloadLength > 64 : payloadLength > 8)
                        {
                            if (msg.CanTpFcFrameId.HasValue)
                            {
                                arNPdu.TpFcFrameId = msg.CanTpFcFrameId.Value;
                            }

                            if (msg.CanTpBs.HasValue)
                            {
                                arNPdu.TpBs = msg.CanTpBs.Value;
                            }

                            if (msg.CanTpSTmin.HasValue)
                            {
                                // STmin is converted by getTpSTmin, not copied as is.
                                arNPdu.TpSTmin = getTpSTmin(msg.CanTpSTmin.Value);
                            }
                        }

						break;
                    }
                }

                /*
                 * SECURITY LAYER
                 */
                if (msgType == MessageType.Sec)
                {
                    // Security layer. A Sec frame first gets a secured IPdu named frame plus _Sc,
                    // mapped into the frame. Later it gets a signal IPdu for its payload. The
                    // signal step finds the secured IPdu again by name to set its Payload.
                    string iPduNameLong = dbCanFrame.Name + "_Sc";
                    // The secured IPdu length comes from getPduLength, like the frame. The signal
                    // IPdu created later gets payloadLength after the security Tx lengths are
                    // subtracted.
                    ISecuredIPdu arISecuredIPdu = arSystemManager.CreateSecuredIPdu(PACKAGE_PDU, iPduNameLong, suffixFrame, "", getPduLength(msgType, dbCanFrame));

                    if (arISecuredIPdu == null)
                    {
                        continue;
                    }

                    // With SCA_MetaDataMAC, MetaDataLength is set to 2 and fixed Rx and Tx masks
                    // go on the frame triggering. The masks are skipped when the frame has no
                    // triggering.
                    if (msg.SCA_MetaDataMAC)
                    {
                        arISecuredIPdu.MetaDataLength = 2;
                        if (arCanFrameTriggering != null)
                            arCanFrameTriggering.RxMask = 0x1FFC0000;
                        if (arCanFrameTriggering != null)
                            arCanFrameTriggering.TxMask = 0xFFFC0000;
                    }

                    // The SCP_ values are copied as they are. The two Tx lengths are read again
                    // below to shorten the payload.
                    arISecuredIPdu.AuthInfoTxLength             = msg.SCP_AuthInfoTxLength;
                    arISecuredIPdu.DataId                       = msg.SCP_DataId;
                    arISecuredIPdu.FreshnessCounterSyncAttempts = msg.SCP_FreshnessCounterSyncAttempts;
                    arISecuredIPdu.FreshnessValueId             = msg.SCP_FreshnessValueId;
                    arISecuredIPdu.FreshnessValueLength         = msg.SCP_FreshnessValueLength;
                    arISecuredIPdu.FreshnessValueTxLength       = msg.SCP_FreshnessValueTxLength;
                    // The algorithm is stored as the ToString form of the attribute value.
                    arISecuredIPdu.FreshnessAlgorithm           = msg.SCA_FreshnessAlgorithm.ToString();

                    // Only the secured IPdu is mapped into the frame. The signal IPdu of a Sec
                    // frame is not mapped, and its PDU triggering is not linked to the frame
                    // triggering either.
                    createPduToFrameMapping(arCanFrame, arISecuredIPdu);

                    string pduTriggeringName = "PT_" + iPduNameLong;
                    // The triggering is PT_ plus frame plus _Sc. The Rx and Tx security steps look
                    // it up by this name to attach their ports.
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arISecuredIPdu);
                    
                    if (arPduTriggering == null)
                    {
                        continue;
                    }
                    else
                    {
                        createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);
                    }

                    /* Adapt signal IPdu length for computing last signal positions */
                    payloadLength -= ((msg.SCP_AuthInfoTxLength.HasValue ? msg.SCP_AuthInfoTxLength.Value : 0L)
                                  +  (msg.SCP_FreshnessValueTxLength.HasValue ? msg.SCP_FreshnessValueTxLength.Value : 0L)) / 8;
                }

                // For Sec frames, payloadLength has just been reduced by the authentication and
                // freshness Tx lengths. These are given in bits and divided by 8 with integer
                // division. A payload of 16 with 24 and 8 bits gives 16 - 4 = 12; with 20 and 0
                // bits it gives 16 - 2 = 14, dropping the odd bits. Signal IPdus are created for
                // Sig, SigJ1939, SigPhysReq and Sec frames.
                if (msgType == MessageType.Sig || msgType == MessageType.SigJ1939 ||
                    msgType == MessageType.SigPhysReq || msgType == MessageType.Sec)
                {
                    IISignalIPdu arISignalIPdu;
                    // The signal IPdu takes the frame name. This lets the node stage and the
                    // bidirectional check find it by frame name.
                    arISignalIPdu = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength, messageProperties);
                    if (arISignalIPdu == null)
                    {
                        continue;
                    }

                    setAttributes(msg, arISignalIPdu);

                    // Only Sig and SigJ1939 signal IPdus go directly into the frame. SigPhysReq is
                    // carried by the NPdu and Sec by the secured IPdu, so their triggering is not
                    // linked to the frame triggering here. The node stage registers these kinds
                    // with a null frame triggering.
                    if (msgType == MessageType.Sig || msgType == MessageType.SigJ1939)
                    {
                        createPduToFrameMapping(arCanFrame, arISignalIPdu);
                    }

                    // The signal IPdu triggering is PT_ plus the frame name. This is the name the
                    // node stage's interaction-layer ports use for all these types.
                    string pduTriggeringName = "PT_" + dbCanFrame.Name;
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arISignalIPdu);
                    
                    if (arPduTriggering == null)
                    {
                        continue;
                    }
                    else if (msgType == MessageType.Sig || msgType == MessageType.SigJ1939)
                    {
                        createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);
                    }

                    // J1939 details are added only for SigJ1939 frames on clusters flagged J1939.
                    if (arCluster.J1939 && msgType == MessageType.SigJ1939)
                    {
                        J1939.Instance.SetPdus(attributes, dbCanBus, suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, dbCanFrame, msg, arISignalIPdu, arSystemManager);
                    }

                    // SigPhysReq depends on the NPdu from the TP switch above. If that NPdu is
                    // missing, the frame is abandoned and its signal IPdu keeps no signals.
                    if (msgType == MessageType.SigPhysReq)
                    {
                        string nPduName = dbCanFrame.Name + "_Tp";
                        // GetNPdu uses the same name and suffix as the TP switch, so it finds the
                        // NPdu only if that step succeeded.
                        INPdu arNPdu = arSystemManager.GetNPdu(nPduName, suffixFrame);

                        if (arNPdu == null)
                        {
                            continue;
                        }

                        arISignalIPdu.TransmitPdu = arNPdu;
                    }

                    // The secured IPdu created above receives this signal IPdu's PDU triggering as
                    // its payload.
                    if (msgType == MessageType.Sec)
                    {
                        string nPduName = dbCanFrame.Name + "_Sc";
                        // The secured IPdu is fetched back by its name, frame plus _Sc with
                        // suffixFrame. If it cannot be found, the frame is abandoned before any
                        // signals are mapped.
                        ISecuredIPdu arSecuredIPdu = arSystemManager.GetSecuredIPdu(nPduName, suffixFrame);

                        if (arSecuredIPdu == null)
                        {
                            continue;
                        }

                        arSecuredIPdu.Payload = arPduTriggering;

                        // When the security fields take the whole payload (reduced length 0), a
                        // placeholder is mapped instead of the frame signals. It is an ISignal
                        // named null, of a uint8 base type, at bit 0, most significant byte first,
                        // with its own triggering. The base type and the null system signal are
                        // reused when they already exist, so each is created at most once per
                        // system manager.
                        if (payloadLength == 0)
                        {
                            string uint8 = "uint8";
                            ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(uint8);

                            if (arSwBaseType == null)
                            {
                                arSwBaseType = arSystemManager.CreateSwBaseType(
                                    PACKAGE_DATATYPE, uint8, "", 8, null, BaseTypeEncoding.None);

                                if (arSwBaseType == null)
                                {
                                    continue;
                                }

                                // The FIXED_LENGTH category is set only on a base type created
                                // here. An existing uint8 base type keeps its category.
                                arSwBaseType.Category = "FIXED_LENGTH";
                            }

                            string iSignalName = "null";
                            Model40.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(iSignalName);

                            if (arSystemSignal == null)
                            {
                                arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, iSignalName, "", false, null, null, null);

                                if (arSystemSignal == null)
                                {
                                    continue;
                                }
                            }

                            IISignal arISignal = arSystemManager.CreateISignal(
                                PACKAGE_ISIGNAL, iSignalName, suffixPdu, "", DataTypePolicy.Override, null, null, 0L, arSwBaseType, null, null, null, arSystemSignal);

                            if (arISignal == null)
                            {
                                continue;
                            }

                            IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.CreateISignalToIPduMapping(iSignalName, "", arISignal, ByteOrder.MostSignificantByteFirst, 0L, null);

                            if (arISignalToIPduMapping == null)
                            {
                                continue;
                            }

                            // The placeholder's triggering uses null in place of the signal name,
                            // giving ST_null_o plus the frame name. The node stage rebuilds this
                            // name after renaming the first signal of such a frame to null.
                            string signalTriggeringName = "ST_" + iSignalName + "_o" + dbCanFrame.Name;
                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringName, "", arISignal);

                            if (arSignalTriggering == null)
                            {
                                continue;
                            }

                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);

                            if (arISignalTriggeringRefConditional == null)
                            {
                                continue;
                            }
                        }
                    }

                    // When attributes.ContainsSC_Message is set, the SCA_ values are copied onto
                    // every signal IPdu converted here, not only onto Sec frames.
                    if (attributes.ContainsSC_Message)
                    {
                        arISignalIPdu.Challenge    = msg.SCA_Challenge;
                        arISignalIPdu.Counter      = msg.SCA_Counter;
                        arISignalIPdu.ResetCounter = msg.SCA_ResetCounter;
                        arISignalIPdu.Response     = msg.SCA_Response;
                        arISignalIPdu.TripCounter  = msg.SCA_TripCounter;
                    }

                    // Update signals are skipped in this first pass and handled after every
                    // regular signal and signal group of the frame is mapped. They only set
                    // UpdateIndicationBitPosition on mappings that must already exist.
                    bool isUpdateChecked = false;

                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                    {
                        // Mapped entries without a signal object are ignored in both passes.
                        ISignal dbSignal = dbMappedSignal.Signal;

                        if (dbSignal == null)
                        {
                            continue;
                        }
                        else if (isUpdateSignal(dbSignal))
                        {
                            isUpdateChecked = true;
                            continue;
                        }

                        // getSignalName gives the model name of the signal for this frame. The
                        // node stage calls it again with the same arguments, and the ports it
                        // creates find their triggerings only if the names agree.
                        String signalName = getSignalName(dbCanFrame, dbSignal);
                        DbcAttrSignal signal = attributes.GetValues(dbSignal);

                        // ChecksumEnable becomes true as soon as one signal has type CHK. It
                        // becomes false only when a signal has a function type and nothing was set
                        // before; signals without a type leave it null. A non-CHK signal followed
                        // by a CHK signal gives false, then true; a CHK signal followed by a
                        // non-CHK one stays true.
                        if (signal.GenSigFuncType.HasValue)
                        {
                            if (signal.GenSigFuncType.Value == SigFuncType.CHK)
                            {
                                arISignalIPdu.ChecksumEnable = true;
                            }
                            if (!arISignalIPdu.ChecksumEnable.HasValue)
                            {
                                arISignalIPdu.ChecksumEnable = false;
                            }
                        }

                        // Sec signals that start at or beyond the shortened length are dropped.
                        // With Length 12 bytes the limit is bit 96, so a signal at bit 100 is not
                        // mapped, while one at bit 40 is.
                        if (msgType == MessageType.Sec && getStartPosition(dbMappedSignal) >= 8 * arISignalIPdu.Length)
                        {
                            continue;
                        }

                        // The init value comes from getInitValue. If the ISignal cannot be
                        // created, only this signal is skipped.
                        IISignal arISignal = createISignal(dbCanFrame, dbSignal, getInitValue(dbSignal), signalName, suffixPdu, arSystemManager);
                        if (arISignal == null)
                        {
                            continue;
                        }

                        // The mapping records the signal's start bit and byte order, as read from
                        // the database mapping.
                        IISignalToIPduMapping mapping = createISignalToIPduMapping(
                            dbCanFrame, arISignalIPdu, signalName, "", arISignal, getByteOrder(dbMappedSignal), getStartPosition(dbMappedSignal));

                        // NmFunction and AnmSignal are set only on mappings that were created. The
                        // signal triggering below is created even when the mapping failed.
                        if (mapping != null)
                        {
                            if (signal.GenSigSpecialFunction != "")
                            {
                                mapping.NmFunction = signal.GenSigSpecialFunction;
                            }

                            if (signal.MmAnSignal == true)
                            {
                                mapping.AnmSignal = true;
                            }
                        }

                        // Signal triggerings are named ST_ plus signal name plus _o plus frame
                        // name, for example ST_Speed_oMsg1. The node stage rebuilds this name to
                        // attach signal ports. Each triggering is referenced from the PDU
                        // triggering of this signal IPdu.
                        string signalTriggeringName = "ST_" + signalName + "_o" + dbCanFrame.Name;
                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringName, "", arISignal);

                        if (arSignalTriggering == null)
                        {
                            continue;
                        }

                        IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);
                    }

                    // Signal groups are created after the plain signals and before update
                    // handling, so group mappings can also receive update bit positions.
                    createSignalGroupISignals(dbCanFrame, arISignalIPdu, suffixPdu, arCanPhysicalChannel, arSystemManager);

                    // A second pass over the same mapped signals, run only when the first pass
                    // found an update signal.
                    if (isUpdateChecked)
                    {
                        foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                        {
                            ISignal dbSignal = dbMappedSignal.Signal;

                            if (dbSignal == null || !isUpdateSignal(dbSignal))
                            {
                                continue;
                            }

                            String signalName = getSignalName(dbCanFrame, dbSignal);

                            string updateName = dbCanFrame.Name;
                            // An update definition registered under the frame name and the update
                            // signal name lists which signals and groups it flags. Each listed one
                            // gets the update signal's start bit. Unknown names are reported as
                            // errors but do not stop the loop.
                            ISignalUpdateDefinition arISignalUpdateDefinition = xtSystemManager.GetSignalUpdateDefinition(updateName, signalName);
                            if (arISignalUpdateDefinition != null)
                            {
                                foreach (DbExtension.ISystemSignal arUpdateSignal in arISignalUpdateDefinition.UpdatedSignals)
                                {
                                    // Updated signals are found by short name among this IPdu's
                                    // mappings. A mapping whose ISignal is null counts as not
                                    // found.
                                    IISignalToIPduMapping mapping = arISignalIPdu.GetISignalToIPduMapping(arUpdateSignal.ShortName);

                                    if (mapping == null || mapping.ISignal == null)
                                    {
                                        VConsole.WriteError("Signal {0} not found", arUpdateSignal.ShortName);
                                        VConsole.AppndError("Cannot select updated signal {0}.{1}", updateName, arUpdateSignal.ShortName);
                                    }
                                    else
                                    {
                                        // The update indication bit is the start position of the
                                        // update signal itself. All signals flagged by one update
                                        // signal therefore share the same bit position.
                                        mapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                                    }
                                }

                                foreach (DbExtension.ISystemSignalGroup arUpdateSignalGroup in arISignalUpdateDefinition.UpdatedSignalGroups)
                                {
                                    IISignalToIPduMapping mapping = arISignalIPdu.GetISignalToIPduMapping(arUpdateSignalGroup.ShortName);
                                    // Group mappings may be named with or without the SG_ prefix.
                                    // A group listed as Lights is searched as Lights and then as
                                    // SG_Lights; a group listed as SG_Lights is searched only
                                    // once.
                                    if (mapping == null && !arUpdateSignalGroup.ShortName.StartsWith("SG_"))
                                    {
                                        mapping = arISignalIPdu.GetISignalToIPduMapping("SG_" + arUpdateSignalGroup.ShortName);
                                    }

                                    if (mapping == null || mapping.ISignalGroup == null)
                                    {
                                        VConsole.WriteError("Signal group {0} not found", arUpdateSignalGroup.ShortName);
                                        VConsole.AppndError("Cannot select updated signal group {0}.{1}", updateName, arUpdateSignalGroup.ShortName);
                                    }
                                    else
                                    {
                                        mapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                                    }
                                }
                                // When an explicit definition exists, the fallback lookup below is
                                // skipped for this update signal.
                                continue;
                            }

                            // Without a definition, getISignalToIPduMapping picks the mapping tied
                            // to the update signal. A missing mapping only produces a warning.
                            IISignalToIPduMapping dbMappedSystemSignal = getISignalToIPduMapping(dbCanFrame, arISignalIPdu, dbSignal);
                            if (dbMappedSystemSignal == null)
                            {
                                VConsole.WriteWarning("Update signal {0}.{1} has no associated signal or signal group", updateName, signalName);
                            }
                            else
                            {
                                dbMappedSystemSignal.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                            }
                        }
                    }
                }

                // Multiplexed frames use only the first entry of MultiplexorSignals as the
                // selector. A null selector signal leaves the frame without a multiplexed IPdu.
                // The multiplexed IPdu records the selector's byte order, bit count and start bit.
                if (msgType == MessageType.Mx)
                {
                    IMappedSignal dbMxMappedSignal = dbCanFrame.MultiplexorSignals[0];
                    ISignal dbMxSignal = dbMxMappedSignal.Signal;
                    if (dbMxSignal != null)
                    {
                        String mxSignalName = getSignalName(dbCanFrame, dbMxSignal);

                        // The multiplexed IPdu is named after the frame and gets the full
                        // payloadLength. Its part IPdus created below also get the full length.
                        IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.CreateMultiplexedIPdu(
                            PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength, getByteOrder(dbMxMappedSignal), (long)dbMxSignal.Bitcount, getStartPosition(dbMxMappedSignal), null, 0);

                        if (arMultiplexedIPdu != null)
                        {
                            // Only the multiplexed IPdu is mapped into the frame. Its static and
                            // dynamic part IPdus are reached through their own PDU triggerings,
                            // which are not linked to the frame triggering.
                            createPduToFrameMapping(arCanFrame, arMultiplexedIPdu);

                            string mxPduTriggeringName = "PT_" + dbCanFrame.Name;
                            IPduTriggering pduTriggering = arCanPhysicalChannel.CreatePduTriggering(mxPduTriggeringName, "", arMultiplexedIPdu);

                            if (pduTriggering != null)
                            {
                                // The multiplexed IPdu's triggering PT_ plus frame name is linked
                                // to the frame triggering. If this triggering cannot be created,
                                // the whole multiplexed content of the frame is skipped.
                                createPduTriggeringRefConditional(arCanFrameTriggering, pduTriggering);

                                // The part IPdus below copy MetaDataLength and J1939Requestable
                                // from the multiplexed IPdu after this call.
                                if (arCluster.J1939)
                                {
                                    J1939.Instance.SetPdus(attributes, dbCanBus, suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, dbCanFrame, msg, arMultiplexedIPdu, arSystemManager);
                                }

                                bool isUpdateChecked = false;

                                // Dynamic part. Each multiplexed signal is placed in one signal
                                // IPdu per selector value returned by getMultiplexorValues. Update
                                // signals only set the shared flag and are handled after the
                                // static part.
                                foreach (IMappedSignal dbMappedSignal in dbMxMappedSignal.MultiplexedSignals)
                                {
                                    ISignal dbSignal = dbMappedSignal.Signal;

                                    if (dbSignal == null)
                                    {
                                        continue;
                                    }
                                    else if (isUpdateSignal(dbSignal))
                                    {
                                        isUpdateChecked = true;
                                        continue;
                                    }

                                    String signalName = getSignalName(dbCanFrame, dbSignal);
                                    DbcAttrSignal signal = attributes.GetValues(dbSignal);

                                    // The same ChecksumEnable rule as for plain signal IPdus,
                                    // applied to the multiplexed IPdu.
                                    if (signal.GenSigFuncType.HasValue)
                                    {
                                        if (signal.GenSigFuncType.Value == SigFuncType.CHK)
                                        {
                                            arMultiplexedIPdu.ChecksumEnable = true;
                                        }
                                        if (!arMultiplexedIPdu.ChecksumEnable.HasValue)
                                        {
                                            arMultiplexedIPdu.ChecksumEnable = false;
                                        }
                                    }

                                    // The dynamic part is created on the first regular multiplexed
                                    // signal. If creation fails, only that signal is skipped, and
                                    // the next signal tries again.
                                    IDynamicPart dynamicPart = arMultiplexedIPdu.DynamicPart;
                                    if (dynamicPart == null)
                                    {
                                        dynamicPart = arMultiplexedIPdu.CreateDynamicPart();

                                        if (dynamicPart == null)
                                        {
                                            continue;
                                        }
                                    }

                                    foreach (long dbSelectorValue in getMultiplexorValues(dbMappedSignal))
                                    {
                                        // getMultiplexorSuffix gives a suffix for the selector
                                        // signal and value. It is used in both the part IPdu name
                                        // and the selector copy name.
                                        string suffixSelector = getMultiplexorSuffix(dbMxSignal, dbSelectorValue);

                                        IISignalIPdu arSignalIPdu = null;
                                        IPduTriggering arPduTriggering = null;

                                        // Alternatives are keyed by selector value. The first
                                        // signal with value 3 creates the IPdu (frame name plus
                                        // the selector suffix), the selector copy and the
                                        // triggerings. Every later signal with value 3 reuses that
                                        // IPdu and finds its PT_ triggering by short name.
                                        IDynamicPartAlternative dynamicPartAlternative = dynamicPart.GetDynamicPartAlternative(dbSelectorValue);
                                        if (dynamicPartAlternative == null)
                                        {
                                            string iPduNameLong = dbCanFrame.Name + suffixSelector;

                                            // Each alternative IPdu gets the full payloadLength
                                            // and the frame attributes through setAttributes.
                                            arSignalIPdu = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, iPduNameLong, suffixFrame, "", payloadLength, messageProperties);

                                            if (arSignalIPdu == null)
                                            {
                                                continue;
                                            }

                                            setAttributes(msg, arSignalIPdu);

                                            // The alternative is created with the selector value
                                            // as its key, so GetDynamicPartAlternative finds it
                                            // for later signals with the same value.
                                            dynamicPartAlternative = dynamicPart.CreateDynamicPartAlternative(arSignalIPdu, false, dbSelectorValue);

                                            if (dynamicPartAlternative == null)
                                            {
                                                continue;
                                            }

                                            string pduTriggeringName = "PT_" + iPduNameLong;
                                            arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arSignalIPdu);

                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }

                                            // On J1939 clusters each alternative inherits
                                            // MetaDataLength and J1939Requestable from the
                                            // multiplexed IPdu.
                                            if (arCluster.J1939)
                                            {
                                                arSignalIPdu.MetaDataLength = arMultiplexedIPdu.MetaDataLength;
                                                arSignalIPdu.J1939Requestable = arMultiplexedIPdu.J1939Requestable;
                                            }

                                            // Each alternative carries its own copy of the
                                            // selector signal. The copy is named selector name
                                            // plus suffix, is created with the selector value as
                                            // its init value, and is mapped at the selector's bit
                                            // position. The mapping keeps the plain selector name;
                                            // the triggering is ST_ plus selector name plus _o
                                            // plus the alternative's short name.
                                            String dynamicPartName = mxSignalName + suffixSelector;
                                            IISignal dynamicPartSignal = createISignal(dbCanFrame, dbMxSignal, dbSelectorValue, dynamicPartName, suffixPdu, arSystemManager);

                                            if (dynamicPartSignal == null)
                                            {
                                                continue;
                                            }

                                            createISignalToIPduMapping(
                                                dbCanFrame, arSignalIPdu, mxSignalName, "", dynamicPartSignal, getByteOrder(dbMxMappedSignal), getStartPosition(dbMxMappedSignal));

                                            string signalTriggeringName = "ST_" + mxSignalName + "_o" + arSignalIPdu.ShortName;
                                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringName, "", dynamicPartSignal);

                                            if (arSignalTriggering == null)
                                            {
                                                continue;
                                            }

                                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional;
                                            arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);

                                            if (arISignalTriggeringRefConditional == null)
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            // On the reuse path, the alternative's IPdu and its
                                            // PT_ triggering must both exist. Otherwise this
                                            // selector value is skipped for the current signal
                                            // only.
                                            arSignalIPdu = dynamicPartAlternative.IPdu;
                                            if (arSignalIPdu == null)
                                            {
                                                continue;
                                            }

                                            string myArSignalIPdu = arSignalIPdu.ShortName;
                                            string pduTriggeringName = "PT_" + myArSignalIPdu;

                                            arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }
                                        }

                                        // The multiplexed signal is created once per selector
                                        // value, with the suffix in its name, but is mapped under
                                        // its plain name. Its triggering name uses the alternative
                                        // IPdu's short name, not the frame name.
                                        string staticPartName = signalName + suffixSelector;
                                        IISignal staticPartSignal = createISignal(dbCanFrame, dbSignal, getInitValue(dbSignal), staticPartName, suffixPdu, arSystemManager);

                                        if (staticPartSignal != null)
                                        {
                                            createISignalToIPduMapping(
                                                dbCanFrame, arSignalIPdu, signalName, "", staticPartSignal, getByteOrder(dbMappedSignal), getStartPosition(dbMappedSignal));

                                            string signalTriggeringName = "ST_" + signalName + "_o" + arSignalIPdu.ShortName;
                                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringName, "", staticPartSignal);

                                            if (arSignalTriggering != null)
                                            {
                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);
                                            }
                                        }
                                    }
                                }

                                // The alternative at index 0 is flagged as the initial dynamic
                                // part. Nothing is flagged when the dynamic part has no
                                // alternatives.
                                if (arMultiplexedIPdu.DynamicPart != null && arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives.Count > 0)
                                {
                                    arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives[0].InitialDynamicPart = true;
                                }

                                // Static part. Signals that are neither multiplexor nor
                                // multiplexed go into one signal IPdu. It is created, with its
                                // triggering, on the first such signal and reused afterwards.
                                // Update signals here also only set the flag.
                                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                                {
                                    if (dbMappedSignal.IsMultiplexor || dbMappedSignal.IsMultiplexed)
                                    {
                                        continue;
                                    }

                                    ISignal dbSignal = dbMappedSignal.Signal;

                                    if (dbSignal == null)
                                    {
                                        continue;
                                    }
                                    else if (isUpdateSignal(dbSignal))
                                    {
                                        isUpdateChecked = true;
                                        continue;
                                    }

                                    String signalName = getSignalName(dbCanFrame, dbSignal);

                                    IISignalIPdu arSignalIPdu = null;
                                    IPduTriggering arPduTriggering = null;

                                    // The static part is read again for each signal, so after the
                                    // first creation every later static signal takes the reuse
                                    // path.
                                    IStaticPart staticPart = arMultiplexedIPdu.StaticPart;
                                    if (staticPart == null)
                                    {
                                        // The static IPdu is named frame plus _Mx, with
                                        // suffixFrame. It gets the full payloadLength and the
                                        // frame attributes.
                                        string iPduNameLong = dbCanFrame.Name + "_Mx";

                                        arSignalIPdu = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, iPduNameLong, suffixFrame, "", payloadLength, messageProperties);

                                        if (arSignalIPdu == null)
                                        {
                                            continue;
                                        }

                                        setAttributes(msg, arSignalIPdu);

                                        staticPart = arMultiplexedIPdu.CreateStaticPart(arSignalIPdu);
                                        if (staticPart == null)
                                        {
                                            continue;
                                        }

                                        string pduTriggeringName = "PT_" + iPduNameLong;
                                        arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arSignalIPdu);

                                        if (arPduTriggering == null)
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        arSignalIPdu = staticPart.IPdu;
                                        if (arSignalIPdu == null)
                                        {
                                            continue;
                                        }

                                        string myArSignalIPdu = arSignalIPdu.ShortName;
                                        string pduTriggeringName = "PT_" + myArSignalIPdu;
                                        arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

                                        if (arPduTriggering == null)
                                        {
                                            continue;
                                        }
                                    }

                                    // Static signals are created as signal name plus _Mx but
                                    // mapped under the plain name. Their triggering is named after
                                    // the static IPdu's short name.
                                    string staticPartSignalName = signalName + "_Mx";
                                    IISignal staticPartSignal = createISignal(dbCanFrame, dbSignal, getInitValue(dbSignal), staticPartSignalName, suffixPdu, arSystemManager);

                                    if (staticPartSignal != null)
                                    {
                                        createISignalToIPduMapping(
                                            dbCanFrame, arSignalIPdu, signalName, "", staticPartSignal, getByteOrder(dbMappedSignal), getStartPosition(dbMappedSignal));

                                        string signalTriggeringName = "ST_" + signalName + "_o" + arSignalIPdu.ShortName;
                                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringName, "", staticPartSignal);

                                        if (arSignalTriggering != null)
                                        {
                                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);
                                        }
                                    }
                                }

                                // Signal groups of a multiplexed frame are handled by the
                                // multiplexed variant of the group helper, after both parts exist.
                                createSignalGroupISignalsMx(dbCanFrame, arMultiplexedIPdu, suffixPdu, arCanPhysicalChannel, arSystemManager);

                                // Update handling for multiplexed frames skips the multiplexor. It
                                // visits each signal IPdu that getISignalIPdus returns for the
                                // update signal, so the update bit is set in each part that
                                // carries it.
                                if (isUpdateChecked)
                                {
                                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                                    {
                                        if (dbMappedSignal.IsMultiplexor)
                                        {
                                            continue;
                                        }

                                        ISignal dbSignal = dbMappedSignal.Signal;

                                        if (dbSignal == null || !isUpdateSignal(dbSignal))
                                        {
                                            continue;
                                        }

                                        String signalName = getSignalName(dbCanFrame, dbSignal);

                                        foreach (IISignalIPdu arTpSignalIPdu in getISignalIPdus(arMultiplexedIPdu, dbMappedSignal))
                                        {
                                            string updateName = dbCanFrame.Name;
                                            // The definition is looked up by frame name first,
                                            // then by the part IPdu's short name. Definitions
                                            // written for one specific alternative therefore also
                                            // match.
                                            ISignalUpdateDefinition arISignalUpdateDefinition = xtSystemManager.GetSignalUpdateDefinition(updateName, signalName);
                                            if (arISignalUpdateDefinition == null)
                                            {
                                                arISignalUpdateDefinition = xtSystemManager.GetSignalUpdateDefinition(arTpSignalIPdu.ShortName, signalName);
                                            }

                                            if (arISignalUpdateDefinition != null)
                                            {
                                                foreach (DbExtension.ISystemSignal arUpdateSignal in arISignalUpdateDefinition.UpdatedSignals)
                                                {
                                                    IISignalToIPduMapping mapping = arTpSignalIPdu.GetISignalToIPduMapping(arUpdateSignal.ShortName);

                                                    if (mapping == null || mapping.ISignal == null)
                                                    {
                                                        VConsole.WriteError("Signal {0} not found", arUpdateSignal.ShortName);
                                                        VConsole.AppndError("Cannot select updated signal {0}.{1}", updateName, arUpdateSignal.ShortName);
                                                    }
                                                    else
                                                    {
                                                        mapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                                                    }
                                                }

                                                foreach (DbExtension.ISystemSignalGroup arUpdateSignalGroup in arISignalUpdateDefinition.UpdatedSignalGroups)
                                                {
                                                    IISignalToIPduMapping mapping = arTpSignalIPdu.GetISignalToIPduMapping(arUpdateSignalGroup.ShortName);
                                                    if (mapping == null && !arUpdateSignalGroup.ShortName.StartsWith("SG_"))
                                                    {
                                                        mapping = arTpSignalIPdu.GetISignalToIPduMapping("SG_" + arUpdateSignalGroup.ShortName);
                                                    }

                                                    if (mapping == null || mapping.ISignalGroup == null)
                                                    {
                                                        VConsole.WriteError("Signal group {0} not found", arUpdateSignalGroup.ShortName);
                                                        VConsole.AppndError("Cannot select updated signal group {0}.{1}", updateName, arUpdateSignalGroup.ShortName);
                                                    }
                                                    else
                                                    {
                                                        mapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                                                    }
                                                }
                                                continue;
                                            }

                                            IISignalToIPduMapping dbMappedSystemSignal = getISignalToIPduMapping(dbCanFrame, arTpSignalIPdu, dbSignal);
                                            if (dbMappedSystemSignal == null)
                                            {
                                                VConsole.WriteWarning("Update signal {0}.{1} has no associated signal or signal group", updateName, signalName);
                                            }
                                            else
                                            {
                                                dbMappedSystemSignal.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                                            }
                                        }
                                    }
                                }

                                // Segment positions of the static and dynamic parts are computed
                                // with the selector byte order. One specific Oem value forces
                                // MostSignificantByteLast. A false result means multiplexed and
                                // plain signals overlap; it is reported, but the PDU stays in
                                // place.
                                ByteOrder selectorFieldByteOrder = oem == Oem.Calrera ? ByteOrder.MostSignificantByteLast : arMultiplexedIPdu.SelectorFieldByteOrder;

                                if (!arMultiplexedIPdu.ComputeSegmentPositions(selectorFieldByteOrder))
                                {
                                    VConsole.WriteError("DBC message {0} multiplexed signals and non-multiplexed signals are overlapping", dbCanFrame.Name);
                                }
                            }
                        }
                    }
                }

                // The remaining PDU kinds are mutually exclusive. Appl gets a user-defined PDU;
                // ApplJ1939 and Mx2 get a user-defined IPdu; J1939Dcm, diagnostic, OvTp,
                // DcmUudtRsp, Nm and Xcp frames each get their own kind of PDU.
                if (msgType == MessageType.Appl)
                {
                    // The Appl user-defined PDU gets the full payloadLength and takes CddType from
                    // the attributes before it is mapped into the frame.
                    IUserDefinedPdu arUserDefinedPdu = arSystemManager.CreateUserDefinedPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength);

                    if (arUserDefinedPdu != null)
                    {
                        arUserDefinedPdu.CddType = msg.CddType;
                        createPduToFrameMapping(arCanFrame, arUserDefinedPdu);

                        string pduTriggeringName = "PT_" + dbCanFrame.Name;
                        IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arUserDefinedPdu);

                        if (arPduTriggering != null)
                        {
                            createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);
                        }
                    }
                }
                else if (msgType == MessageType.ApplJ1939 || msgType == MessageType.Mx2)
                {
                    IUserDefinedIPdu arUserDefinedIPdu = arSystemManager.CreateUserDefinedIPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength);
					
                    if (arUserDefinedIPdu != null)
                    {
                        createPduToFrameMapping(arCanFrame, arUserDefinedIPdu);

                        string pduTriggeringName = "PT_" + dbCanFrame.Name;
                        IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arUserDefinedIPdu);
                        
                        if (arPduTriggering != null)
                        {
                            createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);

                            if (arCluster.J1939)
                            {
                                J1939.Instance.SetPdus(attributes, dbCanBus, suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, dbCanFrame, msg, arUserDefinedIPdu, arSystemManager);
                                J1939.Instance.SetPdurIPduGroups(dbCanFrame, arUserDefinedIPdu);
                            }

                            // Mx2 frames get their multiplexed part IPdus from the CDD helper,
                            // only after the container IPdu has a triggering.
                            if (msgType == MessageType.Mx2)
                            {
                                CDD.Instance.CreateMultiplexedPartIPdus(this, arCluster, arCanPhysicalChannel, dbCanFrame, arUserDefinedIPdu, arSystemManager);
                            }
                        }
                    }
                }
                else if (msgType == MessageType.J1939Dcm)
                {
                    // J1939Dcm frames get a J1939 diagnostic IPdu, whose message type comes from
                    // the J1939 helper. On AR40 they instead get a plain signal IPdu with the
                    // frame attributes. Either way the IPdu is mapped into the frame and triggered
                    // under PT_ plus the frame name.
                    IIPdu arDiagnosticIPdu = null;

                    /* As of AR4.2 extends J1939 diagnostic messages from RUNTIMEDATA to logic layer */
                    if (!arSystemManager.AR40)
                    {
                        arDiagnosticIPdu = arSystemManager.CreateJ1939DcmIPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength, J1939.Instance.GetDiagnosticMessageType(dbCanFrame));

                        if (arDiagnosticIPdu == null)
                        {
                            continue;
                        }
                        createPduToFrameMapping(arCanFrame, arDiagnosticIPdu);
                    }
                    else
                    {
                        arDiagnosticIPdu = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength, messageProperties);
                        if (arDiagnosticIPdu == null)
                        {
                            continue;
                        }
                        setAttributes(msg, (IISignalIPdu)arDiagnosticIPdu);
                        createPduToFrameMapping(arCanFrame, arDiagnosticIPdu);
                    }

                    string pduTriggeringName = "PT_" + dbCanFrame.Name;
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arDiagnosticIPdu);

                    if (arPduTriggering != null)
                    {
                        createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);

                        if (arCluster.J1939)
                        {
                            J1939.Instance.SetPdus(attributes, dbCanBus, suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, dbCanFrame, msg, arDiagnosticIPdu, arSystemManager);
                        }
                    }
                }
                else if (msgType == MessageType.DcmPhysReq ||
                         msgType == MessageType.DcmFuncReq ||
                         msgType == MessageType.DcmBothReq ||
                         msgType == MessageType.DcmPhysRsp)
                {
                    // Diagnostic request and response frames reuse the NPdu and PT_ triggering
                    // created in the TP switch. If either is missing, the frame ends here.
                    string nPduNameLong = dbCanFrame.Name + "_Tp";
                    INPdu nPdu = arSystemManager.GetNPdu(nPduNameLong, suffixFrame);
                    if (nPdu == null)
                    {
                        continue;
                    }

                    string pduTriggeringName = "PT_" + nPduNameLong;
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);
                    if (arPduTriggering == null)
                    {
                        continue;
                    }

                    // createDcmIPdus is called with the NPdu. Each IPdu that getDcmIPdus then
                    // returns gets a PT_ triggering named after its short name.
                    createDcmIPdus(msgType, dbCanFrame, suffixFrame, nPdu, xtSystemManager, arSystemManager);
                    foreach (IDcmIPdu arIPdu in getDcmIPdus(msgType, dbCanFrame, suffixFrame, xtSystemManager, arSystemManager))
                    {
                        string pduTriggeringNameS = "PT_" + arIPdu.ShortName;
                        IPduTriggering arPduTriggeringS = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringNameS, "", arIPdu);
                        if (arPduTriggeringS != null)
                        {
                            // Each diagnostic IPdu triggering copies the CanFD flag of the NPdu
                            // triggering. A failed triggering is skipped without further effect.
                            arPduTriggeringS.CanFD = arPduTriggering.CanFD;
                        }
                    }

                    // On AR42_00043 CAN FD clusters, FD diagnostic messages without DiagFdOnly
                    // also get a CAN 2.0 frame from the CanFD helper, fed with the same diagnostic
                    // IPdus. This four-part condition guards every CAN 2.0 call in the node stage
                    // as well.
                    if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                    {
                        CanFD.Instance.CreateCan20Frame(suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, getDcmIPdus(msgType,dbCanFrame,suffixFrame, xtSystemManager, arSystemManager), arSystemManager);
                    }
                }
                else if (msgType == MessageType.OvTpPhysReq ||
                         msgType == MessageType.OvTpFuncReq ||
                         msgType == MessageType.OvTpBothReq ||
                         msgType == MessageType.OvTpPhysRsp ||
                         msgType == MessageType.OvTp)
                {
                    string nPduNameLong = dbCanFrame.Name + "_Tp";
                    INPdu nPdu = arSystemManager.GetNPdu(nPduNameLong, suffixFrame);
                    if (nPdu == null)
                    {
                        continue;
                    }

                    string pduTriggeringName = "PT_" + nPduNameLong;
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);
                    if (arPduTriggering == null)
                    {
                        continue;
                    }

                    // All OvTp request and response kinds always get OvTp IPdus. Plain OvTp frames
                    // get them only when a transmitting node has an operation mode: SERVER sets
                    // createPdu, any other mode marks them internal, and nodes without a mode are
                    // ignored. A frame sent by one CLIENT node gets internal IPdus; one sent only
                    // by nodes without a mode gets none.
                    bool createPdu = !msgType.Equals(MessageType.OvTp);
                    bool isInternal = false;
                    if (!createPdu)
                    {
                        IEnumerable<ICANNode> dbCanNodes = dbCanFrame.TxCANNodes;
                        foreach (ICANNode dbCanNode in dbCanNodes)
                        {
                            // The attributes of each transmitting node are read in turn. With
                            // several transmitters, both flags can end up true.
                            DbcAttrCanNode nodeTP = attributes.GetValues(dbCanNode);
                            if (nodeTP.OvTpOperationMode.HasValue)
                            {
                                if (nodeTP.OvTpOperationMode.Equals(OvtpOperationMode.SERVER))
                                {
                                    createPdu = true;
                                }
                                else
                                {
                                    isInternal = true;
                                }
                            }
                        }
                    }
                    if (createPdu || isInternal)
                    {
                        // createOvTpIPdus is called with the NPdu. Each IPdu from getOvTpIPdus
                        // gets a triggering with the NPdu triggering's CanFD flag. If a triggering
                        // fails, only that IPdu is skipped, and it also does not get its
                        // IsInternal flag.
                        createOvTpIPdus(msgType, dbCanFrame, suffixFrame, nPdu, xtSystemManager, arSystemManager);
                        foreach (IOvTpIPdu arIPdu in getOvTpIPdus(msgType, dbCanFrame, suffixFrame, xtSystemManager, arSystemManager))
                        {
                            if (createPdu || isInternal)
                            {
                                string pduTriggeringNameS = "PT_" + arIPdu.ShortName;
                                IPduTriggering arPduTriggeringS = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringNameS, "", arIPdu);
                                if (arPduTriggeringS == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    arPduTriggeringS.CanFD = arPduTriggering.CanFD;
                                }

                            }
                            if (isInternal)
                            {
                                // IsInternal is set on each IPdu whose triggering was created,
                                // when a transmitter with a non-SERVER mode was found.
                                arIPdu.IsInternal = true;
                            }
                        }
                    }

                    // The CAN 2.0 frame for OvTp frames is requested even when no OvTp IPdus were
                    // created above. The helper receives whatever getOvTpIPdus returns.
                    if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                    {
                        List<IOvTpIPdu> arIPdus = getOvTpIPdus(msgType, dbCanFrame, suffixFrame, xtSystemManager, arSystemManager);
                        CanFD.Instance.CreateCan20FrameOvTp(suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, arIPdus, arSystemManager);
                    }
                }
                else if (msgType == MessageType.DcmUudtRsp)
                {
                    // A DcmUudtRsp frame becomes one diagnostic response IPdu of kind
                    // PhysicalUudt, mapped directly into the frame with no NPdu. Its CAN 2.0 frame
                    // call passes null instead of an IPdu list.
                    IDcmIPdu arIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength, DiagPduType.DiagResponse, TpCommunicationType.PhysicalUudt);
                    if (arIPdu != null)
                    {
                        createPduToFrameMapping(arCanFrame, arIPdu);

                        string pduTriggeringName = "PT_" + dbCanFrame.Name;
                        IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arIPdu);

                        if (arPduTriggering != null)
                        {
                            createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);

                            if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                            {
                                CanFD.Instance.CreateCan20Frame(suffixFrame, arCanPhysicalChannel, arCanFrameTriggering, null, arSystemManager);
                            }
                        }
                    }
                }
                else if (msgType == MessageType.Nm)
                {
                    // The NmPdu gets the full payloadLength. Osek is set when either NmMessage or
                    // NWMBotschaft is true.
                    INmPdu arNmPdu = arSystemManager.CreateNmPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength);
                    if (arNmPdu == null)
                    {
                        continue;
                    }

                    arNmPdu.Osek = msg.NmMessage || msg.NWMBotschaft;

                    // setNmUserData runs before the frame mapping and before the user-data count
                    // is tested, so any user data it attaches decides the branch below.
                    setNmUserData(cluster, dbCanFrame, suffixFrame, suffixPdu, arNmPdu, arSystemManager);

                    createPduToFrameMapping(arCanFrame, arNmPdu);

                    // When the NmPdu has user data, triggerings are created for each user-data
                    // IPdu and its mapped signals, and the NmPdu itself gets no PDU triggering. In
                    // the Tx loop the split is instead decided by whether the NmPdu has signal
                    // mappings of its own.
                    if (arNmPdu.NmUserDatas.Count > 0)
                    {
                        foreach (INmUserData arNmUserData in arNmPdu.NmUserDatas)
                        {
                            IISignalIPdu arSignalIPdu = arNmUserData.Data;
                            if (arSignalIPdu != null)
                            {
                                string pduTriggeringNameShort = "PT_" + arSignalIPdu.ShortName;
                                IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringNameShort, "", arSignalIPdu);

                                if (arPduTriggering != null)
                                {
                                    createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);

                                    foreach (IISignalToIPduMapping arISignalToIPduMapping in arSignalIPdu.ISignalToIPduMappings)
                                    {
                                        if (arISignalToIPduMapping.ISignal != null)
                                        {
                                            // User-data signal triggerings are named from the
                                            // mapping short name plus _o plus the IPdu short name,
                                            // not from getSignalName. The Tx loop rebuilds the
                                            // same pattern.
                                            string signalTriggeringNameShort = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arSignalIPdu.ShortName;
                                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringNameShort, "", arISignalToIPduMapping.ISignal);

                                            if (arSignalTriggering != null)
                                            {
                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);
                                            }
                                        }
                                    }                               
                                }
                            }
                        }
                        continue;
                    }

                    // Without user data, the NmPdu gets PT_ plus its short name and one signal
                    // triggering for each mapping that has an ISignal.
                    string pduTriggeringName = "PT_" + arNmPdu.ShortName;
                    IPduTriggering pduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arNmPdu);
                    
                    if (pduTriggering == null)
                    {
                        continue;
                    }
                    else
                    {
                        createPduTriggeringRefConditional(arCanFrameTriggering, pduTriggering);
                    }

                    foreach (IISignalToIPduMapping arISignalToIPduMapping in arNmPdu.ISignalToIPduMappings)
                    {
                        if (arISignalToIPduMapping.ISignal != null)
                        {
                            string signalTriggeringName = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arNmPdu.ShortName;
                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(signalTriggeringName, "", arISignalToIPduMapping.ISignal);

                            if (arSignalTriggering != null)
                            {
                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = pduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);
                            }
                        }
                    }
                }
                else if (msgType == MessageType.Xcp)
                {
                    // Xcp frames become an XcpPdu with the full payloadLength. It is mapped and
                    // triggered like the user-defined PDUs.
                    IXcpPdu arXcpPdu = arSystemManager.CreateXcpPdu(PACKAGE_PDU, dbCanFrame.Name, suffixFrame, "", payloadLength);
                    if (arXcpPdu != null)
                    {
                        createPduToFrameMapping(arCanFrame, arXcpPdu);

                        string pduTriggeringName = "PT_" + dbCanFrame.Name;
                        IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(pduTriggeringName, "", arXcpPdu);
                        if (arPduTriggering != null)
                        {
                            createPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering);
                        }
                    }
                }
            }

            /* Compute routing signatures */
            computeRoutingSignatures(dbCanBus, arCluster, arSystemManager);

            // Collects the names of bidirectional signal IPdus from the extension manager that
            // exist on this cluster. Signal IPdus carry the frame name, so the Rx loop compares
            // frame names against this list to accept nodes that both send and receive a frame.
            List<string> indicatedFrames = new List<string>();
            foreach (IBidirectionalPdu arBidirectionalPdu in xtSystemManager.BidirectionalPdus)
            {
                DbExtension.ISignalIPdu arSignalIPdu = arBidirectionalPdu.SignalIPdu;
                if (arSignalIPdu != null)
                {
                    string signalIPduName = arSignalIPdu.ShortName;

                    // Only bidirectional IPdus that exist on this cluster under suffixFrame are
                    // kept. IPdus of other clusters are ignored.
                    if (arSystemManager.GetISignalIPdu(signalIPduName, suffixFrame) != null)
                    {
                        indicatedFrames.Add(signalIPduName);
                    }
                }
            }

            /*
             * ECU INFRASTUCTURE LAYER
             */

            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                // Node stage, one iteration per node. Several nodes may resolve to one ECU name:
                // the first creates the ECU and the later ones reuse it. A continue at this level
                // skips the node entirely.
                String ecuName = getEcuName(dbCanNode, xtSystemManager);
                // An existing ECU of the same name is reused, for example one created for another
                // bus. A warning is written when the found instance has a different short name.
                IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(ecuName);
                if (arEcuInstance == null)
                {
                    // A new ECU takes the node comment. The OvTp settings below are copied only at
                    // creation, so a later node that resolves to the same ECU cannot change them.
                    arEcuInstance = arSystemManager.CreateEcuInstance(PACKAGE_ECU, ecuName, dbCanNode.Comment);
                    if (arEcuInstance == null)
                    {
                        continue;
                    }

                    DbcAttrCanNode node = attributes.GetValues(dbCanNode);

                    // A CLIENT mode is stored as CLIENT, and any other mode that is present is
                    // stored as SERVER. The ECU address is copied even when no mode is set.
                    if (node.OvTpOperationMode.HasValue)
                    {
                        if (node.OvTpOperationMode.Equals(OvtpOperationMode.CLIENT))
                        {
                            arEcuInstance.OvtpOperationMode = OvtpOperationMode.CLIENT;
                        }
                        else
                        {
                            arEcuInstance.OvtpOperationMode = OvtpOperationMode.SERVER;
                        }
                    }
                    arEcuInstance.OvtpEcuAddress = node.OvTpEcuAddress;
                }
                else if (arEcuInstance.ShortName != ecuName)
                {
                    VConsole.WriteWarning("ECUs {0} and {1} are assumed to be the same", ecuName, arEcuInstance.ShortName);
                }
                // Both registrations run for new and reused ECUs alike, so RegisterEcu is called
                // once per node that resolves to this ECU.
                arEcuInstance.RegisterEcu(arEcuInstance);
                arCluster.RegisterEcu(arEcuInstance);

                // When the node name differs from the ECU name, the ECU instance is also added
                // under the node name, unless that name already resolves to an ECU.
                String nodeName = getNodeName(dbCanNode, xtSystemManager);
                if ((nodeName != ecuName) && (arSystemManager.GetEcuInstance(nodeName) == null))
                {
                    arSystemManager.AddEcuInstance(nodeName, arEcuInstance);
                }

                // hasPort records that the ECU already had a connector named CN_ plus this cluster
                // name. This happens when an earlier node of this bus resolved to the same ECU.
                // Ports are then checked by name before creation, and an existing frame or PDU
                // port skips that frame for this node.
                bool hasPort = false;
                string communicationConnecterName = "CN_" + clName;
                ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(communicationConnecterName);
                if (arCanCommunicationConnector != null)
                {
                    hasPort = true;
                }
                else
                {
                    // A new connector needs four links in order: a controller named CT_ plus
                    // cluster name, its variant, the connector named CN_ plus cluster name, and a
                    // connector reference on the channel. If any link fails, the node is skipped,
                    // so none of its frames get ports.
                    String canControllerName = "CT_" + clName;
                    ICanCommunicationController arCanCommunicationController = arEcuInstance.CreateCanCommunicationController(canControllerName, "");
                    if (arCanCommunicationController == null)
                    {
                        continue;
                    }

                    ICanCommunicationControllerConditional arCanCommunicationControllerConditional = arCanCommunicationController.CreateCanCommunicationControllerVariant();
                    if (arCanCommunicationControllerConditional == null)
                    {
                        continue;
                    }

                    arCanCommunicationConnector = arEcuInstance.CreateCanCommunicationConnector(communicationConnecterName, "", arCanCommunicationController);
                    if (arCanCommunicationConnector == null)
                    {
                        continue;
                    }

                    // The connector reference ties the ECU to this cluster's single channel.
                    ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional = arCanPhysicalChannel.CreateCommunicationConnectorRefConditional(arCanCommunicationConnector);
                    if (arCommunicationConnectorRefConditional == null)
                    {
                        continue;
                    }

                    arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);
                }

                // Rx loop over the frames the node receives, with the same type filter as the
                // frame stage.
                foreach (ICANFrame dbRxCanFrame in dbCanNode.RxCANFrames)
                {
                    // Rx frame attributes are read again for each node. The MessageType they give
                    // must match the frame stage, because every lookup below uses names built
                    // there.
                    DbcAttrCanFrame msg = attributes.GetValues(dbRxCanFrame, xtSystemManager);
                    MessageType msgType = msg.MessageType;

                    if (msgType == MessageType.Int || msgType == MessageType.Obs ||
                        msgType == MessageType.Err ||
                        msgType == MessageType.J1939Tp || msgType == MessageType.J1939Nm || msgType == MessageType.J1939Rm)
                    {
                        continue;
                    }

                    // A node that also transmits a frame with the same ID is accepted as a
                    // receiver only for bidirectional messages or frames in indicatedFrames.
                    // Otherwise the frame is dropped with a warning.
                    bool transmits = dbCanNode.TxCANFrames.GetCANFrameByID(dbRxCanFrame.ID) != null;

                    if (transmits)
                    {
                        if (isBidirectionalMessage(dbRxCanFrame) || indicatedFrames.Contains(dbRxCanFrame.Name))
                        {
                            VConsole.WriteInfo("ECU {0} is both sending and receiving bidirectional DBC message {1}", nodeName, dbRxCanFrame.Name);
                        }
                        else
                        {
                            VConsole.WriteWarning("ECU {0} is both sending and receiving DBC message {1}", nodeName, dbRxCanFrame.Name);
                            continue;
                        }
                    }
                    else
                    {
                        // When several nodes share one ECU, a frame that another node of the same
                        // ECU transmits is not received by this node. This keeps the ECU from both
                        // sending and receiving the message.
                        if (nodeName != ecuName)
                        {
                            bool duplicateEcu = false;
                            foreach (ICANNode dbCanNodeRx in dbCanBus.CANNodes)
                            {
                                if ((dbCanNodeRx != dbCanNode) &&
                                    dbCanNodeRx.TxCANFrames.GetCANFrameByID(dbRxCanFrame.ID) != null &&
                                    getEcuName(dbCanNodeRx, xtSystemManager) == ecuName)
                                {
                                    // The warning names the ECU rather than the node, because the
                                    // conflict is between two nodes merged into that ECU.
                                    VConsole.WriteWarning("ECU {0} is both sending and receiving DBC message {1}", ecuName, dbRxCanFrame.Name);
                                    duplicateEcu = true;
                                    break;
                                }
                            }
                            if (duplicateEcu)
                            {
                                continue;
                            }
                        }
                    }

                    // The same suffix as in the frame stage, used for the signal group
                    // registration below.
                    string suffixPdu = "_o" + dbRxCanFrame.Name + suffixFrame;

                    ICanFrameTriggering arCanFrameTriggering = null;
                    // Frames that got a frame in the frame stage get an Rx frame port named FP_
                    // plus frame plus _Rx. An existing one on a reused connector skips the frame
                    // for this node.
                    if (needsFrame(msgType, msg.IsCanFDMessage, dbRxCanFrame))
                    {
                        string framePortName = "FP_" + dbRxCanFrame.Name + "_Rx";
                        if (hasPort && arCanCommunicationConnector.GetFramePort(framePortName) != null)
                        {
                            continue;
                        }
                        // The new In frame port is registered on the ECU and then added to the FT_
                        // triggering of the frame stage. A missing triggering skips the frame,
                        // leaving the port unattached.
                        IFramePort arFramePort = arCanCommunicationConnector.CreateFramePort(framePortName, "", CommunicationDirection.In);
                        if (arFramePort == null)
                        {
                            continue;
                        }

                        arFramePort.RegisterEcu(arEcuInstance);

                        string canFrameTriggeringName = "FT_" + dbRxCanFrame.Name;
                        arCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(canFrameTriggeringName);
                        if (arCanFrameTriggering == null)
                        {
                            continue;
                        }

                        arCanFrameTriggering.AddFramePort(arFramePort);
                        arCanFrameTriggering.RegisterEcu(arEcuInstance);
                    }

                    // Nm frames add the connector to the NmPdu as an Rx connector and register the
                    // ECU, unless a reused connector is already present.
                    if (msgType == MessageType.Nm)
                    {
                        // The NmPdu is looked up by frame name and suffixFrame. If it is missing,
                        // the frame gets no Rx setup.
                        INmPdu arNmPdu = arSystemManager.GetNmPdu(dbRxCanFrame.Name, suffixFrame);
                        if (arNmPdu != null && !(hasPort && arNmPdu.ContainsRxCommunicationConnector(arCanCommunicationConnector)))
                        {
                            arNmPdu.AddRxCommunicationConnector(arCanCommunicationConnector);
                            arNmPdu.RegisterEcu(arEcuInstance);
                        }
                    }
                    else
                    {
                        // TP-carried kinds get an Rx port on the NPdu triggering. Plain Tp frames
                        // end there; the other kinds continue to their diagnostic, security or
                        // signal handling.
                        switch (msgType)
                        {
                            case MessageType.Tp:

                            case MessageType.SigPhysReq:
                            case MessageType.DcmPhysReq:
                            case MessageType.DcmFuncReq:
                            case MessageType.DcmBothReq:
                            case MessageType.DcmPhysRsp:
                            case MessageType.OvTpPhysReq:
                            case MessageType.OvTpFuncReq:
                            case MessageType.OvTpBothReq:
                            case MessageType.OvTpPhysRsp:
                            case MessageType.OvTp:
                            {
                                // For frame Msg1 the port is PP_Msg1_Tp_Rx on triggering
                                // PT_Msg1_Tp. An existing port on a reused connector skips the
                                // frame for this node.
                                string nPduNameLong = dbRxCanFrame.Name + "_Tp";
                                string portName = "PP_" + nPduNameLong + "_Rx";
                                if (hasPort && arCanCommunicationConnector.GetIPduPort(portName) != null)
                                {
                                    continue;
                                }

                                IIPduPort arPort = arCanCommunicationConnector.CreateIPduPort(portName, "", CommunicationDirection.In);
                                if (arPort == null)
                                {
                                    continue;
                                }

                                arPort.RegisterEcu(arEcuInstance);

                                string pduNameLong = "PT_" + nPduNameLong;
                                IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(pduNameLong);

                                if (pduTriggering == null)
                                {
                                    continue;
                                }

                                pduTriggering.AddIPduPort(arPort);
                                // registerPduTriggeringRefConditional receives the frame
                                // triggering, which is null for frames without one, together with
                                // the ECU.
                                registerPduTriggeringRefConditional(arCanFrameTriggering, pduTriggering, arEcuInstance);

                                if (msgType == MessageType.Tp)
                                {
                                    // Plain Tp frames have no diagnostic, security or signal
                                    // layer, so they stop after the NPdu port.
                                    continue;
                                }

                                break;
                            }
                        }

                        /*
                         * SECURITY LAYER
                         */
                        if (msgType == MessageType.Sec)
                        {
                            // Sec frames get a port on the secured IPdu triggering, PT_ plus frame
                            // plus _Sc.
                            string myiPduName = dbRxCanFrame.Name + "_Sc";
                            string portName = "PP_" + myiPduName + "_Rx";
                            if (hasPort && arCanCommunicationConnector.GetIPduPort(portName) != null)
                            {
                                continue;
                            }

                            IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(portName, "", CommunicationDirection.In);
                            if (arIPduPort == null)
                            {
                                continue;
                            }
                            
                            arIPduPort.RegisterEcu(arEcuInstance);

                            string iPduNameLong = "PT_" + myiPduName;
                            IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduNameLong);

                            if (arPduTriggering == null)
                            {
                                continue;
                            }

                            // The port is added to the secured IPdu triggering, and the ECU is
                            // registered on the reference between that triggering and the frame
                            // triggering.
                            arPduTriggering.AddIPduPort(arIPduPort);
                            registerPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering, arEcuInstance);


                            /* Do not assume this ECU to perform security verification */
                            arIPduPort.RxSecurityVerification = false;
                            // Verification is switched on when at least one mapped signal lists
                            // this node as a receiver with SC_Verification set. Once set, this
                            // loop never resets it.
                            foreach (IMappedSignal arMappedSignal in dbRxCanFrame.MappedSignals)
                            {
                                foreach (INodeRxSignal arNodeRxSignal in arMappedSignal.NodeRxSignals)
                                {
                                    if (arNodeRxSignal.Node == dbCanNode && attributes.GetValues(arNodeRxSignal).SC_Verification)
                                    {
                                        arIPduPort.RxSecurityVerification = true;
                                    }
                                }
                            }
                        }

                        /*
                         * DIAGNOSTIC LAYER
                         */
                        if (msgType == MessageType.DcmPhysReq ||
                            msgType == MessageType.DcmFuncReq ||
                            msgType == MessageType.DcmBothReq ||
                            msgType == MessageType.DcmPhysRsp)
                        {
                            // Diagnostic IPdus for this receiver come from getRxDcmIPdus. When the
                            // extension manager reports gateway routing of this TP PDU for the
                            // node, the connector is attached directly to the IPdu and no port is
                            // created. A failed port or a missing triggering skips only that IPdu.
                            foreach (IDcmIPdu arIPdu in getRxDcmIPdus(msgType, dbCanNode, dbRxCanFrame, suffixFrame, xtSystemManager, arSystemManager))
                            {
                                if (xtSystemManager.IsGatewayRoutingCanRxTpPdu(nodeName, clName, dbRxCanFrame.Name))
                                {
                                    arIPdu.AddRxCommunicationConnector(arCanCommunicationConnector);
                                    arIPdu.RegisterEcu(arEcuInstance);
                                }
                                else
                                {
                                    string iPduPortName = "PP_" + arIPdu.ShortName + "_Rx";
                                    IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.In);
                                    if (arIPduPort == null)
                                    {
                                        continue;
                                    }
                                    arIPduPort.RegisterEcu(arEcuInstance);

                                    string pduTriggeringName = "PT_" + arIPdu.ShortName;
                                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);
                                    if (arPduTriggering == null)
                                    {
                                        continue;
                                    }
                                    arPduTriggering.AddIPduPort(arIPduPort);
                                    arPduTriggering.RegisterEcu(arEcuInstance);
                                }
                            }

                            // The Rx CAN 2.0 registration uses the same condition as creation in
                            // the frame stage, and the same getRxDcmIPdus list.
                            if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                            {
                                CanFD.Instance.RegisterCan20FrameRxEcu(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, getRxDcmIPdus(msgType, dbCanNode, dbRxCanFrame, suffixFrame, xtSystemManager, arSystemManager), arSystemManager);
                            }
                        }
                        else if (msgType == MessageType.OvTpPhysReq ||
                           msgType == MessageType.OvTpFuncReq ||
                           msgType == MessageType.OvTpBothReq ||
                           msgType == MessageType.OvTpPhysRsp ||
                           msgType == MessageType.OvTp)
                        {
                            // The same split for OvTp IPdus. Failures skip only the affected IPdu,
                            // through the nested null checks.
                            foreach (IOvTpIPdu arIPdu in getRxOvTpIPdus(msgType, dbCanNode, dbRxCanFrame, suffixFrame, xtSystemManager, arSystemManager))
                            {
                                if (xtSystemManager.IsGatewayRoutingCanRxTpPdu(nodeName, clName, dbRxCanFrame.Name))
                                {
                                    arIPdu.AddRxCommunicationConnector(arCanCommunicationConnector);
                                    arIPdu.RegisterEcu(arEcuInstance);
                                }
                                else
                                {
                                    string iPduPortName = "PP_" + arIPdu.ShortName + "_Rx";
                                    IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.In);
                                    if (arIPduPort != null)
                                    {
                                        arIPduPort.RegisterEcu(arEcuInstance);

                                        string pduTriggeringName = "PT_" + arIPdu.ShortName;
                                        IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);
                                        if (arPduTriggering != null)
                                        {
                                            arPduTriggering.AddIPduPort(arIPduPort);
                                            arPduTriggering.RegisterEcu(arEcuInstance);
                                        }
                                    }
                                }
                            }

                            if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                            {
                                CanFD.Instance.RegisterCan20FrameRxEcuOvTp(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, getRxOvTpIPdus(msgType, dbCanNode, dbRxCanFrame, suffixFrame, xtSystemManager, arSystemManager), arSystemManager);
                            }
                        }
                        /*
                         * INTERACTION LAYER
                         */
                        else
                        {
                            // Interaction layer. Every other kind gets one Rx port, PP_ plus frame
                            // plus _Rx, on the triggering PT_ plus frame name.
                            string rxIpduPortName = "PP_" + dbRxCanFrame.Name + "_Rx";
                            // The port is created when the connector is new or lacks it. If the
                            // port already exists, this whole block is skipped for the frame, but
                            // the loop continues.
                            if (!hasPort || arCanCommunicationConnector.GetIPduPort(rxIpduPortName) == null)
                            {
                                IIPduPort arPort = arCanCommunicationConnector.CreateIPduPort(rxIpduPortName, "", CommunicationDirection.In);
                                if (arPort != null)
                                {
                                    arPort.RegisterEcu(arEcuInstance);
                                    string pduTriggeringName = "PT_" + dbRxCanFrame.Name;
                                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

                                    if (arPduTriggering != null)
                                    {
                                        arPduTriggering.AddIPduPort(arPort);

                                        // SigPhysReq and Sec signal IPdus were never linked to the
                                        // frame triggering in the frame stage, so these kinds, and
                                        // OvTp, are registered without it.
                                        if (msgType != MessageType.SigPhysReq &&
                                            msgType != MessageType.Sec &&
                                            msgType != MessageType.OvTp)
                                        {
                                            registerPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering, arEcuInstance);
                                        }
                                        else
                                        {
                                            registerPduTriggeringRefConditional(null, arPduTriggering, arEcuInstance);
                                        }

                                        // DcmUudtRsp and OvTpUudtRsp only get their CAN 2.0
                                        // registration. Appl and Xcp need nothing beyond the port.
                                        if (msgType == MessageType.DcmUudtRsp)
                                        {
                                            if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                                            {
                                                CanFD.Instance.RegisterCan20FrameRxEcu(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, null, arSystemManager);
                                            }
                                        }
                                        else if (msgType == MessageType.OvTpUudtRsp)
                                        {
                                                if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                                            {
                                                CanFD.Instance.RegisterCan20FrameRxEcuOvTp(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, null, arSystemManager);
                                            }
                                        }
                                        else
                                        {
                                            switch (msgType)
                                            {
                                                case MessageType.Appl:
                                                case MessageType.Xcp:
                                                    break;
                                                default:

                                                    // Everything below, including the J1939 and
                                                    // diagnostic registrations, happens only when the
                                                    // node receives the frame and the extension manager
                                                    // does not route this application PDU through a
                                                    // gateway for the node.
                                                    if (receivedByNode(dbRxCanFrame, dbCanNode) && !xtSystemManager.IsGatewayRoutingCanRxApplPdu(nodeName, clName, dbRxCanFrame.Name))
                                                    {
                                                        // With J1939 gateway routing for this ECU on a J1939
                                                        // cluster, SigJ1939 or extended frames whose masked
                                                        // ID IsPdu2 accepts are skipped entirely. Other
                                                        // frames continue.
                                                        if (xtSystemManager.IsGatewayRoutingJ1939RxApplPdu(ecuName, clName, dbRxCanFrame.Name))
                                                        {
                                                            // idValue masks bit 31, like the triggering
                                                            // identifier built in the frame stage.
                                                            uint idValue = (dbRxCanFrame.ID & 0x7FFFFFFFU);
                                                            if (arCluster.J1939 && ((msg.MessageType == MessageType.SigJ1939 || msg.IsExtendedMessage) && J1939.Instance.IsPdu2(idValue)))
                                                            {
                                                                continue;
                                                            }
                                                        }

                                                        switch (msgType)
                                                        {
                                                            case MessageType.Sig:
                                                            case MessageType.SigJ1939:
                                                            case MessageType.SigPhysReq:
                                                            case MessageType.Sec:
                                                            {
                                                                // The signal IPdu is found by frame name. J1939
                                                                // transport details are added for the receiver only
                                                                // when the IPdu has a J1939TpPg.
                                                                IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(dbRxCanFrame.Name, suffixFrame);
                                                                if (arISignalIPdu == null)
                                                                {
                                                                    continue;
                                                                }

                                                                if (arCluster.J1939)
                                                                {
                                                                    if (arISignalIPdu.J1939TpPg.HasValue)
                                                                    {
                                                                        J1939.Instance.SetRxPdus(suffixFrame, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arISignalIPdu);
                                                                    }
                                                                }

                                                                // IPdu reference conditionals for the ECU are
                                                                // skipped when IsPncCanRxPdu is true for this ECU,
                                                                // cluster and frame.
                                                                if (!xtSystemManager.IsPncCanRxPdu(ecuName, clName, dbRxCanFrame.Name))
                                                                {
                                                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.In, arISignalIPdu, arSystemManager);
                                                                }

                                                                // For Sec frames whose signal IPdu has length 0, the
                                                                // first received signal is renamed null so that its
                                                                // port targets the ST_null_o triggering of the
                                                                // placeholder. Later signals go to the start-bit
                                                                // check, which at length 0 drops every signal at bit
                                                                // 0 or above. Signals beyond the shortened length
                                                                // are skipped, as in the frame stage.
                                                                bool secured = true;
                                                                foreach (IMappedSignal arMappedSignal in dbRxCanFrame.MappedSignals)
                                                                {
                                                                    // Only signals that list this node as a receiver,
                                                                    // that are not update signals and that gateway
                                                                    // routing does not skip get a port.
                                                                    if (receivedByNode(arMappedSignal, dbCanNode))
                                                                    {
                                                                        ISignal arSignal = arMappedSignal.Signal;
                                                                        if (arSignal != null && !isUpdateSignal(arSignal))
                                                                        {
                                                                            string signalName = getSignalName(dbRxCanFrame, arSignal);

                                                                            // Signals that gateway routing marks as skipped for
                                                                            // this node get no port.
                                                                            if (!xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, signalName))
                                                                            {
                                                                                if (msgType == MessageType.Sec)
                                                                                {
                                                                                    if (secured && arISignalIPdu.Length == 0)
                                                                                    {
                                                                                        secured = false;
                                                                                        signalName = "null";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (getStartPosition(arMappedSignal) >= 8 * arISignalIPdu.Length)
                                                                                        {
                                                                                            continue;
                                                                                        }
                                                                                    }
                                                                                }

                                                                                // The signal port SP_ plus signal plus _o plus frame
                                                                                // plus _Rx is attached to the ST_ triggering of the
                                                                                // same signal and frame. The ECU is registered on
                                                                                // the matching reference in the PDU triggering.
                                                                                String signalPortName = "SP_" + signalName + "_o" + dbRxCanFrame.Name + "_Rx";
                                                                                IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortName, "", CommunicationDirection.In);
                                                                                if (arSignalPort != null)
                                                                                {
                                                                                    arSignalPort.RegisterEcu(arEcuInstance);

                                                                                    string signalTriggeringName = "ST_" + signalName + "_o" + dbRxCanFrame.Name;
                                                                                    // The triggering is only looked up here, never
                                                                                    // created. A signal whose triggering was not made in
                                                                                    // the frame stage keeps its port but stays
                                                                                    // unattached.
                                                                                    IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                                                    if (arSignalTriggering != null)
                                                                                    {
                                                                                        arSignalTriggering.AddISignalPort(arSignalPort);

                                                                                        // The reference lookup uses the PT_ plus frame
                                                                                        // triggering found for the port above.
                                                                                        IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                        if (arISignalTriggeringRefConditional != null)
                                                                                        {
                                                                                            arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                // Signal group ports are added after the plain
                                                                // signals.
                                                                registerSignalGroupISignalsRxEcu(clName, dbRxCanFrame, dbCanNode, arISignalIPdu, arCanCommunicationConnector, suffixPdu, arCanPhysicalChannel, xtSystemManager, arSystemManager);
                                                                break;
                                                            }
                                                            case MessageType.Mx:
                                                            {
                                                                // Multiplexed frames: each received signal that is
                                                                // not the multiplexor is visited in every part IPdu
                                                                // that getISignalIPdus returns for it.
                                                                IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(dbRxCanFrame.Name, suffixFrame);

                                                                if (arMultiplexedIPdu != null)
                                                                {
                                                                    foreach (IMappedSignal arMappedSignal in dbRxCanFrame.MappedSignals)
                                                                    {
                                                                        if (!arMappedSignal.IsMultiplexor && receivedByNode(arMappedSignal, dbCanNode))
                                                                        {
                                                                            ISignal arSignal = arMappedSignal.Signal;
                                                                            if (arSignal != null && !isUpdateSignal(arSignal))
                                                                            {
                                                                                string signalName = getSignalName(dbRxCanFrame, arSignal);

                                                                                if (!xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, signalName))
                                                                                {
                                                                                    foreach (IISignalIPdu arTpSignalIPdu in getISignalIPdus(arMultiplexedIPdu, arMappedSignal))
                                                                                    {
                                                                                        // For a multiplexed signal, the part IPdu's port,
                                                                                        // its triggering registration and the selector
                                                                                        // copy's signal port are created once, while PP_
                                                                                        // plus part plus _Rx does not yet exist on the
                                                                                        // connector. The first signal of a selector value
                                                                                        // does this for all later signals with that value.
                                                                                        if (arMappedSignal.IsMultiplexed)
                                                                                        {
                                                                                            string iPduPortName = "PP_" + arTpSignalIPdu.ShortName + "_Rx";

                                                                                            if (arCanCommunicationConnector.GetIPduPort(iPduPortName) == null)
                                                                                            {
                                                                                                // Reference conditionals are skipped when
                                                                                                // IsPncCanRxPduMx reports the frame or IsPncCanRxPdu
                                                                                                // reports the part IPdu.
                                                                                                if (!xtSystemManager.IsPncCanRxPduMx(ecuName, clName, dbRxCanFrame.Name) &&
                                                                                                    !xtSystemManager.IsPncCanRxPdu(ecuName, clName, arTpSignalIPdu.ShortName))
                                                                                                {
                                                                                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.In, arTpSignalIPdu, arSystemManager);
                                                                                                }

                                                                                                IIPduPort iPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.In);
                                                                                                if (iPduPort == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduPort.RegisterEcu(arEcuInstance);

                                                                                                // The part triggering is PT_ plus its short name, as
                                                                                                // created for the alternatives and the _Mx static
                                                                                                // part.
                                                                                                string iPduPortNodeName = "PT_" + arTpSignalIPdu.ShortName;
                                                                                                IPduTriggering iPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduPortNodeName);

                                                                                                if (iPduTriggering == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduTriggering.AddIPduPort(iPduPort);
                                                                                                iPduTriggering.RegisterEcu(arEcuInstance);

                                                                                                // The selector port is named after the selector and
                                                                                                // the part IPdu, matching the ST_ triggering created
                                                                                                // for the selector copy in the frame stage.
                                                                                                IMappedSignal selectorMappedSignal = arMappedSignal.Multiplexor;
                                                                                                if (selectorMappedSignal == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                ISignal mxSignal = selectorMappedSignal.Signal;
                                                                                                if (mxSignal == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                string mxSignalName = getSignalName(dbRxCanFrame, mxSignal);
                                                                                                String mxSignalPortName = "SP_" + mxSignalName + "_o" + arTpSignalIPdu.ShortName + "_Rx";
                                                                                                IISignalPort arMxSignalPort = arCanCommunicationConnector.CreateISignalPort(mxSignalPortName, "", CommunicationDirection.In);
                                                                                                if (arMxSignalPort == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                arMxSignalPort.RegisterEcu(arEcuInstance);

                                                                                                string signalTriggeringName = "ST_" + mxSignalName + "_o" + arTpSignalIPdu.ShortName;
                                                                                                IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                                                                if (arSignalTriggering == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                arSignalTriggering.AddISignalPort(arMxSignalPort);

                                                                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = iPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                                if (arISignalTriggeringRefConditional == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Static signals set up the port of the _Mx part in
                                                                                            // the same way, without a selector port.
                                                                                            string iPduPortName = "PP_" + arTpSignalIPdu.ShortName + "_Rx";

                                                                                            if (arCanCommunicationConnector.GetIPduPort(iPduPortName) == null)
                                                                                            {
                                                                                                if (!xtSystemManager.IsPncCanRxPduMx(ecuName, clName, dbRxCanFrame.Name) &&
                                                                                                    !xtSystemManager.IsPncCanRxPdu(ecuName, clName, arTpSignalIPdu.ShortName))
                                                                                                {
                                                                                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.In, arTpSignalIPdu, arSystemManager);
                                                                                                }

                                                                                                IIPduPort iPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.In);
                                                                                                if (iPduPort == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduPort.RegisterEcu(arEcuInstance);

                                                                                                string iPduPortNodeName = "PT_" + arTpSignalIPdu.ShortName;
                                                                                                IPduTriggering iPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduPortNodeName);

                                                                                                if (iPduTriggering == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduTriggering.AddIPduPort(iPduPort);
                                                                                                iPduTriggering.RegisterEcu(arEcuInstance);
                                                                                            }
                                                                                        }

                                                                                        // Each signal gets its own port, SP_ plus signal
                                                                                        // plus _o plus part plus _Rx, even when the part
                                                                                        // port already existed.
                                                                                        String signalPortName = "SP_" + signalName + "_o" + arTpSignalIPdu.ShortName + "_Rx";
                                                                                        IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortName, "", CommunicationDirection.In);
                                                                                        if (arSignalPort != null)
                                                                                        {
                                                                                            arSignalPort.RegisterEcu(arEcuInstance);

                                                                                            string signalTriggeringName = "ST_" + signalName + "_o" + arTpSignalIPdu.ShortName;
                                                                                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                                                            if (arSignalTriggering != null)
                                                                                            {
                                                                                                arSignalTriggering.AddISignalPort(arSignalPort);

                                                                                                // The part triggering is fetched again here instead
                                                                                                // of reused from the port block, because that block
                                                                                                // is skipped when the port already exists.
                                                                                                string pduTriggeringNameInstance = "PT_" + arTpSignalIPdu.ShortName;
                                                                                                IPduTriggering arPduTriggeringInstance = arCanPhysicalChannel.GetPduTriggering(pduTriggeringNameInstance);
                                                                                                if (arPduTriggeringInstance != null)
                                                                                                {
                                                                                                    IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggeringInstance.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                                    if (arISignalTriggeringRefConditional != null)
                                                                                                    {
                                                                                                        arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }                                      
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    registerSignalGroupISignalsRxEcuMx(clName, dbRxCanFrame, dbCanNode, arMultiplexedIPdu, arCanCommunicationConnector, suffixPdu, arCanPhysicalChannel, xtSystemManager, arSystemManager);
                                                                }
                                                                break;
                                                            }
                                                            case MessageType.ApplJ1939:
                                                            case MessageType.Mx2:
                                                            {
                                                                // ApplJ1939 and Mx2 frames look up the user-defined
                                                                // IPdu by frame name. On J1939 clusters, J1939
                                                                // transport details are added and reference
                                                                // conditionals are created for the PT_ triggering
                                                                // found for this frame above.
                                                                IUserDefinedIPdu arUserDefinedIPdu = arSystemManager.GetUserDefinedIPdu(dbRxCanFrame.Name, suffixFrame);

                                                                if (arUserDefinedIPdu != null)
                                                                {
                                                                    if (arCluster.J1939)
                                                                    {
                                                                        if (arUserDefinedIPdu.J1939TpPg.HasValue)
                                                                        {
                                                                            J1939.Instance.SetRxPdus(suffixFrame, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arUserDefinedIPdu);
                                                                        }
                                                                    }

                                                                    if (arCluster.J1939)
                                                                    {
                                                                        createPduTriggeringRefConditionals(arEcuInstance, clName, CommunicationDirection.In, arPduTriggering, arSystemManager);
                                                                    }

                                                                    if (msgType == MessageType.Mx2 || msgType == MessageType.OvTp)
                                                                    {
                                                                        // The CDD helper registers the Mx2 part IPdus for
                                                                        // the receiving node.
                                                                        CDD.Instance.RegisterMultiplexedPartIPdusRxEcu(this, arCanCommunicationConnector, arCanPhysicalChannel, dbRxCanFrame, dbCanNode, arSystemManager);
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                            case MessageType.J1939Dcm:
                                                            {
                                                                // The diagnostic IPdu is looked up with the same
                                                                // AR40 choice used at creation: a signal IPdu on
                                                                // AR40, a J1939 diagnostic IPdu otherwise.
                                                                IIPdu arDiagnosticIPduInstance = arSystemManager.AR40 ?
                                                                    arSystemManager.GetISignalIPdu(dbRxCanFrame.Name, suffixFrame) : (IIPdu)arSystemManager.GetJ1939DcmIPdu(dbRxCanFrame.Name, suffixFrame);
                                                                // J1939 transport details are added only on J1939
                                                                // clusters and only for IPdus with a J1939TpPg.
                                                                // Nothing else is registered for J1939Dcm receivers.
                                                                if (arDiagnosticIPduInstance != null && arCluster.J1939)
                                                                {
                                                                    if (arDiagnosticIPduInstance.J1939TpPg.HasValue)
                                                                    {
                                                                        J1939.Instance.SetRxPdus(suffixFrame, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arDiagnosticIPduInstance);
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    break;
                                            }
                                        }
                                    }
                                }
                            }                    
                        }
                    }
                }

                // Tx loop over the frames the node sends. It mirrors the Rx loop with Out ports
                // named _Tx; the differences are noted where they occur.
                foreach (ICANFrame dbTxCanFrame in dbCanNode.TxCANFrames)
                {
                    DbcAttrCanFrame msg = attributes.GetValues(dbTxCanFrame, xtSystemManager);
                    MessageType msgType = msg.MessageType;

                    if (msgType == MessageType.Int || msgType == MessageType.Obs ||
                        msgType == MessageType.Err ||
                        msgType == MessageType.J1939Tp || msgType == MessageType.J1939Nm || msgType == MessageType.J1939Rm)
                    {
                        continue;
                    }

                    String suffixPdu = "_o" + dbTxCanFrame.Name + suffixFrame;

                    ICanFrameTriggering arCanFrameTriggering = null;
                    if (needsFrame(msgType, msg.IsCanFDMessage, dbTxCanFrame))
                    {
                        // The Tx frame port is FP_ plus frame plus _Tx. An existing one on a
                        // reused connector skips the frame for this node.
                        string framePortName = "FP_" + dbTxCanFrame.Name + "_Tx";
                        if (hasPort && arCanCommunicationConnector.GetFramePort(framePortName) != null)
                        {
                            continue;
                        }
                        IFramePort arFramePort = arCanCommunicationConnector.CreateFramePort(framePortName, "", CommunicationDirection.Out);
                        if (arFramePort == null)
                        {
                            continue;
                        }

                        arFramePort.RegisterEcu(arEcuInstance);

                        string canFrameTriggeringName = "FT_" + dbTxCanFrame.Name;
                        // A missing FT_ triggering skips the frame, leaving the frame port just
                        // created unattached.
                        arCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering(canFrameTriggeringName);
                        if (arCanFrameTriggering == null)
                        {
                            continue;
                        }

                        arCanFrameTriggering.AddFramePort(arFramePort);
                        arCanFrameTriggering.RegisterEcu(arEcuInstance);
                    }

                    if (msgType == MessageType.Nm)
                    {
                        // A missing NmPdu skips the frame.
                        INmPdu arNmPdu = arSystemManager.GetNmPdu(dbTxCanFrame.Name, suffixFrame);
                        if (arNmPdu == null)
                        {
                            continue;
                        }

                        // The NmPdu always gets Tx reference conditionals for the ECU. The rest
                        // depends on whether the NmPdu has signal mappings of its own.
                        createNmPduRefConditionals(arEcuInstance, clName, CommunicationDirection.Out, arNmPdu, arSystemManager);

                        // Without its own mappings, the connector is added as a Tx connector. Each
                        // user-data IPdu then gets a port and one signal port per mapping, all
                        // attached to triggerings from the frame stage. The frame ends here.
                        if (arNmPdu.ISignalToIPduMappings.Count == 0)
                        {
                            if (hasPort && arNmPdu.ContainsTxCommunicationConnector(arCanCommunicationConnector))
                            {
                                continue;
                            }

                            // Adding the Tx connector is skipped when a reused connector already
                            // holds it.
                            arNmPdu.AddTxCommunicationConnector(arCanCommunicationConnector);
                            arNmPdu.RegisterEcu(arEcuInstance);

                            foreach (INmUserData arNmUserData in arNmPdu.NmUserDatas)
                            {
                                IISignalIPdu arSignalIPdu = arNmUserData.Data;
                                if (arSignalIPdu != null)
                                {
                                    // Each user-data IPdu gets Tx reference conditionals for the
                                    // ECU before its port, whether or not the port already exists.
                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.Out, arSignalIPdu, arSystemManager);
                                    string userDataIPduPortName = "PP_" + arSignalIPdu.ShortName + "_Tx";

                                    if (!hasPort || arCanCommunicationConnector.GetIPduPort(userDataIPduPortName) == null)
                                    {
                                        IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(userDataIPduPortName, "", CommunicationDirection.Out);
                                        if (arIPduPort != null)
                                        {
                                            arIPduPort.RegisterEcu(arEcuInstance);

                                            string iPduPortNodeName = "PT_" + arSignalIPdu.ShortName;
                                            IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduPortNodeName);

                                            if (arPduTriggering != null)
                                            {
                                                arPduTriggering.AddIPduPort(arIPduPort);
                                                registerPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering, arEcuInstance);

                                                foreach (IISignalToIPduMapping arISignalToIPduMapping in arSignalIPdu.ISignalToIPduMappings)
                                                {
                                                    // Signal port and triggering names use the mapping
                                                    // short name and the IPdu short name, matching the
                                                    // triggerings created in the frame stage for NM user
                                                    // data.
                                                    string signalPortName = "SP_" + arISignalToIPduMapping.ShortName + "_o" + arSignalIPdu.ShortName + "_Tx";

                                                    IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortName, "", CommunicationDirection.Out);
                                                    if (arSignalPort != null)
                                                    {
                                                        arSignalPort.RegisterEcu(arEcuInstance);

                                                        string signalTriggeringName = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arSignalIPdu.ShortName;
                                                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                        if (arSignalTriggering != null)
                                                        {
                                                            arSignalTriggering.AddISignalPort(arSignalPort);

                                                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                            if (arISignalTriggeringRefConditional != null)
                                                            {
                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            continue;
                        }

                        // With its own mappings, the NmPdu gets a Tx port on its PT_ triggering,
                        // and each signal port takes the NmPdu's NmTxTimeout as its Timeout.
                        String iPduPortName = "PP_" + arNmPdu.ShortName + "_Tx";
                        if (hasPort && arCanCommunicationConnector.GetIPduPort(iPduPortName) != null)
                        {
                            continue;
                        }

                        IIPduPort arPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.Out);
                        if (arPort == null)
                        {
                            continue;
                        }

                        arPort.RegisterEcu(arEcuInstance);

                        string iPduNameLong = "PT_" + arNmPdu.ShortName;
                        IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduNameLong);

                        if (pduTriggering == null)
                        {
                            continue;
                        }

                        pduTriggering.AddIPduPort(arPort);
                        registerPduTriggeringRefConditional(arCanFrameTriggering, pduTriggering, arEcuInstance);

                        foreach (IISignalToIPduMapping arISignalToIPduMapping in arNmPdu.ISignalToIPduMappings)
                        {
                            String signalPortName = "SP_" + arISignalToIPduMapping.ShortName + "_o" + arNmPdu.ShortName + "_Tx";

                            IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortName, "", CommunicationDirection.Out);
                            if (arSignalPort != null)
                            {
                                arSignalPort.Timeout = arNmPdu.NmTxTimeout;
                                arSignalPort.RegisterEcu(arEcuInstance);

                                string signalTriggeringName = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arNmPdu.ShortName;
                                IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                if (arSignalTriggering != null)
                                {
                                    arSignalTriggering.AddISignalPort(arSignalPort);

                                    IISignalTriggeringRefConditional arISignalTriggeringRefConditional = pduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                    if (arISignalTriggeringRefConditional != null)
                                    {
                                        arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                    }
                                }
                            }
                        }
                        continue;
                    }

                    // The Tx side of the TP switch. Plain Tp frames end after their NPdu port.
                    switch (msgType)
                    {
                        case MessageType.Tp:

                        case MessageType.SigPhysReq:
                        case MessageType.DcmPhysReq:
                        case MessageType.DcmFuncReq:
                        case MessageType.DcmBothReq:
                        case MessageType.DcmPhysRsp:
                        case MessageType.OvTpPhysReq:
                        case MessageType.OvTpFuncReq:
                        case MessageType.OvTpBothReq:
                        case MessageType.OvTpPhysRsp:
                        case MessageType.OvTp:
                        {
                            // For frame Msg1 the Tx port is PP_Msg1_Tp_Tx on triggering
                            // PT_Msg1_Tp.
                            string nPduNameLong = dbTxCanFrame.Name + "_Tp";
                            string portName = "PP_" + nPduNameLong + "_Tx";
                            if (hasPort && arCanCommunicationConnector.GetIPduPort(portName) != null)
                            {
                                continue;
                            }

                            IIPduPort arPort = arCanCommunicationConnector.CreateIPduPort(portName, "", CommunicationDirection.Out);
                            if (arPort == null)
                            {
                                continue;
                            }

                            arPort.RegisterEcu(arEcuInstance);

                            string pduNameLong = "PT_" + nPduNameLong;
                            IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(pduNameLong);

                            if (pduTriggering == null)
                            {
                                continue;
                            }

                            pduTriggering.AddIPduPort(arPort);
                            registerPduTriggeringRefConditional(arCanFrameTriggering, pduTriggering, arEcuInstance);

                            if (msgType == MessageType.Tp)
                            {
                                continue;
                            }

                            break;
                        }
                    }

                    /*
                     * SECURITY LAYER
                     */
                    if (msgType == MessageType.Sec)
                    {
                        // Sec frames get a Tx port on the secured IPdu triggering. Unlike the Rx
                        // side, no verification flag is set.
                        string myiPduName = dbTxCanFrame.Name + "_Sc";
                        string portName = "PP_" + myiPduName + "_Tx";
                        if (hasPort && arCanCommunicationConnector.GetIPduPort(portName) != null)
                        {
                            continue;
                        }

                        IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(portName, "", CommunicationDirection.Out);
                        if (arIPduPort == null)
                        {
                            continue;
                        }
                            
                        arIPduPort.RegisterEcu(arEcuInstance);

                        string iPduNameLong = "PT_" + myiPduName;
                        IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduNameLong);

                        if (arPduTriggering == null)
                        {
                            continue;
                        }

                        arPduTriggering.AddIPduPort(arIPduPort);
                        registerPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering, arEcuInstance);
                    }

                    /*
                     * DIAGNOSTIC LAYER
                     */
                    if (msgType == MessageType.DcmPhysReq ||
                        msgType == MessageType.DcmFuncReq ||
                        msgType == MessageType.DcmBothReq ||
                        msgType == MessageType.DcmPhysRsp)
                    {
                        // Diagnostic Tx IPdus come from getDcmIPdus, the same list as in the frame
                        // stage. With gateway routing, the connector is attached as a Tx connector
                        // instead of a port.
                        foreach (IDcmIPdu arIPdu in getDcmIPdus(msgType, dbTxCanFrame, suffixFrame, xtSystemManager, arSystemManager))
                        {
                            if (xtSystemManager.IsGatewayRoutingCanTxTpPdu(nodeName, clName, dbTxCanFrame.Name))
                            {
                                arIPdu.AddTxCommunicationConnector(arCanCommunicationConnector);
                                arIPdu.RegisterEcu(arEcuInstance);
                            }
                            else
                            {
                                string iPduPortName = "PP_" + arIPdu.ShortName + "_Tx";
                                IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.Out);
                                if (arIPduPort != null)
                                {
                                    arIPduPort.RegisterEcu(arEcuInstance);

                                    string pduTriggeringName = "PT_" + arIPdu.ShortName;
                                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);
                                    if (arPduTriggering != null)
                                    {
                                        arPduTriggering.AddIPduPort(arIPduPort);
                                        arPduTriggering.RegisterEcu(arEcuInstance);
                                    }
                                }
                            }
                        }

                        // The CAN 2.0 Tx registration for diagnostic frames uses the same
                        // condition and list as at creation.
                        if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                        {
                            CanFD.Instance.RegisterCan20FrameTxEcu(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, getDcmIPdus(msgType, dbTxCanFrame, suffixFrame, xtSystemManager, arSystemManager), arSystemManager);
                        }

                    }
                    else if (msgType == MessageType.OvTpPhysReq ||
                        msgType == MessageType.OvTpFuncReq ||
                        msgType == MessageType.OvTpBothReq ||
                        msgType == MessageType.OvTpPhysRsp ||
                        msgType == MessageType.OvTp)
                    {
                        // A null list from getOvTpIPdus skips the frame before iterating.
                        if (getOvTpIPdus(msgType, dbTxCanFrame, suffixFrame, xtSystemManager, arSystemManager) == null)
                        {
                            continue;
                        }
                        foreach (IOvTpIPdu arIPdu in getOvTpIPdus(msgType, dbTxCanFrame, suffixFrame, xtSystemManager, arSystemManager))
                        {
                            // Gateway routing is decided per frame, so all OvTp IPdus of one frame
                            // take the same path.
                            if (xtSystemManager.IsGatewayRoutingCanTxTpPdu(nodeName, clName, dbTxCanFrame.Name))
                            {
                                arIPdu.AddTxCommunicationConnector(arCanCommunicationConnector);
                                arIPdu.RegisterEcu(arEcuInstance);
                            }
                            else
                            {
                                string iPduPortName = "PP_" + arIPdu.ShortName + "_Tx";
                                IIPduPort arIPduPort = null;

                                arIPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.Out);

                                if (arIPduPort != null)
                                {
                                    arIPduPort.RegisterEcu(arEcuInstance);

                                    string pduTriggeringName = "PT_" + arIPdu.ShortName;
                                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);
                                    if (arPduTriggering != null)
                                    {
                                        arPduTriggering.AddIPduPort(arIPduPort);
                                        arPduTriggering.RegisterEcu(arEcuInstance);
                                    }
                                }
                            }
                        }

                        if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                        {
                            CanFD.Instance.RegisterCan20FrameTxEcuOvTp(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, getOvTpIPdus(msgType, dbTxCanFrame, suffixFrame, xtSystemManager, arSystemManager), arSystemManager);
                        }
                    }
                    /*
                     * INTERACTION LAYER
                     */
                    else
                    {
                        // The interaction-layer Tx port is PP_ plus frame plus _Tx on PT_ plus the
                        // frame name. SigPhysReq, Sec and OvTp again get a null frame triggering.
                        string txIpduPortName = "PP_" + dbTxCanFrame.Name + "_Tx";
                        if (!hasPort || arCanCommunicationConnector.GetIPduPort(txIpduPortName) == null)
                        {
                            IIPduPort arPort = arCanCommunicationConnector.CreateIPduPort(txIpduPortName, "", CommunicationDirection.Out);
                            if (arPort != null)
                            {
                                arPort.RegisterEcu(arEcuInstance);

                                string pduTriggeringName = "PT_" + dbTxCanFrame.Name;
                                IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

                                if (arPduTriggering != null)
                                {
                                    arPduTriggering.AddIPduPort(arPort);

                                    if (msgType != MessageType.SigPhysReq &&
                                        msgType != MessageType.Sec &&
                                        msgType != MessageType.OvTp)
                                    {
                                        registerPduTriggeringRefConditional(arCanFrameTriggering, arPduTriggering, arEcuInstance);
                                    }
                                    else
                                    {
                                        registerPduTriggeringRefConditional(null, arPduTriggering, arEcuInstance);
                                    }

                                    if (msgType == MessageType.DcmUudtRsp)
                                    {
                                        if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                                        {
                                            CanFD.Instance.RegisterCan20FrameTxEcu(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, null, arSystemManager);
                                        }
                                    }
                                    else if (msgType == MessageType.OvTpUudtRsp)
                                    {
                                        if (arSystemManager.AR42_00043 && arCluster.CanFD && msg.IsCanFDMessage && !msg.DiagFdOnly)
                                        {
                                            CanFD.Instance.RegisterCan20FrameTxEcuOvTp(suffixFrame, arCanCommunicationConnector, arCanPhysicalChannel, arCanFrameTriggering, null, arSystemManager);
                                        }
                                    }
                                    else
                                    {
                                        switch (msgType)
                                        {
                                            case MessageType.Appl:
                                            case MessageType.Xcp:
                                                break;
                                            default:

                                                // Signal ports are created when sendByNode accepts
                                                // the attributes and the PDU is not gateway-routed.
                                                // On J1939 clusters, J1939 Tx gateway routing for
                                                // this ECU also suppresses them, without the IsPdu2
                                                // check used on the Rx side.
                                                if (sendByNode(msg) && !xtSystemManager.IsGatewayRoutingCanTxApplPdu(nodeName, clName, dbTxCanFrame.Name))
                                                {
                                                    if (!arCluster.J1939 || !xtSystemManager.IsGatewayRoutingJ1939TxApplPdu(ecuName, clName, dbTxCanFrame.Name))
                                                    {
                                                        switch (msgType)
                                                        {
                                                            case MessageType.Sig:
                                                            case MessageType.SigJ1939:
                                                            case MessageType.SigPhysReq:
                                                            case MessageType.Sec:
                                                            {
                                                                // Unlike Rx, every mapped signal of the frame gets a
                                                                // Tx port, with no per-node receiver check. The
                                                                // zero-length Sec rule and the start-bit limit are
                                                                // the same.
                                                                IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(dbTxCanFrame.Name, suffixFrame);
                                                                if (arISignalIPdu == null)
                                                                {
                                                                    continue;
                                                                }

                                                                // J1939 Tx transport details are added for signal
                                                                // IPdus with a J1939TpPg.
                                                                if (arCluster.J1939)
                                                                {
                                                                    if (arISignalIPdu.J1939TpPg.HasValue)
                                                                    {
                                                                        J1939.Instance.SetTxPdus(suffixFrame, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arISignalIPdu);
                                                                    }
                                                                }

                                                                // IsPncCanTxPdu suppresses the Tx reference
                                                                // conditionals, as IsPncCanRxPdu does on the Rx
                                                                // side.
                                                                if (!xtSystemManager.IsPncCanTxPdu(ecuName, clName, dbTxCanFrame.Name))
                                                                {
                                                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.Out, arISignalIPdu, arSystemManager);
                                                                }

                                                                bool secured = true;
                                                                foreach (IMappedSignal arMappedSignal in dbTxCanFrame.MappedSignals)
                                                                {
                                                                    ISignal arSignal = arMappedSignal.Signal;
                                                                    if (arSignal != null && !isUpdateSignal(arSignal))
                                                                    {
                                                                        string signalName = getSignalName(dbTxCanFrame, arSignal);

                                                                        if (!xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(nodeName, clName, dbTxCanFrame.Name, signalName))
                                                                        {
                                                                            if (msgType == MessageType.Sec)
                                                                            {
                                                                                if (secured && arISignalIPdu.Length == 0)
                                                                                {
                                                                                    secured = false;
                                                                                    signalName = "null";
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (getStartPosition(arMappedSignal) >= 8 * arISignalIPdu.Length)
                                                                                    {
                                                                                        continue;
                                                                                    }
                                                                                }
                                                                            }

                                                                            // The Tx signal port is SP_ plus signal plus _o plus
                                                                            // frame plus _Tx, attached to the same ST_
                                                                            // triggering the Rx side uses.
                                                                            String signalPortName = "SP_" + signalName + "_o" + dbTxCanFrame.Name + "_Tx";
                                                                            IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortName, "", CommunicationDirection.Out);
                                                                            if (arSignalPort != null)
                                                                            {
                                                                                arSignalPort.RegisterEcu(arEcuInstance);

                                                                                string signalTriggeringName = "ST_" + signalName + "_o" + dbTxCanFrame.Name;
                                                                                IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                                                if (arSignalTriggering != null)
                                                                                {
                                                                                    arSignalTriggering.AddISignalPort(arSignalPort);

                                                                                    IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                    if (arISignalTriggeringRefConditional != null)
                                                                                    {
                                                                                        arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                registerSignalGroupISignalsTxEcu(clName, dbTxCanFrame, dbCanNode, arISignalIPdu, arCanCommunicationConnector, suffixPdu, arCanPhysicalChannel, xtSystemManager, arSystemManager);
                                                                break;
                                                            }
                                                            case MessageType.Mx:
                                                            {
                                                                // The multiplexed IPdu is looked up by frame name.
                                                                // If it is missing, no signal-level objects are
                                                                // created for the frame.
                                                                IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu (dbTxCanFrame.Name, suffixFrame);

                                                                if (arMultiplexedIPdu != null)
                                                                {
                                                                    foreach (IMappedSignal arMappedSignal in dbTxCanFrame.MappedSignals)
                                                                    {
                                                                        // Multiplexed Tx skips status signals as well as the
                                                                        // multiplexor; the Rx side skips only the
                                                                        // multiplexor.
                                                                        if (!arMappedSignal.IsMultiplexor && !isStatusSignal(arMappedSignal))
                                                                        {
                                                                            ISignal arSignal = arMappedSignal.Signal;
                                                                            if (arSignal != null && !isUpdateSignal(arSignal))
                                                                            {
                                                                                string signalName = getSignalName(dbTxCanFrame, arSignal);

                                                                                if (!xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(nodeName, clName, dbTxCanFrame.Name, signalName))
                                                                                {

                                                                                    foreach (IISignalIPdu arTpSignalIPdu in getISignalIPdus(arMultiplexedIPdu, arMappedSignal))
                                                                                    {
                                                                                        if (arMappedSignal.IsMultiplexed)
                                                                                        {
                                                                                            // Part IPdu ports, reference conditionals and the
                                                                                            // selector port are created once per part, as on the
                                                                                            // Rx side. IsPncCanTxPduMx and IsPncCanTxPdu decide
                                                                                            // the conditionals.
                                                                                            string iPduPortName = "PP_" + arTpSignalIPdu.ShortName + "_Tx";

                                                                                            if (arCanCommunicationConnector.GetIPduPort(iPduPortName) == null)
                                                                                            {
                                                                                                if (!xtSystemManager.IsPncCanTxPduMx(ecuName, clName, dbTxCanFrame.Name) &&
                                                                                                    !xtSystemManager.IsPncCanTxPdu(ecuName, clName, arTpSignalIPdu.ShortName))
                                                                                                {
                                                                                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.Out, arTpSignalIPdu, arSystemManager);
                                                                                                }

                                                                                                IIPduPort iPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.Out);
                                                                                                if (iPduPort == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduPort.RegisterEcu(arEcuInstance);

                                                                                                string iPduPortNodeName = "PT_" + arTpSignalIPdu.ShortName;
                                                                                                IPduTriggering iPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduPortNodeName);

                                                                                                if (iPduTriggering == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduTriggering.AddIPduPort(iPduPort);
                                                                                                iPduTriggering.RegisterEcu(arEcuInstance);

                                                                                                IMappedSignal selectorMappedSignal = arMappedSignal.Multiplexor;
                                                                                                if (selectorMappedSignal == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                ISignal mxSignal = selectorMappedSignal.Signal;
                                                                                                if (mxSignal == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                string mxSignalName = getSignalName(dbTxCanFrame, mxSignal);
                                                                                                String mxSignalPortName = "SP_" + mxSignalName + "_o" + arTpSignalIPdu.ShortName + "_Tx";
                                                                                                IISignalPort arMxSignalPort = arCanCommunicationConnector.CreateISignalPort(mxSignalPortName, "", CommunicationDirection.Out);
                                                                                                if (arMxSignalPort == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                arMxSignalPort.RegisterEcu(arEcuInstance);

                                                                                                string signalTriggeringName = "ST_" + mxSignalName + "_o" + arTpSignalIPdu.ShortName;
                                                                                                IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                                                                if (arSignalTriggering == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                arSignalTriggering.AddISignalPort(arMxSignalPort);

                                                                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = iPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                                if (arISignalTriggeringRefConditional == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            string iPduPortName = "PP_" + arTpSignalIPdu.ShortName + "_Tx";

                                                                                            if (arCanCommunicationConnector.GetIPduPort(iPduPortName) == null)
                                                                                            {
                                                                                                if (!xtSystemManager.IsPncCanTxPduMx(ecuName, clName, dbTxCanFrame.Name) &&
                                                                                                    !xtSystemManager.IsPncCanTxPdu(ecuName, clName, arTpSignalIPdu.ShortName))
                                                                                                {
                                                                                                    createISignalIPduRefConditionals(arEcuInstance, clName, CommunicationDirection.Out, arTpSignalIPdu, arSystemManager);
                                                                                                }

                                                                                                IIPduPort iPduPort = arCanCommunicationConnector.CreateIPduPort(iPduPortName, "", CommunicationDirection.Out);
                                                                                                if (iPduPort == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduPort.RegisterEcu(arEcuInstance);

                                                                                                string iPduPortNodeName = "PT_" + arTpSignalIPdu.ShortName;
                                                                                                IPduTriggering iPduTriggering = arCanPhysicalChannel.GetPduTriggering(iPduPortNodeName);

                                                                                                if (iPduTriggering == null)
                                                                                                {
                                                                                                    continue;
                                                                                                }

                                                                                                iPduTriggering.AddIPduPort(iPduPort);
                                                                                                iPduTriggering.RegisterEcu(arEcuInstance);
                                                                                            }
                                                                                        }

                                                                                        // Each signal gets its Tx port in every part that
                                                                                        // carries it.
                                                                                        String signalPortName = "SP_" + signalName + "_o" + arTpSignalIPdu.ShortName + "_Tx";
                                                                                        IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortName, "", CommunicationDirection.Out);
                                                                                        if (arSignalPort != null)
                                                                                        {
                                                                                            arSignalPort.RegisterEcu(arEcuInstance);

                                                                                            string signalTriggeringName = "ST_" + signalName + "_o" + arTpSignalIPdu.ShortName;
                                                                                            IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggeringName);
                                                                                            if (arSignalTriggering != null)
                                                                                            {
                                                                                                arSignalTriggering.AddISignalPort(arSignalPort);

                                                                                                string pduTriggeringNameInstance = "PT_" + arTpSignalIPdu.ShortName;
                                                                                                IPduTriggering arPduTriggeringInstance = arCanPhysicalChannel.GetPduTriggering(pduTriggeringNameInstance);
                                                                                                if (arPduTriggeringInstance != null)
                                                                                                {
                                                                                                    IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggeringInstance.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                                    if (arISignalTriggeringRefConditional != null)
                                                                                                    {
                                                                                                        arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // Unlike the Rx variant, the Tx signal group
                                                                    // registration for multiplexed frames takes no node.
                                                                    registerSignalGroupISignalsTxEcuMx(clName, dbTxCanFrame, arMultiplexedIPdu, arCanCommunicationConnector, suffixPdu, arCanPhysicalChannel, xtSystemManager, arSystemManager);
                                                                }
                                                                break;
                                                            }
                                                            case MessageType.ApplJ1939:
                                                            case MessageType.Mx2:
                                                            {
                                                                // The same J1939 and Mx2 handling as on the Rx side,
                                                                // with Tx transport details and the CDD Tx
                                                                // registration.
                                                                IUserDefinedIPdu arUserDefinedIPdu = arSystemManager.GetUserDefinedIPdu(dbTxCanFrame.Name, suffixFrame);

                                                                if (arUserDefinedIPdu != null)
                                                                {
                                                                    if (arCluster.J1939)
                                                                    {
                                                                        if (arUserDefinedIPdu.J1939TpPg.HasValue)
                                                                        {
                                                                            J1939.Instance.SetTxPdus(suffixFrame, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arUserDefinedIPdu);
                                                                        }
                                                                    }

                                                                    if (arCluster.J1939)
                                                                    {
                                                                        createPduTriggeringRefConditionals(arEcuInstance, clName, CommunicationDirection.Out, arPduTriggering, arSystemManager);
                                                                    }

                                                                    if (msgType == MessageType.Mx2)
                                                                    {
                                                                        CDD.Instance.RegisterMultiplexedPartIPdusTxEcu(this, arCanCommunicationConnector, arCanPhysicalChannel, dbTxCanFrame, arSystemManager);
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                            case MessageType.J1939Dcm:
                                                            {
                                                                // The same AR40 choice of diagnostic IPdu as at
                                                                // creation.
                                                                IIPdu arDiagnosticIPduInstance = arSystemManager.AR40 ?
                                                                    arSystemManager.GetISignalIPdu(dbTxCanFrame.Name, suffixFrame) : (IIPdu)arSystemManager.GetJ1939DcmIPdu(dbTxCanFrame.Name, suffixFrame);

                                                                if (arDiagnosticIPduInstance != null && arCluster.J1939)
                                                                {
                                                                    if (arDiagnosticIPduInstance.J1939TpPg.HasValue)
                                                                    {
                                                                        J1939.Instance.SetTxPdus(suffixFrame, arCanPhysicalChannel, arEcuInstance, arCanCommunicationConnector, arDiagnosticIPduInstance);
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /*
             * J1939 TP connectors
             */
            if (arCluster.J1939)
            {
                // After every node is processed, the J1939 helper adds any TP connectors still
                // missing on J1939 clusters.
                J1939.Instance.CreateMissingTpConnectors(attributes, dbCanBus, arCluster, arCanPhysicalChannel, arSystemManager);
            }

            /*
             * Reassign indexes
             */
            int i = 0;
            // Indexes are renumbered over every ECU in the system manager, not only this
            // cluster's, in enumeration order: with five ECUs the indexes become 0 to 4.
            foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
            {
                arEcuInstance.Index = i++;
            }

            // The cluster is returned even when some frames, PDUs or nodes were skipped above.
            return arCluster;
        }
    }
    //---------------------------------------------------------------
}
