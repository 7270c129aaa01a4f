/*
 * Builds transport-protocol settings for a CAN cluster from bus database content. One part sets
 * connection IDs and TP addresses on diagnostic PDUs. The other part builds J1939 TP configuration
 * (nodes, TP addresses, connections and parameter groups) from the PDU triggerings of the
 * cluster's first physical channel. CreateTpConfig is the entry point: it runs the J1939 builder
 * only for clusters flagged J1939, then always runs createCanTpConfig. The J1939 helpers look up
 * each object by its generated name or key and create it only when it is missing, so PDUs that
 * share a transmitter, receiver or connection reuse one object. Every ECU involved is registered
 * on the config, node, connection and parameter-group objects.
 */
using System;
using Vector.COMdbLib;
using DBC = Vector.COMdbLib;

using GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {
        /// <summary>
        /// Returns 0 or 1, the byte in which the first matching signal starts, or null when no
        /// signal matches. A signal matches when its system signal name ends with sgSuffix and its
        /// start bit is the first bit of byte 0 or byte 1 for its byte order.
        /// </summary>
        protected virtual long? getNmPosition(ICANFrame dbCanFrame, string sgSuffix)
        {
            // Stays null unless a match sets it, so callers can tell "not found" apart from
            // position 0.
            long? nmPos = null;

            foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
            {
                ISignal sig = mappedSignal.Signal;
                // A mapped signal with no signal stops the whole scan, so signals listed after it
                // are never examined.
                if (sig == null) break;
                // Intel signals are numbered from the lowest bit, so byte 0 starts at bit 0 and
                // byte 1 at bit 8. Motorola signals start at the byte's highest bit, so byte 0
                // starts at bit 7 and byte 1 at bit 15. A signal at any other start bit is skipped
                // without checking its name.
                if (!mappedSignal.IsMotorola && mappedSignal.Startbit == 0)
                {
                    if (getSystemSignalName(dbCanFrame, sig).EndsWith(sgSuffix))
                    {
                        nmPos = 0;
                        // The first match wins; later signals with the same suffix are ignored.
                        break;
                    }
                }
                else if (mappedSignal.IsMotorola && mappedSignal.Startbit == 7)
                {
                    if (getSystemSignalName(dbCanFrame, sig).EndsWith(sgSuffix))
                    {
                        nmPos = 0;
                        break;
                    }
                }
                else if (!mappedSignal.IsMotorola && mappedSignal.Startbit == 8)
                {
                    if (getSystemSignalName(dbCanFrame, sig).EndsWith(sgSuffix))
                    {
                        // For example, an Intel signal at start bit 8 or a Motorola signal at
                        // start bit 15 whose name ends with the suffix gives position 1.
                        nmPos = 1;
                        break;
                    }
                }
                else if (mappedSignal.IsMotorola && mappedSignal.Startbit == 15)
                {
                    if (getSystemSignalName(dbCanFrame, sig).EndsWith(sgSuffix))
                    {
                        nmPos = 1;
                        break;
                    }
                }
            }

            return nmPos;
        }

        /// <summary>
        /// Copies each diagnostic frame's DiagConnection attribute onto its DCM IPdu. Only request
        /// and response message types qualify. A frame is skipped when no DCM IPdu is registered
        /// under its name in the "_o" TP cluster.
        /// </summary>
        public virtual void SetDcmAttributes(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Lookup key for the DCM IPdus of this cluster: the cluster short name prefixed with
            // "_o".
            string tpClusterName = "_o" + arCanCluster.ShortName;

            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                // Attribute values are read per frame through xtSystemManager; the message type
                // decides whether the frame is handled at all.
                DbcAttrCanFrame attrsValues = this.attributes.GetValues(dbCanFrame, xtSystemManager);
                MessageType msgType = attrsValues.MessageType;
                if (msgType == MessageType.DcmPhysReq
                 || msgType == MessageType.DcmFuncReq
                 || msgType == MessageType.DcmBothReq
                 || msgType == MessageType.DcmPhysRsp
                 || msgType == MessageType.DcmUudtRsp)
                {
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, tpClusterName);
                    if (arDcmIPdu != null)
                    {
                        // A missing or zero DiagConnection leaves the PDU unchanged, and the CAN
                        // FD step below is skipped as well.
                        if (attrsValues.DiagConnection.HasValue && attrsValues.DiagConnection.Value != 0)
                        {
                            arDcmIPdu.ConnectionID = attrsValues.DiagConnection.Value;

                            // Values from 256 to 65535 carry two address bytes; values from 1 to
                            // 255 only set ConnectionID. For example, 4660 (0x1234) on a request
                            // gives source 0x12 and target 0x34. On a response the same value
                            // gives source 0x34 and target 0x12.
                            if (attrsValues.DiagConnection.Value > 255 && attrsValues.DiagConnection.Value <= 65535)
                            {
                                // Set on the cluster as soon as any frame carries a two-byte
                                // connection value; it is never reset here.
                                arCanCluster.HasTpAddresses = true;

                                if (msgType == MessageType.DcmPhysReq
                                 || msgType == MessageType.DcmFuncReq
                                 || msgType == MessageType.DcmBothReq)
                                {
                                    // Requests take the high byte as source and the low byte as
                                    // target.
                                    arDcmIPdu.SourceTpAddress = attrsValues.DiagConnection.Value / 256;
                                    arDcmIPdu.TargetTpAddress = attrsValues.DiagConnection.Value % 256;
                                }
                                else
                                {
                                    // Responses swap the bytes, so the tester and ECU addresses
                                    // match the request side.
                                    arDcmIPdu.SourceTpAddress = attrsValues.DiagConnection.Value % 256;
                                    arDcmIPdu.TargetTpAddress = attrsValues.DiagConnection.Value / 256;
                                }
                            }
                            // CAN 2.0 attributes are applied only when all four hold: the
                            // AR42_00043 flag is set, the cluster is CAN FD, the frame is a CAN FD
                            // message, and the frame is not diagnostic FD-only.
                            if (arSystemManager.AR42_00043 && arCanCluster.CanFD && attrsValues.IsCanFDMessage && !attrsValues.DiagFdOnly)
                            {
                                CanFD.Instance.SetCan20Attributes(tpClusterName, arDcmIPdu, arSystemManager);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for TP configuration of one cluster. J1939 TP is built first and only for
        /// J1939 clusters; CAN TP is built for every cluster.
        /// </summary>
        public virtual void CreateTpConfig(IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            #region J1939
            if (arCanCluster.J1939)
            {
                createJ1939TpConfig(arCanCluster, xtSystemManager, arSystemManager);
            }
            #endregion J1939

            createCanTpConfig(arCanCluster, xtSystemManager, arSystemManager);
        }

        #region J1939
        /// <summary>
        /// Walks the PDU triggerings of the first physical channel of the first cluster variant.
        /// For each J1939 TP PDU it creates or reuses transmitter and receiver nodes, a connection,
        /// and either a parameter group or an SDU entry. Broadcast and peer-to-peer PDUs are
        /// handled separately.
        /// </summary>
        private void createJ1939TpConfig(IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            IAbstractCanClusterContent arConten = arCanCluster.AbstractCanClusterVariants[0];
            ICanPhysicalChannel arCanPhysicalChannel = arConten.CanPhysicalChannels[0];

            string tpClusterName = makeValidJ1939TpClusterName(arCanCluster.ShortName);
            // When the TP config cannot be created, nothing J1939-specific is built; the caller
            // still goes on to CAN TP.
            IJ1939TpConfig arJ1939TpConfig = arSystemManager.CreateJ1939TpConfig(PACKAGE_TP, tpClusterName, "", arCanCluster);
            if (arJ1939TpConfig == null)
            {
                return;
            }

            // Get the Tx channels defined in CFG
            foreach (IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
            {                                
                // Only IIPdu triggerings whose J1939TpPg flag is explicitly true are converted; a
                // null flag counts as false.
                if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is IIPdu)
                {
                    IIPdu arIPdu = (IIPdu)arPduTriggering.IPdu;
                    if (arIPdu.J1939TpPg != null && arIPdu.J1939TpPg.Value == true)
                    {
                        // fptp and diagnostic are part of the connection lookup key, so PDUs that
                        // differ in either flag never share a connection.
                        bool fptp = (arIPdu.J1939TpFpTp != null && arIPdu.J1939TpFpTp.Value == true);
                        bool diagnostic = (arIPdu is IJ1939DcmIPdu);

                        /* BROADCAST */
                        if (arIPdu.J1939TpBroadcast != null && arIPdu.J1939TpBroadcast.Value == true)
                        {
                            // A broadcast needs a source address and must have no destination
                            // address; any other combination skips the PDU.
                            if (arIPdu.J1939TpSa == null || arIPdu.J1939TpDa != null)
                            {   // Invalid case
                                continue;
                            }

                            foreach (ICommunicationConnector arConnectorTx in arIPdu.TxCommunicationConnectors)
                            {
                                // The tx communication connector belongs to the current cluster
                                if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arConnectorTx) != null)
                                {
                                    // Each ECU is registered on the config only for connectors
                                    // that belong to this channel, which the conditional reference
                                    // lookup checks.
                                    arJ1939TpConfig.RegisterEcu(arConnectorTx.Parent);

                                    // The transmitter node is keyed by source address and ECU, so
                                    // the same ECU with two source addresses gets two nodes.
                                    IJ1939TpNode transmitter = this.getJ1939TpNode(arJ1939TpConfig, arConnectorTx, arIPdu.J1939TpSa.Value);
                                    if (transmitter != null)
                                    {
                                        // Register ECU to the J1939 TP node
                                        transmitter.RegisterEcu(arConnectorTx.Parent);

                                        // Find out if the J1939 TP connection exists
                                        IJ1939TpConnection arJ1939TpConnection = this.getJ1939TpConnection(arJ1939TpConfig, true, fptp, diagnostic, arIPdu.J1939TpDataPdu, arIPdu.J1939TpFlowControlPdu, null, null, transmitter);
                                        if (arJ1939TpConnection != null)
                                        {
                                            // Register ECU to the J1939 TP connection
                                            arJ1939TpConnection.RegisterEcu(arConnectorTx.Parent);

                                            // Find out if the J1939 TP PG already exists
                                            IJ1939TpPg arJ1939TpPg = null;
                                            // With AR41_00043 the PDU becomes a parameter group
                                            // keyed by PGN. Without a PGN no group is made, and
                                            // this transmitter connector's receivers are skipped.
                                            if (arSystemManager.AR41_00043)
                                            {   /* Fix -> Dyn conversion support */
                                                arJ1939TpPg = this.getJ1939TpPg(arJ1939TpConnection, arIPdu.J1939TpDirectPdu, arIPdu.J1939TpPgPGN, arIPdu);
                                                if (arJ1939TpPg == null)
                                                {
                                                continue;
                                                }
                                                // Register ECU to the J1939 TP PG
                                                arJ1939TpPg.RegisterEcu(arConnectorTx.Parent);
                                            }
                                            else
                                            {
                                                // Without AR41_00043 the PDU is stored as an SDU
                                                // once. A repeat skips the receiver loop, because
                                                // the first pass already added those receivers.
                                                if (arJ1939TpConnection.ContainsTpSdu(arIPdu))
                                                {
                                                    continue;
                                                }
                                                arJ1939TpConnection.AddTpSdu(arIPdu);
                                            }
                                            
                                            // Get the Rx channels where the MSG is broadcasted
                                            foreach (ICommunicationConnector arConnectorRx in arIPdu.RxCommunicationConnectors)
                                            {
                                                // The rx communication connector belongs to the current cluster
                                                if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arConnectorRx) != null)
                                                {
                                                    arJ1939TpConfig.RegisterEcu(arConnectorRx.Parent);
                                                    arJ1939TpConnection.RegisterEcu(arConnectorRx.Parent);
                                                    if (arSystemManager.AR41_00043)
                                                    {
                                                        // arJ1939TpPg is non-null here, because a null group
                                                        // under AR41_00043 already caused the continue
                                                        // above.
                                                        arJ1939TpPg.RegisterEcu(arConnectorRx.Parent);
                                                    }

                                                    // Check if it is a new receiver
                                                    IJ1939TpNode receiver = this.getJ1939TpNode(arJ1939TpConfig, arConnectorRx);
                                                    // Both nodes record both ECUs. The receiver is added
                                                    // to the connection only once, even when several
                                                    // transmitter connectors reach it.
                                                    if (receiver != null)
                                                    {
                                                        transmitter.RegisterEcu(arConnectorRx.Parent);

                                                        // Register ECU to the J1939 TP node
                                                        receiver.RegisterEcu(arConnectorTx.Parent);
                                                        receiver.RegisterEcu(arConnectorRx.Parent);

                                                        // Update J1939 TP node if it is a new receiver
                                                        if (arJ1939TpConnection.ContainsReceiver(receiver) == false)
                                                        {
                                                            // Add the new J1939 TP node receiver
                                                            arJ1939TpConnection.AddReceiver(receiver);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        /* PEER TO PEER */
                        if (arIPdu.J1939TpBroadcast != null && arIPdu.J1939TpBroadcast.Value == false)
                        {
                            // Peer-to-peer needs both addresses. A PDU whose broadcast flag is
                            // null fits neither branch and is not converted.
                            if (arIPdu.J1939TpSa != null && arIPdu.J1939TpDa != null)
                            {
                                foreach (ICommunicationConnector arConnectorTx in arIPdu.TxCommunicationConnectors)
                                {
                                    // The tx communication connector belongs to the current cluster
                                    if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arConnectorTx) != null)
                                    {
                                        arJ1939TpConfig.RegisterEcu(arConnectorTx.Parent);

                                        IJ1939TpNode transmitter = this.getJ1939TpNode(arJ1939TpConfig, arConnectorTx, arIPdu.J1939TpSa.Value);
                                        if (transmitter != null)
                                        {
                                            // Register ECU to the J1939 TP node
                                            transmitter.RegisterEcu(arConnectorTx.Parent);

                                            foreach (ICommunicationConnector arConnectorRx in arIPdu.RxCommunicationConnectors)
                                            {
                                                // The rx communication connector belongs to the current cluster
                                                if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arConnectorRx) != null)
                                                {
                                                    arJ1939TpConfig.RegisterEcu(arConnectorRx.Parent);
                                                    // The receiver node is keyed by destination address
                                                    // and ECU. With destination address 254 the per-ECU
                                                    // node without address is used instead.
                                                    IJ1939TpNode  receiver = this.getJ1939TpNode(arJ1939TpConfig, arConnectorRx, arIPdu.J1939TpDa.Value);
                                                    if (receiver != null)
                                                    {
                                                        // Register ECU to the J1939 TP node
                                                        transmitter.RegisterEcu(arConnectorRx.Parent);

                                                        // Register ECU to the J1939 TP node
                                                        receiver.RegisterEcu(arConnectorTx.Parent);
                                                        receiver.RegisterEcu(arConnectorRx.Parent);

                                                        // Find out if the J1939 TP connection exists
                                                        IJ1939TpConnection arJ1939TpConnection = this.getJ1939TpConnection(arJ1939TpConfig, false, fptp, diagnostic, arIPdu.J1939TpDataPdu, arIPdu.J1939TpFlowControlPdu, arIPdu.J1939TpFlowControlRevPdu, receiver, transmitter);
                                                        if (arJ1939TpConnection != null)
                                                        {
                                                            // Register ECU to the J1939 TP connection
                                                            arJ1939TpConnection.RegisterEcu(arConnectorTx.Parent);
                                                            arJ1939TpConnection.RegisterEcu(arConnectorRx.Parent);

                                                            if (arSystemManager.AR41_00043)
                                                            {   // Fix -> Dyn conversion support
                                                                IJ1939TpPg arJ1939TpPg = this.getJ1939TpPg(arJ1939TpConnection, arIPdu.J1939TpDirectPdu, arIPdu.J1939TpPgPGN, arIPdu);
                                                                // Unlike broadcast, a missing PGN only skips the
                                                                // group; ECUs stay registered on the connection.
                                                                if (arJ1939TpPg != null)
                                                                {
                                                                    // Register ECU to the J1939 TP PG
                                                                    arJ1939TpPg.RegisterEcu(arConnectorTx.Parent);
                                                                    arJ1939TpPg.RegisterEcu(arConnectorRx.Parent);
                                                                }
                                                            }
                                                            else if (arJ1939TpConnection.ContainsTpSdu(arIPdu) == false)
                                                            {
                                                                arJ1939TpConnection.AddTpSdu(arIPdu);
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
        /// Get-or-create by name. For example, address 0x21 gives "TA_0x0021", so every node using
        /// that address within the config shares one TP address object.
        /// </summary>
        private ITpAddress getTpAddress(IJ1939TpConfig arJ1939TpConfig, long tpAddress)
        {
            // The format "X4" pads to four uppercase hex digits; larger values simply produce more
            // digits.
            string tpAddressName = "TA_0x" + tpAddress.ToString("X4");

            ITpAddress arTpAddress = arJ1939TpConfig.GetTpAddress(tpAddressName);
            if (arTpAddress != null)
            {
                return arTpAddress;
            }

            return arJ1939TpConfig.CreateTpAddress(tpAddressName, "", tpAddress);
        }

        private IJ1939TpNode getJ1939TpNode(IJ1939TpConfig arJ1939TpConfig, ICommunicationConnector arConnector, long tpAddress)
        {
            // Address 254 does not get an addressed node; it is routed to the per-ECU node without
            // a TP address.
            if (tpAddress == 254)
            {
                return getJ1939TpNode(arJ1939TpConfig, arConnector);
            }

            // For example, address 0x21 on an ECU named EcuA gives "TN_0x0021_EcuA".
            string j1939TpNodeName = "TN_0x" + tpAddress.ToString("X4") + "_" + arConnector.Parent.ShortName;

            IJ1939TpNode arJ1939TpNode = arJ1939TpConfig.GetJ1939TpNode(j1939TpNodeName);
            if (arJ1939TpNode != null)
            {                
                return arJ1939TpNode;
            }

            ITpAddress arTpAddress = this.getTpAddress(arJ1939TpConfig, tpAddress);
            // A null address yields a null node, and callers then skip that connector.
            if (arTpAddress == null)
            {
                return null;
            }

            return arJ1939TpConfig.CreateJ1939TpNode(j1939TpNodeName, "", arConnector, arTpAddress);
        }

        /// <summary>
        /// Per-ECU node named "TN_" plus the ECU short name, created without a TP address; it is
        /// shared by every broadcast receiver and every address-254 use on that ECU.
        /// </summary>
        private IJ1939TpNode getJ1939TpNode(IJ1939TpConfig arJ1939TpConfig, ICommunicationConnector arConnector)
        {
            string j1939TpNodeName = "TN_" + arConnector.Parent.ShortName;

            IJ1939TpNode arJ1939TpNode = arJ1939TpConfig.GetJ1939TpNode(j1939TpNodeName);
            if (arJ1939TpNode != null)
            {
                return arJ1939TpNode;
            }

            return arJ1939TpConfig.CreateJ1939TpNode(j1939TpNodeName, "", arConnector, null);
        }

        /// <summary>
        /// Looks up a connection by broadcast, fptp, diagnostic, receiver and transmitter. When it
        /// exists, the PDUs passed in are not applied to it; only a missing receiver is added.
        /// Otherwise a new connection is created from the given PDUs.
        /// </summary>
        private IJ1939TpConnection getJ1939TpConnection(IJ1939TpConfig arJ1939TpConfig, bool broadcast, bool fptp, bool diagnostic, INPdu dataPdu, INPdu flowControlPdu0, INPdu flowControlPdu1, IJ1939TpNode receiver, IJ1939TpNode transmitter)
        {
            IJ1939TpConnection arJ1939TpConnection = arJ1939TpConfig.GetJ1939TpConnection(broadcast, fptp, diagnostic, receiver, transmitter);
            if (arJ1939TpConnection != null)
            {
                INPdu arDataPdu = arJ1939TpConnection.DataPdu;
                // Broadcast callers pass a null receiver, so nothing is added here for them.
                if (receiver != null && arJ1939TpConnection.ContainsReceiver(receiver) == false)
                {
                    arJ1939TpConnection.AddReceiver(receiver);
                }
                return arJ1939TpConnection;
            }

            // The new connection gets the data PDU, both flow-control PDUs, the receiver and the
            // transmitter; two further slots are left null.
            return arJ1939TpConfig.CreateJ1939TpConnection(broadcast, fptp, diagnostic, dataPdu, null, flowControlPdu0, flowControlPdu1, receiver, null, transmitter);
        }

        /// <summary>
        /// Get-or-create of a parameter group by PGN within one connection; a null PGN returns
        /// null.
        /// </summary>
        private IJ1939TpPg getJ1939TpPg(IJ1939TpConnection arJ1939TpConnection, INPdu directPdu, long? pgn, IIPdu tpSdu)
        {
            if (pgn == null)
            {
                return null;
            }

            IJ1939TpPg arJ1939TpPg = arJ1939TpConnection.GetJ1939TpPg((long)pgn);
            // An existing group is returned as it is; the directPdu and tpSdu passed in are not
            // applied to it, so the first PDU seen for a PGN stays.
            if (arJ1939TpPg != null)
            {
                INPdu arDirectPdu = arJ1939TpPg.DirectPdu;
                IIPdu arTpSdu = arJ1939TpPg.TpSdu;
                return arJ1939TpPg;
            }

            // Creates the group with the given direct PDU, the PGN and the PDU as its TP SDU.
            return arJ1939TpConnection.CreateJ1939TpPg(directPdu, (long)pgn, tpSdu);
        }
        #endregion
    }
}
