/*
 * Variant of the FIBEX converter for Oem.Ixvivan that supplies fixed values and naming rules
 * through overrides of base-class hooks. Diagnostic frames become Dcm I-PDUs whose names encode
 * the ECU, functional address or tester address, and the getters find them again through the N-PDU
 * named ShortName + "_Tp" and those name parts. The lookups therefore depend on the create methods
 * having run on the same SystemManager. NM and CanTp settings are constants, and the three public
 * methods pass their work on to the paired converter held in converterAR30.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using System;
using System.Collections.Generic;
using SystemManager = GenTool_CsAsrSystemDesc.Model40.SystemManager;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using ICanTpConnection = GenTool_CsAsrSystemDesc.Model40.ICanTpConnection;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// Differs from the base class only through the overridden hooks and the three pass-through
    /// methods below.
    /// </summary>
    class FibexConverter4IXVIVAN30 : FibexConverter30
    {
        /// <summary>
        /// The paired converter given here is what the public methods below cast converterAR30 back
        /// to.
        /// </summary>
        public FibexConverter4IXVIVAN30()
            : base(Oem.Ixvivan, new Db2SystemDesc.FibexConverter4IXVIVAN30())
        {
        }

        /// <summary>
        /// Relies on converterAR30 being the instance created in the constructor, otherwise the
        /// cast throws.
        /// </summary>
        public void SetManufacturerData(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager)
        {
            ((Db2SystemDesc.FibexConverter4IXVIVAN30)converterAR30).SetManufacturerData(fxSystemManager, xtSystemManager);
        }

        public void ReplicateServiceNmTplFrames(FibexModel.SystemManager fxSystemManager)
        {
            ((Db2SystemDesc.FibexConverter4IXVIVAN30)converterAR30).ReplicateServiceNmTplFrames(fxSystemManager);
        }

        public void GetExtensionData(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager)
        {
            ((Db2SystemDesc.FibexConverter4IXVIVAN30)converterAR30).GetExtensionData(fxSystemManager, xtSystemManager);
        }

        /// <summary>
        /// A signal without a bit position is never an NM signal; otherwise a start position of 8
        /// counts as NM and 16 does not.
        /// </summary>
        protected override Boolean isNmSignal(ISignalInstance fxSignalInstance)
        {
            if (!fxSignalInstance.BitPosition.HasValue)
            {
                return false;
            }
            return getStartPosition(fxSignalInstance) < 16;
        }

        protected override Boolean? getAllowDynamicLSduLength(FrameType fxFrameType)
        {
            // Always returns true or false, never null: true only for diagnostic, TP and XCP frame
            // types.
            return (fxFrameType == FrameType.DiagRequest) ||
                   (fxFrameType == FrameType.DiagResponse) ||
                   (fxFrameType == FrameType.DiagState) ||
                   (fxFrameType == FrameType.Tpl) ||
                   (fxFrameType == FrameType.XcpPreConfigured) ||
                   (fxFrameType == FrameType.XcpRuntimeConfigured);
        }

        protected override void createCanDcmIPdus(IFrame fxFrame, String dpBaseName, INPdu arNPdu, SystemManager arSystemManager)
        {
            // Unlike the FlexRay variant these three blocks are independent, so one frame can
            // produce functional request, physical request and physical response PDUs.
            if (fxFrame.FuncReq)
            {
                // Functional requests get a fixed length of 6, physical requests and responses 8.
                Int64 length = 6;
                foreach (IECU fxECU in fxFrame.TargetECUs)
                {
                    if (!fxECU.FunctionalAddress.HasValue)
                    {
                        continue;
                    }
                    if (!fxECU.ResponseAddress.HasValue)
                    {
                        continue;
                    }
                    // This frame-level check sits inside the loop, so a missing tester address
                    // skips every ECU.
                    if (!fxFrame.TesterAddress.HasValue)
                    {
                        continue;
                    }
                    Int64 sourceTpAddress = fxFrame.TesterAddress.Value;
                    // One PDU per functional address: base "Diag" and address 0x7F give
                    // "Diag_0x7F_Func".
                    String dcmIPduName = dpBaseName + "_0x" + fxECU.FunctionalAddress.Value.ToString("X2") + "_Func";
                    // Reusing an existing PDU lets several ECUs that share a functional address
                    // collect their response addresses in one PDU.
                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dcmIPduName, "");
                    if (arDcmIPdu == null)
                    {
                        arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcmIPduName, "", "", length, DiagPduType.DiagRequest, TpCommunicationType.Functional);
                        if (arDcmIPdu == null)
                        {
                            // A failed creation ends the whole method, so no physical request or
                            // response PDUs are made for this frame either.
                            return;
                        }
                        arDcmIPdu.MulticastAddressing = true;
                        arDcmIPdu.SourceTpAddress = sourceTpAddress;
                        arDcmIPdu.TargetTpAddress = fxECU.FunctionalAddress.Value;
                        arDcmIPdu.TransmitPdu = arNPdu;
                    }
                    // Runs for both new and reused PDUs, adding this ECU's response address.
                    arDcmIPdu.ReceiveTpAddresses.Add(fxECU.ResponseAddress.Value);
                }
            }
            if (fxFrame.PhysReq)
            {
                Int64 length = 8;
                foreach (IECU fxECU in fxFrame.TargetECUs)
                {
                    if (!fxECU.PhysicalAddress.HasValue)
                    {
                        continue;
                    }
                    if (!fxECU.ResponseAddress.HasValue)
                    {
                        continue;
                    }
                    if (!fxFrame.TesterAddress.HasValue)
                    {
                        continue;
                    }
                    Int64 sourceTpAddress = fxFrame.TesterAddress.Value;
                    // One PDU per target ECU; its name suffix "_" + ShortName + "_Phys" is what
                    // getCanRxDcmIPdus matches on.
                    String dcmIPduName = dpBaseName + "_" + fxECU.ShortName + "_Phys";
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcmIPduName, "", "", length, DiagPduType.DiagRequest, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = sourceTpAddress;
                        arDcmIPdu.TargetTpAddress = fxECU.PhysicalAddress.Value;
                        // Set when the ECU has a Master.
                        arDcmIPdu.RemoteTarget = fxECU.Master != null;
                        arDcmIPdu.TransmitPdu = arNPdu;
                        arDcmIPdu.ReceiveTpAddresses.Add(fxECU.ResponseAddress.Value);
                    }
                }
            }
            if (fxFrame.PhysRsp)
            {
                Int64 length = 8;
                foreach (IECU fxECU in fxFrame.SourceECUs)
                {
                    if (!fxECU.PhysicalAddress.HasValue)
                    {
                        // Returns rather than skipping, so any later source ECUs get no response
                        // PDUs.
                        return;
                    }
                    foreach (Int64 testerAddress in fxFrame.TesterAddresses)
                    {
                        // One PDU per source ECU and tester address: ECU "E1" and tester 0xF1 give
                        // base + "_E1_RxF1", the "_E1_Rx" part being what getCanTxDcmIPdus matches
                        // on.
                        String dcmIPduName = dpBaseName + "_" + fxECU.ShortName + "_Rx" + testerAddress.ToString("X2");
                        IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcmIPduName, "", "", length, DiagPduType.DiagResponse, TpCommunicationType.Physical);
                        if (arDcmIPdu != null)
                        {
                            arDcmIPdu.MulticastAddressing = false;
                            arDcmIPdu.SourceTpAddress = fxECU.PhysicalAddress.Value;
                            arDcmIPdu.TargetTpAddress = testerAddress;
                            arDcmIPdu.TransmitPdu = arNPdu;
                            // Every target ECU that has a response address becomes a receiver of
                            // the response.
                            foreach (IECU targetECU in fxFrame.TargetECUs)
                            {
                                if (targetECU.ResponseAddress.HasValue)
                                {
                                    arDcmIPdu.ReceiveTpAddresses.Add(targetECU.ResponseAddress.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void createFlexrayDcmIPdus(IFrame fxFrame, String dpBaseName, INPdu arNPdu, SystemManager arSystemManager)
        {
            // The else-if chain means only the first of FuncReq, PhysReq and PhysRsp that is set
            // is handled.
            if (fxFrame.FuncReq)
            {
                // Derived from the N-PDU: an N-PDU of length 64 gives 56.
                Int64 length = arNPdu.Length - 8;
                foreach (IECU fxECU in fxFrame.TargetECUs)
                {
                    if (!fxECU.FunctionalAddress.HasValue)
                    {
                        continue;
                    }
                    if (!fxECU.ResponseAddress.HasValue)
                    {
                        // One ECU without a response address ends the method, so later ECUs get no
                        // PDUs.
                        return;
                    }
                    foreach (Int64 sourceTpAddress in fxFrame.TesterAddresses)
                    {
                        // One PDU per tester and functional address: tester 0xF1 and address 0x7F
                        // give base + "_TxF1_0x7F"; an existing one is reused and only gains a
                        // receive address.
                        String dcmIPduName = dpBaseName + "_Tx" + sourceTpAddress.ToString("X2") + "_0x" + fxECU.FunctionalAddress.Value.ToString("X2");
                        IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dcmIPduName, "");
                        if (arDcmIPdu == null)
                        {
                            arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcmIPduName, "", "", length, DiagPduType.DiagRequest, TpCommunicationType.Functional);
                            if (arDcmIPdu == null)
                            {
                                return;
                            }
                            arDcmIPdu.MulticastAddressing = true;
                            arDcmIPdu.SourceTpAddress = sourceTpAddress;
                            arDcmIPdu.TargetTpAddress = fxECU.FunctionalAddress.Value;
                            arDcmIPdu.TransmitPdu = arNPdu;
                        }
                        arDcmIPdu.ReceiveTpAddresses.Add(fxECU.ResponseAddress.Value);
                    }
                }
            }
            else if (fxFrame.PhysReq)
            {
                // Exactly one target ECU with both a physical and a response address is required;
                // any other case creates nothing.
                if (fxFrame.TargetECUs.Count == 0)
                {
                    return;
                }
                if (fxFrame.TargetECUs.Count > 1)
                {
                    return;
                }
                if (!fxFrame.TargetECUs[0].PhysicalAddress.HasValue)
                {
                    return;
                }
                if (!fxFrame.TargetECUs[0].ResponseAddress.HasValue)
                {
                    return;
                }
                // FlexRay physical PDUs get length 65535 instead of a value derived from the
                // N-PDU.
                Int64 length = 65535;
                foreach (Int64 sourceTpAddress in fxFrame.TesterAddresses)
                {
                    String dcmIPduName = dpBaseName + "_Tx" + sourceTpAddress.ToString("X2");
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcmIPduName, "", "", length, DiagPduType.DiagRequest, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = sourceTpAddress;
                        arDcmIPdu.TargetTpAddress = fxFrame.TargetECUs[0].PhysicalAddress.Value;
                        arDcmIPdu.TransmitPdu = arNPdu;
                        arDcmIPdu.ReceiveTpAddresses.Add(fxFrame.TargetECUs[0].ResponseAddress.Value);
                    }
                }
            }
            else if (fxFrame.PhysRsp)
            {
                // Exactly one source ECU with a physical address is required.
                if (fxFrame.SourceECUs.Count == 0)
                {
                    return;
                }
                if (fxFrame.SourceECUs.Count > 1)
                {
                    return;
                }
                if (!fxFrame.SourceECUs[0].PhysicalAddress.HasValue)
                {
                    return;
                }
                Int64 length = 65535;
                foreach (Int64 sourceTpAddress in fxFrame.TesterAddresses)
                {
                    // Named per tester address only, since there is a single source ECU; source
                    // and target are reversed compared with the request.
                    String dcmIPduName = dpBaseName + "_Rx" + sourceTpAddress.ToString("X2");
                    IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, dcmIPduName, "", "", length, DiagPduType.DiagResponse, TpCommunicationType.Physical);
                    if (arDcmIPdu != null)
                    {
                        arDcmIPdu.MulticastAddressing = false;
                        arDcmIPdu.SourceTpAddress = fxFrame.SourceECUs[0].PhysicalAddress.Value;
                        arDcmIPdu.TargetTpAddress = sourceTpAddress;
                        arDcmIPdu.TransmitPdu = arNPdu;
                        foreach (IECU targetECU in fxFrame.TargetECUs)
                        {
                            if (targetECU.ResponseAddress.HasValue)
                            {
                                arDcmIPdu.ReceiveTpAddresses.Add(targetECU.ResponseAddress.Value);
                            }
                        }
                    }
                }
            }
        }

        protected override List<IDcmIPdu> getDcmIPdus(IPdu fxPdu, SystemManager arSystemManager)
        {
            // Collects every Dcm I-PDU created for this PDU's "_Tp" N-PDU, matched by reference;
            // the list is empty when that N-PDU does not exist.
            List<IDcmIPdu> list = new List<IDcmIPdu>();
            String nPduName = fxPdu.ShortName + "_Tp";
            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
            if (arNPdu == null)
            {
                return list;
            }
            foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
            {
                if (arDcmIPdu.TransmitPdu == arNPdu)
                {
                    list.Add(arDcmIPdu);
                }
            }
            return list;
        }

        protected override List<IDcmIPdu> getCanRxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            List<IDcmIPdu> list = new List<IDcmIPdu>();
            // An ECU without a response address receives nothing.
            if (!fxECU.ResponseAddress.HasValue)
            {
                return list;
            }
            String nPduName = fxPdu.ShortName + "_Tp";
            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
            if (arNPdu == null)
            {
                return list;
            }
            foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
            {
                if (arDcmIPdu.TransmitPdu == arNPdu)
                {
                    if (arDcmIPdu.ReceiveTpAddresses.Contains(fxECU.ResponseAddress.Value))
                    {
                        // A PDU counts if it lists the ECU's response address, except that a
                        // physical request counts only when its name ends in this ECU's "_Phys"
                        // suffix from createCanDcmIPdus.
                        if ((arDcmIPdu.PduType != DiagPduType.DiagRequest) ||
                            (arDcmIPdu.CommunicationType != TpCommunicationType.Physical) ||
                            (arDcmIPdu.ShortName.EndsWith("_" + fxECU.ShortName + "_Phys")))
                        {
                            list.Add(arDcmIPdu);
                        }
                    }
                }
            }
            return list;
        }

        protected override List<IDcmIPdu> getFlexrayRxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            List<IDcmIPdu> list = new List<IDcmIPdu>();
            if (!fxECU.ResponseAddress.HasValue)
            {
                return list;
            }
            String nPduName = fxPdu.ShortName + "_Tp";
            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
            if (arNPdu == null)
            {
                return list;
            }
            foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
            {
                if (arDcmIPdu.TransmitPdu == arNPdu)
                {
                    if (arDcmIPdu.ReceiveTpAddresses.Contains(fxECU.ResponseAddress.Value))
                    {
                        // Only the receive address decides on FlexRay; there is no name filter.
                        list.Add(arDcmIPdu);
                    }
                }
            }
            return list;
        }

        protected override List<IDcmIPdu> getCanTxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            List<IDcmIPdu> list = new List<IDcmIPdu>();
            String nPduName = fxPdu.ShortName + "_Tp";
            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
            if (arNPdu == null)
            {
                return list;
            }
            foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
            {
                if (arDcmIPdu.TransmitPdu == arNPdu)
                {
                    // Everything on the N-PDU is sent except physical responses created for other
                    // ECUs, recognised by the "_" + ShortName + "_Rx" name part.
                    if ((arDcmIPdu.PduType != DiagPduType.DiagResponse) ||
                        (arDcmIPdu.CommunicationType != TpCommunicationType.Physical) ||
                        (arDcmIPdu.ShortName.Contains("_" + fxECU.ShortName + "_Rx")))
                    {
                        list.Add(arDcmIPdu);
                    }
                }
            }
            return list;
        }

        protected override List<IDcmIPdu> getFlexrayTxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            // Same result as getDcmIPdus: the ECU plays no part in the selection.
            List<IDcmIPdu> list = new List<IDcmIPdu>();
            String nPduName = fxPdu.ShortName + "_Tp";
            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
            if (arNPdu == null)
            {
                return list;
            }
            foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
            {
                if (arDcmIPdu.TransmitPdu == arNPdu)
                {
                    list.Add(arDcmIPdu);
                }
            }
            return list;
        }

        protected override Int64 getNumberOfRepetitions(Int64 finalRepetitions)
        {
            // The configured repetition count is passed through unchanged.
            return finalRepetitions;
        }

        protected override void setNmUserData(ICanNmCluster arCanNmCluster)
        {
            // Fixed values for every CanNm cluster: positions 0 and 1, user data length 6.
            arCanNmCluster.NmCbvPosition = 0;
            arCanNmCluster.NmNidPosition = 1;
            arCanNmCluster.NmUserDataLength = 6;
        }

        protected override void setNmRangeConfig(ICanNmNode arCanNmNode)
        {
            // Fixed NM CAN ID range 0x500 to 0x57F, 128 IDs, for every node.
            arCanNmNode.LowerCanID = 0x0500;
            arCanNmNode.UpperCanID = 0x057F;
        }

        protected override CanTpAddressingFormat getAddressingFormat()
        {
            // Extended addressing for every CanTp use of this variant.
            return CanTpAddressingFormat.Extended;
        }

        protected override void setTpData(ICanTpNode arCanTpNode, Int64 tpAddress)
        {
            // Addresses 0xF0 and above get only TimeoutAs, so 0xF1 gets just that value while 0x10
            // also gets MaxFcWait, StMin and TimeoutAr.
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
            // Functional connections get only padding off and TimeoutBr; physical ones also get
            // block size 0, the Bs, Cr and Cs timeouts and no transmit cancellation.
            if (arCanTpConnection.TaType == NetworkTargetAddressType.Functional)
            {
                arCanTpConnection.PaddingActivation = false;
                arCanTpConnection.TimeoutBr = 0.1;
            }
            else
            {
                arCanTpConnection.MaxBlockSize = 0;
                arCanTpConnection.PaddingActivation = false;
                arCanTpConnection.TimeoutBr = 0.1;
                arCanTpConnection.TimeoutBs = 1.0;
                arCanTpConnection.TimeoutCr = 1.0;
                arCanTpConnection.TimeoutCs = 0.9;
                arCanTpConnection.TransmitCancellation = false;
            }
        }
    }
}
