/*
 * Adapts the shared DBC-to-AUTOSAR converter to one OEM variant by overriding its hooks. It fixes
 * the network-management byte layout, uses extended CanTp addressing and applies fixed TP timing
 * values, and it also handles signal naming and safety-frame detection. Each node's diagnostic
 * address comes from its DiagnoseStationsAdresse attribute through getTpAddress. SetDcmAttributes
 * writes that address onto the node's communication connector, and createDcmIPdus writes it onto
 * diagnostic PDUs. createDcmIPdus names each PDU from the frame name, the ECU name and a suffix;
 * getDcmIPdus and getRxDcmIPdus look PDUs up by those same names, so the three naming schemes must
 * stay identical, and a lookup finds only PDUs that were already created.
 */
using System.Collections.Generic;
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using ICanTpConnection = GenTool_CsAsrSystemDesc.Model40.ICanTpConnection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// Passes Oem.Ixvivan and its attribute set to the base converter; everything that differs from
    /// the base behavior is in the overrides below.
    /// </summary>
    class DbcConverter4IXVIVAN : DbcConverter
    {
        /// <summary>
        /// Initializes a new instance of the DbcConverter4IXVIVAN class.
        /// </summary>
        /// <param name="attributes">DBC attributes for the current CanDbVersion</param>
        public DbcConverter4IXVIVAN(DbcAttributes4IXVIVAN attributes)
            : base(Oem.Ixvivan, attributes)
        {
        }
        /// <summary>
        /// Sets CanCommunicationConnector IXVIVAN specific attributes based on CAN node attributes
        /// </summary>
        /// <param name="dbCanBus">CAN bus</param>
        /// <param name="arCanCluster">AUTOSAR CAN cluster</param>
        /// <param name="xtSystemManager">System manager extension database access object for parameter access</param>
        /// <param name="arSystemManager">AUTOSAR system manager database access object</param>
        public override void SetDcmAttributes(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Set before the node loop, so the cluster is flagged as using TP addresses even when
            // no node has a usable address.
            arCanCluster.HasTpAddresses = true;
            // Set physical network target address for each ECU
            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                string ecuName = getEcuName(dbCanNode, xtSystemManager);
                // Nodes whose ECU name has no ECU instance in the system manager are skipped
                // without error.
                IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(ecuName);
                if (arEcuInstance != null)
                {
                    string networkClNamePrefix = "CN_" + arCanCluster.ShortName;
                    // The connector is found through the prefix "CN_" plus the cluster short name;
                    // if an ECU has no such connector, its node is skipped.
                    ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(networkClNamePrefix);
                    if (arCanCommunicationConnector != null)
                    {
                        long? tpAddress = getTpAddress(dbCanNode);
                        // getTpAddress returns null for a missing or zero attribute, and such
                        // connectors keep whatever TpAddress and FunctionalTpAddress they already
                        // had.
                        if (tpAddress != null)
                        {
                            arCanCommunicationConnector.TpAddress = tpAddress;
                            // This functional address is the same 0xDF that createDcmIPdus writes
                            // as the target of the functional request PDU; change both together.
                            arCanCommunicationConnector.FunctionalTpAddress = 0xDF;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Process Tx mode false or not
        /// </summary>
        /// <returns>False (All the tx mode frames should be converted)</returns>
        protected override bool processTxModeFalse()
        {
            return false;
        }
        protected override long? getPduGapInitValue(long length)
        {
            // Builds a mask of `length` one-bits: 8 gives (1<<8)-1 = 255, and 0 gives 0. Above 56
            // it returns null, which keeps the shift and the result inside a 64-bit long.
            return length <= 56 ? (long?)((1L << (int)length) - 1) : null;
        }
        /// <summary>
        /// Returns whether the frame is a safety frame or not based on the DBC selector field code
        /// </summary>
        /// <param name="dbFrameOrPDU">Frame containing the selector field.</param>
        /// <param name="selectorFieldCode">Selector field code</param>
        /// <returns>True if the frame is a safety frame</returns>
        protected override bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
        {
            // A frame with exactly one multiplexor signal is judged only by its selector code, and
            // a null code gives false. The name check is reached only for frames with zero or
            // several multiplexors.
            if (dbFrameOrPDU.MultiplexorSignals.Count == 1)
            {
                return selectorFieldCode != null && (selectorFieldCode == 0x1E || selectorFieldCode == 0x1F || selectorFieldCode == 0x20 || selectorFieldCode == 0x22);
            }
            else if (dbFrameOrPDU.Name == "FAHRGESTELLNUMMER")
            {
                return true;
            }
            return false;
        }
        protected override string getSignalName(ISignal dbSignal)
        {
            if (dbSignal.Name.EndsWith("_Sig"))
            {
                // Removes the four-character "_Sig" suffix, so "Speed_Sig" becomes "Speed"; names
                // without that suffix are returned unchanged.
                return dbSignal.Name.Substring(0, dbSignal.Name.Length - 4);
            }
            return dbSignal.Name;
        }
        protected override double? getInvalidValue(ISignal dbSignal)
        {
            // No signal ever gets an invalid value from this converter.
            return null;
        }
        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            // Unused bits are set to 0 for every NM PDU, including OSEK buses that get no signals
            // below.
            arNmPdu.UnusedBitPattern = 0;
            // Create NM signals
            if (attrCanBus.NmType != "OSEK" && attrCanBus.NWMTyp != NWMTyp.IXVIVAN_OSEK)
            {
                // Reached only when the bus has neither NmType "OSEK" nor NWMTyp IXVIVAN_OSEK; on
                // OSEK buses the NM PDU carries no mapped user signals.
                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                {
                    // Signals that start below bit 16 are skipped. Those bits are the first two
                    // bytes, which setNmData assigns to the Cbv and Nid positions 0 and 1.
                    if (dbMappedSignal.Startbit >= 16)
                    {
                        ISignal dbSignal = dbMappedSignal.Signal;
                        // A mapped signal with no underlying signal object is ignored.
                        if (dbSignal != null)
                        {
                            // Create AUTOSAR signal
                            string signalName = getSignalName(dbCanFrame, dbSignal);
                            IISignal arISignal = createISignal(dbCanFrame, dbSignal, getInitValue(dbSignal), signalName, frSuffix, arSystemManager);
                            if (arISignal != null)
                            {
                                // A mapping is added only if createISignal returned a signal. Byte
                                // order and start position come from the mapped signal, not from
                                // the signal itself.
                                createISignalToIPduMapping(dbCanFrame, arNmPdu, signalName, "", arISignal, getByteOrder(dbMappedSignal), getStartPosition(dbMappedSignal));
                            }
                        }
                    }
                }
            }
        }
        protected override void setNmData(ICanNmCluster arCanNmCluster)
        {
            // The layout is fixed: Cbv at byte 0, Nid at byte 1, then 6 user-data bytes, which
            // gives 2 + 6 = 8 bytes.
            arCanNmCluster.NmCbvPosition = 0;
            arCanNmCluster.NmNidPosition = 1;
            arCanNmCluster.NmUserDataLength = 6;
        }
        protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
        {
            // The maximum frame length is ignored, so even a longer NM frame gets the same 8-byte
            // layout.
            setNmData(arCanNmCluster);
        }
        protected override CanTpAddressingFormat? getFunctionalAddressingFormat()
        {
            // Functional and physical connections both return Extended, so they always share one
            // addressing format.
            return CanTpAddressingFormat.Extended;
        }
        protected override CanTpAddressingFormat? getPhysicalAddressingFormat()
        {
            return CanTpAddressingFormat.Extended;
        }
        protected override void setTpData(ICanTpNode arCanTpNode, long? tpAddress)
        {
            // A null address compares false here and takes the else branch. Addresses 0xF0 and
            // above get only TimeoutAs; all others also get flow-control wait, StMin and
            // TimeoutAr.
            if (tpAddress >= 0xF0)
            {
                arCanTpNode.TimeoutAs = 1.0;
            }
            else
            {
                arCanTpNode.MaxFcWait = 15;
                arCanTpNode.StMin = 0.002;
                arCanTpNode.TimeoutAr = 1.0;
                arCanTpNode.TimeoutAs = 1.0;
            }
        }
        protected override void setTpData(ICanTpConnection arCanTpConnection)
        {
            // Functional connections, classic or CAN FD, get only padding off and TimeoutBr; block
            // size and the other timeouts keep whatever values the connection already has.
            if (arCanTpConnection.TaType == NetworkTargetAddressType.Functional || arCanTpConnection.TaType == NetworkTargetAddressType.FunctionalCanFD)
            {
                arCanTpConnection.PaddingActivation = false;
                arCanTpConnection.TimeoutBr = 0.1;
            }
            else
            {
                // In ISO 15765-2 flow control, a block size of 0 means the sender waits for no
                // further flow-control frames during a segmented transfer.
                arCanTpConnection.MaxBlockSize = 0;
                arCanTpConnection.PaddingActivation = false;
                arCanTpConnection.TimeoutBr = 0.1;
                arCanTpConnection.TimeoutBs = 1.0;
                arCanTpConnection.TimeoutCr = 1.0;
                arCanTpConnection.TimeoutCs = 0.9;
                arCanTpConnection.TransmitCancellation = false;
            }
        }
        private long? getTpAddress(ICANNode dbCanNode)
        {
            // The local variable shadows the field, so the field has to be reached as
            // this.attributes.
            DbcAttrCanNode attributes = this.attributes.GetValues(dbCanNode);
            // Zero is treated the same as a missing attribute, so callers cannot tell the two
            // apart and address 0 is never assigned.
            if (attributes.DiagnoseStationsAdresse == null || attributes.DiagnoseStationsAdresse == 0)
            {
                return null;
            }
            else
            {
                return attributes.DiagnoseStationsAdresse;
            }
        }
        protected override void createDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, INPdu arNPdu, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            long? sourceAddress = null;
            // A source address is set only when the frame has exactly one transmitter; with zero
            // or several transmitters every PDU created here gets a null SourceTpAddress.
            if (dbCanFrame.TxCANNodes.Count == 1)
            {
                sourceAddress = getTpAddress(dbCanFrame.TxCANNodes[0]);
            }
            // DcmBothReq passes this check and the physical one below, so it creates one
            // functional PDU plus one physical PDU per receiver.
            if (messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq)
            {
                long length = 6;
                // Only one functional PDU is created per frame, named frame name + "_Func" with
                // length 6; it is multicast and targets the fixed 0xDF address.
                string name = dbCanFrame.Name + "_Func";
                IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, name, clSuffix, "", length, DiagPduType.DiagRequest, TpCommunicationType.Functional);
                if (arDcmIPdu != null)
                {
                    arDcmIPdu.MulticastAddressing = true;
                    arDcmIPdu.SourceTpAddress = sourceAddress;
                    arDcmIPdu.TargetTpAddress = 0xDF;
                    // Every PDU created in this method shares the same transmit N-PDU.
                    arDcmIPdu.TransmitPdu = arNPdu;
                }
            }
            if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmBothReq)
            {
                long length = 8;
                // For each receiver, frame "Req" sent to ECU "Brake" becomes "Req_Brake_Phys". Its
                // target is that node's address, or null if the attribute is missing or zero.
                foreach (ICANNode dbCanNode in dbCanFrame.RxCANNodes)
                {
                    long? targetAddress = getTpAddress(dbCanNode);
                    string ecuName = getEcuName(dbCanNode, xtSystemManager);
                    string name = dbCanFrame.Name + "_" + ecuName + "_Phys";
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, name, clSuffix, "", length, DiagPduType.DiagRequest, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = sourceAddress;
                        arDcmIPdu.TargetTpAddress = targetAddress;
                        arDcmIPdu.TransmitPdu = arNPdu;
                    }

                }
            }
            // A physical response gets one PDU per receiver, named without "_Phys", so "Rsp" for
            // ECU "Brake" becomes "Rsp_Brake".
            if (messageType == MessageType.DcmPhysRsp)
            {
                long length = 8;
                foreach (ICANNode dbCanNode in dbCanFrame.RxCANNodes)
                {
                    long? targetAddress = getTpAddress(dbCanNode);
                    string ecuName = getEcuName(dbCanNode, xtSystemManager);
                    string name = dbCanFrame.Name + "_" + ecuName;
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, name, clSuffix, "", length, DiagPduType.DiagResponse, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = sourceAddress;
                        arDcmIPdu.TargetTpAddress = targetAddress;
                        arDcmIPdu.TransmitPdu = arNPdu;
                    }
                }
            }
        }
        protected override List<IDcmIPdu> getDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // PDUs that are not found are left out, so the list can be shorter than expected or
            // empty. DcmBothReq with two receivers yields at most three entries.
            List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
            if (messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq)
            {
                string name = dbCanFrame.Name + "_Func";
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(name, clSuffix);
                if (arDcmIPdu != null)
                {
                    arDcmIPdus.Add(arDcmIPdu);
                }
            }
            // The loop runs for every message type, but DcmFuncReq adds nothing inside it; that
            // type contributes only the functional PDU above.
            foreach (ICANNode dbCanNode in dbCanFrame.RxCANNodes)
            {
                if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmBothReq)
                {
                    string ecuName = getEcuName(dbCanNode, xtSystemManager);
                    string name = dbCanFrame.Name + "_" + ecuName + "_Phys";
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(name, clSuffix);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdus.Add(arDcmIPdu);
                    }
                }
                if (messageType == MessageType.DcmPhysRsp)
                {
                    string ecuName = getEcuName(dbCanNode, xtSystemManager);
                    string name = dbCanFrame.Name + "_" + ecuName;
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(name, clSuffix);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdus.Add(arDcmIPdu);
                    }
                }
            }
            return arDcmIPdus;
        }
        protected override List<IDcmIPdu> getRxDcmIPdus(MessageType messageType, ICANNode dbCanNode, ICANFrame dbCanFrame, string clSuffix, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Does the same lookups as getDcmIPdus but for one receiving node only. It returns at
            // most two PDUs, for DcmBothReq (functional plus physical), and at most one for the
            // other types.
            List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
            if (messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq)
            {
                string name = dbCanFrame.Name + "_Func";
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(name, clSuffix);
                if (arDcmIPdu != null)
                {
                    arDcmIPdus.Add(arDcmIPdu);
                }
            }
            if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmBothReq)
            {
                string ecuName = getEcuName(dbCanNode, xtSystemManager);
                string name = dbCanFrame.Name + "_" + ecuName + "_Phys";
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(name, clSuffix);
                if (arDcmIPdu != null)
                {
                    arDcmIPdus.Add(arDcmIPdu);
                }
            }
            if (messageType == MessageType.DcmPhysRsp)
            {
                string ecuName = getEcuName(dbCanNode, xtSystemManager);
                string name = dbCanFrame.Name + "_" + ecuName;
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(name, clSuffix);
                if (arDcmIPdu != null)
                {
                    arDcmIPdus.Add(arDcmIPdu);
                }
            }
            return arDcmIPdus;
        }
    }
}
