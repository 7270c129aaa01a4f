/*
 * Converts CAN network data read through the database interfaces into system description objects
 * held by SystemManager, using per-frame and per-signal attribute records from DbcAttributes4DB.
 * CreateSystemSignals works in two passes over the network's frames. The first creates or checks
 * system signals, signal groups and multiplexor signals. The second checks that each frame carries
 * every member of the groups it uses. The signal-group ISignal, mapping and ECU-registration hooks
 * find those groups in the manager by the name getSignalGroupName builds and do nothing for a
 * group that is not there, so they depend on CreateSystemSignals having run.
 * SetPduTimingAttributes derives a send type and timing for each message, may write the derived
 * send type back into the frame's attribute record, copies the timing onto the matching PDUs and
 * sets receive timeouts on signal ports; SetDcmAttributes fills in protocol and connection data on
 * diagnostic PDUs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using IIPduTiming = GenTool_CsAsrSystemDesc.Model.IIPduTiming;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;
using ByteOrder = GenTool_CsAsrSystemDesc.Model.ByteOrder;
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  /// <summary>
  /// Overrides the base converter's hooks for one attribute set. Every hook reads the inherited
  /// attributes field as DbcAttributes4DB, so the per-frame and per-signal records it uses all come
  /// from that type's GetValuesDB overloads.
  /// </summary>
  class DbcConverter4DB : DbcConverter
  {
    /// <summary>
    /// Passes a fixed OEM selector to the base class together with the attribute set; this class
    /// keeps no state of its own, so all state between calls lives in the attribute records and in
    /// the SystemManager.
    /// </summary>
    public DbcConverter4DB(DbcAttributes4DB attributes) : base(Oem.Daimler, attributes)
    {
    }
    /// <summary>
    /// Runs two separate loops over the same frames. The first loop must finish for every frame
    /// before the second starts, because the second counts group members against groups that may
    /// only be complete after later frames have been processed.
    /// </summary>
    public override void CreateSystemSignals(
      string clName,
      IDBNetwork dbNetwork,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      // First pass: only signal messages and NM user-data messages are considered; other frames
      // contribute no system signals here.
      foreach (IFrameOrPDU dbFrameOrPDU in dbNetwork.FrameOrPDUs)
      {
        if (isSignalMessage(dbFrameOrPDU) || isNmUserDataMessage(dbFrameOrPDU))
        {
          // Holds only the groups created while handling this frame. A group made in an earlier
          // frame is not in it and is found through the manager at the lookup below instead, which
          // leads to the membership-check branch rather than to adding members.
          SortedDictionary<string, ISystemSignalGroup> sortedDictionary = new SortedDictionary<string, ISystemSignalGroup>();
          foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbFrameOrPDU.MappedSignals)
          {
            // Multiplexor signals are skipped here and handled after this loop, where one system
            // signal is made per multiplexor value.
            if (!dbMappedSignal.IsMultiplexor)
            {
              ISignal signal = dbMappedSignal.Signal;
              // The same three filters (a signal must be present, must not be an update signal and
              // must not lie in the NM header bits) are applied in every pass and hook of this
              // class, so a signal skipped here is also skipped when groups are counted, mapped
              // and registered.
              if (signal != null && !isUpdateSignal(signal) && !isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
              {
                string signalName = getSignalName(dbFrameOrPDU, signal);
                // A system signal with this name already exists, for example from another frame or
                // another network using the same signal name, so it is only checked against the
                // database signal and no new one is created.
                ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(signalName);
                if (arSystemSignal != null)
                {
                  // A length mismatch is only reported; the existing system signal is kept and
                  // processing of this signal continues.
                  if ((long) signal.Bitcount != arSystemSignal.Length)
                    VConsole.WriteError("{0:D}-bit signal {1} has different length than existing {2:D}-bit system signal", (object) signal.Bitcount, (object) signalName, (object) arSystemSignal.Length);
                  // Without a data type the type check cannot be made, and the whole rest of this
                  // signal's handling, including its signal-group membership, is skipped.
                  if (arSystemSignal.DataType == null)
                    continue;
                  SubType signalSubType = getSubType(signal);
                  // Maps the existing signal's data type onto the same subtype scale that
                  // getSubType uses. For example, an IRealType with Double encoding gives
                  // RealDouble, and any type that is not Boolean, Integer or a Single or Double
                  // real falls through to String.
                  Converter.SubType systemSignalSubType = (object) arSystemSignal.DataType is IBooleanType ? Converter.SubType.Boolean : ((object) arSystemSignal.DataType is IIntegerType ? Converter.SubType.Integer : ((object) arSystemSignal.DataType is IRealType && (arSystemSignal.DataType as IRealType).Encoding == RealTypeEncoding.Single ? Converter.SubType.RealSingle : ((object) arSystemSignal.DataType is IRealType && (arSystemSignal.DataType as IRealType).Encoding == RealTypeEncoding.Double ? Converter.SubType.RealDouble : Converter.SubType.String)));
                  if (signalSubType != systemSignalSubType)
                    VConsole.WriteError("{0} signal {1} has different type than existing {2} system signal", (object) getSubTypeName(signalSubType), (object) signalName, (object) getSubTypeName(systemSignalSubType));
                }
                else
                {
                  // Names of the data type and the literal are derived from the signal name, e.g.
                  // a signal Speed gets data type DT_Speed and literal C_Speed.
                  string packageName = "DT_" + signalName;
                  string elemName = "C_" + signalName;
                  IPrimitiveType primitiveType = (IPrimitiveType) null;
                  IValueSpecification valueSpecification = (IValueSpecification) null;
                  // Both real encodings share one real type and literal here, so RealSingle and
                  // RealDouble signals are created the same way.
                  switch (getSubType(signal))
                  {
                    case Converter.SubType.Boolean:
                      primitiveType = (IPrimitiveType) arSystemManager.GetBooleanType(packageName);
                      valueSpecification = (IValueSpecification) arSystemManager.GetBooleanLiteral(elemName);
                      break;
                    case Converter.SubType.Integer:
                      primitiveType = (IPrimitiveType) arSystemManager.GetIntegerType(packageName);
                      valueSpecification = (IValueSpecification) arSystemManager.GetIntegerLiteral(elemName);
                      break;
                    case Converter.SubType.RealSingle:
                    case Converter.SubType.RealDouble:
                      primitiveType = (IPrimitiveType) arSystemManager.GetRealType(packageName);
                      valueSpecification = (IValueSpecification) arSystemManager.GetRealLiteral(elemName);
                      break;
                    default:
                      primitiveType = (IPrimitiveType) arSystemManager.GetStringType(packageName);
                      valueSpecification = (IValueSpecification) arSystemManager.GetStringLiteral(elemName);
                      break;
                  }
                  // If the type or the system signal cannot be created, the signal is skipped
                  // entirely, including its group membership.
                  if (primitiveType != null)
                  {
                    arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, signalName, signal.Comment, primitiveType, valueSpecification, (long) signal.Bitcount);
                    if (arSystemSignal == null)
                      continue;
                  }
                  else
                    continue;
                }
                // The signal's FlexKomSigName attribute decides group membership. An empty value
                // or one equal to the signal's own name means the signal stands alone and joins no
                // group.
                DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
                if (!(valuesDb.FlexKomSigName == "") && !(valuesDb.FlexKomSigName == signalName))
                {
                  string name = getSignalGroupName(valuesDb.FlexKomSigName);
                  ISystemSignalGroup systemSignalGroup;
                  // First time this group is met in the current frame: either it already exists in
                  // the manager or it is created now and cached for the frame's remaining signals.
                  if (!sortedDictionary.TryGetValue(name, out systemSignalGroup))
                  {
                    // A group found in the manager was created earlier, so this signal is only
                    // checked for membership and then skipped. Members are therefore added only
                    // while processing the frame that created the group, and a signal missing from
                    // it is reported, not added.
                    systemSignalGroup = arSystemManager.GetSystemSignalGroup(name);
                    if (systemSignalGroup != null)
                    {
                      if (!systemSignalGroup.ContainsSystemSignal(arSystemSignal))
                        VConsole.WriteError("Signal group signal {0}.{1} is not contained in existing signal group", (object) name, (object) signalName);
                      continue;
                    }
                    // If group creation fails the signal is skipped; the group name is not cached,
                    // so the next member of the same group in this frame tries to create it again.
                    systemSignalGroup = arSystemManager.CreateSystemSignalGroup(PACKAGE_SYSTEMSIGNAL, name, valuesDb.FlexKomComment);
                    if (systemSignalGroup != null)
                      sortedDictionary.Add(name, systemSignalGroup);
                    else
                      continue;
                  }
                  // Reached both for a group just created and for one cached earlier in this
                  // frame, so every member in the creating frame is added.
                  addSystemSignal(systemSignalGroup, arSystemSignal);
                }
              }
            }
          }
          // Multiplexor system signals are made only when the frame has exactly one multiplexor;
          // frames with none or with several get none here.
          if (dbFrameOrPDU.MultiplexorSignals.Count == 1U)
          {
            IMappedSignal multiplexorSignal = dbFrameOrPDU.MultiplexorSignals[0U];
            ISignal multiplexorDbSignal = multiplexorSignal.Signal;
            if (multiplexorDbSignal != null)
            {
              foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) multiplexorSignal.MultiplexedSignals)
              {
                ISignal multiplexedDbSignal = dbMappedSignal.Signal;
                if (multiplexedDbSignal != null && !isUpdateSignal(multiplexedDbSignal))
                {
                  // Makes one system signal per multiplexor value a multiplexed signal uses, named
                  // from the multiplexor's signal name plus getMultiplexorSuffix. The existence
                  // check stops a second multiplexed signal with the same value from creating the
                  // same signal twice.
                  foreach (long multiplexorValue in getMultiplexorValues(dbMappedSignal))
                  {
                    string multiplexorSignalName = getSignalName(dbFrameOrPDU, multiplexorDbSignal);
                    string name = multiplexorSignalName + getMultiplexorSuffix(multiplexorDbSignal, new long?(multiplexorValue));
                    if (arSystemManager.GetSystemSignal(name) == null)
                    {
                      createMultiplexorSystemSignal(dbFrameOrPDU, multiplexorDbSignal, name, multiplexorValue, arSystemManager);
                    }
                  }
                }
              }
            }
          }
        }
      }
      // Second pass: walks the same frames again to check that each frame maps every member of the
      // groups it refers to.
      foreach (IFrameOrPDU dbFrameOrPDU in dbNetwork.FrameOrPDUs)
      {
        if (isSignalMessage(dbFrameOrPDU) || isNmUserDataMessage(dbFrameOrPDU))
        {
          // Keys are multiplexor values, with -1 standing for signals without a unique value; each
          // inner dictionary counts how many of a group's members appear under that key.
          SortedDictionary<long, Dictionary<ISystemSignalGroup, int>> sortedDictionary = new SortedDictionary<long, Dictionary<ISystemSignalGroup, int>>();
          foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbFrameOrPDU.MappedSignals)
          {
            if (!dbMappedSignal.IsMultiplexor)
            {
              ISignal signal = dbMappedSignal.Signal;
              if (signal != null && !isUpdateSignal(signal) && !isNmSignal(dbFrameOrPDU, dbMappedSignal.Startbit))
              {
                string signalName = getSignalName(dbFrameOrPDU, signal);
                DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
                if (!(valuesDb.FlexKomSigName == "") && !(valuesDb.FlexKomSigName == signalName))
                {
                  string systemSignalGroupName = getSignalGroupName(valuesDb.FlexKomSigName);
                  ISystemSignalGroup systemSignalGroup = arSystemManager.GetSystemSignalGroup(systemSignalGroupName);
                  if (systemSignalGroup != null)
                  {
                    // A signal with no unique multiplexor value, such as a signal in a frame
                    // without a multiplexor, is counted in the -1 bucket.
                    long? multiplexorValue = getUniqueMultiplexorValue(dbMappedSignal);
                    if (!multiplexorValue.HasValue)
                      multiplexorValue = new long?(-1L);
                    if (!sortedDictionary.ContainsKey(multiplexorValue.Value))
                      sortedDictionary.Add(multiplexorValue.Value, new Dictionary<ISystemSignalGroup, int>());
                    if (!sortedDictionary[multiplexorValue.Value].ContainsKey(systemSignalGroup))
                      sortedDictionary[multiplexorValue.Value].Add(systemSignalGroup, 0);
                    // E.g. three members of group G under multiplexor value 2 give a count of 3 in
                    // the entry for key 2 and group G.
                    sortedDictionary[multiplexorValue.Value][systemSignalGroup]++;
                  }
                }
              }
            }
          }
          // The sorted keys make the reports appear in ascending multiplexor order, with the -1
          // bucket first.
          foreach (KeyValuePair<long, Dictionary<ISystemSignalGroup, int>> keyValuePair in sortedDictionary)
          {
            foreach (KeyValuePair<ISystemSignalGroup, int> groupCount in keyValuePair.Value)
            {
              // Only counts below the group's size are reported. E.g. a group of 4 signals of
              // which 3 appear under value 2 gives "Multiplexed message M(0x02) contains only 3 of
              // 4 signals".
              if (groupCount.Value < groupCount.Key.SystemSignals.Count)
              {
                // The wording depends on the frame: no multiplexor at all gives the plain message
                // text, a real multiplexor value is printed in hex, and the -1 bucket is printed
                // as (-).
                if (dbFrameOrPDU.MultiplexorSignals.Count == 0U)
                  VConsole.WriteError("Message {0} contains only {1:D} of {2:D} signals of signal group {3}", (object) dbFrameOrPDU.Name, (object) groupCount.Value, (object) groupCount.Key.SystemSignals.Count, (object) groupCount.Key.ShortName);
                else if (keyValuePair.Key >= 0L)
                  VConsole.WriteError("Multiplexed message {0}(0x{1:X2}) contains only {2:D} of {3:D} signals of signal group {4}", (object) dbFrameOrPDU.Name, (object) keyValuePair.Key, (object) groupCount.Value, (object) groupCount.Key.SystemSignals.Count, (object) groupCount.Key.ShortName);
                else
                  VConsole.WriteError("Multiplexed message {0}(-) contains only {1:D} of {2:D} signals of signal group {3}", (object) dbFrameOrPDU.Name, (object) groupCount.Value, (object) groupCount.Key.SystemSignals.Count, (object) groupCount.Key.ShortName);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds one ISignal per signal group to a signal PDU and maps it at the group's start position.
    /// A group is handled only when the member signal already has its own mapping in this PDU, so
    /// nothing happens unless member mappings are already present.
    /// </summary>
    protected override void createSignalGroupISignals(
      ICANFrame dbCanFrame,
      ISignalIPdu arSignalIPdu,
      string frSuffix,
      IPhysicalChannel arPhysicalChannel,
      SystemManager arSystemManager)
    {
      foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbCanFrame.MappedSignals)
      {
        if (!dbMappedSignal.IsMultiplexor)
        {
          ISignal signal = dbMappedSignal.Signal;
          if (signal != null && !isUpdateSignal(signal) && !isNmSignal((IFrameOrPDU) dbCanFrame, dbMappedSignal.Startbit))
          {
            string signalName = getSignalName((IFrameOrPDU) dbCanFrame, signal);
            DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
            // Besides the group-name filter, the group needs a FlexKomSigStartPos value, because
            // that position, not the member's start bit, is where the group is mapped.
            if (!(valuesDb.FlexKomSigName == "") && !(valuesDb.FlexKomSigName == signalName) && valuesDb.FlexKomSigStartPos.HasValue && arSignalIPdu.GetISignalToIPduMapping(signalName) != null)
            {
              string name = getSignalGroupName(valuesDb.FlexKomSigName);
              ISystemSignalGroup systemSignalGroup = arSystemManager.GetSystemSignalGroup(name);
              // The GetISignal check keeps this to one ISignal per group and frame suffix: the
              // first qualifying member creates it and its mapping, and later members of the same
              // group skip it.
              if (systemSignalGroup != null && arSystemManager.GetISignal(name, frSuffix) == null)
              {
                IISignal element = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, name, frSuffix, "", systemSignalGroup);
                // FlexKomIsMotorola selects most-significant-byte-first order; otherwise the group
                // is mapped as most-significant-byte-last.
                if (element != null)
                  arSignalIPdu.CreateISignalToIPduMapping(name, "", valuesDb.FlexKomIsMotorola ? ByteOrder.MostSignificantByteFirst : ByteOrder.MostSignificantByteLast, element, valuesDb.FlexKomSigStartPos.Value, null);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Multiplexed variant: each group is mapped into the multiplexed part PDU chosen by the member
    /// signal's multiplexor value. One ISignal is shared across parts, and each part gets at most
    /// one mapping for it.
    /// </summary>
    protected override void createSignalGroupISignalsMx(
      ICANFrame dbCanFrame,
      IMultiplexedIPdu arMultiplexedIPdu,
      string frSuffix,
      SystemManager arSystemManager)
    {
      foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbCanFrame.MappedSignals)
      {
        if (!dbMappedSignal.IsMultiplexor)
        {
          ISignal signal = dbMappedSignal.Signal;
          if (signal != null && !isUpdateSignal(signal) && !isNmSignal((IFrameOrPDU) dbCanFrame, dbMappedSignal.Startbit))
          {
            string signalName = getSignalName((IFrameOrPDU) dbCanFrame, signal);
            DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
            if (!(valuesDb.FlexKomSigName == "") && !(valuesDb.FlexKomSigName == signalName) && valuesDb.FlexKomSigStartPos.HasValue)
            {
              string name = getSignalGroupName(valuesDb.FlexKomSigName);
              ISystemSignalGroup systemSignalGroup = arSystemManager.GetSystemSignalGroup(name);
              if (systemSignalGroup != null)
              {
                // The value is null when the signal has no unique multiplexor value; the part
                // lookup result is used only when it is not null.
                long? multiplexorValue = getUniqueMultiplexorValue(dbMappedSignal);
                ISignalIPdu multiplexedPartIpdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(multiplexorValue);
                if (multiplexedPartIpdu != null)
                {
                  // An existing ISignal is reused for another part, but if this part already maps
                  // it the member is skipped. E.g. members of group G in parts 1 and 2 give one
                  // ISignal G with two mappings.
                  IISignal element = arSystemManager.GetISignal(name, frSuffix);
                  if (element == null)
                  {
                    element = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, name, frSuffix, "", systemSignalGroup);
                    if (element == null)
                      continue;
                  }
                  else if (multiplexedPartIpdu.GetISignalToIPduMapping(name) != null)
                    continue;
                  multiplexedPartIpdu.CreateISignalToIPduMapping(name, "", valuesDb.FlexKomIsMotorola ? ByteOrder.MostSignificantByteFirst : ByteOrder.MostSignificantByteLast, element, valuesDb.FlexKomSigStartPos.Value, null);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Registers the ECU that owns the connector with the group ISignal of each group that has a
    /// member received by this node. RegisterEcu is called once per qualifying member, so a group
    /// with several received members is registered several times.
    /// </summary>
    protected override void registerSignalGroupISignalsRxEcu(
      string clName,
      ICANFrame dbRxCanFrame,
      ICANNode dbCanNode,
      ICommunicationConnector arCommunicationConnector,
      string frSuffix,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      IEcuInstance parent = arCommunicationConnector.Parent;
      foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbRxCanFrame.MappedSignals)
      {
        if (!dbMappedSignal.IsMultiplexor && receivedByNode(dbMappedSignal, dbCanNode))
        {
          ISignal signal = dbMappedSignal.Signal;
          if (signal != null && !isUpdateSignal(signal) && !isNmSignal((IFrameOrPDU) dbRxCanFrame, dbMappedSignal.Startbit))
          {
            string signalName = getSignalName((IFrameOrPDU) dbRxCanFrame, signal);
            DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
            if (!(valuesDb.FlexKomSigName == "") && !(valuesDb.FlexKomSigName == signalName))
            {
              IISignal iSignal = arSystemManager.GetISignal(getSignalGroupName(valuesDb.FlexKomSigName), frSuffix);
              if (iSignal != null)
                iSignal.RegisterEcu(parent);
            }
          }
        }
      }
    }

    /// <summary>
    /// Delegates to the non-multiplexed version; group ISignals are looked up by group name and
    /// frame suffix alone, so the multiplexed PDU is not needed.
    /// </summary>
    protected override void registerSignalGroupISignalsRxEcuMx(
      string clName,
      ICANFrame dbRxCanFrame,
      IMultiplexedIPdu arMultiplexedIPdu,
      ICANNode dbCanNode,
      ICommunicationConnector arCommunicationConnector,
      string frSuffix,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      this.registerSignalGroupISignalsRxEcu(clName, dbRxCanFrame, dbCanNode, arCommunicationConnector, frSuffix, xtSystemManager, arSystemManager);
    }

    /// <summary>
    /// Same as the receive variant except that there is no receivedByNode filter: every group
    /// referred to by a member of the transmitted frame is registered for the node's ECU.
    /// </summary>
    protected override void registerSignalGroupISignalsTxEcu(
      string clName,
      ICANFrame dbTxCanFrame,
      ICANNode dbCanNode,
      ICommunicationConnector arCommunicationConnector,
      string frSuffix,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      IEcuInstance parent = arCommunicationConnector.Parent;
      foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbTxCanFrame.MappedSignals)
      {
        if (!dbMappedSignal.IsMultiplexor)
        {
          ISignal signal = dbMappedSignal.Signal;
          if (signal != null && !isUpdateSignal(signal) && !isNmSignal((IFrameOrPDU) dbTxCanFrame, dbMappedSignal.Startbit))
          {
            string signalName = getSignalName((IFrameOrPDU) dbTxCanFrame, signal);
            DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
            if (!(valuesDb.FlexKomSigName == "") && !(valuesDb.FlexKomSigName == signalName))
            {
              IISignal iSignal = arSystemManager.GetISignal(getSignalGroupName(valuesDb.FlexKomSigName), frSuffix);
              if (iSignal != null)
                iSignal.RegisterEcu(parent);
            }
          }
        }
      }
    }

    /// <summary>
    /// Delegates to the non-multiplexed transmit registration, ignoring the multiplexed PDU for the
    /// same reason as the receive variant.
    /// </summary>
    protected override void registerSignalGroupISignalsTxEcuMx(
      string clName,
      ICANFrame dbTxCanFrame,
      IMultiplexedIPdu arMultiplexedIPdu,
      ICANNode dbCanNode,
      ICommunicationConnector arCommunicationConnector,
      string frSuffix,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      this.registerSignalGroupISignalsTxEcu(clName, dbTxCanFrame, dbCanNode, arCommunicationConnector, frSuffix, xtSystemManager, arSystemManager);
    }

    /// <summary>
    /// For each signal or NM frame, settles the message send type, builds cyclic and event-driven
    /// timing for the true and false transmission modes, applies it to every matching PDU and then
    /// sets receive timeouts on the signal ports of receiving ECUs.
    /// </summary>
    public override void SetPduTimingAttributes(
      ICANBus dbCanBus,
      ICanCluster arCanCluster,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      // PDUs are looked up by frame name plus this suffix, e.g. cluster CAN1 gives the suffix
      // __CAN1.
      string shortNameSuffix = "__" + arCanCluster.ShortName;
      IPhysicalChannel physicalChannel = arCanCluster.PhysicalChannels[0];
      foreach (ICANFrame canFrame in (IEnumerable<ICANFrame>) dbCanBus.CANFrames)
      {
        DbcAttrCanFrameDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(canFrame);
        if (valuesDb.IsSigMessageAR3 || isNmUserDataMessage(canFrame))
        {
          MessageType messageType = valuesDb.MessageType;
          // When the frame itself has no send type, one is derived from its signals. Only the
          // first signal seen for each signal send type is kept as a timing source.
          if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.none)
          {
            ISignal cyclicSignal = (ISignal) null;
            ISignal spontanSignal = (ISignal) null;
            ISignal cyclicIfActiveSignal = (ISignal) null;
            ISignal cyclicAndSpontanSignal = (ISignal) null;
            ISignal cyclicIfActiveFastSignal = (ISignal) null;
            ISignal repeatOnDemandSignal = (ISignal) null;
            foreach (IMappedSignal dbSignal in (IEnumerable<IMappedSignal>) canFrame.MappedSignals)
            {
              ISignal mappedDbSignal = dbSignal.Signal;
              if (mappedDbSignal != null && !isUpdateSignal(mappedDbSignal))
              {
                DbcAttrSignalDB valuesDb2 = ((DbcAttributes4DB) attributes).GetValuesDB(mappedDbSignal);
                if (valuesDb2.GenSigSendTypeDB == SigSendTypeDB.cyclicX && cyclicSignal == null)
                  cyclicSignal = mappedDbSignal;
                if (valuesDb2.GenSigSendTypeDB == SigSendTypeDB.spontanX && spontanSignal == null)
                  spontanSignal = mappedDbSignal;
                if (valuesDb2.GenSigSendTypeDB == SigSendTypeDB.cyclicIfActiveX && cyclicIfActiveSignal == null)
                  cyclicIfActiveSignal = mappedDbSignal;
                if (valuesDb2.GenSigSendTypeDB == SigSendTypeDB.cyclicAndSpontanWithDelay && cyclicAndSpontanSignal == null)
                  cyclicAndSpontanSignal = mappedDbSignal;
                if (valuesDb2.GenSigSendTypeDB == SigSendTypeDB.cyclicIfActiveFast && cyclicIfActiveFastSignal == null)
                  cyclicIfActiveFastSignal = mappedDbSignal;
                if (valuesDb2.GenSigSendTypeDB == SigSendTypeDB.cyclicWithRepeatOnDemand && repeatOnDemandSignal == null)
                  repeatOnDemandSignal = mappedDbSignal;
              }
            }
            ISignal timingSignal = (ISignal) null;
            // Picks the send type by a fixed priority. E.g. a frame with one cyclicX and one
            // spontanX signal and no cyclicAndSpontanWithDelay signal becomes
            // cyclicAndSpontanWithDelay and takes its timing from the cyclic signal.
            if (cyclicAndSpontanSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.cyclicAndSpontanWithDelay;
              timingSignal = cyclicAndSpontanSignal;
            }
            else if (cyclicSignal != null && spontanSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.cyclicAndSpontanWithDelay;
              timingSignal = cyclicSignal;
            }
            else if (cyclicIfActiveFastSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.cyclicIfActiveFast;
              timingSignal = cyclicIfActiveFastSignal;
            }
            else if (cyclicSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.cyclicX;
              timingSignal = cyclicSignal;
            }
            else if (spontanSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.spontanX;
              timingSignal = spontanSignal;
            }
            else if (cyclicIfActiveSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.cyclicIfActiveX;
              timingSignal = cyclicIfActiveSignal;
            }
            else if (repeatOnDemandSignal != null)
            {
              valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.cyclicWithRepeatOnDemand;
              timingSignal = repeatOnDemandSignal;
            }
            // The derived send type and cycle times are written into the frame's attribute record.
            // Everything below, including setPduTimingAttributes and any later reader of that
            // record, sees these values.
            if (timingSignal != null)
            {
              DbcAttrSignalDB valuesDb3 = ((DbcAttributes4DB) attributes).GetValuesDB(timingSignal);
              VConsole.WriteInfo("DBC message {0} takes timing data from signal {1}", (object) canFrame.Name, (object) timingSignal.Name);
              valuesDb.GenMsgCycleTime = valuesDb3.GenSigCycleTime;
              valuesDb.GenMsgCycleTimeActive = new long?(valuesDb3.GenSigCycleTimeActive);
            }
          }
          // NM frames are forced to no send type and lose their delay time, so no timing values
          // are built for them below and no minimum delay is set on their PDUs.
          if (messageType == MessageType.Nm)
          {
            valuesDb.GenMsgSendTypeDB = MsgSendTypeDB.none;
            valuesDb.GenMsgDelayTime = new long?();
          }
          // Collects offset, period, repetition count and repetition period for the true and false
          // transmission modes; a value left null means that timing part is not written.
          long? timeOffsetTrue = new long?();
          long? timePeriodTrue = new long?();
          long? repetitionsTrue = new long?();
          long? repetitionPeriodTrue = new long?();
          long? timeOffsetFalse = new long?();
          long? timePeriodFalse = new long?();
          long? repetitionsFalse = new long?();
          long? repetitionPeriodFalse = new long?();
          // Maps each message send type onto timing parts. E.g. cyclicX gives only a true-mode
          // cycle, whose offset is the start delay and whose period is the cycle time.
          if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicX)
          {
            timeOffsetTrue = valuesDb.GenMsgStartDelayTime;
            timePeriodTrue = new long?(valuesDb.GenMsgCycleTime);
          }
          else if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.spontanX)
          {
            // Spontaneous sending has no cycle: zero repetitions, with the repetition period taken
            // from the delay time.
            repetitionsTrue = new long?(0L);
            repetitionPeriodTrue = valuesDb.GenMsgDelayTime;
          }
          else if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveX)
          {
            // Cyclic-if-active uses the active cycle time in true mode; in false mode it repeats
            // GenMsgNrOfRepetition times at the normal cycle time.
            timePeriodTrue = valuesDb.GenMsgCycleTimeActive;
            repetitionsFalse = getNumberOfRepetitions(valuesDb.GenMsgNrOfRepetition);
            repetitionPeriodFalse = new long?(valuesDb.GenMsgCycleTime);
          }
          else if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicAndSpontanWithDelay)
          {
            timeOffsetTrue = valuesDb.GenMsgStartDelayTime;
            timePeriodTrue = new long?(valuesDb.GenMsgCycleTime);
            repetitionsTrue = new long?(0L);
            repetitionPeriodTrue = valuesDb.GenMsgDelayTime;
          }
          else if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveFast)
          {
            timeOffsetTrue = valuesDb.GenMsgStartDelayTime;
            timePeriodTrue = valuesDb.GenMsgCycleTimeActive;
            timeOffsetFalse = valuesDb.GenMsgStartDelayTime;
            timePeriodFalse = new long?(valuesDb.GenMsgCycleTime);
          }
          else if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicWithRepeatOnDemand)
          {
            repetitionsTrue = getNumberOfRepetitions(valuesDb.GenMsgNrOfRepetition);
            repetitionPeriodTrue = new long?(valuesDb.GenMsgCycleTime);
          }
          else if (valuesDb.GenMsgSendTypeDB != MsgSendTypeDB.none)
            continue;
          // These defaults matter: setPduTimingAttributes reads the offset and repetition count
          // with .Value whenever the matching period is present, so a present period must always
          // come with an offset and a repetition count.
          if (timePeriodTrue.HasValue && !timeOffsetTrue.HasValue)
            timeOffsetTrue = new long?(0L);
          if (timePeriodFalse.HasValue && !timeOffsetFalse.HasValue)
            timeOffsetFalse = new long?(0L);
          if (repetitionPeriodTrue.HasValue && !repetitionsTrue.HasValue)
            repetitionsTrue = new long?(0L);
          if (repetitionPeriodFalse.HasValue && !repetitionsFalse.HasValue)
            repetitionsFalse = new long?(0L);
          // A zero true-mode period is kept but reported, with the warning naming the attribute
          // that supplied it.
          if (timePeriodTrue.HasValue && timePeriodTrue.Value == 0L)
          {
            if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicX || valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveX || valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicAndSpontanWithDelay)
            {
              VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTime value of 0", (object) canFrame.Name);
              VConsole.AppndWarning("SignalIPdu.CyclicTiming.RepeatingTime will be 0");
            }
            else if (valuesDb.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveFast)
            {
              VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTimeActive value of 0", (object) canFrame.Name);
              VConsole.AppndWarning("SignalIPdu.CyclicTiming.RepeatingTime will be 0");
            }
          }
          // Timing goes to one signal PDU, to every part of a multiplexed PDU, or to each
          // non-repeated user-data PDU of an NM PDU, depending on the message type.
          if (messageType == MessageType.Sig || messageType == MessageType.SigJ1939)
          {
            ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu(canFrame.Name, shortNameSuffix);
            if (arSignalIPdu == null)
              continue;
            this.setPduTimingAttributes(canFrame, valuesDb, timeOffsetTrue, timePeriodTrue, repetitionsTrue, repetitionPeriodTrue, timeOffsetFalse, timePeriodFalse, repetitionsFalse, repetitionPeriodFalse, arSignalIPdu);
          }
          else if (messageType == MessageType.Mx)
          {
            IMultiplexedIPdu multiplexedIpdu = arSystemManager.GetMultiplexedIPdu(canFrame.Name, shortNameSuffix);
            if (multiplexedIpdu == null)
              continue;
            // Every dynamic alternative and the static part receive the same timing. A static part
            // without an IPdu makes the loop continue, which also skips the timeout section for
            // this frame.
            if (multiplexedIpdu.DynamicPart != null)
            {
              foreach (IDynamicPartAlternative dynamicPartAlternative in multiplexedIpdu.DynamicPart.DynamicPartAlternatives)
              {
                ISignalIPdu ipdu = dynamicPartAlternative.IPdu;
                if (ipdu != null)
                  this.setPduTimingAttributes(canFrame, valuesDb, timeOffsetTrue, timePeriodTrue, repetitionsTrue, repetitionPeriodTrue, timeOffsetFalse, timePeriodFalse, repetitionsFalse, repetitionPeriodFalse, ipdu);
              }
            }
            if (multiplexedIpdu.StaticPart != null)
            {
              ISignalIPdu ipdu = multiplexedIpdu.StaticPart.IPdu;
              if (ipdu == null)
                continue;
              this.setPduTimingAttributes(canFrame, valuesDb, timeOffsetTrue, timePeriodTrue, repetitionsTrue, repetitionPeriodTrue, timeOffsetFalse, timePeriodFalse, repetitionsFalse, repetitionPeriodFalse, ipdu);
            }
          }
          else if (messageType == MessageType.Nm)
          {
            INmPdu nmPdu = arSystemManager.GetNmPdu(canFrame.Name, shortNameSuffix);
            if (nmPdu == null)
              continue;
            foreach (INmUserData nmUserData in nmPdu.NmUserDatas)
            {
              if (!nmUserData.Repeated)
              {
                ISignalIPdu data = nmUserData.Data;
                if (data != null)
                  this.setPduTimingAttributes(canFrame, valuesDb, timeOffsetTrue, timePeriodTrue, repetitionsTrue, repetitionPeriodTrue, timeOffsetFalse, timePeriodFalse, repetitionsFalse, repetitionPeriodFalse, data);
              }
            }
          }
          // Receive timeouts: for each non-multiplexor signal, each CAN node that receives the
          // signal but does not transmit the frame gets the timeout configured for that node.
          foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) canFrame.MappedSignals)
          {
            if (!dbMappedSignal.IsMultiplexor)
            {
              ISignal signal = dbMappedSignal.Signal;
              if (signal != null && !isUpdateSignal(signal))
              {
                string signalName = getSignalName((IFrameOrPDU) canFrame, signal);
                DbcAttrSignalDB valuesDb4 = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
                foreach (INodeRxSignal nodeRxSignal in (IEnumerable<INodeRxSignal>) dbMappedSignal.NodeRxSignals)
                {
                  if (nodeRxSignal.Node != null && nodeRxSignal.Node is ICANNode)
                  {
                    ICANNode node = (ICANNode) nodeRxSignal.Node;
                    if (canFrame.TxCANNodes.GetCANNodeByName(node.Name) == null)
                    {
                      string nodeName = getNodeName((INode) node, xtSystemManager);
                      // Skipped when the node's gateway routes this frame or this signal, or when
                      // no per-ECU timeout is configured for the node.
                      if (!xtSystemManager.IsGatewayRoutingCanRxApplPdu(nodeName, arCanCluster.ShortName, canFrame.Name) && !xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, arCanCluster.ShortName, canFrame.Name, signalName) && valuesDb4.GenSigTimeoutTime_Ecu != null && valuesDb4.GenSigTimeoutTime_Ecu.ContainsKey(nodeName))
                      {
                        long timeout = valuesDb4.GenSigTimeoutTime_Ecu[nodeName];
                        IEcuInstance ecuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, nodeName);
                        if (ecuInstance != null)
                        {
                          // The connector is named CN_ plus the cluster name; the AR32 flag
                          // chooses the CAN-specific getter over the general one.
                          string connectorName = "CN_" + arCanCluster.ShortName;
                          ICommunicationConnector communicationConnector;
                          if (arSystemManager.AR32)
                            communicationConnector = ecuInstance.GetCanCommunicationConnector(connectorName);
                          else
                            communicationConnector = ecuInstance.GetCommunicationConnector(connectorName);
                          if (communicationConnector != null)
                          {
                            if (messageType == MessageType.Sig || messageType == MessageType.SigJ1939)
                            {
                              // Port names follow SP_<signal>__<pdu>_Rx, e.g. SP_Speed__Msg_Rx. A
                              // timeout of 500 is stored as 0.5; a missing port is silently
                              // skipped.
                              string portName = "SP_" + signalName + "__" + canFrame.Name + "_Rx";
                              ISignalPort signalPort = communicationConnector.GetSignalPort(portName);
                              if (signalPort != null)
                                signalPort.Timeout = new double?((double) timeout / 1000.0);
                            }
                            else if (messageType == MessageType.Mx)
                            {
                              IMultiplexedIPdu multiplexedIpdu = arSystemManager.GetMultiplexedIPdu(canFrame.Name, shortNameSuffix);
                              if (multiplexedIpdu != null)
                              {
                                long? multiplexorValue = getUniqueMultiplexorValue(dbMappedSignal);
                                ISignalIPdu multiplexedPartIpdu = multiplexedIpdu.GetMultiplexedPartIPdu(multiplexorValue);
                                if (multiplexedPartIpdu != null)
                                {
                                  // For a multiplexed signal, the multiplexor's port in the same
                                  // part PDU gets the timeout too. If the multiplexor or its port
                                  // cannot be found, continue moves on to the next receiving node
                                  // and the signal's own port is not set for this node.
                                  if (dbMappedSignal.IsMultiplexed)
                                  {
                                    IMappedSignal multiplexor = dbMappedSignal.Multiplexor;
                                    if (multiplexor == null)
                                      continue;
                                    ISignal multiplexorDbSignal = multiplexor.Signal;
                                    if (multiplexorDbSignal == null)
                                      continue;
                                    string multiplexorSignalName = getSignalName((IFrameOrPDU) canFrame, multiplexorDbSignal);
                                    string name = "SP_" + multiplexorSignalName + "__" + multiplexedPartIpdu.ShortName + "_Rx";
                                    ISignalPort signalPort = communicationConnector.GetSignalPort(name);
                                    if (signalPort == null)
                                      continue;
                                    signalPort.Timeout = new double?((double) timeout / 1000.0);
                                  }
                                  string partPortName = "SP_" + signalName + "__" + multiplexedPartIpdu.ShortName + "_Rx";
                                  ISignalPort signalPort1 = communicationConnector.GetSignalPort(partPortName);
                                  if (signalPort1 != null)
                                    signalPort1.Timeout = new double?((double) timeout / 1000.0);
                                }
                              }
                            }
                            else if (messageType == MessageType.Nm)
                            {
                              INmPdu nmPdu = arSystemManager.GetNmPdu(canFrame.Name, shortNameSuffix);
                              if (nmPdu != null)
                              {
                                foreach (INmUserData nmUserData in nmPdu.NmUserDatas)
                                {
                                  if (!nmUserData.Repeated)
                                  {
                                    ISignalIPdu data = nmUserData.Data;
                                    if (data != null)
                                    {
                                      string portName = "SP_" + signalName + "__" + data.ShortName + "_Rx";
                                      ISignalPort signalPort = communicationConnector.GetSignalPort(portName);
                                      if (signalPort != null)
                                        signalPort.Timeout = new double?((double) timeout / 1000.0);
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
      // Runs after all frames and sets the same period on every ECU instance the manager holds,
      // not only the ECUs on this bus.
      foreach (IEcuInstance ecuInstance in arSystemManager.EcuInstances)
        ecuInstance.ComProcessingPeriod = 0.001;
    }

    /// <summary>
    /// Writes the timing values onto one signal PDU, then sets each signal mapping's transfer
    /// property, checks signal cycle times against the message and adds change conditions for
    /// cyclic-if-active messages. PDUs without a timing specification are left untouched.
    /// </summary>
    private void setPduTimingAttributes(
      ICANFrame dbCanFrame,
      DbcAttrCanFrameDB attrCanFrame,
      long? txModeTrue_TimeOffsetFactor,
      long? txModeTrue_TimePeriodFactor,
      long? txModeTrue_NumberOfRepetitions,
      long? txModeTrue_RepetitionPeriodFactor,
      long? txModeFalse_TimeOffsetFactor,
      long? txModeFalse_TimePeriodFactor,
      long? txModeFalse_NumberOfRepetitions,
      long? txModeFalse_RepetitionPeriodFactor,
      ISignalIPdu arSignalIPdu)
    {
      IIPduTiming ipduTimingSpecification = arSignalIPdu.IPduTimingSpecification;
      if (ipduTimingSpecification == null)
        return;
      // Each value is divided by 1000, e.g. a period of 20 becomes 0.02. The offset is read with
      // .Value, which relies on the caller having defaulted it to 0 whenever a period is present.
      if (txModeTrue_TimePeriodFactor.HasValue)
      {
        ipduTimingSpecification.CyclicTiming.RepeatingTime.Value = new double?((double) txModeTrue_TimePeriodFactor.Value / 1000.0);
        ipduTimingSpecification.CyclicTiming.StartingTime.Value = new double?((double) txModeTrue_TimeOffsetFactor.Value / 1000.0);
      }
      if (txModeTrue_RepetitionPeriodFactor.HasValue)
      {
        ipduTimingSpecification.EventControlledTiming.NumberOfRepeats = new long?(txModeTrue_NumberOfRepetitions.Value);
        ipduTimingSpecification.EventControlledTiming.RepetitionPeriod.Value = new double?((double) txModeTrue_RepetitionPeriodFactor.Value / 1000.0);
      }
      if (txModeFalse_TimePeriodFactor.HasValue)
      {
        ipduTimingSpecification.TxModeFalse.CyclicTiming.RepeatingTime.Value = new double?((double) txModeFalse_TimePeriodFactor.Value / 1000.0);
        ipduTimingSpecification.TxModeFalse.CyclicTiming.StartingTime.Value = new double?((double) txModeFalse_TimeOffsetFactor.Value / 1000.0);
      }
      if (txModeFalse_RepetitionPeriodFactor.HasValue)
      {
        ipduTimingSpecification.TxModeFalse.EventControlledTiming.NumberOfRepeats = new long?(txModeFalse_NumberOfRepetitions.Value);
        ipduTimingSpecification.TxModeFalse.EventControlledTiming.RepetitionPeriod.Value = new double?((double) txModeFalse_RepetitionPeriodFactor.Value / 1000.0);
      }
      // The minimum delay is set only when the frame has a delay time; NM frames had theirs
      // cleared earlier.
      if (attrCanFrame.GenMsgDelayTime.HasValue)
        ipduTimingSpecification.MinimumDelay = new double?((double) attrCanFrame.GenMsgDelayTime.Value / 1000.0);
      // Mappings are found by member signal name, so only signals already mapped into this PDU are
      // updated; the rest are ignored.
      foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbCanFrame.MappedSignals)
      {
        ISignal signal = dbMappedSignal.Signal;
        if (signal != null && !isUpdateSignal(signal))
        {
          string signalName = getSignalName((IFrameOrPDU) dbCanFrame, signal);
          DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(signal);
          IISignalToIPduMapping signalToIpduMapping = arSignalIPdu.GetISignalToIPduMapping(signalName);
          if (signalToIpduMapping != null)
          {
            signalToIpduMapping.TransferProperty = new TransferProperty?(getTransferProperty(valuesDb.GenSigSendTypeDB));
            if (valuesDb.GenSigSendTypeDB != SigSendTypeDB.none && attrCanFrame.GenMsgSendTypeDB != MsgSendTypeDB.none)
            {
              // A signal cycle time of 0 is not compared; any other value differing from the
              // message cycle time gives a warning only.
              if (valuesDb.GenSigCycleTime != 0L && valuesDb.GenSigCycleTime != attrCanFrame.GenMsgCycleTime)
                VConsole.WriteWarning("{0:D}-ms signal {1} has different cycle time than {2:D}-ms DBC message {3}", (object) valuesDb.GenSigCycleTime, (object) signalName, (object) attrCanFrame.GenMsgCycleTime, (object) dbCanFrame.Name);
              if (valuesDb.GenSigCycleTimeActive != 0L)
              {
                long sigCycleTimeActive = valuesDb.GenSigCycleTimeActive;
                long? cycleTimeActive = attrCanFrame.GenMsgCycleTimeActive;
                long valueOrDefault = cycleTimeActive.GetValueOrDefault();
                // Warns when the active times differ or when the message has no active cycle time
                // at all.
                if (sigCycleTimeActive != valueOrDefault || !cycleTimeActive.HasValue)
                  VConsole.WriteWarning("{0:D}-ms signal {1} has different active cycle time than {2:D}-ms DBC message {3}", (object) valuesDb.GenSigCycleTimeActive, (object) signalName, (object) attrCanFrame.GenMsgCycleTimeActive, (object) dbCanFrame.Name);
              }
            }
            // For cyclic-if-active send types each signal up to 64 bits gets a masked-new-differs
            // condition covering all of its bits, e.g. length 8 gives mask 0xFF. The compared
            // pattern is the inactive value, or 0 when none is set.
            if (attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveX || attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveFast)
            {
              ISystemSignal systemSignal = signalToIpduMapping.Signal.SystemSignal as ISystemSignal;
              if (systemSignal != null && systemSignal.Length <= 64L)
              {
                long mask = (long) (ulong.MaxValue >> 64 - (int) systemSignal.Length);
                long oldBitPattern = !valuesDb.GenSigInactiveValue.HasValue ? 0L : valuesDb.GenSigInactiveValue.Value;
                ipduTimingSpecification.CreateTxModeCondition_MaskedNewDiffersX(mask, oldBitPattern, signalToIpduMapping);
              }
            }
          }
        }
      }
      // Group mappings are then set to Pending whatever their members were given, so a group
      // ISignal never takes a member's triggered transfer property.
      foreach (IISignalToIPduMapping signalToIpduMapping in arSignalIPdu.ISignalToIPduMappings)
      {
        IISignal signal = signalToIpduMapping.Signal;
        if (signal != null && signal.SystemSignal is ISystemSignalGroup)
          signalToIpduMapping.TransferProperty = new TransferProperty?(TransferProperty.Pending);
      }
    }

    /// <summary>
    /// Sets the protocol type and connection data on the diagnostic request and response PDUs that
    /// exist for this cluster; other message types and missing PDUs are skipped.
    /// </summary>
    public override void SetDcmAttributes(
      ICANBus dbCanBus,
      ICanCluster arCanCluster,
      ISystemManager xtSystemManager,
      SystemManager arSystemManager)
    {
      string shortNameSuffix = "__" + arCanCluster.ShortName;
      foreach (ICANFrame canFrame in (IEnumerable<ICANFrame>) dbCanBus.CANFrames)
      {
        DbcAttrCanFrameDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(canFrame);
        MessageType messageType = valuesDb.MessageType;
        if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq || messageType == MessageType.DcmPhysRsp)
        {
          IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(canFrame.Name, shortNameSuffix);
          if (arDcmIPdu != null)
          {
            // Either ROE flag selects the ROE protocol; all other diagnostic PDUs are marked UDS.
            if (valuesDb.DiagRoeFlowControl || valuesDb.DiagRoeResponse)
              arDcmIPdu.ProtocolType = new DcmProtocolType?(DcmProtocolType.ROE);
            else
              arDcmIPdu.ProtocolType = new DcmProtocolType?(DcmProtocolType.UDS);
            // Connection data is set only for physical request or response frames whose PDU also
            // has physical communication type.
            if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmPhysRsp)
            {
              if (arDcmIPdu.CommunicationType == TpCommunicationType.Physical)
              {
                // A positive TpTxIndex becomes the connection ID; otherwise the connection name is
                // cut out of the PDU short name.
                if (valuesDb.TpTxIndex.HasValue && valuesDb.TpTxIndex.Value > 0L)
                {
                  arDcmIPdu.ConnectionID = new long?(valuesDb.TpTxIndex.Value);
                }
                else
                {
                  // Drops the five-character prefix and any _RoE or _ROE tail, e.g. D_RQ_ABC_RoE
                  // gives ABC; with the eight-character prefix DIAG_RS_ABC gives ABC. Other names
                  // leave the connection name unset.
                  if (arDcmIPdu.ShortName.StartsWith("D_RQ_") || arDcmIPdu.ShortName.StartsWith("D_RS_"))
                    arDcmIPdu.ConnectionName = !arDcmIPdu.ShortName.Contains("_RoE") ? (!arDcmIPdu.ShortName.Contains("_ROE") ? arDcmIPdu.ShortName.Substring(5) : arDcmIPdu.ShortName.Substring(5, arDcmIPdu.ShortName.IndexOf("_ROE") - 5)) : arDcmIPdu.ShortName.Substring(5, arDcmIPdu.ShortName.IndexOf("_RoE") - 5);
                  else if (arDcmIPdu.ShortName.StartsWith("DIAG_RQ_") || arDcmIPdu.ShortName.StartsWith("DIAG_RS_"))
                    arDcmIPdu.ConnectionName = arDcmIPdu.ShortName.Substring(8);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Only CAN frames whose attribute record marks them as signal messages count; anything else is
    /// not a signal message.
    /// </summary>
    protected override bool isSignalMessage(IFrameOrPDU dbFrameOrPDU)
    {
      return dbFrameOrPDU is ICANFrame && ((DbcAttributes4DB) attributes).GetValuesDB((ICANFrame) dbFrameOrPDU).IsSigMessageAR3;
    }

    /// <summary>
    /// Only CAN frames whose attribute record gives message type Nm count as NM user-data messages.
    /// </summary>
    protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
    {
      if (!(dbFrameOrPDU is ICANFrame))
        return false;
      MessageType messageType = ((DbcAttributes4DB) attributes).GetValuesDB((ICANFrame) dbFrameOrPDU).MessageType;
      return messageType == MessageType.Nm;
    }

    /// <summary>
    /// Marks a signal as NM header data by its start bit: below 16 in an NM frame without a
    /// multiplexor, below 24 in one with a multiplexor. E.g. start bit 20 is header in a
    /// multiplexed NM frame but user data in a plain one.
    /// </summary>
    protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
    {
      if (!(dbFrameOrPDU is ICANFrame))
        return false;
      MessageType messageType = ((DbcAttributes4DB) attributes).GetValuesDB((ICANFrame) dbFrameOrPDU).MessageType;
      if (messageType != MessageType.Nm)
        return false;
      if (dbFrameOrPDU.MultiplexorSignals.Count == 0U)
        return bitPosition < 16L;
      return bitPosition < 24L;
    }

    /// <summary>
    /// PDU-side check used by setNmUserData: any start bit below 24 counts as header, whatever the
    /// PDU.
    /// </summary>
    private bool isNmSignal(INmPdu arNmPdu, long bitPosition) => bitPosition < 24L;

    /// <summary>
    /// Start bits of user-data signals are shifted down by this fixed 24 when mapped into a
    /// user-data PDU.
    /// </summary>
    private long getNmOffset(INmPdu arNmPdu, long bitPosition) => 24;

    /// <summary>
    /// NM frames without a multiplexor use the base behaviour. Multiplexed ones get two user-data
    /// PDUs, one for signals under multiplexor value 2 and one for value 15, with unmultiplexed
    /// signals copied into both.
    /// </summary>
    protected override void setNmUserData(
      DbcAttrCanBus attrCanBus,
      ICANFrame dbCanFrame,
      string clSuffix,
      string frSuffix,
      INmPdu arNmPdu,
      SystemManager arSystemManager)
    {
      if (dbCanFrame.MultiplexorSignals.Count == 0U)
      {
        base.setNmUserData(attrCanBus, dbCanFrame, clSuffix, frSuffix, arNmPdu, arSystemManager);
      }
      else
      {
        // The user-data length is the frame length less 3, e.g. 8 gives 5, and each PDU is created
        // with eight times that, here 40.
        arNmPdu.NmUserDataLength = new long?(getLength(dbCanFrame) - 3L);
        long? nmUserDataLength = arNmPdu.NmUserDataLength;
        // A frame of 3 or less leaves the length at 0 and creates no user-data PDUs.
        if (nmUserDataLength.Value <= 0L)
        {
          arNmPdu.NmUserDataLength = new long?(0L);
        }
        else
        {
          string packageName1 = dbCanFrame.Name + "_WAKEUP";
          nmUserDataLength = arNmPdu.NmUserDataLength;
          ISignalIPdu signalIpdu1 = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, packageName1, clSuffix, "", 8L * nmUserDataLength.Value, false);
          if (signalIpdu1 == null)
            return;
          INmUserData nmUserData1 = arNmPdu.CreateNmUserData("DV:WakeupReason", signalIpdu1, false);
          if (nmUserData1 == null)
            return;
          string packageName2 = dbCanFrame.Name + "_AWAKE";
          nmUserDataLength = arNmPdu.NmUserDataLength;
          ISignalIPdu signalIpdu2 = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, packageName2, clSuffix, "", 8L * nmUserDataLength.Value, false);
          if (signalIpdu2 == null)
            return;
          INmUserData nmUserData2 = arNmPdu.CreateNmUserData("DV:AwakeReason", signalIpdu2, false);
          if (nmUserData2 == null)
            return;
          foreach (IMappedSignal dbMappedSignal in (IEnumerable<IMappedSignal>) dbCanFrame.MappedSignals)
          {
            if (!dbMappedSignal.IsMultiplexor)
            {
              // Header signals below bit 24 are skipped, and the rest are mapped at their start
              // bit minus 24, e.g. start bit 30 lands at 6.
              long bitPosition = dbMappedSignal.Startbit;
              if (!isNmSignal(arNmPdu, bitPosition))
              {
                long offset = getNmOffset(arNmPdu, bitPosition);
                long pduBitPosition = bitPosition - offset;
                ISignal signal = dbMappedSignal.Signal;
                if (signal != null)
                {
                  string signalName = getSignalName((IFrameOrPDU) dbCanFrame, signal);
                  ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(signalName);
                  if (arSystemSignal != null)
                  {
                    long? multiplexorValue = getUniqueMultiplexorValue(dbMappedSignal);
                    // A signal without a unique multiplexor value goes into both PDUs; value 2
                    // goes only into the WAKEUP PDU, value 15 only into the AWAKE PDU, and any
                    // other value into neither.
                    if (!multiplexorValue.HasValue || multiplexorValue.Value == 2L)
                    {
                      string elemName3 = signalName + "_WAKEUP";
                      IISignal element = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, elemName3, frSuffix, "", arSystemSignal);
                      if (element == null)
                        continue;
                      // If the WAKEUP ISignal cannot be created, continue also skips the AWAKE
                      // mapping for this signal.
                      createISignalToIPduMapping(dbCanFrame, signalIpdu1, signalName, "", getByteOrder(dbMappedSignal), element, pduBitPosition);
                    }
                    if (!multiplexorValue.HasValue || multiplexorValue.Value == 15L)
                    {
                      string elemName4 = signalName + "_AWAKE";
                      IISignal element = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, elemName4, frSuffix, "", arSystemSignal);
                      if (element != null)
                        createISignalToIPduMapping(dbCanFrame, signalIpdu2, signalName, "", getByteOrder(dbMappedSignal), element, pduBitPosition);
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
    /// Reads the GenSigSNA attribute as an unsigned number: a trailing h or H means hex, e.g. FFh
    /// gives 255, otherwise it is parsed as decimal. An empty value or one that fails to parse
    /// gives no invalid value.
    /// </summary>
    protected override double? getInvalidValue(ISignal dbSignal)
    {
      DbcAttrSignalDB valuesDb = ((DbcAttributes4DB) attributes).GetValuesDB(dbSignal);
      if (valuesDb.GenSigSNA == "")
        return new double?();
      if (valuesDb.GenSigSNA.EndsWith("h") || valuesDb.GenSigSNA.EndsWith("H"))
      {
        ulong result;
        if (!ulong.TryParse(valuesDb.GenSigSNA.Substring(0, valuesDb.GenSigSNA.Length - 1), NumberStyles.AllowHexSpecifier, (IFormatProvider) CultureInfo.InvariantCulture, out result))
          return new double?();
        return new double?((double) result);
      }
      ulong result1;
      if (!ulong.TryParse(valuesDb.GenSigSNA, out result1))
        return new double?();
      return new double?((double) result1);
    }

    /// <summary>
    /// The start value comes straight from the signal's attribute record, so null there means no
    /// init value.
    /// </summary>
    protected override double? getInitValue(ISignal dbSignal)
    {
      return ((DbcAttributes4DB) attributes).GetValuesDB(dbSignal).GenSigStartValue;
    }

    /// <summary>
    /// spontanX maps to triggered without repetition, cyclicAndSpontanWithDelay to triggered on
    /// change without repetition, cyclicWithRepeatOnDemand to triggered on change; every other send
    /// type, including none, maps to Pending.
    /// </summary>
    private TransferProperty getTransferProperty(SigSendTypeDB sigSendType)
    {
      if (sigSendType == SigSendTypeDB.spontanX)
        return TransferProperty.TriggeredWithoutRepetition;
      if (sigSendType == SigSendTypeDB.cyclicAndSpontanWithDelay)
        return TransferProperty.TriggeredOnChangeWithoutRepetition;
      return sigSendType == SigSendTypeDB.cyclicWithRepeatOnDemand ? TransferProperty.TriggeredOnChange : TransferProperty.Pending;
    }

    /// <summary>
    /// Passes the attribute value through unchanged, so a null repetition count stays null and is
    /// later defaulted to 0 when a repetition period is present.
    /// </summary>
    protected override long? getNumberOfRepetitions(long? genMsgNrOfRepetition)
    {
      return genMsgNrOfRepetition;
    }
  }
}
