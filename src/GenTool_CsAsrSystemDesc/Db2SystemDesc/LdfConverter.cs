#region Using Directives

using System;
using System.Collections.Generic;

using Vector.COMdbLib;

using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;

using AccessRights = GenTool_CsAsrSystemDesc.Model.AccessRights;
using ByteOrder = GenTool_CsAsrSystemDesc.Model.ByteOrder;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;
using ILinCluster = GenTool_CsAsrSystemDesc.Model.ILinCluster;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model.CommunicationDirection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;

#endregion

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  /// <summary>
  /// Converter for LDF databases.
  /// </summary>
  internal class LdfConverter : Converter
  {
    /// <summary>
    /// Channel postfix removed from LDF names. An empty string leaves names unchanged. Otherwise
    /// every stripped name must end with one separator character followed by this postfix. For
    /// example, "Door_CH1" with postfix "CH1" keeps 8 - 3 - 1 = 5 characters and gives "Door". A
    /// name shorter than the postfix plus one makes Substring throw.
    /// </summary>
    private readonly string channelPostfix;

    // constructor 

    // Create fully specified converter for ECU specific files.
    public LdfConverter(string channelPostfix) : base(null) 
    {
      this.channelPostfix = channelPostfix;
    } // LdfConverter(channelPostfix)

    // Create fully specified converter for included files.
    public LdfConverter(Oem oem, string channelPostfix) : base(oem) 
    {
      this.channelPostfix = channelPostfix;
    } // LdfConverter(oem, channelPostfix)

    // public methods

    // Creates a complete System Desriptor Model from LIN Network Data base.
    public ILinCluster CreateLinCluster(string clName, ILINBus dbLinBus, ISystemManager xtSystemManager, SystemManager arSystemManager) 
    {
      /***************************
       * create instance pattern *
       ***************************/
      // instance pattern created?
      bool isInstancePattern = false;

      // LIN CLUSTER PATTERN
      // try to get Lin Cluster Pattern
      ILinCluster arLinCluster = arSystemManager.GetLinCluster(clName);
      IPhysicalChannel arPhysicalChannel = null;
      // The first call for a cluster name builds everything. A later call with the same name finds
      // the existing cluster and runs in instance-pattern mode, where only the long name is
      // extended and existing parts are looked up rather than created.
      if (arLinCluster == null)
      {
        // create Lin Cluster Pattern
        arLinCluster = arSystemManager.CreateLinCluster(PACKAGE_CLUSTER, clName, dbLinBus.Comment, null, "LIN", dbLinBus.ProtocolVersion, (long)(1000 * dbLinBus.BaudRate));
        // This is the only failure that returns null; every later failure returns the partly built
        // cluster. The baud rate above is the bus value times 1000, truncated, e.g. 19.2 gives
        // 19200.
        if (arLinCluster == null)
        {
          return null; // cannot create LIN cluster
        } // if (arLinCluster == null)
        // The long name under the empty language key starts as this bus name. Later
        // instance-pattern calls append to it.
        arLinCluster.AddLongName("", dbLinBus.Name);
        arLinCluster.Oem = oem;

        // LIN CHANNEL PATTERN
        // create LIN Channel Pattern
        arPhysicalChannel = arLinCluster.CreatePhysicalChannel("CHNL", "");
        // Without a channel nothing else can be attached, so the cluster is returned with no
        // frames, nodes or schedule tables.
        if (arPhysicalChannel == null)
        {
          return arLinCluster; // cannot create physical channel
        } // if (arPhysicalChannel == null)
      }
      else
      {
        // instance pattern created
        isInstancePattern = true;

        // check whether long name exists
        if (!arLinCluster.HasLongName)
        {
          // In instance-pattern mode, a cluster without a long name under the empty key is
          // returned untouched, and nothing from this bus is added.
          return arLinCluster; // no long name
        } // if (!arLinCluster.HasLongName)
        if (!arLinCluster.LongName.ContainsKey(""))
        {
          return arLinCluster; // no long name
        } // if (!arLinCluster.LongName.ContainsKey(""))

        // add long name
        SortedDictionary<string, string> longName;
        longName = arLinCluster.LongName;
        // Each further bus appends its name after a space, e.g. "BusA" becomes "BusA BusB", then
        // "BusA BusB BusC".
        longName[""] = longName[""] + " " + dbLinBus.Name;

        // LIN CHANNEL PATTERN
        // try to get LIN Channel Pattern
        arPhysicalChannel = arLinCluster.GetPhysicalChannel("CHNL");
        // The channel short name "CHNL" must match the one used when the cluster was first
        // created, or this call stops here.
        if (arPhysicalChannel == null)
        {
          return arLinCluster; // cannot create physical channel
        } // if (arPhysicalChannel == null)
      } // if (arLinCluster == null)

      // prefix converter postfixes
      string frSuffix = "__" + clName;

      // process ByteOrder
      ByteOrder isByteOrder = (dbLinBus.GetByteOrder() == Vector.COMdbLib.ByteOrder.Motorola) ? ByteOrder.MostSignificantByteFirst : ByteOrder.MostSignificantByteLast;
      // Start offset of the PDU within the frame: 7 for Motorola byte order, 0 otherwise. It
      // always pairs with the byte order chosen on the line above.
      long baseOffSet = (dbLinBus.GetByteOrder() == Vector.COMdbLib.ByteOrder.Motorola) ? 7 : 0;

      // availabilty of ComMIns
      SortedDictionary<string, DbExtension.IIPduTiming> availabilityOfComMin = new SortedDictionary<string, DbExtension.IIPduTiming>();
      // Only timings bound to a signal IPdu are kept, keyed by that PDU's short name. The first
      // timing per name wins and later duplicates are ignored. Frames look these up by frame name,
      // so a timing applies only when its PDU short name equals the frame name.
      foreach (DbExtension.IIPduTiming spec in xtSystemManager.IPduTimings)
      {
        if (spec.SignalIPdu != null)
        {
          if (!availabilityOfComMin.ContainsKey(spec.SignalIPdu.ShortName))
          {
            availabilityOfComMin.Add(spec.SignalIPdu.ShortName, spec);
          } // if (!availabilityOfComMin.ContainsKey(spec.SignalIPdu.ShortName))
          continue;
        } // if (spec.SignalIPdu != null)
      } // foreach (IIPduTiming spec in xtSystemManager.IPduTimings)

      /****************
       * LIN Messages *
       ****************/
      foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)
      {
        // get kind of LIN frame
        MessageType messageType = getLinMessageType(dbLinFrame);

        // skip some message types
        if (messageType == MessageType.SubstSpr ||
            messageType == MessageType.SubstEvt ||
            messageType == MessageType.Int || 
            messageType == MessageType.Err) continue;

        // frame name
        string frName = getFrameName(dbLinFrame);

        /***************
         * create frame *
         ***************/
        if (isInstancePattern)
        {
          // In instance-pattern mode no frame is ever created, because the create branch runs only
          // on the first call for a cluster. This lookup only ends the iteration early when the
          // frame already exists.
          if (arSystemManager.GetFrame(frName, frSuffix) != null)
          {
            continue; // frame created
          } // if (arSystemManager.GetFrame(frName, frSuffix) != null)
        } // if (isInstancePattern)
        else
        {
          // Unconditional frames are created in this first pass. Substitution frames come in the
          // second pass, which needs these frames to exist. Each frame gets frSuffix "__" +
          // cluster name, e.g. "Frm1" on "LIN1" is stored with "__LIN1".
          IFrame arFrame = arSystemManager.CreateFrame(PACKAGE_FRAME, frName, frSuffix, dbLinFrame.Comment, getLength(dbLinFrame));
          if (arFrame != null)
          {
            // prefix update converter postfixes
            string suSuffix = "__" + frName + frSuffix;

            // availabilty of ComMIn and TX_EVENT_DL_MON_FACTOR
            bool? isComMIn = null;
            // Defaults used when no timing entry matches the frame: both PDU states stay null and
            // access is read-only.
            long? txEventDlMonTimeoutFactor = null;
            AccessRights? access = AccessRights.ReadOnly;
            if (availabilityOfComMin.ContainsKey(frName))
            {
              DbExtension.IIPduTiming spec = availabilityOfComMin[frName];
              isComMIn = spec.IPduGroupStateIndependentTimeout;
              txEventDlMonTimeoutFactor = spec.TxEventDlMonTimeoutFactor;
              // Only an explicit ReadWrite grants write access; every other value maps to
              // read-only.
              access = (spec.AccessRights == DbExtension.AccessRights.ReadWrite) ? AccessRights.ReadWrite : AccessRights.ReadOnly;
            } // if (availabilityOfComMin.ContainsKey(frName))

            // create LIN frame triggering
            string ftName = "FT_" + frName;
            // The triggering name "FT_" + frame name is rebuilt by the schedule, master,
            // error-response and port code to find this triggering again, so every place must use
            // the same pattern. The frame's LIN ID is stored with it.
            ILinFrameTriggering linFrameTriggering = arPhysicalChannel.CreateLinFrameTriggering(ftName, "", arFrame, getChecksumType(dbLinFrame), dbLinFrame.ID);
            if (linFrameTriggering != null)
            {
              /********************
               * create signal PDU *
               ********************/
              if (messageType == MessageType.Sig)
              {
                // create signal pdu
                ISignalIPdu arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, frName, frSuffix, "", 8 * getLength(dbLinFrame), false);
                // The PDU length is 8 times getLength of the frame, e.g. 8 gives 64. PDU, frame
                // mapping and triggering are built as a chain, and each step is skipped when the
                // one before it returned null.
                if (arSignalIPdu != null)
                {
                  // update Com Time Specification
                  Model.IIPduTiming spec = arSignalIPdu.IPduTimingSpecification;
                  // PDU states and access rights apply only when the PDU has a timing
                  // specification. Without one, the PDU gets no frame mapping, no triggering and
                  // no signals.
                  if (spec != null)
                  { 
                    // update IPdu states
                    arSignalIPdu.IPduGroupStateIndependentTimeout = isComMIn;
                    arSignalIPdu.TxEventDlMonTimeoutFactor = txEventDlMonTimeoutFactor;
                    spec.AccessRights = access;

                    // create pdu to frame mapping
                    IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arSignalIPdu.ShortName, "", isByteOrder, arSignalIPdu, baseOffSet, null);
                    if (arPduToFrameMapping != null)
                    {
                      // create IPdu triggering
                      string ptName = "PT_" + frName;
                      // createSignalGroupISignals and createProxySignalISignals look this
                      // triggering up as "PT_" plus the PDU's short name, so they find it only
                      // when that short name equals the frame name. The port code below rebuilds
                      // it as "PT_" plus the frame name.
                      IIPduTriggering arIPduTriggering = arPhysicalChannel.CreateIPduTriggering(ptName, "", arSignalIPdu);
                      if (arIPduTriggering != null)
                      {
                        // add it
                        linFrameTriggering.AddIPduTriggering(arIPduTriggering);

                        /*************************
                         * collect signal groups *
                         *************************/
                        // collect signal groups
                        List<ISystemSignalGroup> allSignalGroups = new List<ISystemSignalGroup>();
                        // For each signal group, this keeps the mapped signal with the lowest
                        // start bit. That signal gives the group's start position and byte order
                        // in createSignalGroupISignals. Equal start bits keep the first one seen,
                        // e.g. members at 12, 4 and then 4 leave the first member at 4.
                        Dictionary<ISystemSignalGroup, IMappedSignal> firstSignalGroupSignals = new Dictionary<ISystemSignalGroup, IMappedSignal>();
                        // Update signals are not mapped in the pass below. This flag defers their
                        // handling until all signal, group and proxy mappings exist.
                        bool hasUpdateSignal = false;
                        foreach (IMappedSignal dbSignal in dbLinFrame.MappedSignals)
                        {
                          // get signal
                          ISignal dbSig = dbSignal.Signal;
                          // Mapped entries without a signal are skipped in every pass over
                          // MappedSignals.
                          if (dbSig == null) continue;

                          // check for update signal
                          if (isUpdateSignal(dbSig))
                          {
                            // An update signal never becomes an ISignal of its own. Its start bit
                            // becomes the update indication bit of the mappings it covers, set
                            // further down.
                            hasUpdateSignal = true;

                            continue; // use build in update bit mechanism
                          } // if (isUpdateSignal(dbSig))

                          // get signal name
                          string sSignalName = getSignalName(dbLinFrame, dbSig);

                          // signal exists?
                          ISystemSignal arSysSignal = arSystemManager.GetSystemSignal(sSignalName);
                          if (arSysSignal == null)
                          {
                            // System signals must already exist, because this method never creates
                            // one. An unknown signal is left out of the PDU without a message.
                            continue; // system signal not found, cannot map
                          } // if (arSysSignal == null)

                          // create signal, consider that we have the full signal list
                          IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, sSignalName, suSuffix, "", arSysSignal);
                          // The ISignal carries suSuffix, e.g. "__Frm1__LIN1", so a signal mapped
                          // in several frames gets one ISignal per frame.
                          if (arISignal != null)
                          {
                            // The database start bit is passed unchanged as the mapping's start
                            // position, together with this mapped signal's own byte order.
                            arSignalIPdu.CreateISignalToIPduMapping(sSignalName, "", getByteOrder(dbSignal), arISignal, (long)dbSignal.Startbit, null);

                            // create the signal triggering
                            string stName = "ST_" + sSignalName + "__" + frName;
                            // The name "ST_" + signal + "__" + frame is rebuilt by the Rx and Tx
                            // port code to attach signal ports to this triggering.
                            IISignalTriggering arSignalTriggering = arPhysicalChannel.CreateISignalTriggering(stName, "", arISignal);
                            if (arSignalTriggering != null)
                            {
                              // add it 
                              arIPduTriggering.AddISignalTriggering(arSignalTriggering);

                              // check if signal group
                              string sSignalGroupName = getSignalGroupName(dbSig);
                              // Only signal names containing "__" belong to a group, e.g.
                              // "Grp__Speed" belongs to "SG_Grp".
                              if (sSignalGroupName != "")
                              {
                                // get signal group
                                ISystemSignalGroup arSysSignalGroup = arSystemManager.GetSystemSignalGroup(sSignalGroupName);
                                // A group missing from the model is created here and remembered as
                                // created during this frame.
                                if (arSysSignalGroup == null)
                                {
                                  // create it
                                  arSysSignalGroup = arSystemManager.CreateSystemSignalGroup(PACKAGE_SYSTEMSIGNAL, sSignalGroupName, "");
                                  if (arSysSignalGroup == null)
                                  {
                                    // If the group cannot be created, the signal keeps its own
                                    // mapping and triggering but is not recorded as a group
                                    // member.
                                    continue;
                                  } // if (arSysSignalGroup == null)
                                  // allSignalGroups holds only groups created while processing
                                  // this frame, and only those accept new members. A group that
                                  // already existed must already contain the signal, or the signal
                                  // is rejected below.
                                  allSignalGroups.Add(arSysSignalGroup);
                                } // if (arSysSignalGroup == null)

                                // add system signal
                                if (allSignalGroups.Contains(arSysSignalGroup))
                                {
                                  addSystemSignal(arSysSignalGroup, arSysSignal);
                                } // if (allSignalGroups.Contains(arSysSignalGroup))
                                else
                                {
                                  if (!arSysSignalGroup.ContainsSystemSignal(arSysSignal))
                                  {
                                    // A signal that an existing group does not contain is
                                    // reported, and it does not count toward that group's start
                                    // position.
                                    VConsole.WriteError("Signal group signal {0}.{1} is not contained in existing signal group", sSignalGroupName, sSignalName);
                                    continue;
                                  } // if (!arSysSignalGroup.ContainsSystemSignal(arSysSignal))
                                } // if (allSignalGroups.Contains(arSysSignalGroup))

                                // record first signal
                                if (!firstSignalGroupSignals.ContainsKey(arSysSignalGroup))
                                {
                                  firstSignalGroupSignals.Add(arSysSignalGroup, dbSignal);
                                } // if (!firstSignalGroupSignals.ContainsKey(arSysSignalGroup))
                                else
                                {
                                  if (firstSignalGroupSignals[arSysSignalGroup].Startbit > dbSignal.Startbit)
                                  {
                                    firstSignalGroupSignals[arSysSignalGroup] = dbSignal;
                                  } // if (firstSignalGroupSignals[arSysSignalGroup].Startbit > dbSignal.Startbit)
                                } // if (!firstSignalGroupSignals.ContainsKey(arSysSignalGroup))
                              } // if (sSignalGroupName != "")
                            } // if (arSignalTriggering != null)
                          } // if (arISignal != null)
                        } // foreach (IMappedSignal dbSignal in dbLinFrame.MappedSignals)

                        // create signal groups
                        createSignalGroupISignals(dbLinFrame, firstSignalGroupSignals, arSignalIPdu, suSuffix, arPhysicalChannel, arSystemManager);

                        // create proxy signals
                        createProxySignalISignals(dbLinFrame, arSignalIPdu, suSuffix, arPhysicalChannel, arSystemManager);

                        // update handling
                        if (hasUpdateSignal)
                        {
                          // create update bit mapping
                          foreach (IMappedSignal dbSignal in dbLinFrame.MappedSignals)
                          {
                            // get signal
                            ISignal dbSig = dbSignal.Signal;
                            // This second pass over the mapped signals handles only update
                            // signals. It runs after createSignalGroupISignals and
                            // createProxySignalISignals, so the group and proxy mappings it sets
                            // update bits on already exist.
                            if (dbSig == null) continue;

                            // check for update signal
                            if (!isUpdateSignal(dbSig)) continue;

                            // get signal name
                            string sSignalName = getSignalName(dbLinFrame, dbSig);

                            // find update signal definition
                            ISignalUpdateDefinition suDef = xtSystemManager.GetSignalUpdateDefinition(frName, sSignalName);
                            // With an explicit update definition for this frame and signal, the
                            // listed signals and groups get the update bit. Without one, the
                            // covered mapping is derived from the update signal's name.
                            if (suDef != null)
                            {
                              // update signals
                              foreach (DbExtension.ISystemSignal arSystemSignal in suDef.UpdatedSignals)
                              {
                                // find signal
                                IISignalToIPduMapping iToPMap = arSignalIPdu.GetISignalToIPduMapping(arSystemSignal.ShortName);
                                // A signal counts as found only when its mapping leads to a system
                                // signal of the model's signal type. Anything else is reported and
                                // gets no update bit.
                                if (iToPMap == null
                                    || iToPMap.Signal == null
                                    || iToPMap.Signal.SystemSignal == null
                                    || iToPMap.Signal.SystemSignal as ISystemSignal == null)
                                {
                                  VConsole.WriteError("Signal {0} not found", arSystemSignal.ShortName);
                                  VConsole.AppndError("Cannot select updated signal {0}.{1}", frName, arSystemSignal.ShortName);
                                  continue;
                                } // if (!arSignalS.ContainsKey(arSystemSignal.ShortName))

                                // set update bit
                                iToPMap.UpdateIndicationBitPosition = (long)dbSignal.Startbit;
                              } // foreach (ISystemSignal arSystemSignal in suDef.UpdatedSignals)

                              // update signal groups
                              foreach (DbExtension.ISystemSignalGroup arSystemSignalGroup in suDef.UpdatedSignalGroups)
                              {
                                // find signal
                                IISignalToIPduMapping iToPMap = arSignalIPdu.GetISignalToIPduMapping(arSystemSignalGroup.ShortName);
                                // Groups are looked up by short name first, then with an "SG_"
                                // prefix, because group mappings built from LDF names carry that
                                // prefix, e.g. "Grp" falls back to "SG_Grp".
                                if (iToPMap == null && !arSystemSignalGroup.ShortName.StartsWith("SG_"))
                                {
                                  // add SG_ prefix
                                  iToPMap = arSignalIPdu.GetISignalToIPduMapping("SG_" + arSystemSignalGroup.ShortName);
                                } // if (iToPMap == null && !arSystemSignalGroup.ShortName.StartsWith("SG_"))
                                // Here the mapping must lead to a signal group; a plain signal
                                // with the same name is reported as not found.
                                if (iToPMap == null
                                    || iToPMap.Signal == null
                                    || iToPMap.Signal.SystemSignal == null
                                    || iToPMap.Signal.SystemSignal as ISystemSignalGroup == null)
                                {
                                  VConsole.WriteError("Signal group {0} not found", arSystemSignalGroup.ShortName);
                                  VConsole.AppndError("Cannot select updated signal group {0}.{1}", frName, arSystemSignalGroup.ShortName);
                                  continue;
                                } // if (!arSignalGroups.ContainsKey(arSystemSignalGroup.ShortName))

                                // set update bit
                                iToPMap.UpdateIndicationBitPosition = (long)dbSignal.Startbit;
                              } // foreach (ISystemSignalGroup arSystemSignalGroup in suDef.UpdatedSignalGroups)
                            } // if (suDef != null)
                            else
                            {
                              // strip off _UB
                              string sGroupName = sSignalName.Substring(0, sSignalName.Length - 3).TrimEnd(new char[] { '_' });

                              // find related signal
                              IISignalToIPduMapping iToPMap = arSignalIPdu.GetISignalToIPduMapping(sGroupName);
                              // The covered name is the update signal name minus its last three
                              // characters, with trailing underscores trimmed. For example,
                              // "Door_UB" and "Door__UB" both give "Door". A name shorter than
                              // three characters makes Substring throw. The lookup tries the plain
                              // name first, then "SG_Door".
                              if (iToPMap == null && !sGroupName.StartsWith("SG_"))
                              {
                                // add SG_ prefix
                                iToPMap = arSignalIPdu.GetISignalToIPduMapping("SG_" + sGroupName);
                              } // if (iToPMap == null && !sGroupName.StartsWith("SG_"))

                              // found any signal?
                              if (iToPMap == null)
                              {
                                // A missing target here is only a warning, unlike the errors
                                // raised for explicit update definitions.
                                VConsole.WriteWarning("Update signal {0}.{1} has no associated signal or signal group", frName, sSignalName);
                              } // if (arISignal == null)
                              else
                              {
                                // set update bit
                                iToPMap.UpdateIndicationBitPosition = (long)dbSignal.Startbit;
                              } // if (arISignal == null)
                            } // if (suDef != null)
                          } // foreach (IMappedSignal dbSignal in dbLinFrame.MappedSignals)
                        } // if (hasUpdateSignal)
                      } // if (arIPduTriggering != null)
                    } // if (arPduToFrameMapping != null)
                  } // if (spec != null)
                } // if (arSignalIPdu != null)
              } // if (messageType == MessageType.Sig)
              /******************
               * create Dcm IPdu *
               ******************/
              else if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmPhysRsp)
              {
                // create NPdu
                string npName = frName + "_Tp";
                // Diagnostic frames carry an NPdu named frame name + "_Tp", with the same length
                // rule as signal PDUs. The DCM IPdus below are attached to this NPdu.
                INPdu arNPdu = arSystemManager.CreateNPdu(PACKAGE_PDU, npName, frSuffix, "", 8 * getLength(dbLinFrame));
                if (arNPdu != null)
                {
                  // create pdu to frame mapping
                  IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arNPdu.ShortName, "", isByteOrder, arNPdu, baseOffSet, null);
                  if (arPduToFrameMapping != null)
                  {
                    // create IPdu triggering
                    string ptName = "PT_" + npName;
                    IIPduTriggering arIPduTriggering = arPhysicalChannel.CreateIPduTriggering(ptName, "", arNPdu);
                    if (arIPduTriggering != null)
                    {
                      // add it
                      linFrameTriggering.AddIPduTriggering(arIPduTriggering);

                      // create IPdus
                      createDcmIPdus(messageType, dbLinFrame, frSuffix, arNPdu, xtSystemManager, arSystemManager);

                      // create IPdu Triggerings
                      foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(messageType, dbLinFrame, frSuffix, xtSystemManager, arSystemManager))
                      {
                        // getDcmIPdus only looks up, so it must run after createDcmIPdus above.
                        // Each DCM IPdu gets its own triggering, "PT_" + its short name, which the
                        // port code rebuilds.
                        string ptPName = "PT_" + arDcmIPdu.ShortName;
                        IIPduTriggering arIPduPTrigg = arPhysicalChannel.CreateIPduTriggering(ptPName, "", arDcmIPdu);
                      } // foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(messageType, dbLinFrame, frSuffix, xtSystemManager, arSystemManager))
                    } // if (arIPduTriggering != null)
                  } // if (arPduToFrameMapping != null)
                } // if (arNPdu != null)
              } // if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmPhysRsp)
            } // if (linFrameTriggering != null)
          } // if (arFrame != null)
        } // if (isInstancePattern)
      } // foreach (ILINFrame lin in dbLinBus)

      /*************************
       * LIN Network Messages *
       *************************/
      foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)
      {
        // get kind of LIN frame
        MessageType messageType = getLinMessageType(dbLinFrame);

        // skip some message types
        if (messageType == MessageType.Sig 
            || messageType == MessageType.DcmPhysReq
            || messageType == MessageType.DcmPhysRsp
            || messageType == MessageType.Int
            || messageType == MessageType.Err) continue;

        // frame name
        string frName = getFrameName(dbLinFrame);

        /**********************
         * substitution frame *
         **********************/
        if (isInstancePattern)
        {
          // Second pass, for sporadic and event-triggered frames only. It must follow the first
          // pass because substituted frames are looked up by name, and missing ones are dropped
          // silently. In instance-pattern mode nothing is created here either; the lookup only
          // ends the iteration early.
          if (arSystemManager.GetSubstitutionFrame(frName, frSuffix) != null)
          {
            continue; // frame created
          } // if (arSystemManager.GetFrame(frName, frSuffix) != null)
        } // if (isInstancePattern)
        else
        {
          // create the signal substitution frame
          if (messageType == MessageType.SubstSpr)
          {
            // The cast relies on getLinMessageType returning SubstSpr only for ILINSporadicFrame.
            ILINSporadicFrame spr = (ILINSporadicFrame)dbLinFrame;

            // create substitution frame
            ISubstitutionFrame arSubstitutionFrame = arSystemManager.CreateSubstitutionFrame(PACKAGE_FRAME, frName, frSuffix, spr.Comment, getLength(spr), SubstitutionType.Sporadic);
            if (arSubstitutionFrame != null)
            {
              // create LIN frame triggering
              string ftName = "FT_" + frName;
              ILinFrameTriggering linFrameTriggering = arPhysicalChannel.CreateLinFrameTriggering(ftName, "", arSubstitutionFrame, getChecksumType(dbLinFrame), dbLinFrame.ID);
              if (linFrameTriggering != null)
              {
                // add substituted frames
                foreach (ILINUnconditionalFrame dbLinUFrame in spr.AssociatedFrames)
                {
                  // Associated frames that were not created in the first pass are left out of the
                  // substitution without a message.
                  IFrame arSubstitutedFrame = arSystemManager.GetFrame(getFrameName(dbLinUFrame), frSuffix);
                  if (arSubstitutedFrame != null)
                  {
                    // add substituted frame
                    arSubstitutionFrame.AddSubstitutedFrame(arSubstitutedFrame);

                    // update ISignalIPdus
                    foreach (IPduToFrameMapping arPduToFrameMapping in arSubstitutedFrame.PduToFrameMappings)
                    {
                      // Only signal IPdus mapped into a substituted frame are adjusted; other PDU
                      // kinds are left alone.
                      if (arPduToFrameMapping.Pdu == null
                          || arPduToFrameMapping.Pdu as ISignalIPdu == null) continue;

                      // Frames substituted by a sporadic frame lose their event-controlled
                      // repetitions in both transmission modes: repeats and repetition period
                      // become 0. Each such PDU needs a timing specification with both
                      // event-controlled timings present.
                      ISignalIPdu arSignalIPdu = (ISignalIPdu)arPduToFrameMapping.Pdu;

                      // update timings
                      arSignalIPdu.IPduTimingSpecification.EventControlledTiming.NumberOfRepeats = 0;
                      arSignalIPdu.IPduTimingSpecification.EventControlledTiming.RepetitionPeriod.Value = 0;

                      arSignalIPdu.IPduTimingSpecification.TxModeFalse.EventControlledTiming.NumberOfRepeats = 0;
                      arSignalIPdu.IPduTimingSpecification.TxModeFalse.EventControlledTiming.RepetitionPeriod.Value = 0;

                      // update signals
                      foreach (IISignalToIPduMapping iToPMap in arSignalIPdu.ISignalToIPduMappings)
                      {
                        IISignal arISignal = iToPMap.Signal;
                        if (arISignal == null) continue;

                        // Mappings of signal groups become Pending and all other signals
                        // TriggeredWithoutRepetition, so no signal in a sporadically sent PDU is
                        // repeated.
                        if (arISignal.SystemSignal as ISystemSignalGroup != null)
                        {
                          iToPMap.TransferProperty = TransferProperty.Pending;
                        } // if (arISignal.SystemSignal as ISystemSignalGroup != null)
                        else
                        {
                          iToPMap.TransferProperty = TransferProperty.TriggeredWithoutRepetition;
                        } // if (arISignal.SystemSignal as ISystemSignalGroup == null)
                      } // foreach (IISignalToIPduMapping iToPMap in arSignalIPdu.ISignalToIPduMappings)
                    } // foreach (IPduToFrameMapping arPduToFrameMapping in arSubstitutedFrame.PduToFrameMappings)
                  } // if (arFrame != null)
                } // foreach (ILINUnconditionalFrame dbLinUFrame in spr.AssociatedFrames)
              } // if (linFrameTriggering != null)
            } // if (arSignalFrame != null)
          } // if (messageType == MessageType.SubstSpr)
          // create the event trigged substitution frame
          else if (messageType == MessageType.SubstEvt)
          {
            // Event-triggered substitution frames only list their substituted frames. Unlike the
            // sporadic case, the PDU timings and transfer properties stay as they are.
            ILINEventTriggeredFrame evt = (ILINEventTriggeredFrame)dbLinFrame;

            // create substitution frame
            ISubstitutionFrame arSubstitutionFrame = arSystemManager.CreateSubstitutionFrame(PACKAGE_FRAME, frName, frSuffix, evt.Comment, getLength(evt), SubstitutionType.EventTriggered);
            if (arSubstitutionFrame != null)
            {
              // create LIN frame triggering
              string ftName = "FT_" + frName;
              ILinFrameTriggering linFrameTriggering = arPhysicalChannel.CreateLinFrameTriggering(ftName, "", arSubstitutionFrame, getChecksumType(dbLinFrame), dbLinFrame.ID);
              if (linFrameTriggering != null)
              {
                // add substituted frames
                foreach (ILINUnconditionalFrame dbLinUFrame in evt.AssociatedFrames)
                {
                  IFrame arSubstitutedFrame = arSystemManager.GetFrame(getFrameName(dbLinUFrame), frSuffix);
                  if (arSubstitutedFrame != null)
                  {
                    // add substituted frame
                    arSubstitutionFrame.AddSubstitutedFrame(arSubstitutedFrame);
                  } // if (arFrame != null)
                } // foreach (ILINUnconditionalFrame dbLinUFrame in evt.AssociatedFrames)
              } // if (linFrameTriggering != null)
            } // if (arSignalFrame != null)
          } // if (messageType == MessageType.SubstEvt)
        } // if (isInstancePattern)
      } // foreach (ILINFrame lin in dbLinBus)

      // compute routing signatures    
      computeRoutingSignatures(dbLinBus, arLinCluster, arSystemManager);

      /****************
       * LIN Channel *
       ****************/
      SortedDictionary<long, ILinSlave> allSlaves = new SortedDictionary<long, ILinSlave>(); 
      // Nodes are handled after all frames, substitution frames and computeRoutingSignatures, so
      // the frame triggerings they register at already exist. allSlaves maps configured NAD to
      // slave for the AssignNAD slots below.
      foreach (INode dbNode in dbLinBus.Nodes)
      {
        // ECU name
        string ecuName = getNodeName(dbNode, xtSystemManager);

        // try to get ECU instance pattern
        IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);
        // ECU instances are shared across clusters. Only a newly created one gets
        // ComProcessingPeriod 0.001; an existing one keeps its value.
        if (arEcuInstance == null)
        {
          // create ECU instance pattern
          arEcuInstance = arSystemManager.CreateEcuInstance(PACKAGE_ECU, ecuName, dbNode.Comment);
          if (arEcuInstance == null)
          {
            continue; // cannot create ECU instance
          } // if (arEcuInstance == null)
          arEcuInstance.ComProcessingPeriod = 0.001;
        } // if (arEcuInstance == null)
        else if (arEcuInstance.ShortName != ecuName)
        {
          // The lookup returned an ECU whose short name differs from the node name, and the
          // conversion continues treating both as one ECU.
          VConsole.WriteWarning("ECUs {0} and {1} are assumed to be the same", ecuName, arEcuInstance.ShortName);
        } // if (arEcuInstance.ShortName != ecuName)

        // register ECU
        arEcuInstance.RegisterEcu(arEcuInstance);
        // The ECU is registered at cluster and channel on every call, also in instance-pattern
        // mode.
        arLinCluster.RegisterEcu(arEcuInstance);
        arPhysicalChannel.RegisterEcu(arEcuInstance);

        // The master test comes first. A node that is neither master nor slave gets an ECU
        // instance and registrations, but no controller or connector.
        if (dbNode as ILINMasterNode != null)
        {
          /**************
            * Lin Master *
            **************/
          ILINMasterNode master = (ILINMasterNode)dbNode;

          // create LIN master
          string lmName = "CT_" + clName;
          // Time base and jitter are divided by 1000 before being stored, e.g. 10 becomes 0.01.
          ILinMaster arLinMaster = arEcuInstance.CreateLinMaster(lmName, "", master.Timebase / 1000.0, master.Jitter / 1000.0);
          if (arLinMaster != null)
          {
            // add communication connector
            string ccName = "CN_" + clName;
            ICommunicationConnector arCommunicationConnector = arEcuInstance.CreateCommunicationConnector(ccName, "", arPhysicalChannel, arLinMaster);
            if (arCommunicationConnector != null)
            {
              // register ECU at scheduled frame triggerings
              foreach (ILINScheduleTable dbSchedTable in dbLinBus.LINScheduleTables)
              {
                // The master is registered at every frame triggering referenced by any slot of any
                // schedule table. Slots without a frame, or whose frame has no triggering, are
                // skipped.
                for (long i = 0; i < (long)dbSchedTable.Slots.Count; i++)
                {
                  // get slot
                  ILINScheduleTableSlot dbSchedTableSlot = dbSchedTable.Slots[(uint)i];

                  // register ECU at frame triggering
                  if (dbSchedTableSlot.LINFrame != null)
                  {
                    string ftName = "FT_" + getFrameName(dbSchedTableSlot.LINFrame);
                    ILinFrameTriggering linFrameTriggering = arPhysicalChannel.GetLinFrameTriggering(ftName);
                    if (linFrameTriggering != null)
                    {
                      linFrameTriggering.RegisterEcu(arEcuInstance);
                    } // if (linFrameTriggering != null)
                  } // if (dbSchedTableSlot.LINFrame != null)
                } // foreach (ILINScheduleTableSlot dbSchedTableSlot in dbSchedTable.Slots)
              } // foreach (ILINScheduleTable dbSchedTable in dbLinBus.LINScheduleTables)
            } // if (arCommunicationConnector != null)
          } // if (arLinMaster != null)
        } // if (dbNode as ILINMasterNode != null)
        else if (dbNode as ILINSlaveNode != null)
        {
          /*************
            * Lin Slave *
            *************/
          ILINSlaveNode dbSlave = (ILINSlaveNode)dbNode;

          // create LIN slave
          string lsName = "CT_" + clName;
          // In instance-pattern mode an existing slave is kept and a missing one is not created.
          // The continue moves on to the next node.
          if (isInstancePattern)
          {
            if (arEcuInstance.GetLinSlave(lsName) != null)
            {
              continue; // LIN slave created
            } // if (arLinCluster.GetLinSlave(dbSlave.Name) != null)
          } // if (isInstancePattern)
          else
          {
            // The controller name "CT_" + cluster name is the same for master and slaves, so each
            // ECU has at most one per cluster. The schedule code finds slaves by this name.
            ILinSlave arLinSlave = arEcuInstance.CreateLinSlave(lsName, "", dbSlave.ConfiguredNAD, dbSlave.ProtocolVersion);
            if (arLinSlave != null)
            {
              // minimum checks
              if (dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN20 ||
                  dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN21 ||
                  dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN22)
              {
                // Only LIN 2.0, 2.1 and 2.2 buses fill allSlaves, and the first slave seen for a
                // configured NAD keeps the entry. LIN 2.0 AssignNAD slots resolve their slave from
                // this map by the new NAD.
                if (!allSlaves.ContainsKey(arLinSlave.ConfiguredNAD))
                {
                  allSlaves.Add(arLinSlave.ConfiguredNAD, arLinSlave);
                } // if (!allSlaves.ContainsKey(arLinSlave.ConfiguredNAD))
              } // if (dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN20 || ...

              // set basic attributes
              uint baseVal = 0;
              uint idVal = 0;
              uint funcVal = 0;
              // These values come back through ref parameters, and each one stays 0 unless the
              // call writes it.
              dbSlave.GetInitialNAD(ref baseVal);
              dbSlave.GetSupplierID(ref idVal);
              dbSlave.GetFunctionID(ref funcVal);
              arLinSlave.InitialNAD = (long)baseVal;
              arLinSlave.SupplierID = (long)idVal;
              arLinSlave.FunctionID = (long)funcVal;

              // set error response signal
              if (dbSlave.ResponseErrorSignal != null)
              {
                // get signal name
                string signalName = getSignalName(dbSlave.ResponseErrorSignal);

                // iterate over all tx message frames
                foreach (IFrameOrPDU dbFrameOrPDU in dbSlave.TxFrameOrPDUs)
                {
                  // LIN frames only
                  if (dbFrameOrPDU as ILINFrame == null) continue;
                  ILINFrame dbLINFrame = (ILINFrame)dbFrameOrPDU;
                  // Only signal frames sent by this slave are searched. A mapping matches when its
                  // short name equals the error response signal's name.
                  if (getLinMessageType(dbLINFrame) != MessageType.Sig) continue;

                  // can't be a substitution frame/pdu

                  // iterate over all mapped signals
                  ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu(getFrameName(dbLINFrame), frSuffix);
                  // The signal PDU is looked up with the cluster suffix, and a frame without one
                  // is skipped.
                  if (arSignalIPdu == null) continue;
                  foreach (IISignalToIPduMapping iToPMap in arSignalIPdu.ISignalToIPduMappings)
                  {
                    // check for signal name
                    if (iToPMap.ShortName != signalName) continue;

                    // signal found, check if error response signal already defined
                    if (arLinSlave.LinErrorResponse != null)
                    {
                      // The first matching mapping defines the error response. Further matches
                      // only warn and leave it unchanged.
                      VConsole.WriteWarning("LIN slave {0} already provides error response signal {1}.{2}", ecuName, arLinSlave.LinErrorResponse.FrameTriggering.Frame.ShortName, signalName);
                      VConsole.AppndWarning("Cannot provide {0}.{1} as error response signal", getFrameName(dbLINFrame), signalName);
                      continue;
                    } // if (arLinSlave.LinErrorResponse != null)

                    // get frame triggering
                    string ftName = "FT_" + getFrameName(dbLINFrame);
                    ILinFrameTriggering arTxTrigging =  arPhysicalChannel.GetLinFrameTriggering(ftName);
                    // The error response stores the frame triggering and the mapping's start
                    // position within that frame.
                    if (arTxTrigging != null)
                    {
                      // define error response signal
                      arLinSlave.CreateLinErrorResponse(arTxTrigging, iToPMap.StartPosition);
                    } // if (arTxTrigging != null)
                  } // foreach (IISignalToIPduMapping iToPMap in arSignalIPdu.ISignalToIPduMappings)
                } // foreach (IFrameOrPDU dbFrameOrPDU in dbSlave.TxFrameOrPDUs)
              } // if (dbSlave.ResponseErrorSignal != null)

              // add communication connector
              string ccName = "CN_" + clName;
              ICommunicationConnector arCommunicationConnector = arEcuInstance.CreateCommunicationConnector(ccName, "", arPhysicalChannel, arLinSlave);
              if (arCommunicationConnector != null)
              {
                // The connector's TP address is the slave's configured NAD. CreateLinTpChannels
                // names the slave's TP node from it, e.g. NAD 5 gives "TN_0x0005".
                arCommunicationConnector.TpAddress = (long)dbSlave.ConfiguredNAD;
              } // if (arCommunicationConnector != null)
            } // if (arLinSlave != null)
          } // if (isInstancePattern)
        } // if (dbNode as ILINSlaveNode != null)
      } // foreach (INode dbNode in dbLinBus.Nodes)

      // schedule table
      foreach (ILINScheduleTable dbLinSchedTable in dbLinBus.LINScheduleTables)
      {
        // schedule table name
        string scName = getScheduleTableName(dbLinSchedTable);

        // get schedule
        if (isInstancePattern)
        {
          // Schedule tables are created only on the first call for a cluster. Later calls skip
          // existing tables and create none.
          if (arLinCluster.GetLinScheduleTable(scName) != null)
          {
            continue; // LIN schedule table created
          } // if (arLinCluster.GetLinScheduleTable(scName) != null)
        } // if (isInstancePattern)
        else
        {
          // does not exist, create schedule
          ILinScheduleTable arLinSchedTable = arLinCluster.CreateLinScheduleTable(scName, "", 255, RunMode.RunContinuous);

          // insert schedule table entries
          if (arLinSchedTable != null)
          {
            // Slot index i becomes each entry's position in the table, and every slot delay is
            // divided by 1000, e.g. 20 becomes 0.02. A slot whose frame or triggering is missing
            // is skipped but still uses up its index.
            for (long i = 0; i < (long)dbLinSchedTable.Slots.Count; i++)
            {
              // get slot
              ILINScheduleTableSlot dbSchedTableSlot = dbLinSchedTable.Slots[(uint)i];
              // Slots are dispatched by their concrete interface, and a slot type not listed below
              // is ignored.
              if (dbSchedTableSlot as IUnconditionalFrameSlot != null)
              {
                // unconditional frame slot
                IUnconditionalFrameSlot dbUnconditionalFrameSlot = (IUnconditionalFrameSlot)dbSchedTableSlot;
                if (dbUnconditionalFrameSlot.LINUnconditionalFrame != null)
                {
                  // create relatively scheduled timing
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbUnconditionalFrameSlot.LINUnconditionalFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    arLinFrameTriggering.CreateRelativelyScheduledTiming(dbUnconditionalFrameSlot.SlotDelay / 1000.0, i, arLinSchedTable);
                  } // if (arLinFrameTriggering != null)
                } // if (dbUnconditionalFrameSlot.LINUnconditionalFrame != null)
              } // if (dbSchedTableSlot as IUnconditionalFrameSlot != null)
              else if (dbSchedTableSlot as IDiagnosticFrameSlot != null)
              {
                // diagnostic frame slot
                IDiagnosticFrameSlot dbDiagnosticFrameSlot = (IDiagnosticFrameSlot)dbSchedTableSlot;
                if (dbDiagnosticFrameSlot.DiagnosticFrame != null)
                {
                  // create relatively scheduled timing
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbDiagnosticFrameSlot.DiagnosticFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    arLinFrameTriggering.CreateRelativelyScheduledTiming(dbDiagnosticFrameSlot.SlotDelay / 1000.0, i, arLinSchedTable);
                  } // if (arLinFrameTriggering != null)
                } // if (dbDiagnosticFrameSlot.DiagnosticFrame != null)
              } // if (dbSchedTableSlot as IDiagnosticFrameSlot != null)
              else if (dbSchedTableSlot as IAssignFrameIdSlot != null)
              {
                // diagnostic frame ID assignment frame slot
                IAssignFrameIdSlot dbAssignFrameIdSlot = (IAssignFrameIdSlot)dbSchedTableSlot;
                if (dbAssignFrameIdSlot.LINFrame != null &&
                     dbAssignFrameIdSlot.FrameToAssign != null)
                {
                  // create id assignment frame triggering
                  ILinFrameTriggering arLinFrameTriggeringID = getLinFrameTriggering(dbAssignFrameIdSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggeringID != null)
                  {
                    // create message frame triggering
                    ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbAssignFrameIdSlot.FrameToAssign, arPhysicalChannel);
                    if (arLinFrameTriggering != null)
                    {
                      // try to gather node specific information
                      ILinSlave arLinSlave = null;
                      if (dbAssignFrameIdSlot.LINSlaveNode != null)
                      {
                        // try to get ECU instance pattern
                        IEcuInstance arSlaveEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, getNodeName(dbAssignFrameIdSlot.LINSlaveNode, xtSystemManager));
                        // A continue inside these slot handlers skips only the current slot, not
                        // the rest of the table.
                        if (arSlaveEcuInstance == null)
                        {
                          continue; // cannot create LIN slave ECU
                        } // if (arSlaveEcuInstance == null)

                        // retrieve pattern
                        string lsName = "CT_" + clName;
                        arLinSlave = arSlaveEcuInstance.GetLinSlave(lsName);
                        if (arLinSlave == null)
                        {
                          continue; // LIN slave not found
                        } // if (arLinSlave == null)

                        // find corresponding LIN frame instance
                        long? messageID = getMessageID(dbAssignFrameIdSlot.LINSlaveNode, dbAssignFrameIdSlot.FrameToAssign);
                        SlaveData slaveData;
                        // Slave data on the assigned frame's triggering is keyed by the slave's
                        // configured NAD. The first slot for a NAD fills it, and later slots for
                        // the same NAD leave it unchanged. MessageID stays null when the slave
                        // lists no configurable frame for that frame.
                        if (!arLinFrameTriggering.SlaveData.TryGetValue(arLinSlave.ConfiguredNAD, out slaveData))
                        {
                          slaveData = new SlaveData();
                          slaveData.InitialNAD = arLinSlave.InitialNAD;
                          slaveData.SupplierID = arLinSlave.SupplierID;
                          slaveData.FunctionID = arLinSlave.FunctionID;
                          slaveData.MessageID = messageID;
                          arLinFrameTriggering.SlaveData.Add(arLinSlave.ConfiguredNAD, slaveData);
                        } // if (!arLinFrameTriggering.SlaveData.TryGetValue(arLinSlave.ConfiguredNAD, out slaveData))
                      } // if (dbAssignFrameIdSlot.LINSlaveNode != null)

                      // create relatively scheduled timing
                      arLinFrameTriggeringID.CreateAssignFrameIdTiming(dbAssignFrameIdSlot.SlotDelay / 1000.0, i, arLinSchedTable, arLinSlave, arLinFrameTriggering);
                    } // if (arLinFrameTriggering != null)
                  } // if (arLinFrameTriggeringID != null)
                } // if (dbAssignFrameIdSlot.LINFrame != null && ...
              } // if (dbSchedTableSlot as IAssignFrameIdSlot != null)
              else if (dbSchedTableSlot as IUnassignFrameIdSlot != null)
              {
                // diagnostic frame ID unassignment frame slot
                IUnassignFrameIdSlot dbUnassignFrameIdSlot = (IUnassignFrameIdSlot)dbSchedTableSlot;
                if (dbUnassignFrameIdSlot.LINFrame != null &&
                     dbUnassignFrameIdSlot.FrameToUnassign != null)
                {
                  // create id assignment frame triggering
                  ILinFrameTriggering arLinFrameTriggeringUI = getLinFrameTriggering(dbUnassignFrameIdSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggeringUI != null)
                  {
                    // create message frame triggering
                    ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbUnassignFrameIdSlot.FrameToUnassign, arPhysicalChannel);
                    if (arLinFrameTriggering != null)
                    {
                      // try to gather node specific information
                      ILinSlave arLinSlave = null;
                      if (dbUnassignFrameIdSlot.LINSlaveNode != null)
                      {
                        // try to get ECU instance pattern
                        IEcuInstance arSlaveEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, getNodeName(dbUnassignFrameIdSlot.LINSlaveNode, xtSystemManager));
                        if (arSlaveEcuInstance == null)
                        {
                          continue; // cannot create LIN slave ECU
                        } // if (arSlaveEcuInstance == null)

                        // get LIN slave
                        string lsName = "CT_" + clName;
                        arLinSlave = arSlaveEcuInstance.GetLinSlave(lsName);
                        if (arLinSlave == null)
                        {
                          continue; // LIN slave not found
                        } // if (arLinSlave == null)

                        // find corresponding LIN frame instance
                        long? messageID = getMessageID(dbUnassignFrameIdSlot.LINSlaveNode, dbUnassignFrameIdSlot.FrameToUnassign);
                        SlaveData slaveData;
                        // Keyed as for AssignFrameId: the first slot per configured NAD fills the
                        // slave data, and later ones leave it unchanged.
                        if (!arLinFrameTriggering.SlaveData.TryGetValue(arLinSlave.ConfiguredNAD, out slaveData))
                        {
                          slaveData = new SlaveData();
                          slaveData.InitialNAD = arLinSlave.InitialNAD;
                          slaveData.SupplierID = arLinSlave.SupplierID;
                          slaveData.FunctionID = arLinSlave.FunctionID;
                          slaveData.MessageID = messageID;
                          arLinFrameTriggering.SlaveData.Add(arLinSlave.ConfiguredNAD, slaveData);
                        } // if (!arLinFrameTriggering.SlaveData.TryGetValue(arLinSlave.ConfiguredNAD, out slaveData))
                      } // if (dbUnassignFrameIdSlot.LINSlaveNode != null)

                      // create relatively scheduled timing
                      arLinFrameTriggeringUI.CreateUnassignFrameIdTiming(dbUnassignFrameIdSlot.SlotDelay / 1000.0, i, arLinSchedTable, arLinSlave, arLinFrameTriggering);
                    } // if (arLinFrameTriggering != null)
                  } // if (arLinFrameTriggeringUI != null)
                } // if (dbUnassignFrameIdSlot.LINFrame != null && ...
              } // if (dbSchedTableSlot as IUnassignFrameIdSlot != null)
              else if (dbSchedTableSlot as IAssignNADSlot != null)
              {
                // diagnostic frame NAD assignment frame slot
                IAssignNADSlot dbAssignNADSlot = (IAssignNADSlot)dbSchedTableSlot;
                if (dbAssignNADSlot.LINFrame != null)
                {
                  // create assign NAD frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbAssignNADSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // calculate values
                    byte[] databytes = dbAssignNADSlot.GetDataBytes();
                    // The slot must supply at least eight data bytes. The initial NAD is byte 0
                    // and the new NAD is byte 7. Supplier and function IDs are low byte first,
                    // e.g. byte 3 = 0x34 and byte 4 = 0x12 give supplier ID 0x1234.
                    uint initialNAD = (uint)(databytes[0]);
                    uint newNAD = (uint)(databytes[7]);
                    uint supplierID = (uint)(256 * databytes[4] + databytes[3]);
                    uint functionID = (uint)(256 * databytes[6] + databytes[5]);

                    // check if slave exists
                    SlaveData slaveData;
                    // Here the slave data is keyed by the new NAD, not the configured NAD. A
                    // second AssignNAD slot for the same new NAD keeps the first values and only
                    // warns about each field that differs.
                    if (!arLinFrameTriggering.SlaveData.TryGetValue(newNAD, out slaveData))
                    {
                      slaveData = new SlaveData();
                      slaveData.InitialNAD = (long)initialNAD;
                      slaveData.SupplierID = (long)supplierID;
                      slaveData.FunctionID = (long)functionID;
                      arLinFrameTriggering.SlaveData.Add(newNAD, slaveData);
                    } // if (!arLinFrameTriggering.SlaveData.TryGetValue(arLinSlave.ConfiguredNAD, out slaveData))
                    else
                    {
                      // check InitialNAD
                      if (slaveData.InitialNAD != null &&
                          slaveData.InitialNAD != (long)initialNAD)
                      {
                        VConsole.WriteWarning("LDF frame {0} has two AssignNAD slots for new NAD 0x{1:X2} with different initial NADs 0x{2:X2} and 0x{3:X2}",
                                              getFrameName(dbAssignNADSlot.LINFrame), (long)newNAD, slaveData.InitialNAD.Value, (long)initialNAD);
                      } // if (slaveData.InitialNAD != null && ...

                      // check SupplierID
                      if (slaveData.SupplierID != null &&
                          slaveData.SupplierID != (long)supplierID)
                      {
                        VConsole.WriteWarning("LDF frame {0} has two AssignNAD slots for new NAD 0x{1:X2} with different supplier IDs 0x{2:X4} and 0x{3:X4}",
                                              getFrameName(dbAssignNADSlot.LINFrame), (long)newNAD, slaveData.SupplierID.Value, (long)supplierID);
                      } // if (slaveData.SupplierID != null && ...

                      // check FunctionID
                      if (slaveData.FunctionID != null &&
                          slaveData.FunctionID != (long)functionID)
                      {
                        VConsole.WriteWarning("LDF frame {0} has two AssignNAD slots for new NAD 0x{1:X2} with different function IDs 0x{2:X4} and 0x{3:X4}",
                                              getFrameName(dbAssignNADSlot.LINFrame), (long)newNAD, slaveData.FunctionID.Value, (long)functionID);
                      } // if (slaveData.FunctionID != null && ...
                    } // if (arLinSlave != null)

                    // update slave
                    ILinSlave arLinSlave = null;
                    // The slave is resolved by protocol version: LIN 2.0 through allSlaves by the
                    // new NAD, LIN 2.1 and 2.2 through the slot's node. It may stay null, e.g. for
                    // an unknown NAD or a slot without a node, and the timing is then created with
                    // a null slave.
                    if (dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN20)
                    {
                      // find slave
                      allSlaves.TryGetValue(newNAD, out arLinSlave);
                    }
                    else if (dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN21 ||
                             dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN22)
                    {
                      // try to gather node specific information
                      if (dbAssignNADSlot.LINSlaveNode != null)
                      {
                        // try to get ECU instance pattern
                        IEcuInstance arSlaveEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, getNodeName(dbAssignNADSlot.LINSlaveNode, xtSystemManager));
                        if (arSlaveEcuInstance == null)
                        {
                          continue; // cannot create LIN slave ECU
                        } // if (arSlaveEcuInstance == null)

                        // get LIN slave
                        string lsName = "CT_" + clName;
                        arLinSlave = arSlaveEcuInstance.GetLinSlave(lsName);
                        if (arLinSlave == null)
                        {
                          continue; // LIN slave not found
                        } // if (arLinSlave == null)
                      } // if (dbAssignNADSlot.LINSlaveNode != null)
                    } // if (dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN21 ...
                    else
                    {
                      // Other protocol versions get no AssignNAD timing, although the slave data
                      // above has already been recorded.
                      continue; // unsupported protocol version
                    } // if (dbLinBus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN20)

                    // create relatively scheduled timing
                    arLinFrameTriggering.CreateAssignNadTiming(dbAssignNADSlot.SlotDelay / 1000.0, i, arLinSchedTable, arLinSlave, (long)newNAD);
                  } // if (arLinFrameTriggering != null)
                } // if (dbAssignNADSlot.LINFrame != null)
              } // if (dbSchedTableSlot as IAssignNADSlot != null)
              else if (dbSchedTableSlot as IConditionalChangeNADSlot != null)
              {
                // conditional change NAD frame slot
                IConditionalChangeNADSlot dbConditionalChangeNADSlot = (IConditionalChangeNADSlot)dbSchedTableSlot;
                if (dbConditionalChangeNADSlot.LINFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbConditionalChangeNADSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create data timing
                    byte[] databytes = dbConditionalChangeNADSlot.GetDataBytes();
                    // Data timings copy bytes 0 to 7 of the slot data, so GetDataBytes must return
                    // at least eight bytes.
                    arLinFrameTriggering.CreateDataTiming(dbConditionalChangeNADSlot.SlotDelay / 1000.0, i, arLinSchedTable, new long[] {
                                                          (long)databytes[0], (long)databytes[1], (long)databytes[2], (long)databytes[3],
                                                          (long)databytes[4], (long)databytes[5], (long)databytes[6], (long)databytes[7]});
                  } // if (arLinFrameTriggering != null)
                } // if (dbConditionalChangeNADSlot.LINFrame != null)
              } // if (dbSchedTableSlot as IConditionalChangeNADSlot != null)
              else if (dbSchedTableSlot as IFreeFormatSlot != null)
              {
                // free format frame slot
                IFreeFormatSlot dbFreeFormatSlot = (IFreeFormatSlot)dbSchedTableSlot;
                if (dbFreeFormatSlot.LINFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbFreeFormatSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create data timming
                    arLinFrameTriggering.CreateDataTiming(dbFreeFormatSlot.SlotDelay / 1000.0, i, arLinSchedTable, new long[] {
                                                          (long)(dbFreeFormatSlot.Data0), (long)(dbFreeFormatSlot.Data1), (long)(dbFreeFormatSlot.Data2), (long)(dbFreeFormatSlot.Data3),
                                                          (long)(dbFreeFormatSlot.Data4), (long)(dbFreeFormatSlot.Data5), (long)(dbFreeFormatSlot.Data6), (long)(dbFreeFormatSlot.Data7)});
                  } // if (arLinFrameTriggering != null)
                } // if (dbFreeFormatSlot.LINFrame != null)
              } // if (dbSchedTableSlot as IFreeFormatSlot != null)
              else if (dbSchedTableSlot as IEventTriggeredFrameSlot != null)
              {
                // event triggered frame slot
                IEventTriggeredFrameSlot dbEventTriggeredFrameSlot = (IEventTriggeredFrameSlot)dbSchedTableSlot;
                if (dbEventTriggeredFrameSlot.LINEventTriggeredFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbEventTriggeredFrameSlot.LINEventTriggeredFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create relatively scheduled timing
                    arLinFrameTriggering.CreateRelativelyScheduledTiming(dbEventTriggeredFrameSlot.SlotDelay / 1000.0, i, arLinSchedTable);
                  } // if (arLinFrameTriggering != null)
                } // if (dbEventTriggeredFrameSlot.LINEventTriggeredFrame != null)
              } // if (dbSchedTableSlot as IEventTriggeredFrameSlot != null)
              else if (dbSchedTableSlot as ISporadicFrameSlot != null)
              {
                // sporadic frame slot
                ISporadicFrameSlot dbSporadicFrameSlot = (ISporadicFrameSlot)dbSchedTableSlot;
                if (dbSporadicFrameSlot.LINSporadicFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbSporadicFrameSlot.LINSporadicFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create relatively scheduled timing
                    arLinFrameTriggering.CreateRelativelyScheduledTiming(dbSporadicFrameSlot.SlotDelay / 1000.0, i, arLinSchedTable);
                  } // if (arLinFrameTriggering != null)
                } // if (dbSporadicFrameSlot.LINSporadicFrame != null)
              } // if (dbSchedTableSlot as ISporadicFrameSlot != null)
              else if (dbSchedTableSlot as IDataDumpSlot != null)
              {
                // data dump frame slot
                IDataDumpSlot dbDataDumpSlot = (IDataDumpSlot)dbSchedTableSlot;
                if (dbDataDumpSlot.LINFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbDataDumpSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create data timing
                    byte[] databytes = dbDataDumpSlot.GetDataBytes();
                    arLinFrameTriggering.CreateDataTiming(dbDataDumpSlot.SlotDelay / 1000.0, i, arLinSchedTable, new long[] {
                                                          (long)databytes[0], (long)databytes[1], (long)databytes[2], (long)databytes[3],
                                                          (long)databytes[4], (long)databytes[5], (long)databytes[6], (long)databytes[7]});
                  } // if (arLinFrameTriggering != null)
                } // if (dbDataDumpSlot.LINFrame != null)
              } // if (dbSchedTableSlot as IDataDumpSlot != null)
              else if (dbSchedTableSlot as IAssignFrameIdRangeSlot != null)
              {
                // frame ID range assignment frame slot
                IAssignFrameIdRangeSlot dbAssignFrameIdRangeSlot = (IAssignFrameIdRangeSlot)dbSchedTableSlot;
                if (dbAssignFrameIdRangeSlot.LINFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbAssignFrameIdRangeSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create data timing
                    byte[] databytes = dbAssignFrameIdRangeSlot.GetDataBytes();
                    arLinFrameTriggering.CreateDataTiming(dbAssignFrameIdRangeSlot.SlotDelay / 1000.0, i, arLinSchedTable, new long[] {
                                                          (long)databytes[0], (long)databytes[1], (long)databytes[2], (long)databytes[3],
                                                          (long)databytes[4], (long)databytes[5], (long)databytes[6], (long)databytes[7]});
                  } // if (arLinFrameTriggering != null)
                } // if (dbAssignFrameIdRangeSlot.LINFrame != null)
              } // if (dbSchedTableSlot as IAssignFrameIdRangeSlot != null)
              else if (dbSchedTableSlot as ISaveConfigurationSlot != null)
              {
                // save configuration frame slot
                ISaveConfigurationSlot dbSaveConfigurationSlot = (ISaveConfigurationSlot)dbSchedTableSlot;
                if (dbSaveConfigurationSlot.LINFrame != null)
                {
                  // get frame triggering
                  ILinFrameTriggering arLinFrameTriggering = getLinFrameTriggering(dbSaveConfigurationSlot.LINFrame, arPhysicalChannel);
                  if (arLinFrameTriggering != null)
                  {
                    // create data timing
                    byte[] databytes = dbSaveConfigurationSlot.GetDataBytes();
                    arLinFrameTriggering.CreateDataTiming(dbSaveConfigurationSlot.SlotDelay / 1000.0, i, arLinSchedTable, new long[] {
                                                          (long)databytes[0], (long)databytes[1], (long)databytes[2], (long)databytes[3],
                                                          (long)databytes[4], (long)databytes[5], (long)databytes[6], (long)databytes[7]});
                  } // if (arLinFrameTriggering != null)
                } // if (dbSaveConfigurationSlot.LINFrame != null)
              } // if (dbSchedTableSlot as ISaveConfigurationSlot != null)
            } // for (long i = 0; i < (long)dbLinSchedTable.Slots.Count; i++)
          } // if (arLinSchedTable != null)
        } // if (isInstancePattern)
      } // foreach (ILINScheduleTable dbSchedTable in dbLinBus.LINScheduleTables)

      // connect communication connectors
      foreach (INode dbNode in dbLinBus.Nodes)
      {
        // ECU name
        string ecuName = getNodeName(dbNode, xtSystemManager);

        // try to get ECU instance pattern
        IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);
        // ECUs are looked up again because creation above may have failed. Nodes without an ECU
        // instance get no ports.
        if (arEcuInstance != null)
        {
          // get communication connector
          string ccName = "CN_" + clName;
          // In instance-pattern mode only the master's connector receives ports. For any other
          // node nothing is done, whether or not its connector exists.
          if (isInstancePattern && !(dbNode as ILINMasterNode != null))
          {
            if (arEcuInstance.GetCommunicationConnector(ccName) != null)
            {
              continue; // communication channel created
            } // if (arEcuInstance.GetCommunicationConnector(ccName) != null)
          } // if (isInstancePattern && !(dbNode as ILINMasterNode != null))
          else
          {
            // get communication connector
            ICommunicationConnector arCommunicationConnector = arEcuInstance.GetCommunicationConnector(ccName);
            // Ports are created in four steps: Rx sporadic frames, Rx frames, Tx sporadic frames,
            // then Tx frames.
            if (arCommunicationConnector != null)
            {
              /****************************
                * Rx substitution frames *
                ****************************/
              foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)
              {
                // get kind of LIN frame
                MessageType messageType = getLinMessageType(dbLinFrame);

                // create the signal substitution frame
                if (messageType == MessageType.SubstSpr)
                {
                  // check if Rx frame
                  bool isRx = false;
                  ILINSporadicFrame spr = (ILINSporadicFrame)dbLinFrame;
                  foreach (ILINUnconditionalFrame dbLinUFrame in spr.AssociatedFrames)
                  {
                    // A sporadic frame counts as received when the node receives at least one of
                    // its associated frames without also sending it.
                    if (dbNode.RxFrameOrPDUs.GetFrameOrPDUByID(dbLinUFrame.ID) != null &&
                        dbNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbLinUFrame.ID) == null)
                    {
                      isRx = true;
                      break;
                    } // if (dbNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbLinUFrame.ID) == null)
                  } // foreach (ILINUnconditionalFrame dbLinUFrame in spr.AssociatedFrames)

                  // create substitution frame port
                  if (isRx == true)
                  {
                    // frame
                    string frName = getFrameName(dbLinFrame);

                    // create frame port
                    string fpName = "FP_" + frName + "_Rx";
                    // The Rx frame port is named "FP_" + frame name + "_Rx"; the Tx side uses
                    // "_Tx".
                    IFramePort arFramePort = arCommunicationConnector.CreateFramePort(fpName, "", CommunicationDirection.In);
                    if (arFramePort != null)
                    {
                      arFramePort.RegisterEcu(arEcuInstance);

                      // add port to frame triggering
                      string ftName = "FT_" + frName;
                      ILinFrameTriggering linFrameTriggering = arPhysicalChannel.GetLinFrameTriggering(ftName);
                      if (linFrameTriggering != null)
                      {
                        linFrameTriggering.AddFramePort(arFramePort);
                        linFrameTriggering.RegisterEcu(arEcuInstance);
                      } // if (linFrameTriggering != null)
                    } // if (arFramePort != null)
                  } // if (isRx == true)
                } // if (messageType == MessageType.SubstSpr)
              } // foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)

              // Rx frames
              foreach (IFrameOrPDU dbFrameOrPDU in dbNode.RxFrameOrPDUs)
              {
                // frame name
                string frName = getFrameName(dbFrameOrPDU);

                // skip frames sent by the same node
                if (dbNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbFrameOrPDU.ID) != null)
                {
                  // A frame the node both sends and receives gets only Tx ports, created in the Tx
                  // loop below.
                  VConsole.WriteWarning("ECU {0} is both sending and receiving LDF frame {1}", ecuName, frName);
                  continue;
                } // if (dbNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbFrameOrPDU.ID) == null)

                if (dbFrameOrPDU as ILINFrame == null) continue;
                ILINFrame dbLinFrame = (ILINFrame)dbFrameOrPDU;

                // only signal messages relevant here
                MessageType messageType = getLinMessageType(dbLinFrame);
                // Event-triggered and diagnostic frames pass this filter. Sporadic frames already
                // got their ports in the loop above.
                if (messageType == MessageType.SubstSpr ||
                    messageType == MessageType.Int ||
                    messageType == MessageType.Err)
                {
                  continue;
                } // if (messageType == MessageType.Part)

                // message name
                string msgName = "__" + frName + frSuffix;

                // create frame port
                string fpName = "FP_" + frName + "_Rx";
                // msgName, e.g. "__Frm1__LIN1", has the same form as the suffix given to this
                // frame's ISignals and group ISignals at creation. That is what lets
                // registerSignalGroupISignalsRxEcu find them with GetISignal.
                IFramePort arFramePort = arCommunicationConnector.CreateFramePort(fpName, "", CommunicationDirection.In);
                if (arFramePort != null)
                {
                  arFramePort.RegisterEcu(arEcuInstance);

                  // add port to frame triggering
                  string ftName = "FT_" + frName;
                  ILinFrameTriggering linFrameTriggering = arPhysicalChannel.GetLinFrameTriggering(ftName);
                  if (linFrameTriggering != null)
                  {
                    linFrameTriggering.AddFramePort(arFramePort);
                    linFrameTriggering.RegisterEcu(arEcuInstance);

                    // update rx/tx
                    if (messageType == MessageType.SubstEvt)
                    {
                      // nothing
                    } // if (messageType == MessageType.SubstEvt)
                    else if (messageType == MessageType.Sig)
                    {
                      // create IPdu port
                      string pPortName = "PP_" + frName + "_Rx";
                      IIPduPort arIPduPort = arCommunicationConnector.CreateIPduPort(pPortName, "", CommunicationDirection.In);
                      if (arIPduPort != null)
                      {
                        arIPduPort.RegisterEcu(arEcuInstance);

                        // add port to IPdu triggering
                        string ptName = "PT_" + frName;
                        IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(ptName);
                        if (arIPduTriggering != null)
                        {
                          arIPduTriggering.AddIPduPort(arIPduPort);
                          arIPduTriggering.RegisterEcu(arEcuInstance);

                          // check for gateway routing
                          if (xtSystemManager.IsGatewayRoutingLinRxApplPdu(ecuName, clName, frName))
                          {
                            // When the gateway routes the whole received PDU, only proxy signal
                            // ports are created, with no signal ports and no PDU group membership.
                            registerProxySignalISignalsRxEcu(dbLinFrame, arCommunicationConnector);
                          } // if (xtSystemManager.IsGatewayRoutingLinRxApplPdu(ecuName, clName, frName))
                          else
                          {
                            // create signal port
                            ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu(frName, frSuffix);
                            // PDU groups follow the schedule tables that schedule this frame, or
                            // those of its substitution frame when one exists.
                            if (arSignalIPdu != null)
                            {
                              // add pdu to pdu groups
                              addIPduToIPduGroup(arEcuInstance, clName, getScheduleTables(linFrameTriggering, arPhysicalChannel), CommunicationDirection.In, arSignalIPdu, xtSystemManager, arSystemManager);

                              // port properties
                              foreach (IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)
                              {
                                // do we receive this signal?
                                if (receivedByNode(dbMappedSignal, dbNode))  
                                {
                                  // get signal name
                                  ISignal dbSignal = dbMappedSignal.Signal;
                                  if (dbSignal == null) continue;

                                  // skip update signal
                                  if (isUpdateSignal(dbSignal)) continue;

                                  // get signal name
                                  string signalName = getSignalName(dbLinFrame, dbSignal);

                                  // gateway routing
                                  if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, signalName)) continue;

                                  // create signal port
                                  string spName = "SP_" + signalName + "__" + frName + "_Rx";
                                  // Update signals and signals skipped for gateway routing get no
                                  // port. Other signals get one only when this node is listed as a
                                  // receiver.
                                  ISignalPort arSignalPort = arCommunicationConnector.CreateSignalPort(spName, "", CommunicationDirection.In);
                                  if (arSignalPort != null)
                                  {
                                    arSignalPort.RegisterEcu(arEcuInstance);

                                    // add port to signal triggering
                                    string stName = "ST_" + signalName + "__" + frName;
                                    IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(stName);
                                    if (arSignalTriggering != null)
                                    {
                                      arSignalTriggering.AddSignalPort(arSignalPort);
                                      arSignalTriggering.RegisterEcu(arEcuInstance);
                                    } // if (arSignalTriggering != null)
                                  } // if (arSignalPort != null)
                                } // if (receivedByNode(dbMappedSignal, dbNode))
                              } // foreach (IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)

                              // create signal group ports
                              registerSignalGroupISignalsRxEcu(clName, dbLinFrame, dbNode, arCommunicationConnector, msgName, xtSystemManager, arSystemManager);

                              // create proxy signal ports
                              registerProxySignalISignalsRxEcu(dbLinFrame, arCommunicationConnector);
                            } // if (arSignalIPdu != null)
                          } // if (xtSystemManager.IsGatewayRoutingLinRxApplPdu(ecuName, clName, frName))
                        } // if (arSignalTriggering != null)
                      } // if (arSignalPort != null)
                    } // if (messageType == MessageType.Sig)
                    else if ((messageType == MessageType.DcmPhysReq) || // Attention: only support for physical request
                             (messageType == MessageType.DcmPhysRsp))
                    {
                      // create port
                      string dcmIPduName = frName + "_Tp";
                      // A diagnostic frame gets a port on the NPdu triggering "PT_" + frame +
                      // "_Tp", plus one port per DCM IPdu this node uses.
                      string pPortName = "PP_" + dcmIPduName + "_Rx";
                      IIPduPort arIPduPort = arCommunicationConnector.CreateIPduPort(pPortName, "", CommunicationDirection.In);
                      if (arIPduPort != null)
                      {
                        arIPduPort.RegisterEcu(arEcuInstance);

                        // add port to IPdu triggering
                        string ptPName = "PT_" + dcmIPduName;
                        IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(ptPName);
                        if (arIPduTriggering != null)
                        {
                          arIPduTriggering.AddIPduPort(arIPduPort);
                          arIPduTriggering.RegisterEcu(arEcuInstance);

                          // add port to IPdu triggerings
                          foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(messageType, dbNode, dbLinFrame, frSuffix, xtSystemManager, arSystemManager))
                          {
                            string ptPPName = "PP_" + arDcmIPdu.ShortName + "_Rx";
                            IIPduPort arIPduPPort = arCommunicationConnector.CreateIPduPort(ptPPName, "", CommunicationDirection.In);
                            if (arIPduPPort != null)
                            {
                              arIPduPPort.RegisterEcu(arEcuInstance);

                              // add port to IPdu triggering
                              string ptPPName2 = "PT_" + arDcmIPdu.ShortName;
                              IIPduTriggering arIPduPTrigg = arPhysicalChannel.GetIPduTriggering(ptPPName2);
                              if (arIPduPTrigg != null)
                              {
                                arIPduPTrigg.AddIPduPort(arIPduPPort);
                                arIPduPTrigg.RegisterEcu(arEcuInstance);
                              } // if (arIPduPTrigg != null)
                            } // if (arIPduPPort != null)
                          } // foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(messageType, frName, frSuffix, arSystemManager))
                        } // if (arIPduTriggering != null)
                      } // if (arIPduPort != null)
                    } // if (messageType == MessageType.DcmPhysReq ||...
                  } // if (linFrameTriggering != null)
                } // if (arFramePort != null)
              } // foreach (IFrameOrPDU dbFrameOrPDU in dbNode.RxFrameOrPDUs)

              // create substitution frame port
              foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)
              {
                // get kind of LIN frame
                MessageType messageType = getLinMessageType(dbLinFrame);

                // create the signal substitution frame
                if (messageType == MessageType.SubstSpr)
                {
                  // check if Tx frame
                  bool isTx = false;
                  ILINSporadicFrame spr = (ILINSporadicFrame)dbLinFrame;
                  foreach (ILINUnconditionalFrame dbLinUFrame in spr.AssociatedFrames)
                  {
                    // Sending any associated frame makes the sporadic frame Tx for this node, even
                    // if the node also receives it.
                    if (dbNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbLinUFrame.ID) != null)
                    {
                      isTx = true;
                      break;
                    } // if (dbNode.TxFrameOrPDUs.GetFrameOrPDUByID(dbLinUFrame.ID) != null)
                  } // foreach (ILINUnconditionalFrame dbLinUFrame in spr.AssociatedFrames)

                  // create substitution frame port
                  if (isTx == true)
                  {
                    // frame
                    string frName = getFrameName(dbLinFrame);

                    // create frame port
                    string fpName = "FP_" + frName + "_Tx";
                    IFramePort arFramePort = arCommunicationConnector.CreateFramePort(fpName, "", CommunicationDirection.Out);
                    if (arFramePort != null)
                    {
                      arFramePort.RegisterEcu(arEcuInstance);

                      // add port to frame triggering
                      string ftName = "FT_" + frName;
                      ILinFrameTriggering linFrameTriggering = arPhysicalChannel.GetLinFrameTriggering(ftName);
                      if (linFrameTriggering != null)
                      {
                        linFrameTriggering.AddFramePort(arFramePort);
                        linFrameTriggering.RegisterEcu(arEcuInstance);
                      } // if (linFrameTriggering != null)
                    } // if (arFramePort != null)
                  } // if (isTx == true)
                } // if (messageType == MessageType.SubstSpr)
              } // foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)

              // Tx frames
              foreach (IFrameOrPDU dbFrameOrPDU in dbNode.TxFrameOrPDUs)
              {
                // frame name
                string frName = getFrameName(dbFrameOrPDU);

                if (dbFrameOrPDU as ILINFrame == null) continue;
                ILINFrame dbLinFrame = (ILINFrame)dbFrameOrPDU;

                // only signal messages relevant here
                MessageType messageType = getLinMessageType(dbLinFrame);
                if (messageType == MessageType.SubstSpr ||
                    messageType == MessageType.Int ||
                    messageType == MessageType.Err)
                {
                  continue;
                } // if (messageType == MessageType.Part)

                // message name
                string msgName = "__" + frName + frSuffix;

                // create frame port
                string fpName = "FP_" + frName + "_Tx";
                IFramePort arFramePort = arCommunicationConnector.CreateFramePort(fpName, "", CommunicationDirection.Out);
                if (arFramePort != null)
                {
                  arFramePort.RegisterEcu(arEcuInstance);

                  // add port to frame triggering
                  string ftName = "FT_" + frName;
                  ILinFrameTriggering linFrameTriggering = arPhysicalChannel.GetLinFrameTriggering(ftName);
                  if (linFrameTriggering != null)
                  {
                    linFrameTriggering.AddFramePort(arFramePort);
                    linFrameTriggering.RegisterEcu(arEcuInstance);

                    // update rx/tx
                    if (messageType == MessageType.SubstEvt)
                    {
                      // nothing
                    } // if (messageType == MessageType.SubstEvt)
                    else if (messageType == MessageType.Sig)
                    {
                      // create IPdu port
                      string pPortName = "PP_" + frName + "_Tx";
                      IIPduPort arIPduPort = arCommunicationConnector.CreateIPduPort(pPortName, "", CommunicationDirection.Out);
                      if (arIPduPort != null)
                      {
                        arIPduPort.RegisterEcu(arEcuInstance);

                        // add port to IPdu triggering
                        string ptName = "PT_" + frName;
                        IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(ptName);
                        if (arIPduTriggering != null)
                        {
                          arIPduTriggering.AddIPduPort(arIPduPort);
                          arIPduTriggering.RegisterEcu(arEcuInstance);

                          // check for gateway routing
                          if (xtSystemManager.IsGatewayRoutingLinTxApplPdu(ecuName, clName, frName))
                          {
                            registerProxySignalISignalsTxEcu(dbLinFrame, arCommunicationConnector);
                          } // if (xtSystemManager.IsGatewayRoutingLinTxApplPdu(ecuName, clName, frName))
                          else
                          {
                            // create signal port
                            ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu(frName, frSuffix);
                            if (arSignalIPdu != null)
                            {
                              // add pdu to pdu groups
                              addIPduToIPduGroup(arEcuInstance, clName, getScheduleTables(linFrameTriggering, arPhysicalChannel), CommunicationDirection.Out, arSignalIPdu, xtSystemManager, arSystemManager);

                              // port properties
                              foreach (IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)
                              {
                                ISignal dbSignal = dbMappedSignal.Signal;
                                if (dbSignal == null) continue;

                                // Every non-update signal of a sent frame gets a Tx port; unlike
                                // the Rx side, there is no per-node receiver check.
                                if (!isUpdateSignal(dbSignal))
                                {
                                  // get signal name
                                  string signalName = getSignalName(dbLinFrame, dbSignal);

                                  // gateway routing
                                  if (xtSystemManager.IsGatewayRoutingLinTxSkippedSignal(ecuName, clName, frName, signalName)) continue;

                                  // create signal port
                                  string spName = "SP_" + signalName + "__" + frName + "_Tx";
                                  ISignalPort arSignalPort = arCommunicationConnector.CreateSignalPort(spName, "", CommunicationDirection.Out);
                                  if (arSignalPort != null)
                                  {
                                    arSignalPort.RegisterEcu(arEcuInstance);

                                    // add port to signal triggering
                                    string stName = "ST_" + signalName + "__" + frName;
                                    IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(stName);
                                    if (arSignalTriggering != null)
                                    {
                                      arSignalTriggering.AddSignalPort(arSignalPort);
                                      arSignalTriggering.RegisterEcu(arEcuInstance);
                                    } // if (arSignalTriggering != null)
                                  } // if (arSignalPort != null)
                                } // if (!isUpdateSignal(dbSignal))
                              } // foreach (IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)

                              // create signal group ports
                              registerSignalGroupISignalsTxEcu(clName, dbLinFrame, dbNode, arCommunicationConnector, msgName, xtSystemManager, arSystemManager);

                              // create proxy signal ports
                              registerProxySignalISignalsTxEcu(dbLinFrame, arCommunicationConnector);
                            } // if (arSignalIPdu != null)
                          } // if (xtSystemManager.IsGatewayRoutingLinTxApplPdu(ecuName, clName, frName))
                        } // if (arIPduTriggering != null)
                      } // if (arIPduPort != null)
                    } // if (messageType == MessageType.Sig)
                    // Diagnostic frames get their Tx ports here, mirroring the Rx side; signal
                    // frames were handled above.
                    if ((messageType == MessageType.DcmPhysReq) || // Attention: only support for physical request
                        (messageType == MessageType.DcmPhysRsp))
                    {
                      // create port
                      string dcmIPduName = frName + "_Tp";
                      string pPortName = "PP_" + dcmIPduName + "_Tx";
                      IIPduPort arIPduPort = arCommunicationConnector.CreateIPduPort(pPortName, "", CommunicationDirection.Out);
                      if (arIPduPort != null)
                      {
                        arIPduPort.RegisterEcu(arEcuInstance);

                        // add port to IPdu triggering
                        string ptPName = "PT_" + dcmIPduName;
                        IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(ptPName);
                        if (arIPduTriggering != null)
                        {
                          arIPduTriggering.AddIPduPort(arIPduPort);
                          arIPduTriggering.RegisterEcu(arEcuInstance);

                          // add port to IPdu triggerings
                          foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(messageType, dbNode, dbLinFrame, frSuffix, xtSystemManager, arSystemManager))
                          {
                            string ptPPName = "PP_" + arDcmIPdu.ShortName + "_Tx";
                            IIPduPort arIPduPPort = arCommunicationConnector.CreateIPduPort(ptPPName, "", CommunicationDirection.Out);
                            if (arIPduPPort != null)
                            {
                              arIPduPPort.RegisterEcu(arEcuInstance);

                              // add port to IPdu triggering
                              string ptPPName2 = "PT_" + arDcmIPdu.ShortName;
                              IIPduTriggering arIPduPTrigg = arPhysicalChannel.GetIPduTriggering(ptPPName2);
                              if (arIPduPTrigg != null)
                              {
                                arIPduPTrigg.AddIPduPort(arIPduPPort);
                                arIPduPTrigg.RegisterEcu(arEcuInstance);
                              } // if (arIPduPTrigg != null)
                            } // if (arIPduPPort != null)
                          } // foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(messageType, frName, frSuffix, arSystemManager))
                        } // if (arIPduTriggering != null)
                      } // if (arIPduPort != null)
                    } // if (messageType == MessageType.DcmPhysReq ||...
                  } // if (linFrameTriggering != null)
                } // if (arFramePort != null)
              } // foreach (IFrameOrPDU dbFrameOrPDU in dbNode.TxFrameOrPDUs)
            } // if (arCommunicationConnector != null)
          } // if (isInstancePattern && !(dbNode as ILINMasterNode != null))
        } // if (arEcuInstance != null)
      } // foreach (INode dbNode in dbLinBus.Nodes)

      // Create index attributes
      int ecuInstanceIndex = 0;
      // Indexes are renumbered from 0 over all ECU instances of the system manager, in its
      // enumeration order, each time a cluster is converted.
      foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
      {
        arEcuInstance.Index = ecuInstanceIndex++;
      } // foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)

      // return ILinCluster
      return arLinCluster;
    } // CreateLinCluster

    /// <summary>
    /// Finds the triggering created for a frame through the shared "FT_" naming. Returns null for
    /// frames that got no triggering, e.g. skipped message types.
    /// </summary>
    private ILinFrameTriggering getLinFrameTriggering(ILINFrame dbLinFrame, IPhysicalChannel arPhysicalChannel)
    {
      // get IPdu triggering
      string ftName = "FT_" + getFrameName(dbLinFrame);
      return arPhysicalChannel.GetLinFrameTriggering(ftName);
    } // private ILinFrameTriggering getLinFrameTriggering(ILINFrame dbLinFrame, IPhysicalChannel arPhysicalChannel)

    /// <summary>
    /// Returns the message ID that the slave node configures for the frame, matched by reference.
    /// Returns null when the node lists no configurable frame for it.
    /// </summary>
    private long? getMessageID(ILINSlaveNode dbLINSlaveNode, ILINFrame dbLINFrame)
    {
      foreach (IConfigurableFrame frm in dbLINSlaveNode.ConfigurableFrames)
      {
        if (frm.LINFrame == dbLINFrame)
        {
          uint messageID = 0U;
          frm.GetMessageID(ref messageID);
          return (long)messageID;
        } // if (frm.LINFrame == dbLINFrame)
      } // foreach (IConfigurableFrame frm in dbLINSlaveNode.ConfigurableFrames)
      return null;
    } // private long? getMessageID(ILINSlaveNode dbLINSlaveNode, ILINFrame dbLINFrame)

    // Extract network name from header comment.
    public static string getNetworkName(string fileComment) 
    {
      // search "Network:" in comment
      int iPos = fileComment.IndexOf("Network:");
      if (iPos < 0) return "";

      // search closing tag
      int iPos2 = fileComment.IndexOf("*/", iPos + 8);
      if (iPos2 < 0) return "";

      // get network name
      return fileComment.Substring(iPos + 8, iPos2 - iPos - 8).Trim();
    } // getNetworkName

    /****************************
     * create signal group data *
     ****************************/
    private void createSignalGroupISignals(ILINFrame dbLinFrame,
                                           Dictionary<ISystemSignalGroup, IMappedSignal> firstSignalGroupSignals,
                                           ISignalIPdu arSignalIPdu,
                                           string frSuffix,
                                           IPhysicalChannel arPhysicalChannel,
                                           SystemManager arSystemManager)
    {
      // get IPdu triggering
      string ptName = "PT_" + arSignalIPdu.ShortName;
      // Groups are mapped in two sets: groups collected from the LDF frame, placed at their first
      // member's start bit and byte order, and groups from extendedSignalGroupData for this frame.
      // Without the PDU triggering nothing is mapped.
      IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(ptName);
      if (arIPduTriggering == null)
      {
        return;
      } // if (arIPduTriggering == null)

      // create all common signal group signals
      foreach (KeyValuePair<ISystemSignalGroup, IMappedSignal> kvp in firstSignalGroupSignals)
      {
        // create the LIN signal
        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, kvp.Key.ShortName, frSuffix, "", kvp.Key);
        if (arISignal != null)
        {
          // The group takes the start bit and byte order of its member with the lowest start bit.
          arSignalIPdu.CreateISignalToIPduMapping(kvp.Key.ShortName, "", getByteOrder(kvp.Value), arISignal, (long)kvp.Value.Startbit, null);
        } // if (arISignal != null)
      } // foreach (KeyValuePair<ISystemSignalGroup, IMappedSignal> kvp in firstSignalGroupSignals)

      // create group specific signal group signals
      string frName = getFrameName(dbLinFrame);
      // extendedSignalGroupData is keyed by the frame name without the cluster suffix.
      if (!extendedSignalGroupData.ContainsKey(frName)) return;
      foreach (SignalGroupData sgData in extendedSignalGroupData[frName])
      {
        // signal group
        string sgname = sgData.SignalGroup.ShortName;

        // create the signal group signal
        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, sgname, frSuffix, "", sgData.SignalGroup);
        if (arISignal != null)
        {
          // map signal to Pdu
          arSignalIPdu.CreateISignalToIPduMapping(sgname, "", sgData.ByteOrder, arISignal, sgData.StartPosition, null);

          // create for all signals
          foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvp in sgData.Signals)
          {
            // signal name
            string sname = kvp.Key;

            // create the LIN signal
            arISignal = arSystemManager.GetISignal(sname, frSuffix);
            // Members that already have an ISignal in this frame keep their existing mapping. Only
            // missing members are created, then mapped at their recorded position and byte order
            // and triggered.
            if (arISignal == null)
            {
              // get signal
              ISystemSignal arSysSignal = arSystemManager.GetSystemSignal(sname);
              if (arSysSignal != null)
              {
                // create LIN signal
                arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, sname, frSuffix, "", arSysSignal);
                if (arISignal != null)
                {
                  // map signal to Pdu
                  arSignalIPdu.CreateISignalToIPduMapping(sname, "", kvp.Value.Value, arISignal, kvp.Value.Key, null);

                  // create the signal triggering
                  string stName = "ST_" + sname + "__" + frName;
                  IISignalTriggering arSignalTriggering = arPhysicalChannel.CreateISignalTriggering(stName, "", arISignal);
                  if (arSignalTriggering != null)
                  {
                    // add it 
                    arIPduTriggering.AddISignalTriggering(arSignalTriggering);
                  } // if (arSignalTriggering != null)
                } // if (arISignal != null)
              } // if (arSysSignal != null)
            } // if (arISignal == null)
          } // foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvp in sgData.Signals)
        } // if (arISignal != null)
      } // foreach (SignalGroupData sgData in extendedSignalGroupData[frName])
    } // private void createSignalGroupISignals()

    /// <summary>
    /// Registers the receiving ECU at the group ISignals of a frame and creates Rx ports for
    /// members of extended groups. frSuffix must be the per-frame suffix the ISignals were created
    /// with, e.g. "__Frm1__LIN1".
    /// </summary>
    private void registerSignalGroupISignalsRxEcu(string clName,
                                                  ILINFrame dbRxLinFrame,
                                                  INode dbLinNode,
                                                  ICommunicationConnector arCommunicationConnector,
                                                  string frSuffix,
                                                  ISystemManager xtSystemManager,
                                                  SystemManager arSystemManager)
    {
      // frame instance
      string frName = getFrameName(dbRxLinFrame);

      // ECU instance    
      string ecuName = getNodeName(dbLinNode, xtSystemManager);

      // ECU instance from comm controller
      IEcuInstance arEcuInstance = arCommunicationConnector.Parent;

      // check ECU
      foreach (IMappedSignal dbMappedSignal in dbRxLinFrame.MappedSignals)
      {
        // do we receive this signal?
        if (receivedByNode(dbMappedSignal, dbLinNode)
            && dbMappedSignal.Signal != null
            && !isUpdateSignal(dbMappedSignal.Signal))
        {
          // signal name
          string signalName = getSignalName(dbRxLinFrame, dbMappedSignal.Signal);

          if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, signalName))
          {
            continue; // signal from gateway routing
          } // if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, signalName))

          // check if signal group
          string sSignalGroupName = getSignalGroupName(dbMappedSignal.Signal);
          if (sSignalGroupName != "")
          {
            // find signal
            IISignal arISignal = arSystemManager.GetISignal(sSignalGroupName, frSuffix);
            if (arISignal != null)
            {
              // found signal, register ECU
              arISignal.RegisterEcu(arEcuInstance);
            } //  if (arSignalIPdu != null)
          } // if (sSignalGroupName != "")
        } //  if (arSignalIPdu != null)
      } // foreach (IMappedSignal dbMappedSignal in dbRxLinFrame.MappedSignals)

      // get physical channel
      IPhysicalChannel arPhysicalChannel = arCommunicationConnector.Channel;
      // Group ISignals above are registered even when the connector has no channel; only port
      // creation needs the channel.
      if (arPhysicalChannel == null) return; // no physical channel

      // does a signal group exist?
      if (!extendedSignalGroupData.ContainsKey(frName)) return; // no signal group

      // add port
      foreach (SignalGroupData sgData in extendedSignalGroupData[frName])
      {
        // check signals within frame
        bool found = false;
        // An extended group counts for this node only if the node receives at least one member
        // that is not skipped for gateway routing. Update signals never count.
        foreach (IMappedSignal dbMappedSignal in dbRxLinFrame.MappedSignals)
        {
          if (receivedByNode(dbMappedSignal, dbLinNode) && dbMappedSignal.Signal != null)
          {
            // is update bit
            if (isUpdateSignal(dbMappedSignal.Signal))
            {
              continue; // update bit
            } // if (isUpdateSignal(dbMappedSignal.Signal))

            // check if group specific signal
            string signalName = getSignalName(dbRxLinFrame, dbMappedSignal.Signal);
            if (sgData.Signals.ContainsKey(signalName))
            {
              if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, signalName))
              {
                continue; // signal from gateway routing
              } // if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, signalName))

              found = true;
              break;
            } // if (sgData.Signals.ContainsKey(signalName))
          } // if (receivedByNode(dbMappedSignal, dbLinNode) && dbMappedSignal.Signal != null)
        } // foreach (IMappedSignal dbMappedSignal in dbRxLinFrame.MappedSignals)
        if (found == false) continue;

        // find signal
        string sgname = sgData.SignalGroup.ShortName;
        IISignal arISignal = arSystemManager.GetISignal(sgname, frSuffix);
        if (arISignal == null)
        {
          continue; // signal not found
        } // if (arISignal == null)

        // found signal, register ECU
        arISignal.RegisterEcu(arEcuInstance);

        // check for optional signals
        foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvp in sgData.Signals)
        {
          // signal name
          string sname = kvp.Key;
          // Once a group qualifies, every non-skipped member gets a port, including members this
          // node does not receive itself.
          if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, sname))
          {
            continue; // signal from gateway routing
          } // if (xtSystemManager.IsGatewayRoutingLinRxSkippedSignal(ecuName, clName, frName, sname))

          // does port already exist?
          string spName = "SP_" + sname + "__" + frName + "_Rx";
          ISignalPort arSignalPort = arCommunicationConnector.GetSignalPort(spName);
          // Existing ports are reused, because a member may already have the same port from the
          // plain Rx signal loop.
          if (arSignalPort != null)
          {
            continue; // signal port exists
          } // if (arSignalPort != null)

          // create signal port
          arSignalPort = arCommunicationConnector.CreateSignalPort(spName, "", CommunicationDirection.In);
          if (arSignalPort == null)
          {
            continue; // cannot create signal port
          } // if (arSignalPort == null)
          arSignalPort.RegisterEcu(arEcuInstance);

          // add port to signal triggering
          string stName = "ST_" + sname + "__" + frName;
          IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(stName);
          if (arSignalTriggering != null)
          {
            // add it 
            arSignalTriggering.AddSignalPort(arSignalPort);
            arSignalTriggering.RegisterEcu(arEcuInstance);
          } // if (arSignalTriggering != null)
        } // foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvp in sgData.Signals)
      } // foreach (SignalGroupData sgData in extendedSignalGroupData[frName])
    } // private void registerSignalGroupISignalsRxEcu()

    /// <summary>
    /// Tx counterpart. The ECU sends the whole frame, so every extended group of the frame is
    /// registered without a per-node check.
    /// </summary>
    private void registerSignalGroupISignalsTxEcu(string clName,
                                                  ILINFrame dbTxLinFrame,
                                                  INode dbLinNode,
                                                  ICommunicationConnector arCommunicationConnector,
                                                  string frSuffix,
                                                  ISystemManager xtSystemManager,
                                                  SystemManager arSystemManager)
    {
      // frame name
      string frName = getFrameName(dbTxLinFrame);

      // ECU instance    
      string ecuName = getNodeName(dbLinNode, xtSystemManager);

      // ECU instance from comm controller
      IEcuInstance arEcuInstance = arCommunicationConnector.Parent;

      // check ECU
      foreach (IMappedSignal dbMappedSignal in dbTxLinFrame.MappedSignals)
      {
        if (dbMappedSignal.Signal != null && !isUpdateSignal(dbMappedSignal.Signal))
        {
          // check if signal group
          string sSignalGroupName = getSignalGroupName(dbMappedSignal.Signal);
          if (sSignalGroupName != "")
          {
            // find signal
            IISignal arISignal = arSystemManager.GetISignal(sSignalGroupName, frSuffix);
            if (arISignal != null)
            {
              // found signal, register ECU
              arISignal.RegisterEcu(arEcuInstance);
            } //  if (arSignalIPdu != null)
          } // if (sSignalGroupName != "")
        } //  if (arSignalIPdu != null)
      } // foreach (IMappedSignal dbMappedSignal in dbTxLinFrame.MappedSignals)

      // get physical channel
      IPhysicalChannel arPhysicalChannel = arCommunicationConnector.Channel;
      if (arPhysicalChannel == null) return; // no physical channel

      // does a signal group exist?
      if (!extendedSignalGroupData.ContainsKey(frName)) return; // no signal group

      // add port
      foreach (SignalGroupData sgData in extendedSignalGroupData[frName])
      {
        // find signal
        string sgname = sgData.SignalGroup.ShortName;
        IISignal arISignal = arSystemManager.GetISignal(sgname, frSuffix);
        if (arISignal == null)
        {
          continue; // signal not found
        } // if (arISignal == null)

        // found signal, register ECU
        arISignal.RegisterEcu(arEcuInstance);

        // check for optional signals
        foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvp in sgData.Signals)
        {
          // signal name
          string sname = kvp.Key;
          if (xtSystemManager.IsGatewayRoutingLinTxSkippedSignal(ecuName, clName, frName, sname))
          {
            continue; // signal from gateway routing
          } // if (xtSystemManager.IsGatewayRoutingLinTxSkippedSignal(ecuName, clName, frName, sname))

          // does port already exist?
          string spName = "SP_" + sname + "__" + frName + "_Tx";
          ISignalPort arSignalPort = arCommunicationConnector.GetSignalPort(spName);
          if (arSignalPort != null)
          {
            continue; // signal port exists
          } // if (arSignalPort != null)

          // create signal port
          arSignalPort = arCommunicationConnector.CreateSignalPort(spName, "", CommunicationDirection.Out);
          if (arSignalPort == null)
          {
            continue; // cannot create signal port
          } // if (arSignalPort == null)
          arSignalPort.RegisterEcu(arEcuInstance);

          // add port to signal triggering
          string stName = "ST_" + sname + "__" + frName;
          IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(stName);
          if (arSignalTriggering != null)
          {
            // add it 
            arSignalTriggering.AddSignalPort(arSignalPort);
            arSignalTriggering.RegisterEcu(arEcuInstance);
          } // if (arSignalTriggering != null)
        } // foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvp in sgData.Signals)
      } // foreach (SignalGroupData sgData in extendedSignalGroupData[frName])
    } // private void registerSignalGroupISignalsTxEcu()

    // check if a mapped signal is received by a specific node
    private bool receivedByNode(IMappedSignal dbMappedRxSignal, INode dbLinNode)
    {
      // True when the node appears among the signal's receivers, compared by reference. A signal
      // without receivers is received by no node.
      foreach (INodeRxSignal nrs in dbMappedRxSignal.NodeRxSignals)
      {
        if (nrs.Node == dbLinNode)
        {
          return true; // receiver found
        } // if (nrs.Node == dbLinNode)
      } // foreach (INodeRxSignal nrs in dbMappedRxSignal.NodeRxSignals)
      return false; // receiver not found
    } // private bool receivedByNode(IMappedSignal dbMappedRxSignal, INode dbLinNode)

    /***************************
     * create proxy signal data *
     ***************************/
    private void createProxySignalISignals(ILINFrame dbLinFrame,
                                           ISignalIPdu arSignalIPdu,
                                           string frSuffix,
                                           IPhysicalChannel arPhysicalChannel,
                                           SystemManager arSystemManager)
    {
      // get IPdu triggering
      string ptName = "PT_" + arSignalIPdu.ShortName;
      // Without the PDU triggering nothing is mapped. The lookup uses the PDU's short name.
      IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(ptName);
      if (arIPduTriggering == null)
      {
        return;
      } // if (arIPduTriggering == null)

      string frameName = getFrameName(dbLinFrame);
      if (!extendedProxySignalData.ContainsKey(frameName)) return;
      foreach (KeyValuePair<long, ISystemSignal> kvpSignalEx in extendedProxySignalData[frameName].Signals)
      {
        // create the signal
        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, kvpSignalEx.Value.ShortName, frSuffix, "", kvpSignalEx.Value);
        if (arISignal != null)
        {
          // Proxy signals are flagged, and their start position is the dictionary key, stored on
          // both the ISignal and the mapping. The mapping always uses MostSignificantByteLast,
          // regardless of the bus byte order.
          arISignal.IsProxySignal = true;
          arISignal.StartPosition = kvpSignalEx.Key;
          arSignalIPdu.CreateISignalToIPduMapping(kvpSignalEx.Value.ShortName, "", ByteOrder.MostSignificantByteLast, arISignal, kvpSignalEx.Key, null);
          string stName = "ST_" + kvpSignalEx.Value.ShortName + "__" + frameName;
          IISignalTriggering arSignalTriggering = arPhysicalChannel.CreateISignalTriggering(stName, "", arISignal);
          if (arSignalTriggering != null)
          {
            // add it 
            arIPduTriggering.AddISignalTriggering(arSignalTriggering);
          } // if (arSignalTriggering != null)
        } // if (arISignal != null)
      } // foreach (KeyValuePair<long, ISystemSignal> kvpSignalEx in extendedProxySignalData[frameName].Signals)
    } // private void createProxySignalISignals()

    /// <summary>
    /// Creates one Rx port per proxy signal of the frame and attaches it to the triggering "ST_" +
    /// name + "__" + frame. Nothing happens when the connector has no channel or the frame has no
    /// proxy data.
    /// </summary>
    private void registerProxySignalISignalsRxEcu(ILINFrame dbRxLinFrame, ICommunicationConnector arCommunicationConnector)
    {
      // ECU instance from comm controller
      IEcuInstance arEcuInstance = arCommunicationConnector.Parent;

      // get physical channel
      IPhysicalChannel arPhysicalChannel = arCommunicationConnector.Channel;
      if (arPhysicalChannel == null) return; // no physical channel

      // does a proxy signal exist?
      string frameName = getFrameName(dbRxLinFrame);
      if (!extendedProxySignalData.ContainsKey(frameName)) return; // no proxy signal

      // add ports
      foreach (KeyValuePair<long, ISystemSignal> kvpSignalEx in extendedProxySignalData[frameName].Signals)
      {
        // create signal port
        string spName = "SP_" + kvpSignalEx.Value.ShortName + "__" + frameName + "_Rx";
        ISignalPort arSignalPortEx = arCommunicationConnector.CreateSignalPort(spName, "", CommunicationDirection.In);
        if (arSignalPortEx != null)
        {
          arSignalPortEx.RegisterEcu(arEcuInstance);

          // add port to signal triggering
          string stPName = "ST_" + kvpSignalEx.Value.ShortName + "__" + frameName;
          IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(stPName);
          if (arSignalTriggering != null)
          {
            // add it 
            arSignalTriggering.AddSignalPort(arSignalPortEx);
            arSignalTriggering.RegisterEcu(arEcuInstance);
          } // if (arSignalTriggering != null)
        } // if (arSignalPort != null)
      } // foreach (KeyValuePair<long, ISystemSignal> kvpSignalEx in extendedProxySignalData[frameName].Signals)
    } // registerProxySignalISignalsRxEcu()

    /// <summary>
    /// Tx counterpart of registerProxySignalISignalsRxEcu, with "_Tx" port names and outgoing
    /// direction.
    /// </summary>
    private void registerProxySignalISignalsTxEcu(ILINFrame dbTxLinFrame, ICommunicationConnector arCommunicationConnector)
    {
      // ECU instance from comm controller
      IEcuInstance arEcuInstance = arCommunicationConnector.Parent;

      // get physical channel
      IPhysicalChannel arPhysicalChannel = arCommunicationConnector.Channel;
      if (arPhysicalChannel == null) return; // no physical channel

      // does a proxy signal exist?
      string frameName = getFrameName(dbTxLinFrame);
      if (!extendedProxySignalData.ContainsKey(frameName)) return; // no proxy signal

      // add ports
      foreach (KeyValuePair<long, ISystemSignal> kvpSignalEx in extendedProxySignalData[frameName].Signals)
      {
        // create signal port
        string spName = "SP_" + kvpSignalEx.Value.ShortName + "__" + frameName + "_Tx";
        ISignalPort arSignalPortEx = arCommunicationConnector.CreateSignalPort(spName, "", CommunicationDirection.Out);
        if (arSignalPortEx != null)
        {
          arSignalPortEx.RegisterEcu(arEcuInstance);

          // add port to signal triggering
          string stPName = "ST_" + kvpSignalEx.Value.ShortName + "__" + frameName;
          IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(stPName);
          if (arSignalTriggering != null)
          {
            // add it 
            arSignalTriggering.AddSignalPort(arSignalPortEx);
            arSignalTriggering.RegisterEcu(arEcuInstance);
          } // if (arSignalTriggering != null)
        } // if (arSignalPort != null)
      } // foreach (KeyValuePair<long, ISystemSignal> kvpSignalEx in extendedProxySignalData[frameName].Signals)
    } // registerProxySignalISignalsTxEcu()

    // compute _RSE signatures
    protected virtual void computeRoutingSignatures(ILINBus dbLinBus, ILinCluster arLinCluster, SystemManager arSystemManager)
    {
    } // private void computeRoutingSignatures()

    // get schedule tables
    List<ILinScheduleTable> getScheduleTables(ILinFrameTriggering arLinFrameTriggering, IPhysicalChannel arPhysicalChannel)
    {
      // get unsubstituted LIN frame triggering
      ILinFrameTriggering arSubstLinFrameTriggering = null;
      // A frame that a substitution frame substitutes uses that substitution frame's schedule
      // tables instead of its own. With several substitution frames, the first in channel order
      // wins.
      foreach (ILinFrameTriggering arLinFrameTriggering2 in arPhysicalChannel.LinFrameTriggerings)
      {
        // substitution frames only
        if (arLinFrameTriggering2.Frame as ISubstitutionFrame == null) continue;

        ISubstitutionFrame arSubstitutionFrame = (ISubstitutionFrame)arLinFrameTriggering2.Frame;
        foreach (IFrame arFrame in arSubstitutionFrame.SubstitutedFrames)
        {
          // match ?
          if (arFrame == arLinFrameTriggering.Frame && arSubstLinFrameTriggering == null)
          {
            arSubstLinFrameTriggering = arLinFrameTriggering2;
          } // if (arFrame == arLinFrameTriggering.Frame)
        } // foreach (IFrame arFrame in arSubstitutionFrame.SubstitutedFrames)
      } // foreach (ILinFrameTriggering arLinFrameTriggering2 in arPhysicalChannel.LinFrameTriggerings)
      if (arSubstLinFrameTriggering == null)
      {
        return getScheduleTables(arLinFrameTriggering);
      } // if (arSubstLinFrameTriggering == null)
      return getScheduleTables(arSubstLinFrameTriggering);
    } // List<ILinScheduleTable> getScheduleTables()

    // get schedule tables
    List<ILinScheduleTable> getScheduleTables(ILinFrameTriggering arLinFrameTriggering)
    {
      // analyse timings
      List<ILinScheduleTable> arAllLinScheduleTables = new List<ILinScheduleTable>();
      // Collects the schedule tables of all five timing kinds, each table once, in first-seen
      // order. Timings without a table are ignored.
      foreach (IRelativelyScheduledTiming arTiming in arLinFrameTriggering.RelativelyScheduledTimings)
      {
        if (arTiming.ScheduleTable == null || 
            arAllLinScheduleTables.Contains(arTiming.ScheduleTable)) continue;
        arAllLinScheduleTables.Add(arTiming.ScheduleTable);
      } // foreach (IRelativelyScheduledTiming arTiming in arLinFrameTriggering.RelativelyScheduledTimings)
      foreach (IAssignFrameIdTiming arTiming in arLinFrameTriggering.AssignFrameIdTimings)
      {
        if (arTiming.ScheduleTable == null ||
            arAllLinScheduleTables.Contains(arTiming.ScheduleTable)) continue;
        arAllLinScheduleTables.Add(arTiming.ScheduleTable);
      } // foreach (IAssignFrameIdTiming arTiming in arLinFrameTriggering.AssignFrameIdTimings)
      foreach (IUnassignFrameIdTiming arTiming in arLinFrameTriggering.UnassignFrameIdTimings)
      {
        if (arTiming.ScheduleTable == null ||
            arAllLinScheduleTables.Contains(arTiming.ScheduleTable)) continue;
        arAllLinScheduleTables.Add(arTiming.ScheduleTable);
      } // foreach (IUnassignFrameIdTiming arTiming in arLinFrameTriggering.UnassignFrameIdTimings)
      foreach (IAssignNadTiming arTiming in arLinFrameTriggering.AssignNadTimings)
      {
        if (arTiming.ScheduleTable == null ||
            arAllLinScheduleTables.Contains(arTiming.ScheduleTable)) continue;
        arAllLinScheduleTables.Add(arTiming.ScheduleTable);
      } // foreach (IAssignNadTiming arTiming in arLinFrameTriggering.AssignNadTimings)
      foreach (IDataTiming arTiming in arLinFrameTriggering.DataTimings)
      {
        if (arTiming.ScheduleTable == null ||
            arAllLinScheduleTables.Contains(arTiming.ScheduleTable)) continue;
        arAllLinScheduleTables.Add(arTiming.ScheduleTable);
      } // foreach (IDataTiming arTiming in arLinFrameTriggering.DataTimings)
      return arAllLinScheduleTables;
    } // List<ILinScheduleTable> getScheduleTables()

    // add ip Pdus to pdu group
    void addIPduToIPduGroup(IEcuInstance arEcuInstance,
                            string clName,
                            List<ILinScheduleTable> arLinScheduleTables,
                            CommunicationDirection direction,
                            ISignalIPdu arSignalIPdu,
                            ISystemManager xtSystemManager, 
                            SystemManager arSystemManager)
    {
      // IPduGroup name
      string iPduGrpNamePrefix = arEcuInstance.ShortName + "__" + clName + ((direction == CommunicationDirection.In) ? "_Rx" : "_Tx");

      // add Pdu to pdu group?
      if (xtSystemManager.HasPduGroups(arSignalIPdu.ShortName))
      {
        // add Pdu to all pdu groups
        foreach (DbExtension.IPduGroup pduGroup in xtSystemManager.GetPduGroups(arSignalIPdu.ShortName))
        {
          // create IPduGroup: name__clustername__group
          string iPduGrpName = iPduGrpNamePrefix + "_" + pduGroup.ShortName;
          // Group names join ECU, cluster and direction, e.g. ECU "Ecu1" receiving on "LIN1" gives
          // "Ecu1__LIN1_Rx", and with PDU group "G" gives "Ecu1__LIN1_Rx_G". Explicit PDU groups
          // take precedence over the two cases below.
          IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, iPduGrpName, direction, arSystemManager);
          if (arIPduGroup == null)
          {
            continue; // Can't create
          } // if (arIPduGroup == null)

          // add IPdu to pdu group
          arIPduGroup.AddIPdu(arSignalIPdu);
        } // foreach (IPduGroup pduGroup in xtSystemManager.GetPduGroups(arSignalIPdu.ShortName))
      } // if (xtSystemManager.HasPduGroups(arSignalIPdu.ShortName))

      // add pdu to schedule table specific CYCLIC pdu group
      else if (LicenseInfo.LinPduGroupsScheduleTableSpecific && arLinScheduleTables.Count > 0)
      {
        // create ecu instance specific IPduGroup
        IIPduGroup rootIPduGroup = getIPduGroup(arEcuInstance, iPduGrpNamePrefix, direction, arSystemManager);
        // With schedule-table specific groups enabled, the PDU goes into one group per schedule
        // table, each nested once in the ECU's root group. The root group itself does not receive
        // the PDU.
        if (rootIPduGroup == null)
        {
          return; // Failed
        } // if (rootIPduGroup == null)

        // try to create CYCLIC Pdu group
        foreach (ILinScheduleTable arLinScheduleTable in arLinScheduleTables)
        {
          // create IPduGroup: name__clustername__schedule
          string iPduGrpNameSched = iPduGrpNamePrefix + "_" + arLinScheduleTable.ShortName;
          IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, iPduGrpNameSched, direction, arSystemManager);
          if (arIPduGroup != null)
          {
            // add IPdu to pdu group
            arIPduGroup.AddIPdu(arSignalIPdu);

            // add IPduGroup to ECU
            if (!rootIPduGroup.ContainsIPduGroup(arIPduGroup))
            {
              rootIPduGroup.AddContainedIPduGroup(arIPduGroup);
            } // if (!rootIPduGroup.ContainsIPduGroup(arIPduGroup))
          } // if (arIPduGroup != null)
        } // foreach (ILinScheduleTable arLinScheduleTable in arLinScheduleTables)
      } // if (arLinScheduleTables.Count > 0)

      // add pdu to cyclic pdu
      else
      {
        // Default case: the PDU goes straight into the ECU's direction group.
        IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, iPduGrpNamePrefix, direction, arSystemManager);
        if (arIPduGroup == null)
        {
          return; // Failed
        } // if (arIPduGroup == null)

        // add IPdu to pdu group
        arIPduGroup.AddIPdu(arSignalIPdu);
      } // if (xtSystemManager.HasPduGroups(arSignalIPdu.ShortName))
    } // void addIpPduToIPduGroup()

    /*******************************
     * create network layer topology *
     *******************************/
    public void CreateLinTpChannels(ILinCluster arLinCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
    {
      // no connections, quit
      if (xtSystemManager.LinTpConnections.Count == 0) return;

      // not for AR 3.1
      if (arSystemManager.AR31) return;

      // determine LIN tp address length
      string iPduGrpNamePrefix = "__" + arLinCluster.ShortName;

      // get physical channel
      IPhysicalChannel arPhysicalChannel = arLinCluster.PhysicalChannels[0];

      // add all devices to the network
      foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
      {
        // get communication connector
        string ccName = "CN_" + arLinCluster.ShortName;
        // Every ECU connected to the cluster gets a TP node. Slaves get theirs by TP address, e.g.
        // "TN_0x0005". Connectors without an address get theirs by controller, and all masters
        // share "TN_Master".
        ICommunicationConnector arCommunicationConnector = arEcuInstance.GetCommunicationConnector(ccName);
        if (arCommunicationConnector != null)
        {
          ILinTpNode arLinTpNode = (arCommunicationConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arCommunicationConnector) : getLinTpNode(arPhysicalChannel, (long)arCommunicationConnector.TpAddress);
          if (arLinTpNode != null)
          {
            // add connector
            if (!arLinTpNode.ContainsConnector(arCommunicationConnector))
            {
              arLinTpNode.AddConnector(arCommunicationConnector);
            } // if (!arLinTpNode.ContainsConnector(arCommunicationConnector))

            // register ECU
            arLinTpNode.RegisterEcu(arEcuInstance);
          } // if (arLinTpNode != null)
        } // if (arCommunicationConnector != null)
      } // foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)

      // process LIN TP connections
      foreach (ILinTpConnection xtlinTpConnection in xtSystemManager.LinTpConnections)
      {
        // skip other clusters
        if (xtlinTpConnection.LinCluster == null || (xtlinTpConnection.LinCluster.ShortName != arLinCluster.ShortName)) continue;

        /***********************
          * functional adressing *
          ***********************/
        if (xtlinTpConnection.LinSlave == null)
        {
          // data pdu required
          if (xtlinTpConnection.DataPdu == null)
          {
            continue; // Configuration error
          } // if (xtlinTpConnection.DataPdu == null)

          // get pdu pdu
          IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(xtlinTpConnection.DataPdu.ShortName, iPduGrpNamePrefix);
          // The data PDU is found by its name plus "__" + cluster name, the same suffix the frames
          // were created with.
          if (arDcmIPdu == null)
          {
            VConsole.WriteError("Data pdu {0} not found", xtlinTpConnection.DataPdu.ShortName);
            VConsole.AppndError("Cannot configure functional LIN TP connection {0}", xtlinTpConnection.ShortName);
            continue;
          } // if (arDcmIPdu == null)
          // A connection without a slave is functional. Its data PDU must be functional and have
          // an NPdu, and no flow control PDU may be set.
          if (arDcmIPdu.CommunicationType != TpCommunicationType.Functional)
          {
            continue; // LIN Tp connection
          } // if (arDcmIPdu.CommunicationType != TpCommunicationType.Functional)
          INPdu arNPdu = arDcmIPdu.TransmitPdu;
          if (arNPdu == null)
          {
            continue; // Configuration error
          } // if (arNPdu == null)
          if (xtlinTpConnection.FlowControlPdu != null)
          {
            VConsole.WriteError("Flow control pdu defined");
            VConsole.AppndError("Cannot configure functional LIN TP connection {0}", xtlinTpConnection.ShortName);
            continue;
          } // if (xtlinTpConnection.FlowControlPdu != null)

          // One channel per transmitting connector, using the PDU's target TP address if set, with
          // every receiver added once as a target node.
          foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
          {
            // get LIN TP node
            ILinTpNode arTxTpNode = (arTxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arTxConnector) : getLinTpNode(arPhysicalChannel, (long)arTxConnector.TpAddress);
            // The TP node must already hold the connector, and connectors not attached in the
            // first loop are skipped.
            if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))
            {
              continue; // cannot create tp node
            } // if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))

            // get dataPdu target address
            ITpAddress arTargetTpAddress = (arDcmIPdu.TargetTpAddress == null) ? null : getTpAddress(arPhysicalChannel, (long)arDcmIPdu.TargetTpAddress);

            // create LIN tp channel
            ILinTpChannel arLinTpChannel = arPhysicalChannel.CreateLinTpChannel(xtlinTpConnection.ShortName, arNPdu, false, null, arDcmIPdu, arTargetTpAddress, arTxTpNode, null);
            if (arLinTpChannel == null)
            {
              continue; // Error
            } // if (arLinTpChannel == null)
            arLinTpChannel.RegisterEcu(arTxConnector.Parent);

            // add receivers
            foreach (ICommunicationConnector arRxConnector in arDcmIPdu.RxCommunicationConnectors)
            {
              // get LIN TP node
              ILinTpNode arRxTpNode = (arRxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arRxConnector) : getLinTpNode(arPhysicalChannel, (long)arRxConnector.TpAddress);
              if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))
              {
                continue; // cannot create tp node
              } // if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))

              // Tx connector has Rx TP node
              arTxTpNode.RegisterEcu(arRxConnector.Parent);

              // register ECU
              arRxTpNode.RegisterEcu(arTxConnector.Parent);

              // add Tp target
              if (!arLinTpChannel.ContainsTargetTpNode(arRxTpNode))
              {
                arLinTpChannel.AddTargetTpNode(arRxTpNode);
              } // if (!arLinTpChannel.ContainsTargetTpNode(arRxTpNode))

              // register ECU
              arLinTpChannel.RegisterEcu(arRxConnector.Parent);
            } // foreach (ICommunicationConnector iConnector in arDcmIPdu.RxCommunicationConnectors)
          } // foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
        } // if (xtlinTpConnection.LinSlave == null)

        /**********************
          * physical adressing *
          **********************/
        if (xtlinTpConnection.LinSlave != null && xtlinTpConnection.DataPdu != null)
        {
          // get pdu pdu
          string DataPduName = xtlinTpConnection.DataPdu.ShortName + "_" + xtlinTpConnection.LinSlave.ShortName;
          // Physical connections name their PDUs as the configured PDU plus "_" + slave short
          // name, e.g. "Req" and slave "Ecu2" give "Req_Ecu2". This matches the per-slave naming
          // in createDcmIPdus.
          IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(DataPduName, iPduGrpNamePrefix);
          if (arDcmIPdu == null)
          {
            VConsole.WriteError("Data pdu {0} not found", DataPduName);
            VConsole.AppndError("Cannot configure physical LIN TP connection {0}", xtlinTpConnection.ShortName);
            continue;
          } // if (arDcmIPdu == null)
          if (arDcmIPdu.CommunicationType != TpCommunicationType.Physical)
          {
            continue; // LIN Tp connection
          } // if (arDcmIPdu.CommunicationType != TpCommunicationType.Physical)
          INPdu arNPdu = arDcmIPdu.TransmitPdu;
          if (arNPdu == null)
          {
            continue; // Configuration error
          } // if (arNPdu == null)
          // Physical connections require a flow control PDU, and its NPdu becomes the channel's
          // flow control.
          if (xtlinTpConnection.FlowControlPdu == null)
          {
            VConsole.WriteError("Flow control pdu not defined");
            VConsole.AppndError("Cannot configure physical LIN TP connection {0}", xtlinTpConnection.ShortName);
            continue;
          } // if (xtlinTpConnection.FlowControlPdu != null)

          // get pdu pdu
          string FlowCtrlPduName = xtlinTpConnection.FlowControlPdu.ShortName + "_" + xtlinTpConnection.LinSlave.ShortName;
          IDcmIPdu arFlowCtrlDcmIPdu = arSystemManager.GetDcmIPdu(FlowCtrlPduName, iPduGrpNamePrefix);
          if (arFlowCtrlDcmIPdu == null)
          {
            VConsole.WriteError("Flow control pdu {0} not found", FlowCtrlPduName);
            VConsole.AppndError("Cannot configure physical LIN TP connection {0}", xtlinTpConnection.ShortName);
            continue;
          } // if (arFlowCtrlDcmIPdu == null)
          INPdu arFlowPdu = arFlowCtrlDcmIPdu.TransmitPdu;
          if (arFlowPdu == null)
          {
            continue; // Configuration error
          } // if (arFlowPdu == null)

          foreach (ICommunicationConnector arTxConnector in arDcmIPdu.TxCommunicationConnectors)
          {
            // get LIN TP node
            ILinTpNode arTxTpNode = (arTxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arTxConnector) : getLinTpNode(arPhysicalChannel, (long)arTxConnector.TpAddress);
            if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))
            {
              continue; // cannot create tp node
            } // if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))

            foreach (ICommunicationConnector arRxConnector in arDcmIPdu.RxCommunicationConnectors)
            {
              // get LIN TP node
              ILinTpNode arRxTpNode = (arRxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arRxConnector) : getLinTpNode(arPhysicalChannel, (long)arRxConnector.TpAddress);
              if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))
              {
                continue; // cannot create tp node
              } // if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))

              // register slave and master
              arTxTpNode.RegisterEcu(arRxConnector.Parent);
              arRxTpNode.RegisterEcu(arTxConnector.Parent);

              // create LIN tp channel
              ILinTpChannel arLinTpChannel1 = arPhysicalChannel.CreateLinTpChannel(xtlinTpConnection.ShortName, arNPdu, false, arFlowPdu, arDcmIPdu, null, arTxTpNode, arRxTpNode);
              // One channel per Tx and Rx connector pair, all sharing the connection's name.
              if (arLinTpChannel1 != null)
              {
                arLinTpChannel1.RegisterEcu(arTxConnector.Parent);
                arLinTpChannel1.RegisterEcu(arRxConnector.Parent);
              } // if (arLinTpChannel != null)
            } // foreach (ICommunicationConnector arRxConnector in arDataCtrlDcmIPdu.RxCommunicationConnectors)
          } // foreach (ICommunicationConnector arTxConnector in arDataCtrlDcmIPdu.TxCommunicationConnectors)
        } // if (arFrame.LinSlave != null && arFrame.DataPdu != null)
      } // foreach (ILinTpConnection xtlinTpConnection in xtSystemManager.LinTpConnections)
    } // void CreateLinTpChannels()
    /// <summary>
    /// Derives TP channels from the DCM IPdu triggerings on the cluster's first channel instead of
    /// from configured connections, so the cluster must have a channel. Only requests with an NPdu
    /// start a channel.
    /// </summary>
    void CreateLinTpChannels(ILinCluster arLinCluster, SystemManager arSystemManager)
    {
      // not for AR 3.1
      if (arSystemManager.AR31) return;

      // get physical channel
      IPhysicalChannel arPhysicalChannel = arLinCluster.PhysicalChannels[0];

      // add all devices to the network
      foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
      {
        // get communication connector
        string ccName = "CN_" + arLinCluster.ShortName;
        ICommunicationConnector arCommunicationConnector = arEcuInstance.GetCommunicationConnector(ccName);
        if (arCommunicationConnector != null)
        {
          ILinTpNode arLinTpNode = (arCommunicationConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arCommunicationConnector) : getLinTpNode(arPhysicalChannel, (long)arCommunicationConnector.TpAddress);
          if (arLinTpNode != null)
          {
            // add connector
            if (!arLinTpNode.ContainsConnector(arCommunicationConnector))
            {
              arLinTpNode.AddConnector(arCommunicationConnector);
            } // if (!arLinTpNode.ContainsConnector(arCommunicationConnector))

            // register ECU
            arLinTpNode.RegisterEcu(arEcuInstance);
          } // if (arLinTpNode != null)
        } // if (arCommunicationConnector != null)
      } // foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)

      // process diagnostic msgs
      foreach (IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings)
      {
        // Dcm PDU only
        if (arIPduTriggering.IPdu == null || arIPduTriggering.IPdu as IDcmIPdu == null) continue;

        // requests only
        IDcmIPdu arPhysDcmIPdu = (IDcmIPdu)arIPduTriggering.IPdu;
        if (arPhysDcmIPdu.Direction != DiagnosticDirection.Request) continue;

        // NPdu required
        INPdu arNPdu = arPhysDcmIPdu.TransmitPdu;
        if (arNPdu == null)
        {
          continue; // Configuration error
        } // if (arNPdu == null)

        // functional requests
        if (arPhysDcmIPdu.CommunicationType == TpCommunicationType.Functional)
        {
          // Functional requests get one channel per sender, addressed to all receiver TP nodes,
          // with the request's target TP address.
          foreach (ICommunicationConnector arTxConnector in arPhysDcmIPdu.TxCommunicationConnectors)
          {
            // get LIN TP node
            ILinTpNode arTxTpNode = (arTxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arTxConnector) : getLinTpNode(arPhysicalChannel, (long)arTxConnector.TpAddress);
            if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))
            {
              continue; // cannot create tp node
            } // if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))

            // get dataPdu target address
            ITpAddress arTargetTpAddress = (arPhysDcmIPdu.TargetTpAddress == null) ? null : getTpAddress(arPhysicalChannel, (long)arPhysDcmIPdu.TargetTpAddress);

            // create LIN tp channel
            ILinTpChannel arLinTpChannel = arPhysicalChannel.CreateLinTpChannel("", arNPdu, false, null, arPhysDcmIPdu, arTargetTpAddress, arTxTpNode, null);
            if (arLinTpChannel == null)
            {
              continue; // Error
            } // if (arLinTpChannel == null)
            arLinTpChannel.RegisterEcu(arTxConnector.Parent);

            // add receivers
            foreach (ICommunicationConnector arRxConnector in arPhysDcmIPdu.RxCommunicationConnectors)
            {
              // get LIN TP node
              ILinTpNode arRxTpNode = (arRxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arRxConnector) : getLinTpNode(arPhysicalChannel, (long)arRxConnector.TpAddress);
              if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))
              {
                continue; // cannot create tp node
              } // if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))

              // Tx connector has Rx TP node
              arTxTpNode.RegisterEcu(arRxConnector.Parent);

              // register ECU
              arRxTpNode.RegisterEcu(arTxConnector.Parent);

              // add Tp target
              if (!arLinTpChannel.ContainsTargetTpNode(arRxTpNode))
              {
                arLinTpChannel.AddTargetTpNode(arRxTpNode);
              } // if (!arLinTpChannel.ContainsTargetTpNode(arRxTpNode))

              // register ECU
              arLinTpChannel.RegisterEcu(arRxConnector.Parent);
            } // foreach (ICommunicationConnector iConnector in arPhysDcmIPdu.RxCommunicationConnectors)
          } // foreach (ICommunicationConnector arTxConnector in arDataDcmIPdu.TxCommunicationConnectors)
          continue; // done
        } // if (arPhysDcmIPdu.CommunicationType == TpCommunicationType.Functional)

        // find corresponding responses: Physical request, data control within diagnostics: 1 connection
        else if (arPhysDcmIPdu.CommunicationType == TpCommunicationType.Physical)
        {
          // A physical request needs exactly one matching response for each sender and receiver
          // pair. A request channel and a response channel are then created, with NPdus and TP
          // nodes swapped between them.
          foreach (ICommunicationConnector arTxConnector in arPhysDcmIPdu.TxCommunicationConnectors)
          {
            // get LIN TP node
            ILinTpNode arTxTpNode = (arTxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arTxConnector) : getLinTpNode(arPhysicalChannel, (long)arTxConnector.TpAddress);
            if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))
            {
              continue; // cannot create tp node
            } // if (arTxTpNode == null || !arTxTpNode.ContainsConnector(arTxConnector))

            foreach (ICommunicationConnector arRxConnector in arPhysDcmIPdu.RxCommunicationConnectors)
            {
              // get LIN TP node
              ILinTpNode arRxTpNode = (arRxConnector.TpAddress == null) ? getLinTpNode(arPhysicalChannel, arRxConnector) : getLinTpNode(arPhysicalChannel, (long)arRxConnector.TpAddress);
              if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))
              {
                continue; // cannot create tp node
              } // if (arRxTpNode == null || !arRxTpNode.ContainsConnector(arRxConnector))

              // register slave and master
              arTxTpNode.RegisterEcu(arRxConnector.Parent);
              arRxTpNode.RegisterEcu(arTxConnector.Parent);

              // find response
              List<IDcmIPdu> dcmRspIPdus = getResponseDcmIPdu(arPhysDcmIPdu, arTxConnector, arRxConnector, arPhysicalChannel);
              if (dcmRspIPdus.Count == 0)
              {
                VConsole.WriteWarning("LDF diagnostic request message {0} has no response message", arPhysDcmIPdu.ShortName);
                VConsole.AppndWarning("Cannot create LIN TP connection channel between ECUs {0} and {1}", arTxConnector.Parent.ShortName, arRxConnector.Parent.ShortName);
                continue;
              } // if (dcmRspIPdus.Count == 0)
              else if (dcmRspIPdus.Count > 1)
              {
                VConsole.WriteWarning("LDF diagnostic request message {0} has {1:D} possible response messages", arPhysDcmIPdu.ShortName, dcmRspIPdus.Count);
                VConsole.AppndWarning("Cannot create LIN TP connection channel between ECUs {0} and {1}", arTxConnector.Parent.ShortName, arRxConnector.Parent.ShortName);
                continue;
              } // if (dcmRspIPdus.Count > 1)

              // get response dcm Ipdu
              IDcmIPdu arRspDcmIPdu = dcmRspIPdus[0];

              // find corresponding requests
              List<IDcmIPdu> dcmRspIPdus2 = getRequestDcmIPdu(arRspDcmIPdu, arTxConnector, arRxConnector, arPhysicalChannel);
              // A response that more than one request could belong to is also skipped, even though
              // this request found exactly one response.
              if (dcmRspIPdus2.Count > 1)
              {
                VConsole.WriteWarning("LDF diagnostic response message {0} has {1:D} possible request messages", arRspDcmIPdu.ShortName, dcmRspIPdus2.Count);
                VConsole.AppndWarning("Cannot create LIN TP connection channel between ECUs {0} and {1}", arTxConnector.Parent.ShortName, arRxConnector.Parent.ShortName);
                continue;
              } // if (dcmRspIPdus2.Count > 1)

              // get corresponding nPdu
              INPdu arTxNPdu = arRspDcmIPdu.TransmitPdu;
              // The request channel takes the response NPdu as flow control, and the response
              // channel takes the request NPdu.
              if (arTxNPdu != null)
              {
                // create LIN tp channel
                ILinTpChannel arLinTpChannel = arPhysicalChannel.CreateLinTpChannel("", arNPdu, false, arTxNPdu, arPhysDcmIPdu, null, arTxTpNode, arRxTpNode);
                if (arLinTpChannel != null)
                {
                  arLinTpChannel.RegisterEcu(arTxConnector.Parent);
                  arLinTpChannel.RegisterEcu(arRxConnector.Parent);

                  // create LIN tp channel
                  ILinTpChannel arLinTpChannel2 = arPhysicalChannel.CreateLinTpChannel("", arTxNPdu, false, arNPdu, arRspDcmIPdu, null, arRxTpNode, arTxTpNode);
                  if (arLinTpChannel2 != null)
                  {
                    arLinTpChannel2.RegisterEcu(arTxConnector.Parent);
                    arLinTpChannel2.RegisterEcu(arRxConnector.Parent);
                  } // if (arLinTpChannel != null)
                } // if (arLinTpChannel != null)
              } // if (arTxNPdu != null)
            } // foreach (ICommunicationConnector arRxConnector in arPhysDcmIPdu.RxCommunicationConnectors)
          } // foreach (ICommunicationConnector arTxConnector in arPhysDcmIPdu.TxCommunicationConnectors)
        } // if (arPhysDcmIPdu.CommunicationType == TpCommunicationType.Physical)
      } // foreach (IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings)
    } // void CreateLinTpChannels()

    // support for LIN TP connection
    private List<IDcmIPdu> getResponseDcmIPdu(IDcmIPdu arReqDcmIPdu, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, IPhysicalChannel arPhysicalChannel)
    {
      // A response matches when its addresses mirror the request's and its Tx and Rx connectors
      // are swapped. Nullable addresses compare equal when both are null. So a request carrying
      // only a target NAD matches a response that has that NAD as source and no target.
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      foreach (IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings)
      {
        // Dcm PDU only
        if (arIPduTriggering.IPdu == null || arIPduTriggering.IPdu as IDcmIPdu == null) continue;

        // responses only
        IDcmIPdu arRspDcmIPdu = (IDcmIPdu)arIPduTriggering.IPdu;
        if (arRspDcmIPdu.Direction != DiagnosticDirection.Response) continue;

        // physical responses only
        if (arRspDcmIPdu.CommunicationType != TpCommunicationType.Physical) continue;

        // compare addresses
        if (arRspDcmIPdu.TargetTpAddress != arReqDcmIPdu.SourceTpAddress) continue;
        if (arRspDcmIPdu.SourceTpAddress != arReqDcmIPdu.TargetTpAddress) continue;

        // find connectors
        if (!arRspDcmIPdu.ContainsTxCommunicationConnector(arRxConnector)) continue;
        if (!arRspDcmIPdu.ContainsRxCommunicationConnector(arTxConnector)) continue;

        // save response
        arDcmIPdus.Add(arRspDcmIPdu);
      } // foreach (IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings)
      return arDcmIPdus;
    } // private List<IDcmIPdu> getResponseDcmIPdu()
    private List<IDcmIPdu> getRequestDcmIPdu(IDcmIPdu arRspDcmIPdu, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, IPhysicalChannel arPhysicalChannel)
    {
      // Inverse of getResponseDcmIPdu: the same mirrored addresses and swapped connectors,
      // searching physical requests.
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      foreach (IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings)
      {
        // Dcm PDU only
        if (arIPduTriggering.IPdu == null || arIPduTriggering.IPdu as IDcmIPdu == null) continue;

        // requests only
        IDcmIPdu arReqDcmIPdu = (IDcmIPdu)arIPduTriggering.IPdu;
        if (arReqDcmIPdu.Direction != DiagnosticDirection.Request) continue;

        // physical requests only
        if (arReqDcmIPdu.CommunicationType != TpCommunicationType.Physical) continue;

        // compare addresses
        if (arReqDcmIPdu.TargetTpAddress != arRspDcmIPdu.SourceTpAddress) continue;
        if (arReqDcmIPdu.SourceTpAddress != arRspDcmIPdu.TargetTpAddress) continue;

        // find connectors
        if (!arReqDcmIPdu.ContainsTxCommunicationConnector(arTxConnector)) continue;
        if (!arReqDcmIPdu.ContainsRxCommunicationConnector(arRxConnector)) continue;

        // save request
        arDcmIPdus.Add(arReqDcmIPdu);
      } // foreach (IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings)
      return arDcmIPdus;
    } // private List<IDcmIPdu> getRequestDcmIPdu()

    // support for LIN TP connection
    private ITpAddress getTpAddress(IPhysicalChannel arPhysicalChannel, long tpAddress)
    {
      // get tp address
      string taName = "TA_0x" + tpAddress.ToString("X4");
      // Names are "TA_0x" plus at least four uppercase hex digits, e.g. 5 gives "TA_0x0005". An
      // existing address is reused, so each value is created once per channel.
      ITpAddress arTpAddress = arPhysicalChannel.GetTpAddress(taName);
      if (arTpAddress != null)
      {
        return arTpAddress; // exists
      } // if (arTpAddress != null)

      // create TP address
      return arPhysicalChannel.CreateTpAddress(taName, "", tpAddress);
    } // private ILinTpNode getTpAddress()

    private ILinTpNode getLinTpNode(IPhysicalChannel arPhysicalChannel, long tpAddress)
    {
      // get Lin Tp Node
      string ntName = "TN_0x" + tpAddress.ToString("X4");
      // Same naming with "TN_0x", e.g. "TN_0x0005". The node and its TP address are created only
      // when the node does not exist yet.
      ILinTpNode arLinTpNode = arPhysicalChannel.GetLinTpNode(ntName);
      if (arLinTpNode != null)
      {
        return arLinTpNode; // exists
      } // if (arLinTpNode != null)

      // get tp address
      ITpAddress arTpAddress = getTpAddress(arPhysicalChannel, tpAddress);
      if (arTpAddress == null)
      {
        return null; // cannot create TP address
      } // if (arTpAddress == null)

      // create LIN Tp Node
      return arPhysicalChannel.CreateLinTpNode(ntName, "", arTpAddress);
    } // getLinTpNode()
    private ILinTpNode getLinTpNode(IPhysicalChannel arPhysicalChannel, ICommunicationConnector arConnector)
    {
      // get Lin Tp Node
      string ntName = (arConnector.CommController as ILinMaster != null) ? "TN_Master" : "TN_" + arConnector.Parent.ShortName;
      // For connectors without a TP address, all masters share "TN_Master" and other ECUs get
      // "TN_" + ECU short name. Such nodes carry no TP address.
      ILinTpNode arLinTpNode = arPhysicalChannel.GetLinTpNode(ntName);
      if (arLinTpNode != null)
      {
        return arLinTpNode; // exists
      } // if (arLinTpNode != null)

      // create LIN Tp Node
      return arPhysicalChannel.CreateLinTpNode(ntName, "", null);
    } // getLinTpNode()

    // get message type
    protected MessageType getLinMessageType(ILINFrame dbLinFrame)
    {
      // The helper-message check comes first, so a helper frame is never classified by its frame
      // type. Unconditional frames with ID 0x3C are requests, 0x3D responses and all others signal
      // frames. Any other frame type is Err.
      if (dbLinFrame.IsHelperMessageVectorIndependentSigMsg)
      {
        return MessageType.Int;
      } // if (dbLinFrame.IsHelperMessageVectorIndependentSigMsg)
      if (dbLinFrame as ILINUnconditionalFrame != null)
      {
        // special messages
        if (dbLinFrame.ID == 0x3C) return MessageType.DcmPhysReq;
        if (dbLinFrame.ID == 0x3D) return MessageType.DcmPhysRsp;

        return MessageType.Sig;
      } // if (dbLinFrame as ILINUnconditionalFrame != null)
      if (dbLinFrame as ILINSporadicFrame != null)
      {
        return  MessageType.SubstSpr;
      } // if (dbLinFrame as ILINSporadicFrame != null)
      if (dbLinFrame as ILINEventTriggeredFrame != null)
      {
        return MessageType.SubstEvt;
      } // if (dbFrameOrPDU as ILINEventTriggeredFrame != null)
      return MessageType.Err;
    } // private MessageType getLinMessageType()

    // checksum
    private LinChecksumType? getChecksumType(ILINFrame dbLinFrame)
    {
      // classical
      if (dbLinFrame.CSModel == LinChecksumModel.Classic) return LinChecksumType.Classic;

      // enhanced
      if (dbLinFrame.CSModel == LinChecksumModel.Enhanced) return LinChecksumType.Enhanced;

      // unknown
      return null;
    } // private LinChecksumType? getChecksumType()

    // actual only for an LDF message
    protected override bool isSignalMessage(IFrameOrPDU dbFrameOrPDU)
    {
      // Every LIN frame counts as a signal message here, including diagnostic and substitution
      // frames.
      if (dbFrameOrPDU as ILINFrame == null) return false;

      return true;
    } // isSignalMessage()

    private void createDcmIPdus(MessageType messageType,
                                ILINFrame dbLinFrame,
                                string clSuffix,
                                INPdu arNPdu,
                                ISystemManager xtSystemManager,
                                SystemManager arSystemManager)
    {
      // DcmIPdus for physical requests
      if (messageType == MessageType.DcmPhysReq)
      {
        // A request frame yields one functional DCM IPdu named after the frame, multicast with
        // target 0x7E. It also yields one physical IPdu per receiving slave, named frame + "_" +
        // ECU, with the slave's configured NAD as target. All of them share the frame's NPdu.
        IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, getFrameName(dbLinFrame), clSuffix, "", 8 * getLength(dbLinFrame), DiagnosticDirection.Request, TpCommunicationType.Functional);
        if (arDcmIPdu != null)
        {
          arDcmIPdu.MulticastAddressing = true;
          arDcmIPdu.TargetTpAddress = 0x7E;
          arDcmIPdu.TransmitPdu = arNPdu;
        } // if (arDcmIPdu != null)

        foreach (INode dbNode in dbLinFrame.RxNodes)
        {
          // slave node
          if (dbNode as ILINSlaveNode == null) continue;
          ILINSlaveNode slaveNode = (ILINSlaveNode)dbNode;

          // ECUInstance
          string ecuName = getNodeName(dbNode, xtSystemManager);
          string dcMIPduNameEx = getFrameName(dbLinFrame) + "_" + ecuName;
          IDcmIPdu arDcmIPduEx = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcMIPduNameEx, clSuffix, "", 8 * getLength(dbLinFrame), DiagnosticDirection.Request, TpCommunicationType.Physical);
          if (arDcmIPduEx != null)
          {
            arDcmIPduEx.MulticastAddressing = false;
            arDcmIPduEx.TargetTpAddress = (long)slaveNode.ConfiguredNAD;
            arDcmIPduEx.TransmitPdu = arNPdu;
          } // if (arDcmIPdu != null)
        } // foreach (INode dbNode in dbLinFrame.RxNodes)
      } // if (messageType == MessageType.DcmPhysReq)
      // DcmIPdus for physical responses
      else
      {
        // A response frame yields one physical IPdu per sending slave, with its configured NAD as
        // source. Master nodes get no IPdu of their own.
        foreach (INode dbNode in dbLinFrame.TxNodes)
        {
          // slave node
          if (dbNode as ILINSlaveNode == null) continue;
          ILINSlaveNode slaveNode = (ILINSlaveNode)dbNode;

          // ECU
          string ecuName = getNodeName(dbNode, xtSystemManager);
          string dcMIPduNameEx = getFrameName(dbLinFrame) + "_" + ecuName;
          IDcmIPdu arDcmIPduEx = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcMIPduNameEx, clSuffix, "", 8 * getLength(dbLinFrame), DiagnosticDirection.Response, TpCommunicationType.Physical);
          if (arDcmIPduEx != null)
          {
            arDcmIPduEx.MulticastAddressing = false;
            arDcmIPduEx.SourceTpAddress = (long)slaveNode.ConfiguredNAD;
            arDcmIPduEx.TransmitPdu = arNPdu;
          } // if (arDcmIPdu != null)
        } // foreach (INode dbNode in dbLinFrame.TxNodes)
      } // if (messageType == MessageType.DcmPhysRsp)
    } // private void createDcmIPdus()

    private List<IDcmIPdu> getDcmIPdus(MessageType messageType,
                                       ILINFrame dbLinFrame,
                                       string clSuffix,
                                       ISystemManager xtSystemManager,
                                       SystemManager arSystemManager)
    {
      // Only looks up, never creates. Returns all DCM IPdus of the frame, with the functional one
      // first for requests; missing ones are left out.
      List<IDcmIPdu> arUsedIPdus = new List<IDcmIPdu>();
      if (messageType == MessageType.DcmPhysReq)
      {
        // get master node specific IPdu
        IDcmIPdu arIPductName = arSystemManager.GetDcmIPdu(getFrameName(dbLinFrame), clSuffix);
        if (arIPductName != null)
        {
          arUsedIPdus.Add(arIPductName);
        } // if (arIPductName != null)

        // try to gather node specific information
        foreach (INode dbNode in dbLinFrame.RxNodes)
        {
          // LIN Slave mode
          if (dbNode as ILINSlaveNode != null)
          {
            // get LIN frame
            string ecuName = getNodeName(dbNode, xtSystemManager);
            string iPductName = getFrameName(dbLinFrame) + "_" + ecuName;          

            // get node specific IPdu 
            IDcmIPdu arIPdu = arSystemManager.GetDcmIPdu(iPductName, clSuffix);
            if (arIPdu != null)
            {
              arUsedIPdus.Add(arIPdu);
              continue; // Done
            } // if (arIPdu != null)
          } // if (dbNode as ILINSlaveNode != null)
        } // if (arLinSlaveNode != null)
      } // if (messageType == MessageType.DcmPhysReq)
      else
      {
        foreach (INode dbNode in dbLinFrame.TxNodes)
        {
          // LIN Slave mode
          if (dbNode as ILINSlaveNode != null)
          {
            // get ECU name
            string ecuName = getNodeName(dbNode, xtSystemManager);
            string iPductName = getFrameName(dbLinFrame) + "_" + ecuName;

            // get node specific IPdu
            IDcmIPdu arIPdu = arSystemManager.GetDcmIPdu(iPductName, clSuffix);
            if (arIPdu != null)
            {
              arUsedIPdus.Add(arIPdu);
              continue; // Done
            } // if (arIPdu != null)
          } // if (dbNode as ILINSlaveNode != null)
        } // if (arLinSlaveNode != null)
      } // if (messageType == MessageType.DcmPhysReq)
      return arUsedIPdus;
    } // private IEnumerable<IDcmIPdu> getDcmIPdus()

    private IEnumerable<IDcmIPdu> getDcmIPdus(MessageType messageType,
                                              INode dbLinNode,
                                              ILINFrame dbLinFrame,
                                              string clSuffix,
                                              ISystemManager xtSystemManager,
                                              SystemManager arSystemManager)
    {
      // LIN master node
      if (dbLinNode as ILINMasterNode != null)
      {
        // The master uses every DCM IPdu of the frame. A slave uses only the functional one and
        // its own physical one, and other node kinds get none.
        return getDcmIPdus(messageType, dbLinFrame, clSuffix, xtSystemManager, arSystemManager);
      } // if (dbLinNode as ILINMasterNode != null)

      List<IDcmIPdu> arUsedIPdus = new List<IDcmIPdu>();

      // sanity check
      if (dbLinNode as ILINSlaveNode == null)
      {
        return arUsedIPdus;
      } // if (dbNode as ILINSlaveNode == null)

      // physical request
      if (messageType == MessageType.DcmPhysReq)
      {
        // get functional IPdu
        IDcmIPdu arIPductName = arSystemManager.GetDcmIPdu(getFrameName(dbLinFrame), clSuffix);
        if (arIPductName != null)
        {
          arUsedIPdus.Add(arIPductName);
        } // if (arIPductName != null)

        // get ECU name
        string ecuName = getNodeName(dbLinNode, xtSystemManager);
        string iPductName = getFrameName(dbLinFrame) + "_" + ecuName;          
        IDcmIPdu arIPduEx = arSystemManager.GetDcmIPdu(iPductName, clSuffix);
        if (arIPduEx != null)
        {
          arUsedIPdus.Add(arIPduEx);
        } // if (arIPduEx != null)
      } // if (messageType == MessageType.DcmPhysReq)
      else
      {
        // get ECU name
        string ecuName = getNodeName(dbLinNode, xtSystemManager);
        string iPductName = getFrameName(dbLinFrame) + "_" + ecuName;

        // get node specific IPdu
        IDcmIPdu arIPdu = arSystemManager.GetDcmIPdu(iPductName, clSuffix);
        if (arIPdu != null)
        {
          arUsedIPdus.Add(arIPdu);
        } // if (arIPductName != null)
      } // if (messageType == MessageType.DcmPhysReq)
      return arUsedIPdus;
    } // private IEnumerable<IDcmIPdu> getDcmIPdus()

    // get node name
    protected override string getNodeName(INode dbLinNode)
    {
      // check for master
      if (dbLinNode as ILINMasterNode != null)
      {
        // Master names are returned unchanged even when a postfix is set. Other node names lose
        // the separator and postfix like all other names.
        return dbLinNode.Name;
      } // if (dbLINFrame as ILINMasterNode != null)

      // remove channel postfix
      if (channelPostfix == "") return dbLinNode.Name;
      return dbLinNode.Name.Substring(0, dbLinNode.Name.Length - channelPostfix.Length - 1);
    } // getNodeName()

    // get frame name
    protected override string getFrameName(IFrameOrPDU dbFrameOrPDU)
    {
      // remove channel postfix
      if (channelPostfix == "") return dbFrameOrPDU.Name;
      return dbFrameOrPDU.Name.Substring(0, dbFrameOrPDU.Name.Length - channelPostfix.Length - 1);
    } // getFrameName()

    // get signal name
    protected override string getSignalName(ISignal dbSignal)
    {
      // remove channel postfix
      string name;
      if (channelPostfix == "")
      {
        name = dbSignal.Name;
      } // if (channelPostfix == "")
      else
      {
        name = dbSignal.Name.Substring(0, dbSignal.Name.Length - channelPostfix.Length - 1);
      } // if (channelPostfix == "")

      // remove signal group signal
      int pos = name.IndexOf("__");
      // Drops everything up to and including the first "__", e.g. "Grp__Speed" gives "Speed". The
      // channel postfix is removed before this step.
      if (pos >= 0)
      {
        return name.Substring(pos + 2);
      } // if (pos >= 0)
      return name;
    } // getSignalName()

    // check for signal group
    protected string getSignalGroupName(ISignal dbSignal)
    {
      // remove channel postfix
      string name;
      if (channelPostfix == "")
      {
        name = dbSignal.Name;
      } // if (channelPostfix == "")
      else
      {
        name = dbSignal.Name.Substring(0, dbSignal.Name.Length - channelPostfix.Length - 1);
      } // if (channelPostfix == "")

      // remove signal group signal
      int pos = name.IndexOf("__");
      if (pos >= 0)
      {
        // The group name is the part before the first "__", prefixed with "SG_" unless it already
        // starts with it. For example, "Grp__Speed" and "SG_Grp__Speed" both give "SG_Grp". A name
        // without "__" belongs to no group and gives an empty string.
        return (name.StartsWith("SG_")) ? name.Substring(0, pos) : "SG_" + name.Substring(0, pos);
      } // if (pos >= 0)
      return "";
    } // getSignalGroupName()

    // get signal init value
    protected override double? getInitValue(ISignal dbSignal)
    {
      // try to find LDF attributes
      ILDFSignalSpecialValues iSignalSV = dbSignal.LDFSignalSpecialValues;
      // Returns null when the signal has no LDF special values. For byte arrays the byte array
      // init value is returned instead of InitValue.
      if (iSignalSV == null) return null; // not used

      // return init value
      return iSignalSV.IsByteArray ? (double)iSignalSV.ByteArrayInitValue : (double)iSignalSV.InitValue;
    } // getInitValue()

    private string getScheduleTableName(ILINScheduleTable dbLINScheduleTable)
    {
      // remove channel postfix
      string name;
      if (channelPostfix == "")
      {
        name = dbLINScheduleTable.Name;
      } // if (channelPostfix == "")
      else
      {
        name = dbLINScheduleTable.Name.Substring(0, dbLINScheduleTable.Name.Length - channelPostfix.Length - 1);
      } // if (channelPostfix == "")
      return name;
    } // private string getScheduleTableName()

    /// <summary>
    /// Classification that routes LIN frames through the conversion passes; see getLinMessageType.
    /// </summary>
    protected enum MessageType
    {
      Sig = 0,
      DcmPhysReq = 1,
      DcmPhysRsp = 2,
      SubstSpr = 3,
      SubstEvt = 4,
      /// <summary>
      /// Int marks helper frames and Err marks frames of an unknown type; every pass skips both.
      /// </summary>
      Int = 5, 
      Err = 6
    } // MessageType
  } // LdfConverter
} // Db2SystemDesc
