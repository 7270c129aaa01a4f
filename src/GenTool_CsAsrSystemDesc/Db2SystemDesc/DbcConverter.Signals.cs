/*
 * Converts CAN frames read from a DBC database into the signal-level part of the system model. It
 * maps PDUs into frames and signals or signal groups into I-PDUs, creates signal triggerings on
 * the physical channel, and attaches ECU instances and Rx/Tx signal ports to communication
 * connectors. The create methods build ISignals, mappings and triggerings. The register methods
 * later find those objects again only by name and silently skip any that are missing, so creation
 * must run before registration. The shared dictionaries extendedSignalGroupData and
 * extendedProxySignalData are keyed by DBC frame name, and the name prefixes "PT_", "ST_" and
 * "SP_" tie the pieces together.
 */
using System;
using System.Collections.Generic;
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  partial class DbcConverter : Converter
  {
    #region Attributes

    private void createPduToFrameMapping(GenTool_CsAsrSystemDesc.Model.IFrame arFrame, GenTool_CsAsrSystemDesc.Model.IPdu arPdu)
    {
      // A null frame makes this a no-op. Otherwise the PDU is placed at start position 0 in the
      // frame, and the mapping is named after the PDU's ShortName and uses MostSignificantByteLast
      // ordering.
      if (arFrame == null) return;
      arFrame.CreatePduToFrameMapping(arPdu.ShortName, "", GenTool_CsAsrSystemDesc.Model.ByteOrder.MostSignificantByteLast, arPdu, 0, null);
    }

    private void addIPduTriggering(GenTool_CsAsrSystemDesc.Model.ICanFrameTriggering arCanFrameTriggering, GenTool_CsAsrSystemDesc.Model.IIPduTriggering arIPduTriggering)
    {
      // A missing frame triggering is tolerated by skipping, so callers can pass the result of a
      // lookup that failed.
      if (arCanFrameTriggering == null) return;
      arCanFrameTriggering.AddIPduTriggering(arIPduTriggering);
    }

    private bool needsFrame(MessageType messageType, ICANFrame dbCanFrame)
    {
      // Returns true for every message type and frame, so callers that consult it always create a
      // frame.
      return true;
    }
    
    #endregion

    #region PDUs signals

    /// <summary>
    /// Picks the I-PDUs of a multiplexed PDU that a DBC signal belongs to. A multiplexed signal
    /// yields one dynamic-part PDU for each of its multiplexor values that has such a part. Values
    /// with no part are dropped, so the list can be shorter than the value list or empty. A plain
    /// signal yields only the static part, or an empty list when there is none.
    /// </summary>
    private List<GenTool_CsAsrSystemDesc.Model.ISignalIPdu> getSignalIPdus(GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu arMultiplexedIPdu, IMappedSignal dbMappedSignal)
    {
      List<GenTool_CsAsrSystemDesc.Model.ISignalIPdu> signalIPdus = new List<GenTool_CsAsrSystemDesc.Model.ISignalIPdu>();
      if (dbMappedSignal.IsMultiplexed)
      {
        var multiplexorValues = getMultiplexorValues(dbMappedSignal);
        foreach (long value in multiplexorValues)
        {
          // The lookup is repeated for the Add call; both calls take the same value, so only parts
          // that exist are added.
          if (arMultiplexedIPdu.GetDynamicPartIPdu(value) != null)
            signalIPdus.Add(arMultiplexedIPdu.GetDynamicPartIPdu(value));
        }
      }
      else
      {
        var staticPartIPdu = arMultiplexedIPdu.GetStaticPartIPdu();
        if (staticPartIPdu == null) return signalIPdus;
        signalIPdus.Add(staticPartIPdu);
      }
      return signalIPdus;
    }
    
    #endregion
    
    #region ISignalToIPduMapping
    
    /// <summary>
    /// Creates a signal-to-PDU mapping but refuses a second mapping at a start position that is
    /// already taken. For example, if signal A is already mapped at bit 8, then mapping B at bit 8
    /// logs an error naming the frame, A, B and 8, and returns null. A's mapping stays as it is.
    /// Callers must therefore handle a null result.
    /// </summary>
    protected GenTool_CsAsrSystemDesc.Model.IISignalToIPduMapping createISignalToIPduMapping(ICANFrame dbCanFrame, GenTool_CsAsrSystemDesc.Model.ISignalIPdu arSignalIPdu, string shortName, string desc, GenTool_CsAsrSystemDesc.Model.ByteOrder packingByteOrder, GenTool_CsAsrSystemDesc.Model.IISignal arISignal, long startPosition)
    {
      if (arSignalIPdu.GetISignalToIPduMapping(startPosition) != null)
      {
        var format = "DBC message {0} contains two signals {1} and {2} with the same startbit '{3}'";
        // The frame name comes from the COM object through its IStructDef view, and the existing
        // mapping's ShortName is read again so the message names both signals that clash.
        var args = new object[] {((IStructDef) dbCanFrame).Name, arSignalIPdu.GetISignalToIPduMapping(startPosition).ShortName, shortName, startPosition};
        VConsole.WriteError(format, args);
        return null;
      }
      return arSignalIPdu.CreateISignalToIPduMapping(shortName, desc, packingByteOrder, arISignal, startPosition, null);
    }

    /// <summary>
    /// Same duplicate-start-position check as the ISignalIPdu overload, applied to a
    /// network-management PDU.
    /// </summary>
    protected GenTool_CsAsrSystemDesc.Model.IISignalToIPduMapping createISignalToIPduMapping(ICANFrame dbCanFrame, GenTool_CsAsrSystemDesc.Model.INmPdu arNmPdu, string shortName, string desc, GenTool_CsAsrSystemDesc.Model.ByteOrder packingByteOrder, GenTool_CsAsrSystemDesc.Model.IISignal arISignal, long startPosition)
    {
      if (arNmPdu.GetISignalToIPduMapping(startPosition) != null)
      {
        var format = "DBC message {0} contains two signals {1} and {2} with the same startbit '{3}'";
        var args = new object[] {((IStructDef) dbCanFrame).Name, arNmPdu.GetISignalToIPduMapping(startPosition).ShortName, shortName, startPosition};
        VConsole.WriteError(format, args);
        return null;
      }
      return arNmPdu.CreateISignalToIPduMapping(shortName, desc, packingByteOrder, arISignal, startPosition, null);
    }
    
    #endregion

    #region ISignalGroup ISignals

    /// <summary>
    /// Adds signal groups to a PDU in two passes. The first pass covers the DBC signal groups
    /// mapped into the frame. The second covers the extended group data recorded for this frame's
    /// name, which can also bring in member signals that have no ISignal yet. The PDU's triggering
    /// ("PT_" plus the PDU name) must already exist on the channel, or nothing at all is done.
    /// </summary>
    protected virtual void createSignalGroupISignals(ICANFrame dbCanFrame, GenTool_CsAsrSystemDesc.Model.ISignalIPdu arSignalIPdu, string frSuffix, GenTool_CsAsrSystemDesc.Model.IPhysicalChannel arPhysicalChannel, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      var ipduTriggeringName = "PT_" + arSignalIPdu.ShortName;
      GenTool_CsAsrSystemDesc.Model.IIPduTriggering ipduT = arPhysicalChannel.GetIPduTriggering(ipduTriggeringName);
      if (ipduT == null) return;
      // The COM collection is cast to a generic enumerable and walked by hand; the finally block
      // disposes the enumerator even when a lookup throws.
      var mappedSignalGroups = ((IEnumerable<IMappedSignalGroup>) ((IFrameOrPDU) dbCanFrame).MappedSignalGroups).GetEnumerator();
      try
      {
        while (mappedSignalGroups.MoveNext())
        {
          var mappedSignalGroup = mappedSignalGroups.Current;
          var dbSignalGroup = mappedSignalGroup.SignalGroup;
          if (dbSignalGroup == null) continue;
          var signalGroupName = getSignalGroupName(dbSignalGroup);
          GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup systemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
          // Groups with no system signal group of the derived name are skipped, so no group
          // ISignal is created for them.
          if (systemSignalGroup == null) continue;
          var existingMapping = arSignalIPdu.GetISignalToIPduMapping((long) mappedSignalGroup.Startbit);
          // The group takes the packing byte order of whatever mapping already sits at its start
          // bit, usually a member signal. With no such mapping it falls back to the enum's zero
          // value.
          GenTool_CsAsrSystemDesc.Model.ByteOrder packingByteOrder = existingMapping != null ? existingMapping.PackingByteOrder : 0;
          GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalGroupName, frSuffix, "", systemSignalGroup);
          if (i == null) continue;
          // This calls the PDU directly rather than the checked createISignalToIPduMapping, so the
          // group mapping may share a start position with an existing signal mapping.
          arSignalIPdu.CreateISignalToIPduMapping(signalGroupName, "", packingByteOrder, i, (long) mappedSignalGroup.Startbit, null);
        }
      }
      finally
      {
        mappedSignalGroups.Dispose();
      }
      // The extended data is optional per frame; frames without an entry end after the DBC groups.
      if (!extendedSignalGroupData.ContainsKey(((IStructDef) dbCanFrame).Name)) return;
      var signalGroupDataEnumerator = extendedSignalGroupData[((IStructDef) dbCanFrame).Name].GetEnumerator();
      try
      {
        while (signalGroupDataEnumerator.MoveNext())
        {
          var signalGroupData = signalGroupDataEnumerator.Current;
          var groupName = signalGroupData.SignalGroup.ShortName;
          GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, groupName, frSuffix, "", signalGroupData.SignalGroup);
          if (i == null) continue;
          // The extended record supplies its own byte order and start position for the group
          // mapping.
          arSignalIPdu.CreateISignalToIPduMapping(groupName, "", signalGroupData.ByteOrder, i, signalGroupData.StartPosition, null);
          // Each entry's Key is the signal name. Its Value pairs a start position (Key) with a
          // packing byte order (Value), as the mapping call below shows.
          var signalEnumerator = signalGroupData.Signals.GetEnumerator();
          try
          {
            while (signalEnumerator.MoveNext())
            {
              var signalEntry = signalEnumerator.Current;
              var signalName = signalEntry.Key;
              GenTool_CsAsrSystemDesc.Model.IISignal j = arSystemManager.GetISignal(signalName, frSuffix);
              // Only signals that have no ISignal for this suffix yet are built here. Existing
              // ones are left alone, so signals created elsewhere keep their own mapping and
              // triggering.
              if (j == null)
              {
                GenTool_CsAsrSystemDesc.Model.ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalName);
                if (systemSignal == null) continue;
                j = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalName, frSuffix, "", systemSignal);
                if (j == null) continue;
                // This goes through the checked overload, so a member signal whose start position
                // is already taken is logged and gets no mapping. Its ISignal and triggering are
                // still created.
                createISignalToIPduMapping(dbCanFrame, arSignalIPdu, signalName, "", signalEntry.Value.Value, j, signalEntry.Value.Key);
                // Triggering names join signal and frame, e.g. signal "Speed" in frame "Msg1"
                // gives "ST_Speed__Msg1". The register methods rebuild this same string to find
                // the triggering.
                var isignalTriggeringName = "ST_" + signalName + "__" + ((IStructDef) dbCanFrame).Name;
                GenTool_CsAsrSystemDesc.Model.IISignalTriggering isignalT = arPhysicalChannel.CreateISignalTriggering(isignalTriggeringName, "", j);
                if (isignalT != null)
                  ipduT.AddISignalTriggering(isignalT);
              }
            }
          }
          finally
          {
            signalEnumerator.Dispose();
          }
        }
      }
      finally
      {
        signalGroupDataEnumerator.Dispose();
      }
    }

    /// <summary>
    /// Multiplexed form of the extended-group step. Each group record is mapped into the
    /// multiplexed part chosen by its selector field code, and records whose part does not exist
    /// are skipped. No triggerings are created here, and the frame's DBC-mapped groups are not
    /// handled.
    /// </summary>
    protected virtual void createSignalGroupISignalsMx(ICANFrame dbCanFrame, GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu arMultiplexedIPdu, string frSuffix, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      if (!extendedSignalGroupData.ContainsKey(((IStructDef) dbCanFrame).Name)) return;
      var signalGroupDataList = extendedSignalGroupData[((IStructDef) dbCanFrame).Name];
      foreach (SignalGroupData t in signalGroupDataList)
      {
        var multiplexedPartIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(t.SelectorFieldCode);
        if (multiplexedPartIPdu == null) continue;
        var groupName = t.SignalGroup.ShortName;
        GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, groupName, frSuffix, "", t.SignalGroup);
        if (i == null) continue;
        multiplexedPartIPdu.CreateISignalToIPduMapping(groupName, "", t.ByteOrder, i, t.StartPosition, null);
      }
    }
    #endregion
    
    #region Transmitted/received signals
    /// <summary>
    /// Registers the receiving ECU on the signal groups of an Rx frame. A DBC group counts only if
    /// at least one of its own mapped signals is received by the node, is not an update signal and
    /// is not skipped by gateway routing for this node, cluster and frame. Extended groups use the
    /// same test over the frame's mapped signals restricted to the group's members, and they also
    /// get Rx signal ports. The group ISignals and "ST_" triggerings must already exist from the
    /// create step.
    /// </summary>
    protected virtual void registerSignalGroupISignalsRxEcu(string clName, ICANFrame dbRxCanFrame, ICANNode dbCanNode, GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arCommunicationConnector, string frSuffix, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      var nodeName = getNodeName(dbCanNode, xtSystemManager);
      var ecuInstance = arCommunicationConnector.Parent;
      var mappedSignalGroups = ((IEnumerable<IMappedSignalGroup>) ((IFrameOrPDU) dbRxCanFrame).MappedSignalGroups).GetEnumerator();
      try
      {
        while (mappedSignalGroups.MoveNext())
        {
          var mappedSignalGroup = mappedSignalGroups.Current;
          bool found1 = false;
          var mappedSignals = ((IEnumerable<IMappedSignal>) mappedSignalGroup.MappedSignals).GetEnumerator();
          try
          {
            while (mappedSignals.MoveNext())
            {
              var mappedSignal = mappedSignals.Current;
              if (!receivedByNode(mappedSignal, dbCanNode)) continue;
              var dbSignal = mappedSignal.Signal;
              if (dbSignal == null || isUpdateSignal(dbSignal)) continue;
              var signalName = getSignalName( dbRxCanFrame, dbSignal);
              if (xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, ((IStructDef) dbRxCanFrame).Name, signalName)) continue;
              found1 = true;
              // One qualifying member is enough, so the scan stops at the first match.
              break;
            }
          }
          finally
          {
            mappedSignals.Dispose();
          }
          if (!found1) continue;
          var dbSignalGroup = mappedSignalGroup.SignalGroup;
          if (dbSignalGroup == null) continue;
          var signalGroupName = getSignalGroupName(dbSignalGroup);
          var groupISignal = arSystemManager.GetISignal(signalGroupName, frSuffix);
          if (groupISignal == null) continue;
          // The ECU is registered on the group ISignal only; member signals are handled elsewhere.
          groupISignal.RegisterEcu(ecuInstance);
        }
      }
      finally
      {
        mappedSignalGroups.Dispose();
      }
      var channel = arCommunicationConnector.Channel;
      // These returns come after the DBC-group loop, so those groups are registered even when the
      // connector has no channel or the frame has no extended data.
      if (channel == null) return;
      if (!extendedSignalGroupData.ContainsKey(((IStructDef) dbRxCanFrame).Name)) return;
      // When the node skips safety PDU completion, safety groups are counted only through safety
      // signals. A safety group whose only received members are non-safety signals is then not
      // registered.
      var skipSafetyPduCompletion = xtSystemManager.SkipSafetyPduCompletion(nodeName);
      var signalGroupDataEnumerator = extendedSignalGroupData[((IStructDef) dbRxCanFrame).Name].GetEnumerator();
      try
      {
        while (signalGroupDataEnumerator.MoveNext())
        {
          var signalGroupData = signalGroupDataEnumerator.Current;
          bool found2 = false;
          // This scan walks all signals mapped to the frame, not the group's own list, and
          // membership is checked by name against the group's Signals dictionary.
          var mappedSignals = ((IEnumerable<IMappedSignal>) ((IFrameOrPDU) dbRxCanFrame).MappedSignals).GetEnumerator();
          try
          {
            while (mappedSignals.MoveNext())
            {
              var mappedSignal = mappedSignals.Current;
              if (!receivedByNode(mappedSignal, dbCanNode)) continue;
              var dbSignal = mappedSignal.Signal;
              if (dbSignal == null || isUpdateSignal(dbSignal)) continue;
              if (skipSafetyPduCompletion && signalGroupData.IsSafetyGroup && !isSafetySignal(dbRxCanFrame, dbSignal)) continue;
              var signalName = getSignalName(dbRxCanFrame, dbSignal);
              if (!signalGroupData.Signals.ContainsKey(signalName) || xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, ((IStructDef) dbRxCanFrame).Name, signalName)) continue;
              found2 = true;
              break;
            }
          }
          finally
          {
            mappedSignals.Dispose();
          }
          if (!found2) continue;
          var groupName = signalGroupData.SignalGroup.ShortName;
          GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.GetISignal(groupName, frSuffix);
          if (i == null) continue;
          i.RegisterEcu(ecuInstance);
          var signalEnumerator = signalGroupData.Signals.GetEnumerator();
          try
          {
            while (signalEnumerator.MoveNext())
            {
              var signalEntry = signalEnumerator.Current;
              var signalName = signalEntry.Key;
              // Ports are made for every member signal not skipped by routing, including members
              // this node does not itself receive.
              if (xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, ((IStructDef) dbRxCanFrame).Name, signalName)) continue;
              // Rx port names add "_Rx", e.g. "SP_Speed__Msg1_Rx". If a port of that name already
              // exists, nothing more is done for the signal, so repeated calls do not attach it
              // twice.
              var signalPortName = "SP_" + signalName + "__" + ((IStructDef) dbRxCanFrame).Name + "_Rx";
              GenTool_CsAsrSystemDesc.Model.ISignalPort sp = arCommunicationConnector.GetSignalPort(signalPortName);
              if (sp == null)
              {
                sp = arCommunicationConnector.CreateSignalPort(signalPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In);
                if (sp == null) continue;
                sp.RegisterEcu(ecuInstance);
                var isignalTriggeringName = "ST_" + signalName + "__" + ((IStructDef) dbRxCanFrame).Name;
                GenTool_CsAsrSystemDesc.Model.IISignalTriggering istrig = channel.GetISignalTriggering(isignalTriggeringName);
                // The new port is linked only when the triggering with the matching "ST_" name
                // exists on the connector's channel, and the ECU is then registered on that
                // triggering too.
                if (istrig == null) continue;
                istrig.AddSignalPort(sp);
                istrig.RegisterEcu(ecuInstance);
              }
            }
          }
          finally
          {
            signalEnumerator.Dispose();
          }
        }
      }
      finally
      {
        signalGroupDataEnumerator.Dispose();
      }
    }

    /// <summary>
    /// Multiplexed Rx form. It uses the same received-member test as the extended pass above,
    /// without the safety filter. The ECU is registered on a group ISignal only when the
    /// multiplexed part for the record's selector field code exists, and no signal ports are
    /// created.
    /// </summary>
    protected virtual void registerSignalGroupISignalsRxEcuMx(string clName, ICANFrame dbRxCanFrame, GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu arMultiplexedIPdu, ICANNode dbCanNode, GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arCommunicationConnector, string frSuffix, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      var nodeName = getNodeName(dbCanNode, xtSystemManager);
      var ecuInstance = arCommunicationConnector.Parent;
      var channel = arCommunicationConnector.Channel;
      // The channel is not used further here, but a connector without one still makes the method
      // return early.
      if (channel == null) return;
      if (!extendedSignalGroupData.ContainsKey(((IStructDef) dbRxCanFrame).Name)) return;
      var signalGroupDataList = extendedSignalGroupData[((IStructDef) dbRxCanFrame).Name];
      foreach (SignalGroupData signalGroupData in signalGroupDataList)
      {
        bool found = false;
        var mappedSignals = ((IEnumerable<IMappedSignal>) ((IFrameOrPDU) dbRxCanFrame).MappedSignals).GetEnumerator();
        try
        {
          while (mappedSignals.MoveNext())
          {
            var mappedSignal = mappedSignals.Current;
            if (!receivedByNode(mappedSignal, dbCanNode)) continue;
            var dbSignal = mappedSignal.Signal;
            if (dbSignal == null || isUpdateSignal(dbSignal)) continue;
            var signalName = getSignalName(dbRxCanFrame, dbSignal);
            if (!signalGroupData.Signals.ContainsKey(signalName) || xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, ((IStructDef) dbRxCanFrame).Name, signalName)) continue;
            found = true;
            break;
          }
        }
        finally
        {
          mappedSignals.Dispose();
        }
        if (!found) continue;
        GenTool_CsAsrSystemDesc.Model.ISignalIPdu arMultiplexedPartIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(signalGroupData.SelectorFieldCode);
        if (arMultiplexedPartIPdu == null) continue;
        var groupName = signalGroupData.SignalGroup.ShortName;
        GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.GetISignal(groupName, frSuffix);
        if (i == null) continue;
        i.RegisterEcu(ecuInstance);
      }
    }

    /// <summary>
    /// Registers the sending ECU. Each DBC signal group mapped into the frame has its ISignal
    /// registered with no check on who sends its members. Extended groups are registered as well
    /// and get Tx ports for their members, except those skipped by the Tx gateway-routing rules.
    /// </summary>
    protected virtual void registerSignalGroupISignalsTxEcu(string clName, ICANFrame dbTxCanFrame, ICANNode dbCanNode, GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arCommunicationConnector, string frSuffix, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      var nodeName = getNodeName(dbCanNode, xtSystemManager);
      var ecuInstance = arCommunicationConnector.Parent;
      var mappedSignalGroups = ((IEnumerable<IMappedSignalGroup>) ((IFrameOrPDU) dbTxCanFrame).MappedSignalGroups).GetEnumerator();
      try
      {
        while (mappedSignalGroups.MoveNext())
        {
          var mappedSignalGroup = mappedSignalGroups.Current;
          if (mappedSignalGroup.SignalGroup == null) continue;
          var signalGroupName = getSignalGroupName(mappedSignalGroup.SignalGroup);
          GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.GetISignal(signalGroupName, frSuffix);
          // A group whose ISignal was never created is silently passed over.
          i?.RegisterEcu(ecuInstance);
        }
      }
      finally
      {
        mappedSignalGroups.Dispose();
      }
      var channel = arCommunicationConnector.Channel;
      if (channel == null) return;
      if (!extendedSignalGroupData.ContainsKey(((IStructDef) dbTxCanFrame).Name)) return;
      var signalGroupDataList = extendedSignalGroupData[((IStructDef) dbTxCanFrame).Name];
      foreach (SignalGroupData esgd in signalGroupDataList)
      {
        var groupName = esgd.SignalGroup.ShortName;
        GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.GetISignal(groupName, frSuffix);
        if (i == null) continue;
        i.RegisterEcu(ecuInstance);
        var signalEnumerator = esgd.Signals.GetEnumerator();
        try
        {
          while (signalEnumerator.MoveNext())
          {
            var signalEntry = signalEnumerator.Current;
            var signalName = signalEntry.Key;
            if (xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(nodeName, clName, ((IStructDef) dbTxCanFrame).Name, signalName)) continue;
            // Tx ports use the "_Tx" suffix, so an ECU that both sends and receives a signal of
            // the same frame gets two separate ports.
            var signalPortName = "SP_" + signalName + "__" + ((IStructDef) dbTxCanFrame).Name + "_Tx";
            var signalPort = arCommunicationConnector.GetSignalPort(signalPortName);
            // As on the Rx side, an existing port means the signal has already been wired and is
            // skipped.
            if (signalPort == null)
            {
              signalPort = arCommunicationConnector.CreateSignalPort(signalPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.Out);
              if (signalPort == null) continue;
              signalPort.RegisterEcu(ecuInstance);
              var isignalTriggeringName = "ST_" + signalName + "__" + ((IStructDef) dbTxCanFrame).Name;
              GenTool_CsAsrSystemDesc.Model.IISignalTriggering isignalT = channel.GetISignalTriggering(isignalTriggeringName);
              if (isignalT == null) continue;
              isignalT.AddSignalPort(signalPort);
              isignalT.RegisterEcu(ecuInstance);
            }
          }
        }
        finally
        {
          signalEnumerator.Dispose();
        }
      }
    }

    /// <summary>
    /// Multiplexed Tx form. It registers the ECU on each extended group's ISignal when the
    /// multiplexed part for its selector field code exists. It applies no membership or routing
    /// filter and creates no ports.
    /// </summary>
    protected virtual void registerSignalGroupISignalsTxEcuMx(string clName, ICANFrame dbTxCanFrame, GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu arMultiplexedIPdu, ICANNode dbCanNode, GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arCommunicationConnector, string frSuffix, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      var ecuInstance = arCommunicationConnector.Parent;
      var channel = arCommunicationConnector.Channel;
      if (channel == null) return;
      if (!extendedSignalGroupData.ContainsKey(((IStructDef) dbTxCanFrame).Name)) return;
      var signalGroupDataList = extendedSignalGroupData[((IStructDef) dbTxCanFrame).Name];
      foreach (SignalGroupData esgd in signalGroupDataList)
      {
        GenTool_CsAsrSystemDesc.Model.ISignalIPdu arMultiplexedPartIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(esgd.SelectorFieldCode);
        if (arMultiplexedPartIPdu == null) continue;
        var groupName = esgd.SignalGroup.ShortName;
        GenTool_CsAsrSystemDesc.Model.IISignal i = arSystemManager.GetISignal(groupName, frSuffix);
        i?.RegisterEcu(ecuInstance);
      }
    }
    
    /// <summary>
    /// Reports whether the node appears among the receivers of a mapped signal. The casts to object
    /// make this a reference comparison, so the node must be the same object instance the database
    /// returns for the receiver. An empty receiver list gives false.
    /// </summary>
    protected bool receivedByNode(IMappedSignal dbMappedRxSignal, ICANNode dbCanNode)
    {
      var nodeRxSignals = ((IEnumerable<INodeRxSignal>) dbMappedRxSignal.NodeRxSignals).GetEnumerator();
      try
      {
        while (nodeRxSignals.MoveNext())
        {
          var nodeRxSignal = nodeRxSignals.Current;
          if ((object) nodeRxSignal.Node == (object) dbCanNode) return true;
        }
      }
      finally
      {
        nodeRxSignals.Dispose();
      }
      return false;
    }
    #endregion

    #region Proxy signals
    
    /// <summary>
    /// Adds the frame's proxy signals, taken from extendedProxySignalData, to the PDU. Each entry's
    /// Key is the start position and its Value is the signal object. Every signal gets an ISignal
    /// flagged as proxy, a MostSignificantByteLast mapping with no duplicate-position check, and an
    /// "ST_" triggering. The triggering is added to the "PT_" PDU triggering, which must exist or
    /// nothing is done.
    /// </summary>
    private void createProxySignalISignals(ICANFrame dbCanFrame, GenTool_CsAsrSystemDesc.Model.ISignalIPdu arSignalIPdu, string frSuffix, GenTool_CsAsrSystemDesc.Model.IPhysicalChannel arPhysicalChannel, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
      var ipduTriggeringName = "PT_" + arSignalIPdu.ShortName;
      GenTool_CsAsrSystemDesc.Model.IIPduTriggering ipduT = arPhysicalChannel.GetIPduTriggering(ipduTriggeringName);
      if (ipduT == null) return;
      if (!extendedProxySignalData.ContainsKey(((IStructDef) dbCanFrame).Name)) return;
      var proxySignals = extendedProxySignalData[((IStructDef) dbCanFrame).Name].Signals;
      foreach (var proxySignal in proxySignals)
      {
        var signalName = proxySignal.Value.ShortName;
        GenTool_CsAsrSystemDesc.Model.IISignal isignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalName, frSuffix, "", proxySignal.Value);
        if (isignal == null) continue;
        isignal.IsProxySignal = true;
        arSignalIPdu.CreateISignalToIPduMapping(signalName, "", GenTool_CsAsrSystemDesc.Model.ByteOrder.MostSignificantByteLast, isignal, proxySignal.Key, null);
        var isignalTriggeringName = "ST_" + signalName + "__" + ((IStructDef) dbCanFrame).Name;
        GenTool_CsAsrSystemDesc.Model.IISignalTriggering isignalT = arPhysicalChannel.CreateISignalTriggering(isignalTriggeringName, "", isignal);
        if (isignalT != null)
          ipduT.AddISignalTriggering(isignalT);
      }
    }

    /// <summary>
    /// Creates an Rx port for each proxy signal of the frame without first looking for an existing
    /// one. It then links the port to the matching "ST_" triggering, when that exists, and
    /// registers the ECU on it.
    /// </summary>
    private void registerProxySignalISignalsRxEcu(ICANFrame dbRxCanFrame, GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arCommunicationConnector)
    {
      var ecuInstance = arCommunicationConnector.Parent;
      var channel = arCommunicationConnector.Channel;
      if (channel == null) return;
      if (!extendedProxySignalData.ContainsKey(((IStructDef) dbRxCanFrame).Name)) return;
      var proxySignals = extendedProxySignalData[((IStructDef) dbRxCanFrame).Name].Signals;
      foreach (var proxySignal in proxySignals)
      {
        var signalPortName = "SP_" + proxySignal.Value.ShortName + "__" + ((IStructDef) dbRxCanFrame).Name + "_Rx";
        GenTool_CsAsrSystemDesc.Model.ISignalPort signalPort = arCommunicationConnector.CreateSignalPort(signalPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In);
        if (signalPort == null) continue;
        signalPort.RegisterEcu(ecuInstance);
        var isignalTriggeringName = "ST_" + proxySignal.Value.ShortName + "__" + ((IStructDef) dbRxCanFrame).Name;
        GenTool_CsAsrSystemDesc.Model.IISignalTriggering isignalT = channel.GetISignalTriggering(isignalTriggeringName);
        if (isignalT == null) continue;
        isignalT.AddSignalPort(signalPort);
        isignalT.RegisterEcu(ecuInstance);
      }
    }

    /// <summary>
    /// Tx counterpart of the proxy Rx registration, using "_Tx" port names and the Out direction,
    /// and again creating ports without checking for existing ones.
    /// </summary>
    private void registerProxySignalISignalsTxEcu(ICANFrame dbTxCanFrame, GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arCommunicationConnector)
    {
      var ecuInstance = arCommunicationConnector.Parent;
      var channel = arCommunicationConnector.Channel;
      if (channel == null) return;
      if (!extendedProxySignalData.ContainsKey(((IStructDef) dbTxCanFrame).Name)) return;
      var proxySignals = extendedProxySignalData[((IStructDef) dbTxCanFrame).Name].Signals;
      foreach (var proxySignal in proxySignals)
      {
        var signalPortName = "SP_" + proxySignal.Value.ShortName + "__" + ((IStructDef) dbTxCanFrame).Name + "_Tx";
        GenTool_CsAsrSystemDesc.Model.ISignalPort signalPort = arCommunicationConnector.CreateSignalPort(signalPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.Out);
        if (signalPort == null) continue;
        signalPort.RegisterEcu(ecuInstance);
        var isignalTriggeringName = "ST_" + proxySignal.Value.ShortName + "__" + ((IStructDef) dbTxCanFrame).Name;
        GenTool_CsAsrSystemDesc.Model.IISignalTriggering isignalT = channel.GetISignalTriggering(isignalTriggeringName);
        if (isignalT == null) continue;
        isignalT.AddSignalPort(signalPort);
        isignalT.RegisterEcu(ecuInstance);
      }
    }
    
    #endregion
    
    #region Gateway signals
    
    /// <summary>
    /// Has no body here, so it does nothing unless a subclass overrides it.
    /// </summary>
    protected virtual void computeRoutingSignatures(ICANBus dbCanBus, GenTool_CsAsrSystemDesc.Model.ICanCluster arCanCluster, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
    {
    }
    
    #endregion

    #region Auxiliary

    private bool isHidden(ICANFrame dbCanFrame)
    {
      // A frame counts as hidden when its DiagRoeFlowControl attribute value is set.
      return attributes.GetValues(dbCanFrame).DiagRoeFlowControl;
    }

    private bool isHidden(GenTool_CsAsrSystemDesc.Model.IDcmIPdu arDcmIPdu)
    {
      // A DCM PDU counts as hidden when its Direction holds the enum's zero value and its protocol
      // type is ROE; every other combination is visible.
      return arDcmIPdu.Direction == 0 && arDcmIPdu.ProtocolType == GenTool_CsAsrSystemDesc.Model.DcmProtocolType.ROE;
    }
    
    #endregion

  }
}
