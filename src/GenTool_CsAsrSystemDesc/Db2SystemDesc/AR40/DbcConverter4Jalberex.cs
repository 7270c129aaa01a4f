/*
 * Converts a CAN database into an AUTOSAR 4.0 system model using this converter's own CAN rules,
 * layered on the shared DbcConverter logic. setAttributes copies the NM master flag onto each
 * signal IPdu and marks NM frames as monitored. CreateTriggerSignals gives every NM frame's IPdu
 * one extra trigger signal, along with receive and transmit ports on the ECU connectors.
 * setCanNmData later reads the NmMasterPdu flags to classify each connector as NM master, slave or
 * neither. isNmSignal and the setNmData overrides turn off the base class's AUTOSAR NM signal and
 * NM cluster handling.
 */
using COMdbLib = Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// \cond doxygen_doesnt_know_this_is_not_a_doxygen_comment
    /// <summary>implements Jalberex specific conversion rules for CAN</summary>
    /// \endcond
    internal class DbcConverter4Jalberex : DbcConverter
    {
        #region object creation / finalization
        /// <summary>create instance of class DbcConverter4Jalberex</summary>
        public DbcConverter4Jalberex(DbcAttributes4Jalberex attributes) : base(Model40.Oem.Jalberex, attributes) {}
        #endregion

        #region overrides
        /// <summary>set attributes</summary>
        /// <param name="attrCanFrame">CAN frame attributes</param>
        /// <param name="arISignalIPdu">ISignalIPdu</param>
        protected override void setAttributes(DbcAttrCanFrame attrCanFrame, Model40.IISignalIPdu arISignalIPdu)
        {
            // reference it in the corresponding NM message (copy db2arxml behaviour)
            arISignalIPdu.NmMasterPdu = attrCanFrame.NmInmMaster;

            // Only NM frames are marked as monitored; for other frames this method leaves
            // NmMonitoredPdu at whatever value it already had.
            if (attrCanFrame.NmAsrMessage || attrCanFrame.NmMessage)
            {
                arISignalIPdu.NmMonitoredPdu = true;
            }
        }

        /// <summary>create trigger signals</summary>
        /// <param name="dbCanBus">CAN bus</param>
        /// <param name="arCanCluster">CAN cluster</param>
        /// <param name="xtSystemManager">system manager</param>
        /// <param name="arSystemManager">ARSystemManager</param>
        public void CreateTriggerSignals(COMdbLib.ICANBus dbCanBus, Model40.IAbstractCanCluster arCanCluster, DbExtension.ISystemManager xtSystemManager, Model40.SystemManager arSystemManager)
        {
            // The bus attributes are read once here because the bus-wide ILTxTimeout is applied to
            // every transmit port created below.
            DbcAttrCanBus attrCanBus = attributes.GetValues(dbCanBus);

            // The cluster suffix makes generated names unique per cluster; for a cluster named X
            // it is "_oX", and it is reused in the IPdu lookup and in each frame suffix.
            string clSuffix = "_o" + arCanCluster.ShortName;

            // Indexing [0] requires the cluster to have at least one variant, and that variant at
            // least one physical channel; every triggering below is looked up on or created in
            // that single channel.
            Model40.IAbstractCanClusterContent arAbstractCanClusterContent = arCanCluster.AbstractCanClusterVariants[0]; // first is FIBEX default
            Model40.ICanPhysicalChannel arCanPhysicalChannel = arAbstractCanClusterContent.CanPhysicalChannels[0]; // channel0

            // Each frame is handled on its own, and a failed lookup or creation skips only that
            // frame or node. The IPdus, PDU triggerings, ECU instances and connectors must already
            // exist in the model before this method is called.
            foreach (COMdbLib.ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                {
                    DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame, null);

                    // Only frames whose attributes flag them as NM or AUTOSAR NM messages get a
                    // trigger signal.
                    if (attrCanFrame.NmAsrMessage || attrCanFrame.NmMessage)
                    {
                        // The frame suffix combines frame and cluster; for frame F on cluster X it
                        // is "_oF_oX", and it keeps each frame's ISignal name distinct even though
                        // all of them share one system signal name.
                        string frSuffix = "_o" + dbCanFrame.Name + clSuffix;

                        // A frame without an IPdu in this cluster is skipped.
                        Model40.IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(dbCanFrame.Name, clSuffix);

                        if (arISignalIPdu != null)
                        {
                            string pt_name = "PT_" + dbCanFrame.Name;
                            // The PDU triggering must follow the "PT_<frame>" naming, or the frame
                            // is skipped.
                            Model40.IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pt_name);

                            if (arPduTriggering != null)
                            {
                                string bt_name = "uint8";
                                // The "uint8" base type is shared: the first NM frame creates it,
                                // and later frames find it through this lookup.
                                Model40.ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(bt_name);

                                if (arSwBaseType == null)
                                {
                                    arSwBaseType = arSystemManager.CreateSwBaseType(PACKAGE_DATATYPE, bt_name, "", 8, null, Model40.BaseTypeEncoding.None);

                                    if (arSwBaseType == null)
                                    {
                                        // If the base type cannot be created, only this frame is
                                        // skipped; the next frame tries again.
                                        continue;
                                    }

                                    // The category is set only when the type is newly created, so
                                    // a type that already existed keeps its own category.
                                    arSwBaseType.Category = "FIXED_LENGTH";
                                }

                                string ss_name = "null";
                                // As with the base type, a single system signal named by the
                                // literal text "null" is created once and shared by the trigger
                                // signals of all NM frames.
                                Model40.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(ss_name);

                                if (arSystemSignal == null)
                                {
                                    arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, ss_name, "", false, null, null, null);

                                    if (arSystemSignal == null)
                                    {
                                        continue;
                                    }
                                }

                                // Unlike the system signal, a new ISignal is created for each
                                // frame, told apart by the frame suffix and typed with the shared
                                // 8-bit base type.
                                Model40.IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, ss_name, frSuffix, "", Model40.DataTypePolicy.Legacy, null, null, 0, arSwBaseType, null, null, null, arSystemSignal);

                                if (arISignal != null)
                                {
                                    // The trigger signal is mapped at start position 0 of the
                                    // frame's IPdu.
                                    Model40.IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.CreateISignalToIPduMapping(ss_name, "", arISignal, Model40.ByteOrder.MostSignificantByteLast, 0, null);

                                    if (arISignalToIPduMapping != null)
                                    {
                                        // For frame F this gives "ST_null_oF", so each frame gets
                                        // its own signal triggering on channel 0.
                                        string t_name = "ST_" + ss_name + "_o" + dbCanFrame.Name;
                                        Model40.IISignalTriggering arISignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(t_name, "", arISignal);

                                        if (arISignalTriggering != null)
                                        {
                                            // This conditional reference links the new signal
                                            // triggering to the frame's PDU triggering, and each
                                            // ECU that gets a port below is registered on it.
                                            Model40.IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arISignalTriggering);

                                            if (arISignalTriggeringRefConditional != null)
                                            {
                                                foreach (COMdbLib.ICANNode dbCanRxNode in dbCanFrame.RxCANNodes)
                                                {
                                                    // A receiver that also transmits the frame gets no
                                                    // receive port; the transmit loop below gives it an
                                                    // Out port instead, so such a node never ends up
                                                    // with both.
                                                    if (dbCanFrame.TxCANNodes.GetCANNodeByName(dbCanRxNode.Name) == null)
                                                    {
                                                        // The ECU instance is looked up by getEcuName, while
                                                        // the timeout table further down is keyed by
                                                        // getNodeName; the two names are used separately.
                                                        string es_name = getEcuName(dbCanRxNode, xtSystemManager);

                                                        Model40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(es_name);

                                                        if (arEcuInstance != null)
                                                        {
                                                            string cc_name = "CN_" + arCanCluster.ShortName;
                                                            // The connector must follow the "CN_<cluster>"
                                                            // naming, or this receiver gets no port.
                                                            Model40.ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(cc_name);

                                                            if (arCanCommunicationConnector != null)
                                                            {
                                                                string sp_name = "SP_" + ss_name + "_o" + dbCanFrame.Name + "_Rx";
                                                                Model40.IISignalPort arISignalPort = arCanCommunicationConnector.CreateISignalPort(sp_name, "", Model40.CommunicationDirection.In);

                                                                if (arISignalPort != null)
                                                                {
                                                                    // The port is registered with its ECU and attached
                                                                    // to the signal triggering, and the ECU is also
                                                                    // registered on the PDU-level conditional reference.
                                                                    arISignalPort.RegisterEcu(arEcuInstance);
                                                                    arISignalTriggering.AddISignalPort(arISignalPort);

                                                                    arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                                                    string ecu_name = getNodeName(dbCanRxNode, xtSystemManager);

                                                                    // The per-ECU timeout is applied only when the frame
                                                                    // has a table and that table holds an entry for this
                                                                    // node; otherwise the port's timeout stays
                                                                    // unchanged.
                                                                    if (attrCanFrame.GenMsgTimeoutTime_Ecu != null && attrCanFrame.GenMsgTimeoutTime_Ecu.ContainsKey(ecu_name))
                                                                    {
                                                                        // The database value is in milliseconds and the
                                                                        // model expects seconds: for example, 500 becomes
                                                                        // 0.5.
                                                                        arISignalPort.Timeout = attrCanFrame.GenMsgTimeoutTime_Ecu[ecu_name]/1000.0;   // ms -> s
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Every transmitter gets an Out port, whether or not
                                                // it is also listed as a receiver.
                                                foreach (COMdbLib.ICANNode dbCanTxNode in dbCanFrame.TxCANNodes)
                                                {
                                                    string es_name = getEcuName(dbCanTxNode, xtSystemManager);
                                                    Model40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(es_name);

                                                    if (arEcuInstance != null)
                                                    {
                                                        string cc_name = "CN_" + arCanCluster.ShortName;
                                                        Model40.ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(cc_name);

                                                        if (arCanCommunicationConnector != null)
                                                        {
                                                            // The "_Tx" suffix keeps this port name distinct
                                                            // from the "_Rx" receive port of the same frame.
                                                            string sp_name = "SP_" + ss_name + "_o" + dbCanFrame.Name + "_Tx";
                                                            Model40.IISignalPort arISignalPort = arCanCommunicationConnector.CreateISignalPort(sp_name, "", Model40.CommunicationDirection.Out);

                                                            if (arISignalPort != null)
                                                            {
                                                                arISignalPort.RegisterEcu(arEcuInstance);
                                                                arISignalTriggering.AddISignalPort(arISignalPort);

                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                                                // value was given in system.dbc,
                                                                // override setting from database
                                                                if (attrCanBus.ILTxTimeout != null)
                                                                {
                                                                    // One bus-wide value applies to every transmit port;
                                                                    // for example, an ILTxTimeout of 100 ms becomes 0.1
                                                                    // s. When it is null, the port timeout is left as it
                                                                    // was.
                                                                    arISignalPort.Timeout = attrCanBus.ILTxTimeout.Value/1000.0;    // ms -> s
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

        /// <summary>determines whether frame signal is a NM signal</summary>
        /// <param name="dbFrameOrPDU">CAN frame</param>
        /// <param name="bitPosition">bit position of the signal</param>
        /// <returns>true: AUTOSAR NM signal, false: not an AUTOSAR NM signal</returns>
        protected override bool isNmSignal(COMdbLib.IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            // Every signal is reported as not being an AUTOSAR NM signal, whatever its frame or
            // bit position.
            return false;
        }

        /// <summary>set NM Pdu (user data specific)</summary>
        /// <param name="attrCanBus">CAN bus attributes</param>
        /// <param name="dbCanFrame">CAN frame</param>
        /// <param name="clSuffix">cluster suffix</param>
        /// <param name="frSuffix">frame suffix</param>
        /// <param name="arNmPdu">NM Pdu</param>
        /// <param name="arSystemManager">ARSystemManager</param>
        protected override void setNmUserData(DbcAttrCanBus attrCanBus, COMdbLib.ICANFrame dbCanFrame, string clSuffix, string frSuffix, Model40.INmPdu arNmPdu, Model40.SystemManager arSystemManager)
        {
            // The unused bits of every NM PDU built here are filled with 0.
            arNmPdu.UnusedBitPattern = 0;

            // Every mapped signal of the NM frame is treated as user data and mapped into the NM
            // PDU with its own byte order and start position.
            foreach (COMdbLib.IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                COMdbLib.ISignal dbCanSignal = dbMappedSignal.Signal;

                // Mapped entries with no signal are skipped, and so are signals whose ISignal
                // could not be created.
                if (dbCanSignal != null)
                {
                    string ss_name = getSignalName(dbCanFrame, dbCanSignal);

                    Model40.IISignal arISignal = createISignal(dbCanFrame, dbCanSignal, getInitValue(dbCanSignal), ss_name, frSuffix, arSystemManager);

                    // if ISignal is not available => there is nothing to do
                    if (arISignal != null)
                    {
                        Model40.ByteOrder byteOrder = getByteOrder(dbMappedSignal);
                        long startPosition = getStartPosition(dbMappedSignal);

                        createISignalToIPduMapping(dbCanFrame, arNmPdu, ss_name, "", arISignal, byteOrder, startPosition);
                    }
                }
            }
        }

        /// <summary>set NM data</summary>
        /// <param name="arCanNmCluster">CAN nm cluster</param>
        protected override void setNmData(Model40.ICanNmCluster arCanNmCluster)
        {

        }

        /// <summary>set NM data</summary>
        /// <param name="arCanNmCluster">CAN nm cluster</param>
        /// <param name="lMaxNmFrameLength">max frame length of NM's</param> 
        protected override void setNmData(Model40.ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
        {
        }

        /// <summary>set NmEcuType and NmNodeType of connector because of EcuType/NodeType tables in db4Jalberex</summary>
        /// <param name="attrCanNode">CAN node attributes</param>
        /// <param name="arCanCommunicationConnector">CanCommunicationConnector</param>
        /// <param name="arCanCluster">CAN clustre</param>
        /// <param name="nmType">nmType</param> 
        protected override void setCanNmData(DbcAttrCanNode attrCanNode, Model40.ICanCommunicationConnector arCanCommunicationConnector, Model40.IAbstractCanCluster arCanCluster, DbcConverter.NmType nmType)
        {
            // Same single-variant, single-channel requirement as CreateTriggerSignals: only PDU
            // triggerings on channel 0 are examined.
            Model40.IAbstractCanClusterContent arAbstractCanClusterContent = arCanCluster.AbstractCanClusterVariants[0];     // variant0 is FIBEX default
            Model40.ICanPhysicalChannel arCanPhysicalChannel = arAbstractCanClusterContent.CanPhysicalChannels[0]; // channel0 

            // NmStMgrNoSleep is the default; it stays in place when the connector neither sends
            // nor receives any NM master PDU.
            arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.NmStMgrNoSleep;

            foreach (Model40.IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
            {
                // Only signal IPdus carry the NmMasterPdu flag that setAttributes copies from the
                // frame attributes; triggerings with no IPdu or another kind of PDU are ignored.
                if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is Model40.IISignalIPdu)
                {
                    Model40.IISignalIPdu arISignalIPdu = (Model40.IISignalIPdu)arPduTriggering.IPdu;
                    // Transmitting any master PDU makes the connector a master, whatever the
                    // triggerings examined before it set.
                    if (arISignalIPdu.NmMasterPdu && arISignalIPdu.ContainsTxCommunicationConnector(arCanCommunicationConnector))
                    {
                        arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.NmStMgrMaster;
                    }
                    // Receiving a master PDU makes the connector a slave only if no master PDU has
                    // made it a master, so master wins regardless of triggering order. For
                    // example, a connector that receives master PDU A and transmits master PDU B
                    // ends as master.
                    if (arISignalIPdu.NmMasterPdu && arISignalIPdu.ContainsRxCommunicationConnector(arCanCommunicationConnector))
                    {
                        if (arCanCommunicationConnector.NmNodeType != Model40.NmNodeType.NmStMgrMaster)
                        {
                            arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.NmStMgrSlave;
                        }
                    }
                }
            }

            // The ECU type follows the node type: master becomes Master, slave becomes Slave, and
            // the NoSleep default becomes NoMaster.
            arCanCommunicationConnector.NmEcuType = (arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmStMgrMaster) ? Model40.NmEcuType.Master :
                                                    (arCanCommunicationConnector.NmNodeType == Model40.NmNodeType.NmStMgrSlave) ? Model40.NmEcuType.Slave : Model40.NmEcuType.NoMaster;
        }
        #endregion
    }
}
