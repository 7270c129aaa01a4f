/*
 * Converts one LIN bus from an LDF database into system-description objects. CreateLinCluster
 * builds a cluster with one channel, or merges into an existing one, in a fixed order. It creates
 * unconditional frames with their PDUs and signals, then sporadic and event-triggered frames, then
 * ECUs with controllers and connectors, then schedule tables, and finally each ECU's frame, PDU
 * and signal ports. Later steps find earlier objects only by composed names such as "FT_" + frame
 * or "ST_" + signal + "_o" + frame, so the prefixes must match everywhere. CreateLinTpConfig, run
 * afterwards, builds TP nodes and connections from xtSystemManager's list or from the channel's
 * diagnostic PDUs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.DbExtension;

using IIPduTiming = GenTool_CsAsrSystemDesc.Model40.IIPduTiming;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model40.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup;
using ILinTpConnection = GenTool_CsAsrSystemDesc.Model40.ILinTpConnection;
using ILinCluster = GenTool_CsAsrSystemDesc.Model40.ILinCluster;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
  /// <summary>
  /// Keeps only channelPostfix as its own state. All model objects live in the arSystemManager and
  /// xtSystemManager passed to each call, plus the inherited extendedSignalGroupData and package
  /// constants. The overridden name getters make every lookup in the class strip the postfix the
  /// same way, which is what lets one pass find the objects another pass created.
  /// </summary>
  internal class LdfConverter : Converter
  {
    /// <summary>
    /// Channel suffix carried by database names. When it is non-empty, the name helpers cut its
    /// length plus one separator character off the end: with "LIN1", the name "Door_LIN1" becomes
    /// "Door". An empty string leaves every name unchanged.
    /// </summary>
    protected readonly String channelPostfix;

    /// <summary>
    /// Passes a null Oem to the base, so a cluster created by CreateLinCluster gets a null Oem.
    /// </summary>
    public LdfConverter(String channelPostfix)
      : base(null)
    {
      this.channelPostfix = channelPostfix;
    }

    /// <summary>
    /// Same as the other constructor but keeps the given Oem, which CreateLinCluster copies onto
    /// each cluster it newly creates; merged clusters keep their own Oem.
    /// </summary>
    public LdfConverter(Oem oem, String channelPostfix)
      : base(oem)
    {
      this.channelPostfix = channelPostfix;
    }

    // Model
    public ILinCluster CreateLinCluster(
      string clName,
      Vector.COMdbLib.ILINBus dbLinBus,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      // Set to true when a cluster of this name already exists. Every creation step below then
      // looks the object up by name first and skips it when present. Converting a second database
      // into the same cluster name therefore adds only frames, tables and connectors that are
      // missing, and never overwrites existing ones.
      bool canMergeData = false;

      // The cluster name is the only lookup key, so a second bus converted with the same clName
      // goes through the merge branch even if its content differs completely.
      ILinCluster arLinCluster = arSystemManager.GetLinCluster(clName);

      ILinPhysicalChannel arLinPhysicalChannel = null;

      if (arLinCluster == null)
      {
        // A new cluster is created under PACKAGE_CLUSTER with the bus comment and then gets long
        // name, Oem and baud rate. A null result means creation failed, and the method returns
        // null; that is the only path that returns null.
        arLinCluster = arSystemManager.CreateLinCluster(
          PACKAGE_CLUSTER,
          clName,
          dbLinBus.Comment);

        if (arLinCluster == null)
          return null;

        arLinCluster.AddLongName("", dbLinBus.Name);
        arLinCluster.Oem = oem;
        // The database baud rate is multiplied by 1000 and truncated, so 19.2 becomes 19200.
        arLinCluster.BaudRate = (Int64)(1000 * dbLinBus.BaudRate);

        ILinClusterConditional arLinClusterConditional = arLinCluster.CreateLinClusterVariant(
          "LIN",
          dbLinBus.ProtocolVersion);

        // Without a variant, or below without a channel, the cluster is returned as it stands: no
        // frames, ECUs, schedule tables or ports are created for this bus.
        if (arLinClusterConditional == null)
          return arLinCluster;

        // The AR40 flag picks the property that receives the rate. Speed gets the unscaled value
        // truncated to a whole number, so 19.2 gives 19. Baudrate gets the value times 1000, so
        // 19200.
        if (arSystemManager.AR40)
          arLinClusterConditional.Speed = (Int64)dbLinBus.BaudRate;
        else
          arLinClusterConditional.Baudrate = (Int64)(1000 * dbLinBus.BaudRate);

        // The channel is always named "CHNL", and the merge branch finds it again by this exact
        // name.
        arLinPhysicalChannel = arLinClusterConditional.CreateLinPhysicalChannel(
          "CHNL",
          "");

        if (arLinPhysicalChannel == null)
          return arLinCluster;
      }
      else
      {
        // Merge branch: the existing cluster's first variant and its "CHNL" channel receive this
        // bus's content.
        canMergeData = true;

        // Merging needs a long name stored under the "" key to append to. Without one the cluster
        // is returned and nothing from this bus is added.
        if (!arLinCluster.HasLongName)
          return arLinCluster;

        if (!arLinCluster.LongName.ContainsKey(""))
          return arLinCluster;

        // Appends the new bus name with a space; an existing long name "Body" and a bus named
        // "Rear" give "Body Rear".
        arLinCluster.LongName[""] = arLinCluster.LongName[""] + " " + dbLinBus.Name;

        // Only the first variant is used. If it has no "CHNL" channel, the merge ends with no
        // changes beyond the long name.
        ILinClusterConditional arLinClusterConditional = arLinCluster.LinClusterVariants[0];

        arLinPhysicalChannel = arLinClusterConditional.GetLinPhysicalChannel("CHNL");

        if (arLinPhysicalChannel == null)
          return arLinCluster;
      }

      // Recorded on xtSystemManager before any of the xtSystemManager lookups made later in this
      // method.
      xtSystemManager.CurrentClusterName = clName;

      // Create LIN data
      String clSuffix = "_o" + clName;
      // clSuffix, e.g. "_oBody" for cluster Body, is appended to frame, PDU and I-signal names so
      // equal database names on different clusters stay apart. For the PDU-to-frame mapping, Intel
      // byte order becomes MostSignificantByteLast with start position 7, and any other order
      // becomes MostSignificantByteFirst with start position 0.
      ByteOrder siByteOrder = dbLinBus.GetByteOrder() == Vector.COMdbLib.ByteOrder.Intel ? ByteOrder.MostSignificantByteLast : ByteOrder.MostSignificantByteFirst;
      long siStartPosition = dbLinBus.GetByteOrder() == Vector.COMdbLib.ByteOrder.Intel ? 7 : 0;

      // Maps a signal I-PDU short name to its timing from xtSystemManager. Timings without an
      // I-PDU are ignored, and only the first timing per name is kept. Keys are later matched
      // against frame names, so a timing is used only when its PDU name equals a frame name.
      SortedDictionary<String, DbExtension.IIPduTiming> nameToIPduTiming = new SortedDictionary<String, DbExtension.IIPduTiming>();
      foreach (DbExtension.IIPduTiming xtIPduTiming in xtSystemManager.IPduTimings)
      {
        if (xtIPduTiming.SignalIPdu != null)
        {
          if (!nameToIPduTiming.ContainsKey(xtIPduTiming.SignalIPdu.ShortName))
            nameToIPduTiming.Add(xtIPduTiming.SignalIPdu.ShortName, xtIPduTiming);
        }
      }

      // Create LIN Frames
      foreach (Vector.COMdbLib.ILINFrame dbLinFrame in dbLinBus.LINFrames)
      {
        // First pass: unconditional frames only. Sporadic and event-triggered frames are skipped
        // here because they refer to unconditional frames that must already exist. Helper frames
        // (Int) and unknown kinds (Err) are never converted.
        MessageType messageType = getLinMessageType(dbLinFrame);

        if (messageType == MessageType.SubstSpr ||
            messageType == MessageType.SubstEvt ||
            messageType == MessageType.Int ||
            messageType == MessageType.Err)
          continue;

        // frName is the database name with the channel postfix removed; it is the base of every
        // FT_, PT_ and ST_ name built for this frame.
        String frName = getFrameName(dbLinFrame);

        // In merge mode a frame already present under this name and clSuffix keeps its old
        // content, and this bus's version of it is ignored entirely, signals included.
        if (canMergeData)
        {
          if (arSystemManager.GetLinUnconditionalFrame(frName, clSuffix) != null)
            continue;
        }

        // Frame length comes from getLength. The triggering created next carries the LIN ID and
        // the checksum model, which is null when the model is neither classic nor enhanced.
        ILinUnconditionalFrame arLinUnconditionalFrame = arSystemManager.CreateLinUnconditionalFrame(
          PACKAGE_LINFRAME,
          frName,
          clSuffix,
          dbLinFrame.Comment,
          getLength(dbLinFrame));

        if (arLinUnconditionalFrame != null)
        {
          // siSuffix, e.g. "_oFrame1_oBody", is appended to I-signal names so the same database
          // signal carried in two frames gives two distinct I-signals.
          String siSuffix = "_o" + frName + clSuffix;
          DbExtension.IIPduTiming siIPduTiming = null;
          // TryGetValue leaves siIPduTiming null when no timing is keyed by this frame name.
          nameToIPduTiming.TryGetValue(frName, out siIPduTiming);
          // "FT_" + frame name is the key by which schedule tables, the master registration, error
          // responses and the port pass all find this triggering again.
          String ftName = "FT_" + frName;

          ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.CreateLinFrameTriggering(
            ftName,
            "",
            arLinUnconditionalFrame,
            dbLinFrame.ID,
            getLinChecksum(dbLinFrame));

          if (arLinFrameTriggering != null)
          {
            // Signal frames get an I-signal I-PDU named after the frame. Diagnostic request and
            // response frames, IDs 60 and 61, get an N-PDU plus DCM I-PDUs instead.
            if (messageType == MessageType.Sig)
            {
              IISignalIPdu arISignalIPdu = arSystemManager.CreateISignalIPdu(
                PACKAGE_PDU,
                frName,
                clSuffix,
                "",
                getLength(dbLinFrame),
                255L);

              // If the I-PDU cannot be created the frame stays empty, with no PDU mapping, signals
              // or PDU triggering.
              if (arISignalIPdu != null)
              {
                // The gateway routing timeout is copied only when a timing matched this frame's
                // name; otherwise it is explicitly set to null.
                arISignalIPdu.GwRoutingTimeout = (siIPduTiming == null) ? null : siIPduTiming.GwRoutingTimeout;

                // Create LIN frame to PDU mapping
                IPduToFrameMapping arPduToFrameMapping = arLinUnconditionalFrame.CreatePduToFrameMapping(
                  arISignalIPdu.ShortName,
                  "",
                  siByteOrder,
                  arISignalIPdu,
                  siStartPosition, null);

                // Each further step needs the previous one: mapping, then PDU triggering, then its
                // link into the frame triggering. A failure at any level leaves the frame without
                // signals.
                if (arPduToFrameMapping != null)
                {
                  // "PT_" + frame name. createSignalGroupISignals and the
                  // registerSignalGroupISignals methods rebuild this as "PT_" + the PDU's short
                  // name, and the port pass rebuilds it from the frame name, so these names must
                  // agree.
                  String ptName = "PT_" + frName;

                  IPduTriggering arPduTriggering = arLinPhysicalChannel.CreatePduTriggering(
                    ptName,
                    "",
                    arISignalIPdu);

                  if (arPduTriggering != null)
                  {
                    // Links the PDU triggering into the frame triggering. The port pass later
                    // finds this link with GetPduTriggeringRefConditional to register ECUs on it.
                    IPduTriggeringRefConditional arPduTriggeringRefConditional = arLinFrameTriggering.CreatePduTriggeringRefConditional(
                      arPduTriggering);

                    if (arPduTriggeringRefConditional != null)
                    {
                      // Create signal to PDU mapping
                      List<ISystemSignalGroup> createdArSignalGroups = new List<ISystemSignalGroup>();
                      // createdArSignalGroups holds system signal groups created while converting
                      // this frame; only these may receive new member signals.
                      // arSignalGroupToSignals gathers, per group, the database signals whose
                      // I-signals become members of the I-signal group built by
                      // createSignalGroupISignals.
                      Dictionary<ISystemSignalGroup, List<Vector.COMdbLib.IMappedSignal>> arSignalGroupToSignals = new Dictionary<ISystemSignalGroup, List<Vector.COMdbLib.IMappedSignal>>();

                      // loop must be run twice to ensure update bit signals are created after all other signals
                      bool hasUpdateSignals = false;
                      // The first pass maps every ordinary signal and only notes update signals.
                      // Their bit positions are written onto mappings that must already exist,
                      // including the group mappings created after this loop.
                      foreach (Vector.COMdbLib.IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)
                      {
                        Vector.COMdbLib.ISignal dbSignal = dbMappedSignal.Signal;
                        if (dbSignal == null) // Skip "bit packing layout bits"
                          continue;
                        if (isUpdateSignal(dbSignal))
                        {
                          hasUpdateSignals = true;
                          continue;
                        }

                        // isName loses the postfix and any "__" group prefix, so "Door__Lock"
                        // becomes "Lock". The same name keys the I-signal-to-PDU mapping, and
                        // later lookups by short name rely on that.
                        String isName = getSignalName(dbLinFrame, dbSignal);

                        // A null I-signal, when no base type or system signal exists, means the
                        // signal is left out of the PDU without any message.
                        IISignal arISignal = createISignal(dbLinFrame, dbSignal, getInitValue(dbSignal), isName, siSuffix, arSystemManager);

                        if (arISignal != null)
                        {
                          // Byte order and start position come from the mapped signal, not from
                          // the frame-level values used for the PDU-to-frame mapping.
                          arISignalIPdu.CreateISignalToIPduMapping(
                            isName,
                            "",
                            arISignal,
                            getByteOrder(dbMappedSignal),
                            getStartPosition(dbMappedSignal), null);

                          // Create signal triggering
                          String stName = "ST_" + isName+"_o"+frName;

                          // "ST_" + signal + "_o" + frame, e.g. "ST_Lock_oFrame1". The receive and
                          // send port passes look triggerings up by this exact name.
                          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.CreateISignalTriggering(
                            stName,
                            "",
                            arISignal);

                          if (arISignalTriggering != null)
                          {
                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(
                              arISignalTriggering);

                            // The signal-group steps run only when the signal's triggering is
                            // linked into the PDU triggering.
                            if (arISignalTriggeringRefConditional != null)
                            {
                              // Create system signal group
                              String sgName = getSystemSignalGroupName(dbSignal);

                              // getSystemSignalGroupName returns "" for names without "__", which
                              // are plain signals. For "Door__Lock" it returns "SG_Door".
                              if (sgName != "")
                              {
                                // A group is created only when no group of that name exists yet,
                                // from this or any earlier frame or bus.
                                ISystemSignalGroup arSignalGroup = arSystemManager.GetSystemSignalGroup(sgName);

                                if (arSignalGroup == null)
                                {
                                  arSignalGroup = arSystemManager.CreateSystemSignalGroup(
                                    PACKAGE_SYSTEMSIGNAL,
                                    sgName,
                                    "");

                                  // A failed group creation skips only the grouping of this
                                  // signal; its I-signal, mapping and triggering already exist.
                                  if (arSignalGroup == null)
                                    continue;

                                  // Marks the group as built for this frame, so later signals of
                                  // the same frame may be added to it.
                                  createdArSignalGroups.Add(arSignalGroup);
                                }

                                String ssName = getSystemSignalName(dbLinFrame, dbSignal);

                                // Membership is decided on the system signal named by
                                // getSystemSignalName. Without it, the signal is not collected for
                                // any group and causes no message.
                                ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(ssName);

                                if (arSystemSignal != null)
                                {
                                  // A group created for this frame accepts the signal. A group
                                  // that existed before this frame, even one created by an earlier
                                  // frame, must already contain it; otherwise an error is logged
                                  // and the signal does not join the I-signal group.
                                  if (createdArSignalGroups.Contains(arSignalGroup))
                                    addSystemSignal(arSignalGroup, arSystemSignal);
                                  else
                                    if (!arSignalGroup.ContainsSystemSignal(arSystemSignal))
                                    {
                                      VConsole.WriteError(
                                        "Signal group signal {0}.{1} is not contained in existing signal group",
                                        sgName,
                                        ssName);

                                      continue;
                                    }

                                  // Signals are collected per group in database order.
                                  // createSignalGroupISignals uses the first entry's name to name
                                  // the I-signal group.
                                  if (!arSignalGroupToSignals.ContainsKey(arSignalGroup))
                                    arSignalGroupToSignals.Add(
                                      arSignalGroup, new List<Vector.COMdbLib.IMappedSignal>());

                                  arSignalGroupToSignals[arSignalGroup].Add(dbMappedSignal);
                                }
                              }
                            }
                          }
                        }
                      }

                      // Create I-Signals for signal groups
                      createSignalGroupISignals(
                        dbLinFrame,
                        arSignalGroupToSignals,
                        arISignalIPdu,
                        siSuffix,
                        arLinPhysicalChannel,
                        arSystemManager);

                      // Second pass over update signals, after createSignalGroupISignals has added
                      // the group mappings. With an xtSystemManager update definition, each listed
                      // signal or group gets the update bit's start position. Without one,
                      // getISignalToIPduMapping derives the target from the update signal's own
                      // name.
                      if (hasUpdateSignals)
                      {
                        foreach (Vector.COMdbLib.IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)
                        {
                          Vector.COMdbLib.ISignal dbSignal = dbMappedSignal.Signal;
                          if (dbSignal == null || !isUpdateSignal(dbSignal)) // Skip "bit packing layout bits"
                            continue;

                          String sSignalName = getSignalName(dbLinFrame, dbSignal);

                          // Looked up by stripped frame name and stripped signal name; a null
                          // result selects the name-based fallback below.
                          ISignalUpdateDefinition xtSignalUpdateDefinition = xtSystemManager.GetSignalUpdateDefinition(frName, sSignalName);

                          if (xtSignalUpdateDefinition != null)
                          {
                            foreach (DbExtension.ISystemSignal xtUpdatedSignal in xtSignalUpdateDefinition.UpdatedSignals)
                            {
                              // Updated signals are found by their short name in this PDU. A
                              // mapping that carries no I-signal counts as not found and logs an
                              // error instead of setting the bit.
                              IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(xtUpdatedSignal.ShortName);
                              if (arISignalToIPduMapping == null || arISignalToIPduMapping.ISignal == null)
                              {
                                VConsole.WriteError(
                                  "Signal {0} not found",
                                  xtUpdatedSignal.ShortName);

                                VConsole.AppndError(
                                  "Cannot select updated signal {0}.{1}",
                                  frName, xtUpdatedSignal.ShortName);
                              }
                              else
                                arISignalToIPduMapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                            }
                            foreach (DbExtension.ISystemSignalGroup xtUpdatedSignalGroup in xtSignalUpdateDefinition.UpdatedSignalGroups)
                            {
                              IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(xtUpdatedSignalGroup.ShortName);
                              // Groups are tried first by their own name and, if that does not
                              // start with "SG_", then with the prefix, e.g. "Door" and then
                              // "SG_Door". The mapping found must carry an I-signal group.
                              if (arISignalToIPduMapping == null && !xtUpdatedSignalGroup.ShortName.StartsWith("SG_"))
                                    arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(
                                      "SG_" + xtUpdatedSignalGroup.ShortName);

                              if (arISignalToIPduMapping == null || arISignalToIPduMapping.ISignalGroup == null)
                              {
                                VConsole.WriteError(
                                  "Signal group {0} not found",
                                  xtUpdatedSignalGroup.ShortName);

                                VConsole.AppndError(
                                  "Cannot select updated signal group {0}.{1}",
                                  frName, xtUpdatedSignalGroup.ShortName);
                              }
                              else
                                arISignalToIPduMapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                            }
                          }
                          else
                          {
                            // Without a definition, a miss only warns and the update bit stays
                            // unassigned.
                            IISignalToIPduMapping arISignalToIPduMapping = getISignalToIPduMapping(dbLinFrame, arISignalIPdu, dbSignal);

                            if (arISignalToIPduMapping == null)
                            {
                              VConsole.WriteWarning(
                                "Update signal {0}.{1} has no associated signal or signal group",
                                frName, sSignalName);
                            }
                            else
                              arISignalToIPduMapping.UpdateIndicationBitPosition = getStartPosition(dbMappedSignal);
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
            else if (messageType == MessageType.DcmPhysReq ||
                     messageType == MessageType.DcmPhysRsp)
            {
              // Create LIN frame to PDU mapping
              String ptName = frName + "_Tp";

              // Diagnostic frames carry one N-PDU named frame + "_Tp". The DCM I-PDUs created next
              // all use it as their transmit PDU, and the port pass rebuilds "PT_" + frame + "_Tp"
              // to find its triggering.
              INPdu arNPdu = arSystemManager.CreateNPdu(
                PACKAGE_PDU,
                ptName,
                clSuffix,
                "",
                getLength(dbLinFrame));

              if (arNPdu != null)
              {
                IPduToFrameMapping arPduToFrameMapping = arLinUnconditionalFrame.CreatePduToFrameMapping(
                  arNPdu.ShortName,
                  "",
                  siByteOrder,
                  arNPdu,
                  siStartPosition, null);

                if (arPduToFrameMapping != null)
                {
                  String arPduTriggeringName = "PT_" + ptName;

                  IPduTriggering arPduTriggering = arLinPhysicalChannel.CreatePduTriggering(
                    arPduTriggeringName,
                    "",
                    arNPdu);

                  if (arPduTriggering != null)
                  {
                    IPduTriggeringRefConditional arPduTriggeringRefConditional = arLinFrameTriggering.CreatePduTriggeringRefConditional(
                      arPduTriggering);

                    if (arPduTriggeringRefConditional != null)
                    {
                      // createDcmIPdus must run first, because getDcmIPdus only looks the PDUs up
                      // again by the names createDcmIPdus used.
                      createDcmIPdus(
                        messageType,
                        dbLinFrame,
                        clSuffix,
                        arNPdu,
                        xtSystemManager,
                        arSystemManager);

                      IEnumerable<IDcmIPdu> dcmIPdus = getDcmIPdus(messageType, dbLinFrame, clSuffix, xtSystemManager, arSystemManager);
                      // Each DCM I-PDU gets its own PDU triggering named "PT_" + its short name,
                      // which the port pass looks up. These triggerings are not linked into the
                      // frame triggering.
                      foreach (IDcmIPdu dcmIPdu in dcmIPdus)
                      {
                        String dcmIPduPTName = "PT_" + dcmIPdu.ShortName;

                        IPduTriggering dcmIPduPT = arLinPhysicalChannel.CreatePduTriggering(
                          dcmIPduPTName,
                          "",
                          dcmIPdu);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Create LinSporadicFrames
      foreach (Vector.COMdbLib.ILINFrame dbLinFrame in dbLinBus.LINFrames)
      {
        // Second frame pass: sporadic and event-triggered frames, now that every unconditional
        // frame they refer to exists and can be found by name.
        MessageType messageType = getLinMessageType(dbLinFrame);

        if (messageType != MessageType.SubstSpr &&
            messageType != MessageType.SubstEvt)
          continue;

        String frName = getFrameName(dbLinFrame);

        // In merge mode an existing sporadic or event-triggered frame of the same name is kept
        // unchanged and its associations are not touched.
        if (canMergeData)
        {
          if (messageType == MessageType.SubstSpr)
          {
            ILinSporadicFrame arLinSporadicFrame = arSystemManager.GetLinSporadicFrame(frName, clSuffix);
            if (arLinSporadicFrame != null)
              continue;
          }
          if (messageType == MessageType.SubstEvt)
            if (arSystemManager.GetLinEventTriggeredFrame(frName, clSuffix) != null)
              continue;
        }

        if (messageType == MessageType.SubstSpr)
        {
          // The cast holds because getLinMessageType returns SubstSpr only for ILINSporadicFrame.
          Vector.COMdbLib.ILINSporadicFrame dbLinSporadicFrame = (Vector.COMdbLib.ILINSporadicFrame)dbLinFrame;

          ILinSporadicFrame arLinSporadicFrame = arSystemManager.CreateLinSporadicFrame(
            PACKAGE_LINFRAME,
            frName,
            clSuffix,
            dbLinFrame.Comment,
            getLength(dbLinFrame));

          if (arLinSporadicFrame != null)
          {
            String ftName = "FT_" + frName;

            // Sporadic frames get a triggering with a null ID, unlike event-triggered frames,
            // which keep the database ID.
            ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.CreateLinFrameTriggering(
              ftName,
              "",
              arLinSporadicFrame,
              null,
              getLinChecksum(dbLinFrame));

            if (arLinFrameTriggering != null)
            {
              // Associated frames are matched by stripped name and clSuffix. An associated frame
              // that the first pass did not create is silently left out.
              foreach (Vector.COMdbLib.ILINUnconditionalFrame dbLinUnconditionalFrame in dbLinSporadicFrame.AssociatedFrames)
              {
                ILinUnconditionalFrame arLinUnconditionalFrame = arSystemManager.GetLinUnconditionalFrame(
                  getFrameName(dbLinUnconditionalFrame),
                  clSuffix);

                if (arLinUnconditionalFrame != null)
                {
                  // Each substituted frame is added to the sporadic frame. Every signal I-PDU it
                  // carries is then switched to send without repetition.
                  arLinSporadicFrame.AddSubstitutedFrame(arLinUnconditionalFrame);
                  // Alter repetition and TransferProperty parameters
                  foreach (IPduToFrameMapping arPduToFrameMapping in arLinUnconditionalFrame.PduToFrameMappings)
                  {
                    if (arPduToFrameMapping.Pdu != null &&
                        arPduToFrameMapping.Pdu is IISignalIPdu)
                    {
                      IISignalIPdu arISignalIPdu = (IISignalIPdu)arPduToFrameMapping.Pdu;
                      // Uses the first timing specification, creating one when the PDU has none;
                      // any further specifications are left unchanged.
                      IIPduTiming roIPduTiming = (arISignalIPdu.IPduTimingSpecifications.Count == 0) ? arISignalIPdu.CreateIPduTimingSpecification() : arISignalIPdu.IPduTimingSpecifications[0];
                      if (roIPduTiming != null)
                      {
                        // Repetition count and repetition period are set to 0 on the
                        // event-controlled timing of the true transmission mode.
                        roIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = 0;
                        roIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = 0.0;
                        // Group mappings get Pending and single-signal mappings get
                        // TriggeredWithoutRepetition. A PDU shared by several sporadic frames is
                        // reset the same way each time.
                        foreach (IISignalToIPduMapping arISignalToIPduMapping in arISignalIPdu.ISignalToIPduMappings)
                        {
                          if (arISignalToIPduMapping.ISignalGroup != null)
                            arISignalToIPduMapping.TransferProperty = TransferProperty.Pending;
                          else
                            arISignalToIPduMapping.TransferProperty = TransferProperty.TriggeredWithoutRepetition;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        else if (messageType == MessageType.SubstEvt)
        {
          // The cast holds because SubstEvt is returned only for ILINEventTriggeredFrame. Its
          // collision-resolving table is set much later, once schedule tables exist.
          Vector.COMdbLib.ILINEventTriggeredFrame dbLinEventTriggeredFrame = (Vector.COMdbLib.ILINEventTriggeredFrame)dbLinFrame;

          ILinEventTriggeredFrame arLinEventTriggeredFrame = arSystemManager.CreateLinEventTriggeredFrame(
            PACKAGE_LINFRAME,
            frName,
            clSuffix,
            dbLinFrame.Comment,
            getLength(dbLinFrame));

          if (arLinEventTriggeredFrame != null)
          {
            String ftName = "FT_" + frName;

            // The event-triggered frame keeps the database ID in its triggering, which schedule
            // slots and ports find by "FT_" + name.
            ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.CreateLinFrameTriggering(
              ftName,
              "",
              arLinEventTriggeredFrame,
              dbLinFrame.ID,
              getLinChecksum(dbLinFrame));

            if (arLinFrameTriggering != null)
            {
              // Associated unconditional frames are listed on the event-triggered frame; those the
              // first pass did not create are skipped.
              foreach (Vector.COMdbLib.ILINUnconditionalFrame dbLinUnconditionalFrame in dbLinEventTriggeredFrame.AssociatedFrames)
              {
                ILinUnconditionalFrame arLinUnconditionalFrame = arSystemManager.GetLinUnconditionalFrame(
                  getFrameName(dbLinUnconditionalFrame),
                  clSuffix);

                if (arLinUnconditionalFrame != null)
                {
                  arLinEventTriggeredFrame.AddLinUnconditionalFrame(
                    arLinUnconditionalFrame);
                }
              }
            }
          }
        }
      }

      // Derived-class hook, called once every frame and PDU exists and before ECUs, schedule
      // tables and ports are built. The base version does nothing.
      computeRoutingSignatures(
        dbLinBus,
        arLinCluster,
        arSystemManager);

      // Create ECUs
      Dictionary<long, ILinSlave> dictNADToLinSlave = new Dictionary<long, ILinSlave>();
      // ECU pass: one ECU instance per database node, with a master or slave controller and a
      // "CN_" + cluster connector. dictNADToLinSlave collects slaves by configured NAD for the
      // conditional change NAD slots handled later.
      foreach (Vector.COMdbLib.INode dbLinNode in dbLinBus.Nodes)
      {
        String arEcuInstanceName = getNodeName(dbLinNode, xtSystemManager);

        // ECUs are found by name across clusters, so a node already created by another bus is
        // reused and also registered with this cluster.
        IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(arEcuInstanceName);

        if (arEcuInstance == null)
        {
          arEcuInstance = arSystemManager.CreateEcuInstance(
            PACKAGE_ECU,
            arEcuInstanceName,
            dbLinNode.Comment);

          if (arEcuInstance == null)
            continue;
        }
        else
          if (arEcuInstance.ShortName != arEcuInstanceName)
          {
            // GetEcuInstance can return an ECU whose short name differs from the requested name.
            // Conversion goes on, treating both as one ECU, and only warns.
            VConsole.WriteWarning(
              "ECUs {0} and {1} are assumed to be the same",
              arEcuInstanceName, arEcuInstance.ShortName);
          }

        arEcuInstance.RegisterEcu(arEcuInstance);

        arLinCluster.RegisterEcu(arEcuInstance);

        // Master nodes: J2602 timing values go onto the cluster, and the master's connector is
        // registered on the frames it schedules.
        if (dbLinNode is Vector.COMdbLib.ILINMasterNode)
        {
          Vector.COMdbLib.ILINMasterNode dbLinMasterNode = (Vector.COMdbLib.ILINMasterNode)dbLinNode;

          // Create master LIN CCs
          double dbJ2602HeaderLength = 0;
          // The J2602 values are read into locals that stay 0 when the node defines none. Zero
          // means absent, so the cluster keeps its current value, and values are truncated, so 4.9
          // becomes 4.
          dbLinMasterNode.GetJ2602HeaderLength(ref dbJ2602HeaderLength);

          if (dbJ2602HeaderLength != 0)
            arLinCluster.J2602HeaderTolerance = (Int64)dbJ2602HeaderLength;

          double dbJ2602ResponseTolerance = 0;
          dbLinMasterNode.GetJ2602ResponseTolerance(ref dbJ2602ResponseTolerance);

          if (dbJ2602ResponseTolerance != 0)
            arLinCluster.J2602ResponseTolerance = (Int64)dbJ2602ResponseTolerance;

          // Controller "CT_" + cluster and connector "CN_" + cluster: getLinSlave, the port pass
          // and both CreateLinTpConfig methods find them again by these names.
          String ctName = "CT_" + clName;

          ILinMaster arLinMaster = arEcuInstance.CreateLinMaster(
            ctName,
            "");

          if (arLinMaster != null)
          {
            // Timebase and jitter are divided by 1000, so a timebase of 5 becomes 0.005.
            ILinMasterConditional arLinMasterVariant = arLinMaster.CreateLinMasterVariant(
              dbLinBus.ProtocolVersion,
              dbLinMasterNode.Timebase / 1000.0,
              dbLinMasterNode.Jitter / 1000.0);

            if (arLinMasterVariant != null)
            {
              String ccName = "CN_" + clName;

              // The master connector is created without a NAD, unlike slave connectors, and gets
              // no TpAddress, so its TP node is later named "TN_Master".
              ILinCommunicationConnector arLinCommunicationConnector = arEcuInstance.CreateLinCommunicationConnector(
                ccName,
                "",
                arLinMaster,
                null);

              if (arLinCommunicationConnector != null)
              {
                ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional =
                  arLinPhysicalChannel.CreateCommunicationConnectorRefConditional(
                    arLinCommunicationConnector);

                if (arCommunicationConnectorRefConditional != null)
                {
                  arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);

                  // Registers the master ECU on the triggering of every frame placed in any slot
                  // of any schedule table. Slots without a frame, and frames whose "FT_"
                  // triggering was never created, are skipped.
                  foreach (Vector.COMdbLib.ILINScheduleTable dbLINScheduleTable in dbLinBus.LINScheduleTables)
                  {
                    // The index is kept as a long and cast to uint for the Slots indexer.
                    for (long i = 0; i < (long)dbLINScheduleTable.Slots.Count; ++i)
                    {
                      Vector.COMdbLib.ILINScheduleTableSlot dbScheduleTableSlot = dbLINScheduleTable.Slots[(uint)i];
                      if (dbScheduleTableSlot.LINFrame != null)
                      {
                        String ftName = "FT_" + getFrameName(dbScheduleTableSlot.LINFrame);

                        ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(ftName);

                        if (arLinFrameTriggering != null)
                          arLinFrameTriggering.RegisterEcu(arEcuInstance);
                      }
                    }
                  }
                }
              }
            }
          }
        }
        else if (dbLinNode is Vector.COMdbLib.ILINSlaveNode)
        {
          // Slave nodes: controller, variant with NAD and IDs, optional error response, and a
          // connector carrying the NAD.
          Vector.COMdbLib.ILINSlaveNode dbLinSlaveNode = (Vector.COMdbLib.ILINSlaveNode)dbLinNode;

          // Create slave LIN CCs
          String ctName = "CT_" + clName;

          // In merge mode no slave controller is created. An existing "CT_" controller ends this
          // node's handling. Otherwise the node falls through with nothing created, because
          // creation happens only outside merge mode.
          if (canMergeData)
          {
            if (arEcuInstance.GetLinSlave(ctName) != null)
              continue;
          }
          else
          {
            // A nonzero response tolerance is copied onto the signal I-PDU of every signal frame
            // the slave transmits, truncated to a whole number.
            double dbJ2602ResponseTolerance = 0;
            dbLinSlaveNode.GetJ2602ResponseTolerance(ref dbJ2602ResponseTolerance);

            if (dbJ2602ResponseTolerance != 0)
              foreach (Vector.COMdbLib.IFrameOrPDU dbTxFrameOrPdu in dbLinSlaveNode.TxFrameOrPDUs)
              {
                if (dbTxFrameOrPdu is Vector.COMdbLib.ILINFrame)
                {
                  Vector.COMdbLib.ILINFrame dbLinFrame = (Vector.COMdbLib.ILINFrame)dbTxFrameOrPdu;
                  if (getLinMessageType(dbLinFrame) == MessageType.Sig)
                  {
                    IISignalIPdu sigIPdu = arSystemManager.GetISignalIPdu(getFrameName(dbLinFrame), clSuffix);

                    if (sigIPdu != null)
                      sigIPdu.J2602ResponseTolerance = (Int64)dbJ2602ResponseTolerance;
                  }
                }
              }

            ILinSlave arLinSlave = arEcuInstance.CreateLinSlave(
              ctName,
              "");

            if (arLinSlave != null)
            {
              // Slaves are indexed by configured NAD only on base protocol 2.1 and 1.3 buses. The
              // first slave per NAD wins, so a later slave with the same NAD cannot be reached
              // from conditional change NAD slots.
              if (dbLinBus.BaseProtocolVersion == Vector.COMdbLib.LINBaseProtocolVersion.LINBASEPROTVERSION_V21 ||
                  dbLinBus.BaseProtocolVersion == Vector.COMdbLib.LINBaseProtocolVersion.LINBASEPROTVERSION_V13)
              {
                // Collect LinSlaves
                if (!dictNADToLinSlave.ContainsKey(dbLinSlaveNode.ConfiguredNAD))
                  dictNADToLinSlave.Add(dbLinSlaveNode.ConfiguredNAD, arLinSlave);
              }

              // Supplier, function and variant IDs stay 0 when the node does not define them, and
              // 0 is then stored in the variant.
              uint dbSupplierID = 0;
              uint dbFunctionID = 0;
              uint dbVariant = 0;
              dbLinSlaveNode.GetFunctionID(ref dbFunctionID);
              dbLinSlaveNode.GetSupplierID(ref dbSupplierID);
              dbLinSlaveNode.GetVariant(ref dbVariant);

              ILinSlaveConditional arLinSlaveVariant = arLinSlave.CreateLinSlaveVariant(
                dbLinSlaveNode.ProtocolVersion,
                dbLinSlaveNode.ConfiguredNAD,
                dbFunctionID,
                dbSupplierID,
                dbVariant);

              if (arLinSlaveVariant != null)
              {
                // Searches the signal frames this slave transmits for a mapping named like the
                // response error signal. The first match whose "FT_" triggering exists sets the
                // error response frame and bit position; every later match only warns.
                if (dbLinSlaveNode.ResponseErrorSignal != null)
                {
                  // getSignalName strips the postfix and any "__" prefix, so the name equals the
                  // mapping short names built in the first pass.
                  String respErrSignalName = getSignalName(dbLinSlaveNode.ResponseErrorSignal);

                  // Find frame 
                  foreach (Vector.COMdbLib.IFrameOrPDU dbTxFrameOrPdu in dbLinSlaveNode.TxFrameOrPDUs)
                  {
                    if (dbTxFrameOrPdu is Vector.COMdbLib.ILINFrame)
                    {
                      Vector.COMdbLib.ILINFrame dbLinFrame = (Vector.COMdbLib.ILINFrame)dbTxFrameOrPdu;
                      if (getLinMessageType(dbLinFrame) == MessageType.Sig)
                      {
                        IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(getFrameName(dbLinFrame), clSuffix);

                        if (arISignalIPdu != null)
                        {
                          // Find Signal
                          foreach (IISignalToIPduMapping arISignalToIPduMapping in arISignalIPdu.ISignalToIPduMappings)
                          {
                            if (arISignalToIPduMapping.ShortName == respErrSignalName)
                            {
                              if (arLinSlaveVariant.LinErrorResponse != null)
                              {
                                VConsole.WriteWarning(
                                  "LIN slave {0} already provides error response signal {1}.{2}",
                                  arEcuInstanceName,
                                  arLinSlaveVariant.LinErrorResponse.Frame.ShortName,
                                  respErrSignalName);

                                VConsole.AppndWarning(
                                  "Cannot provide {0}.{1} as error response signal",
                                  getFrameName(dbLinFrame),
                                  respErrSignalName);
                              }
                              else
                              {
                                String ftName = "FT_" + getFrameName(dbLinFrame);

                                ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(ftName);

                                if (arLinFrameTriggering != null)
                                {
                                  arLinSlaveVariant.LinErrorResponse = arLinFrameTriggering;
                                  arLinSlaveVariant.ResponseErrorPosition = arISignalToIPduMapping.StartPosition;
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
                // The initial NAD stays 0 when undefined and goes onto the connector. The
                // configured NAD becomes its TpAddress, which CreateLinTpConfig uses to name TP
                // nodes and addresses.
                uint dbInitialNAD = 0;
                dbLinSlaveNode.GetInitialNAD(ref dbInitialNAD);

                String ccName = "CN_" + clName;

                ILinCommunicationConnector arLinCommunicationConnector = arEcuInstance.CreateLinCommunicationConnector(
                  ccName,
                  "",
                  arLinSlave,
                  dbInitialNAD);

                if (arLinCommunicationConnector != null)
                {
                  arLinCommunicationConnector.TpAddress = dbLinSlaveNode.ConfiguredNAD;

                  ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional =
                    arLinPhysicalChannel.CreateCommunicationConnectorRefConditional(
                      arLinCommunicationConnector);

                  if (arCommunicationConnectorRefConditional != null)
                  {
                    arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);
                  }
                }
              }
            }
          }
        }
      }

      // Create LIN Schedule Tables
      foreach (Vector.COMdbLib.ILINScheduleTable dbLinScheduleTable in dbLinBus.LINScheduleTables)
      {
        // Schedule table names are stripped of the postfix. In merge mode an existing table of the
        // same name is kept unchanged, and none of its slots are added.
        String stName = getScheduleTableName(dbLinScheduleTable);

        if (canMergeData && arLinPhysicalChannel.GetLinScheduleTable(stName) != null)
          continue;

        // Tables run continuously. Each slot's index becomes the entry position, and every slot
        // delay is divided by 1000, so 10 becomes 0.01.
        ILinScheduleTable arLinScheduleTable = arLinPhysicalChannel.CreateLinScheduleTable(
          stName,
          "",
          RunMode.RunContinuous);

        if (arLinScheduleTable != null)
        {
          // Slot kinds are tested one after another; a slot of a kind not listed here gets no
          // entry.
          for (long slotId = 0; slotId < (long)dbLinScheduleTable.Slots.Count; ++slotId)
          {
            Vector.COMdbLib.ILINScheduleTableSlot dbScheduleTableSlot = dbLinScheduleTable.Slots[(uint)slotId];
            if (dbScheduleTableSlot is Vector.COMdbLib.IUnconditionalFrameSlot)
            {
              Vector.COMdbLib.IUnconditionalFrameSlot dbUnconditionalFrameSlot = (Vector.COMdbLib.IUnconditionalFrameSlot)dbScheduleTableSlot;
              if (dbUnconditionalFrameSlot.LINUnconditionalFrame != null)
              {
                // Frame slots resolve the frame's "FT_" triggering; a slot whose frame has no
                // triggering gets no entry.
                ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(
                  dbUnconditionalFrameSlot.LINUnconditionalFrame,
                  arLinPhysicalChannel);

                if (arLinFrameTriggering != null)
                  arLinScheduleTable.CreateApplicationEntry(
                    dbUnconditionalFrameSlot.SlotDelay / 1000.0,
                    slotId,
                    arLinFrameTriggering);
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IDiagnosticFrameSlot)
            {
              Vector.COMdbLib.IDiagnosticFrameSlot dbDiagnosticFrameSlot = (Vector.COMdbLib.IDiagnosticFrameSlot)dbScheduleTableSlot;
              if (dbDiagnosticFrameSlot.DiagnosticFrame != null)
              {
                ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(
                  dbDiagnosticFrameSlot.DiagnosticFrame,
                  arLinPhysicalChannel);

                if (arLinFrameTriggering != null)
                  arLinScheduleTable.CreateApplicationEntry(
                    dbDiagnosticFrameSlot.SlotDelay / 1000.0,
                    slotId,
                    arLinFrameTriggering);
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IAssignFrameIdSlot)
            {
              Vector.COMdbLib.IAssignFrameIdSlot dbAssignFrameIdSlot = (Vector.COMdbLib.IAssignFrameIdSlot)dbScheduleTableSlot;
              if (dbAssignFrameIdSlot.FrameToAssign != null)
              {
                // Configuration slots need the slave's controller. A slot naming a node whose
                // "CT_" controller cannot be found is skipped, while a slot naming no node
                // continues with a null slave and gets no slave data.
                ILinSlave arLinSlave = getLinSlave(
                  dbAssignFrameIdSlot.LINSlaveNode,
                  clName,
                  xtSystemManager,
                  arSystemManager);

                if (arLinSlave == null && dbAssignFrameIdSlot.LINSlaveNode != null)
                  continue;

                ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(
                  dbAssignFrameIdSlot.FrameToAssign,
                  arLinPhysicalChannel);

                if (arLinFrameTriggering != null)
                {
                  arLinScheduleTable.CreateAssignFrameID(
                    dbAssignFrameIdSlot.SlotDelay / 1000.0,
                    slotId,
                    arLinSlave,
                    arLinFrameTriggering);

                  // The message ID is taken from the slave's configurable frames. It is null when
                  // the slot names no node or the node does not list this frame.
                  long? messageId = getMessageID(
                    dbAssignFrameIdSlot.LINSlaveNode,
                    dbAssignFrameIdSlot.FrameToAssign);

                  addSlaveData(
                    arLinScheduleTable,
                    slotId,
                    arLinSlave,
                    messageId);
                }
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IUnassignFrameIdSlot)
            {
              Vector.COMdbLib.IUnassignFrameIdSlot dbUnassignFrameIdSlot = (Vector.COMdbLib.IUnassignFrameIdSlot)dbScheduleTableSlot;
              if (dbUnassignFrameIdSlot.FrameToUnassign != null)
              {
                ILinSlave arLinSlave = getLinSlave(
                  dbUnassignFrameIdSlot.LINSlaveNode,
                  clName,
                  xtSystemManager,
                  arSystemManager);

                if (arLinSlave == null && dbUnassignFrameIdSlot.LINSlaveNode != null)
                  continue;

                ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(
                  dbUnassignFrameIdSlot.FrameToUnassign,
                  arLinPhysicalChannel);

                if (arLinFrameTriggering != null)
                {
                  arLinScheduleTable.CreateUnassignFrameID(
                    dbUnassignFrameIdSlot.SlotDelay / 1000.0,
                    slotId,
                    arLinSlave,
                    arLinFrameTriggering);

                  long? messageId = getMessageID(
                    dbUnassignFrameIdSlot.LINSlaveNode,
                    dbUnassignFrameIdSlot.FrameToUnassign);

                  addSlaveData(
                    arLinScheduleTable,
                    slotId,
                    arLinSlave,
                    messageId);
                }
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IAssignNADSlot)
            {
              Vector.COMdbLib.IAssignNADSlot dbAssignNADSlot = (Vector.COMdbLib.IAssignNADSlot)dbScheduleTableSlot;

              ILinSlave arLinSlave = getLinSlave(
                dbAssignNADSlot.LINSlaveNode,
                clName,
                xtSystemManager,
                arSystemManager);

              if (arLinSlave == null && dbAssignNADSlot.LINSlaveNode != null)
                continue;

              // The slot's data bytes are read up to index 7, so eight bytes are needed. Byte 7 is
              // handed to CreateAssignNAD as given.
              byte[] data = dbScheduleTableSlot.GetDataBytes();

              arLinScheduleTable.CreateAssignNAD(
                dbAssignNADSlot.SlotDelay / 1000.0,
                slotId,
                arLinSlave,
                data[7]);

              // With a known slave, the slave data comes from its first variant. Without one, it
              // is read from the raw bytes: byte 0 as one value, and bytes 3–4 and 5–6 as
              // little-endian 16-bit values, so 0x34 followed by 0x12 gives 0x1234.
              if (arLinSlave != null)
                addSlaveData(
                  arLinScheduleTable,
                  slotId,
                  arLinSlave,
                  null);
              else
                addSlaveData(
                  arLinScheduleTable,
                  slotId,
                  (long)data[0], // IHU_NAD
                  (long)(data[3] + 256 * data[4]), // SupplierID
                  (long)(data[5] + 256 * data[6])); // FunctionID
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IConditionalChangeNADSlot)
            {
              Vector.COMdbLib.IConditionalChangeNADSlot dbConditionalChangeNADSlot = (Vector.COMdbLib.IConditionalChangeNADSlot)dbScheduleTableSlot;

              ILinSlave arLinSlave = null;

              // The slave is found by the slot's NAD in dictNADToLinSlave. With no match, for
              // example on buses of other base protocol versions or in merge mode, the slot gets
              // no entry.
              dictNADToLinSlave.TryGetValue(dbConditionalChangeNADSlot.NAD, out arLinSlave);

              if (arLinSlave != null)
              {
                arLinScheduleTable.CreateConditionalChangeNAD(
                  dbConditionalChangeNADSlot.SlotDelay / 1000.0,
                  slotId,
                  arLinSlave,
                  dbConditionalChangeNADSlot.ByteIndex,
                  dbConditionalChangeNADSlot.ID,
                  dbConditionalChangeNADSlot.Invert,
                  dbConditionalChangeNADSlot.Mask,
                  dbConditionalChangeNADSlot.NewNAD);

                addSlaveData(
                  arLinScheduleTable,
                  slotId,
                  arLinSlave,
                  null);
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IFreeFormatSlot)
            {
              Vector.COMdbLib.IFreeFormatSlot dbFreeFormatSlot = (Vector.COMdbLib.IFreeFormatSlot)dbScheduleTableSlot;

              // The eight data fields are passed as given, Data0 to Data7 in order, and no slave
              // data is recorded.
              arLinScheduleTable.CreateFreeFormat(
                dbFreeFormatSlot.SlotDelay / 1000.0,
                slotId,
                new long[] {
                  dbFreeFormatSlot.Data0,
                  dbFreeFormatSlot.Data1,
                  dbFreeFormatSlot.Data2,
                  dbFreeFormatSlot.Data3,
                  dbFreeFormatSlot.Data4,
                  dbFreeFormatSlot.Data5,
                  dbFreeFormatSlot.Data6,
                  dbFreeFormatSlot.Data7 });
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IEventTriggeredFrameSlot)
            {
              // Event-triggered and sporadic slots point at their own "FT_" triggerings, made in
              // the second frame pass.
              Vector.COMdbLib.IEventTriggeredFrameSlot dbEventTriggeredFrameSlot = (Vector.COMdbLib.IEventTriggeredFrameSlot)dbScheduleTableSlot;
              if (dbEventTriggeredFrameSlot.LINEventTriggeredFrame != null)
              {
                ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(
                  dbEventTriggeredFrameSlot.LINEventTriggeredFrame,
                  arLinPhysicalChannel);

                if (arLinFrameTriggering != null)
                  arLinScheduleTable.CreateApplicationEntry(
                    dbEventTriggeredFrameSlot.SlotDelay / 1000.0,
                    slotId,
                    arLinFrameTriggering);
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.ISporadicFrameSlot)
            {
              Vector.COMdbLib.ISporadicFrameSlot dbSporadicFrameSlot = (Vector.COMdbLib.ISporadicFrameSlot)dbScheduleTableSlot;
              if (dbSporadicFrameSlot.LINSporadicFrame != null)
              {
                ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(
                  dbSporadicFrameSlot.LINSporadicFrame,
                  arLinPhysicalChannel);

                if (arLinFrameTriggering != null)
                  arLinScheduleTable.CreateApplicationEntry(
                    dbSporadicFrameSlot.SlotDelay / 1000.0,
                    slotId,
                    arLinFrameTriggering);
              }
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IDataDumpSlot)
            {
              Vector.COMdbLib.IDataDumpSlot dbDataDumpSlot = (Vector.COMdbLib.IDataDumpSlot)dbScheduleTableSlot;

              ILinSlave arLinSlave = getLinSlave(
                dbDataDumpSlot.LINSlaveNode,
                clName,
                xtSystemManager,
                arSystemManager);

              if (arLinSlave == null && dbDataDumpSlot.LINSlaveNode != null)
                continue;

              // Data dump entries pass D1 to D5 in order; the slave is null when the slot names no
              // node.
              arLinScheduleTable.CreateDataDumpEntry(
                dbDataDumpSlot.SlotDelay / 1000.0,
                slotId,
                arLinSlave,
                new long[] {
                  dbDataDumpSlot.D1,
                  dbDataDumpSlot.D2,
                  dbDataDumpSlot.D3,
                  dbDataDumpSlot.D4,
                  dbDataDumpSlot.D5 });

              addSlaveData(
                arLinScheduleTable,
                slotId,
                arLinSlave,
                null);
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.IAssignFrameIdRangeSlot)
            {
              Vector.COMdbLib.IAssignFrameIdRangeSlot dbAssignFrameIdRangeSlot = (Vector.COMdbLib.IAssignFrameIdRangeSlot)dbScheduleTableSlot;

              ILinSlave arLinSlave = getLinSlave(
                dbAssignFrameIdRangeSlot.LINSlaveNode,
                clName,
                xtSystemManager,
                arSystemManager);

              if (arLinSlave == null && dbAssignFrameIdRangeSlot.LINSlaveNode != null)
                continue;

              // The four frame PIDs stay 0 when the slot does not provide them, and are passed
              // together with the slot's frame index.
              UInt16 framePID1 = 0;
              UInt16 framePID2 = 0;
              UInt16 framePID3 = 0;
              UInt16 framePID4 = 0;

              dbAssignFrameIdRangeSlot.GetFramePID1(ref framePID1);
              dbAssignFrameIdRangeSlot.GetFramePID2(ref framePID2);
              dbAssignFrameIdRangeSlot.GetFramePID3(ref framePID3);
              dbAssignFrameIdRangeSlot.GetFramePID4(ref framePID4);

              arLinScheduleTable.CreateAssignFrameIDRange(
                dbAssignFrameIdRangeSlot.SlotDelay / 1000.0,
                slotId,
                arLinSlave,
                new long[] {
                  framePID1,
                  framePID2,
                  framePID3,
                  framePID4 },
                dbAssignFrameIdRangeSlot.FrameIndex);

              addSlaveData(
                arLinScheduleTable,
                slotId,
                arLinSlave,
                null);
            }
            else if (dbScheduleTableSlot is Vector.COMdbLib.ISaveConfigurationSlot)
            {
              Vector.COMdbLib.ISaveConfigurationSlot dbSaveConfigurationSlot = (Vector.COMdbLib.ISaveConfigurationSlot)dbScheduleTableSlot;

              ILinSlave arLinSlave = getLinSlave(
                dbSaveConfigurationSlot.LINSlaveNode,
                clName,
                xtSystemManager,
                arSystemManager);

              if (arLinSlave == null && dbSaveConfigurationSlot.LINSlaveNode != null)
                continue;

              arLinScheduleTable.CreateSaveConfigurationEntry(
                dbSaveConfigurationSlot.SlotDelay / 1000.0,
                slotId,
                arLinSlave);

              addSlaveData(
                arLinScheduleTable,
                slotId,
                arLinSlave,
                null);
            }
          }
        }
      }

      // Set collision resolution Schedule Tables
      foreach (Vector.COMdbLib.ILINFrame dbLinFrame in dbLinBus.LINFrames)
      {
        // Runs after every schedule table exists, because an event-triggered frame's
        // collision-resolving table is looked up by stripped name on the channel. A missing frame
        // or table leaves the property unset.
        MessageType messageType = getLinMessageType(dbLinFrame);

        if (messageType == MessageType.SubstEvt)
        {
          Vector.COMdbLib.ILINEventTriggeredFrame dbLinEventTriggeredFrame = (Vector.COMdbLib.ILINEventTriggeredFrame)dbLinFrame;

          ILinEventTriggeredFrame arLinEventTriggeredFrame = arSystemManager.GetLinEventTriggeredFrame(
            getFrameName(dbLinEventTriggeredFrame),
            clSuffix);

          if (arLinEventTriggeredFrame != null && dbLinEventTriggeredFrame.CollisionResolvingScheduleTable != null)
          {
            ILinScheduleTable arLinScheduleTable = arLinPhysicalChannel.GetLinScheduleTable(
              getScheduleTableName(dbLinEventTriggeredFrame.CollisionResolvingScheduleTable));

            if (arLinScheduleTable != null)
              arLinEventTriggeredFrame.CollisionResolvingSchedule = arLinScheduleTable;
          }
        }
      }

      // Create LIN Communication Connectors
      foreach (Vector.COMdbLib.INode dbLinNode in dbLinBus.Nodes)
      {
        // Port pass: for each node whose ECU exists, frame, PDU and signal ports are added to its
        // "CN_" + cluster connector and registered on the matching triggerings. Receive ports come
        // first, then send ports.
        String arEcuInstanceName = getNodeName(dbLinNode, xtSystemManager);

        IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(arEcuInstanceName);

        if (arEcuInstance != null)
        {
          String ccName = "CN_" + clName;

          // In merge mode only the master node gets ports. Any other node either finds its
          // connector and is skipped, or falls through, and in both cases nothing is added.
          if (canMergeData && !(dbLinNode is Vector.COMdbLib.ILINMasterNode))
          {
            if (arEcuInstance.GetLinCommunicationConnector(ccName) != null)
              continue;
          }
          else
          {
            // Without the "CN_" connector, for example when its creation failed, the node gets no
            // ports.
            ILinCommunicationConnector arLinCommunicationConnector = arEcuInstance.GetLinCommunicationConnector(ccName);

            if (arLinCommunicationConnector != null)
            {
              // Create IFrame Ports
              foreach (Vector.COMdbLib.ILINFrame dbLinFrame in dbLinBus.LINFrames)
              {
                MessageType messageType = getLinMessageType(dbLinFrame);

                if (messageType == MessageType.SubstSpr)
                {
                  Vector.COMdbLib.ILINSporadicFrame dbLinSporadicFrame = (Vector.COMdbLib.ILINSporadicFrame)dbLinFrame;

                  // A node receives a sporadic frame when it receives, and does not send, at least
                  // one of the associated unconditional frames, compared by ID.
                  Boolean receivingNode = false;
                  foreach (Vector.COMdbLib.ILINUnconditionalFrame dbLinUnconditionalFrame in
                    dbLinSporadicFrame.AssociatedFrames)
                  {
                    // The ID test uses the node's Rx and Tx lists, so a node sending any
                    // associated frame is not treated as a receiver of it.
                    if (dbLinNode.RxFrameOrPDUs.GetFrameOrPDUByID(dbLinUnconditionalFrame.ID) != null &&
                        dbLinNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbLinUnconditionalFrame.ID) == null)
                    {
                      receivingNode = true;
                      break;
                    }
                  }

                  if (receivingNode)
                  {
                    String frName = getFrameName(dbLinFrame);

                    String fpName = "FP_" + frName + "_Rx";

                    IFramePort arFramePort = arLinCommunicationConnector.CreateFramePort(
                      fpName,
                      "",
                      CommunicationDirection.In);

                    if (arFramePort != null)
                    {
                      arFramePort.RegisterEcu(arEcuInstance);

                      String ftName = "FT_" + frName;

                      ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(ftName);

                      if (arLinFrameTriggering != null)
                      {
                        arLinFrameTriggering.AddFramePort(arFramePort);
                        arLinFrameTriggering.RegisterEcu(arEcuInstance);
                      }
                    }
                  }
                }
              }

              // Create RX IFrame Ports
              foreach (Vector.COMdbLib.IFrameOrPDU dbRxFrameOrPDU in dbLinNode.RxFrameOrPDUs)
              {
                String frName = getFrameName(dbRxFrameOrPDU);

                // A frame the node both sends and receives, compared by ID, only logs a warning
                // and gets no receive port; its send ports are still created below.
                if (dbLinNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbRxFrameOrPDU.ID) != null)
                {
                  VConsole.WriteWarning(
                    "ECU {0} is both sending and receiving LDF frame {1}",
                    arEcuInstanceName, frName);
                }
                else if (dbRxFrameOrPDU is Vector.COMdbLib.ILINFrame)
                {
                  Vector.COMdbLib.ILINFrame dbLinFrame = (Vector.COMdbLib.ILINFrame)dbRxFrameOrPDU;

                  MessageType messageType = getLinMessageType(dbLinFrame);

                  // Sporadic frames were handled above, while event-triggered frames still get a
                  // receive frame port here.
                  if (messageType == MessageType.SubstSpr ||
                      messageType == MessageType.Int ||
                      messageType == MessageType.Err)
                    continue;

                  String fpName = "FP_" + frName + "_Rx";

                  IFramePort arFramePort = arLinCommunicationConnector.CreateFramePort(
                    fpName,
                    "",
                    CommunicationDirection.In);

                  if (arFramePort != null)
                  {
                    arFramePort.RegisterEcu(arEcuInstance);

                    String ftName = "FT_" + frName;

                    ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(ftName);

                    if (arLinFrameTriggering != null)
                    {
                      arLinFrameTriggering.AddFramePort(arFramePort);
                      arLinFrameTriggering.RegisterEcu(arEcuInstance);

                      // Event-triggered frames carry no PDU of their own, so their handling stops
                      // at the frame port.
                      if (messageType != MessageType.SubstEvt)
                      {
                        if (messageType == MessageType.Sig)
                        {
                          String ppName = "PP_" + frName + "_Rx";

                          IIPduPort arIPduPort = arLinCommunicationConnector.CreateIPduPort(
                            ppName,
                            "",
                            CommunicationDirection.In);

                          if (arIPduPort != null)
                          {
                            arIPduPort.RegisterEcu(arEcuInstance);

                            String ptName = "PT_" + frName;

                            IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptName);

                            if (arPduTriggering != null)
                            {
                              arPduTriggering.AddIPduPort(arIPduPort);

                              IPduTriggeringRefConditional arPduTriggeringRefConditional =
                                arLinFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);

                              if (arPduTriggeringRefConditional != null)
                              {
                                arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                // When xtSystemManager marks this frame as gateway-routed for this
                                // ECU, the PDU port is kept but no I-PDU references or signal
                                // ports are created.
                                if (!xtSystemManager.IsGatewayRoutingLinRxApplPdu(arEcuInstanceName, clName, frName))
                                {
                                  // Create I-Signal Ports
                                  IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(
                                    frName,
                                    clSuffix);

                                  if (arISignalIPdu != null)
                                  {
                                    createISignalIPduRefConditionals(
                                      arEcuInstance,
                                      clName,
                                      CommunicationDirection.In,
                                      arISignalIPdu,
                                      arSystemManager);

                                    // receivedSignalGroupNames lists each group once, and only
                                    // when the group's "ST_" triggering exists.
                                    // registerSignalGroupISignalsRxEcu then makes one receive port
                                    // per listed group.
                                    List<String> receivedSignalGroupNames = new List<String>();
                                    foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbLinFrame.MappedSignals)
                                    {
                                      // Only signals that the database lists as received by this
                                      // node get receive ports.
                                      if (receivedByNode(dbMappedRxSignal, dbLinNode))
                                      {
                                        Vector.COMdbLib.ISignal dbSignal = dbMappedRxSignal.Signal;
                                        if (dbSignal != null && !isUpdateSignal(dbSignal))
                                        {
                                          String isName = getSignalName(dbLinFrame, dbSignal);

                                          if (!xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(arEcuInstanceName, clName, frName, isName))
                                          {
                                            String spName = "SP_" + isName + "_o" + frName + "_Rx";

                                            IISignalPort arISignalPort = arLinCommunicationConnector.CreateISignalPort(
                                              spName,
                                              "",
                                              CommunicationDirection.In);

                                            if (arISignalPort != null)
                                            {
                                              arISignalPort.RegisterEcu(arEcuInstance);

                                              String stName = "ST_" + isName + "_o" + frName;

                                              IISignalTriggering arISignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stName);

                                              if (arISignalTriggering != null)
                                              {
                                                arISignalTriggering.AddISignalPort(arISignalPort);

                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
                                                  arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);

                                                if (arISignalTriggeringRefConditional != null)
                                                {
                                                  arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                                  // getSignalGroupName gives the same "SG_" name that
                                                  // createSignalGroupISignals used, so "ST_" + group +
                                                  // "_o" + frame finds the group triggering.
                                                  String sgName = getSignalGroupName(dbSignal);

                                                  if (sgName != "")
                                                  {
                                                    String stsgName = "ST_" + sgName + "_o" + frName;

                                                    IISignalTriggering arISignalGroupTriggering = arLinPhysicalChannel.GetISignalTriggering(stsgName);

                                                    if (arISignalGroupTriggering != null)
                                                      if (!receivedSignalGroupNames.Contains(sgName))
                                                        receivedSignalGroupNames.Add(sgName);
                                                  }
                                                }
                                              }
                                            }
                                          }
                                        }
                                      }
                                    }

                                    // Create Signal Group I-Signals construction mapping specification
                                    registerSignalGroupISignalsRxEcu(
                                      clName,
                                      dbLinFrame,
                                      dbLinNode,
                                      receivedSignalGroupNames,
                                      arISignalIPdu,
                                      arLinCommunicationConnector,
                                      arLinPhysicalChannel,
                                      xtSystemManager,
                                      arSystemManager);
                                  }
                                }
                              }
                            }
                          }
                        }
                        else if (messageType == MessageType.DcmPhysReq ||
                                 messageType == MessageType.DcmPhysRsp)
                        {
                          // Diagnostic frames: ports are attached to the "_Tp" N-PDU triggering
                          // and then to each DCM I-PDU this node takes part in, as chosen by the
                          // node overload of getDcmIPdus.
                          String dcmName = frName + "_Tp";

                          String ppName = "PP_" + dcmName + "_Rx";

                          IIPduPort arIPduPort = arLinCommunicationConnector.CreateIPduPort(
                            ppName,
                            "",
                            CommunicationDirection.In);

                          if (arIPduPort != null)
                          {
                            arIPduPort.RegisterEcu(arEcuInstance);

                            String ptName = "PT_" + dcmName;

                            IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptName);

                            if (arPduTriggering != null)
                            {
                              arPduTriggering.AddIPduPort(arIPduPort);

                              IPduTriggeringRefConditional arPduTriggeringRefConditional =
                                arLinFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);

                              if (arPduTriggeringRefConditional != null)
                              {
                                arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                // A master takes part in every DCM I-PDU of the frame, a slave in
                                // the functional one and its own physical one.
                                IEnumerable<IDcmIPdu> dcmIPdus = getDcmIPdus(messageType, dbLinNode, dbLinFrame, clSuffix, xtSystemManager, arSystemManager);
                                foreach (IDcmIPdu dcmIPdu in dcmIPdus)
                                {
                                  String ppdcmName = "PP_" + dcmIPdu.ShortName + "_Rx";

                                  IIPduPort arDcmIPduPort = arLinCommunicationConnector.CreateIPduPort(
                                    ppdcmName,
                                    "",
                                    CommunicationDirection.In);

                                  if (arDcmIPduPort != null)
                                  {
                                    arDcmIPduPort.RegisterEcu(arEcuInstance);

                                    String ptdcmName = "PT_" + dcmIPdu.ShortName;

                                    IPduTriggering arDcmPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptdcmName);

                                    if (arDcmPduTriggering != null)
                                    {
                                      // DCM PDU triggerings are not linked into the frame
                                      // triggering, so the ECU is registered on the PDU triggering
                                      // itself.
                                      arDcmPduTriggering.AddIPduPort(arDcmIPduPort);

                                      arDcmPduTriggering.RegisterEcu(arEcuInstance);
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }

              // Create TX IFrame Ports
              foreach (Vector.COMdbLib.ILINFrame dbLinFrame in dbLinBus.LINFrames)
              {
                MessageType messageType = getLinMessageType(dbLinFrame);

                if (messageType == MessageType.SubstSpr)
                {
                  Vector.COMdbLib.ILINSporadicFrame dbLinSporadicFrame = (Vector.COMdbLib.ILINSporadicFrame)dbLinFrame;

                  // A node sends a sporadic frame when it transmits any associated frame; unlike
                  // the receive check, also receiving that frame does not matter.
                  Boolean sendingNode = false;
                  foreach (Vector.COMdbLib.ILINUnconditionalFrame dbLinUnconditionalFrame in
                    dbLinSporadicFrame.AssociatedFrames)
                  {
                    if (dbLinNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbLinUnconditionalFrame.ID) != null)
                    {
                      sendingNode = true;
                      break;
                    }
                  }

                  if (sendingNode)
                  {
                    String frName = getFrameName(dbLinFrame);

                    String fpName = "FP_" + frName + "_Tx";

                    IFramePort arFramePort = arLinCommunicationConnector.CreateFramePort(
                      fpName,
                      "",
                      CommunicationDirection.Out);

                    if (arFramePort != null)
                    {
                      arFramePort.RegisterEcu(arEcuInstance);

                      String ftName = "FT_" + frName;

                      ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(ftName);

                      if (arLinFrameTriggering != null)
                      {
                        arLinFrameTriggering.AddFramePort(arFramePort);
                        arLinFrameTriggering.RegisterEcu(arEcuInstance);
                      }
                    }
                  }
                }
              }

              // Every LIN frame the node transmits gets send ports, including frames it also
              // receives, which were kept out of the receive side only.
              foreach (Vector.COMdbLib.IFrameOrPDU dbTxFrameOrPDU in dbLinNode.TxFrameOrPDUs)
              {
                String frName = getFrameName(dbTxFrameOrPDU);

                if (dbTxFrameOrPDU is Vector.COMdbLib.ILINFrame)
                {
                  Vector.COMdbLib.ILINFrame dbLinFrame = (Vector.COMdbLib.ILINFrame)dbTxFrameOrPDU;

                  MessageType messageType = getLinMessageType(dbLinFrame);

                  // The same kinds as on the receive side are excluded: sporadic frames handled
                  // above, helper frames and unknown kinds.
                  if (messageType == MessageType.SubstSpr ||
                      messageType == MessageType.Int ||
                      messageType == MessageType.Err)
                    continue;

                  String fpName = "FP_" + frName + "_Tx";

                  IFramePort arFramePort = arLinCommunicationConnector.CreateFramePort(
                    fpName,
                    "",
                    CommunicationDirection.Out);

                  if (arFramePort != null)
                  {
                    arFramePort.RegisterEcu(arEcuInstance);

                    String ftName = "FT_" + frName;

                    ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(ftName);

                    if (arLinFrameTriggering != null)
                    {
                      arLinFrameTriggering.AddFramePort(arFramePort);
                      arLinFrameTriggering.RegisterEcu(arEcuInstance);

                      if (messageType != MessageType.SubstEvt)
                      {
                        if (messageType == MessageType.Sig)
                        {
                          String ppName = "PP_" + frName + "_Tx";

                          IIPduPort arIPduPort = arLinCommunicationConnector.CreateIPduPort(
                            ppName,
                            "",
                            CommunicationDirection.Out);

                          if (arIPduPort != null)
                          {
                            arIPduPort.RegisterEcu(arEcuInstance);

                            String ptName = "PT_" + frName;

                            IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptName);

                            if (arPduTriggering != null)
                            {
                              arPduTriggering.AddIPduPort(arIPduPort);

                              IPduTriggeringRefConditional arPduTriggeringRefConditional =
                                arLinFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);

                              if (arPduTriggeringRefConditional != null)
                              {
                                arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                if (!xtSystemManager.IsGatewayRoutingLinTxApplPdu(arEcuInstanceName, clName, frName))
                                {
                                  // Create I-Signal Ports
                                  IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(
                                    frName,
                                    clSuffix);

                                  if (arISignalIPdu != null)
                                  {
                                    createISignalIPduRefConditionals(
                                      arEcuInstance,
                                      clName,
                                      CommunicationDirection.Out,
                                      arISignalIPdu,
                                      arSystemManager);

                                    List<String> sentSignalGroupNames = new List<String>();
                                    // Unlike the receive side, every signal of a transmitted frame
                                    // gets a send port with no per-node check; only update signals
                                    // and gateway-skipped signals are left out.
                                    foreach (Vector.COMdbLib.IMappedSignal dbMappedTxSignal in dbLinFrame.MappedSignals)
                                    {
                                      Vector.COMdbLib.ISignal dbSignal = dbMappedTxSignal.Signal;
                                      if (dbSignal != null && !isUpdateSignal(dbSignal))
                                      {
                                        String isName = getSignalName(dbLinFrame, dbSignal);

                                        if (!xtSystemManager.IsGatewayRoutingLinTxSkippedSignal(arEcuInstanceName, clName, frName, isName))
                                        {
                                          String spName = "SP_" + isName + "_o" + frName + "_Tx";

                                          IISignalPort arISignalPort = arLinCommunicationConnector.CreateISignalPort(
                                            spName,
                                            "",
                                            CommunicationDirection.Out);

                                          if (arISignalPort != null)
                                          {
                                            arISignalPort.RegisterEcu(arEcuInstance);

                                            String stName = "ST_" + isName + "_o" + frName;

                                            IISignalTriggering arISignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stName);

                                            if (arISignalTriggering != null)
                                            {
                                              arISignalTriggering.AddISignalPort(arISignalPort);

                                              IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
                                                arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);

                                              if (arISignalTriggeringRefConditional != null)
                                              {
                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                                String sgName = getSignalGroupName(dbSignal);

                                                if (sgName != "")
                                                {
                                                  String stsgName = "ST_" + sgName + "_o" + frName;

                                                  IISignalTriggering arISignalGroupTriggering = arLinPhysicalChannel.GetISignalTriggering(stsgName);

                                                  if (arISignalGroupTriggering != null)
                                                    if (!sentSignalGroupNames.Contains(sgName))
                                                      sentSignalGroupNames.Add(sgName);
                                                }
                                              }
                                            }
                                          }
                                        }
                                      }
                                    }

                                    // Create Signal Group I-Signals construction mapping specification
                                    registerSignalGroupISignalsTxEcu(
                                      clName,
                                      dbLinFrame,
                                      dbLinNode,
                                      sentSignalGroupNames,
                                      arISignalIPdu,
                                      arLinCommunicationConnector,
                                      arLinPhysicalChannel,
                                      xtSystemManager,
                                      arSystemManager);
                                  }
                                }
                              }
                            }
                          }
                        }
                        else if (messageType == MessageType.DcmPhysReq ||
                                 messageType == MessageType.DcmPhysRsp)
                        {
                          String dcmName = frName + "_Tp";

                          String ppName = "PP_" + dcmName + "_Tx";

                          IIPduPort arIPduPort = arLinCommunicationConnector.CreateIPduPort(
                            ppName,
                            "",
                            CommunicationDirection.Out);

                          if (arIPduPort != null)
                          {
                            arIPduPort.RegisterEcu(arEcuInstance);

                            String ptName = "PT_" + dcmName;

                            IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptName);

                            if (arPduTriggering != null)
                            {
                              arPduTriggering.AddIPduPort(arIPduPort);

                              IPduTriggeringRefConditional arPduTriggeringRefConditional =
                                arLinFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);

                              if (arPduTriggeringRefConditional != null)
                              {
                                arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                IEnumerable<IDcmIPdu> dcmIPdus = getDcmIPdus(messageType, dbLinNode, dbLinFrame, clSuffix, xtSystemManager, arSystemManager);
                                foreach (IDcmIPdu dcmIPdu in dcmIPdus)
                                {
                                  String ppdcmName = "PP_" + dcmIPdu.ShortName + "_Tx";

                                  IIPduPort arDcmIPduPort = arLinCommunicationConnector.CreateIPduPort(
                                    ppdcmName,
                                    "",
                                    CommunicationDirection.Out);

                                  if (arDcmIPduPort != null)
                                  {
                                    arDcmIPduPort.RegisterEcu(arEcuInstance);

                                    String ptdcmName = "PT_" + dcmIPdu.ShortName;

                                    IPduTriggering arDcmPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptdcmName);

                                    if (arDcmPduTriggering != null)
                                    {
                                      arDcmPduTriggering.AddIPduPort(arDcmIPduPort);

                                      arDcmPduTriggering.RegisterEcu(arEcuInstance);
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Assign unique indexes to ECUs
      int idx = 0;
      // Numbers every ECU instance held by arSystemManager from 0 in enumeration order, including
      // ECUs of other clusters, so each call renumbers all of them.
      foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
        arEcuInstance.Index = idx++;
      
      return arLinCluster;
    }

    /// <summary>
    /// Builds the I-signal for one database signal. It returns null, leaving the signal unmapped,
    /// when the base type from getBaseTypeName or the system signal from getSystemSignalName is
    /// missing.
    /// </summary>
    private IISignal createISignal(
      Vector.COMdbLib.ILINFrame dbLinFrame,
      Vector.COMdbLib.ISignal dbSignal,
      UInt64? siInitValue,
      String isName,
      String frSuffix,
      SystemManager arSystemManager)
    {
      String arSwBaseTypeName = getBaseTypeName(dbSignal);

      ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(
        arSwBaseTypeName);

      if (arSwBaseType == null)
        return null;

      String cmName = getSignalName(dbLinFrame, dbSignal);
      String compuMethodName = "CM_" + cmName;

      // Compu methods are only looked up in AR40 mode, named "CM_" + stripped signal name; the
      // unit comes from the compu method, so without one both stay null.
      ICompuMethod arCompuMethod = arSystemManager.AR40
        ? arSystemManager.GetCompuMethod(compuMethodName)
        : null;

      IUnit arUnit = (arCompuMethod != null) ? arCompuMethod.Unit : null;

      Double? siInvalidValue = getInvalidValue(dbSignal);

      String dataConstraintName = getSystemSignalName(dbLinFrame, dbSignal);

      ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(dataConstraintName);

      if (arSystemSignal == null)
        return null;

      // An init value wider than the signal is discarded with a warning. For an 8-bit signal the
      // shift is 64 − 8 = 56, giving a maximum of 255, so 0x1FF is dropped.
      if (siInitValue.HasValue)
      {
        UInt64 maxInitValue = UInt64.MaxValue >> (64 - (int)dbSignal.Bitcount);
        if (siInitValue.Value > maxInitValue)
        {
          VConsole.WriteWarning(
            "{0:D}-bit signal {1} has invalid init value '0x{2:X}'",
            dbSignal.Bitcount,
            cmName,
            siInitValue.Value);

          VConsole.AppndWarning("The init value is discarded");

          siInitValue = null;
        }
      }

      // The UInt64 init value is passed as the seventh argument with the sixth left null, whereas
      // gap signals in createSignalGroupISignals pass a double in the sixth and null in the
      // seventh.
      return arSystemManager.CreateISignal(
        PACKAGE_ISIGNAL,
        isName,
        frSuffix,
        "",
        DataTypePolicy.Legacy,
        null,
        siInitValue,
        dbSignal.Bitcount,
        arSwBaseType,
        arCompuMethod,
        siInvalidValue,
        arUnit,
        arSystemSignal);
    }

    /// <summary>
    /// Finds a frame's "FT_" triggering by its stripped name; null when neither frame pass created
    /// it.
    /// </summary>
    private ILinFrameTriggering getLinFrameTriggering(
      Vector.COMdbLib.ILINFrame dbLinFrame,
      ILinPhysicalChannel arLinPhysicalChannel)
    {
      String arFrameTriggeringName = "FT_" + getFrameName(dbLinFrame);

      ILinFrameTriggering arLinFrameTriggering = arLinPhysicalChannel.GetLinFrameTriggering(
        arFrameTriggeringName);

      return arLinFrameTriggering;
    }

    /// <summary>
    /// Finds the "CT_" + cluster slave controller of a node's ECU. It is null for a null node, an
    /// unknown ECU name or an ECU without that controller. Schedule slot callers skip the slot when
    /// it is null but a node was named.
    /// </summary>
    private ILinSlave getLinSlave(
      Vector.COMdbLib.ILINSlaveNode dbLINSlaveNode,
      String clName,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      if (dbLINSlaveNode == null)
        return null;

      String arEcuInstanceName = getNodeName(dbLINSlaveNode, xtSystemManager);

      IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(arEcuInstanceName);

      if (arEcuInstance == null)
        return null;

      String clSlaveName = "CT_" + clName;

      ILinSlave arLinSlave = arEcuInstance.GetLinSlave(
        clSlaveName);

      return arLinSlave;
    }

    /// <summary>
    /// Returns the message ID of the first configurable frame of the slave that refers to the same
    /// frame object. == compares the interface references, so it must be the very object from the
    /// slot.
    /// </summary>
    private long? getMessageID(
      Vector.COMdbLib.ILINSlaveNode dbLINSlaveNode,
      Vector.COMdbLib.ILINFrame dbLINFrame)
    {
      if (dbLINSlaveNode == null)
        return null;

      foreach (Vector.COMdbLib.IConfigurableFrame dbConfigurableFrame in dbLINSlaveNode.ConfigurableFrames)
        if (dbConfigurableFrame.LINFrame == dbLINFrame)
        {
          UInt32 messageId = 0;

          dbConfigurableFrame.GetMessageID(ref messageId);

          return (long)messageId;
        }

      return null;
    }

    /// <summary>
    /// Records slave data for a schedule slot at most once: a null slave, or a slot that already
    /// has data, leaves the table unchanged. NAD and IDs are taken from the slave's first variant.
    /// </summary>
    private void addSlaveData(
      ILinScheduleTable arLinScheduleTable,
      long slotID,
      ILinSlave arLinSlave,
      long? messageID)
    {
      if (arLinSlave == null)
        return;

      if (arLinScheduleTable.SlaveData.ContainsKey(slotID))
        return;

      ILinSlaveConditional arLinSlaveVariant = arLinSlave.LinSlaveVariants[0];

      SlaveData slaveData = new SlaveData();

      slaveData.ConfiguredNAD = arLinSlaveVariant.ConfiguredNAD;
      slaveData.SupplierID = arLinSlaveVariant.SupplierID;
      slaveData.FunctionID = arLinSlaveVariant.FunctionID;
      slaveData.VariantID = arLinSlaveVariant.VariantID;
      slaveData.MessageID = messageID;

      arLinScheduleTable.SlaveData.Add(slotID, slaveData);
    }

    /// <summary>
    /// Raw-value variant for slots without a slave object; VariantID and MessageID keep their
    /// defaults, and the first data per slot still wins.
    /// </summary>
    private void addSlaveData(
      ILinScheduleTable arLinScheduleTable,
      long slotID,
      long configuredNAD,
      long supplierID,
      long functionID)
    {
      if (arLinScheduleTable.SlaveData.ContainsKey(slotID))
        return;

      SlaveData slaveData = new SlaveData();

      slaveData.ConfiguredNAD = configuredNAD;
      slaveData.SupplierID = supplierID;
      slaveData.FunctionID = functionID;

      arLinScheduleTable.SlaveData.Add(slotID, slaveData);
    }

    /// <summary>
    /// Derives the target of an update bit from its stripped name. It drops the last three
    /// characters and any trailing underscores, so "Lock_UB" gives "Lock". It tries that name, then
    /// "SG_" + name, and returns null when neither mapping exists.
    /// </summary>
    private IISignalToIPduMapping getISignalToIPduMapping(
      Vector.COMdbLib.ILINFrame dbLinFrame,
      IISignalIPdu arISignalIPdu,
      Vector.COMdbLib.ISignal dbUpdateSignal)
    {
      String updSigName = getSignalName(dbLinFrame, dbUpdateSignal);
      String sigName = updSigName.Substring(0, updSigName.Length - 3).TrimEnd('_');

      IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(sigName);
      if (arISignalToIPduMapping != null)
        return arISignalToIPduMapping;

      if (!sigName.StartsWith("SG_"))
      {
        arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping("SG_" + sigName);
        if (arISignalToIPduMapping != null)
          return arISignalToIPduMapping;
      }

      return null;
    }

    /// <summary>
    /// Creates one I-signal group per collected system signal group, maps it into the PDU, gives it
    /// an "ST_" triggering linked to the PDU triggering, and adds the member I-signals. It then
    /// builds the extra groups listed in extendedSignalGroupData for this frame, creating missing
    /// gap member signals on the way.
    /// </summary>
    private void createSignalGroupISignals(
      Vector.COMdbLib.ILINFrame dbLinFrame,
      Dictionary<ISystemSignalGroup, List<Vector.COMdbLib.IMappedSignal>> signalGroupSignals,
      IISignalIPdu arISignalIPdu,
      String frSuffix,
      ILinPhysicalChannel arLinPhysicalChannel,
      SystemManager arSystemManager)
    {
      String ptName = "PT_" + arISignalIPdu.ShortName;

      IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(
        ptName);

      // Without the PDU triggering no groups are created, so update bits aimed at groups later
      // find no mapping and log errors or warnings.
      if (arPduTriggering == null)
        return;

      // Create constructed signals for signal groups
      foreach (KeyValuePair<ISystemSignalGroup, List<Vector.COMdbLib.IMappedSignal>> kvpair in signalGroupSignals)
      {
        // Groups with no collected signals, or whose first entry has no signal, are skipped. The
        // first signal names the I-signal group, so "Door__Lock" gives "SG_Door".
        if (kvpair.Value.Count == 0)
          continue;

        if (kvpair.Value[0].Signal == null)
          continue;

        String isName = getSignalGroupName(kvpair.Value[0].Signal);

        IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(
          PACKAGE_ISIGNAL,
          isName,
          frSuffix,
          "",
          kvpair.Key);

        if (arISignalGroup != null)
        {
          // Group mappings are created without byte order or start position, unlike single-signal
          // mappings.
          arISignalIPdu.CreateISignalToIPduMapping(
            isName,
            "",
            arISignalGroup,
            null);

          // Create signal triggering
          String stName = "ST_" + isName + "_o" + getFrameName(dbLinFrame);

          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.CreateISignalTriggering(
            stName,
            "",
            arISignalGroup);

          if (arISignalTriggering != null)
          {
            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(
              arISignalTriggering);

            if (arISignalTriggeringRefConditional != null)
            {
              foreach (Vector.COMdbLib.IMappedSignal dbMappedSignal in kvpair.Value)
              {
                Vector.COMdbLib.ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal != null)
                {
                  String siName = getSignalName(dbLinFrame, dbSignal);

                  // Members are found by the name and suffix that createISignal used, so a signal
                  // that failed to convert is just missing from the group.
                  IISignal arISignal = arSystemManager.GetISignal(
                    siName,
                    frSuffix);

                  if (arISignal != null)
                  {
                    arISignalGroup.AddISignal(arISignal);
                  }
                }
              }
            }
          }
        }
      }

      // Create additional Signal Groups
      String frName = getFrameName(dbLinFrame);
      // extendedSignalGroupData is keyed by stripped frame name; a frame without an entry ends the
      // method here.
      if (!extendedSignalGroupData.ContainsKey(frName))
        return;

      foreach (SignalGroupData signalGroup in extendedSignalGroupData[frName])
      {
        String isName = signalGroup.SignalGroup.ShortName;

        IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(
          PACKAGE_ISIGNAL,
          isName,
          frSuffix,
          "",
          signalGroup.SignalGroup);

        if (arISignalGroup != null)
        {
          arISignalIPdu.CreateISignalToIPduMapping(
            isName,
            "",
            arISignalGroup,
            null);

          // Create signal triggering
          String stName = "ST_" + isName + "_o" + frName;

          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.CreateISignalTriggering(
            stName,
            "",
            arISignalGroup);

          if (arISignalTriggering != null)
          {
            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(
              arISignalTriggering);

            if (arISignalTriggeringRefConditional != null)
            {
              // Add I-Signals to signal group
              foreach (KeyValuePair<String, KeyValuePair<long, ByteOrder>> siInfo in signalGroup.Signals)
              {
                String siName = siInfo.Key;

                IISignal arISignal = arSystemManager.GetISignal(
                  siName,
                  frSuffix);

                // A member name with no I-signal is treated as a gap signal. getPduGapSignalLength
                // must give a length, and base type and system signal must exist; otherwise the
                // member is skipped. The new signal gets its own PDU mapping and triggering before
                // joining the group.
                if (arISignal == null)
                {
                  // Add PIL signal to signal group
                  long? pduGapSignalLength = getPduGapSignalLength(siName);
                  if (!pduGapSignalLength.HasValue)
                    continue;

                  long? pduGapInitValue = getPduGapInitValue(pduGapSignalLength.Value);

                  // The gap init value is passed as a double, or null when getPduGapInitValue
                  // gives none for this length.
                  double? siInitValue = pduGapInitValue.HasValue ? (Double?)pduGapInitValue.Value : null;

                  String pduGapSignalBaseTypeName = getPduGapSignalBaseTypeName(pduGapSignalLength.Value);

                  ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(
                    pduGapSignalBaseTypeName);

                  if (arSwBaseType == null)
                    continue;

                  ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(
                    siName);

                  if (arSystemSignal == null)
                    continue;

                  arISignal = arSystemManager.CreateISignal(
                    PACKAGE_ISIGNAL,
                    siName,
                    frSuffix,
                    "",
                    DataTypePolicy.Legacy,
                    siInitValue,
                    null,
                    pduGapSignalLength.Value,
                    arSwBaseType,
                    null,
                    null,
                    null,
                    arSystemSignal);

                  if (arISignal == null)
                    continue;

                  // siInfo.Value holds the start position as Key and the byte order as Value,
                  // matching the argument order used for ordinary signal mappings.
                  arISignalIPdu.CreateISignalToIPduMapping(
                    siName,
                    "",
                    arISignal,
                    siInfo.Value.Value,
                    siInfo.Value.Key, null);

                  // Create signal triggering
                  String resSTName = "ST_" + siName + "_o" + frName;

                  IISignalTriggering arResISignalTriggering = arLinPhysicalChannel.CreateISignalTriggering(
                    resSTName,
                    "",
                    arISignal);

                  if (arResISignalTriggering == null)
                    continue;

                  IISignalTriggeringRefConditional arResISignalTriggeringRefConditional =
                    arPduTriggering.CreateISignalTriggeringRefConditional(
                      arResISignalTriggering);

                  // A failure after the I-signal exists skips only its group membership; the
                  // signal and its mapping remain in the PDU.
                  if (arResISignalTriggeringRefConditional == null)
                    continue;
                }

                arISignalGroup.AddISignal(arISignal);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds receive ports for one frame's signal groups on one ECU's connector. Each name in
    /// sgNames gets a group port. An extended group gets a port only when the node receives a
    /// non-skipped member, plus ports for non-skipped members that lack one.
    /// </summary>
    private void registerSignalGroupISignalsRxEcu(
      String clName,
      Vector.COMdbLib.ILINFrame dbRxLinFrame,
      Vector.COMdbLib.INode dbLinNode,
      List<String> sgNames,
      IISignalIPdu arISignalIPdu,
      ILinCommunicationConnector arLinCommunicationConnector,
      ILinPhysicalChannel arLinPhysicalChannel,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      String ptName = "PT_" + arISignalIPdu.ShortName;

      IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(
        ptName);

      if (arPduTriggering == null)
        return;

      // Ports are registered on the connector's parent ECU, the same ECU the caller registered on
      // the frame ports.
      IEcuInstance arEcuInstance = arLinCommunicationConnector.Parent;

      // Create constructed signals for signal groups
      foreach (String sgName in sgNames)
      {
        // Create signal port
        String spName = "SP_" + sgName + "_o" + getFrameName(dbRxLinFrame) + "_Rx";

        IISignalPort arISignalPort = arLinCommunicationConnector.CreateISignalPort(
          spName,
          "",
          CommunicationDirection.In);

        if (arISignalPort != null)
        {
          arISignalPort.RegisterEcu(arEcuInstance);

          // Create signal triggering
          String stName = "ST_" + sgName + "_o" + getFrameName(dbRxLinFrame);

          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stName);

          if (arISignalTriggering != null)
          {
            arISignalTriggering.AddISignalPort(arISignalPort);

            IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
              arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);

            if (arISignalTriggeringRefConditional != null)
            {
              arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
            }
          }
        }
      }

      // Additional Signal Groups
      String frName = getFrameName(dbRxLinFrame);
      String nodeName = getNodeName(dbLinNode, xtSystemManager);
      if (!extendedSignalGroupData.ContainsKey(frName))
        return;

      foreach (SignalGroupData signalGroup in extendedSignalGroupData[frName])
      {
        Boolean hasReceivedSignals = false;
        // A group counts as received when any member is a non-update signal of this frame received
        // by the node and not gateway-skipped, compared by stripped name.
        foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbRxLinFrame.MappedSignals)
        {
          if (receivedByNode(dbMappedRxSignal, dbLinNode))
          {
            Vector.COMdbLib.ISignal dbSignal = dbMappedRxSignal.Signal;
            if (dbSignal != null && !isUpdateSignal(dbSignal))
            {
              String isName = getSignalName(dbRxLinFrame, dbSignal);
              if (signalGroup.Signals.ContainsKey(isName))
              {
                if (!xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(nodeName, clName, frName, isName))
                {
                  hasReceivedSignals = true;
                  break;
                }
              }
            }
          }
        }

        // Groups this node receives nothing from get no port at all.
        if (!hasReceivedSignals)
          continue;

        String sgName = signalGroup.SignalGroup.ShortName;

        // Create signal port
        String spName = "SP_" + sgName + "_o" + frName + "_Rx";

        IISignalPort arISignalPort = arLinCommunicationConnector.CreateISignalPort(
          spName,
          "",
          CommunicationDirection.In);

        if (arISignalPort != null)
        {
          arISignalPort.RegisterEcu(arEcuInstance);

          // Create signal triggering
          String stName = "ST_" + sgName + "_o" + frName;

          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stName);

          if (arISignalTriggering != null)
          {
            arISignalTriggering.AddISignalPort(arISignalPort);

            IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
              arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);

            if (arISignalTriggeringRefConditional != null)
            {
              arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

              foreach (KeyValuePair<String, KeyValuePair<long, ByteOrder>> siInfo in signalGroup.Signals)
              {
                String siName = siInfo.Key;

                if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(nodeName, clName, frName, siName))
                  continue;

                // Create signal port
                String spsiName = "SP_" + siName + "_o" + frName + "_Rx";

                // A member port that the per-signal loop of CreateLinCluster already made is
                // reused and not linked again; new ports get the full triggering link and
                // registration.
                IISignalPort arISignalSignalPort = arLinCommunicationConnector.GetISignalPort(spsiName);
                if (arISignalSignalPort == null)
                {
                  arISignalSignalPort = arLinCommunicationConnector.CreateISignalPort(
                    spsiName,
                    "",
                    CommunicationDirection.In);

                  if (arISignalSignalPort == null)
                    continue;

                  arISignalSignalPort.RegisterEcu(arEcuInstance);

                  // Create signal triggering
                  String stsiName = "ST_" + siName + "_o" + frName;

                  IISignalTriggering arISignalSignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stsiName);

                  if (arISignalSignalTriggering == null)
                    continue;

                  arISignalSignalTriggering.AddISignalPort(arISignalSignalPort);

                  IISignalTriggeringRefConditional arISignalSignalTriggeringRefConditional =
                    arPduTriggering.GetISignalTriggeringRefConditional(arISignalSignalTriggering);

                  if (arISignalSignalTriggeringRefConditional == null)
                    continue;

                  arISignalSignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Send-side counterpart of registerSignalGroupISignalsRxEcu. The difference is that every
    /// extended group of the frame gets a port, with no check that the node sends any member.
    /// </summary>
    private void registerSignalGroupISignalsTxEcu(
      String clName,
      Vector.COMdbLib.ILINFrame dbTxLinFrame,
      Vector.COMdbLib.INode dbLinNode,
      List<String> sgNames,
      IISignalIPdu arISignalIPdu,
      ILinCommunicationConnector arLinCommunicationConnector,
      ILinPhysicalChannel arLinPhysicalChannel,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      String ptName = "PT_" + arISignalIPdu.ShortName;

      IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(
        ptName);

      if (arPduTriggering == null)
        return;

      IEcuInstance arEcuInstance = arLinCommunicationConnector.Parent;

      // Create constructed signals for signal groups
      foreach (String sgName in sgNames)
      {
        // Create signal port
        String spName = "SP_" + sgName + "_o" + getFrameName(dbTxLinFrame) + "_Tx";

        IISignalPort arISignalPort = arLinCommunicationConnector.CreateISignalPort(
          spName,
          "",
          CommunicationDirection.Out);

        if (arISignalPort != null)
        {
          arISignalPort.RegisterEcu(arEcuInstance);

          // Create signal triggering
          String stName = "ST_" + sgName + "_o" + getFrameName(dbTxLinFrame);

          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stName);

          if (arISignalTriggering != null)
          {
            arISignalTriggering.AddISignalPort(arISignalPort);

            IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
              arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);

            if (arISignalTriggeringRefConditional != null)
            {
              arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
            }
          }
        }
      }

      // Additional Signal Groups
      String frName = getFrameName(dbTxLinFrame);
      String nodeName = getNodeName(dbLinNode, xtSystemManager);
      if (!extendedSignalGroupData.ContainsKey(frName))
        return;

      foreach (SignalGroupData signalGroup in extendedSignalGroupData[frName])
      {
        String sgName = signalGroup.SignalGroup.ShortName;

        // Create signal port
        String spName = "SP_" + sgName + "_o" + frName + "_Tx";

        // No per-member send check is made here; only gateway-skipped members are left without
        // ports below.
        IISignalPort arISignalPort = arLinCommunicationConnector.CreateISignalPort(
          spName,
          "",
          CommunicationDirection.Out);

        if (arISignalPort != null)
        {
          arISignalPort.RegisterEcu(arEcuInstance);

          // Create signal triggering
          String stName = "ST_" + sgName + "_o" + frName;

          IISignalTriggering arISignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stName);

          if (arISignalTriggering != null)
          {
            arISignalTriggering.AddISignalPort(arISignalPort);

            IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
              arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);

            if (arISignalTriggeringRefConditional != null)
            {
              arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

              foreach (KeyValuePair<String, KeyValuePair<long, ByteOrder>> siInfo in signalGroup.Signals)
              {
                String siName = siInfo.Key;

                if (xtSystemManager.IsGatewayRoutingLinTxSkippedSignal(nodeName, clName, frName, siName))
                  continue;

                // Create signal port
                String spsiName = "SP_" + siName + "_o" + frName + "_Tx";

                IISignalPort arISignalSignalPort = arLinCommunicationConnector.GetISignalPort(spsiName);
                if (arISignalSignalPort == null)
                {
                  arISignalSignalPort = arLinCommunicationConnector.CreateISignalPort(
                    spsiName,
                    "",
                    CommunicationDirection.Out);

                  if (arISignalSignalPort == null)
                    continue;

                  arISignalSignalPort.RegisterEcu(arEcuInstance);

                  // Create signal triggering
                  String stsiName = "ST_" + siName + "_o" + frName;

                  IISignalTriggering arISignalSignalTriggering = arLinPhysicalChannel.GetISignalTriggering(stsiName);

                  if (arISignalSignalTriggering == null)
                    continue;

                  arISignalSignalTriggering.AddISignalPort(arISignalSignalPort);

                  IISignalTriggeringRefConditional arISignalSignalTriggeringRefConditional =
                    arPduTriggering.GetISignalTriggeringRefConditional(arISignalSignalTriggering);

                  if (arISignalSignalTriggeringRefConditional == null)
                    continue;

                  arISignalSignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// True when the node appears among the mapped signal's receiving nodes, compared by object
    /// reference.
    /// </summary>
    private Boolean receivedByNode(
      Vector.COMdbLib.IMappedSignal dbMappedRxSignal,
      Vector.COMdbLib.INode dbLinNode)
    {
      foreach (Vector.COMdbLib.INodeRxSignal dbNodeRxSignal in dbMappedRxSignal.NodeRxSignals)
        if (dbNodeRxSignal.Node == dbLinNode)
          return true;

      return false;
    }


    /// <summary>
    /// Receives the bus, the finished cluster and arSystemManager; a derived converter can fill in
    /// routing data here before ECUs and ports are built.
    /// </summary>
    protected virtual void computeRoutingSignatures(
      Vector.COMdbLib.ILINBus dbLinBus,
      ILinCluster arLinCluster,
      SystemManager arSystemManager)
    {
    }

    // Create LIN TP Connections for LIN COM-Matrix, with mandatory full configuration
    public void CreateLinTpConfig(
      ILinCluster arLinCluster,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      // Must run after CreateLinCluster, since it finds the channel, connectors and DCM I-PDUs
      // that method created. An empty connection list hands over to the LDF-driven overload.
      if (xtSystemManager.LinTpConnections.Count == 0)
      {
        CreateLinTpConfig(arLinCluster, arSystemManager);
        return;
      }

      // Same suffix as in CreateLinCluster, so DCM I-PDU lookups hit the names created there.
      String clSuffix = "_o" + arLinCluster.ShortName;

      // Only the first variant and its first channel are used.
      ILinClusterConditional arLinClusterConditional = arLinCluster.LinClusterVariants[0];

      ILinPhysicalChannel arLinPhysicalChannel = arLinClusterConditional.LinPhysicalChannels[0];

      // The TP config is created before the channel check, so a channel that isTpChannel rejects
      // still gets an empty config.
      ILinTpConfig arLinTpConfig = arSystemManager.CreateLinTpConfig(
        PACKAGE_TP,
        arLinCluster.ShortName,
        "",
        arLinCluster);

      if (arLinTpConfig == null)
        return;

      if (!isTpChannel(arLinPhysicalChannel))
        return;

      // Create ECUs <--> kernel connection
      foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
      {
        // Every ECU with this cluster's connector gets a TP node. Connectors with a TpAddress,
        // such as slaves, are named by address; others are named by controller type, so a master
        // becomes "TN_Master".
        String ccName = "CN_" + arLinCluster.ShortName;

        ILinCommunicationConnector arLinCommunicationConnector = arEcuInstance.GetLinCommunicationConnector(
          ccName);

        if (arLinCommunicationConnector != null)
        {
          arLinTpConfig.RegisterEcu(arEcuInstance);

          ILinTpNode arLinTpNode = arLinCommunicationConnector.TpAddress == null ?
            getLinTpNode(arLinTpConfig, arLinCommunicationConnector) :
            getLinTpNode(arLinTpConfig, arLinCommunicationConnector, (long)arLinCommunicationConnector.TpAddress);

          if (arLinTpNode != null)
          {
            arLinTpNode.RegisterEcu(arEcuInstance);
          }
        }
      }

      // Create LIN TP Connections
      foreach (DbExtension.ILinTpConnection xtLinTpConnection in xtSystemManager.LinTpConnections)
      {
        // Connections for other clusters, or without a cluster, are ignored.
        if (xtLinTpConnection.LinCluster == null ||
            xtLinTpConnection.LinCluster.ShortName != arLinCluster.ShortName)
          continue;

        // Create functional TP connection: TX connection to all RX nodes
        if (xtLinTpConnection.LinSlave == null)
        {
          // Functional case: the data PDU must exist as a functional DCM I-PDU with a transmit
          // PDU, and no flow control PDU may be given.
          if (xtLinTpConnection.DataPdu == null)
            continue;

          IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(
            xtLinTpConnection.DataPdu.ShortName,
            clSuffix);

          if (arDcmIPdu == null)
          {
            VConsole.WriteError(
              "Data pdu {0} not found",
              xtLinTpConnection.DataPdu.ShortName);

            VConsole.AppndError(
              "Cannot configure functional LIN TP connection {0}",
              xtLinTpConnection.ShortName);

            continue;
          }

          // A DCM I-PDU of another communication type is skipped without a message.
          if (arDcmIPdu.CommunicationType != TpCommunicationType.Functional)
            continue;

          INPdu arTransmitPdu = arDcmIPdu.TransmitPdu;
          if (arTransmitPdu == null)
            continue;

          // Functional connections take no flow control; one that names a flow control PDU is
          // rejected with an error.
          if (xtLinTpConnection.FlowControlPdu != null)
          {
            VConsole.WriteError("Flow control pdu defined");

            VConsole.AppndError(
              "Cannot configure functional LIN TP connection {0}",
              xtLinTpConnection.ShortName);

            continue;
          }
          
          foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
          {
            // Only connectors referenced by this channel take part. Each sender gets one
            // connection, and every receiving connector on the channel is added to it as receiver.
            if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arTxConnector) != null)
            {
              arLinTpConfig.RegisterEcu(arTxConnector.Parent);

              ILinTpNode arTxLinTpNode = arTxConnector.TpAddress == null ?
                getLinTpNode(arLinTpConfig, arTxConnector) :
                getLinTpNode(arLinTpConfig, arTxConnector, (long)arTxConnector.TpAddress);

              if (arTxLinTpNode != null)
              {
                // The destination address is reused or created by getTpAddress, so 126 gives
                // "TA_0x007E"; a PDU without target gets no destination.
                ITpAddress arDestination = arDcmIPdu.TargetTpAddress == null ?
                  null :
                  getTpAddress(arLinTpConfig, (long)arDcmIPdu.TargetTpAddress);

                ILinTpConnection arLinTpConnection = arLinTpConfig.CreateLinTpConnection(
                  xtLinTpConnection.ShortName,
                  arTransmitPdu,
                  null,
                  arDcmIPdu,
                  arDestination,
                  null,
                  arTxLinTpNode);

                if (arLinTpConnection != null)                
                {
                  arLinTpConnection.RegisterEcu(arTxConnector.Parent);

                  foreach (ICommunicationConnector arRxConnector in arDcmIPdu.RxCommunicationConnectors)
                  {
                    if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arRxConnector) != null)
                    {
                      arLinTpConfig.RegisterEcu(arRxConnector.Parent);

                      ILinTpNode arRxLinTpNode = arRxConnector.TpAddress == null ?
                        getLinTpNode(arLinTpConfig, arRxConnector) :
                        getLinTpNode(arLinTpConfig, arRxConnector, (long)arRxConnector.TpAddress);

                      if (arRxLinTpNode != null)
                      {
                        // Both nodes are registered with each other's ECU as well as on the
                        // connection, so each side knows its peer.
                        arTxLinTpNode.RegisterEcu(arRxConnector.Parent);

                        arRxLinTpNode.RegisterEcu(arTxConnector.Parent);

                        arLinTpConnection.AddReceiver(arRxLinTpNode);

                        arLinTpConnection.RegisterEcu(arRxConnector.Parent);
                      }
                    }
                  }
                }
              }
            }
          }
        }

        // Create physical TO connection: separate TX connection for RX node addresses
        if (xtLinTpConnection.LinSlave != null &&
            xtLinTpConnection.DataPdu != null)
        {
          // Physical case: the data and flow control DCM I-PDUs are looked up as pdu name + "_" +
          // slave name, e.g. "Req_Door". Each sender–receiver pair on this channel gets its own
          // connection.
          String dcmName = xtLinTpConnection.DataPdu.ShortName + "_" + xtLinTpConnection.LinSlave.ShortName;

          IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(
            dcmName,
            clSuffix);

          if (arDcmIPdu == null)
          {
            VConsole.WriteError(
              "Data pdu {0} not found",
              dcmName);

            VConsole.AppndError(
              "Cannot configure physical LIN TP connection {0}",
              xtLinTpConnection.ShortName);
          }
          else if (arDcmIPdu.CommunicationType == TpCommunicationType.Physical)
          {
            INPdu arTransmitPdu = arDcmIPdu.TransmitPdu;
            if (arTransmitPdu != null)
            {
              // A physical connection needs flow control. A missing flow control PDU, or one that
              // cannot be found, only logs errors and the connection is skipped.
              if (xtLinTpConnection.FlowControlPdu == null)
              {
                VConsole.WriteError("Flow control pdu not defined");

                VConsole.AppndError(
                  "Cannot configure physical LIN TP connection {0}",
                  xtLinTpConnection.ShortName);
              }
              else
              {
                // The flow control PDU follows the same pdu + "_" + slave naming, and its transmit
                // PDU becomes the connection's second PDU.
                String fcName = xtLinTpConnection.FlowControlPdu.ShortName + "_" + xtLinTpConnection.LinSlave.ShortName;

                IDcmIPdu arFcDcmIPdu = arSystemManager.GetDcmIPdu(
                  fcName,
                  clSuffix);

                if (arFcDcmIPdu == null)
                {
                  VConsole.WriteError(
                    "Flow control pdu {0} not found",
                    fcName);

                  VConsole.AppndError(
                    "Cannot configure physical LIN TP connection {0}",
                    xtLinTpConnection.ShortName);
                }
                else
                {
                  INPdu arFcTransmitPdu = arFcDcmIPdu.TransmitPdu;
                  if (arFcTransmitPdu != null)
                  {
                    foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
                    {
                      if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arTxConnector) != null)
                      {
                        arLinTpConfig.RegisterEcu(arTxConnector.Parent);

                        ILinTpNode arTxLinTpNode = arTxConnector.TpAddress == null ?
                          getLinTpNode(arLinTpConfig, arTxConnector) :
                          getLinTpNode(arLinTpConfig, arTxConnector, (long)arTxConnector.TpAddress);

                        if (arTxLinTpNode != null)
                        {
                          foreach (ICommunicationConnector arRxConnector in arDcmIPdu.RxCommunicationConnectors)
                          {
                            if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arRxConnector) != null)
                            {
                              arLinTpConfig.RegisterEcu(arRxConnector.Parent);

                              ILinTpNode arRxLinTpNode = arRxConnector.TpAddress == null ?
                                getLinTpNode(arLinTpConfig, arRxConnector) :
                                getLinTpNode(arLinTpConfig, arRxConnector, (long)arRxConnector.TpAddress);

                              if (arRxLinTpNode != null)
                              {
                                arTxLinTpNode.RegisterEcu(arRxConnector.Parent);

                                arRxLinTpNode.RegisterEcu(arTxConnector.Parent);

                                // The receiving node is passed sixth and the sending node seventh,
                                // where the functional case passes null and adds receivers
                                // afterwards.
                                ILinTpConnection arLinTpConnection = arLinTpConfig.CreateLinTpConnection(
                                  xtLinTpConnection.ShortName,
                                  arTransmitPdu,
                                  arFcTransmitPdu,
                                  arDcmIPdu,
                                  null,
                                  arRxLinTpNode,
                                  arTxLinTpNode);

                                if (arLinTpConnection != null)
                                {
                                  arLinTpConnection.RegisterEcu(arTxConnector.Parent);
                                  arLinTpConnection.RegisterEcu(arRxConnector.Parent);
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    // Create LIN TP Connections from LDF
    protected virtual void CreateLinTpConfig(
      ILinCluster arLinCluster,
      SystemManager arSystemManager)
    {
      // Overridable LDF-driven fallback. It builds the same TP nodes, then derives connections
      // from the DCM request I-PDUs triggered on the channel; these connections get empty names.
      ILinClusterConditional arLinClusterConditional = arLinCluster.LinClusterVariants[0];
      
      ILinPhysicalChannel arLinPhysicalChannel = arLinClusterConditional.LinPhysicalChannels[0];

      ILinTpConfig arLinTpConfig = arSystemManager.CreateLinTpConfig(
        PACKAGE_TP,
        arLinCluster.ShortName,
        "",
        arLinCluster);

      if (arLinTpConfig == null)
        return;

      if (!isTpChannel(arLinPhysicalChannel))
        return;

      // Create ECUs <--> kernel connection
      foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
      {
        String ccName = "CN_" + arLinCluster.ShortName;

        ILinCommunicationConnector arLinCommunicationConnector = arEcuInstance.GetLinCommunicationConnector(
          ccName);

        if (arLinCommunicationConnector != null)
        {
          arLinTpConfig.RegisterEcu(arEcuInstance);

          ILinTpNode arLinTpNode = arLinCommunicationConnector.TpAddress == null ?
            getLinTpNode(arLinTpConfig, arLinCommunicationConnector) :
            getLinTpNode(arLinTpConfig, arLinCommunicationConnector, (long)arLinCommunicationConnector.TpAddress);

          if (arLinTpNode != null)
          {
            arLinTpNode.RegisterEcu(arEcuInstance);
          }
        }
      }

      // Create LIN TP Connections
      foreach (IPduTriggering arPduTriggering in arLinPhysicalChannel.PduTriggerings)
      {
        if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is IDcmIPdu)
        {
          // Only requests start connections; the matching responses are found through
          // getResponseDcmIPdu.
          IDcmIPdu arDcmIPdu = (IDcmIPdu)arPduTriggering.IPdu;

          // Create functional or physical TP connection: TX connection to all RX nodes
          if (arDcmIPdu.PduType == DiagPduType.DiagRequest)
          {
            INPdu arTransmitPdu = arDcmIPdu.TransmitPdu;
            if (arTransmitPdu != null)
            {
              // Functional requests get one connection per sender with every on-channel receiver
              // added, as in the configured case.
              if (arDcmIPdu.CommunicationType == TpCommunicationType.Functional)
              {
                foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
                {
                  if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arTxConnector) != null)
                  {
                    arLinTpConfig.RegisterEcu(arTxConnector.Parent);

                    ILinTpNode arTxLinTpNode = arTxConnector.TpAddress == null ?
                      getLinTpNode(arLinTpConfig, arTxConnector) :
                      getLinTpNode(arLinTpConfig, arTxConnector, (long)arTxConnector.TpAddress);

                    if (arTxLinTpNode != null)
                    {
                      ITpAddress arDestination = arDcmIPdu.TargetTpAddress == null ?
                        null :
                        getTpAddress(arLinTpConfig, (long)arDcmIPdu.TargetTpAddress);

                      ILinTpConnection arLinTpConnection = arLinTpConfig.CreateLinTpConnection(
                        "",
                        arTransmitPdu,
                        null,
                        arDcmIPdu,
                        arDestination,
                        null,
                        arTxLinTpNode);

                      if (arLinTpConnection != null)
                      {
                        arLinTpConnection.RegisterEcu(arTxConnector.Parent);

                        foreach (ICommunicationConnector arRxConnector in arDcmIPdu.RxCommunicationConnectors)
                        {
                          if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arRxConnector) != null)
                          {
                            arLinTpConfig.RegisterEcu(arRxConnector.Parent);

                            ILinTpNode arRxLinTpNode = arRxConnector.TpAddress == null ?
                              getLinTpNode(arLinTpConfig, arRxConnector) :
                              getLinTpNode(arLinTpConfig, arRxConnector, (long)arRxConnector.TpAddress);

                            if (arRxLinTpNode != null)
                            {
                              arTxLinTpNode.RegisterEcu(arRxConnector.Parent);

                              arRxLinTpNode.RegisterEcu(arTxConnector.Parent);

                              arLinTpConnection.AddReceiver(arRxLinTpNode);

                              arLinTpConnection.RegisterEcu(arRxConnector.Parent);
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
              // Create physical TP connection: TX-RX connection
              if (arDcmIPdu.CommunicationType == TpCommunicationType.Physical)
              {
                // Physical case: for each sender–receiver pair on the channel, exactly one
                // matching response must exist, and that response may match at most one request.
                // Otherwise a warning is logged and the pair gets no connection.
                foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
                {
                  if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arTxConnector) != null)
                  {
                    arLinTpConfig.RegisterEcu(arTxConnector.Parent);

                    ILinTpNode arTxLinTpNode = arTxConnector.TpAddress == null ?
                      getLinTpNode(arLinTpConfig, arTxConnector) :
                      getLinTpNode(arLinTpConfig, arTxConnector, (long)arTxConnector.TpAddress);

                    if (arTxLinTpNode != null)
                    {
                      foreach (ICommunicationConnector arRxConnector in arDcmIPdu.RxCommunicationConnectors)
                      {
                        if (arLinPhysicalChannel.GetCommunicationConnectorRefConditional(arRxConnector) != null)
                        {
                          arLinTpConfig.RegisterEcu(arRxConnector.Parent);

                          ILinTpNode arRxLinTpNode = arRxConnector.TpAddress == null ?
                            getLinTpNode(arLinTpConfig, arRxConnector) :
                            getLinTpNode(arLinTpConfig, arRxConnector, (long)arRxConnector.TpAddress);

                          if (arRxLinTpNode != null)
                          {
                            arTxLinTpNode.RegisterEcu(arRxConnector.Parent);

                            arRxLinTpNode.RegisterEcu(arTxConnector.Parent);

                            // Zero or several responses both stop this pair. A single response
                            // leads to a request connection and a response connection with the
                            // nodes swapped.
                            List<IDcmIPdu> response = getResponseDcmIPdu(
                              arDcmIPdu,
                              arTxConnector,
                              arRxConnector,
                              arLinPhysicalChannel);
                            if (response.Count == 0)
                            {
                              VConsole.WriteWarning(
                                "LDF diagnostic request message {0} has no response message",
                                arDcmIPdu.ShortName);

                              VConsole.AppndWarning(
                                "Cannot create LIN TP connection between ECUs {0} and {1}",
                                arTxConnector.Parent.ShortName,
                                arRxConnector.Parent.ShortName);
                            }
                            else if (response.Count > 1)
                            {
                              VConsole.WriteWarning(
                                "LDF diagnostic request message {0} has {1:D} possible response messages",
                                arDcmIPdu.ShortName,
                                response.Count);

                              VConsole.AppndWarning(
                                "Cannot create LIN TP connection between ECUs {0} and {1}",
                                arTxConnector.Parent.ShortName,
                                arRxConnector.Parent.ShortName);
                            }
                            else
                            {
                              IDcmIPdu arResDcmIPdu = response[0];
                              if (arResDcmIPdu != null)
                              {
                                INPdu arReqTransmitPdu = arDcmIPdu.TransmitPdu;
                                List<IDcmIPdu> request = getRequestDcmIPdu(
                                  arResDcmIPdu,
                                  arTxConnector,
                                  arRxConnector,
                                  arLinPhysicalChannel);
                                // Only more than one request is rejected. An empty list passes,
                                // since the request at hand is itself one of the candidates.
                                if (request.Count > 1)
                                {
                                  VConsole.WriteWarning(
                                    "LDF diagnostic response message {0} has {1:D} possible request messages",
                                    arResDcmIPdu.ShortName,
                                    request.Count);

                                  VConsole.AppndWarning(
                                    "Cannot create LIN TP connection between ECUs {0} and {1}",
                                    arTxConnector.Parent.ShortName,
                                    arRxConnector.Parent.ShortName);
                                }
                                else
                                {
                                  INPdu arResTransmitPdu = arResDcmIPdu.TransmitPdu;
                                  if (arResTransmitPdu != null)
                                  {
                                    // The request connection carries the response transmit PDU in
                                    // the second PDU position, and the response connection below
                                    // carries the request PDU there, with the nodes swapped.
                                    ILinTpConnection arLinTpConnection = arLinTpConfig.CreateLinTpConnection(
                                      "",
                                      arReqTransmitPdu,
                                      arResTransmitPdu,
                                      arDcmIPdu,
                                      null,
                                      arRxLinTpNode,
                                      arTxLinTpNode);

                                    if (arLinTpConnection != null)
                                    {
                                      arLinTpConnection.RegisterEcu(arTxConnector.Parent);
                                      arLinTpConnection.RegisterEcu(arRxConnector.Parent);

                                      ILinTpConnection arResLinTpConnection = arLinTpConfig.CreateLinTpConnection(
                                        "",
                                        arResTransmitPdu,
                                        arReqTransmitPdu,
                                        arResDcmIPdu,
                                        null,
                                        arTxLinTpNode,
                                        arRxLinTpNode);

                                      if (arResLinTpConnection != null)
                                      {
                                        arResLinTpConnection.RegisterEcu(arTxConnector.Parent);
                                        arResLinTpConnection.RegisterEcu(arRxConnector.Parent);
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Collects physical responses that answer the request. The TP addresses must be swapped
    /// (response target equals request source, and the other way round), and the response must be
    /// sent by the request's receiver and received by its sender.
    /// </summary>
    private List<IDcmIPdu> getResponseDcmIPdu(
      IDcmIPdu arReqDcmIPdu,
      ICommunicationConnector arTxConnector,
      ICommunicationConnector arRxConnector,
      ILinPhysicalChannel arLinPhysicalChannel)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();

      foreach (IPduTriggering arPduTriggering in arLinPhysicalChannel.PduTriggerings)
      {
        if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is IDcmIPdu)
        {
          IDcmIPdu arRspDcmIPdu = (IDcmIPdu)arPduTriggering.IPdu;
          if (arRspDcmIPdu.PduType == DiagPduType.DiagResponse &&
              arRspDcmIPdu.CommunicationType == TpCommunicationType.Physical)
          {
            // == on the TP addresses compares values, so a response with no target only matches a
            // request with no source.
            if (arRspDcmIPdu.TargetTpAddress == arReqDcmIPdu.SourceTpAddress &&
                arRspDcmIPdu.SourceTpAddress == arReqDcmIPdu.TargetTpAddress &&
                arRspDcmIPdu.ContainsTxCommunicationConnector(arRxConnector) &&
                arRspDcmIPdu.ContainsRxCommunicationConnector(arTxConnector))
              arDcmIPdus.Add(arRspDcmIPdu);
          }
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// Reverse check used to reject ambiguous pairs: it finds physical requests on the channel with
    /// swapped addresses, sent by arTxConnector and received by arRxConnector.
    /// </summary>
    private List<IDcmIPdu> getRequestDcmIPdu(
      IDcmIPdu arRspDcmIPdu,
      ICommunicationConnector arTxConnector,
      ICommunicationConnector arRxConnector,
      ILinPhysicalChannel arLinPhysicalChannel)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();

      foreach (IPduTriggering arPduTriggering in arLinPhysicalChannel.PduTriggerings)
      {
        if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is IDcmIPdu)
        {
          IDcmIPdu arReqDcmIPdu = (IDcmIPdu)arPduTriggering.IPdu;
          if (arReqDcmIPdu.PduType == DiagPduType.DiagRequest &&
              arReqDcmIPdu.CommunicationType == TpCommunicationType.Physical)
          {
            if (arReqDcmIPdu.TargetTpAddress == arRspDcmIPdu.SourceTpAddress &&
                arReqDcmIPdu.SourceTpAddress == arRspDcmIPdu.TargetTpAddress &&
                arReqDcmIPdu.ContainsTxCommunicationConnector(arTxConnector) &&
                arReqDcmIPdu.ContainsRxCommunicationConnector(arRxConnector))
              arDcmIPdus.Add(arReqDcmIPdu);
          }
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// Returns the TP address named "TA_0x" plus four uppercase hex digits, so 10 gives
    /// "TA_0x000A". It is created on first use, so each value exists once per config.
    /// </summary>
    private ITpAddress getTpAddress(
      ITpConfig arTpConfig,
      long tpAddress)
    {
      String name = "TA_0x" + tpAddress.ToString("X4");

      ITpAddress arTpAddress = arTpConfig.GetTpAddress(name);
      if (arTpAddress != null)
        return arTpAddress;

      return arTpConfig.CreateTpAddress(name, "", tpAddress);
    }

    /// <summary>
    /// Node for a connector without TpAddress: "TN_Master" for a master controller, otherwise "TN_"
    /// + ECU name. All master connectors therefore share one node per config.
    /// </summary>
    private ILinTpNode getLinTpNode(
      ILinTpConfig arLinTpConfig,
      ICommunicationConnector arConnector)
    {
      String name = arConnector.CommController is ILinMaster ?
        "TN_Master" :
        "TN_" + arConnector.Parent.ShortName;

      ILinTpNode arLinTpNode = arLinTpConfig.GetLinTpNode(name);
      if (arLinTpNode != null)
        return arLinTpNode;

      return arLinTpConfig.CreateLinTpNode(
        name,
        "",
        arConnector,
        null);
    }

    /// <summary>
    /// Node for an addressed connector, named by address and ECU, so address 10 on ECU Door gives
    /// "TN_0x000A_Door". It returns null only when the TP address cannot be obtained.
    /// </summary>
    private ILinTpNode getLinTpNode(
      ILinTpConfig arLinTpConfig,
      ICommunicationConnector arConnector,
      long tpAddress)
    {
      String name = "TN_0x" + tpAddress.ToString("X4") + "_" + arConnector.Parent.ShortName;

      ILinTpNode arLinTpNode = arLinTpConfig.GetLinTpNode(name);
      if (arLinTpNode != null)
        return arLinTpNode;

      ITpAddress arTpAddress = getTpAddress(arLinTpConfig, tpAddress);
      if (arTpAddress == null)
        return null;

      return arLinTpConfig.CreateLinTpNode(
        name,
        "",
        arConnector,
        arTpAddress);
    }

    // Model utilities
    protected enum MessageType 
    {
      /// <summary>
      /// Unconditional frame with any ID other than 60 and 61; converted into an I-signal I-PDU
      /// with signals.
      /// </summary>
      Sig,
      DcmPhysReq, // LIN diag request for physically adressed diagnosis (Nad != 127H)
      DcmPhysRsp, // LIN diag response(Nad != 127H)
      SubstSpr, // Substituted frame for sporadic frames
      SubstEvt, // Substituted frame for event triggered frames
      /// <summary>
      /// Frame flagged as a helper message by the database; it is never converted and gets no
      /// ports.
      /// </summary>
      Int,
      /// <summary>
      /// Any frame of another kind; it is never converted and gets no ports.
      /// </summary>
      Err 
    }

    /// <summary>
    /// The helper flag is checked before the frame kind, so a flagged unconditional frame with ID
    /// 60 is Int, not DcmPhysReq.
    /// </summary>
    protected MessageType getLinMessageType(Vector.COMdbLib.ILINFrame dbLinFrame)
    {
      if (dbLinFrame.IsHelperMessageVectorIndependentSigMsg)
        return MessageType.Int;

      if (dbLinFrame is Vector.COMdbLib.ILINUnconditionalFrame)
      {
        if (dbLinFrame.ID == 60)
          return MessageType.DcmPhysReq;
        else if (dbLinFrame.ID == 61)
          return MessageType.DcmPhysRsp;
        else
          return MessageType.Sig;
      }
      else if (dbLinFrame is Vector.COMdbLib.ILINSporadicFrame)
        return MessageType.SubstSpr;
      else if (dbLinFrame is Vector.COMdbLib.ILINEventTriggeredFrame)
        return MessageType.SubstEvt;
      return MessageType.Err;
    }

    /// <summary>
    /// Maps the database checksum model; any other model gives null, which is passed on to the
    /// frame triggering unchanged.
    /// </summary>
    private LinChecksumType? getLinChecksum(Vector.COMdbLib.ILINFrame dbLinFrame)
    {
      if (dbLinFrame.CSModel == Vector.COMdbLib.LinChecksumModel.Classic)
        return LinChecksumType.Classic;
      else if (dbLinFrame.CSModel == Vector.COMdbLib.LinChecksumModel.Enhanced)
        return LinChecksumType.Enhanced;

      return null;
    }

    // Virtual methods
    protected override Boolean isSignalMessage(
      Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU)
    {
      // Every LIN frame counts as a signal message for the base class, diagnostic frames included.
      return (dbFrameOrPDU is Vector.COMdbLib.ILINFrame);
    }

    /// <summary>
    /// Creates the DCM I-PDUs of a diagnostic frame, all using arNPdu as transmit PDU. A request
    /// frame gets a functional PDU when xtSystemManager lists the frame as a TP data PDU, plus one
    /// physical PDU frame + "_" + ECU per listed receiving slave. A response frame gets one
    /// physical PDU per listed sending slave.
    /// </summary>
    private void createDcmIPdus(
      MessageType messageType,
      Vector.COMdbLib.ILINFrame dbLinFrame,
      String clSuffix,
      INPdu arNPdu,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      String frName = getFrameName(dbLinFrame);

      if (messageType == MessageType.DcmPhysReq)
      {
        // Functional Channel
        if (xtSystemManager.IsLinTpConnectionDataPdu(frName))
        {
          IDcmIPdu rxDcmIPdu = arSystemManager.CreateDcmIPdu(
            PACKAGE_PDU,
            frName,
            clSuffix,
            "",
            getLength(dbLinFrame),
            DiagPduType.DiagRequest,
            TpCommunicationType.Functional);

          if (rxDcmIPdu != null)
          {
            rxDcmIPdu.MulticastAddressing = true;
            // Functional requests use multicast addressing with the fixed target 126 and no source
            // address.
            rxDcmIPdu.TargetTpAddress = 126;

            rxDcmIPdu.TransmitPdu = arNPdu;
          }
        }

        // Physical Channel
        foreach (Vector.COMdbLib.INode dbRxNode in dbLinFrame.RxNodes)
        {
          if (dbRxNode is Vector.COMdbLib.ILINSlaveNode)
          {
            Vector.COMdbLib.ILINSlaveNode dbRxSlaveNode = (Vector.COMdbLib.ILINSlaveNode)dbRxNode;

            String arEcuInstanceName = getNodeName(dbRxNode, xtSystemManager);

            if (xtSystemManager.IsLinTpConnectionDataPdu(arEcuInstanceName, frName))
            {
              String rxTpName = frName + "_" + arEcuInstanceName;

              IDcmIPdu rxDcmIPdu = arSystemManager.CreateDcmIPdu(
                PACKAGE_PDU,
                rxTpName,
                clSuffix,
                "",
                getLength(dbLinFrame),
                DiagPduType.DiagRequest,
                TpCommunicationType.Physical);

              if (rxDcmIPdu != null)
              {
                rxDcmIPdu.MulticastAddressing = false;
                // Physical requests target the slave's configured NAD, and responses carry it as
                // source; getResponseDcmIPdu depends on this swap.
                rxDcmIPdu.TargetTpAddress = dbRxSlaveNode.ConfiguredNAD;

                rxDcmIPdu.TransmitPdu = arNPdu;
              }
            }
          }
        }
      }
      else // (messageType == MessageType.DcmPhysRsp)
      {
        foreach (Vector.COMdbLib.INode dbTxNode in dbLinFrame.TxNodes)
        {
          if (dbTxNode is Vector.COMdbLib.ILINSlaveNode)
          {
            Vector.COMdbLib.ILINSlaveNode dbTxSlaveNode = (Vector.COMdbLib.ILINSlaveNode)dbTxNode;

            String arEcuInstanceName = getNodeName(dbTxNode, xtSystemManager);

            if (xtSystemManager.IsLinTpConnectionDataPdu(arEcuInstanceName, frName))
            {
              String txTpName = frName + "_" + arEcuInstanceName;

              IDcmIPdu txDcmIPdu = arSystemManager.CreateDcmIPdu(
                PACKAGE_PDU,
                txTpName,
                clSuffix,
                "",
                getLength(dbLinFrame),
                DiagPduType.DiagResponse,
                TpCommunicationType.Physical);

              if (txDcmIPdu != null)
              {
                txDcmIPdu.MulticastAddressing = false;
                // Response PDUs set only a source address; their target stays unset.
                txDcmIPdu.SourceTpAddress = dbTxSlaveNode.ConfiguredNAD;

                txDcmIPdu.TransmitPdu = arNPdu;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Finds the DCM I-PDUs that createDcmIPdus made for the frame, using the same names and
    /// xtSystemManager checks; PDUs whose creation failed are just absent from the list.
    /// </summary>
    private List<IDcmIPdu> getDcmIPdus(
      MessageType messageType,
      Vector.COMdbLib.ILINFrame dbLinFrame,
      String clSuffix,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      String frName = getFrameName(dbLinFrame);

      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();

      if (messageType == MessageType.DcmPhysReq)
      {
        // Functional Channel
        if (xtSystemManager.IsLinTpConnectionDataPdu(frName))
        {
          IDcmIPdu rxDcmIPdu = arSystemManager.GetDcmIPdu(
            frName,
            clSuffix);

          if (rxDcmIPdu != null)
            arDcmIPdus.Add(rxDcmIPdu);
        }

        // Physical Channel
        foreach (Vector.COMdbLib.INode dbRxNode in dbLinFrame.RxNodes)
        {
          if (dbRxNode is Vector.COMdbLib.ILINSlaveNode)
          {
            String arEcuInstanceName = getNodeName(dbRxNode, xtSystemManager);

            if (xtSystemManager.IsLinTpConnectionDataPdu(arEcuInstanceName, frName))
            {
              String rxTpName = frName + "_" + arEcuInstanceName;

              IDcmIPdu rxDcmIPdu = arSystemManager.GetDcmIPdu(
                rxTpName,
                clSuffix);

              if (rxDcmIPdu != null)
                arDcmIPdus.Add(rxDcmIPdu);
            }
          }
        }
      }
      else // (messageType == MessageType.DcmPhysRsp)
      {
        foreach (Vector.COMdbLib.INode dbTxNode in dbLinFrame.TxNodes)
        {
          if (dbTxNode is Vector.COMdbLib.ILINSlaveNode)
          {
            String arEcuInstanceName = getNodeName(dbTxNode, xtSystemManager);

            if (xtSystemManager.IsLinTpConnectionDataPdu(arEcuInstanceName, frName))
            {
              String txTpName = frName + "_" + arEcuInstanceName;

              IDcmIPdu txDcmIPdu = arSystemManager.GetDcmIPdu(
                txTpName,
                clSuffix);

              if (txDcmIPdu != null)
                arDcmIPdus.Add(txDcmIPdu);
            }
          }
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// Per-node variant: a master takes part in every DCM I-PDU of the frame, a slave in the
    /// functional one and its own physical one, and any other node kind in none.
    /// </summary>
    private IEnumerable<IDcmIPdu> getDcmIPdus(
      MessageType messageType,
      Vector.COMdbLib.INode dbLinNode,
      Vector.COMdbLib.ILINFrame dbLinFrame,
      String clSuffix,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      // Master nodes reuse the frame-level lookup, so they get ports for all DCM I-PDUs the frame
      // produced.
      if (dbLinNode is Vector.COMdbLib.ILINMasterNode)
      {
        IEnumerable<IDcmIPdu> dcmIPdus = getDcmIPdus(
          messageType,
          dbLinFrame,
          clSuffix,
          xtSystemManager,
          arSystemManager);

        return dcmIPdus;
      }

      String frName = getFrameName(dbLinFrame);

      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();

      // Nodes that are neither master nor slave get an empty list and thus no DCM ports.
      if (!(dbLinNode is Vector.COMdbLib.ILINSlaveNode))
        return arDcmIPdus;

      if (messageType == MessageType.DcmPhysReq)
      {
        // Functional Channel
        if (xtSystemManager.IsLinTpConnectionDataPdu(frName))
        {
          IDcmIPdu fnDcmIPdu = arSystemManager.GetDcmIPdu(
            frName,
            clSuffix);

          if (fnDcmIPdu != null)
            arDcmIPdus.Add(fnDcmIPdu);
        }

        // Physical Channel
        String arEcuInstanceName = getNodeName(dbLinNode, xtSystemManager);

        // A slave not listed for the physical channel keeps the functional PDU already added.
        if (!xtSystemManager.IsLinTpConnectionDataPdu(arEcuInstanceName, frName))
          return arDcmIPdus;

        String rxTpName = frName + "_" + arEcuInstanceName;

        IDcmIPdu rxDcmIPdu = arSystemManager.GetDcmIPdu(
          rxTpName,
          clSuffix);

        if (rxDcmIPdu != null)
          arDcmIPdus.Add(rxDcmIPdu);

      }
      else // (messageType == MessageType.DcmPhysRsp)
      {
        // Physical Channel
        String arEcuInstanceName = getNodeName(dbLinNode, xtSystemManager);

        if (!xtSystemManager.IsLinTpConnectionDataPdu(arEcuInstanceName, frName))
          return arDcmIPdus;

        String txTpName = frName + "_" + arEcuInstanceName;

        IDcmIPdu txDcmIPdu = arSystemManager.GetDcmIPdu(
          txTpName,
          clSuffix);

        if (txDcmIPdu != null)
          arDcmIPdus.Add(txDcmIPdu);
      }

      return arDcmIPdus;
    }
    
    /// <summary>
    /// Master names are used unchanged, while other nodes drop channelPostfix and one separator.
    /// With "LIN1", a slave "Door_LIN1" becomes "Door" but a master "Gw_LIN1" keeps its full name.
    /// </summary>
    protected override String getNodeName(Vector.COMdbLib.INode dbLinNode)
    {
      if (dbLinNode is Vector.COMdbLib.ILINMasterNode)
        return dbLinNode.Name;

      if (channelPostfix == "")
        return dbLinNode.Name;
      else
        return dbLinNode.Name.Substring(0, dbLinNode.Name.Length - channelPostfix.Length - 1);
    }

    /// <summary>
    /// Same stripping for frames and PDUs. Only lengths are used, so the last
    /// postfix-length-plus-one characters are cut whatever they are; with "LIN1", "Req_LIN1"
    /// becomes "Req".
    /// </summary>
    protected override String getFrameName(Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU)
    {
      if (channelPostfix == "")
        return dbFrameOrPDU.Name;
      else
        return dbFrameOrPDU.Name.Substring(0, dbFrameOrPDU.Name.Length - channelPostfix.Length - 1);
    }

    /// <summary>
    /// After stripping, everything up to and including the first "__" is dropped, so "Door__Lock"
    /// gives "Lock". Names without "__" are returned whole.
    /// </summary>
    protected override String getSignalName(Vector.COMdbLib.ISignal dbSignal)
    {
      String sigName = (channelPostfix == "") ?
        dbSignal.Name :
        dbSignal.Name.Substring(0, dbSignal.Name.Length - channelPostfix.Length - 1);

      int idx = sigName.IndexOf("__");
      if (idx >= 0)
        return sigName.Substring(idx + 2);
      return sigName;
    }

    /// <summary>
    /// Returns the part before the first "__", prefixed with "SG_" unless the name already starts
    /// with it. "Door__Lock" and "SG_Door__Lock" both give "SG_Door", and "Lock" gives "", meaning
    /// no group. Derived converters may override it.
    /// </summary>
    protected virtual String getSystemSignalGroupName(Vector.COMdbLib.ISignal dbSignal)
    {
      String sigName = (channelPostfix == "") ?
        dbSignal.Name :
        dbSignal.Name.Substring(0, dbSignal.Name.Length - channelPostfix.Length - 1);
      
      int idx = sigName.IndexOf("__");
      if (idx >= 0)
      {
        if (!sigName.StartsWith("SG_"))
          return "SG_" + sigName.Substring(0, idx);
        return sigName.Substring(0, idx);
      }
      return "";
    }

    /// <summary>
    /// Non-virtual counterpart with the same rule, used for I-signal group, triggering and port
    /// names. These therefore match the system signal group names only while
    /// getSystemSignalGroupName is not overridden.
    /// </summary>
    private String getSignalGroupName(Vector.COMdbLib.ISignal dbSignal)
    {
      String sigName = (channelPostfix == "") ?
        dbSignal.Name :
        dbSignal.Name.Substring(0, dbSignal.Name.Length - channelPostfix.Length - 1);
      
      int idx = sigName.IndexOf("__");
      if (idx >= 0)
      {
        if (!sigName.StartsWith("SG_"))
          return "SG_" + sigName.Substring(0, idx);
        return sigName.Substring(0, idx);
      }
      return "";
    }

    /// <summary>
    /// Null when the signal has no special values; signals flagged as byte arrays use the
    /// byte-array init value instead of the plain one.
    /// </summary>
    public UInt64? getInitValue(Vector.COMdbLib.ISignal dbSignal)
    {
      Vector.COMdbLib.ILDFSignalSpecialValues dbLDFSignalSpecialValues = dbSignal.LDFSignalSpecialValues;
      if (dbLDFSignalSpecialValues == null)
        return null;

      if (dbLDFSignalSpecialValues.IsByteArray)
        return dbLDFSignalSpecialValues.ByteArrayInitValue;
      else
        return dbLDFSignalSpecialValues.InitValue;
    }

    /// <summary>
    /// Schedule table names get the same postfix stripping, so collision-resolving tables are found
    /// under the names used when they were created.
    /// </summary>
    private String getScheduleTableName(Vector.COMdbLib.ILINScheduleTable dbLINScheduleTable)
    {
      if (channelPostfix == "")
        return dbLINScheduleTable.Name;
      else
        return dbLINScheduleTable.Name.Substring(0, dbLINScheduleTable.Name.Length - channelPostfix.Length - 1);
    }
  }
}
