/*
 * Builds network-management configuration in the target system model for one CAN bus, using
 * attributes read from the DBC database for the bus, its nodes and its frames. It first settles
 * one NM type for the bus, then gets or creates the shared "NmConfig" object. It then runs up to
 * four independent blocks: a J1939 NM cluster, a J1939 bus modelled as a CAN NM cluster, a plain
 * CAN NM cluster and an OSEK NM cluster. Each block walks the bus nodes, finds the matching ECU
 * instance with its "CN_" connector and "CT_" controller, and creates an NM ECU and node with IDs,
 * CAN-ID ranges and NM PDUs. If the config, a coupling or a cluster cannot be created, the whole
 * method returns and later blocks are skipped. A failed NM ECU only skips that node.
 */
using System;
using System.Linq;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
  internal partial class DbcConverter
  {

    /// <summary>
    /// Expects ECU instances, plus their "CN_&lt;cluster&gt;" connectors and "CT_&lt;cluster&gt;"
    /// controllers, to exist already. Nodes without them are skipped silently. dbCanBus supplies
    /// nodes, frames and attributes, and arCanCluster is the target cluster. xtSystemManager is
    /// used only for name lookups and frame attributes. arSystemManager owns the ECU instances, NM
    /// PDUs and signal PDUs searched below.
    /// </summary>
    public void SetCanNmAttributes(
      ICANBus dbCanBus,
      Model40.IAbstractCanCluster arCanCluster,
      DbExtension.ISystemManager xtSystemManager,
      Model40.SystemManager arSystemManager)
    {
      // The bus-level attribute set is read once and reused by every block below for timing
      // values, base addresses and message counts.
      DbcAttrCanBus dbcAttributes = attributes.GetValues(dbCanBus);
      // The raw NmType string is mapped to the enum here. The checks below may still override the
      // result.
      NmType nmType = getNmType(dbcAttributes.NmType);
      // Only a non-empty string other than "None" that maps to Unknown causes the warning and the
      // NmAsr fallback. For example, "Foo" becomes NmAsr. Because the next branch is an else-if,
      // an unrecognised string wins even when NWMTyp names an OSEK variant.
      if (dbcAttributes.NmType != "" && dbcAttributes.NmType != "None" &&
          nmType == NmType.Unknown)
      {
        Logging.VConsole.WriteWarning("CAN network {0} has unknown NM type '{1}'",
          arCanCluster.ShortName, dbcAttributes.NmType);
        Logging.VConsole.AppndWarning("NM type 'NmAsr' is taken instead");
        nmType = NmType.NmAsr;
      }
      else if (dbcAttributes.NWMTyp == NWMTyp.TELBEVO_OSEK ||
               dbcAttributes.NWMTyp == NWMTyp.IXVIVAN_OSEK ||
               dbcAttributes.NWMTyp == NWMTyp.PAG_OSEK ||
               dbcAttributes.NWMTyp == NWMTyp.DBAG_OSEK)
      {
        // Any of the four listed NWMTyp values forces OSEK, whatever the NmType string mapped to,
        // as long as the warning branch was not taken.
        nmType = NmType.OSEK;
      }
      // This flag steers which cluster kinds isCanNmCluster and isOsekNmCluster report. It also
      // decides whether OSEK PDUs and station-address attributes are left out of the CAN NM block.
      bool osek =
        nmType == NmType.OSEK;

      // Only the first cluster variant and its first physical channel are used. The channel is
      // searched later for frame triggerings when a node ID has to be derived.
      var arCanClusterVariant =
        arCanCluster.AbstractCanClusterVariants[0];
      var arCanPhysicalChannel =
        arCanClusterVariant.CanPhysicalChannels[0];

      // Every call shares one NM config named "NmConfig", so clusters from several buses end up in
      // the same object. It is created in PACKAGE_NM only on first use. If creation fails, nothing
      // is written for this bus.
      Model40.INmConfig arNmConfig =
        arSystemManager.GetNmConfig("NmConfig");
      if (arNmConfig == null)
      {
        arNmConfig = arSystemManager.CreateNmConfig(
          PACKAGE_NM, "NmConfig", "");
        if (arNmConfig == null)
          return;
      }

      // This J1939 NM block runs only when both the AR41_00043 model flag and the cluster's J1939
      // flag are set.
      if (arSystemManager.AR41_00043 &&
          arCanCluster.J1939)
      {
        string arJ1939NmClusterName =
          makeValidJ1939NmClusterName(arCanCluster.ShortName);

        // The J1939 cluster takes its name from makeValidJ1939NmClusterName. The AR40 J1939 block
        // uses the same name function for its CAN NM cluster.
        Model40.IJ1939NmCluster arJ1939NmCluster =
          arNmConfig.CreateJ1939NmCluster(
            arJ1939NmClusterName, "", arCanCluster);
          // A failed creation returns from the whole method, so the CAN NM and OSEK blocks are not
          // run for this bus either.
          if (arJ1939NmCluster == null)
            return;
        // The new cluster gets the next channel number after the config's current maximum. For
        // example, with existing channels 0 and 1 it gets 2.
        arJ1939NmCluster.NmChannelID =
          ((arNmConfig.MaxNmChannelID) + (1));

        // Each bus node is handled on its own. A missing ECU instance, NM ECU or controller skips
        // only that node.
        foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
        {
          string arEcuName = getEcuName(dbCanNode, xtSystemManager);
          Model40.IEcuInstance arEcuInstance =
            arSystemManager.GetEcuInstance(arEcuName);
          // Remind that in DB2ARXML.cs the method CreateEcuInstances()
          // is invoked after the associations between
          // the ECU Instances and the CAN Nodes have been
          // established (see attributes.FinishUpECUs()).
          // And the association defines that this ECU Instance
          // is connected to a Node of this CAN cluster.

          if (arEcuInstance != null)
          {
            // The ECU is registered with the NM config before its NM ECU is looked up or created.
            arNmConfig.RegisterEcu(arEcuInstance);
            string arJ1939NmEcuName =
              makeValidJ1939NmEcuName(arEcuName);
            // An NM ECU already created under this J1939 name is reused, so an ECU on several
            // J1939 buses has one NM ECU. It is created with flags (false, true, false), which
            // differ from the (true, false, false) used in the CAN and OSEK blocks. Its NM data is
            // always set as NmAsr, whatever nmType resolved to.
            Model40.INmEcu arJ1939NmEcu =
              arNmConfig.GetNmEcu(arJ1939NmEcuName);
            if (arJ1939NmEcu == null)
            {
              arJ1939NmEcu = arNmConfig.CreateNmEcu(
                arJ1939NmEcuName, "",
                false, true, false, arEcuInstance);
              if (arJ1939NmEcu == null)
                continue;

              setNmData(arJ1939NmEcu, NmType.NmAsr);
            }

            // The controller is looked up by the fixed "CT_" prefix plus the cluster short name.
            // For example, cluster "Body" gives "CT_Body".
            string arCanNmControllerName =
              "CT_" + arCanCluster.ShortName;
            Model40.ICanCommunicationController arCanCommunicationController =
              arEcuInstance.GetCanCommunicationController(arCanNmControllerName);
            // CanCommunicationController should have never been NULL.

            if (arCanCommunicationController != null)
            {
              // The J1939 NM node is named from getNodeName. The CAN and OSEK blocks name their
              // nodes after the ECU instead.
              string arJ1939NodeName = getNodeName(dbCanNode, xtSystemManager);
              // The node name is not the 'AR node name' here.

              Model40.IJ1939NmNode arJ1939NmNode =
                arJ1939NmCluster.CreateJ1939NmNode(
                  arJ1939NodeName, "",
                  arCanCommunicationController,
                  arJ1939NmEcu);

              if (arJ1939NmNode != null)
              {
                var dbcCanNodeAttributes =
                  attributes.GetValues(dbCanNode);

                // Later assignments win, so NmStationAddress overrides NmAsrNodeIdentifier. With
                // identifier 5 and station address 7, the node ID becomes 7.
                if (dbcCanNodeAttributes.NmAsrNodeIdentifier != null)
                {
                  arJ1939NmNode.NmNodeID =
                    dbcCanNodeAttributes.NmAsrNodeIdentifier.Value;
                }
                if (dbcCanNodeAttributes.NmStationAddress != null)
                {
                  arJ1939NmNode.NmNodeID =
                    dbcCanNodeAttributes.NmStationAddress.Value;
                }
                // Any node ID, from either attribute, enables node IDs on the shared NM ECU.
                // Nothing here ever clears that setting again.
                if (arJ1939NmNode.NmNodeID != null)
                {
                  arJ1939NmEcu.NmNodeIdEnabled = true;
                }

                // The mask keeps bits 16 to 25 of the frame ID. For example, 0x18930011 &
                // 0x3FF0000 gives 0x930000. A match in any received or sent frame of the node sets
                // AcceptsCommandedName to true.
                foreach (ICANFrame dbCanMessage in dbCanNode.RxCANFrames)
                {
                  if ((dbCanMessage.ID & 0x3FF0000) == 0x930000)
                  {
                    arJ1939NmNode.AcceptsCommandedName = true;
                  }
                }
                foreach (ICANFrame dbCanMessage in dbCanNode.TxCANFrames)
                {
                  if ((dbCanMessage.ID & 0x3FF0000) == 0x930000)
                  {
                    arJ1939NmNode.AcceptsCommandedName = true;
                  }
                }
                // Without a matching frame the property is still written explicitly as false
                // rather than left null.
                if (arJ1939NmNode.AcceptsCommandedName == null)
                {
                  arJ1939NmNode.AcceptsCommandedName = false;
                }

                // The J1939 name fields are copied only when the NmJ1939AAC attribute exists, and
                // any non-zero value counts as arbitrary-address capable. In AR41 models they go
                // directly onto the node. Otherwise they go onto a separate node-name object.
                if (dbcCanNodeAttributes.NmJ1939AAC != null)
                {
                  if (arSystemManager.AR41)
                  {
                    arJ1939NmNode.J1939NmArbitraryAddressCapable = dbcCanNodeAttributes.NmJ1939AAC != 0;
                    arJ1939NmNode.J1939NmECUInstance = dbcCanNodeAttributes.NmJ1939ECUInstance;
                    arJ1939NmNode.J1939NmFunction = dbcCanNodeAttributes.NmJ1939Function;
                    arJ1939NmNode.J1939NmFunctionInstance = dbcCanNodeAttributes.NmJ1939FunctionInstance;
                    arJ1939NmNode.J1939NmIdentityNumber = dbcCanNodeAttributes.NmJ1939IdentityNumber;
                    arJ1939NmNode.J1939NmIndustryGroup = dbcCanNodeAttributes.NmJ1939IndustryGroup;
                    arJ1939NmNode.J1939NmManufacturerCode = dbcCanNodeAttributes.NmJ1939ManufacturerCode;
                    arJ1939NmNode.J1939NmVehicleSystem = dbcCanNodeAttributes.NmJ1939System;
                    arJ1939NmNode.J1939NmVehicleSystemInstance = dbcCanNodeAttributes.NmJ1939SystemInstance;
                  }
                  else
                  {
                    // If the node-name object cannot be created, the name fields are dropped for
                    // this node without a message.
                    Model40.IJ1939NodeName arJ1939NodeNameRef =
                      arJ1939NmNode.CreateNodeName();
                    if (arJ1939NodeNameRef != null)
                    {
                      arJ1939NodeNameRef.ArbitraryAddressCapable = dbcCanNodeAttributes.NmJ1939AAC != 0;
                      arJ1939NodeNameRef.ECUInstance = dbcCanNodeAttributes.NmJ1939ECUInstance;
                      arJ1939NodeNameRef.Function = dbcCanNodeAttributes.NmJ1939Function;
                      arJ1939NodeNameRef.FunctionInstance = dbcCanNodeAttributes.NmJ1939FunctionInstance;
                      arJ1939NodeNameRef.IdentityNumber = dbcCanNodeAttributes.NmJ1939IdentityNumber;
                      arJ1939NodeNameRef.IndustryGroup = dbcCanNodeAttributes.NmJ1939IndustryGroup;
                      arJ1939NodeNameRef.ManufacturerCode = dbcCanNodeAttributes.NmJ1939ManufacturerCode;
                      arJ1939NodeNameRef.VehicleSystem =
                        dbcCanNodeAttributes.NmJ1939System;
                      arJ1939NodeNameRef.VehicleSystemInstance =
                        dbcCanNodeAttributes.NmJ1939SystemInstance;
                    }
                  }
                }
              }
            }
          }
        }
      }

      // For AR40 models a J1939 bus is written as a CAN NM cluster coupled into the config's first
      // cluster coupling. The plain CAN NM and OSEK blocks below are skipped in that case.
      if (arSystemManager.AR40 && 
          arCanCluster.J1939)
      {
        // Only the first existing coupling is reused. A newly created coupling gets its default NM
        // data once through setNmData, and a creation failure ends the method.
        Model40.ICanNmClusterCoupling arCanNmClusterCoupling =
          arNmConfig.CanNmClusterCouplings.Count > 0 ?
          arNmConfig.CanNmClusterCouplings[0] : null;
        if (arCanNmClusterCoupling == null)
        {
          arCanNmClusterCoupling =
            arNmConfig.CreateCanNmClusterCoupling();
          if (arCanNmClusterCoupling == null)
            return;

          setNmData(arCanNmClusterCoupling);
        }

        string arJ1939NmClusterName =
          makeValidJ1939NmClusterName(arCanCluster.ShortName);

        Model40.ICanNmCluster arJ1939NmCluster =
          arNmConfig.CreateCanNmCluster(
            arJ1939NmClusterName, "", arCanCluster);
          if (arJ1939NmCluster == null)
            return;
        // The channel ID is again the current maximum plus one.
        arJ1939NmCluster.NmChannelID =
          ((arNmConfig.MaxNmChannelID) + (1));

        // The timing attributes are used only when present and positive, and they are divided by
        // 1000.0, so 1500 becomes 1.5. When both are positive, the Nmh timers are assigned after
        // the NmAsr ones and therefore take precedence.
        if (dbcAttributes.NmAsrRepeatMessageTime != null &&
            dbcAttributes.NmAsrRepeatMessageTime > 0)
          arJ1939NmCluster.NmRepeatMessageTime =
            dbcAttributes.NmAsrRepeatMessageTime.Value / 1000.0;
        if (dbcAttributes.NmAsrTimeoutTime != null &&
            dbcAttributes.NmAsrTimeoutTime > 0)
          arJ1939NmCluster.NmNetworkTimeout =
            dbcAttributes.NmAsrTimeoutTime.Value / 1000.0;
        if (dbcAttributes.NmhTimeoutTimer != null &&
            dbcAttributes.NmhTimeoutTimer > 0)
          arJ1939NmCluster.NmNetworkTimeout =
            dbcAttributes.NmhTimeoutTimer.Value / 1000.0;
        if (dbcAttributes.NmAsrWaitBusSleepTime != null &&
            dbcAttributes.NmAsrWaitBusSleepTime > 0)
          arJ1939NmCluster.NmWaitBusSleepTime =
            dbcAttributes.NmAsrWaitBusSleepTime.Value / 1000.0;
        if (dbcAttributes.NmhWaitBusSleepTimer != null &&
            dbcAttributes.NmhWaitBusSleepTimer > 0)
          arJ1939NmCluster.NmWaitBusSleepTime =
            dbcAttributes.NmhWaitBusSleepTimer.Value / 1000.0;
        if (dbcAttributes.NmAsrCanMsgCycleTime != null &&
            dbcAttributes.NmAsrCanMsgCycleTime > 0)
          arJ1939NmCluster.NmMsgCycleTime =
            dbcAttributes.NmAsrCanMsgCycleTime.Value / 1000.0;

        // This holds the largest getLength value among frames whose attributes mark them as NM
        // messages. For example, NM frames of 4 and 8 give 8. With no NM frames it stays 0 and is
        // passed to setNmData unchanged.
        long nmMaxLength = 0; // [byte]

        foreach (ICANFrame dbCanMessage in dbCanBus.CANFrames)
        {
          var dbcCanMessageAttributes =
            attributes.GetValues(dbCanMessage, xtSystemManager);

          if (dbcCanMessageAttributes.MessageType == MessageType.Nm &&
              nmMaxLength < getLength(dbCanMessage))
            nmMaxLength = getLength(dbCanMessage);
        }

        // The CBV and node-ID positions are taken from the first NM frame, in bus order, that
        // yields them. Later frames never overwrite a position once it is set.
        foreach (ICANFrame dbCanMessage in dbCanBus.CANFrames)
        {
          var dbcCanMessageAttributes =
            attributes.GetValues(dbCanMessage, xtSystemManager);

          if (dbcCanMessageAttributes.MessageType == MessageType.Nm)
          {
            // assume that all NM messages have identical positions
            var cbvPosition = getNmPosition(dbCanMessage, "_CBV");
            if (cbvPosition != null)
            {
              if (arJ1939NmCluster.NmCbvPosition == null)
              {
                arJ1939NmCluster.NmCbvPosition = cbvPosition;
              }
            }
            var nodePosition = getNmPosition(dbCanMessage, "_SNI");
            if (nodePosition != null)
            {
              if (arJ1939NmCluster.NmNidPosition == null)
                arJ1939NmCluster.NmNidPosition = nodePosition;
            }
          }
        }
        setNmData(arJ1939NmCluster, nmMaxLength);
        // The cluster is added to the coupling only after its timing, length and positions have
        // been filled in.
        arCanNmClusterCoupling.AddCoupledCluster(arJ1939NmCluster);

        // Each node is looked up twice: getNodeName supplies the NM node name and getEcuName
        // supplies the ECU instance.
        foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
        {
          string arJ1939NodeName = getNodeName(dbCanNode, xtSystemManager);
          // The node name is not the 'AR node name' here.

          string arEcuName = getEcuName(dbCanNode, xtSystemManager);
          Model40.IEcuInstance arEcuInstance =
            arSystemManager.GetEcuInstance(arEcuName);
          // Remind that in DB2ARXML.cs the method CreateEcuInstances()
          // is invoked after the associations between
          // the ECU Instances and the CAN Nodes have been
          // established (see attributes.FinishUpECUs()).
          // And the association defines that this ECU Instance
          // is connected to a Node of this CAN cluster.

          if (arEcuInstance != null)
          {
            string arCanConnectorName =
              "CN_" + arCanCluster.ShortName;
            Model40.ICanCommunicationConnector arCanCommunicationConnector =
              arEcuInstance.GetCanCommunicationConnector(arCanConnectorName);
            // CanCommunicationConnector should have never been NULL.

            if (arCanCommunicationConnector != null)
            {
              // Unlike the J1939 NM block, the ECU is registered only after its "CN_" connector
              // has been found.
              arNmConfig.RegisterEcu(arEcuInstance);
              // The NM ECU name comes from makeValidCanNmEcuName, the same function the CAN NM
              // block uses, so both blocks share one NM ECU per ECU.
              string arJ1939NmEcuName =
                makeValidCanNmEcuName(arEcuName);
              Model40.INmEcu arJ1939NmEcu =
                arNmConfig.GetNmEcu(arJ1939NmEcuName);
              if (arJ1939NmEcu == null)
              {
                arJ1939NmEcu = arNmConfig.CreateNmEcu(
                  arJ1939NmEcuName, "",
                  true, false, false, arEcuInstance);
                if (arJ1939NmEcu == null)
                  continue;

                setNmData(arJ1939NmEcu, nmType);
              }

              string arCanNmControllerName =
                "CT_" + arCanCluster.ShortName;
              Model40.ICanCommunicationController arCanCommunicationController =
                arEcuInstance.GetCanCommunicationController(arCanNmControllerName);
              // CanCommunicationController should have never been NULL.

              if (arCanCommunicationController != null)
              {
                Model40.ICanNmNode arJ1939NmNode =
                  arJ1939NmCluster.CreateCanNmNode(
                    arJ1939NodeName, "",
                    arCanCommunicationController,
                    arJ1939NmEcu);

                if (arJ1939NmNode != null)
                {
                  var dbcCanNodeAttributes =
                    attributes.GetValues(dbCanNode);

                  // Later assignments win, giving the order NmAsrNodeIdentifier over
                  // NWMStationsadresse over NmStationAddress for the node ID.
                  if (dbcCanNodeAttributes.NmStationAddress != null)
                  {
                    arJ1939NmNode.NmNodeID =
                      dbcCanNodeAttributes.NmStationAddress.Value;
                  }
                  if (dbcCanNodeAttributes.NWMStationsadresse != null)
                  {
                    arJ1939NmNode.NmNodeID =
                      dbcCanNodeAttributes.NWMStationsadresse.Value;
                  }
                  if (dbcCanNodeAttributes.NmAsrNodeIdentifier != null)
                  {
                    arJ1939NmNode.NmNodeID =
                      dbcCanNodeAttributes.NmAsrNodeIdentifier.Value;
                  }
                  // A cycle offset of zero is still copied, but the reduced time is used only when
                  // it is positive. Both are divided by 1000.0.
                  if (dbcCanNodeAttributes.NmAsrCanMsgCycleOffset != null)
                    arJ1939NmNode.NmMsgCycleOffset =
                      dbcCanNodeAttributes.NmAsrCanMsgCycleOffset.Value / 1000.0;
                  if (dbcCanNodeAttributes.NmAsrCanMsgReducedTime != null &&
                      dbcCanNodeAttributes.NmAsrCanMsgReducedTime > 0)
                    arJ1939NmNode.NmMsgReducedTime =
                      dbcCanNodeAttributes.NmAsrCanMsgReducedTime.Value / 1000.0;
                  // The lower CAN ID follows the same last-write-wins rule: NmAsrBaseAddress over
                  // NWMBasisadresse over NmhBaseAddress over NmBaseAddress. Each attribute is
                  // considered only when it is positive.
                  if (dbcAttributes.NmBaseAddress != null &&
                      dbcAttributes.NmBaseAddress > 0)
                  {
                    arJ1939NmNode.LowerCanID =
                      dbcAttributes.NmBaseAddress.Value;
                  }
                  if (dbcAttributes.NmhBaseAddress != null &&
                      dbcAttributes.NmhBaseAddress > 0)
                  {
                    arJ1939NmNode.LowerCanID =
                      dbcAttributes.NmhBaseAddress.Value;
                  }
                  if (dbcAttributes.NWMBasisadresse != null &&
                      dbcAttributes.NWMBasisadresse > 0)
                  {
                    arJ1939NmNode.LowerCanID =
                      dbcAttributes.NWMBasisadresse.Value;
                  }
                  if (dbcAttributes.NmAsrBaseAddress != null &&
                      dbcAttributes.NmAsrBaseAddress > 0)
                  {
                    arJ1939NmNode.LowerCanID =
                      dbcAttributes.NmAsrBaseAddress.Value;
                  }
                  // The upper bound is base plus count minus one. For example, base 0x400 with
                  // count 0x40 gives 0x43F. NmBaseAddress and NWMBasisadresse both pair with
                  // NmMessageCount, while Nmh and NmAsr use their own counts. The same later-wins
                  // order applies.
                  if (dbcAttributes.NmBaseAddress != null &&
                      dbcAttributes.NmBaseAddress > 0 &&
                      dbcAttributes.NmMessageCount != null &&
                      dbcAttributes.NmMessageCount > 0)
                  {
                    arJ1939NmNode.UpperCanID =
                      dbcAttributes.NmBaseAddress.Value +
                      dbcAttributes.NmMessageCount.Value - 1;
                  }
                  if (dbcAttributes.NmhBaseAddress != null &&
                      dbcAttributes.NmhBaseAddress > 0 &&
                      dbcAttributes.NmhMessageCount != null &&
                      dbcAttributes.NmhMessageCount > 0)
                  {
                    arJ1939NmNode.UpperCanID =
                      dbcAttributes.NmhBaseAddress.Value +
                      dbcAttributes.NmhMessageCount.Value - 1;
                  }
                  if (dbcAttributes.NWMBasisadresse != null &&
                      dbcAttributes.NWMBasisadresse > 0 &&
                      dbcAttributes.NmMessageCount != null &&
                      dbcAttributes.NmMessageCount > 0)
                  {
                    arJ1939NmNode.UpperCanID =
                      dbcAttributes.NWMBasisadresse.Value +
                      dbcAttributes.NmMessageCount.Value - 1;
                  }
                  if (dbcAttributes.NmAsrBaseAddress != null &&
                      dbcAttributes.NmAsrBaseAddress > 0 &&
                      dbcAttributes.NmAsrMessageCount != null &&
                      dbcAttributes.NmAsrMessageCount > 0)
                  {
                    arJ1939NmNode.UpperCanID =
                      dbcAttributes.NmAsrBaseAddress.Value +
                      dbcAttributes.NmAsrMessageCount.Value - 1;
                  }
                  // setNmData runs after the IDs and ranges are set, and the ECU flag is set only
                  // if a node ID exists at this point.
                  setNmData(arJ1939NmNode);
                  if (arJ1939NmNode.NmNodeID != null)
                  {
                    arJ1939NmEcu.NmNodeIdEnabled = true;
                  }

                  // Only the AAC flag is guarded. The other J1939 name values are copied even when
                  // the attributes are null.
                  if (dbcCanNodeAttributes.NmJ1939AAC != null)
                  {
                    arJ1939NmNode.J1939NmArbitraryAddressCapable = dbcCanNodeAttributes.NmJ1939AAC != 0;
                  }
                  arJ1939NmNode.J1939NmECUInstance = dbcCanNodeAttributes.NmJ1939ECUInstance;
                  arJ1939NmNode.J1939NmFunction = dbcCanNodeAttributes.NmJ1939Function;
                  arJ1939NmNode.J1939NmFunctionInstance = dbcCanNodeAttributes.NmJ1939FunctionInstance;
                  arJ1939NmNode.J1939NmIdentityNumber = dbcCanNodeAttributes.NmJ1939IdentityNumber;
                  arJ1939NmNode.J1939NmIndustryGroup = dbcCanNodeAttributes.NmJ1939IndustryGroup;
                  arJ1939NmNode.J1939NmManufacturerCode = dbcCanNodeAttributes.NmJ1939ManufacturerCode;
                  arJ1939NmNode.J1939NmVehicleSystem = dbcCanNodeAttributes.NmJ1939System;
                  arJ1939NmNode.J1939NmVehicleSystemInstance = dbcCanNodeAttributes.NmJ1939SystemInstance;

                  // Connector-level NM settings are written from the node attributes and the
                  // resolved nmType.
                  setCanNmData(dbcCanNodeAttributes,
                    arCanCommunicationConnector,
                    arCanCluster, nmType);

                  // Every NM PDU whose receive or send connectors include this node's connector is
                  // linked. OSEK PDUs are not filtered out here, unlike in the CAN NM block.
                  foreach (Model40.INmPdu arNmPdu in
                          arSystemManager.NmPdus)
                  {
                    if (arNmPdu.ContainsRxCommunicationConnector(
                      arCanCommunicationConnector))
                    {
                      arJ1939NmNode.AddRxNmPdu(arNmPdu);
                    }
                    if (arNmPdu.ContainsTxCommunicationConnector(
                      arCanCommunicationConnector))
                    {
                      arJ1939NmNode.AddTxNmPdu(arNmPdu);
                    }
                  }

                  // The send-count rules apply only when the bus counts as a CAN NM cluster and
                  // nmType is one of the listed kinds. With no sent NM PDU, both the node and the
                  // NM ECU become passive. More than one is reported as an error. Exactly one may
                  // yield a derived node ID.
                  if (isCanNmCluster(dbCanBus, osek, arCanCluster.J1939) &&
                      (nmType == NmType.NmAsr ||
                       nmType == NmType.OSEK ||
                       nmType == NmType.GMLAN ||
                       nmType == NmType.TELBEVONmHigh ||
                       nmType == NmType.Unknown))
                  {
                    if (arJ1939NmNode.TxNmPdus.Count == 0)
                    {
                      arJ1939NmNode.NmPassiveModeEnabled = true;
                      arJ1939NmEcu.NmPassiveModeEnabled = true;
                    }
                    else if (arJ1939NmNode.TxNmPdus.Count > 1)
                    {
                      Logging.VConsole.WriteError("ECU {0} is sending {1:D} NM messages",
                        arJ1939NodeName, arJ1939NmNode.TxNmPdus.Count);
                      Logging.VConsole.AppndError("ECUs with NM must send exactly one NM message");
                    }
                    else
                    {
                      // A node that already has a non-zero ID keeps it, and the loop moves on to
                      // the next bus node.
                      if (arJ1939NmNode.NmNodeID != null &&
                          arJ1939NmNode.NmNodeID.Value != 0)
                        continue;
                      if (arJ1939NmNode.LowerCanID != null)
                      {
                        // The frame triggering is found by the "FT_" prefix plus the sent NM PDU
                        // name. The node ID becomes its identifier minus the lower CAN ID. For
                        // example, identifier 0x412 with base 0x400 gives ID 0x12.
                        string arCanFrameTriggeringName =
                          "FT_" + arJ1939NmNode.TxNmPdus[0].ShortName;

                        Model40.ICanFrameTriggering arCanFrameTriggering =
                          arCanPhysicalChannel.GetCanFrameTriggering(
                            arCanFrameTriggeringName);
                        if (arCanFrameTriggering != null)
                        {
                          arJ1939NmNode.NmNodeID =
                            arCanFrameTriggering.Identifier - arJ1939NmNode.LowerCanID.Value;
                          arJ1939NmEcu.NmNodeIdEnabled = true;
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

      // This value is taken once, after any J1939 cluster has been created, so the CAN NM and OSEK
      // clusters of this bus both receive the same channel ID.
      var lastId = arNmConfig.MaxNmChannelID + 1;

      if (isCanNmCluster(dbCanBus, osek, arCanCluster.J1939))
      {
        // This block is skipped for AR40 J1939 buses, which were already handled by the block
        // above.
        if (!arSystemManager.AR40 || !arCanCluster.J1939)
        {
          Model40.ICanNmClusterCoupling arCanNmClusterCoupling =
            arNmConfig.CanNmClusterCouplings.Count > 0 ? arNmConfig.CanNmClusterCouplings[0] : null;
          if (arCanNmClusterCoupling == null)
          {
            arCanNmClusterCoupling =
              arNmConfig.CreateCanNmClusterCoupling();
            if (arCanNmClusterCoupling == null)
              return;

            setNmData(arCanNmClusterCoupling);
          }

          // The cluster gets its own name from makeValidCanNmClusterName, is coupled into the
          // first coupling, and uses the shared lastId as its channel.
          string arCanNmClusterName =
            makeValidCanNmClusterName(arCanCluster.ShortName);

          Model40.ICanNmCluster arCanNmCluster =
            arNmConfig.CreateCanNmCluster(
              arCanNmClusterName, "", arCanCluster);
          if (arCanNmCluster == null)
            return;
          arCanNmCluster.NmChannelID = lastId;

          // The timing values follow the same rules as in the AR40 J1939 block: only positive
          // values are used, they are divided by 1000.0, and the Nmh timers take precedence over
          // the NmAsr ones.
          if (dbcAttributes.NmAsrRepeatMessageTime != null &&
              dbcAttributes.NmAsrRepeatMessageTime > 0)
            arCanNmCluster.NmRepeatMessageTime =
              dbcAttributes.NmAsrRepeatMessageTime.Value / 1000.0;
          if (dbcAttributes.NmAsrTimeoutTime != null &&
              dbcAttributes.NmAsrTimeoutTime > 0)
            arCanNmCluster.NmNetworkTimeout =
              dbcAttributes.NmAsrTimeoutTime.Value / 1000.0;
          if (dbcAttributes.NmhTimeoutTimer != null &&
              dbcAttributes.NmhTimeoutTimer > 0)
            arCanNmCluster.NmNetworkTimeout =
              dbcAttributes.NmhTimeoutTimer.Value / 1000.0;
          if (dbcAttributes.NmAsrWaitBusSleepTime != null &&
              dbcAttributes.NmAsrWaitBusSleepTime > 0)
            arCanNmCluster.NmWaitBusSleepTime =
              dbcAttributes.NmAsrWaitBusSleepTime.Value / 1000.0;
          if (dbcAttributes.NmhWaitBusSleepTimer != null &&
              dbcAttributes.NmhWaitBusSleepTimer > 0)
            arCanNmCluster.NmWaitBusSleepTime =
              dbcAttributes.NmhWaitBusSleepTimer.Value / 1000.0;
          if (dbcAttributes.NmAsrCanMsgCycleTime != null &&
              dbcAttributes.NmAsrCanMsgCycleTime > 0)
            arCanNmCluster.NmMsgCycleTime =
              dbcAttributes.NmAsrCanMsgCycleTime.Value / 1000.0;

          // The NM length is again the largest getLength among NM frames, and stays 0 when the bus
          // has none.
          long nmMaxLength = 0; // [byte]

          foreach (ICANFrame dbCanMessage in dbCanBus.CANFrames)
          {
            var dbcCanMessageAttributes =
              attributes.GetValues(dbCanMessage, xtSystemManager);

            if (dbcCanMessageAttributes.MessageType == MessageType.Nm &&
                nmMaxLength < getLength(dbCanMessage))
              nmMaxLength = getLength(dbCanMessage);
          }

          // The first NM frame that yields a CBV or node-ID position sets it, and later frames are
          // ignored.
          foreach (ICANFrame dbCanMessage in dbCanBus.CANFrames)
          {
            var dbcCanMessageAttributes =
              attributes.GetValues(dbCanMessage, xtSystemManager);

            if (dbcCanMessageAttributes.MessageType == MessageType.Nm)
            {
              // assume that all NM messages have identical positions
              var cbvPosition = getNmPosition(dbCanMessage, "_CBV");
              if (cbvPosition != null)
              {
                if (arCanNmCluster.NmCbvPosition == null)
                {
                  arCanNmCluster.NmCbvPosition = cbvPosition;
                }
              }
              var nodePosition = getNmPosition(dbCanMessage, "_SNI");
              if (nodePosition != null)
              {
                if (arCanNmCluster.NmNidPosition == null)
                  arCanNmCluster.NmNidPosition = nodePosition;
              }
            }
          }
          setNmData(arCanNmCluster, nmMaxLength);
          arCanNmClusterCoupling.AddCoupledCluster(arCanNmCluster);

          foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
          {
            // Nodes here are named after the ECU. An ECU that already has a node in this cluster
            // is skipped, so repeated ECU names are configured only once.
            string arEcuName = getEcuName(dbCanNode, xtSystemManager);
            Model40.ICanNmNode arCanNmNode =
              arCanNmCluster.GetCanNmNode(arEcuName);
            
            if (arCanNmNode == null)
            {
              Model40.IEcuInstance arEcuInstance =
                arSystemManager.GetEcuInstance(arEcuName);
              // Remind that in DB2ARXML.cs the method CreateEcuInstances()
              // is invoked after the associations between
              // the ECU Instances and the CAN Nodes have been
              // established (see attributes.FinishUpECUs()).
              // And the association defines that this ECU Instance
              // is connected to a Node of this CAN cluster.

              if (arEcuInstance != null)
              {
                string arCanConnectorName =
                  "CN_" + arCanCluster.ShortName;
                Model40.ICanCommunicationConnector arCanCommunicationConnector =
                  arEcuInstance.GetCanCommunicationConnector(arCanConnectorName);
                // CanCommunicationConnector should have never been NULL.

                if (arCanCommunicationConnector != null)
                {
                  // A node that does not take part in CAN NM gets no NM objects. Instead, the NM
                  // PDUs it still receives or sends through the connector are counted and reported
                  // as errors.
                  if (!isCanNmNode(dbCanNode, osek, arCanCluster.J1939))
                  {
                    int rxCount = 0;
                    int txCount = 0;

                    foreach (Model40.INmPdu arNmPdu in
                            arSystemManager.NmPdus)
                    {
                      // On an OSEK bus the OSEK-flagged NM PDUs belong to the OSEK cluster, so
                      // they are neither counted nor linked here.
                      if (osek && arNmPdu.Osek)
                        continue;

                      if (arNmPdu.ContainsRxCommunicationConnector(
                        arCanCommunicationConnector))
                        rxCount++;
                      if (arNmPdu.ContainsTxCommunicationConnector(
                        arCanCommunicationConnector))
                        txCount++;
                    }
                    if (rxCount > 0)
                      Logging.VConsole.WriteError("ECU {0} without CAN NM is receiving {1:D} NM messages",
                        arEcuName, rxCount);
                    if (txCount > 0)
                      Logging.VConsole.WriteError("ECU {0} without CAN NM is sending {1:D} NM messages",
                        arEcuName, txCount);
                  }
                  else
                  {
                    // Registration and the get-or-create of the NM ECU follow the AR40 J1939
                    // block, using the same NM ECU name function.
                    arNmConfig.RegisterEcu(arEcuInstance);
                    string arCanNmEcuName =
                      makeValidCanNmEcuName(arEcuName);
                    Model40.INmEcu arCanNmEcu =
                      arNmConfig.GetNmEcu(arCanNmEcuName);
                    if (arCanNmEcu == null)
                    {
                      arCanNmEcu = arNmConfig.CreateNmEcu(
                        arCanNmEcuName, "",
                        true, false, false, arEcuInstance);
                      if (arCanNmEcu == null)
                        continue;

                      setNmData(arCanNmEcu, nmType);
                    }

                    string arCanNmControllerName =
                      "CT_" + arCanCluster.ShortName;
                    Model40.ICanCommunicationController arCanCommunicationController =
                      arEcuInstance.GetCanCommunicationController(arCanNmControllerName);
                    // CanCommunicationController should have never been NULL.

                    if (arCanCommunicationController != null)
                    {
                      arCanNmNode =
                        arCanNmCluster.CreateCanNmNode(
                          arEcuName, "",
                          arCanCommunicationController,
                          arCanNmEcu);

                      if (arCanNmNode != null)
                      {
                        var dbcCanNodeAttributes =
                          attributes.GetValues(dbCanNode);

                        // On an OSEK bus the station-address attributes are ignored here, leaving
                        // only NmAsrNodeIdentifier. Otherwise the later-wins order is
                        // NmAsrNodeIdentifier over NWMStationsadresse over NmStationAddress.
                        if (!osek && dbcCanNodeAttributes.NmStationAddress != null)
                        {
                          arCanNmNode.NmNodeID =
                            dbcCanNodeAttributes.NmStationAddress.Value;
                        }
                        if (!osek && dbcCanNodeAttributes.NWMStationsadresse != null)
                        {
                          arCanNmNode.NmNodeID =
                            dbcCanNodeAttributes.NWMStationsadresse.Value;
                        }
                        if (dbcCanNodeAttributes.NmAsrNodeIdentifier != null)
                        {
                          arCanNmNode.NmNodeID =
                            dbcCanNodeAttributes.NmAsrNodeIdentifier.Value;
                        }
                        if (dbcCanNodeAttributes.NmAsrCanMsgCycleOffset != null)
                          arCanNmNode.NmMsgCycleOffset =
                            dbcCanNodeAttributes.NmAsrCanMsgCycleOffset.Value / 1000.0;
                        if (dbcCanNodeAttributes.NmAsrCanMsgReducedTime != null &&
                            dbcCanNodeAttributes.NmAsrCanMsgReducedTime > 0)
                          arCanNmNode.NmMsgReducedTime =
                            dbcCanNodeAttributes.NmAsrCanMsgReducedTime.Value / 1000.0;
                        // The base-address order differs from the AR40 block. NmhBaseAddress is
                        // applied first and so has the lowest precedence, NmBaseAddress and
                        // NWMBasisadresse apply only off OSEK, and NmAsrBaseAddress wins last.
                        if (dbcAttributes.NmhBaseAddress != null &&
                            dbcAttributes.NmhBaseAddress > 0)
                        {
                          arCanNmNode.LowerCanID =
                            dbcAttributes.NmhBaseAddress.Value;
                        }
                        if (!osek &&
                            dbcAttributes.NmBaseAddress != null &&
                            dbcAttributes.NmBaseAddress > 0)
                        {
                          arCanNmNode.LowerCanID =
                            dbcAttributes.NmBaseAddress.Value;
                        }
                        if (!osek &&
                            dbcAttributes.NWMBasisadresse != null &&
                            dbcAttributes.NWMBasisadresse > 0)
                        {
                          arCanNmNode.LowerCanID =
                            dbcAttributes.NWMBasisadresse.Value;
                        }
                        if (dbcAttributes.NmAsrBaseAddress != null &&
                            dbcAttributes.NmAsrBaseAddress > 0)
                        {
                          arCanNmNode.LowerCanID =
                            dbcAttributes.NmAsrBaseAddress.Value;
                        }
                        // Upper bounds are base plus count minus one, with the same OSEK
                        // exclusions and the same order as the lower bounds above.
                        if (dbcAttributes.NmhBaseAddress != null &&
                            dbcAttributes.NmhBaseAddress > 0 &&
                            dbcAttributes.NmhMessageCount != null &&
                            dbcAttributes.NmhMessageCount > 0)
                        {
                          arCanNmNode.UpperCanID =
                            dbcAttributes.NmhBaseAddress.Value +
                            dbcAttributes.NmhMessageCount.Value - 1;
                        }
                        if (!osek &&
                            dbcAttributes.NmBaseAddress != null &&
                            dbcAttributes.NmBaseAddress > 0 &&
                            dbcAttributes.NmMessageCount != null &&
                            dbcAttributes.NmMessageCount > 0)
                        {
                          arCanNmNode.UpperCanID =
                            dbcAttributes.NmBaseAddress.Value +
                            dbcAttributes.NmMessageCount.Value - 1;
                        }
                        if (!osek &&
                            dbcAttributes.NWMBasisadresse != null &&
                            dbcAttributes.NWMBasisadresse > 0 &&
                            dbcAttributes.NmMessageCount != null &&
                            dbcAttributes.NmMessageCount > 0)
                        {
                          arCanNmNode.UpperCanID =
                            dbcAttributes.NWMBasisadresse.Value +
                            dbcAttributes.NmMessageCount.Value - 1;
                        }
                        if (dbcAttributes.NmAsrBaseAddress != null &&
                            dbcAttributes.NmAsrBaseAddress > 0 &&
                            dbcAttributes.NmAsrMessageCount != null &&
                            dbcAttributes.NmAsrMessageCount > 0)
                        {
                          arCanNmNode.UpperCanID =
                            dbcAttributes.NmAsrBaseAddress.Value +
                            dbcAttributes.NmAsrMessageCount.Value - 1;
                        }

                        // Defaults are applied after the IDs are known, and a present node ID
                        // enables node IDs on the shared NM ECU.
                        setNmData(arCanNmNode);
                        if (arCanNmNode.NmNodeID != null)
                        {
                          arCanNmEcu.NmNodeIdEnabled = true;
                        }

                        setCanNmData(dbcCanNodeAttributes,
                          arCanCommunicationConnector,
                          arCanCluster, nmType);

                        // Rx and Tx NM PDUs are linked through the connector, skipping
                        // OSEK-flagged PDUs when the bus is OSEK.
                        foreach (Model40.INmPdu arNmPdu in
                                arSystemManager.NmPdus)
                        {
                          if (osek && arNmPdu.Osek)
                            continue;

                          if (arNmPdu.ContainsRxCommunicationConnector(
                            arCanCommunicationConnector))
                          {
                            arCanNmNode.AddRxNmPdu(arNmPdu);
                          }
                          if (arNmPdu.ContainsTxCommunicationConnector(
                            arCanCommunicationConnector))
                          {
                            arCanNmNode.AddTxNmPdu(arNmPdu);
                          }
                        }

                        // For the OEM tested here, and only when the node has an ID, that ID is
                        // added to each signal PDU the connector receives. The list is kept
                        // sorted, so adding 5 to [3, 9] gives [3, 5, 9]. A PDU that already holds
                        // the ID is left unchanged.
                        if (arCanCluster.Oem == Model40.Oem.Ford &&
                            arCanNmNode.NmNodeID != null)
                        {
                          foreach (Model40.IISignalIPdu arIPdu in
                            arSystemManager.ISignalIPdus)
                          {
                            if (arIPdu.ContainsRxCommunicationConnector(
                              arCanCommunicationConnector))
                            {
                              if (!arIPdu.NmRxNodeIDs.Contains(arCanNmNode.NmNodeID.Value))
                              {
                                arIPdu.NmRxNodeIDs.Add(arCanNmNode.NmNodeID.Value);
                                arIPdu.NmRxNodeIDs.Sort();
                                // A mapping receives the ID when its signal and signal group are
                                // each either absent or received through this connector. This
                                // happens only when the PDU did not already hold the ID.
                                foreach (Model40.IISignalToIPduMapping arIPduMap in arIPdu.ISignalToIPduMappings)
                                {
                                  if (arIPduMap.ISignal == null ||
                                      arIPduMap.ISignal.ContainsRxCommunicationConnector(arCanCommunicationConnector))
                                  {
                                    if (arIPduMap.ISignalGroup == null ||
                                        arIPduMap.ISignalGroup.ContainsRxCommunicationConnector(arCanCommunicationConnector))
                                    {
                                      arIPduMap.NmRxNodeIDs.Add(arCanNmNode.NmNodeID.Value);
                                      arIPduMap.NmRxNodeIDs.Sort();
                                    }
                                  }
                                }
                              }
                            }
                          }
                          // User-defined PDUs received through the connector get the same sorted,
                          // duplicate-free node-ID entry, but they have no mappings to update.
                          foreach (Model40.IUserDefinedPdu arUserPdu in
                            arSystemManager.UserDefinedPdus)
                          {
                            if (arUserPdu.ContainsRxCommunicationConnector(
                              arCanCommunicationConnector))
                            {
                              if (!arUserPdu.NmRxNodeIDs.Contains(arCanNmNode.NmNodeID.Value))
                              {
                                arUserPdu.NmRxNodeIDs.Add(arCanNmNode.NmNodeID.Value);
                                arUserPdu.NmRxNodeIDs.Sort();
                              }
                            }
                          }
                        }

                        // The send and receive checks run only while the connector's NmEcuType is
                        // still null after setCanNmData.
                        if (arCanCommunicationConnector.NmEcuType == null)
                        {
                          // Unlike the AR40 block, NmStMgr is included in this list. The rules are
                          // the same: no sent PDU makes the node passive, more than one is an
                          // error, and exactly one may derive the ID.
                          if (nmType == NmType.NmAsr ||
                              nmType == NmType.OSEK ||
                              nmType == NmType.NmStMgr ||
                              nmType == NmType.GMLAN ||
                              nmType == NmType.TELBEVONmHigh ||
                              nmType == NmType.Unknown)
                          {
                            if (arCanNmNode.TxNmPdus.Count == 0)
                            {
                              arCanNmNode.NmPassiveModeEnabled = true;
                              arCanNmEcu.NmPassiveModeEnabled = true;
                            }
                            else if (arCanNmNode.TxNmPdus.Count > 1)
                            {
                              Logging.VConsole.WriteError("ECU {0} is sending {1:D} NM messages",
                                arEcuName, arCanNmNode.TxNmPdus.Count);
                              Logging.VConsole.AppndError("ECUs with CAN NM must send exactly one NM message");
                            }
                            else
                            {
                              if (arCanNmNode.NmNodeID != null &&
                                  arCanNmNode.NmNodeID.Value != 0)
                                continue;
                              // ID derivation from the frame triggering is skipped on CAN FD
                              // clusters and when no lower CAN ID was set.
                              if (arCanNmNode.LowerCanID != null && !arCanCluster.CanFD)
                              {
                                string arCanFrameTriggeringName =
                                  "FT_" + arCanNmNode.TxNmPdus[0].ShortName;

                                Model40.ICanFrameTriggering arCanFrameTriggering =
                                  arCanPhysicalChannel.GetCanFrameTriggering(
                                    arCanFrameTriggeringName);
                                if (arCanFrameTriggering != null)
                                {
                                  arCanNmNode.NmNodeID =
                                    arCanFrameTriggering.Identifier - arCanNmNode.LowerCanID.Value;
                                  arCanNmEcu.NmNodeIdEnabled = true;
                                }
                              }
                            }
                          }
                          else if (nmType == NmType.RalretorClassB)
                          {
                            if (arCanCommunicationConnector.NmNodeType == null)
                            {
                              if (arCanNmNode.TxNmPdus.Count != 0)
                              {
                                Logging.VConsole.WriteError("ECU {0} has no Ralretor Class B NM type defined", arEcuName);
                                Logging.VConsole.AppndError("Ralretor Class B NM will not be available");
                              }
                            }
                            else
                            {
                              if (arCanNmNode.RxNmPdus.Count == 0)
                              {
                                Logging.VConsole.WriteError("ECU {0} with Ralretor Class B NM is receiving no NM messages", arEcuName);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class B NM must receive one or more NM messages");
                              }
                              else if (arCanNmNode.RxNmPdus.Count > 1 &&
                                      (arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmRalretorBSlave15 ||
                                       arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmRalretorBSlave30))
                              {
                                Logging.VConsole.WriteError(
                                  "ECU {0} with Ralretor Class B Slave NM is receiving {1:D} NM messages",
                                  arEcuName, arCanNmNode.RxNmPdus.Count);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class B Slave NM must receive exactly one NM message from a Master ECU");
                              }

                              if (arCanNmNode.TxNmPdus.Count == 0)
                              {
                                Logging.VConsole.WriteError("ECU {0} with Ralretor Class B NM is sending no NM messages", arEcuName);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class B NM must send exactly one NM message");
                              }
                              else if (arCanNmNode.TxNmPdus.Count > 1)
                              {
                                Logging.VConsole.WriteError(
                                  "ECU {0} with Ralretor Class B NM is sending {1:D} NM messages",
                                  arEcuName, arCanNmNode.TxNmPdus.Count);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class B NM must send exactly one NM message");
                              }
                            }
                          }
                          else if (nmType == NmType.RalretorClassC)
                          {
                            if (arCanCommunicationConnector.NmNodeType == null)
                            {
                              if (arCanNmNode.TxNmPdus.Count != 0)
                              {
                                Logging.VConsole.WriteError("ECU {0} has no Ralretor Class C NM type defined", arEcuName);
                                Logging.VConsole.AppndError("Ralretor Class C NM will not be available");
                              }
                            }
                            else
                            {
                              if (arCanNmNode.RxNmPdus.Count == 0)
                              {
                                Logging.VConsole.WriteError("ECU {0} with Ralretor Class C NM is receiving no NM messages", arEcuName);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class C NM must receive one or more NM messages");
                              }
                              else if (arCanNmNode.RxNmPdus.Count > 1)
                              {
                                // Receiving more than one NM PDU is an error only for the Class C
                                // slave type. Masters may receive several.
                                if (arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmRalretorCSlave)
                                {
                                  Logging.VConsole.WriteError(
                                    "ECU {0} with Ralretor Class C Slave NM is receiving {1:D} NM messages",
                                    arEcuName, arCanNmNode.RxNmPdus.Count);
                                  Logging.VConsole.AppndError("ECUs with Ralretor Class C Slave NM must receive exactly one NM message from a Master ECU");
                                }
                              }

                              if (arCanNmNode.TxNmPdus.Count == 0)
                              {
                                Logging.VConsole.WriteError("ECU {0} with Ralretor Class C NM is sending no NM messages", arEcuName);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class C NM must send exactly one NM message");
                              }
                              else if (arCanNmNode.TxNmPdus.Count > 1)
                              {
                                Logging.VConsole.WriteError(
                                  "ECU {0} with Ralretor Class C NM is sending {1:D} NM messages",
                                  arEcuName, arCanNmNode.TxNmPdus.Count);
                                Logging.VConsole.AppndError("ECUs with Ralretor Class C NM must send exactly one NM message");
                              }
                              else
                              {
                                Model40.INmPdu arNmPdu = arCanNmNode.TxNmPdus[0];
                                if (arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmRalretorCMaster)
                                {
                                  if (arNmPdu.Length < 6)
                                  {
                                    Logging.VConsole.WriteError(
                                      "ECU {0} with Ralretor Class C Master NM is sending {1:D}-byte NM message {2}",
                                      arEcuName, arNmPdu.Length, arNmPdu.ShortName);
                                    Logging.VConsole.AppndError("ECUs with Ralretor Class C Master NM must send at least a 6-byte NM message");
                                  }
                                }
                                else if (arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmRalretorCSlave)
                                {
                                  if (arNmPdu.Length < 3)
                                  {
                                    Logging.VConsole.WriteError(
                                      "ECU {0} with Ralretor Class C Slave NM is sending {1:D}-byte NM message {2}",
                                      arEcuName, arNmPdu.Length, arNmPdu.ShortName);
                                    Logging.VConsole.AppndError("ECUs with Ralretor Class C Slave NM must send at least a 3-byte NM message");
                                  }
                                  else
                                  {
                                    // A non-zero NmAddress is kept and the missing-address warning
                                    // is skipped. A null or zero address is still stored and then
                                    // triggers the warning. Unlike the other paths, this one never
                                    // enables node IDs on the NM ECU.
                                    arCanNmNode.NmNodeID = arNmPdu.NmAddress;
                                    if (arCanNmNode.NmNodeID != null &&
                                        arCanNmNode.NmNodeID.Value != 0)
                                      continue;
                                    Logging.VConsole.WriteWarning(
                                      "ECU {0} with Ralretor Class C Slave NM is sending NM message {1} without NM address data",
                                      arEcuName, arNmPdu.ShortName);
                                    Logging.VConsole.AppndWarning("ECUs with Ralretor Class C Slave NM must send a NM message with defined WakeUpNodeAddress signal");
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

      // The OSEK block follows the CAN NM block but is guarded by isOsekNmCluster. It is skipped
      // for AR40 J1939 buses, and it marks its cluster as OSEK.
      if (isOsekNmCluster(dbCanBus, osek))
      {
        if (!arSystemManager.AR40 ||
            !arCanCluster.J1939)
        {
          Model40.ICanNmClusterCoupling arOsekNmClusterCoupling =
            arNmConfig.CanNmClusterCouplings.Count > 0 ? arNmConfig.CanNmClusterCouplings[0] : null;
          if (arOsekNmClusterCoupling == null)
          {
            arOsekNmClusterCoupling =
              arNmConfig.CreateCanNmClusterCoupling();
            if (arOsekNmClusterCoupling == null)
              return;

            setNmData(arOsekNmClusterCoupling);
          }

          string arOsekNmClusterName =
            makeValidOsekNmClusterName(arCanCluster.ShortName);

          Model40.ICanNmCluster arOsekNmCluster =
            arNmConfig.CreateCanNmCluster(
              arOsekNmClusterName, "", arCanCluster);
          if (arOsekNmCluster == null)
            return;
          arOsekNmCluster.Osek = true;
          // The cluster shares lastId with the CAN NM cluster of the same bus. It is created
          // without the timing, length or position settings the other clusters receive.
          arOsekNmCluster.NmChannelID = lastId;

          // The OSEK parameters are can not be found in DBC.

          setNmData(arOsekNmCluster);
          arOsekNmClusterCoupling.AddCoupledCluster(arOsekNmCluster);

          foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
          {
            string arEcuName =
              getEcuName(dbCanNode, xtSystemManager);
            Model40.ICanNmNode arOsekNmNode =
              arOsekNmCluster.GetCanNmNode(arEcuName);
            
            if (arOsekNmNode == null)
            {
              Model40.IEcuInstance arEcuInstance =
                arSystemManager.GetEcuInstance(arEcuName);
              // Remind that in DB2ARXML.cs the method CreateEcuInstances()
              // is invoked after the associations between
              // the ECU Instances and the CAN Nodes have been
              // established (see attributes.FinishUpECUs()).
              // And the association defines that this ECU Instance
              // is connected to a Node of this CAN cluster.

              if (arEcuInstance != null)
              {
                string arCanConnectorName =
                  "CN_" + arCanCluster.ShortName;
                Model40.ICanCommunicationConnector arCanCommunicationConnector =
                  arEcuInstance.GetCanCommunicationConnector(arCanConnectorName);
                // CanCommunicationConnector should have never been NULL.

                if (arCanCommunicationConnector != null)
                {
                  // Nodes outside OSEK NM only have their OSEK-flagged NM PDUs counted and
                  // reported. Non-OSEK PDUs are ignored in this count.
                  if (!isOsekNmNode(dbCanNode, osek))
                  {
                    int rxCount = 0;
                    int txCount = 0;

                    foreach (Model40.INmPdu arNmPdu in
                            arSystemManager.NmPdus)
                    {
                      if (!arNmPdu.Osek)
                        continue;

                      if (arNmPdu.ContainsRxCommunicationConnector(
                        arCanCommunicationConnector))
                        rxCount++;
                      if (arNmPdu.ContainsTxCommunicationConnector(
                        arCanCommunicationConnector))
                        txCount++;
                    }
                    if (rxCount > 0)
                      Logging.VConsole.WriteError("ECU {0} without OSEK NM is receiving {1:D} NM messages",
                        arEcuName, rxCount);
                    if (txCount > 0)
                      Logging.VConsole.WriteError("ECU {0} without OSEK NM is sending {1:D} NM messages",
                        arEcuName, txCount);
                  }
                  else
                  {
                    // The NM ECU name comes from makeValidOsekNmEcuName, so OSEK membership gets
                    // an NM ECU separate from the CAN NM one.
                    arNmConfig.RegisterEcu(arEcuInstance);
                    string arOsekNmEcuName =
                      makeValidOsekNmEcuName(arEcuName);
                    Model40.INmEcu arOsekNmEcu =
                      arNmConfig.GetNmEcu(arOsekNmEcuName);
                    if (arOsekNmEcu == null)
                    {
                      arOsekNmEcu = arNmConfig.CreateNmEcu(
                        arOsekNmEcuName, "",
                        true, false, false, arEcuInstance);
                      if (arOsekNmEcu == null)
                        continue;

                      setNmData(arOsekNmEcu, nmType);
                    }

                    string arCanNmControllerName =
                      "CT_" + arCanCluster.ShortName;
                    Model40.ICanCommunicationController arCanCommunicationController =
                      arEcuInstance.GetCanCommunicationController(arCanNmControllerName);
                    // CanCommunicationController should have never been NULL.

                    if (arCanCommunicationController != null)
                    {
                      arOsekNmNode =
                        arOsekNmCluster.CreateCanNmNode(
                          arEcuName, "",
                          arCanCommunicationController,
                          arOsekNmEcu);

                      if (arOsekNmNode != null)
                      {
                        var dbcCanNodeAttributes =
                          attributes.GetValues(dbCanNode);

                        // Only the station attributes are read here, with NWMStationsadresse
                        // winning over NmStationAddress. NmAsrNodeIdentifier is not consulted, and
                        // an ID found here does not enable node IDs on the NM ECU.
                        if (dbcCanNodeAttributes.NmStationAddress != null)
                        {
                          arOsekNmNode.NmNodeID =
                            dbcCanNodeAttributes.NmStationAddress.Value;
                        }
                        if (dbcCanNodeAttributes.NWMStationsadresse != null)
                        {
                          arOsekNmNode.NmNodeID =
                            dbcCanNodeAttributes.NWMStationsadresse.Value;
                        }
                        // NWMBasisadresse wins over NmBaseAddress for the lower bound. Both upper
                        // bounds use NmMessageCount, so base 0x500 with count 16 gives 0x50F.
                        if (dbcAttributes.NmBaseAddress != null &&
                            dbcAttributes.NmBaseAddress > 0)
                        {
                          arOsekNmNode.LowerCanID =
                            dbcAttributes.NmBaseAddress.Value;
                        }
                        if (dbcAttributes.NWMBasisadresse != null &&
                            dbcAttributes.NWMBasisadresse > 0)
                        {
                          arOsekNmNode.LowerCanID =
                            dbcAttributes.NWMBasisadresse.Value;
                        }
                        if (dbcAttributes.NmBaseAddress != null &&
                            dbcAttributes.NmBaseAddress > 0 &&
                            dbcAttributes.NmMessageCount != null &&
                            dbcAttributes.NmMessageCount > 0)
                        {
                          arOsekNmNode.UpperCanID =
                            dbcAttributes.NmBaseAddress.Value +
                            dbcAttributes.NmMessageCount.Value - 1;
                        }
                        if (dbcAttributes.NWMBasisadresse != null &&
                            dbcAttributes.NWMBasisadresse > 0 &&
                            dbcAttributes.NmMessageCount != null &&
                            dbcAttributes.NmMessageCount > 0)
                        {
                          arOsekNmNode.UpperCanID =
                            dbcAttributes.NWMBasisadresse.Value +
                            dbcAttributes.NmMessageCount.Value - 1;
                        }

                        // Node defaults are applied before setOsekNmData writes the OSEK settings
                        // onto the connector.
                        setNmData(arOsekNmNode);
                        setOsekNmData(arCanCommunicationConnector);

                        // Only OSEK-flagged NM PDUs are linked to OSEK nodes, which mirrors the
                        // exclusion used in the CAN NM block.
                        foreach (Model40.INmPdu arNmPdu in
                                arSystemManager.NmPdus)
                        {
                          if (!arNmPdu.Osek)
                            continue;

                          if (arNmPdu.ContainsRxCommunicationConnector(
                            arCanCommunicationConnector))
                          {
                            arOsekNmNode.AddRxNmPdu(arNmPdu);
                          }
                          if (arNmPdu.ContainsTxCommunicationConnector(
                            arCanCommunicationConnector))
                          {
                            arOsekNmNode.AddTxNmPdu(arNmPdu);
                          }
                        }

                        // This repeats the sorted, duplicate-free propagation of the node ID into
                        // received signal PDUs, their mappings and user-defined PDUs, under the
                        // same OEM and node-ID condition.
                        if (arCanCluster.Oem == Model40.Oem.Ford &&
                            arOsekNmNode.NmNodeID != null)
                        {
                          foreach (Model40.IISignalIPdu arIPdu in
                            arSystemManager.ISignalIPdus)
                          {
                            if (arIPdu.ContainsRxCommunicationConnector(
                              arCanCommunicationConnector))
                            {
                              if (!arIPdu.NmRxNodeIDs.Contains(arOsekNmNode.NmNodeID.Value))
                              {
                                arIPdu.NmRxNodeIDs.Add(arOsekNmNode.NmNodeID.Value);
                                arIPdu.NmRxNodeIDs.Sort();
                                foreach (Model40.IISignalToIPduMapping arIPduMap in arIPdu.ISignalToIPduMappings)
                                {
                                  if (arIPduMap.ISignal == null ||
                                      arIPduMap.ISignal.ContainsRxCommunicationConnector(arCanCommunicationConnector))
                                  {
                                    if (arIPduMap.ISignalGroup == null ||
                                        arIPduMap.ISignalGroup.ContainsRxCommunicationConnector(arCanCommunicationConnector))
                                    {
                                      arIPduMap.NmRxNodeIDs.Add(arOsekNmNode.NmNodeID.Value);
                                      arIPduMap.NmRxNodeIDs.Sort();
                                    }
                                  }
                                }
                              }
                            }
                          }
                          foreach (Model40.IUserDefinedPdu arUserPdu in
                            arSystemManager.UserDefinedPdus)
                          {
                            if (arUserPdu.ContainsRxCommunicationConnector(
                              arCanCommunicationConnector))
                            {
                              if (!arUserPdu.NmRxNodeIDs.Contains(arOsekNmNode.NmNodeID.Value))
                              {
                                arUserPdu.NmRxNodeIDs.Add(arOsekNmNode.NmNodeID.Value);
                                arUserPdu.NmRxNodeIDs.Sort();
                              }
                            }
                          }
                        }

                        // The send-count rules here apply to every OSEK node, with no nmType
                        // filter.
                        if (arOsekNmNode.TxNmPdus.Count == 0)
                        {
                          arOsekNmNode.NmPassiveModeEnabled = true;
                          arOsekNmEcu.NmPassiveModeEnabled = true;
                        }
                        else if (arOsekNmNode.TxNmPdus.Count > 1)
                        {
                          Logging.VConsole.WriteError("ECU {0} is sending {1:D} NM messages",
                            arEcuName, arOsekNmNode.TxNmPdus.Count);
                          Logging.VConsole.AppndError("ECUs with OSEK NM must send exactly one NM message");
                        }
                        else
                        {
                          if (arOsekNmNode.NmNodeID != null &&
                              arOsekNmNode.NmNodeID.Value != 0)
                            continue;
                          if (arOsekNmNode.LowerCanID != null)
                          {
                            string arCanFrameTriggeringName =
                              "FT_" + arOsekNmNode.TxNmPdus[0].ShortName;

                            Model40.ICanFrameTriggering arCanFrameTriggering =
                              arCanPhysicalChannel.GetCanFrameTriggering(
                                arCanFrameTriggeringName);
                            if (arCanFrameTriggering != null)
                            {
                              // The derived ID is the frame identifier minus the lower CAN ID.
                              // Node IDs are enabled on the NM ECU only when the bus type resolved
                              // to something other than OSEK.
                              arOsekNmNode.NmNodeID =
                                arCanFrameTriggering.Identifier - arOsekNmNode.LowerCanID.Value;
                              if (nmType != NmType.OSEK)
                                arOsekNmEcu.NmNodeIdEnabled = true;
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
