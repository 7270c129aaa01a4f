/*
 * Writes special data groups (SDG elements whose SD children are keyed by a GID attribute) into an
 * AUTOSAR 4.0 system description, for NM nodes, clusters, frame triggerings, connectors, PDUs and
 * signal mappings. Most writeSDG_ methods first check whether any relevant optional value is set
 * and return with no output if none is, so empty groups are not written. Otherwise they open an
 * SDG, tag it with its group GID, write one SD per value through the writeSD overloads, and close
 * it. Because writeSD skips null values and empty strings, a group can hold fewer SDs than its
 * method lists. The setFilter helpers reset the writer's ECU filter from the ECUs registered on an
 * object, and writeSDG_NmUserData switches that filter per referenced PDU and restores it
 * afterwards.
 */
using System;

using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        //
        // Methods for writing elements
        //

        private void writeSDG_J1939Nm(INmNode nmNode)
        {
            // Only J1939-specific NM nodes carry AcceptsCommandedName. For any other node type it
            // is treated as unset, so it neither triggers the group nor writes an SD.
            var acceptsCommandedName = (nmNode is IJ1939NmNode j1939NmNode) ? j1939NmNode.AcceptsCommandedName : (bool?)null;

            // The group is written only if at least one of the ten values is set. For example, a
            // node with only ECUInstance = 2 yields an SDG with a single SD, because writeSD drops
            // the nine null values.
            if (!acceptsCommandedName.HasValue &&
                !nmNode.J1939NmArbitraryAddressCapable.HasValue &&
                !nmNode.J1939NmECUInstance.HasValue &&
                !nmNode.J1939NmFunction.HasValue &&
                !nmNode.J1939NmFunctionInstance.HasValue &&
                !nmNode.J1939NmIdentityNumber.HasValue &&
                !nmNode.J1939NmIndustryGroup.HasValue &&
                !nmNode.J1939NmManufacturerCode.HasValue &&
                !nmNode.J1939NmVehicleSystem.HasValue &&
                !nmNode.J1939NmVehicleSystemInstance.HasValue)
            {
                return;
            }

            // Start and end calls must stay paired; every SD written between them becomes a child
            // of this SDG.
            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_J1939NmConfiguration);
            writeSD(GID__DV_J1939NmAcceptsCommandedName, acceptsCommandedName);
            writeSD(GID__DV_J1939NmNodeNameArbitraryAddressCapable, nmNode.J1939NmArbitraryAddressCapable);
            writeSD(GID__DV_J1939NmNodeNameECUInstance, nmNode.J1939NmECUInstance);
            writeSD(GID__DV_J1939NmNodeNameFunction, nmNode.J1939NmFunction);
            writeSD(GID__DV_J1939NmNodeNameFunctionInstance, nmNode.J1939NmFunctionInstance);
            writeSD(GID__DV_J1939NmNodeNameIdentityNumber, nmNode.J1939NmIdentityNumber);
            writeSD(GID__DV_J1939NmNodeNameIndustryGroup, nmNode.J1939NmIndustryGroup);
            writeSD(GID__DV_J1939NmNodeNameManufacturerCode, nmNode.J1939NmManufacturerCode);
            writeSD(GID__DV_J1939NmNodeNameVehicleSystem, nmNode.J1939NmVehicleSystem);
            writeSD(GID__DV_J1939NmNodeNameVehicleSystemInstance, nmNode.J1939NmVehicleSystemInstance);
            writeEndElementCR();
        }

        private void writeSDG_FrArTp(IFlexrayArTpNode tpNode)
        {
            // The FlexRay ArTp group has a single SD, so it is written only when the main function
            // cycle time is known.
            if (!tpNode.CycleTimeMainFunction.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_FrArTpConfiguration);
            writeSD(GID__DV_FrArTpMainFuncCycle, tpNode.CycleTimeMainFunction);
            writeEndElementCR();
        }

        private void writeSDG_Tool(ICommunicationCluster communicationCluster)
        {
            // Tests against "" rather than null. The group is skipped only when both strings are
            // empty, and writeSD later omits whichever one is empty.
            if (communicationCluster.ToolName == "" && communicationCluster.ToolVersion == "")
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_ToolData);
            writeSD(GID__DV_ToolName, communicationCluster.ToolName);
            writeSD(GID__DV_ToolVersion, communicationCluster.ToolVersion);
            writeEndElementCR();
        }

        private void writeSDG_Company(ICommunicationCluster communicationCluster)
        {
            // Without an OEM nothing is written, and the flag below is also left untouched.
            if (!communicationCluster.Oem.HasValue)
            {
                return;
            }

            // As a side effect of writing this group, sets a class-level flag when the OEM and
            // platform string match this pair. The flag stays set on the writer instance after the
            // call returns.
            if (communicationCluster.Oem == Oem.Calrera && communicationCluster.Platform == "CCS")
            {
                oemCALRERA = true;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_CompanyData);
            // Maps the OEM enum to a company-name string through a chained conditional. The
            // leading null branch can't be reached after the guard above. An OEM not listed yields
            // "", which writeSD drops, leaving an SDG with no SD.
            writeSD(
                GID__DV_CompanyName,
                (!communicationCluster.Oem.HasValue)                        ? "" :
                (communicationCluster.Oem == Oem.Ixvivan)                       ? GID__DV_CompanyName__Ixvivan :
                (communicationCluster.Oem == Oem.Pelrenia)                     ? GID__DV_CompanyName__Pelrenia :
                (communicationCluster.Oem == Oem.Daimler)                   ? GID__DV_CompanyName__Daimler :
                (communicationCluster.Oem == Oem.SYRIRO)                       ? GID__DV_CompanyName__SYRIRO :
                (communicationCluster.Oem == Oem.Ralretor)                      ? GID__DV_CompanyName__Ralretor :
                (communicationCluster.Oem == Oem.Ford)                      ? GID__DV_CompanyName__Ford :
                (communicationCluster.Oem == Oem.GM)                        ? GID__DV_CompanyName__GM :
                (communicationCluster.Oem == Oem.Lorvitra)                     ? GID__DV_CompanyName__Lorvitra :
                (communicationCluster.Oem == Oem.Selrodex)                     ? GID__DV_CompanyName__Jalberex :
                (communicationCluster.Oem == Oem.Jalberex)                   ? GID__DV_CompanyName__Daimler :
                (communicationCluster.Oem == Oem.Calrera)                       ? GID__DV_CompanyName__Calrera :
                (communicationCluster.Oem == Oem.Telbevo)                       ? GID__DV_CompanyName__Telbevo :
                (communicationCluster.Oem == Oem.TorronixAb)                   ? GID__DV_CompanyName__TorronixAb :
                ""
            );
            writeEndElementCR();
        }

        private void writeSDG_Lin(ILinCluster linCluster)
        {
            // The LIN channel group is skipped when the baud rate is unset.
            if (!linCluster.BaudRate.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_LinConfiguration);
            writeSD(GID__DV_LinChannelBaudRate, linCluster.BaudRate);
            writeEndElementCR();
        }

        private void writeSDG_LinIf(ILinCluster linCluster)
        {
            // Either J2602 tolerance alone is enough to write the group.
            if (!linCluster.J2602HeaderTolerance.HasValue &&
                !linCluster.J2602ResponseTolerance.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_LinIfConfiguration);
            writeSD(GID__DV_LinIfJ2602HeaderTolerance, linCluster.J2602HeaderTolerance);
            // The cluster's response tolerance goes under the Tx GID; the per-PDU LinIf overload
            // further down writes the Rx counterpart.
            writeSD(GID__DV_LinIfJ2602ResponseToleranceTx, linCluster.J2602ResponseTolerance);
            writeEndElementCR();
        }

        private void writeSDG_Slave(ILinScheduleTable linScheduleTable)
        {
            // An empty SlaveData collection produces nothing. Otherwise the loop writes one
            // separate SDG per entry, not one group holding all slaves.
            if (linScheduleTable.SlaveData.Count == 0)
            {
                return;
            }

            foreach (var slaveData in linScheduleTable.SlaveData)
            {
                writeStartElementCR(SDG);
                writeAttributeValue("GID", GID__DV_SlaveConfiguration);
                // Each entry's key is written as the position-in-table SD, and its value supplies
                // the NAD and identification SDs.
                writeSD(GID__DV_SlavePositionInTable, slaveData.Key);
                writeSD(GID__DV_SlaveConfiguredNAD, slaveData.Value.ConfiguredNAD);
                writeSD(GID__DV_SlaveSupplierID, slaveData.Value.SupplierID);
                writeSD(GID__DV_SlaveFunctionID, slaveData.Value.FunctionID);
                writeSD(GID__DV_SlaveVariantID, slaveData.Value.VariantID);
                writeSD(GID__DV_SlaveMessageID, slaveData.Value.MessageID);
                writeEndElementCR();
            }
        }

        private void writeSDG_CanIf(ICanFrameTriggering canFrameTriggering)
        {
            // Either the RX or the TX CAN ID mask being set is enough; the unset one is omitted.
            if (!canFrameTriggering.RxMask.HasValue &&
                !canFrameTriggering.TxMask.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_CanIfConfiguration);
            writeSD(GID__DV_CanIfRxPduCanIdMask, canFrameTriggering.RxMask);
            writeSD(GID__DV_CanIfTxPduCanIdMask, canFrameTriggering.TxMask);
            writeEndElementCR();
        }

        private void writeSDG_CanNm(ICommunicationConnector communicationConnector)
        {
            // The group is written if either the node type or the ECU type is known.
            if (!communicationConnector.NmNodeType.HasValue &&
                !communicationConnector.NmEcuType.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_BusNmType);
            // The node-type SDs appear only when NmNodeType is set; otherwise the group holds just
            // the ECU type SD.
            if (communicationConnector.NmNodeType.HasValue)
            {
                // CanOsekNm makes both this SD and the OsekNm SD true. Every other node type
                // writes false for each, since a non-null false is still written. For example,
                // NmStMgrMaster writes CanNm=false, OsekNm=false and NmStMgr="Master".
                writeSD(GID__CanNm, (communicationConnector.NmNodeType ==  NmNodeType.CanNm ||
                                               communicationConnector.NmNodeType == NmNodeType.CanOsekNm));
                writeSD(GID__OsekNm, (communicationConnector.NmNodeType ==  NmNodeType.OsekNm ||
                                                communicationConnector.NmNodeType == NmNodeType.CanOsekNm));
                // Node types outside each family map to "", so that SD is omitted. The same
                // pattern applies to the two SDs that follow.
                writeSD(GID__DV_NmStMgr, (communicationConnector.NmNodeType == NmNodeType.NmStMgrMaster)  ? "Master" :
                                                   (communicationConnector.NmNodeType == NmNodeType.NmStMgrSlave)   ? "Slave" :
                                                   (communicationConnector.NmNodeType == NmNodeType.NmStMgrNoSleep) ? "NoSleep" : "");
                writeSD(GID__DV_NmRalretorB, (communicationConnector.NmNodeType == NmNodeType.NmRalretorBMaster)  ? "kMaster" :
                                                   (communicationConnector.NmNodeType == NmNodeType.NmRalretorBSlave15) ? GID__DV_NmRalretorB__kSlave15 :
                                                   (communicationConnector.NmNodeType == NmNodeType.NmRalretorBSlave30) ? GID__DV_NmRalretorB__kSlave30 : "");
                writeSD(GID__DV_NmRalretorC, (communicationConnector.NmNodeType == NmNodeType.NmRalretorCMaster) ? "kMaster" :
                                                   (communicationConnector.NmNodeType == NmNodeType.NmRalretorCSlave)  ? GID__DV_NmRalretorC__kSlave : "");
            }
            // Any ECU type other than Master or Slave falls through to "NoSleep". When the type is
            // unset, the empty string suppresses the SD.
            writeSD(GID__DV_NmEcuType, (!communicationConnector.NmEcuType.HasValue)              ? "" :
                                                 (communicationConnector.NmEcuType == NmEcuType.Master)    ? "Master" :
                                                 (communicationConnector.NmEcuType == NmEcuType.Slave)     ? "Slave" : "NoSleep");
            writeEndElementCR();
        }

        private void writeSDG_Com(IISignalPort iSignalPort)
        {
            // The Com signal-port group needs at least one of the four values.
            if (!iSignalPort.FirstTimeout.HasValue &&
                !iSignalPort.TimeoutAction.HasValue &&
                !iSignalPort.TimeoutSubstitutionValue.HasValue &&
                !iSignalPort.InitValue.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_ComConfiguration);
            writeSD(GID__DV_ComFirstTimeout, iSignalPort.FirstTimeout);
            // The timeout action is reduced to two strings: None becomes "NONE", and every other
            // set value becomes "REPLACE".
            writeSD(GID__DV_ComDataTimeoutAction, (!iSignalPort.TimeoutAction.HasValue         ) ? "" :
                                                            (iSignalPort.TimeoutAction == TimeoutAction.None   ) ? "NONE" : "REPLACE"
            );
            writeSD(GID__DV_ComDataTimeoutSubstitutionValue, iSignalPort.TimeoutSubstitutionValue);
            writeSD(GID__DV_ComSignalInitValue, iSignalPort.InitValue);
            writeEndElementCR();
        }

        private void writeSDG_EcuC(IOvTpIPdu iOvTpIPdu)
        {
            // With neither OVTP value set, this overload falls back to the IIPdu overload, so the
            // PDU still gets its EcuC group. The cast picks that overload at compile time; without
            // it, overload resolution would choose this method again and recurse. When an OVTP
            // value is set, only the OVTP group is written here.
            if (!iOvTpIPdu.OvtpPushApplication.HasValue &&
                !iOvTpIPdu.OvtpApplicationId.HasValue)
            {
                writeSDG_EcuC((IIPdu)iOvTpIPdu);
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_OvtpConfiguration);
            writeSD(GID__DV_OvtpPushApplication, iOvTpIPdu.OvtpPushApplication);
            writeSD(GID__DV_OvtpApplicationId, iOvTpIPdu.OvtpApplicationId);
            // The source and target addresses are written from their short forms. They are not
            // part of the guard, so they appear only alongside a push application or application
            // ID.
            writeSD(GID__DV_OvtpSourceAddress, iOvTpIPdu.OvtpSourceAddressShort);
            writeSD(GID__DV_OvtpTargetAddress, iOvTpIPdu.OvtpTargetAddressShort);
            writeEndElementCR();
        }

        private void writeSDG_EcuC(IIPdu iPdu)
        {
            // Metadata length counts only when ar40 is set, while J1939Requestable alone always
            // suffices. For example, with ar40 false and only MetaDataLength set, the method
            // returns without output.
            if (!(ar40 && iPdu.MetaDataLength.HasValue) &&
                !iPdu.J1939Requestable.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_EcuCConfiguration);
            if (ar40)
            {
                writeSD(GID__DV_EcuCPduMetaDataLength, iPdu.MetaDataLength);
            }
            writeSD(GID__DV_EcuCPduJ1939Requestable, iPdu.J1939Requestable);
            writeEndElementCR();
        }

        private void writeSDG_EcuC(IPdu pdu)
        {
            // Plain PDUs carry only the metadata length, so nothing is written unless ar40 is on
            // and the length is set.
            if (!ar40 || !pdu.MetaDataLength.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_EcuCConfiguration);
            if (ar40)
            {
                writeSD(GID__DV_EcuCPduMetaDataLength, pdu.MetaDataLength);
            }
            writeEndElementCR();
        }

        private void writeSDG_CanIf(IISignalIPdu iSignalIPdu)
        {
            // Writes the CanIf checksum flag for signal PDUs; the multiplexed-PDU overload below
            // writes the same SD under the same group GID.
            if (!iSignalIPdu.ChecksumEnable.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_CanIfConfiguration);
            writeSD(GID__DV_CanIfPduIdDataChecksumEnable, iSignalIPdu.ChecksumEnable);
            writeEndElementCR();
        }

        private void writeSDG_LinIf(IISignalIPdu iSignalIPdu)
        {
            if (!iSignalIPdu.J2602ResponseTolerance.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_LinIfConfiguration);
            // The per-PDU response tolerance goes under the Rx GID, complementing the
            // cluster-level Tx value.
            writeSD(GID__DV_LinIfJ2602ResponseToleranceRx, iSignalIPdu.J2602ResponseTolerance);
            writeEndElementCR();
        }

        private void writeSDG_Com(IISignalIPdu iSignalIPdu)
        {
            // The Com group for a signal PDU carries only the gateway routing timeout.
            if (!iSignalIPdu.GwRoutingTimeout.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_ComConfiguration);
            writeSD(GID__DV_ComGwRoutingTimeout, iSignalIPdu.GwRoutingTimeout);
            writeEndElementCR();
        }

        private void writeSDG_PduR(IISignalIPdu iSignalIPdu)
        {
            // The PduR group carries only the routing-path-ignore flag.
            if (!iSignalIPdu.PduRRoutingPathIgnore.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_PduRConfiguration);
            writeSD(GID__DV_PduRRoutingPathIgnore, iSignalIPdu.PduRRoutingPathIgnore);
            writeEndElementCR();
        }

        private void writeSDG_Nm(IISignalIPdu iSignalIPdu)
        {
            // Written if the monitored flag is set or at least one receiver node ID exists. Each
            // ID becomes its own SD with the same GID, so duplicate IDs in the collection are
            // written repeatedly.
            if (!iSignalIPdu.NmMonitoredPdu.HasValue &&
                iSignalIPdu.NmRxNodeIDs.Count == 0)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_NmConfiguration);
            writeSD(GID__DV_NmMonitoredPdu, iSignalIPdu.NmMonitoredPdu);
            foreach (var nmRxNodeID in iSignalIPdu.NmRxNodeIDs)
            {
                writeSD(GID__DV_NmRxNodeID, nmRxNodeID);
            }
            writeEndElementCR();
        }

        private void writeSDG_Cdd(IISignalIPdu iSignalIPdu)
        {
            // The Cdd group refers to the multiplexed PDU by the path that makePduPath builds for
            // it.
            if (iSignalIPdu.MultiplexedIPdu == null)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_CddConfiguration);
            writeSD(GID__DV_CddMultiplexedIPdu, iSignalIPdu.MultiplexedIPdu != null ? makePduPath(iSignalIPdu.MultiplexedIPdu) : "");
            writeEndElementCR();
        }

        private void writeSDG_SecOC(IISignalIPdu iSignalIPdu)
        {
            // Challenge, Counter and Response are strings tested against "", while the reset and
            // trip counters are nullable. The group is skipped only when all five are unset.
            if ((iSignalIPdu.Challenge              == "") &&
                (iSignalIPdu.Counter                == "") &&
                (iSignalIPdu.ResetCounter.HasValue == false) &&
                (iSignalIPdu.Response               == "") &&
                (iSignalIPdu.TripCounter.HasValue  == false))
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_SecOCConfiguration);
            writeSD(GID__DV_SecOCChallenge, iSignalIPdu.Challenge);
            writeSD(GID__DV_SecOCCounter, iSignalIPdu.Counter);
            writeSD(GID__DV_SecOCResetCounter, iSignalIPdu.ResetCounter);
            writeSD(GID__DV_SecOCResponse, iSignalIPdu.Response);
            writeSD(GID__DV_SecOCTripCounter, iSignalIPdu.TripCounter);
            writeEndElementCR();
        }

        private void writeSDG_Nm(IISignalToIPduMapping iSignalToIPduMapping)
        {
            // NmFunction counts as unset only when it compares equal to the empty string. Receiver
            // node IDs follow the same one-SD-per-ID pattern as the signal-PDU overload.
            if (string.Compare(iSignalToIPduMapping.NmFunction, "") == 0 &&
                iSignalToIPduMapping.NmRxNodeIDs.Count == 0)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_NmConfiguration);
            writeSD(GID__DV_NmFunction, iSignalToIPduMapping.NmFunction);
            foreach (var nmRxNodeID in iSignalToIPduMapping.NmRxNodeIDs)
            {
                writeSD(GID__DV_NmRxNodeID, nmRxNodeID);
            }
            writeEndElementCR();
        }

        private void writeSDG_Issm(IISignalToIPduMapping iSignalToIPduMapping)
        {
            // The Issm group carries only the ANM signal value.
            if (!iSignalToIPduMapping.AnmSignal.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_IssmConfiguration);
            writeSD(GID__DV_IssmSignal, iSignalToIPduMapping.AnmSignal);
            writeEndElementCR();
        }

        private void writeSDG_Cdd(IISignalToIPduMapping iSignalToIPduMapping)
        {
            // Either selector field value is enough to write the Cdd group for a mapping.
            if (!iSignalToIPduMapping.SelectorFieldLevel.HasValue &&
                !iSignalToIPduMapping.SelectorFieldCode.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_CddConfiguration);
            writeSD(GID__DV_CddSelectorFieldLevel, iSignalToIPduMapping.SelectorFieldLevel);
            writeSD(GID__DV_CddSelectorFieldCode, iSignalToIPduMapping.SelectorFieldCode);
            writeEndElementCR();
        }

        private void writeSDG_J1939Tp(IIPdu iPdu)
        {
            // Seven nullable values and the direct PDU reference are checked; any one of them
            // triggers the J1939 TP group.
            if (!iPdu.J1939TpPg.HasValue &&
                !iPdu.J1939TpPgPGN.HasValue &&
                !iPdu.J1939TpPgDynLength.HasValue &&
                !iPdu.J1939TpBroadcast.HasValue &&
                !iPdu.J1939TpFpTp.HasValue &&
                !iPdu.J1939TpSa.HasValue &&
                !iPdu.J1939TpDa.HasValue &&
                iPdu.J1939TpDirectPdu == null)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_J1939TpConfiguration);

            writeSD(GID__DV_J1939TpPg, iPdu.J1939TpPg);
            writeSD(GID__DV_J1939TpPgPGN, iPdu.J1939TpPgPGN);
            writeSD(GID__DV_J1939TpPgDynLength, iPdu.J1939TpPgDynLength);
            writeSD(GID__DV_J1939TpBroadcast, iPdu.J1939TpBroadcast);
            writeSD(GID__DV_J1939TpFpTp, iPdu.J1939TpFpTp);
            writeSD(GID__DV_J1939TpSa, iPdu.J1939TpSa);
            writeSD(GID__DV_J1939TpDa, iPdu.J1939TpDa);
            // The direct PDU reference is written as its path. A null reference maps to "", so
            // writeSD omits the SD.
            writeSD(GID__DV_J1939TpDirectPdu, iPdu.J1939TpDirectPdu != null ? makePduPath(iPdu.J1939TpDirectPdu) : "");
            writeEndElementCR();
        }

        private void writeSDG_CanIf(IMultiplexedIPdu multiplexedIPdu)
        {
            if (!multiplexedIPdu.ChecksumEnable.HasValue)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_CanIfConfiguration);
            writeSD(GID__DV_CanIfPduIdDataChecksumEnable, multiplexedIPdu.ChecksumEnable);
            writeEndElementCR();
        }

        private void writeSDG_SecOC(ISecuredIPdu securedIPdu)
        {
            // An empty freshness algorithm name means nothing is written.
            if (securedIPdu.FreshnessAlgorithm == "")
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_SecOCConfiguration);
            writeSD(GID__DV_SecOCFreshnessAlgorithm, securedIPdu.FreshnessAlgorithm);
            writeEndElementCR();
        }

        private void writeSDG_Nm(IUserDefinedPdu userDefinedPdu)
        {
            // Like the other Nm overloads, but a user-defined PDU contributes only receiver node
            // IDs, one SD per ID.
            if (userDefinedPdu.NmRxNodeIDs.Count == 0)
            {
                return;
            }

            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_NmConfiguration);
            foreach (var nmRxNodeID in userDefinedPdu.NmRxNodeIDs)
            {
                writeSD(GID__DV_NmRxNodeID, nmRxNodeID);
            }
            writeEndElementCR();
        }

        /// <summary>
        /// This method has no guard, so the SDG is always opened and closed for every call.
        /// </summary>
        private void writeSDG_J1939Dcm(IJ1939DcmIPdu j1939DcmIPdu)
        {
            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_J1939DcmConfiguration);
            writeSD(GID__DV_J1939DcmDmxSupport, j1939DcmIPdu.DiagnosticMessageType);
            writeEndElementCR();
        }

        /// <summary>
        /// No guard here either. For the communication type, Functional and Physical map to fixed
        /// strings, and every other value maps to the PhysicalUudt constant.
        /// </summary>
        private void writeSDG_Dcm(IDcmIPdu dcmIPdu)
        {
            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_DcmConfiguration);
            writeSD(GID__DV_DcmConnectionCommunicationType, (dcmIPdu.CommunicationType == TpCommunicationType.Functional) ? "FUNCTIONAL" :
                                                                      (dcmIPdu.CommunicationType == TpCommunicationType.Physical)   ? "PHYSICAL" : GID__DV_DcmConnectionCommunicationType__PhysicalUudt);
            // An unset protocol type is omitted; set values other than OBD and UDS fall through to
            // the ROE constant.
            writeSD(GID__DV_DcmConnectionProtocolType, (!dcmIPdu.ProtocolType.HasValue)         ? "" :
                                                                 (dcmIPdu.ProtocolType == DcmProtocolType.OBD) ? GID__DV_DcmConnectionProtocolType__OBD :
                                                                 (dcmIPdu.ProtocolType == DcmProtocolType.UDS) ? GID__DV_DcmConnectionProtocolType__UDS : GID__DV_DcmConnectionProtocolType__ROE);
            // ConnectionUnique takes precedence and writes "o". Otherwise a numeric ID is written
            // as at least four uppercase hex digits (26 becomes "001A"), and without an ID the
            // connection name is used.
            writeSD(GID__DV_DcmConnectionID, (dcmIPdu.ConnectionUnique)   ? "o" :
                                                       (dcmIPdu.ConnectionID.HasValue) ? $"{dcmIPdu.ConnectionID.Value:X4}" : dcmIPdu.ConnectionName);
            writeEndElementCR();
        }

        /// <summary>
        /// Writes one SD per user-data entry whose Data is non-null. Entries with null Data are
        /// skipped, and an empty collection still yields an empty SDG.
        /// </summary>
        private void writeSDG_NmUserData(INmPdu nmPdu)
        {
            writeStartElementCR(SDG);
            writeAttributeValue("GID", GID__DV_SIGNAL_I_PDU_REF);
            foreach (var nmUserData in nmPdu.NmUserDatas)
            {
                if (nmUserData.Data != null)
                {
                    // Switches the filter to the ECUs registered on the referenced PDU before its
                    // SD is written; the call after the loop restores the NM PDU's own ECUs.
                    setFilter(nmUserData.Data);
                    // A non-empty Type becomes the SD's GID. Otherwise the path is written through
                    // writeElementValue as a plain SD element, without the GID attribute call.
                    if (nmUserData.Type != "")
                    {
                        writeSD(nmUserData.Type, makePduPath(nmUserData.Data));
                    }
                    else
                    {
                        writeElementValue(SD, makePduPath(nmUserData.Data));
                    }
                }
            }
            // Restores the filter to the NM PDU's registered ECUs before the group is closed, so
            // the end element and later output aren't left under the last referenced PDU's filter.
            setFilter(nmPdu);
            writeEndElementCR();
        }

        //
        // Methods for writing sub-elements
        //

        private void writeSD(string attributeText, string text)
        {
            // Empty strings produce no SD; this is what lets the mapping expressions above use ""
            // to mean "omit".
            if (text != "")
            {
                writeElementAttributeValue(SD, "GID", attributeText, text);
            }
        }

        private void writeSD(string attributeText, bool? value)
        {
            // Null means omit; a set false is still written as an SD.
            if (value != null)
            {
                writeElementAttributeValue(SD, "GID", attributeText, (bool)value);
            }
        }

        private void writeSD(string attributeText, long value)
        {
            // The non-nullable long overload always writes, including zero.
            writeElementAttributeValue(SD, "GID", attributeText, value);
        }

        private void writeSD(string attributeText, long? value)
        {
            // The nullable numeric overloads mirror the bool one: null is skipped, and any value,
            // including 0, is written.
            if (value != null)
            {
                writeElementAttributeValue(SD, "GID", attributeText, (long)value);
            }
        }

        private void writeSD(string attributeText, double? value)
        {
            if (value != null)
            {
                writeElementAttributeValue(SD, "GID", attributeText, (double)value);
            }
        }

        //
        // Methods for usage of filter
        //

        private void setFilter(IExtractable extractable)
        {
            // With filtering off, both setFilter overloads return at once and leave the current
            // filter state unchanged.
            if (!UseFilter)
            {
                return;
            }

            // Resets the filter, then sets the index of each ECU registered on the object. With no
            // registered ECUs, the filter stays cleared.
            clearFilter();
            foreach (var registeredEcu in extractable.RegisteredEcus)
            {
                setFilter(registeredEcu.Index);
            }
        }

        private void setFilter(IExtractable containerExtractable, IExtractable extractable)
        {
            if (!UseFilter)
            {
                return;
            }

            clearFilter();
            foreach (var registeredEcu in extractable.RegisteredEcus)
            {
                // Only ECUs registered on both the container and the object are set, which is the
                // intersection. For example, container {A, B} and object {B, C} set only B's
                // index.
                if (containerExtractable.RegisteredEcus.Contains(registeredEcu))
                {
                    setFilter(registeredEcu.Index);
                }
            }
        }
    }
}
