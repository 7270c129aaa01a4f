/*
 * Builds a CAN cluster in the system description held by arSystemManager from one CAN bus of a
 * COMdbLib database. The work runs in stages. A first loop over the bus frames creates frames,
 * frame triggerings, PDUs, signal mappings and signal triggerings on one physical channel. Each
 * frame's MessageType attribute picks the PDU layout. A second loop over the bus nodes creates or
 * reuses an ECU instance, controller and connector per node. It then attaches Rx and Tx ports to
 * triggerings from the first loop, found again only by rebuilt names with FT_, PT_ and ST_
 * prefixes. xtSystemManager supplies update definitions, gateway routing, PNC and bidirectional
 * PDU data, and ECU instances are renumbered last.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;
using System;
using System.Collections.Generic;
using System.Linq;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model.CommunicationDirection;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;
using ByteOrder = GenTool_CsAsrSystemDesc.Model.ByteOrder;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class DbcConverter : Converter
    {
        /// <summary>
        /// Returns null when clName is already taken or the cluster cannot be created. Returns the
        /// bare cluster if its physical channel cannot be created. Otherwise the frame loop must
        /// finish before the node loop, because every port is attached to a triggering looked up by
        /// its name. A triggering the first loop could not make silently leaves the matching ports
        /// unattached or uncreated. Failures of single elements are skipped with continue rather
        /// than aborting, so a partial cluster is a normal result.
        /// </summary>
        public ICanCluster CreateCanCluster(string clName, ICANBus dbCanBus, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Bus-level attribute values. Only ProtocolType is read directly here, to choose the
            // protocol name and the J1939 flag. The whole set is also handed to setNmUserData for
            // NM frames.
            var attrCanBus = attributes.GetValues(dbCanBus);

            var cluster = arSystemManager.GetCanCluster(clName);
            // A cluster with the same short name is reported and left untouched, and the method
            // returns null. A caller cannot tell this case from a creation failure by the return
            // value alone.
            if (cluster != null)
            {
                VConsole.WriteError("CAN cluster {0} already exists", clName);
                return null;
            }

            // The protocol argument passes J1939 or ISO11783 through unchanged. Every other
            // ProtocolType, including an empty or unknown one, becomes "CAN". For example, a bus
            // tagged ATTR_PROTOCOL_TYPE__ISO11783 gets that constant, while a plain bus gets
            // "CAN".
            cluster = arSystemManager.CreateCanCluster(PACKAGE_CLUSTER,
                                              clName,
                                              dbCanBus.Comment,
                                              null,
                                              ((attrCanBus.ProtocolType == ATTR_PROTOCOL_TYPE__J1939) ||
                                               (attrCanBus.ProtocolType == ATTR_PROTOCOL_TYPE__ISO11783))
                                                   ? attrCanBus.ProtocolType
                                                   : "CAN",
                                              "",
                                              null);
            // Nothing else has been created at this point, so returning null leaves the model as
            // it was.
            if (cluster == null) return null;
            // The database bus name is kept as a long name. The short name is clName, which the
            // caller chooses and which may differ from the bus name.
            cluster.AddLongName("", dbCanBus.Name);
            cluster.Oem = oem;

            // Suffix passed to every frame and PDU creation and lookup on this cluster. Later
            // lookups must pass the same value to find what the first loop created. For clName
            // "Body" it is "__Body".
            var channelName = "__" + clName;

            // Same test as the protocol choice above. The flag later gates the J1939 transport
            // settings on SigJ1939 and J1939Dcm signal I-PDUs.
            cluster.J1939 = (attrCanBus.ProtocolType == ATTR_PROTOCOL_TYPE__J1939) ||
                            (attrCanBus.ProtocolType == ATTR_PROTOCOL_TYPE__ISO11783);

            // Every triggering of this cluster lives on this one channel named CHNL. If it cannot
            // be created, the cluster is returned without frames, ECUs or the final ECU
            // renumbering.
            var channel = cluster.CreatePhysicalChannel("CHNL", "");
            if (channel == null) return cluster;

            // First loop: builds all communication elements of each frame, independent of which
            // node sends or receives it.
            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                // Per-frame attribute values. MessageType selects the branches below. The Rx and
                // Tx loops read the same attribute again, so all three loops classify a frame
                // alike.
                var attrCanFrame = attributes.GetValues(dbCanFrame);
                var messageType = attrCanFrame.MessageType;

                // These five types are skipped in all three frame loops, so no frame, PDU,
                // triggering or port is made for them.
                if ((messageType == MessageType.Int) || (messageType == MessageType.Obs) ||
                    (messageType == MessageType.Err) || (messageType == MessageType.J1939Nm) ||
                    (messageType == MessageType.J1939Rm)) continue;

                // Name handed to CreateISignal for every I-signal of this frame. For frame "Eng"
                // on cluster "Body" it is "__Eng__Body". The Rx and Tx loops rebuild it the same
                // way for the signal group helpers.
                var npduName = "__" + dbCanFrame.Name + channelName;
                // Both stay null when needsFrame declines a frame. The mapping and triggering
                // helpers below are then called with null for them.
                IFrame frame = null;
                ICanFrameTriggering frameTriggering = null;

                if (needsFrame(messageType, dbCanFrame))
                {
                    // The frame is sized by getPduLength as returned. The PDUs created below are
                    // given eight times a length value instead.
                    frame = arSystemManager.CreateFrame(PACKAGE_FRAME,
                                               dbCanFrame.Name,
                                               channelName,
                                               dbCanFrame.Comment,
                                               getPduLength(messageType, dbCanFrame));
                    // A frame that cannot be created skips the whole message, so no PDUs are made.
                    // The Rx and Tx loops then find no FT_ triggering and create no further ports
                    // for it.
                    if (frame == null) continue;

                    // The Rx and Tx loops rebuild exactly this name to find the triggering again,
                    // so prefix and frame name must stay in step with them.
                    var frmTrigName = "FT_" + dbCanFrame.Name;
                    // Bit 31 of the database ID marks an extended identifier. 0x80000123 yields
                    // Extended addressing with ID 0x123, while 0x123 yields Standard addressing
                    // with ID 0x123.
                    var frmTrigAddrMode = dbCanFrame.ID < 0x80000000
                                              ? CanAddressingMode.Standard
                                              : CanAddressingMode.Extended;
                    // Clearing bit 31 leaves the raw identifier for both addressing modes.
                    var frmTrigId = dbCanFrame.ID & 0x7FFFFFFF;

                    frameTriggering = channel.CreateCanFrameTriggering(frmTrigName,
                                                                       "",
                                                                       frame,
                                                                       frmTrigAddrMode,
                                                                       frmTrigId);
                    // Without a frame triggering the message is dropped here, including all of its
                    // PDUs.
                    if (frameTriggering == null) continue;
                }

                // Transport, diagnostic and SigPhysReq messages first get an N-PDU named after the
                // frame plus "_Tp". This is a plain if, not part of the chain below. SigPhysReq
                // also enters the signal branch, which ties its signal I-PDU to this N-PDU. The
                // Dcm types reach the Dcm branch, which looks the N-PDU up by this same name.
                if ((messageType == MessageType.Tp) || (messageType == MessageType.J1939Tp) ||
                    (messageType == MessageType.SigPhysReq) ||
                    (messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq) ||
                    (messageType == MessageType.DcmBothReq) ||
                    (messageType == MessageType.DcmPhysRsp))
                {
                    var sigIPduName = dbCanFrame.Name + "_Tp";
                    // The N-PDU length is eight times the getPduLength value the frame itself was
                    // given. A frame length of 8 gives an N-PDU length of 64.
                    var nPdu = arSystemManager.CreateNPdu(PACKAGE_PDU,
                                                 sigIPduName,
                                                 channelName,
                                                 "",
                                                 8*getPduLength(messageType, dbCanFrame));
                    // Failing here skips the rest of the message, so a SigPhysReq or Dcm message
                    // then gets no signal or diagnostic PDUs either.
                    if (nPdu == null) continue;

                    // For SigPhysReq this is the only PDU placed in the frame, since its signal
                    // I-PDU is kept out of the frame below.
                    createPduToFrameMapping(frame, nPdu);

                    // The Rx and Tx loops rebuild "PT_" + frame name + "_Tp" to attach their
                    // ports.
                    var iPduTrigName = "PT_" + sigIPduName;
                    var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", nPdu);
                    if (iPduTriggering == null) continue;

                    // Links the PDU triggering under the frame triggering, which is null when
                    // needsFrame declined the frame.
                    addIPduTriggering(frameTriggering, iPduTriggering);

                    // Segmentation parameters are copied only for messages whose getLength exceeds
                    // 8. Each of the three optional attributes is copied only when set; unset ones
                    // leave the N-PDU values as created. STmin passes through getTpSTmin before it
                    // is stored.
                    if (getLength(dbCanFrame) > 8)
                    {
                        if (attrCanFrame.CanTpFcFrameId != null) nPdu.TpFcFrameId = attrCanFrame.CanTpFcFrameId.Value;
                        if (attrCanFrame.CanTpBs != null) nPdu.TpBs = attrCanFrame.CanTpBs.Value;
                        if (attrCanFrame.CanTpSTmin != null) nPdu.TpSTmin = getTpSTmin(attrCanFrame.CanTpSTmin.Value);
                    }
                }

                // Signal-based messages get a signal I-PDU with the frame's own name. This if
                // heads an else-if chain, so messages handled here never reach the Mx, Dcm, UUDT
                // or NM branches. The Dcm request types reach theirs only because they are absent
                // from this list.
                if ((messageType == MessageType.Sig) || (messageType == MessageType.SigJ1939) ||
                    (messageType == MessageType.SigPhysReq) ||
                    (messageType == MessageType.J1939Dcm) || (messageType == MessageType.Appl) ||
                    (messageType == MessageType.ApplJ1939) || (messageType == MessageType.Mx2) ||
                    (messageType == MessageType.Xcp))
                {
                    // The length is eight times getLength, unlike the frame, which used
                    // getPduLength. The final false differs from the true passed for multiplexed
                    // branch and static PDUs.
                    var signalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU,
                                                             dbCanFrame.Name,
                                                             channelName,
                                                             "",
                                                             8*getLength(dbCanFrame),
                                                             false);
                    // If the I-PDU cannot be created, the message keeps only its frame and any
                    // N-PDU, and nothing is written to the console.
                    if (signalIPdu != null)
                    {
                        // A SigPhysReq signal I-PDU is kept out of the frame, and its triggering
                        // out of the frame triggering. It is tied to the _Tp N-PDU through
                        // TransmitPdu further down instead.
                        if (messageType != MessageType.SigPhysReq)
                        {
                            createPduToFrameMapping(frame, signalIPdu);
                        }

                        // The Rx and Tx loops rebuild this as "PT_" + frame name.
                        var iPduTrigName = "PT_" + dbCanFrame.Name;
                        var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", signalIPdu);
                        if (iPduTriggering != null)
                        {
                            if (messageType != MessageType.SigPhysReq)
                            {
                                addIPduTriggering(frameTriggering, iPduTriggering);
                            }

                            // Appl, ApplJ1939, Mx2 and Xcp messages stop here with a PDU and
                            // triggering only. None of their signals, groups or proxy signals are
                            // mapped, and the Rx and Tx loops give them only PDU ports.
                            if ((messageType != MessageType.Appl) && (messageType != MessageType.ApplJ1939) &&
                                (messageType != MessageType.Mx2) && (messageType != MessageType.Xcp))
                            {
                                // J1939 transport flags apply only on a J1939 or ISO11783 cluster,
                                // and only to SigJ1939 and J1939Dcm messages.
                                if (cluster.J1939 &&
                                    ((messageType == MessageType.SigJ1939) || (messageType == MessageType.J1939Dcm)))
                                {
                                    // A PDU whose Length exceeds 64 is marked as a transport
                                    // parameter group. A length of 64 gives false; 72 gives true.
                                    signalIPdu.J1939TpPg = signalIPdu.Length > 64;
                                    if (signalIPdu.J1939TpPg.Value)
                                    {
                                        // Dynamic length is set only for transport groups. It is
                                        // true only when the TpJ1939VarDlc attribute exists and is
                                        // true; an absent attribute gives false.
                                        signalIPdu.J1939TpPgDynLength = (attrCanFrame.TpJ1939VarDlc != null) &&
                                                                        attrCanFrame.TpJ1939VarDlc.Value;
                                    }
                                }

                                // The N-PDU was created earlier in this same iteration under the
                                // same name. If it is missing, continue moves to the next frame,
                                // leaving this one without signal mappings.
                                if (messageType == MessageType.SigPhysReq)
                                {
                                    var nPduName = dbCanFrame.Name + "_Tp";
                                    var nPdu = arSystemManager.GetNPdu(nPduName, channelName);
                                    if (nPdu == null) continue;

                                    signalIPdu.TransmitPdu = nPdu;
                                }

                                // Update signals are only noted in this pass and handled after all
                                // signals and groups are mapped. Their bit position is written
                                // onto mappings that must already exist.
                                bool updateSignalPresent = false;

                                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                                {
                                    var dbSignal = dbMappedSignal.Signal;
                                    if (dbSignal == null) continue;

                                    // An update signal gets no I-signal or mapping of its own.
                                    // Only its start bit is used later.
                                    if (isUpdateSignal(dbSignal))
                                    {
                                        updateSignalPresent = true;
                                        continue;
                                    }

                                    // System signals are not created here. A name with no existing
                                    // system signal is skipped silently, so that signal is left
                                    // out of the PDU.
                                    var systemSignalName = getSignalName(dbCanFrame, dbSignal);
                                    var systemSignal = arSystemManager.GetSystemSignal(systemSignalName);
                                    if (systemSignal == null) continue;

                                    // The I-signal takes the system signal name and the npduName
                                    // built for this frame.
                                    var iSignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL,
                                                                       systemSignalName,
                                                                       npduName,
                                                                       "",
                                                                       systemSignal);
                                    if (iSignal == null) continue;

                                    // The mapping is named after the system signal. That name is
                                    // the key the update pass passes to GetISignalToIPduMapping.
                                    createISignalToIPduMapping(dbCanFrame,
                                                               signalIPdu,
                                                               systemSignalName,
                                                               "",
                                                               getByteOrder(dbMappedSignal),
                                                               iSignal,
                                                               dbMappedSignal.Startbit);

                                    // For signal "Speed" in frame "Eng" this gives
                                    // "ST_Speed__Eng". The Rx and Tx loops build the same string
                                    // to attach signal ports.
                                    var iSignalTrigName = "ST_" + systemSignalName + "__" + dbCanFrame.Name;

                                    var iSignalTriggering = channel.CreateISignalTriggering(iSignalTrigName, "", iSignal);
                                    if (iSignalTriggering == null) continue;

                                    iPduTriggering.AddISignalTriggering(iSignalTriggering);
                                }

                                // Signal groups and proxy signals are added after the plain
                                // signals and before the update pass. This lets the update pass
                                // find group mappings, including ones named with the SG_ prefix.
                                createSignalGroupISignals(dbCanFrame, signalIPdu, npduName, channel, arSystemManager);
                                createProxySignalISignals(dbCanFrame, signalIPdu, npduName, channel, arSystemManager);

                                // Second pass over the same mapped signals, now handling only the
                                // update signals.
                                if (updateSignalPresent)
                                {
                                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                                    {
                                        var dbSignal = dbMappedSignal.Signal;
                                        if ((dbSignal == null) || !isUpdateSignal(dbSignal)) continue;

                                        var updateSysSignalName = getSignalName(dbCanFrame, dbSignal);
                                        var structName = dbCanFrame.Name;

                                        // An update definition, keyed by frame name and the update
                                        // signal's system name, lists which signals and groups the
                                        // update bit covers. Without one, the code falls back to
                                        // deriving a single target from the update signal's name.
                                        var sigUpdDef = xtSystemManager.GetSignalUpdateDefinition(structName, updateSysSignalName);

                                        if (sigUpdDef != null)
                                        {
                                            foreach (var sysSig in sigUpdDef.UpdatedSignals)
                                            {
                                                // Each listed signal must already be mapped in this
                                                // PDU to a plain system signal. Otherwise two error
                                                // lines are written and that entry is skipped, while
                                                // the remaining entries are still processed.
                                                var isigToPduMapping = signalIPdu.GetISignalToIPduMapping(sysSig.ShortName);
                                                if ((isigToPduMapping == null) || (isigToPduMapping.Signal == null) ||
                                                    (isigToPduMapping.Signal.SystemSignal == null) ||
                                                    !(isigToPduMapping.Signal.SystemSignal is ISystemSignal))
                                                {
                                                    VConsole.WriteError("Signal {0} not found", sysSig.ShortName);
                                                    VConsole.AppndError("Cannot select updated signal {0}.{1}", structName,
                                                                        sysSig.ShortName);
                                                    continue;
                                                }
                                                // The position written is the update signal's own
                                                // start bit, stored on the covered signal's mapping.
                                                isigToPduMapping.UpdateIndicationBitPosition = dbMappedSignal.Startbit;
                                            }
                                            foreach (var sysSigGrp in sigUpdDef.UpdatedSignalGroups)
                                            {
                                                var isigToPduMapping = signalIPdu.GetISignalToIPduMapping(sysSigGrp.ShortName);
                                                // A group listed as "Grp" is tried as "Grp" and then
                                                // as "SG_Grp". One listed as "SG_Grp" is tried only
                                                // once.
                                                if ((isigToPduMapping == null) &&
                                                    !sysSigGrp.ShortName.StartsWith("SG_"))
                                                {
                                                    isigToPduMapping = signalIPdu.GetISignalToIPduMapping("SG_" + sysSigGrp.ShortName);
                                                }
                                                if ((isigToPduMapping == null) || (isigToPduMapping.Signal == null) ||
                                                    (isigToPduMapping.Signal.SystemSignal == null) ||
                                                    !(isigToPduMapping.Signal.SystemSignal is ISystemSignalGroup))
                                                {
                                                    VConsole.WriteError("Signal group {0} not found", sysSigGrp.ShortName);
                                                    VConsole.AppndError("Cannot select updated signal group {0}.{1}",
                                                                        structName,
                                                                        sysSigGrp.ShortName);
                                                    continue;
                                                }
                                                isigToPduMapping.UpdateIndicationBitPosition = dbMappedSignal.Startbit;
                                            }
                                            // With a definition present, the name-based fallback
                                            // below is not used for this update signal.
                                            continue;
                                        }


                                        // Drops the last three characters, whatever they are, then
                                        // any trailing underscores. "Speed_UD" becomes "Speed_"
                                        // and then "Speed".
                                        var plainSigName = updateSysSignalName.Substring(0, updateSysSignalName.Length - 3)
                                                                              .TrimEnd('_'); // Remove trailing "_UD"
                                        // The derived name is tried as a mapping name first, then
                                        // with the SG_ prefix. Unlike the definition path, it does
                                        // not check which kind of system signal the mapping holds.
                                        var isigMapping = signalIPdu.GetISignalToIPduMapping(plainSigName);

                                        if ((isigMapping == null) && !plainSigName.StartsWith("SG_"))
                                        {
                                            isigMapping = signalIPdu.GetISignalToIPduMapping("SG_" + plainSigName);
                                        }

                                        // An update signal with no matching target is only a
                                        // warning here. Targets missing from a definition are
                                        // reported as errors instead.
                                        if (isigMapping == null)
                                        {
                                            VConsole.WriteWarning(
                                                "Update signal {0}.{1} has no associated signal or signal group",
                                                structName, updateSysSignalName);
                                            continue;
                                        }
                                        isigMapping.UpdateIndicationBitPosition = dbMappedSignal.Startbit;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (messageType == MessageType.Mx)
                {
                    // Multiplexed messages use only the first entry of MultiplexorSignals as the
                    // selector. Its multiplexed signals go into one branch PDU per selector value,
                    // and the frame's remaining signals go into one static PDU.
                    var muxSig = dbCanFrame.MultiplexorSignals[0];
                    var dbMuxSignal = muxSig.Signal;
                    // Without a selector signal, the message keeps only its frame and gets no
                    // multiplexed PDU.
                    if (dbMuxSignal == null) continue;

                    // System name of the selector, reused to name each branch's selector I-signal,
                    // mapping and triggering.
                    var muxSignalSysName = getSignalName(dbCanFrame, dbMuxSignal);

                    // The container PDU records the selector's byte order, bit count and start
                    // bit. Branches and the static part are attached to it below.
                    var mxIPdu = arSystemManager.CreateMultiplexedIPdu(PACKAGE_PDU,
                                                              dbCanFrame.Name,
                                                              channelName,
                                                              "",
                                                              8*getLength(dbCanFrame),
                                                              getByteOrder(muxSig),
                                                              dbMuxSignal.Bitcount,
                                                              muxSig.Startbit);
                    if (mxIPdu == null) continue;

                    // The container, not the branch or static PDUs, is what goes into the frame
                    // and under the frame triggering.
                    createPduToFrameMapping(frame, mxIPdu);

                    var iPduTrigName = "PT_" + dbCanFrame.Name;
                    var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", mxIPdu);
                    if (iPduTriggering == null) continue;

                    addIPduTriggering(frameTriggering, iPduTriggering);

                    // Set by multiplexed or static update signals. The single update pass after
                    // the static loop handles both kinds.
                    bool updateSignalPresent = false;

                    // Iterates only the signals switched by the selector. Static signals are
                    // handled by the later loop over MappedSignals.
                    foreach (IMappedSignal dbMappedSignal in muxSig.MultiplexedSignals)
                    {
                        var dbSig = dbMappedSignal.Signal;
                        if (dbSig == null) continue;

                        if (isUpdateSignal(dbSig))
                        {
                            updateSignalPresent = true;
                            continue;
                        }

                        var systemSignalName = getSignalName(dbCanFrame, dbSig);

                        // The dynamic part is created by the first multiplexed non-update signal
                        // and reused afterwards.
                        var dynPart = mxIPdu.DynamicPart ?? mxIPdu.CreateDynamicPart();
                        if (dynPart == null) continue;

                        // A signal can belong to several selector values. Each value's branch PDU
                        // then receives its own I-signal for it.
                        foreach (var selectorValue in getMultiplexorValues(dbMappedSignal))
                        {
                            var selectorSuffix = getMultiplexorSuffix(dbMuxSignal, selectorValue);

                            ISignalIPdu mxBranchIPdu = null;
                            IIPduTriggering mxBranchIpduTrig = null;

                            // The first signal seen for a selector value creates that value's
                            // branch. Later signals with the same value reuse it and find its
                            // triggering by name.
                            var dynPartAlternative = dynPart.GetDynamicPartAlternative(selectorValue);

                            if (dynPartAlternative == null)
                            {
                                // Branch names join the frame name and the suffix
                                // getMultiplexorSuffix builds from the selector value. PDU,
                                // triggering and selector I-signal names all derive from it.
                                var mxSigIPduName = dbCanFrame.Name + selectorSuffix;
                                mxBranchIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU,
                                                                       mxSigIPduName,
                                                                       channelName,
                                                                       "",
                                                                       8*getLength(dbCanFrame),
                                                                       true);
                                // A failed branch skips this selector value for the current signal
                                // only. No alternative was recorded, so the next signal with the
                                // same value tries again.
                                if (mxBranchIPdu == null) continue;

                                // Registers the branch under its selector value, which is the key
                                // GetDynamicPartAlternative uses later.
                                dynPartAlternative = dynPart.CreateDynamicPartAlternative(mxBranchIPdu, false, selectorValue);
                                if (dynPartAlternative == null) continue;

                                var mxSigIPduTrigName = "PT_" + mxSigIPduName;

                                mxBranchIpduTrig = channel.CreateIPduTriggering(mxSigIPduTrigName, "", mxBranchIPdu);
                                if (mxBranchIpduTrig == null) continue;

                                // Each branch also carries the selector through a per-value system
                                // signal named selector name plus suffix. That system signal must
                                // already exist.
                                var sysSigName = muxSignalSysName + selectorSuffix;
                                var systemSignal = arSystemManager.GetSystemSignal(sysSigName);

                                // If that system signal is missing, the branch and its triggering
                                // remain but hold no selector mapping, and the current signal is
                                // not mapped either. Later signals with this value take the reuse
                                // path.
                                if (systemSignal == null) continue;

                                var iSignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL,
                                                                             systemSignal.ShortName,
                                                                             npduName,
                                                                             "",
                                                                             systemSignal);
                                if (iSignal == null) continue;

                                // The selector mapping takes the unsuffixed selector name and the
                                // selector's start bit. Every branch therefore maps the selector
                                // at the same position under the same mapping name.
                                createISignalToIPduMapping(dbCanFrame,
                                                           mxBranchIPdu,
                                                           muxSignalSysName,
                                                           "",
                                                           getByteOrder(muxSig),
                                                           iSignal,
                                                           muxSig.Startbit);

                                // Built from the selector name and the branch short name. The Rx
                                // and Tx loops rebuild it from the multiplexor's system name and
                                // each branch name.
                                var iSignalTrigName = "ST_" + muxSignalSysName + "__" + mxBranchIPdu.ShortName;

                                var iSignalTriggering = channel.CreateISignalTriggering(iSignalTrigName, "", iSignal);
                                if (iSignalTriggering == null) continue;

                                mxBranchIpduTrig.AddISignalTriggering(iSignalTriggering);
                            }
                            else
                            {
                                // Reuse path: the branch PDU comes from the stored alternative,
                                // and its triggering from the PT_ name created on first use.
                                mxBranchIPdu = dynPartAlternative.IPdu;
                                if (mxBranchIPdu == null) continue;

                                var mxSigIPduName = mxBranchIPdu.ShortName;
                                var mxSigIPduTrigName = "PT_" + mxSigIPduName;

                                mxBranchIpduTrig = channel.GetIPduTriggering(mxSigIPduTrigName);
                                if (mxBranchIpduTrig == null) continue;
                            }

                            // The multiplexed signal's system signal is shared by all branches;
                            // only the I-signal name carries the suffix.
                            var systemSignal2 = arSystemManager.GetSystemSignal(systemSignalName);
                            if (systemSignal2 == null) continue;

                            // For signal "Temp" and a suffix S, the I-signal is "Temp" + S. Its
                            // mapping stays named "Temp", and its triggering is "ST_Temp__" plus
                            // the branch short name.
                            var systemSigName2 = systemSignalName + selectorSuffix;
                            var iSignal2 = arSystemManager.CreateISignal(PACKAGE_ISIGNAL,
                                                                          systemSigName2,
                                                                          npduName,
                                                                          "",
                                                                          systemSignal2);
                            if (iSignal2 == null) continue;

                            createISignalToIPduMapping(dbCanFrame,
                                                       mxBranchIPdu,
                                                       systemSignalName,
                                                       "",
                                                       getByteOrder(dbMappedSignal),
                                                       iSignal2,
                                                       dbMappedSignal.Startbit);

                            var iSignalTrigName2 = "ST_" + systemSignalName + "__" + mxBranchIPdu.ShortName;

                            var iSignalTriggering2 = channel.CreateISignalTriggering(iSignalTrigName2,
                                                                                            "",
                                                                                            iSignal2);
                            if (iSignalTriggering2 == null) continue;

                            mxBranchIpduTrig.AddISignalTriggering(iSignalTriggering2);
                        }
                    }
                    // The alternative at index 0 is marked as the initial dynamic part. With no
                    // alternatives, nothing is marked.
                    if ((mxIPdu.DynamicPart != null) && (mxIPdu.DynamicPart.DynamicPartAlternatives.Count > 0))
                    {
                        mxIPdu.DynamicPart.DynamicPartAlternatives[0].InitialDynamicPart = true;
                    }

                    // Static loop: signals that are neither selector nor multiplexed go into one
                    // static signal I-PDU named frame name plus "_Mx". The first such signal
                    // creates it.
                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                    {
                        if (dbMappedSignal.IsMultiplexor || dbMappedSignal.IsMultiplexed) continue;

                        var dbSignal = dbMappedSignal.Signal;
                        if (dbSignal == null) continue;
                        // Static update signals are only flagged here, like the multiplexed ones.
                        if (isUpdateSignal(dbSignal))
                        {
                            updateSignalPresent = true;
                            continue;
                        }

                        var systemSignalName = getSignalName(dbCanFrame, dbSignal);

                        ISignalIPdu mxStaticIPdu = null;
                        IIPduTriggering mxStaticIpduTrig = null;

                        var statPart = mxIPdu.StaticPart;
                        if (statPart == null)
                        {
                            var staSigIPduName = dbCanFrame.Name + "_Mx";
                            mxStaticIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU,
                                                                            staSigIPduName,
                                                                            channelName,
                                                                            "",
                                                                            8*getLength(dbCanFrame),
                                                                            true);
                            // If creation fails, the static part stays unset, so the next static
                            // signal tries to create it again.
                            if (mxStaticIPdu == null) continue;

                            // Once the static part exists, later static signals take the else
                            // path. They find the PDU through the part and its triggering through
                            // the PT_ name.
                            statPart = mxIPdu.CreateStaticPart(mxStaticIPdu);
                            if (statPart == null) continue;

                            var staSigIPduTrigName = "PT_" + staSigIPduName;

                            mxStaticIpduTrig = channel.CreateIPduTriggering(staSigIPduTrigName, "", mxStaticIPdu);
                            if (mxStaticIpduTrig == null) continue;
                        }
                        else
                        {
                            mxStaticIPdu = statPart.IPdu;
                            if (mxStaticIPdu == null) continue;

                            var staSigIPduName = mxStaticIPdu.ShortName;
                            var staSigIPduTrigName = "PT_" + staSigIPduName;

                            mxStaticIpduTrig = channel.GetIPduTriggering(staSigIPduTrigName);
                            if (mxStaticIpduTrig == null) continue;
                        }

                        var systemSignal2 = arSystemManager.GetSystemSignal(systemSignalName);
                        if (systemSignal2 == null) continue;

                        // Static I-signals take an "_Mx" suffix. For "Temp" the I-signal is
                        // "Temp_Mx", the mapping keeps "Temp", and the triggering is "ST_Temp__"
                        // plus the static PDU short name.
                        var systemSigName2 = systemSignalName + "_Mx";
                        var iSignal2 = arSystemManager.CreateISignal(PACKAGE_ISIGNAL,
                                                                      systemSigName2,
                                                                      npduName,
                                                                      "",
                                                                      systemSignal2);
                        if (iSignal2 == null) continue;

                        createISignalToIPduMapping(dbCanFrame,
                                                   mxStaticIPdu,
                                                   systemSignalName,
                                                   "",
                                                   getByteOrder(dbMappedSignal),
                                                   iSignal2,
                                                   dbMappedSignal.Startbit);

                        var iSignalTrigName2 = "ST_" + systemSignalName + "__" + mxStaticIPdu.ShortName;

                        var iSignalTriggering2 = channel.CreateISignalTriggering(iSignalTrigName2,
                                                                                        "",
                                                                                        iSignal2);
                        if (iSignalTriggering2 == null) continue;

                        mxStaticIpduTrig.AddISignalTriggering(iSignalTriggering2);
                    }
                    // Signal groups of a multiplexed message are placed by their own helper. This
                    // runs after branches and static part exist and before update bits are set.
                    createSignalGroupISignalsMx(dbCanFrame, mxIPdu, npduName, arSystemManager);


                    // Update pass for multiplexed messages. Only the selector is excluded, so
                    // update signals in branches and in the static part are both handled.
                    if (updateSignalPresent)
                    {
                        foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                        {
                            if (dbMappedSignal.IsMultiplexor) continue;
                            var dbSignal = dbMappedSignal.Signal;
                            if ((dbSignal == null) || !isUpdateSignal(dbSignal)) continue;
                            
                            var updateSysSignalName = getSignalName(dbCanFrame, dbSignal);
                            // An update signal may lie in several PDUs returned by getSignalIPdus.
                            // Its bit is applied within each of them separately.
                            foreach (var mxBranchIPdu in getSignalIPdus(mxIPdu, dbMappedSignal))
                            {
                                var structName = dbCanFrame.Name;

                                // The definition is looked up by frame name first and, if that
                                // finds none, by the branch PDU's short name.
                                var sigUpdDef = xtSystemManager.GetSignalUpdateDefinition(structName, updateSysSignalName) ??
                                                xtSystemManager.GetSignalUpdateDefinition(mxBranchIPdu.ShortName, updateSysSignalName);

                                // Covered signals and groups are searched only in the same branch
                                // or static PDU as the update signal.
                                if (sigUpdDef != null)
                                {
                                    foreach (var sysSig in sigUpdDef.UpdatedSignals)
                                    {
                                        var isigToPduMapping = mxBranchIPdu.GetISignalToIPduMapping(sysSig.ShortName);
                                        if ((isigToPduMapping == null) || (isigToPduMapping.Signal == null) ||
                                            (isigToPduMapping.Signal.SystemSignal == null) ||
                                            !(isigToPduMapping.Signal.SystemSignal is ISystemSignal))
                                        {
                                            VConsole.WriteError("Signal {0} not found", sysSig.ShortName);
                                            VConsole.AppndError("Cannot select updated signal {0}.{1}", structName,
                                                                sysSig.ShortName);
                                            continue;
                                        }
                                        isigToPduMapping.UpdateIndicationBitPosition = dbMappedSignal.Startbit;
                                    }
                                    foreach (var sysSigGrp in sigUpdDef.UpdatedSignalGroups)
                                    {
                                        var isigToPduMapping = mxBranchIPdu.GetISignalToIPduMapping(sysSigGrp.ShortName);
                                        if ((isigToPduMapping == null) &&
                                            !sysSigGrp.ShortName.StartsWith("SG_"))
                                        {
                                            isigToPduMapping = mxBranchIPdu.GetISignalToIPduMapping("SG_" + sysSigGrp.ShortName);
                                        }
                                        if ((isigToPduMapping == null) || (isigToPduMapping.Signal == null) ||
                                            (isigToPduMapping.Signal.SystemSignal == null) ||
                                            !(isigToPduMapping.Signal.SystemSignal is ISystemSignalGroup))
                                        {
                                            VConsole.WriteError("Signal group {0} not found", sysSigGrp.ShortName);
                                            VConsole.AppndError("Cannot select updated signal group {0}.{1}",
                                                                structName,
                                                                sysSigGrp.ShortName);
                                            continue;
                                        }
                                        isigToPduMapping.UpdateIndicationBitPosition = dbMappedSignal.Startbit;
                                    }
                                    continue;
                                }


                                // Same name-based fallback as for plain signal PDUs: "Temp_UD"
                                // gives "Temp", which is tried as is and then as "SG_Temp".
                                var plainSigName = updateSysSignalName.Substring(0, updateSysSignalName.Length - 3)
                                                                      .TrimEnd('_'); // Remove trailing "_UD"
                                var isigMapping = mxBranchIPdu.GetISignalToIPduMapping(plainSigName);

                                if ((isigMapping == null) && !plainSigName.StartsWith("SG_"))
                                {
                                    isigMapping = mxBranchIPdu.GetISignalToIPduMapping("SG_" + plainSigName);
                                }

                                if (isigMapping == null)
                                {
                                    VConsole.WriteWarning(
                                        "Update signal {0}.{1} has no associated signal or signal group",
                                        structName, updateSysSignalName);
                                    continue;
                                }
                                isigMapping.UpdateIndicationBitPosition = dbMappedSignal.Startbit;
                            }
                        }
                    }

                    // Segment positions are computed once per multiplexed message, after all
                    // mappings exist. A false result is reported as overlapping signals, but the
                    // PDU and its mappings are kept.
                    if (!mxIPdu.ComputeSegmentPositions(ByteOrder.MostSignificantByteLast))
                    {
                        VConsole.WriteError(
                            "DBC message {0} multiplexed signals and non-multiplexed signals are overlapping",
                            dbCanFrame.Name);
                    }
                }
                else if ((messageType == MessageType.DcmPhysReq) ||
                         (messageType == MessageType.DcmFuncReq) ||
                         (messageType == MessageType.DcmBothReq) ||
                         (messageType == MessageType.DcmPhysRsp))
                {
                    // Diagnostic messages reuse the _Tp N-PDU created earlier in this iteration.
                    // Without it, no diagnostic PDUs are made for the message.
                    var nPduName = dbCanFrame.Name + "_Tp";
                    var nPdu = arSystemManager.GetNPdu(nPduName, channelName);
                    if (nPdu == null) continue;

                    // createDcmIPdus builds the diagnostic I-PDUs for this N-PDU. getDcmIPdus
                    // returns those that get triggerings named "PT_" plus their short name, which
                    // the Rx and Tx loops look up.
                    createDcmIPdus(messageType, dbCanFrame, channelName, nPdu, xtSystemManager, arSystemManager);

                    foreach (var dcmIPdu in getDcmIPdus(messageType, dbCanFrame, channelName, xtSystemManager, arSystemManager))
                    {
                        var iPduTrigName = "PT_" + dcmIPdu.ShortName;
                        // These triggerings are not linked under the frame triggering; the frame
                        // carries the N-PDU and its triggering.
                        var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", dcmIPdu);
                    }
                }
                else if (messageType == MessageType.DcmUudtRsp)
                {
                    // A DcmUudtRsp message is one diagnostic response I-PDU of physical UUDT type.
                    // It is mapped straight into the frame without an N-PDU.
                    var dcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU,
                                                       dbCanFrame.Name,
                                                       channelName,
                                                       "",
                                                       8*getLength(dbCanFrame),
                                                       DiagnosticDirection.Response,
                                                       TpCommunicationType.PhysicalUudt);
                    if (dcmIPdu == null) continue;

                    createPduToFrameMapping(frame, dcmIPdu);

                    var iPduTrigName = "PT_" + dbCanFrame.Name;
                    var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", dcmIPdu);
                    if (iPduTriggering == null) continue;

                    addIPduTriggering(frameTriggering, iPduTriggering);
                }
                else if (messageType == MessageType.Nm)
                {
                    // NM messages: setNmUserData attaches any user data. The triggerings created
                    // next depend on whether user data exists and which AR flags are set.
                    var nmIPdu = arSystemManager.CreateNmPdu(PACKAGE_PDU,
                                                     dbCanFrame.Name,
                                                     channelName,
                                                     "",
                                                     8*getLength(dbCanFrame));
                    if (nmIPdu == null) continue;

                    setNmUserData(attrCanBus, dbCanFrame, channelName, npduName, nmIPdu, arSystemManager);

                    createPduToFrameMapping(frame, nmIPdu);

                    // With AR31, or when user data exists, triggerings go to the user data signal
                    // I-PDUs. Otherwise, with AR32, the NM PDU gets its own triggering below. If
                    // neither holds, the NM PDU gets no triggering at all.
                    if (arSystemManager.AR31 || (nmIPdu.NmUserDatas.Count > 0))
                    {
                        foreach (var nmUserData in nmIPdu.NmUserDatas)
                        {
                            // Entries marked Repeated get no triggering here and no ports in the
                            // Tx loop.
                            if (nmUserData.Repeated) continue;
                            var signalIPdu = nmUserData.Data;
                            if (signalIPdu == null) continue;

                            var iPduTrigName = "PT_" + signalIPdu.ShortName;
                            var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", signalIPdu);
                            if (iPduTriggering == null) continue;

                            addIPduTriggering(frameTriggering, iPduTriggering);


                            foreach (var isigMapping in signalIPdu.ISignalToIPduMappings)
                            {
                                // Group mappings get no triggering in this loop;
                                // createSignalGroupISignals handles groups after it.
                                if ((isigMapping.Signal != null) && !(isigMapping.Signal.SystemSignal is ISystemSignalGroup))
                                {
                                    // Named from the mapping short name rather than a system
                                    // signal name. The Tx loop builds the same names for NM user
                                    // data signal ports.
                                    var iSignalTrigName = "ST_" + isigMapping.ShortName + "__" + signalIPdu.ShortName;
                                    var iSignalTriggering = channel.CreateISignalTriggering(iSignalTrigName,
                                                                                           "",
                                                                                           isigMapping.Signal);
                                    if (iSignalTriggering == null) continue;

                                    iPduTriggering.AddISignalTriggering(iSignalTriggering);
                                }
                            }

                            createSignalGroupISignals(dbCanFrame, signalIPdu, npduName, channel, arSystemManager);
                        }
                    }

                    // AR32 NM PDU without user data: the NM PDU itself is triggered, and its plain
                    // signal mappings get triggerings. Signal groups are not processed here.
                    if (arSystemManager.AR32 && (nmIPdu.NmUserDatas.Count == 0))
                    {
                        var iPduTrigName = "PT_" + nmIPdu.ShortName;
                        var iPduTriggering = channel.CreateIPduTriggering(iPduTrigName, "", nmIPdu);
                        if (iPduTriggering != null)
                        {
                            addIPduTriggering(frameTriggering, iPduTriggering);


                            foreach (var isigMapping in nmIPdu.ISignalToIPduMappings)
                            {
                                if ((isigMapping.Signal != null) && !(isigMapping.Signal.SystemSignal is ISystemSignalGroup))
                                {
                                    var iSignalTrigName = "ST_" + isigMapping.ShortName + "__" + nmIPdu.ShortName;
                                    var iSignalTriggering = channel.CreateISignalTriggering(iSignalTrigName,
                                                                                           "",
                                                                                           isigMapping.Signal);
                                    if (iSignalTriggering == null) continue;

                                    iPduTriggering.AddISignalTriggering(iSignalTriggering);
                                }
                            }
                        }
                    }
                }
            }

            // Runs once, after every frame of the bus has its PDUs and triggerings.
            computeRoutingSignatures(dbCanBus, cluster, arSystemManager);

            // Collects names of bidirectional PDUs that exist as signal I-PDUs on this channel. A
            // node that both sends and receives one of these frames keeps its Rx ports.
            var bidirectionalNpdus = new List<string>();
            foreach (var bidirectionalPdu in xtSystemManager.BidirectionalPdus)
            {
                if (bidirectionalPdu.SignalIPdu != null)
                {
                    var bidirectionalNpduName = bidirectionalPdu.SignalIPdu.ShortName;
                    if (arSystemManager.GetSignalIPdu(bidirectionalNpduName, channelName) != null)
                    {
                        bidirectionalNpdus.Add(bidirectionalNpduName);
                    }
                }
            }

            // Second loop: one ECU instance, controller and connector per node, then Rx and Tx
            // ports linked to the first loop's triggerings.
            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                // getNodeName supplies the ECU name. An existing instance found for it is reused,
                // and one whose short name differs is reported as assumed to be the same ECU.
                var ntwNodeName = getNodeName(dbCanNode, xtSystemManager);

                var ecuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, ntwNodeName);
                if (ecuInstance == null)
                {
                    ecuInstance = arSystemManager.CreateEcuInstance(PACKAGE_ECU,
                                                           ntwNodeName,
                                                           dbCanNode.Comment);
                    if (ecuInstance == null) continue;
                }
                else if (ecuInstance.ShortName != ntwNodeName)
                {
                    VConsole.WriteWarning("ECUs {0} and {1} are assumed to be the same", ntwNodeName,
                                          ecuInstance.ShortName);
                }

                // The ECU is registered with itself, the cluster and the channel before any ports
                // are created.
                ecuInstance.RegisterEcu(ecuInstance);
                cluster.RegisterEcu(ecuInstance);
                channel.RegisterEcu(ecuInstance);

                // Controller and connector names depend only on the cluster, for example CT_Body
                // and CN_Body. Failing either one skips all ports of this node.
                var controllerName = "CT_" + clName;
                var controller = ecuInstance.CreateCanCommunicationController(controllerName,"");
                if (controller == null) continue;

                var connectorName = "CN_" + clName;

                ICommunicationConnector connector;
                // AR32 selects the CAN-specific connector factory; other cases use the generic one
                // with the same arguments.
                if (arSystemManager.AR32)
                {
                    connector = ecuInstance.CreateCanCommunicationConnector(connectorName,"",channel,controller);
                }
                else
                {
                    connector = ecuInstance.CreateCommunicationConnector(connectorName,"",channel,controller);
                }
                if (connector == null) continue;

                // Rx ports: frame port first, then PDU ports, then signal ports, each attached to
                // the triggering found by its rebuilt name.
                foreach (ICANFrame dbRxCanFrame in dbCanNode.RxCANFrames)
                {
                    var attrRxCanFrame = attributes.GetValues(dbRxCanFrame);
                    var messageType = attrRxCanFrame.MessageType;

                    // Same exclusion list as the first loop, so no ports are sought for messages
                    // that have no elements.
                    if ((messageType == MessageType.Int) || (messageType == MessageType.Obs) ||
                        (messageType == MessageType.Err) || (messageType == MessageType.J1939Nm) || (messageType == MessageType.J1939Rm)) continue;

                    var npduName = "__" + dbRxCanFrame.Name + channelName;

                    // A frame the node also transmits, matched by ID, keeps its Rx ports only when
                    // isBidirectionalMessage or the list above marks it. Otherwise only its Tx
                    // side is built, in the Tx loop.
                    if (dbCanNode.TxCANFrames.GetCANFrameByID(dbRxCanFrame.ID) != null)
                    {
                        if (isBidirectionalMessage(dbRxCanFrame) || bidirectionalNpdus.Contains(dbRxCanFrame.Name))
                        {
                            VConsole.WriteInfo("ECU {0} is both sending and receiving bidirectional DBC message {1}", ntwNodeName, dbRxCanFrame.Name);
                        }
                        else
                        {
                            VConsole.WriteWarning("ECU {0} is both sending and receiving DBC message {1}", ntwNodeName, dbRxCanFrame.Name);
                            continue;
                        }
                    }

                    ICanFrameTriggering frameTriggering = null;

                    // Same needsFrame test as the first loop, so a frame port is sought only for
                    // frames that could have a frame triggering.
                    if (needsFrame(messageType, dbRxCanFrame))
                    {
                        // Rx port names end in _Rx and Tx port names in _Tx, so both directions of
                        // one frame can exist on one connector.
                        var frmPortName = "FP_" + dbRxCanFrame.Name + "_Rx";
                        var frmPort = connector.CreateFramePort(frmPortName, "", CommunicationDirection.In);
                        if (frmPort == null) continue;

                        frmPort.RegisterEcu(ecuInstance);

                        var frmTrigName = "FT_" + dbRxCanFrame.Name;
                        frameTriggering = channel.GetCanFrameTriggering(frmTrigName);
                        // A missing frame triggering skips all remaining Rx ports of this frame.
                        // The frame port is already created and registered at that point.
                        if (frameTriggering == null) continue;

                        frameTriggering.AddFramePort(frmPort);
                        frameTriggering.RegisterEcu(ecuInstance);
                    }

                    // NM receivers are linked only through the NM PDU's Rx connector list. No
                    // I-PDU or signal ports are made for NM on the Rx side.
                    if (messageType == MessageType.Nm)
                    {
                        var nmIPdu = arSystemManager.GetNmPdu(dbRxCanFrame.Name, channelName);
                        if (nmIPdu != null)
                        {
                            nmIPdu.AddRxCommunicationConnector(connector);
                            nmIPdu.RegisterEcu(ecuInstance);
                        }
                    }
                    else
                    {
                        // Transport and diagnostic frames get a port on the _Tp N-PDU. SigPhysReq
                        // is not in this list, so its Rx side uses only the frame-named PDU port
                        // below.
                        if ((messageType == MessageType.Tp) || (messageType == MessageType.J1939Tp) || (messageType == MessageType.DcmPhysReq) ||
                        (messageType == MessageType.DcmFuncReq) || (messageType == MessageType.DcmBothReq) ||
                        (messageType == MessageType.DcmPhysRsp))
                        {
                            var sigIPduName = dbRxCanFrame.Name + "_Tp";
                            var pduPortName = "PP_" + sigIPduName + "_Rx";
                            var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.In);
                            if (pduPort == null) continue;

                            pduPort.RegisterEcu(ecuInstance);

                            var iPduTrigName = "PT_" + sigIPduName;
                            var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                            if (iPduTriggering == null) continue;

                            iPduTriggering.AddIPduPort(pduPort);
                            iPduTriggering.RegisterEcu(ecuInstance);

                            // Plain transport messages end here; diagnostic ones go on to their
                            // diagnostic I-PDUs.
                            if ((messageType == MessageType.Tp) || (messageType == MessageType.J1939Tp)) continue;
                        }

                        if ((messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq) ||
                            (messageType == MessageType.DcmBothReq) || (messageType == MessageType.DcmPhysRsp))
                        {
                            // getRxDcmIPdus also receives the node, unlike getDcmIPdus, which
                            // creation and the Tx side use.
                            foreach (var dcmIPdu in getRxDcmIPdus(messageType, dbCanNode, dbRxCanFrame, channelName, xtSystemManager, arSystemManager))
                            {
                                var pduPortName = "PP_" + dcmIPdu.ShortName + "_Rx";
                                var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.In);
                                if (pduPort != null)
                                {
                                    // For hidden frames the port is still created and attached,
                                    // but neither the port nor the triggering registers the ECU.
                                    if (!isHidden(dbRxCanFrame)) pduPort.RegisterEcu(ecuInstance);

                                    var iPduTrigName = "PT_" + dcmIPdu.ShortName;
                                    var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                                    if (iPduTriggering != null)
                                    {
                                        iPduTriggering.AddIPduPort(pduPort);
                                        if (!isHidden(dbRxCanFrame)) iPduTriggering.RegisterEcu(ecuInstance);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // All other types get one PDU port on the PDU named after the frame.
                            // This covers signal, multiplexed container, UUDT and application PDUs
                            // alike.
                            var pduPortName = "PP_" + dbRxCanFrame.Name + "_Rx";
                            var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.In);
                            if (pduPort == null) continue;

                            pduPort.RegisterEcu(ecuInstance);

                            var iPduTrigName = "PT_" + dbRxCanFrame.Name;
                            var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                            if (iPduTriggering == null) continue;

                            iPduTriggering.AddIPduPort(pduPort);
                            iPduTriggering.RegisterEcu(ecuInstance);

                            // DcmUudtRsp, Appl, ApplJ1939, Mx2 and Xcp stop at the PDU port,
                            // matching the first loop, which gave them no signals.
                            if ((messageType != MessageType.DcmUudtRsp) && (messageType != MessageType.Appl) &&
                                (messageType != MessageType.ApplJ1939) && (messageType != MessageType.Mx2) && (messageType !=
                                MessageType.Xcp))
                            {
                                // For PDUs routed by a gateway on this node, only proxy signals of
                                // Sig messages are registered. No I-PDU group entry, signal ports
                                // or group ports are made.
                                if (xtSystemManager.IsGatewayRoutingCanRxApplPdu(ntwNodeName, clName, dbRxCanFrame.Name))
                                {
                                    if (messageType == MessageType.Sig)
                                    {
                                        registerProxySignalISignalsRxEcu(dbRxCanFrame, connector);
                                    }
                                }

                                else if ((messageType == MessageType.Sig) || (messageType == MessageType.SigJ1939) ||
                                    (messageType == MessageType.SigPhysReq) ||
                                    (messageType == MessageType.J1939Dcm))
                                {
                                    var signalIPdu = arSystemManager.GetSignalIPdu(dbRxCanFrame.Name, channelName);
                                    if (signalIPdu != null)
                                    {
                                        // PDUs handled as PNC on this node are left out of the
                                        // I-PDU group but still get signal ports.
                                        if (!xtSystemManager.IsPncCanRxPdu(ntwNodeName, clName, dbRxCanFrame.Name))
                                        {
                                            addIPduToIPduGroup(ecuInstance,
                                                        clName,
                                                        CommunicationDirection.In,
                                                        null,
                                                        signalIPdu,
                                                        xtSystemManager,
                                                        arSystemManager);
                                        }


                                        foreach (IMappedSignal dbMappedSignal in dbRxCanFrame.MappedSignals)
                                        {
                                            // Only signals the node receives get ports, while the
                                            // PDU port covers the whole frame.
                                            if (receivedByNode(dbMappedSignal, dbCanNode))
                                            {
                                                var dbSignal = dbMappedSignal.Signal;
                                                if (dbSignal != null)
                                                {
                                                    if (!isUpdateSignal(dbSignal))
                                                    {
                                                        var systemSignalName = getSignalName(dbRxCanFrame, dbSignal);

                                                        // Signals skipped by the gateway routing for this
                                                        // node get no port.
                                                        if (!xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(ntwNodeName,
                                                                                                         clName,
                                                                                                         dbRxCanFrame.Name,
                                                                                                         systemSignalName))
                                                        {
                                                            // The port name ends in _Rx; the ST_ name without
                                                            // that suffix is the one the first loop created.
                                                            var signalPortName = "SP_" + systemSignalName + "__" +
                                                                                 dbRxCanFrame.Name + "_Rx";

                                                            var signalPort = connector.CreateSignalPort(signalPortName, "", CommunicationDirection.In);
                                                            if (signalPort != null)
                                                            {
                                                                signalPort.RegisterEcu(ecuInstance);

                                                                var iSignalTrigName = "ST_" + systemSignalName + "__" + dbRxCanFrame.Name;
                                                                var iSignalTriggering = channel.GetISignalTriggering(iSignalTrigName);
                                                                if (iSignalTriggering != null)
                                                                {
                                                                    iSignalTriggering.AddSignalPort(signalPort);
                                                                    iSignalTriggering.RegisterEcu(ecuInstance);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Group and proxy signal ports follow the plain signal
                                        // ports for the same frame.
                                        registerSignalGroupISignalsRxEcu(clName,
                                                                 dbRxCanFrame,
                                                                 dbCanNode,
                                                                 connector,
                                                                 npduName,
                                                                 xtSystemManager,
                                                                 arSystemManager);
                                        registerProxySignalISignalsRxEcu(dbRxCanFrame, connector);
                                    }
                                }
                                else if (messageType == MessageType.Mx)
                                {
                                    // Besides the container port above, branch and static PDUs get
                                    // their own ports and I-PDU group entries here.
                                    var mxIPdu = arSystemManager.GetMultiplexedIPdu(dbRxCanFrame.Name, channelName);
                                    if (mxIPdu != null)
                                    {
                                        foreach (IMappedSignal dbMappedSignal in dbRxCanFrame.MappedSignals)
                                        {
                                            if (!dbMappedSignal.IsMultiplexor && receivedByNode(dbMappedSignal, dbCanNode))
                                            {
                                                var dbSignal = dbMappedSignal.Signal;
                                                if (dbSignal != null)
                                                {
                                                    if (!isUpdateSignal(dbSignal))
                                                    {
                                                        var systemSignalName = getSignalName(dbRxCanFrame, dbSignal);

                                                        if (!xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(ntwNodeName,
                                                                                                         clName,
                                                                                                         dbRxCanFrame.Name,
                                                                                                         systemSignalName))
                                                        {
                                                            // One pass per PDU holding the signal: a branch per
                                                            // selector value, or the static PDU.
                                                            foreach (var mxBranchIPdu in getSignalIPdus(mxIPdu, dbMappedSignal))
                                                            {
                                                                // The first signal reaching a branch creates the
                                                                // branch PDU port and also the port for the branch's
                                                                // selector signal.
                                                                if (dbMappedSignal.IsMultiplexed)
                                                                {
                                                                    var pduPortName2 = "PP_" + mxBranchIPdu.ShortName + "_Rx";
                                                                    // The port lookup prevents a second port and a
                                                                    // second I-PDU group entry when several signals
                                                                    // share a branch.
                                                                    if (connector.GetIPduPort(pduPortName2) == null)
                                                                    {
                                                                        // The I-PDU group entry is skipped when either the
                                                                        // whole message or this branch is a PNC PDU for the
                                                                        // node.
                                                                        if (!xtSystemManager.IsPncCanRxPduMx(ntwNodeName, clName,
                                                                                                      dbRxCanFrame.Name) &&
                                                                            !xtSystemManager.IsPncCanRxPdu(ntwNodeName, clName,
                                                                                                    mxBranchIPdu.ShortName))
                                                                        {
                                                                            addIPduToIPduGroup(ecuInstance,
                                                                                        clName,
                                                                                        CommunicationDirection.In,
                                                                                        mxIPdu,
                                                                                        mxBranchIPdu,
                                                                                        xtSystemManager,
                                                                                        arSystemManager);
                                                                        }

                                                                        var pduPort2 = connector.CreateIPduPort(pduPortName2, "", CommunicationDirection.In);
                                                                        // These continues move to the next PDU of the
                                                                        // signal, so the signal's own port in this branch is
                                                                        // skipped as well.
                                                                        if (pduPort2 == null) continue;

                                                                        pduPort2.RegisterEcu(ecuInstance);

                                                                        var iPduTrigName2 = "PT_" + mxBranchIPdu.ShortName;
                                                                        var iPduTriggering2 = channel.GetIPduTriggering(iPduTrigName2);
                                                                        if (iPduTriggering2 == null) continue;

                                                                        iPduTriggering2.AddIPduPort(pduPort2);
                                                                        iPduTriggering2.RegisterEcu(ecuInstance);

                                                                        // The selector comes from this signal's own
                                                                        // multiplexor. A missing one skips both the selector
                                                                        // port and this signal's port in the branch.
                                                                        var muxor = dbMappedSignal.Multiplexor;
                                                                        if (muxor == null) continue;

                                                                        var muxorSignal = muxor.Signal;
                                                                        if (muxorSignal == null) continue;

                                                                        var muxSignalSysName = getSignalName(dbRxCanFrame, muxorSignal);
                                                                        // The selector port is named by the selector's
                                                                        // system name and the branch, matching the ST_ name
                                                                        // of the selector I-signal in each branch.
                                                                        var signalPortName2 = "SP_" + muxSignalSysName +
                                                                                              "__" + mxBranchIPdu.ShortName +
                                                                                              "_Rx";

                                                                        var signalPort2 =
                                                                            connector.CreateSignalPort(signalPortName2,
                                                                                                             "",
                                                                                                             CommunicationDirection.In);
                                                                        if (signalPort2 == null) continue;

                                                                        signalPort2.RegisterEcu(ecuInstance);

                                                                        var iSignalTrigName2 = "ST_" + muxSignalSysName + "__" +
                                                                                               mxBranchIPdu.ShortName;

                                                                        var iSignalTriggering2 =
                                                                            channel.GetISignalTriggering(iSignalTrigName2);
                                                                        if (iSignalTriggering2 == null) continue;

                                                                        iSignalTriggering2.AddSignalPort(signalPort2);
                                                                        iSignalTriggering2.RegisterEcu(ecuInstance);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Static PDU: same once-per-PDU port and group
                                                                    // entry, but no selector port.
                                                                    var pduPortName2 = "PP_" + mxBranchIPdu.ShortName + "_Rx";

                                                                    if (connector.GetIPduPort(pduPortName2) == null)
                                                                    {
                                                                        if (!xtSystemManager.IsPncCanRxPduMx(ntwNodeName, clName,
                                                                                                      dbRxCanFrame.Name) &&
                                                                            !xtSystemManager.IsPncCanRxPdu(ntwNodeName, clName,
                                                                                                    mxBranchIPdu.ShortName))
                                                                        {
                                                                            addIPduToIPduGroup(ecuInstance,
                                                                                        clName,
                                                                                        CommunicationDirection.In,
                                                                                        mxIPdu,
                                                                                        mxBranchIPdu,
                                                                                        xtSystemManager,
                                                                                        arSystemManager);
                                                                        }

                                                                        var pduPort2 = connector.CreateIPduPort(pduPortName2, "", CommunicationDirection.In);
                                                                        if (pduPort2 == null) continue;

                                                                        pduPort2.RegisterEcu(ecuInstance);

                                                                        var iPduTrigName2 = "PT_" + mxBranchIPdu.ShortName;
                                                                        var iPduTriggering2 = channel.GetIPduTriggering(iPduTrigName2);
                                                                        if (iPduTriggering2 == null) continue;

                                                                        iPduTriggering2.AddIPduPort(pduPort2);
                                                                        iPduTriggering2.RegisterEcu(ecuInstance);
                                                                    }
                                                                }
                                                                // The signal's own port, one per PDU holding it,
                                                                // matching the ST_ name given to its I-signal there.
                                                                var signalPortName = "SP_" + systemSignalName + "__" + mxBranchIPdu.ShortName + "_Rx";

                                                                var signalPort = connector.CreateSignalPort(signalPortName, "", CommunicationDirection.In);
                                                                if (signalPort != null)
                                                                {
                                                                    signalPort.RegisterEcu(ecuInstance);

                                                                    var iSignalTrigName = "ST_" + systemSignalName + "__" + mxBranchIPdu.ShortName;
                                                                    var iSignalTriggering = channel.GetISignalTriggering(iSignalTrigName);
                                                                    if (iSignalTriggering != null)
                                                                    {
                                                                        iSignalTriggering.AddSignalPort(signalPort);
                                                                        iSignalTriggering.RegisterEcu(ecuInstance);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Group ports for the multiplexed message, after the plain
                                        // signal ports.
                                        registerSignalGroupISignalsRxEcuMx(clName,
                                                                     dbRxCanFrame,
                                                                     mxIPdu,
                                                                     dbCanNode,
                                                                     connector,
                                                                     npduName,
                                                                     xtSystemManager,
                                                                     arSystemManager);
                                    }
                                }
                            }
                        }
                    }
                }

                // Tx ports mirror the Rx side with direction Out and _Tx names. Unlike Rx, there
                // is no bidirectional check and no receivedByNode filter.
                foreach (ICANFrame dbTxCanFrame in dbCanNode.TxCANFrames)
                {
                    var attrTxCanFrame = attributes.GetValues(dbTxCanFrame);
                    var messageType = attrTxCanFrame.MessageType;

                    if ((messageType == MessageType.Int) || (messageType == MessageType.Obs) ||
                        (messageType == MessageType.Err) || (messageType == MessageType.J1939Nm) || (messageType == MessageType.J1939Rm)) continue;

                    var npduName = "__" + dbTxCanFrame.Name + channelName;

                    ICanFrameTriggering frameTriggering = null;

                    // A frame port is made only when needsFrame agrees, as on the Rx side.
                    if (needsFrame(messageType, dbTxCanFrame))
                    {
                        var frmPortName = "FP_" + dbTxCanFrame.Name + "_Tx";
                        var frmPort = connector.CreateFramePort(frmPortName, "", CommunicationDirection.Out);
                        if (frmPort == null) continue;

                        frmPort.RegisterEcu(ecuInstance);

                        var frmTrigName = "FT_" + dbTxCanFrame.Name;
                        frameTriggering = channel.GetCanFrameTriggering(frmTrigName);
                        if (frameTriggering == null) continue;

                        frameTriggering.AddFramePort(frmPort);
                        frameTriggering.RegisterEcu(ecuInstance);
                    }

                    if (messageType == MessageType.Nm)
                    {
                        var nmIPdu = arSystemManager.GetNmPdu(dbTxCanFrame.Name, channelName);
                        if (nmIPdu != null)
                        {
                            // Sending NM nodes join the NM PDU's Tx connector list with AR31, with
                            // user data, or when the NM PDU has no signal mappings. With AR32,
                            // mappings and no user data, they get ports below instead.
                            if (arSystemManager.AR31 || (nmIPdu.NmUserDatas.Count > 0) || (nmIPdu.ISignalToIPduMappings.Count == 0))
                            {
                                nmIPdu.AddTxCommunicationConnector(connector);
                                nmIPdu.RegisterEcu(ecuInstance);

                                foreach (var nmUserData in nmIPdu.NmUserDatas)
                                {
                                    if (nmUserData.Repeated) continue;
                                    var signalIPdu = nmUserData.Data;
                                    if (signalIPdu != null)
                                    {
                                        // User data PDUs join the outgoing I-PDU group without the
                                        // PNC check used for ordinary PDUs.
                                        addIPduToIPduGroup(ecuInstance,
                                                    clName,
                                                    CommunicationDirection.Out,
                                                    null,
                                                    signalIPdu,
                                                    xtSystemManager,
                                                    arSystemManager);

                                        var pduPortName = "PP_" + signalIPdu.ShortName + "_Tx";
                                        var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.Out);
                                        if (pduPort != null)
                                        {
                                            pduPort.RegisterEcu(ecuInstance);

                                            var iPduTrigName = "PT_" + signalIPdu.ShortName;
                                            var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                                            if (iPduTriggering != null)
                                            {
                                                iPduTriggering.AddIPduPort(pduPort);
                                                iPduTriggering.RegisterEcu(ecuInstance);

                                                // Only plain signal mappings get ports here; groups
                                                // go through registerSignalGroupISignalsTxEcu.
                                                foreach (var isigMapping in signalIPdu.ISignalToIPduMappings)
                                                {
                                                    if ((isigMapping.Signal != null) && !(isigMapping.Signal.SystemSignal is ISystemSignalGroup))
                                                    {
                                                        var signalPortName = "SP_" + isigMapping.ShortName + "__" +
                                                                             signalIPdu.ShortName + "_Tx";

                                                        var signalPort = connector.CreateSignalPort(signalPortName, "", CommunicationDirection.Out);
                                                        if (signalPort != null)
                                                        {
                                                            signalPort.RegisterEcu(ecuInstance);

                                                            var iSignalTrigName = "ST_" + isigMapping.ShortName + "__" +
                                                                                  signalIPdu.ShortName;

                                                            var iSignalTriggering = channel.GetISignalTriggering(iSignalTrigName);
                                                            if (iSignalTriggering != null)
                                                            {
                                                                iSignalTriggering.AddSignalPort(signalPort);
                                                                iSignalTriggering.RegisterEcu(ecuInstance);
                                                            }
                                                        }
                                                    }
                                                }

                                                // Called once per user data PDU with a triggering,
                                                // always passing the NM frame.
                                                registerSignalGroupISignalsTxEcu(clName,
                                                                                 dbTxCanFrame,
                                                                                 dbCanNode,
                                                                                 connector,
                                                                                 npduName,
                                                                                 xtSystemManager,
                                                                                 arSystemManager);
                                            }
                                        }
                                    }
                                }
                            }

                            // Matches the first loop's AR32 branch that triggered the NM PDU
                            // itself. Every mapping gets a port, attached only where its ST_
                            // triggering exists.
                            if (arSystemManager.AR32 && (nmIPdu.NmUserDatas.Count == 0) && (nmIPdu.ISignalToIPduMappings.Count > 0))
                            {
                                var pduPortName = "PP_" + nmIPdu.ShortName + "_Tx";
                                var pduPort = connector.CreateIPduPort(pduPortName,"", CommunicationDirection.Out);
                                if (pduPort != null)
                                {
                                    pduPort.RegisterEcu(ecuInstance);

                                    var iPduTrigName = "PT_" + nmIPdu.ShortName;
                                    var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                                    if (iPduTriggering != null)
                                    {
                                        iPduTriggering.AddIPduPort(pduPort);
                                        iPduTriggering.RegisterEcu(ecuInstance);

                                        foreach (var isigMapping in nmIPdu.ISignalToIPduMappings)
                                        {
                                            var signalPortName = "SP_" + isigMapping.ShortName + "__" + nmIPdu.ShortName + "_Tx";
                                            var signalPort = connector.CreateSignalPort(signalPortName, "", CommunicationDirection.Out);
                                            if (signalPort != null)
                                            {
                                                signalPort.RegisterEcu(ecuInstance);

                                                var iSignalTrigName = "ST_" + isigMapping.ShortName + "__" + nmIPdu.ShortName;

                                                var iSignalTriggering = channel.GetISignalTriggering(iSignalTrigName);
                                                if (iSignalTriggering != null)
                                                {
                                                    iSignalTriggering.AddSignalPort(signalPort);
                                                    iSignalTriggering.RegisterEcu(ecuInstance);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same _Tp port as on the Rx side; SigPhysReq again uses only the
                        // frame-named port.
                        if ((messageType == MessageType.Tp) || (messageType == MessageType.J1939Tp) || (messageType == MessageType.DcmPhysReq) ||
                            (messageType == MessageType.DcmFuncReq) || (messageType == MessageType.DcmBothReq) ||
                            (messageType == MessageType.DcmPhysRsp))
                        {
                            var sigIPduName = dbTxCanFrame.Name + "_Tp";
                            var pduPortName = "PP_" + sigIPduName + "_Tx";
                            var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.Out);
                            if (pduPort == null) continue;

                            pduPort.RegisterEcu(ecuInstance);

                            var iPduTrigName = "PT_" + sigIPduName;
                            var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                            if (iPduTriggering == null) continue;

                            iPduTriggering.AddIPduPort(pduPort);
                            iPduTriggering.RegisterEcu(ecuInstance);

                            if ((messageType == MessageType.Tp) || (messageType == MessageType.J1939Tp)) continue;
                        }

                        // The transmit side uses getDcmIPdus, the same list the first loop
                        // triggered.
                        if ((messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq) ||
                            (messageType == MessageType.DcmBothReq) || (messageType == MessageType.DcmPhysRsp))
                        {
                            foreach (var dcmIPdu in getDcmIPdus(messageType, dbTxCanFrame, channelName, xtSystemManager, arSystemManager))
                            {
                                var pduPortName = "PP_" + dcmIPdu.ShortName + "_Tx";
                                var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.Out);
                                if (pduPort != null)
                                {
                                    // Hidden frames keep their port and triggering link but
                                    // register no ECU.
                                    if (!isHidden(dbTxCanFrame)) pduPort.RegisterEcu(ecuInstance);

                                    var iPduTrigName = "PT_" + dcmIPdu.ShortName;
                                    var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                                    if (iPduTriggering != null)
                                    {
                                        iPduTriggering.AddIPduPort(pduPort);
                                        if (!isHidden(dbTxCanFrame)) iPduTriggering.RegisterEcu(ecuInstance);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Unlike the Rx side, a missing port or triggering here does not
                            // continue. The code falls through, so no further ports are made for
                            // this frame.
                            var pduPortName = "PP_" + dbTxCanFrame.Name + "_Tx";
                            var pduPort = connector.CreateIPduPort(pduPortName, "", CommunicationDirection.Out);
                            if (pduPort != null)
                            {
                                pduPort.RegisterEcu(ecuInstance);

                                var iPduTrigName = "PT_" + dbTxCanFrame.Name;
                                var iPduTriggering = channel.GetIPduTriggering(iPduTrigName);
                                if (iPduTriggering != null)
                                {
                                    iPduTriggering.AddIPduPort(pduPort);
                                    iPduTriggering.RegisterEcu(ecuInstance);

                                    // Same list of PDU-only types as on the Rx side.
                                    if ((messageType != MessageType.DcmUudtRsp) && (messageType != MessageType.Appl) &&
                                        (messageType != MessageType.ApplJ1939) && (messageType != MessageType.Mx2) && (messageType != MessageType.Xcp))
                                    {
                                        // Gateway-routed Tx PDUs register only the proxy signals
                                        // of Sig messages.
                                        if (xtSystemManager.IsGatewayRoutingCanTxApplPdu(ntwNodeName, clName, dbTxCanFrame.Name))
                                        {
                                            if (messageType == MessageType.Sig)
                                            {
                                                registerProxySignalISignalsTxEcu(dbTxCanFrame, connector);
                                            }
                                        }
                                        else if ((messageType == MessageType.Sig) || (messageType == MessageType.SigJ1939) ||
                                            (messageType == MessageType.SigPhysReq) ||
                                            (messageType == MessageType.J1939Dcm))
                                        {
                                            var signalIPdu = arSystemManager.GetSignalIPdu(dbTxCanFrame.Name, channelName);
                                            if (signalIPdu != null)
                                            {
                                                // PNC Tx PDUs stay out of the outgoing I-PDU group
                                                // but still get signal ports.
                                                if (!xtSystemManager.IsPncCanTxPdu(ntwNodeName, clName, dbTxCanFrame.Name))
                                                {
                                                    addIPduToIPduGroup(ecuInstance,
                                                            clName,
                                                            CommunicationDirection.Out,
                                                            null,
                                                            signalIPdu,
                                                            xtSystemManager,
                                                            arSystemManager);
                                                }

                                                // Every signal of the frame gets a port, with no
                                                // receivedByNode check.
                                                foreach (IMappedSignal dbMappedSignal in dbTxCanFrame.MappedSignals)
                                                {
                                                    var dbSignal = dbMappedSignal.Signal;
                                                    if (dbSignal != null)
                                                    {
                                                        if (!isUpdateSignal(dbSignal))
                                                        {
                                                            var systemSignalName = getSignalName(dbTxCanFrame, dbSignal);

                                                            // Signals the gateway routing skips for this node
                                                            // get no port.
                                                            if (!xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(ntwNodeName,
                                                                                                            clName,
                                                                                                            dbTxCanFrame.Name, systemSignalName))
                                                            {
                                                                var signalPortName = "SP_" + systemSignalName + "__" + dbTxCanFrame.Name + "_Tx";

                                                                var signalPort = connector.CreateSignalPort(signalPortName, "", CommunicationDirection.Out);
                                                                if (signalPort != null)
                                                                {
                                                                    signalPort.RegisterEcu(ecuInstance);

                                                                    var iSignalTrigName = "ST_" + systemSignalName + "__" + dbTxCanFrame.Name;

                                                                    var iSignalTriggering = channel.GetISignalTriggering(iSignalTrigName);
                                                                    if (iSignalTriggering != null)
                                                                    {
                                                                        iSignalTriggering.AddSignalPort(signalPort);
                                                                        iSignalTriggering.RegisterEcu(ecuInstance);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Group and proxy registrations follow the signal
                                                // ports, as on the Rx side.
                                                registerSignalGroupISignalsTxEcu(clName,
                                                                         dbTxCanFrame,
                                                                         dbCanNode,
                                                                         connector,
                                                                         npduName,
                                                                         xtSystemManager,
                                                                         arSystemManager);

                                                registerProxySignalISignalsTxEcu(dbTxCanFrame, connector);
                                            }
                                        }
                                        else if (messageType == MessageType.Mx)
                                        {
                                            // Multiplexed transmit side, with the same structure
                                            // as Rx but Out direction and the Tx PNC checks.
                                            var mxIPdu = arSystemManager.GetMultiplexedIPdu(dbTxCanFrame.Name, channelName);
                                            if (mxIPdu != null)
                                            {
                                                foreach (IMappedSignal dbMappedSignal in dbTxCanFrame.MappedSignals)
                                                {
                                                    if (!dbMappedSignal.IsMultiplexor)
                                                    {
                                                        var dbSignal = dbMappedSignal.Signal;
                                                        if (dbSignal != null)
                                                        {
                                                            if (!isUpdateSignal(dbSignal))
                                                            {
                                                                var systemSignalName = getSignalName(dbTxCanFrame, dbSignal);

                                                                if (!xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(ntwNodeName,
                                                                                                   clName,
                                                                                                   dbTxCanFrame.Name,
                                                                                                   systemSignalName))
                                                                {
                                                                    foreach (var mxBranchIPdu in getSignalIPdus(mxIPdu, dbMappedSignal))
                                                                    {
                                                                        // The first signal in a branch adds the branch PDU
                                                                        // port, its I-PDU group entry and the selector port.
                                                                        if (dbMappedSignal.IsMultiplexed)
                                                                        {
                                                                            var pduPortName2 = "PP_" + mxBranchIPdu.ShortName + "_Tx";

                                                                            if (connector.GetIPduPort(pduPortName2) == null)
                                                                            {
                                                                                if (
                                                                                    !xtSystemManager.IsPncCanTxPduMx(ntwNodeName,
                                                                                                                  clName,
                                                                                                                  dbTxCanFrame.Name) &&
                                                                                    !xtSystemManager.IsPncCanTxPdu(ntwNodeName, clName,
                                                                                                            mxBranchIPdu.ShortName))
                                                                                {
                                                                                    addIPduToIPduGroup(ecuInstance,
                                                                                            clName,
                                                                                            CommunicationDirection.Out,
                                                                                            mxIPdu,
                                                                                            mxBranchIPdu,
                                                                                            xtSystemManager,
                                                                                            arSystemManager);
                                                                                }

                                                                                var pduPort2 = connector.CreateIPduPort(pduPortName2, "", CommunicationDirection.Out);
                                                                                // continue moves to the next PDU of this signal,
                                                                                // skipping its own port in this branch.
                                                                                if (pduPort2 == null) continue;

                                                                                pduPort2.RegisterEcu(ecuInstance);

                                                                                var iPduTrigName2 = "PT_" + mxBranchIPdu.ShortName;
                                                                                var iPduTriggering2 = channel.GetIPduTriggering(iPduTrigName2);
                                                                                if (iPduTriggering2 == null) continue;

                                                                                iPduTriggering2.AddIPduPort(pduPort2);
                                                                                iPduTriggering2.RegisterEcu(ecuInstance);

                                                                                // The selector comes from this signal's multiplexor
                                                                                // and is named as on the Rx side.
                                                                                var muxor = dbMappedSignal.Multiplexor;
                                                                                if (muxor == null) continue;

                                                                                var muxorSignal = muxor.Signal;
                                                                                if (muxorSignal == null) continue;

                                                                                var muxSignalSysName = getSignalName(dbTxCanFrame, muxorSignal);
                                                                                var signalPortName2 = "SP_" + muxSignalSysName +
                                                                                                      "__" +
                                                                                                      mxBranchIPdu.ShortName + "_Tx";

                                                                                var signalPort2 = connector.CreateSignalPort(signalPortName2, "", CommunicationDirection.Out);
                                                                                if (signalPort2 == null) continue;

                                                                                signalPort2.RegisterEcu(ecuInstance);

                                                                                var iSignalTrigName2 = "ST_" + muxSignalSysName +
                                                                                                       "__" +
                                                                                                       mxBranchIPdu.ShortName;

                                                                                var iSignalTriggering2 = channel.GetISignalTriggering(iSignalTrigName2);
                                                                                if (iSignalTriggering2 == null) continue;

                                                                                iSignalTriggering2.AddSignalPort(signalPort2);
                                                                                iSignalTriggering2.RegisterEcu(ecuInstance);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // Static PDU: port and I-PDU group entry are made
                                                                            // once, with no selector.
                                                                            var pduPortName2 = "PP_" + mxBranchIPdu.ShortName + "_Tx";
                                                                            if (connector.GetIPduPort(pduPortName2) == null)
                                                                            {
                                                                                if (
                                                                                    !xtSystemManager.IsPncCanTxPduMx(ntwNodeName,
                                                                                                                  clName,
                                                                                                                  dbTxCanFrame.Name) &&
                                                                                    !xtSystemManager.IsPncCanTxPdu(ntwNodeName, clName,
                                                                                                            mxBranchIPdu.ShortName))
                                                                                {
                                                                                    addIPduToIPduGroup(ecuInstance,
                                                                                            clName,
                                                                                            CommunicationDirection.Out,
                                                                                            mxIPdu,
                                                                                            mxBranchIPdu,
                                                                                            xtSystemManager,
                                                                                            arSystemManager);
                                                                                }

                                                                                var pduPort2 = connector.CreateIPduPort(pduPortName2, "", CommunicationDirection.Out);
                                                                                if (pduPort2 == null) continue;

                                                                                pduPort2.RegisterEcu(ecuInstance);

                                                                                var iPduTrigName2 = "PT_" + mxBranchIPdu.ShortName;

                                                                                var iPduTriggering2 = channel.GetIPduTriggering(iPduTrigName2);
                                                                                if (iPduTriggering2 == null) continue;

                                                                                iPduTriggering2.AddIPduPort(pduPort2);
                                                                                iPduTriggering2.RegisterEcu(ecuInstance);
                                                                            }
                                                                        }

                                                                        // Signal port per PDU, matching the ST_ name built
                                                                        // with the branch or static PDU short name.
                                                                        var signalPortName = "SP_" + systemSignalName + "__" +
                                                                                             mxBranchIPdu.ShortName + "_Tx";

                                                                        var signalPort = connector.CreateSignalPort(signalPortName, "", CommunicationDirection.Out);
                                                                        if (signalPort != null)
                                                                        {
                                                                            signalPort.RegisterEcu(ecuInstance);

                                                                            var iSignalTrigName = "ST_" + systemSignalName + "__" + mxBranchIPdu.ShortName;

                                                                            var iSignalTriggering = channel.GetISignalTriggering(iSignalTrigName);
                                                                            if (iSignalTriggering != null)
                                                                            {
                                                                                iSignalTriggering.AddSignalPort(signalPort);
                                                                                iSignalTriggering.RegisterEcu(ecuInstance);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }


                                                // Signal group Tx ports for the multiplexed message.
                                                registerSignalGroupISignalsTxEcuMx(clName,
                                                                        dbTxCanFrame,
                                                                        mxIPdu,
                                                                        dbCanNode,
                                                                        connector,
                                                                        npduName,
                                                                        xtSystemManager,
                                                                        arSystemManager);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every ECU instance arSystemManager lists, not only this cluster's, is renumbered
            // from 0 in enumeration order. Three instances get 0, 1 and 2.
            var i = 0;
            foreach (var ecuInstance in arSystemManager.EcuInstances)
            {
                ecuInstance.Index = i++;
            }

            // The cluster is returned even when single frames, PDUs or ports were skipped.
            return cluster;
        }
    }
}
