/*
 * Specializes the generic DBC conversion for the Ralretor OEM by walking each CAN frame of a
 * database bus, looking up the matching objects in the Model40 system manager by name plus suffix,
 * and filling in routing signatures and diagnostic protocol types. The MessageType read from the
 * attributes for each frame decides the branch, so signal, multiplexed and diagnostic frames are
 * handled separately. Network management hooks are overridden so that NM user data and NM signal
 * detection report nothing and the setNmData overloads do nothing, while NM type names and node
 * types map to Ralretor class B and C variants. Lookups that return null are skipped, so objects
 * the system manager does not hold are left untouched.
 */
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;
using System;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// Converter for the Ralretor OEM; the constructor hands Model40.Oem.Ralretor and the Ralretor
    /// attribute set to the base converter.
    /// </summary>
    class DbcConverter4Ralretor : DbcConverter
    {
        public DbcConverter4Ralretor(DbcAttributes4Ralretor attributes)
            : base(Model40.Oem.Ralretor, attributes)
        {
        }

        /// <summary>
        /// Sets RoutingSignature on the PDUs and ISignals of one bus, one frame at a time, choosing
        /// the work by the frame's MessageType; frame types other than Sig, Mx and the four
        /// diagnostic kinds are passed over.
        /// </summary>
        protected override void computeRoutingSignatures(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, Model40.SystemManager arSystemManager)
        {
            string commSuffix = "_o" + arCanCluster.ShortName;
            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame);
                MessageType messageType = attrCanFrame.MessageType;
                // PDUs are looked up with commSuffix and signals with mcDataSuffix; for frame Abc
                // on cluster Can1 these are "_oCan1" and "_oAbc_oCan1".
                string mcDataSuffix = "_o" + dbCanFrame.Name + commSuffix;

                // Signal frames: the PDU's signature is its own short name, and each mapped signal
                // gets its signal name as signature.
                if (messageType == MessageType.Sig)
                {
                    IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(dbCanFrame.Name, commSuffix);
                    if (arISignalIPdu != null)
                    {
                        arISignalIPdu.RoutingSignature = arISignalIPdu.ShortName;
                        foreach (IMappedSignal mapSignal in dbCanFrame.MappedSignals)
                        {
                            ISignal dbSignal = mapSignal.Signal;
                            // Null Signal entries and update signals get no routing signature.
                            if ((dbSignal != null) && !isUpdateSignal(dbSignal))
                            {
                                string signal = getSignalName(dbCanFrame, dbSignal);
                                IISignal arISignal = arSystemManager.GetISignal(signal, mcDataSuffix);
                                if (arISignal != null)
                                {
                                    arISignal.RoutingSignature = signal;
                                }
                            }
                        }
                    }
                }
                else if (messageType == MessageType.Mx)
                {
                    // The frame's first multiplexor drives all multiplexed names below, so an Mx
                    // frame is expected to have at least one multiplexor signal.
                    IMappedSignal mx = dbCanFrame.MultiplexorSignals[0];
                    ISignal dbMx = mx.Signal;
                    if (dbMx != null)
                    {
                        string mxName = getSignalName(dbCanFrame, dbMx);
                        IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(dbCanFrame.Name, commSuffix);
                        if (arMultiplexedIPdu != null)
                        {
                            arMultiplexedIPdu.RoutingSignature = arMultiplexedIPdu.ShortName;
                            // For each multiplexed signal two ISignals are tagged, the multiplexor
                            // copy and the data signal, both named with the multiplexor suffix for
                            // the selector value; the data signal is only tagged when the
                            // multiplexor copy was found.
                            foreach (IMappedSignal mxSignal in mx.MultiplexedSignals)
                            {
                                ISignal dbSignal = mxSignal.Signal;
                                if ((dbSignal != null) && !isUpdateSignal(dbSignal))
                                {
                                    string signal = getSignalName(dbCanFrame, dbSignal);
                                    long? mxValue = getUniqueMultiplexorValue(mxSignal);
                                    // A null result from getUniqueMultiplexorValue means no single
                                    // selector value, and then neither signal gets a signature.
                                    if (mxValue != null)
                                    {
                                        string mxSignal_mx = mxName + getMultiplexorSuffix(dbMx, mxValue);
                                        IISignal arISignal_mx = arSystemManager.GetISignal(mxSignal_mx, mcDataSuffix);
                                        if (arISignal_mx != null)
                                        {
                                            arISignal_mx.RoutingSignature = mxSignal_mx;
                                            string signal_mx = signal + getMultiplexorSuffix(dbMx, mxValue);
                                            IISignal arISignal_ = arSystemManager.GetISignal(signal_mx, mcDataSuffix);
                                            if (arISignal_ != null)
                                            {
                                                arISignal_.RoutingSignature = signal_mx;
                                            }
                                        }
                                    }
                                }
                            }
                            // Static parts of the multiplexed frame, neither multiplexor nor
                            // multiplexed, are looked up under their signal name plus "_Mx".
                            foreach (IMappedSignal mapSignal in dbCanFrame.MappedSignals)
                            {
                                if (!mapSignal.IsMultiplexor && !mapSignal.IsMultiplexed)
                                {
                                    ISignal dbSignal = mapSignal.Signal;
                                    if ((dbSignal != null) && !isUpdateSignal(dbSignal))
                                    {
                                        string signal = getSignalName(dbCanFrame, dbSignal);
                                        string mxSignal = signal + "_Mx";
                                        IISignal arISignal = arSystemManager.GetISignal(mxSignal, mcDataSuffix);
                                        if (arISignal != null)
                                        {
                                            arISignal.RoutingSignature = mxSignal;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq)
                    || (messageType == MessageType.DcmBothReq) || (messageType == MessageType.DcmPhysRsp))
                {
                    // Diagnostic frames only get a PDU-level signature; their signals are not
                    // visited.
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, commSuffix);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.RoutingSignature = arDcmIPdu.ShortName;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the DcmProtocolType for each diagnostic PDU found on the bus, then calls the
        /// base implementation last, so whatever it sets on the same PDUs is applied afterwards.
        /// </summary>
        public override void SetDcmAttributes(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, DbExtension.ISystemManager xtSystemManager, Model40.SystemManager arSystemManager)
        {
            string commSuffix = "_o" + arCanCluster.ShortName;
            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame);
                MessageType messageType = attrCanFrame.MessageType;

                if ((messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq)
                    || (messageType == MessageType.DcmBothReq) || (messageType == MessageType.DcmPhysRsp))
                {
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, commSuffix);
                    if (arDcmIPdu != null)
                    {
                        // Requests (physical, functional or both) test the ROE flow-control flag
                        // first, while DcmPhysRsp frames test the ROE response flag instead.
                        if ((messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq)
                            || (messageType == MessageType.DcmBothReq))
                        {
                            // Precedence is ROE, then OBD, then UDS. A request is OBD when the low
                            // byte of its ID is 0xF1 and its first receiving node is OBD-relevant:
                            // 0x18DA10F1 has low byte 0xF1, while 0x7E0 gives 0xE0 and falls to
                            // UDS. With no receivers the Count check stops evaluation before index
                            // 0 is read.
                            if (attrCanFrame.DiagRoeFlowControl)
                            {
                                arDcmIPdu.ProtocolType = DcmProtocolType.ROE;
                            }
                            else if (((dbCanFrame.ID & 0xFF) == 0xF1)
                                && ((dbCanFrame.RxCANNodes.Count >= 1) && attributes.GetValues(dbCanFrame.RxCANNodes[0]).IsOBDrelevant))
                            {
                                arDcmIPdu.ProtocolType = DcmProtocolType.OBD;
                            }
                            else
                            {
                                arDcmIPdu.ProtocolType = DcmProtocolType.UDS;
                            }
                        }
                        else
                        {
                            // Responses test the second byte instead: ID & 0xFF00 must equal
                            // 0xF100, as 0x18DAF110 does, and the first transmitting node must be
                            // OBD-relevant.
                            if (attrCanFrame.DiagRoeResponse)
                            {
                                arDcmIPdu.ProtocolType = DcmProtocolType.ROE;
                            }
                            else if (((dbCanFrame.ID & 0xFF00) == 0xF100)
                                && ((dbCanFrame.TxCANNodes.Count >= 1) && attributes.GetValues(dbCanFrame.TxCANNodes[0]).IsOBDrelevant))
                            {
                                arDcmIPdu.ProtocolType = DcmProtocolType.OBD;
                            }
                            else
                            {
                                arDcmIPdu.ProtocolType = DcmProtocolType.UDS;
                            }
                        }
                    }
                }
            }

            base.SetDcmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);
        }

        /// <summary>
        /// Only the four diagnostic message types count as bidirectional; every other type returns
        /// false.
        /// </summary>
        protected override bool isBidirectionalMessage(ICANFrame dbCanFrame)
        {
            MessageType messageType = attributes.GetValues(dbCanFrame).MessageType;
            return (messageType == MessageType.DcmPhysReq) || (messageType == MessageType.DcmFuncReq)
                || (messageType == MessageType.DcmBothReq) || (messageType == MessageType.DcmPhysRsp);
        }

        /// <summary>
        /// No frame is treated as NM user data, whatever the input.
        /// </summary>
        protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
        {
            return false;
        }

        /// <summary>
        /// No bit position is treated as an NM signal, whatever the input.
        /// </summary>
        protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            return false;
        }

        /// <summary>
        /// Sets the unused bit pattern to 0 and takes NmAddress from the init value of the first
        /// mapped signal whose name starts with "WakeUpNodeAddress"; the loop stops at that match,
        /// and if none matches NmAddress is not set here. attrCanBus, clSuffix and frSuffix are not
        /// read.
        /// </summary>
        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, Model40.SystemManager arSystemManager)
        {
            arNmPdu.UnusedBitPattern = 0;

            foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
            {
                ISignal dbSignal = mappedSignal.Signal;
                if (dbSignal != null)
                {
                    string signalName = getSignalName(dbCanFrame, dbSignal);
                    if (signalName.StartsWith("WakeUpNodeAddress"))
                    {
                        arNmPdu.NmAddress = (long?)getInitValue(dbSignal);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both "Ralretor" and "RALRETOR" map to class B and "Ralretor_Class_C" to class C; the
        /// comparisons are exact and case-sensitive, so a spelling such as "ralretor" falls through
        /// to the base mapping.
        /// </summary>
        protected override DbcConverter.NmType getNmType(string nmType)
        {
            if (nmType == "Ralretor")
            {
                return NmType.RalretorClassB;
            }
            else if (nmType == "RALRETOR")
            {
                return NmType.RalretorClassB;
            }
            else if (nmType == "Ralretor_Class_C")
            {
                return NmType.RalretorClassC;
            }
            return base.getNmType(nmType);
        }

        /// <summary>
        /// The three setNmData overloads do nothing here, so no cluster- or ECU-level NM data is
        /// written through these hooks.
        /// </summary>
        protected override void setNmData(ICanNmCluster arCanNmCluster)
        {
            // NOP
        }

        protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
        {
            // NOP
        }

        protected override void setNmData(INmEcu arNmEcu, NmType nmType)
        {
            // NOP
        }

        /// <summary>
        /// Maps the node's NwmNodeType to the connector's NmNodeType for the two Ralretor NM
        /// classes; class B keeps Slave15 and Slave30 apart, while class C gives both the same
        /// slave type. Any other node type assigns null, and other NM types go to the base.
        /// </summary>
        protected override void setCanNmData(DbcAttrCanNode attrCanNode, ICanCommunicationConnector arCanCommunicationConnector, IAbstractCanCluster arCanCluster, NmType nmType)
        {
            if (nmType == NmType.RalretorClassB)
            {
                arCanCommunicationConnector.NmNodeType =
                      (attrCanNode.NwmNodeType == NmNodeType.Master) ? Model40.NmNodeType.NmRalretorBMaster
                    : (attrCanNode.NwmNodeType == NmNodeType.Slave15) ? Model40.NmNodeType.NmRalretorBSlave15
                    : (attrCanNode.NwmNodeType == NmNodeType.Slave30) ? Model40.NmNodeType.NmRalretorBSlave30
                    : (Model40.NmNodeType?)null;
            }
            else if (nmType == NmType.RalretorClassC)
            {
                arCanCommunicationConnector.NmNodeType =
                      (attrCanNode.NwmNodeType == NmNodeType.Master) ? Model40.NmNodeType.NmRalretorCMaster
                    : (attrCanNode.NwmNodeType == NmNodeType.Slave15) ? Model40.NmNodeType.NmRalretorCSlave
                    : (attrCanNode.NwmNodeType == NmNodeType.Slave30) ? Model40.NmNodeType.NmRalretorCSlave
                    : (Model40.NmNodeType?)null;
            }
            else
            {
                base.setCanNmData(attrCanNode, arCanCommunicationConnector, arCanCluster, nmType);
            }
        }
    }
}
