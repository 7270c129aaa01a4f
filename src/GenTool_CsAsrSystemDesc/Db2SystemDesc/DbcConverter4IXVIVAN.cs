/*
 * Converts a CAN database into the system description model using IXVIVAN rules, by overriding
 * hooks of the base converter. SetCanNmAttributes and SetDcmAttributes walk every node on the bus,
 * find its ECU instance and that instance's "CN_" plus cluster name connector, and write NM and TP
 * addresses onto the connector. The diagnostic PDU methods share one naming scheme: createDcmIPdus
 * builds PDUs named with "_Func", "_<ecu>_Phys" and "_<ecu>", and getDcmIPdus and getRxDcmIPdus
 * rebuild the same names to look them up again, so the three must change together. TP addresses
 * come from each node's DiagnoseStationsAdresse attribute through getTpAddress.
 */
using System;
using System.Collections.Generic;

using Vector.COMdbLib;

using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.DbExtension;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{ /// <summary>
    /// This class converts system descriptions for IXVIVAN.  
    /// All methods involved are overwriting methods concerning this specific task.
    /// </summary>
    internal class DbcConverter4IXVIVAN
        : DbcConverter
    {
        // this constructor defines different constants of the base class  
        public DbcConverter4IXVIVAN(DbcAttributes4IXVIVAN attributes)
            : base(Oem.Ixvivan, attributes)
        { }

        /// <summary>
        /// Runs the base NM setup first and only continues if the cluster then has an
        /// NmBaseAddress; each connector's NmAddress is derived from an NM frame that its node
        /// transmits.
        /// </summary>
        public override void SetCanNmAttributes(ICANBus dbCanBus, ICanCluster arCanCluster,ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            base.SetCanNmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);  
            if (arCanCluster.NmBaseAddress != null)
            {
                // nm addresses are set for IXVIVAN
                foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
                {
                    string ecuName = this.getNodeName(dbCanNode, xtSystemManager);
                    IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);

                    // Nodes without a matching ECU instance or connector are skipped; AR32 models
                    // use the CAN-specific connector getter, others the generic one.
                    if (arEcuInstance != null)
                    {
                        string arConnectorName = "CN_" + arCanCluster.ShortName;
                        ICommunicationConnector arCanCommConnector;

                        if (arSystemManager.AR32)
                        {
                            arCanCommConnector = arEcuInstance.GetCanCommunicationConnector(arConnectorName);
                        }
                        else
                        {
                            arCanCommConnector = arEcuInstance.GetCommunicationConnector(arConnectorName);
                        }


                        if (arCanCommConnector != null)
                        {
                            // set to null in case there is no node
                            arCanCommConnector.NmAddress = null;

                            // Because NmAddress was cleared above, a node that transmits no NM
                            // frame ends with no address, and the HasValue check keeps only the
                            // first NM frame found in TxCANFrames order.
                            foreach (ICANFrame dbCanFrame in dbCanNode.TxCANFrames)
                            {
                                MessageType type = attributes.GetValues(dbCanFrame, null).MessageType;
                                if (type == MessageType.Nm)
                                {
                                    if (!arCanCommConnector.NmAddress.HasValue)
                                    {
                                        // The mask clears bit 31 so only the identifier bits
                                        // remain before the base is subtracted; for example ID
                                        // 0x51A with base 0x500 gives NmAddress 0x1A.
                                        long id = dbCanFrame.ID & 0x7FFFFFFF;
                                        arCanCommConnector.NmAddress = id - arCanCluster.NmBaseAddress.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Marks the cluster as carrying TP addresses, even if no node turns out to have one, then
        /// gives each node's connector its physical address from getTpAddress.
        /// </summary>
        public override void SetDcmAttributes(ICANBus dbCanBus, ICanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            arCanCluster.HasTpAddresses = true;
            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                string ecuName = this.getNodeName(dbCanNode, xtSystemManager);
                IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);

                if (arEcuInstance != null)
                {
                    string arConnectorName = "CN_" + arCanCluster.ShortName;
                    ICommunicationConnector arCanCommConnector;

                    if (arSystemManager.AR32)
                    {
                        arCanCommConnector = arEcuInstance.GetCanCommunicationConnector(arConnectorName);
                    }
                    else
                    {
                        arCanCommConnector = arEcuInstance.GetCommunicationConnector(arConnectorName);
                    }

                    if (arCanCommConnector != null)
                    {
                        // A node with a missing or zero station address is left untouched, so its
                        // connector keeps whatever TP addresses it already held.
                        long? tpAddress = this.getTpAddress(dbCanNode);
                        if (tpAddress != null)
                        {
                            arCanCommConnector.TpAddress = tpAddress.Value;
                            // 0xDF is the same value createDcmIPdus uses as the target of every
                            // functional request PDU, so the two must stay equal.
                            arCanCommConnector.FunctionalTpAddress = 0xDF;
                        }
                    }
                }
            }
        }

        #region private methods


        /// <summary>
        /// Determines PDUs that need to be transmitted when a given TX-Mode-True fails.
        /// As default, if transmit process fails no more PDUs that had triggered must be sent.
        /// </summary>
        /// <returns>
        /// true - if already copied PDUs have to be retransmitted
        /// false - otherwise 
        /// </returns>
        protected override bool processTxModeFalse()
        {
            return false;
        }

        /// <summary>
        /// Returns a mask with the lowest length bits set, so length 8 gives 0xFF and length 12
        /// gives 0xFFF, while length 0 gives 0; lengths above 56 return null, which keeps the shift
        /// well inside the 64 bits of a long.
        /// </summary>
        protected override long? getPduGapInitValue(long length)
        {
            if (length > 56)
            {
                return null;
            }

            return (long)((1L << (int)length) - 1);
        }

        /// <summary>
        /// A frame with exactly one multiplexor signal is a safety PDU only for selector codes 30,
        /// 31, 32 or 34, and a null code means no; any other frame qualifies only through its name.
        /// </summary>
        protected override bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
        {
            if (dbFrameOrPDU.MultiplexorSignals.Count == 1)
            {
                return selectorFieldCode != null &&
                       (selectorFieldCode.Value == 30 ||
                        selectorFieldCode.Value == 31 ||
                        selectorFieldCode.Value == 32 ||
                        selectorFieldCode.Value == 34);
            }
            else if (dbFrameOrPDU.Name == "FAHRGESTELLNUMMER")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strips a trailing "_Sig" of four characters, so "Speed_Sig" becomes "Speed"; only the
        /// end is checked, so "Speed_Sig_A" stays as it is.
        /// </summary>
        protected override string getSignalName(ISignal dbSignal)
        {
            if (dbSignal.Name.EndsWith("_Sig"))
            {
                return dbSignal.Name.Substring(0, dbSignal.Name.Length - 4);
            }

            return dbSignal.Name;
        }

        /// <summary>
        /// No invalid value is derived for any signal.
        /// </summary>
        protected override double? getInvalidValue(ISignal dbSignal)
        {
            return null;
        }
        

        /// <summary>
        /// Reserves the first two bytes of an AR32 NM PDU for the control bit vector at bit 0 and
        /// the node id at bit 8, and maps the frame's remaining signals into it as user data.
        /// </summary>
        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            // Either marker of OSEK NM, the NmType text or the NWMTyp value, is enough to skip
            // user data entirely.
            if (attrCanBus.NmType == "OSEK" || attrCanBus.NWMTyp == NWMTyp.IXVIVAN_OSEK)
            {
                // IXVIVAN OSEK NM -> no user data set
                return;
            }

            // Outside AR32 nothing is set at all, not even the CBV and NID positions.
            if (arSystemManager.AR32)
            {
                arNmPdu.NmCbvPosition = 0;
                arNmPdu.NmNidPosition = 8;
                // User data length is the frame length less the two reserved positions; for
                // example a length of 8 gives 6.
                arNmPdu.NmUserDataLength = this.getLength(dbCanFrame) - 2;

                foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
                {
                    // Signals starting below bit 16 overlap the CBV and NID bytes and are not
                    // mapped as user data.
                    if (dbMappedSignal.Startbit >= 16)
                    {
                        ISignal dbSignal = dbMappedSignal.Signal;
                        if (dbSignal != null)
                        {
                            string signalName = this.getSignalName(dbCanFrame, dbSignal);
                            ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(signalName);

                            // A signal with no existing system signal of that name, or whose
                            // ISignal cannot be created, is skipped silently.
                            if (arSystemSignal != null)
                            {
                                IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalName, frSuffix, "", arSystemSignal);
                                if (arISignal != null)
                                {
                                    this.createISignalToIPduMapping(dbCanFrame, arNmPdu, signalName, "", this.getByteOrder(dbMappedSignal), arISignal, dbMappedSignal.Startbit);
                                }

                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Functional requests use extended addressing, in which the target address travels in the
        /// first data byte of each CAN frame.
        /// </summary>
        protected override CanTpAddressingFormat getFunctionalAddressingFormat()
        {
            return CanTpAddressingFormat.Extended;
        }

        /// <summary>
        /// Physical requests and responses also use extended addressing.
        /// </summary>
        protected override CanTpAddressingFormat getPhysicalAddressingFormat()
        {
            return CanTpAddressingFormat.Extended;
        }

        /// <summary>
        /// A missing attribute and a value of 0 both give null, so 0 can never act as a TP address;
        /// callers treat null as having no address.
        /// </summary>
        private long? getTpAddress(ICANNode dbCanNode)
        {
            DbcAttrCanNode values = attributes.GetValues(dbCanNode);
            if (!values.DiagnoseStationsAdresse.HasValue || values.DiagnoseStationsAdresse.Value == 0)
            {
                return null;
            }

            return values.DiagnoseStationsAdresse.Value;
        }

        /// <summary>
        /// The source address is known only when exactly one node transmits the frame; with zero or
        /// several senders every PDU built here gets a null source. All PDUs created for the frame
        /// transmit through the same NPdu.
        /// </summary>
        protected override void createDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, INPdu arNPdu, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            long? meSourceTpAddress = null;

            if (dbCanFrame.TxCANNodes.Count == 1)
            {
                meSourceTpAddress = this.getTpAddress(dbCanFrame.TxCANNodes[0]);
            }

            // DcmBothReq passes both this check and the next one, so it yields a functional PDU
            // plus one physical PDU for each receiver.
            if (messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq)
            {
                // The functional request is sized 6*8 = 48 bits and named after the frame, so
                // "Diag_Req" gives "Diag_Req_Func".
                long length = 6*8; // SingleFrame
                string functionalIPduName = dbCanFrame.Name + "_Func";

                IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, functionalIPduName, clSuffix, "", length, DiagnosticDirection.Request, TpCommunicationType.Functional);
                if (arDcmIPdu != null)
                {
                    arDcmIPdu.MulticastAddressing = true;
                    arDcmIPdu.SourceTpAddress = meSourceTpAddress;
                    arDcmIPdu.TargetTpAddress = 0xDF;
                    arDcmIPdu.TransmitPdu = arNPdu;
                }
            }

            if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmBothReq)
            {
                long length = 8*8; // SingleFrame
                // One physical request per receiving node, named frame, ECU and "_Phys", such as
                // "Diag_Req_BCM_Phys"; a receiver without an address gets a null target.
                foreach (ICANNode dbCanNode in dbCanFrame.RxCANNodes)
                {
                    long? targetTpAddress = this.getTpAddress(dbCanNode);
                    string ecuName = this.getNodeName(dbCanNode, xtSystemManager);

                    string physicalIPduName = dbCanFrame.Name + "_" + ecuName + "_Phys";
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, physicalIPduName, clSuffix, "", length, DiagnosticDirection.Request, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = meSourceTpAddress;
                        arDcmIPdu.TargetTpAddress = targetTpAddress;
                        arDcmIPdu.TransmitPdu = arNPdu;
                    }
                }
            }

            // Responses follow the same per-receiver scheme but drop the "_Phys" suffix and are
            // created with the Response direction.
            if (messageType == MessageType.DcmPhysRsp)
            {
                long length = 8*8; // SingleFrame
                foreach (ICANNode dbCanNode in dbCanFrame.RxCANNodes)
                {
                    long? targetTpAddress = this.getTpAddress(dbCanNode);
                    string ecuName = this.getNodeName(dbCanNode, xtSystemManager);

                    string physicalIPduName = dbCanFrame.Name + "_" + ecuName;
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, physicalIPduName, clSuffix, "", length, DiagnosticDirection.Response, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = meSourceTpAddress;
                        arDcmIPdu.TargetTpAddress = targetTpAddress;
                        arDcmIPdu.TransmitPdu = arNPdu;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the PDUs that exist under the names createDcmIPdus uses: the functional one
        /// first, then one per receiver in RxCANNodes order. Missing PDUs are skipped, and
        /// non-diagnostic types give an empty list.
        /// </summary>
        protected override List<IDcmIPdu> getDcmIPdus(MessageType messageType, ICANFrame dbCanFrame, string clSuffix, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            List<IDcmIPdu> retList = new List<IDcmIPdu>();

            if (messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq)
            {
                string functionalIPduName = dbCanFrame.Name + "_Func";
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(functionalIPduName, clSuffix);
                if (arDcmIPdu != null)
                {
                    retList.Add(arDcmIPdu);
                }
            }
            
            // Each frame maps to one message type, so for any receiver at most one of the two
            // checks below applies.
            foreach (ICANNode rxCANNode in dbCanFrame.RxCANNodes)
            {
                if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmBothReq)
                {
                    string ecuName = this.getNodeName(rxCANNode, xtSystemManager);
                    string physicalIPduName = dbCanFrame.Name + "_" + ecuName + "_Phys";
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(physicalIPduName, clSuffix);
                    if (arDcmIPdu == null)
                    {
                        continue;
                    }

                    retList.Add(arDcmIPdu);
                }

                if (messageType == MessageType.DcmPhysRsp)
                {
                    string ecuName = this.getNodeName(rxCANNode, xtSystemManager);
                    string physicalIPduName = dbCanFrame.Name + "_" + ecuName;
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(physicalIPduName, clSuffix);
                    if (arDcmIPdu != null)
                    {
                        retList.Add(arDcmIPdu);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Same lookup as getDcmIPdus, but for one receiving node. It returns at most two PDUs: the
        /// functional and that node's physical request for DcmBothReq, otherwise a single request
        /// or response PDU.
        /// </summary>
        protected override List<IDcmIPdu> getRxDcmIPdus(MessageType messageType, ICANNode dbCanNode, ICANFrame dbCanFrame, string clSuffix, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            List<IDcmIPdu> retList = new List<IDcmIPdu>();

            if (messageType == MessageType.DcmFuncReq || messageType == MessageType.DcmBothReq)
            {
                string functionalIPduName = dbCanFrame.Name + "_Func";
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(functionalIPduName, clSuffix);
                if (arDcmIPdu != null)
                {
                    retList.Add(arDcmIPdu);
                }
            }
            if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmBothReq)
            {
                string ecuName = this.getNodeName(dbCanNode, xtSystemManager);
                string physicalIPduName = dbCanFrame.Name + "_" + ecuName + "_Phys";
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(physicalIPduName, clSuffix);
                if (arDcmIPdu != null)
                {
                    retList.Add(arDcmIPdu);
                }
            }

            if (messageType == MessageType.DcmPhysRsp)
            {
                string ecuName = this.getNodeName(dbCanNode, xtSystemManager);
                string physicalIPduName = dbCanFrame.Name + "_" + ecuName;
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(physicalIPduName, clSuffix);
                if (arDcmIPdu != null)
                {
                    retList.Add(arDcmIPdu);
                }
            }

            return retList;
        }

        /// <summary>
        /// The repetition count from the database passes through unchanged, null included.
        /// </summary>
        protected override long? getNumberOfRepetitions(long? genMsgNrOfRepetition)
        {
            return genMsgNrOfRepetition;
        }


        #endregion
        protected override bool? getPaddingActivation()
        {
            // don't set explicit
            return null;
        }
    }
}
