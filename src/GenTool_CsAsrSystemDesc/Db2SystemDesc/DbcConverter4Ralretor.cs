/*
 * Specializes the DBC converter for the Ralretor OEM. It looks up AUTOSAR PDUs and ISignals in the
 * SystemManager and, where they are found, sets their routing signatures. It assigns a diagnostic
 * protocol (ROE, OBD or UDS) to each diagnostic PDU found and copies each node's OBD flag onto its
 * ECU instance. It also reports no frame as NM user data and no bit as an NM signal. Lookups
 * succeed only where the names built from SEPARATOR, the frame name and the cluster short name
 * match existing elements. Frame and node attributes come from the DbcAttributes4Ralretor passed
 * to the base constructor and are read through attributes.GetValues.
 */
using System;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcConverter4Ralretor : DbcConverter
    {
        /// <summary>
        /// Joins the parts of lookup keys: frame Foo on cluster CAN1 gives cluster suffix __CAN1
        /// and frame suffix __Foo__CAN1.
        /// </summary>
        private const string SEPARATOR = "__";

        public DbcConverter4Ralretor(DbcAttributes4Ralretor attributes)
            : base(Oem.Ralretor, attributes)
        {
        }

        /// <summary>
        /// Walks every frame on the bus and handles it by message type. Frames whose PDU is not
        /// found are skipped, and signals for which isUpdateSignal is true never get a signature.
        /// </summary>
        protected override void computeRoutingSignatures(ICANBus dbCanBus, ICanCluster arCanCluster, SystemManager arSystemManager)
        {
            string clSuffix = SEPARATOR + arCanCluster.ShortName;

            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame, null);
                MessageType msgType = attrCanFrame.MessageType;
                // Signals are looked up with this frame-and-cluster suffix, while PDUs below are
                // looked up by frame name with only the cluster suffix.
                string frSuffix = SEPARATOR + dbCanFrame.Name + clSuffix;

                if (msgType == MessageType.Sig)
                {
                    // For a plain signal frame, the PDU's signature is its own short name, and
                    // each mapped signal's signature is the name getSignalName gives it.
                    ISignalIPdu ip = arSystemManager.GetSignalIPdu(dbCanFrame.Name, clSuffix);
                    if (ip != null)
                    {
                        ip.RoutingSignature = ip.ShortName;

                        foreach (IMappedSignal msp in dbCanFrame.MappedSignals)
                        {
                            ISignal dbSignal = msp.Signal;
                            if (dbSignal != null && !this.isUpdateSignal(dbSignal))
                            {
                                string signalName = this.getSignalName(dbCanFrame, dbSignal);
                                var isig = arSystemManager.GetISignal(signalName, frSuffix);
                                if (isig != null)
                                {
                                    isig.RoutingSignature = signalName;
                                }
                            }
                        }
                    }
                }
                else if (msgType == MessageType.Mx)
                {
                    // Only the first multiplexor mapping is used, and its multiplexed signals are
                    // walked. If that mapping has no signal, the whole frame is skipped.
                    IMappedSignal dbMultiplexorSignalMapping = dbCanFrame.MultiplexorSignals[0];
                    ISignal dbMultiplexorSignal = dbMultiplexorSignalMapping.Signal;
                    if (dbMultiplexorSignal != null)
                    {
                        string muxName = this.getSignalName(dbCanFrame, dbMultiplexorSignal);

                        IMultiplexedIPdu ip = arSystemManager.GetMultiplexedIPdu(dbCanFrame.Name, clSuffix);
                        if (ip != null)
                        {
                            ip.RoutingSignature = ip.ShortName;

                            foreach (IMappedSignal msp in dbMultiplexorSignalMapping.MultiplexedSignals)
                            {
                                ISignal dbSignal = msp.Signal;
                                if (dbSignal != null && !this.isUpdateSignal(dbSignal))
                                {
                                    string signalName = this.getSignalName(dbCanFrame, dbSignal);

                                    // A signal without a single unique multiplexor value is
                                    // skipped, because the name suffix is built from one value.
                                    long? multiplexorValue = this.getUniqueMultiplexorValue(msp);
                                    if (multiplexorValue != null)
                                    {
                                        // Each multiplexed signal touches two ISignals. The first
                                        // is named after the multiplexor plus the value suffix.
                                        // The second, named after the signal plus the same suffix,
                                        // is looked up only if the first exists.
                                        string signalNameMx = muxName + getMultiplexorSuffix(dbMultiplexorSignal, multiplexorValue);
                                        var isig = arSystemManager.GetISignal(signalNameMx, frSuffix);
                                        if (isig != null)
                                        {
                                            isig.RoutingSignature = signalNameMx;
                                            string intSignalNameMux = signalName + getMultiplexorSuffix(dbMultiplexorSignal, multiplexorValue);
                                            var isigMux = arSystemManager.GetISignal(intSignalNameMux, frSuffix);
                                            if (isigMux != null)
                                            {
                                                isigMux.RoutingSignature = intSignalNameMux;
                                            }
                                        }
                                    }
                                }
                            }

                            // Static signals of a multiplexed frame, neither multiplexor nor
                            // multiplexed, are looked up with an _Mx suffix; signal Speed becomes
                            // Speed_Mx.
                            foreach (IMappedSignal msp in dbCanFrame.MappedSignals)
                            {
                                if (!(msp.IsMultiplexor || msp.IsMultiplexed))
                                {
                                    ISignal dbSignal = msp.Signal;
                                    if (dbSignal != null && !this.isUpdateSignal(dbSignal))
                                    {
                                        string signalName = this.getSignalName(dbCanFrame, dbSignal);
                                        string signalNameMx = signalName + "_Mx";

                                        var isig = arSystemManager.GetISignal(signalNameMx, frSuffix);
                                        if (isig != null)
                                        {
                                            isig.RoutingSignature = signalNameMx;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (msgType == MessageType.DcmPhysReq ||
                    msgType == MessageType.DcmFuncReq ||
                    msgType == MessageType.DcmBothReq ||
                    msgType == MessageType.DcmPhysRsp)
                {
                    // A diagnostic frame only gives its PDU its own short name as signature; the
                    // frame's signals are not touched.
                    IDcmIPdu ip = arSystemManager.GetDcmIPdu(dbCanFrame.Name, clSuffix);
                    if (ip != null)
                    {
                        ip.RoutingSignature = ip.ShortName;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base DCM setup first, so the protocol types set below replace whatever it
        /// assigned. The protocol is chosen in priority order: the ROE attribute first, then the
        /// OBD test, otherwise UDS. Frames with no DCM PDU are skipped.
        /// </summary>
        public override void SetDcmAttributes(ICANBus dbCanBus, ICanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            base.SetDcmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);

            string suffix = SEPARATOR + arCanCluster.ShortName;

            foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
            {
                DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame, null);
                MessageType msgType = attrCanFrame.MessageType;

                if (msgType == MessageType.DcmPhysReq ||
                    msgType == MessageType.DcmFuncReq ||
                    msgType == MessageType.DcmBothReq ||
                    msgType == MessageType.DcmPhysRsp
                   )
                {
                    IDcmIPdu ip = arSystemManager.GetDcmIPdu(dbCanFrame.Name, suffix);
                    if (ip != null)
                    {
                        // Requests test the receiving side. The protocol is ROE when
                        // DiagRoeFlowControl is set. It is OBD when the low ID byte is 0xF1 (ID
                        // 0x7F1 & 0xFF = 0xF1) and the first Rx node is OBD relevant. Otherwise it
                        // is UDS.
                        if (msgType == MessageType.DcmPhysReq ||
                            msgType == MessageType.DcmFuncReq ||
                            msgType == MessageType.DcmBothReq)
                        {
                            if (attrCanFrame.DiagRoeFlowControl)
                            {
                                ip.ProtocolType = DcmProtocolType.ROE;
                            }
                            // There are some ECU address which support OBD service
                            // but not respond with a OBD-ID (E.g. $F1 for all-ECU)
                            else if ((dbCanFrame.ID & 0xFF) == 0xF1 && dbCanFrame.RxCANNodes.Count >= 1 && attributes.GetValues(dbCanFrame.RxCANNodes[0]).IsOBDrelevant)
                            {
                                ip.ProtocolType = DcmProtocolType.OBD;
                            }
                            else
                            {
                                ip.ProtocolType = DcmProtocolType.UDS;
                            }
                        }
                        else
                        {
                            // Responses (DcmPhysRsp) test the sending side. The protocol is ROE
                            // when DiagRoeResponse is set. It is OBD when bits 8 to 15 of the ID
                            // are 0xF1 (0x18DAF100 & 0xFF00 = 0xF100) and the first Tx node is OBD
                            // relevant.
                            if (attrCanFrame.DiagRoeResponse)
                            {
                                ip.ProtocolType = DcmProtocolType.ROE;
                            }
                            else if ((dbCanFrame.ID & 0xFF00) == 0xF100 && dbCanFrame.TxCANNodes.Count >= 1 && attributes.GetValues(dbCanFrame.TxCANNodes[0]).IsOBDrelevant)
                            {
                                ip.ProtocolType = DcmProtocolType.OBD;
                            }
                            else
                            {
                                ip.ProtocolType = DcmProtocolType.UDS;
                            }
                        }
                    }
                }
            }

            // ECU instances are looked up in PACKAGE_ECU by the name getNodeName returns; nodes
            // without an instance are skipped.
            foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
            {
                string ecuName = this.getNodeName(dbCanNode, xtSystemManager);
                var ip = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);
                if (ip != null)
                {
                    ip.IsOBDrelevant = attributes.GetValues(dbCanNode).IsOBDrelevant;
                }
            }
        }

        /// <summary>
        /// True for exactly the four diagnostic message types, and false for every other frame.
        /// </summary>
        protected override bool isBidirectionalMessage(ICANFrame dbCanFrame)
        {
            MessageType msgType = attributes.GetValues(dbCanFrame, null).MessageType;

            return (msgType == MessageType.DcmPhysReq ||
                   msgType == MessageType.DcmFuncReq ||
                   msgType == MessageType.DcmBothReq ||
                   msgType == MessageType.DcmPhysRsp);
        }

        /// <summary>
        /// Returns false for any input, so no frame counts as NM user data here.
        /// </summary>
        protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
        {
            return false;
        }

        /// <summary>
        /// Returns false for any frame and bit position.
        /// </summary>
        protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            return false;
        }

        /// <summary>
        /// Takes the init value of the first mapped signal whose name starts with WakeUpNodeAddress
        /// as the NM address and then stops. If no name matches, NmAddress is left as it was.
        /// </summary>
        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                var dbSignal = dbMappedSignal.Signal;
                if (dbSignal != null)
                {
                    string signalName = this.getSignalName(dbCanFrame, dbSignal);
                    if (signalName.StartsWith("WakeUpNodeAddress"))
                    {
                        arNmPdu.NmAddress = (long?)getInitValue(dbSignal);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both spellings Ralretor and RALRETOR map to class B, and Ralretor_Class_C maps to class
        /// C. Any other text, including another casing of Ralretor_Class_C, goes to the base
        /// mapping.
        /// </summary>
        protected override NmType getNmType(string nmType)
        {
            switch (nmType)
            {
            case "Ralretor":
                return NmType.RalretorClassB;
            case "RALRETOR":
                return NmType.RalretorClassB;
            case "Ralretor_Class_C":
                return NmType.RalretorClassC;
            default:
                return base.getNmType(nmType);
            }
        }

        /// <summary>
        /// Returns null rather than true or false, so this converter gives no padding activation
        /// value.
        /// </summary>
        protected override bool? getPaddingActivation()
        {
            return null;
        }
    }
}
