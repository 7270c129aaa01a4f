using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using Vector.COMdbLib;
using CommunicationDirection = GenTool_CsAsrSystemDesc.DbExtension.CommunicationDirection;
using PncGatewayType = GenTool_CsAsrSystemDesc.DbExtension.PncGatewayType;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// Converts the DBC file for GM into the XML file.
    /// </summary>
    internal class DbcConverter4GM : DbcConverter
    {
        /// <summary>
        /// Set per bus by GetExtensionData and stripped from node names by getNodeName. Names are
        /// therefore resolved against the cluster passed most recently.
        /// </summary>
        private string clSuffix = "";

        public DbcConverter4GM(DbcAttributes4GM attributes)
            : base(Oem.GM, attributes)
        {
        }

        /// <summary>
        /// Adds PNC extensions.
        /// </summary>
        /// <param name="clName">The name of the CAN cluster in the XML file.</param>
        /// <param name="dbCanBus">The CAN cluster in the DBC file.</param>
        /// <param name="xtSystemManager"></param>
        public void GetExtensionData(string clName, ICANBus dbCanBus, ISystemManager xtSystemManager)
        {
            // The suffix must be set before the loops below call getEcuName, which resolves node
            // names.
            clSuffix = "_" + clName;

            // pnc
            DbcAttrCanBusGM canBusGM = ((DbcAttributes4GM)attributes).GetValuesGM(dbCanBus);
            // Without VN on the bus, no PncConfiguration is created and nothing is backed up.
            if (canBusGM.VN == null)
            {
                return;
            }

            IPncConfiguration xtPncConfiguration = xtSystemManager.CreatePncConfiguration();
            // These fixed values are applied to every GM bus.
            xtPncConfiguration.PncVectorLength = 6;
            xtPncConfiguration.PncVectorOffset = 2;
            foreach (var keyValuePair in canBusGM.VN)
            {
                // Each entry is keyed by PNC name and holds (identifier, name). The later lookups
                // use this key.
                xtPncConfiguration.Pncs.Add(keyValuePair.Key, new KeyValuePair<long, string>(keyValuePair.Value, keyValuePair.Key));
            }

            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                string xtEcuInstanceEcuName = getEcuName(dbCanNode, xtSystemManager);
                DbcAttrCanNodeGM canNodeGM = ((DbcAttributes4GM)attributes).GetValuesGM(dbCanNode);
                if (canNodeGM.VNECU == null)
                {
                    continue;
                }
                foreach (ICANFrame dbCanFrame in dbCanNode.RxCANFrames)
                {
                    // Frames the node also transmits are skipped here. They are handled only by
                    // the Tx loop, as Out.
                    if (dbCanNode.TxCANFrames.GetCANFrameByID(dbCanFrame.ID) != null)
                    {
                        continue;
                    }
                    MessageType msgType = attributes.GetValues(dbCanFrame, null).MessageType;
                    if ((msgType != MessageType.Sig) && (msgType != MessageType.Mx))
                    {
                        continue;
                    }

                    List<string> sigPncs = new List<string>();
                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                    {
                        // On receive, only signals this node receives count toward the frame's
                        // PNCs. On transmit, every signal in the frame counts.
                        if (!receivedByNode(dbMappedSignal, dbCanNode))
                        {
                            continue;
                        }
                        ISignal dbSignal = dbMappedSignal.Signal;
                        if (dbSignal == null)
                        {
                            continue;
                        }
                        DbcAttrSignalGM signalGM = ((DbcAttributes4GM)attributes).GetValuesGM(dbSignal);
                        if (signalGM.VNSig == null)
                        {
                            continue;
                        }
                        foreach (var keyValuePair in signalGM.VNSig)
                        {
                            // Only PNCs flagged true are collected, and each name appears once per
                            // frame.
                            if (keyValuePair.Value && !sigPncs.Contains(keyValuePair.Key))
                            {
                                sigPncs.Add(keyValuePair.Key);
                            }
                        }
                    }
                    foreach (string pnc in sigPncs)
                    {
                        // PNCs that the bus-level VN does not list are ignored.
                        if (!xtPncConfiguration.Pncs.ContainsKey(pnc))
                        {
                            continue;
                        }
                        // Clusters, ECUs and groups are created on first use, so only ECUs with at
                        // least one matching PNC frame appear in the configuration.
                        IPncCluster xtPncCluster = getPncCanCluster(xtPncConfiguration, clName, xtSystemManager);
                        IPncEcu xtPncEcu = getPncEcu(xtPncCluster, xtEcuInstanceEcuName, xtSystemManager);
                        IPncGroup xtPncGroup = getPncGroup(xtPncEcu, xtPncConfiguration.Pncs[pnc].Key, xtPncConfiguration.Pncs[pnc].Value, CommunicationDirection.In);
                        addSignalIPdu(xtPncGroup, ((IStructDef)dbCanFrame).Name, xtSystemManager);
                    }
                }
                foreach (ICANFrame dbCanFrame in dbCanNode.TxCANFrames)
                {
                    MessageType msgType = attributes.GetValues(dbCanFrame, null).MessageType;
                    if ((msgType != MessageType.Sig) && (msgType != MessageType.Mx))
                    {
                        continue;
                    }

                    List<string> sigPncs = new List<string>();
                    foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                    {
                        ISignal dbSignal = dbMappedSignal.Signal;
                        if (dbSignal == null)
                        {
                            continue;
                        }
                        DbcAttrSignalGM signalGM = ((DbcAttributes4GM)attributes).GetValuesGM(dbSignal);
                        if (signalGM.VNSig == null)
                        {
                            continue;
                        }
                        foreach (var keyValuePair in signalGM.VNSig)
                        {
                            if (keyValuePair.Value && !sigPncs.Contains(keyValuePair.Key))
                            {
                                sigPncs.Add(keyValuePair.Key);
                            }
                        }
                    }
                    foreach (string pnc in sigPncs)
                    {
                        if (!xtPncConfiguration.Pncs.ContainsKey(pnc))
                        {
                            continue;
                        }
                        IPncCluster xtPncCluster = getPncCanCluster(xtPncConfiguration, clName, xtSystemManager);
                        IPncEcu xtPncEcu = getPncEcu(xtPncCluster, xtEcuInstanceEcuName, xtSystemManager);
                        IPncGroup xtPncGroup = getPncGroup(xtPncEcu, xtPncConfiguration.Pncs[pnc].Key, xtPncConfiguration.Pncs[pnc].Value, CommunicationDirection.Out);
                        addSignalIPdu(xtPncGroup, ((IStructDef)dbCanFrame).Name, xtSystemManager);
                    }
                }
            }

            // Stores the configuration once, after every node and frame has been added.
            xtSystemManager.Backup(xtPncConfiguration);
        }

        /// <summary>
        /// Returns the PncCanCluster designated by the name. If there is no one in the XML file, one will be added.
        /// </summary>
        /// <param name="xtPncConfiguration">The PncConfiguration in the XML file.</param>
        /// <param name="clusterName">The name of the PncCanCluster in the XML file.</param>
        /// <param name="xtSystemManager"></param>
        /// <returns>The PncCanCluster in the XML file.</returns>
        private IPncCluster getPncCanCluster(IPncConfiguration xtPncConfiguration, string clusterName, ISystemManager xtSystemManager)
        {
            foreach (IPncCluster xtPncCluster in xtPncConfiguration.PncClusters)
            {
                // Matching is by short name. Clusters without a CanCluster never match, so a new
                // one is created instead.
                if ((xtPncCluster.CanCluster != null) && (xtPncCluster.CanCluster.ShortName == clusterName))
                {
                    return xtPncCluster;
                }
            }
            IPncCluster newXtPncCluster = xtPncConfiguration.CreatePncCluster();
            newXtPncCluster.CanCluster = xtSystemManager.GetCanCluster(clusterName);

            return newXtPncCluster;
        }

        /// <summary>
        /// Returns the PncEcu designated by the name. If there is no one in the XML file, one will be added.
        /// </summary>
        /// <param name="xtPncCluster">The PncCanCluster in the XML file.</param>
        /// <param name="ecuName">The name of the PncEcu in the XML file.</param>
        /// <param name="xtSystemManager"></param>
        /// <returns>The PncEcu in the XML file.</returns>
        private IPncEcu getPncEcu(IPncCluster xtPncCluster, string ecuName, ISystemManager xtSystemManager)
        {
            foreach (IPncEcu xtPncEcu in xtPncCluster.PncEcus)
            {
                if ((xtPncEcu.EcuInstance != null) && (xtPncEcu.EcuInstance.ShortName == ecuName))
                {
                    return xtPncEcu;
                }
            }
            IPncEcu newXtPncEcu = xtPncCluster.CreatePncEcu();
            newXtPncEcu.EcuInstance = xtSystemManager.GetEcuInstance(ecuName);
            // New PNC ECUs start with no gateway role.
            newXtPncEcu.PncGatewayType = PncGatewayType.None;

            return newXtPncEcu;
        }

        /// <summary>
        /// Returns the PncGroup designated by the pnc identifier and the direction. If there is no one in the XML file, one will be added.
        /// </summary>
        /// <param name="xtPncEcu">The PncEcu in the XML file.</param>
        /// <param name="pncIdentifier">The pnc identifier of the PncGroup in the XML file.</param>
        /// <param name="pncName">The name of the PncGroup in the XML file.</param>
        /// <param name="direction">The direction of the PncGroup in the XML file.</param>
        /// <returns>The PncGroup in the XML file.</returns>
        private IPncGroup getPncGroup(IPncEcu xtPncEcu, long pncIdentifier, string pncName, CommunicationDirection direction)
        {
            foreach (IPncGroup xtPncGroup in xtPncEcu.PncGroups)
            {
                // A group is identified by identifier and direction together, so one PNC can have
                // separate In and Out groups. PncName is set only when the group is created.
                if ((xtPncGroup.PncIdentifier == pncIdentifier) && (xtPncGroup.CommunicationDirection == direction))
                {
                    return xtPncGroup;
                }
            }
            IPncGroup newXtPncGroup = xtPncEcu.CreatePncGroup();
            newXtPncGroup.PncIdentifier = pncIdentifier;
            newXtPncGroup.PncName = pncName;
            newXtPncGroup.CommunicationDirection = direction;

            return newXtPncGroup;
        }

        /// <summary>
        /// Adds a SignalIPdu, if not existing.
        /// </summary>
        /// <param name="xtPncGroup">The PncGroup of the SignalIPdu.</param>
        /// <param name="pduName">The name of the SignalIPdu.</param>
        /// <param name="xtSystemManager"></param>
        private void addSignalIPdu(IPncGroup xtPncGroup, string pduName, ISystemManager xtSystemManager)
        {
            foreach (ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)
            {
                // Matching is by short name, so the same PDU is never added twice to a group.
                if (xtSignalIPdu.ShortName == pduName)
                {
                    return;
                }
            }
            ISignalIPdu newXtSignalIPdu = xtSystemManager.GetSignalIPdu(pduName);
            xtPncGroup.AddSignalIPdu(newXtSignalIPdu);
        }

        /// <see cref="DbcConverter.getGroupSignals(IFrameOrPDU, long?, IMappedSignal)"/>
        protected override List<IMappedSignal> getGroupSignals(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode, IMappedSignal dbMappedGroupSignal)
        {
            List<IMappedSignal> dbMappedSignals = null;
            foreach (IMappedSignal dbMappedSignal in dbFrameOrPDU.MappedSignals)
            {
                if (dbMappedSignal == dbMappedGroupSignal)
                {
                    continue;
                }
                ISignal dbSignal = dbMappedSignal.Signal;
                if ((dbSignal == null) || (dbSignal.Bitcount != 1) || isUpdateSignal(dbSignal) || isNmSignal(dbFrameOrPDU, getStartPosition(dbMappedSignal)))
                {
                    continue;
                }
                // A member must be a 1-bit signal with the same multiplexor value, named as the
                // group signal plus one final "V" or "M". For group "Spd", "SpdV" and "SpdM"
                // qualify.
                if ((getUniqueMultiplexorValue(dbMappedSignal) == selectorFieldCode) &&
                    (dbSignal.Name.Length == (dbMappedGroupSignal.Signal).Name.Length + 1) &&
                    dbSignal.Name.StartsWith((dbMappedGroupSignal.Signal).Name) &&
                    (dbSignal.Name.EndsWith("V") || dbSignal.Name.EndsWith("M")))
                {
                    // The group signal comes first in the list. If no member is found, the result
                    // is null rather than an empty list.
                    if (dbMappedSignals == null)
                    {
                        dbMappedSignals = new List<IMappedSignal>();
                        dbMappedSignals.Add(dbMappedGroupSignal);
                    }
                    dbMappedSignals.Add(dbMappedSignal);
                }
            }
            return dbMappedSignals;
        }

        protected override string getNodeName(INode dbNode)
        {
            // Example: with suffix "_CAN1", node "BCM_CAN1" becomes "BCM". Names without the
            // suffix are returned whole.
            if (dbNode.Name.EndsWith(clSuffix))
            {
                return dbNode.Name.Substring(0, dbNode.Name.Length - clSuffix.Length);
            }
            else
            {
                return dbNode.Name;
            }
        }

        /// <summary>
        /// Converts the string in the DBC file into the NmType in the XML file.
        /// </summary>
        /// <param name="nmType">The string in the DBC file.</param>
        /// <returns>The NmType in the XML file.</returns>
        protected override NmType getNmType(string nmType)
        {
            // Only the exact, case-sensitive string "GMLAN" is recognised.
            return nmType == "GMLAN" ? NmType.GMLAN : NmType.Unknown;
        }

        /// <see cref="DbcConverter.setNmData(ICanNmCluster)"/>
        protected override void setNmData(ICanNmCluster arCanNmCluster)
        {
            // These fixed positions and the user data length are used for every GM NM cluster.
            arCanNmCluster.NmCbvPosition = 1;
            arCanNmCluster.NmNidPosition = 0;
            arCanNmCluster.NmUserDataLength = 6;
        }

        /// <see cref="DbcConverter.setNmData(ICanNmCluster, long)"/>
        protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
        {
            // The frame length is not used. The values are the same as in the single-argument
            // overload.
            setNmData(arCanNmCluster);
        }

        /// <see cref="DbcConverter.setNmData(INmEcu, NmType)"/>
        protected override void setNmData(INmEcu arNmEcu, NmType nmType)
        {
        }

    }
}
