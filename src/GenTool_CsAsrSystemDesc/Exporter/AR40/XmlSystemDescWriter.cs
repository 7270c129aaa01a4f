using GenTool_CsAsrSystemDesc.Model40;
using System.Collections.Generic;
using System.Text;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    /// <summary>
    /// Writer component for XML system description source
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        #region Constructors

        /// <summary>
        /// Create XML system description source writer
        /// </summary>
        /// <param name="targetFiles">Output file names</param>
        /// <param name="encoding">XML encoding</param>
        /// <param name="useFilter">Apply generation filter</param>
        /// <param name="log">Enable logging</param>
        public XmlSystemDescWriter(string[] targetFiles, Encoding encoding, bool useFilter, bool log)
            : base(targetFiles, encoding, useFilter, log)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Generate 4.0 output
        /// </summary>
        private bool ar40 = true;

        #endregion

        #region Public methods

        /// <summary>
        /// Write XML system description source
        /// </summary>
        /// <param name="lineBreak">Line breaks</param>
        /// <param name="system">System record</param>
        /// <param name="pncMappings">PNC mappings</param>
        /// <param name="nmConfigs">NM configurations</param>
        /// <param name="canTpConfigs">CAN TP configurations</param>
        /// <param name="j1939TpConfigs">J1939 TP configurations</param>
        /// <param name="linTpConfigs">LIN TP configurations</param>
        /// <param name="flexrayArTpConfigs">FlexRay AUTOSAR TP configurations</param>
        /// <param name="flexrayTpConfigs">FlexRay TP configurations</param>
        /// <param name="canClusters">CAN clusters</param>
        /// <param name="j1939Clusters">J1939 clusters</param>
        /// <param name="linClusters">LIN clusters</param>
        /// <param name="flexrayClusters">FlexRay clusters</param>
        /// <param name="ethernetClusters">Ethernet clusters</param>
        /// <param name="ecuInstances">ECU instances</param>
        /// <param name="gateways">Gateways</param>
        /// <param name="iSignalIPduGroups">I-Signal I-PDU groups</param>
        /// <param name="pdurIPduGroups">PDUR I-PDU groups</param>
        /// <param name="canFrames">CAN frames</param>
        /// <param name="linUnconditionalFrames">LIN unconditional frames</param>
        /// <param name="linSporadicFrames">LIN sporadic frames</param>
        /// <param name="linEventTriggeredFrames">LIN event-triggered frames</param>
        /// <param name="flexrayFrames">FlexRay frames</param>
        /// <param name="iSignalIPdus">I-Signal I-PDUs</param>
        /// <param name="multiplexedIPdus">Multiplexed I-PDUs</param>
        /// <param name="userDefinedIPdus">User-defined I-PDUs</param>
        /// <param name="ovTpIPdus">OvTP I-PDUs</param>
        /// <param name="userDefinedPdus">User-defined PDUs</param>
        /// <param name="j1939DcmIPdus">J1939 DCM I-PDUs</param>
        /// <param name="dcmIPdus">DCM I-PDUs</param>
        /// <param name="securedIPdus">Secured I-PDUs</param>
        /// <param name="xcpPdus">XCP PDUs</param>
        /// <param name="nmPdus">NM PDUs</param>
        /// <param name="nPdus">N-PDUs</param>
        /// <param name="iSignals">I-Signals</param>
        /// <param name="iSignalGroups">I-Signal groups</param>
        public void WriteSystem(string lineBreak, ISystem system, List<IPncMapping> pncMappings, List<INmConfig> nmConfigs, List<ICanTpConfig> canTpConfigs, List<IJ1939TpConfig> j1939TpConfigs, 
            List<ILinTpConfig> linTpConfigs, List<IFlexrayArTpConfig> flexrayArTpConfigs, List<IFlexrayTpConfig> flexrayTpConfigs, List<ICanCluster> canClusters, 
            List<IJ1939Cluster> j1939Clusters, List<ILinCluster> linClusters, List<IFlexrayCluster> flexrayClusters, List<IEthernetCluster> ethernetClusters, 
            List<IEcuInstance> ecuInstances, List<IGateway> gateways, List<IISignalIPduGroup> iSignalIPduGroups, List<IPdurIPduGroup> pdurIPduGroups, 
            List<ICanFrame> canFrames, List<ILinUnconditionalFrame> linUnconditionalFrames, List<ILinSporadicFrame> linSporadicFrames, List<ILinEventTriggeredFrame> linEventTriggeredFrames, 
            List<IFlexrayFrame> flexrayFrames, List<IISignalIPdu> iSignalIPdus, List<IMultiplexedIPdu> multiplexedIPdus, List<IUserDefinedIPdu> userDefinedIPdus, List<IOvTpIPdu> ovTpIPdus,
            List<IUserDefinedPdu> userDefinedPdus, List<IJ1939DcmIPdu> j1939DcmIPdus, List<IDcmIPdu> dcmIPdus, List<ISecuredIPdu> securedIPdus, List<IXcpPdu> xcpPdus, List<INmPdu> nmPdus, 
            List<INPdu> nPdus, List<IISignal> iSignals, List<IISignalGroup> iSignalGroups)
        {
            // Set line break setting
            LineBreak = lineBreak;

            // Set version
            ar40 = system.AR40;
            // The version flags are overwritten on every call, so one writer can emit systems of
            // different releases in turn. Nothing from an earlier call survives.
            ar41 = system.AR41;
            ar42 = system.AR42;
            ar00042 = system.AR00042;
            ar00043 = system.AR00043;

            // Write start of elements
            writeStartElementCR(ELEMENTS);
            // SYSTEM is opened inside ELEMENTS, and the two final writeEndElementCR calls close
            // both, innermost first. Any block added in between must be closed before them.
            writeStartElementCR(SYSTEM);

            // Write system
            writeShortName(system.ShortName);
            writeLongName(system.LongName);
            writeDesc(system.Desc);

            // Write references
            writeStartElementCR(FIBEX_ELEMENTS);

            // Write network management configuration references
            foreach (INmConfig nmConfig in nmConfigs)
            {
                // Every list must be non-null, because foreach over null throws
                // NullReferenceException; an empty list simply adds no references. The filter is
                // set for each item before its reference is written. The order of the loops fixes
                // the order of references inside FIBEX-ELEMENTS: configurations, clusters, ECU
                // instances, gateways, PDU groups, frames, PDUs, then signals.
                setFilter(nmConfig);
                writeFibexElementRef(nmConfig);
            }

            // Write CAN TP configuration references
            foreach (ICanTpConfig canTpConfig in canTpConfigs)
            {
                setFilter(canTpConfig);
                writeFibexElementRef(canTpConfig);
            }

            // Write J1939 TP configuration references
            foreach (IJ1939TpConfig j1939TpConfig in j1939TpConfigs)
            {
                setFilter(j1939TpConfig);
                writeFibexElementRef(j1939TpConfig);
            }

            // Write LIN TP configuration references
            foreach (ILinTpConfig linTpConfig in linTpConfigs)
            {
                setFilter(linTpConfig);
                writeFibexElementRef(linTpConfig);
            }

            // Write FlexRay AUTOSAR TP configuration references
            foreach (IFlexrayArTpConfig flexrayArTpConfig in flexrayArTpConfigs)
            {
                setFilter(flexrayArTpConfig);
                writeFibexElementRef(flexrayArTpConfig);
            }

            // Write FlexRay TP configuration references
            foreach (IFlexrayTpConfig flexrayTpConfig in flexrayTpConfigs)
            {
                setFilter(flexrayTpConfig);
                writeFibexElementRef(flexrayTpConfig);
            }

            // Write CAN cluster references
            foreach (ICanCluster canCluster in canClusters)
            {
                setFilter(canCluster);
                writeFibexElementRef(canCluster);
            }

            // Write J1939 cluster references
            foreach (IJ1939Cluster j1939Cluster in j1939Clusters)
            {
                setFilter(j1939Cluster);
                writeFibexElementRef(j1939Cluster);
            }

            // Write LIN cluster references
            foreach (ILinCluster linCluster in linClusters)
            {
                setFilter(linCluster);
                writeFibexElementRef(linCluster);
            }

            // Write FlexRay cluster references
            foreach (IFlexrayCluster flexrayCluster in flexrayClusters)
            {
                setFilter(flexrayCluster);
                writeFibexElementRef(flexrayCluster);
            }

            // Write Ethernet cluster references
            foreach (IEthernetCluster ethernetCluster in ethernetClusters)
            {
                setFilter(ethernetCluster);
                writeFibexElementRef(ethernetCluster);
            }

            // Write ECU instance references
            foreach (IEcuInstance ecuInstance in ecuInstances)
            {
                setFilter(ecuInstance);
                writeFibexElementRef(ecuInstance);
            }

            // Write gateway references
            foreach (IGateway gateway in gateways)
            {
                setFilter(gateway);
                writeFibexElementRef(gateway);
            }

            // Write I-Signal I-PDU group references
            foreach (IISignalIPduGroup iSignalIPduGroup in iSignalIPduGroups)
            {
                setFilter(iSignalIPduGroup);
                writeFibexElementRef(iSignalIPduGroup);
            }

            // Write PDUR I-PDU group references
            foreach (IPdurIPduGroup pdurIPduGroup in pdurIPduGroups)
            {
                setFilter(pdurIPduGroup);
                writeFibexElementRef(pdurIPduGroup);
            }

            // Write CAN frame references
            foreach (ICanFrame canFrame in canFrames)
            {
                setFilter(canFrame);
                writeFibexElementRef(canFrame);
            }

            // Write LIN unconditional frame references
            foreach (ILinUnconditionalFrame linUnconditionalFrame in linUnconditionalFrames)
            {
                setFilter(linUnconditionalFrame);
                writeFibexElementRef(linUnconditionalFrame);
            }

            // Write LIN sporadic frame references
            foreach (ILinSporadicFrame linSporadicFrame in linSporadicFrames)
            {
                setFilter(linSporadicFrame);
                writeFibexElementRef(linSporadicFrame);
            }

            // Write LIN event-triggered frame references
            foreach (ILinEventTriggeredFrame linEventTriggeredFrame in linEventTriggeredFrames)
            {
                setFilter(linEventTriggeredFrame);
                writeFibexElementRef(linEventTriggeredFrame);
            }

            // Write FlexRay frame references
            foreach (IFlexrayFrame flexrayFrame in flexrayFrames)
            {
                setFilter(flexrayFrame);
                writeFibexElementRef(flexrayFrame);
            }

            // Write I-Signal I-PDU references
            foreach (IISignalIPdu iSignalIPdu in iSignalIPdus)
            {
                setFilter(iSignalIPdu);
                writeFibexElementRef(iSignalIPdu);
            }

            // Write multiplexed I-PDU references
            foreach (IMultiplexedIPdu multiplexedIPdu in multiplexedIPdus)
            {
                setFilter(multiplexedIPdu);
                writeFibexElementRef(multiplexedIPdu);
            }

            // Write user-defined I-PDU references
            foreach (IUserDefinedIPdu userDefinedIPdu in userDefinedIPdus)
            {
                setFilter(userDefinedIPdu);
                writeFibexElementRef(userDefinedIPdu);
            }

            // Write OvTP I-PDU references
            foreach (IOvTpIPdu ovTpIPdu in ovTpIPdus)
            {
                // The OvTP subtype constants hold USER-DEFINED-I-PDU, the same text as the
                // user-defined I-PDU subtype constants.
                setFilter(ovTpIPdu);
                writeFibexElementRef(ovTpIPdu);
            }

            // Write user-defined PDU references
            foreach (IUserDefinedPdu userDefinedPdu in userDefinedPdus)
            {
                setFilter(userDefinedPdu);
                writeFibexElementRef(userDefinedPdu);
            }

            // Write J1939 DCM I-PDU references
            foreach (IJ1939DcmIPdu j1939DcmIPdu in j1939DcmIPdus)
            {
                setFilter(j1939DcmIPdu);
                writeFibexElementRef(j1939DcmIPdu);
            }

            // Write DCM I-PDU references
            foreach (IDcmIPdu dcmIPdu in dcmIPdus)
            {
                setFilter(dcmIPdu);
                writeFibexElementRef(dcmIPdu);
            }

            // Write secured I-PDU references
            foreach (ISecuredIPdu securedIPdu in securedIPdus)
            {
                setFilter(securedIPdu);
                writeFibexElementRef(securedIPdu);
            }

            // Write XCP PDU references
            foreach (IXcpPdu xcpPdu in xcpPdus)
            {
                setFilter(xcpPdu);
                writeFibexElementRef(xcpPdu);
            }

            // Write NM PDU references
            foreach (INmPdu nmPdu in nmPdus)
            {
                setFilter(nmPdu);
                writeFibexElementRef(nmPdu);
            }

            // Write N-PDU references
            foreach (INPdu nPdu in nPdus)
            {
                setFilter(nPdu);
                writeFibexElementRef(nPdu);
            }

            // Write I-Signal references
            foreach (IISignal iSignal in iSignals)
            {
                setFilter(iSignal);
                writeFibexElementRef(iSignal);
            }

            // Write I-Signal group references
            foreach (IISignalGroup iSignalGroup in iSignalGroups)
            {
                setFilter(iSignalGroup);
                writeFibexElementRef(iSignalGroup);
            }
            // This clears the filter left by the last item, so the PNC block and the vector fields
            // that follow are not written under it.
            resetFilter();

            // Write end of references
            writeEndElementCR();

            // Write PNC mappings
            if (pncMappings.Count > 0)
            {
                // MAPPINGS, SYSTEM-MAPPING and PNC-MAPPINGS are written only when there is at
                // least one mapping. An empty list leaves the whole block out.
                writeStartElementCR(MAPPINGS);
                writeStartElementCR(SYSTEM_MAPPING);
                writeShortName(system.ShortName);
                writeStartElementCR(PNC_MAPPINGS);

                // Write PNC mappings
                foreach (IPncMapping pncMapping in pncMappings)
                {
                    setFilter(pncMapping);
                    writePncMapping(pncMapping);
                }
                // The filter is reset before the three end tags, so they are not written under the
                // last mapping's filter.
                resetFilter();

                // Write end of PNC mappings
                writeEndElementCR();
                // Together with the call before them, these close PNC-MAPPINGS, SYSTEM-MAPPING and
                // MAPPINGS in that order.
                writeEndElementCR();
                writeEndElementCR();
            }

            // Write PNC vector length and offset
            base.writeElementValue(PNC_VECTOR_LENGTH, system.PncVectorLength);
            // This is written for every system, after the optional mapping block.
            base.writeElementValue(PNC_VECTOR_OFFSET, system.PncVectorOffset);

            // Write end of system
            writeEndElementCR();

            // Write end of elements
            writeEndElementCR();
        }

        /// <summary>
        /// Write XML system description diagnostics
        /// </summary>
        /// <param name="lineBreak">Line breaks</param>
        /// <param name="diagnosticContributionSets">Diagnostic contribution sets</param>
        /// <param name="diagnosticServiceTables">Connection diagnostic service tables</param>
        /// <param name="diagnosticConnections">Diagnostic connections</param>
        public void WriteDiagnostics(string lineBreak, List<IDiagnosticContributionSet> diagnosticContributionSets, 
            List<IDiagnosticServiceTable> diagnosticServiceTables, List<IDiagnosticConnection> diagnosticConnections)
        {
            // Exit if nothing is done
            if ((diagnosticContributionSets.Count == 0) && (diagnosticServiceTables.Count == 0) &&
                (diagnosticConnections.Count == 0))
            {
                // The method returns before LineBreak is set and before ELEMENTS is opened. With
                // all three lists empty nothing is written and LineBreak keeps its previous value.
                // The lists must be non-null, because reading Count on null throws.
                return;
            }

            // Set line break setting
            LineBreak = lineBreak;

            // Write start of elements
            writeStartElementCR(ELEMENTS);

            // Write diagnostic contribution sets
            foreach (IDiagnosticContributionSet diagnosticContributionSet in diagnosticContributionSets)
            {
                // Set filter
                setFilter(diagnosticContributionSet);

                // Write diagnostic contribution set
                writeStartElementCR(DIAGNOSTIC_CONTRIBUTION_SET);
                writeShortName(diagnosticContributionSet.ShortName);
                writeLongName(diagnosticContributionSet.LongName);
                writeDesc(diagnosticContributionSet.Desc);
                writeStartElementCR(ECU_INSTANCE_REFS);

                // Write ECU instance references
                foreach (IEcuInstance ecuInstanceRef in diagnosticContributionSet.EcuInstances)
                {
                    // Each item's filter combines the set and the reference. The set-only filter
                    // is restored after the loop, so the closing tag is written under the set's
                    // filter.
                    setFilter(diagnosticContributionSet, ecuInstanceRef);
                    writeEcuInstanceRef(ecuInstanceRef);
                }
                setFilter(diagnosticContributionSet);
                writeEndElementCR();

                // Write diagnostic service table conditional references
                writeStartElementCR(SERVICE_TABLES);
                // SERVICE-TABLES is written even when the set has no table references.
                foreach (IDiagnosticServiceTableRefConditional diagnosticServiceTableRefConditional in diagnosticContributionSet.DiagnosticServiceTableRefConditionals)
                {
                    setFilter(diagnosticServiceTableRefConditional);
                    writeStartElementCR(DIAGNOSTIC_SERVICE_TABLE_REF_CONDITIONAL);

                    // Write diagnostic service table reference
                    writeDiagnosticServiceTableRef(diagnosticServiceTableRefConditional.DiagnosticServiceTable);
                    writeEndElementCR();
                }
                setFilter(diagnosticContributionSet);
                writeEndElementCR();
                // These close SERVICE-TABLES and then DIAGNOSTIC-CONTRIBUTION-SET.
                writeEndElementCR();
            }

            // Write diagnostic service tables
            foreach (IDiagnosticServiceTable diagnosticServiceTable in diagnosticServiceTables)
            {
                setFilter(diagnosticServiceTable);
                // The literal equals DIAGNOSTIC_SERVICE_TABLE, so both emit the same tag.
                writeStartElementCR("DIAGNOSTIC-SERVICE-TABLE");
                writeShortName(diagnosticServiceTable.ShortName);
                writeLongName(diagnosticServiceTable.LongName);
                writeDesc(diagnosticServiceTable.Desc);

                // Write diagnostic connections start tag
                writeStartElementCR(DIAGNOSTIC_CONNECTIONS);

                // Write diagnostic connection conditional references
                foreach (IDiagnosticConnectionRefConditional diagnosticConnectionRefConditional in diagnosticServiceTable.DiagnosticConnectionRefConditionals)
                {
                    // No per-reference filter is set here, so connection references are written
                    // under the table's filter.
                    writeStartElementCR(DIAGNOSTIC_CONNECTION_REF_CONDITIONAL);

                    // Write diagnostic connection reference
                    writeDiagnosticConnectionRef(diagnosticConnectionRefConditional.DiagnosticConnection);
                    writeEndElementCR();
                }

                // Write end of diagnostic connections
                writeEndElementCR();

                // Write ECU instance reference
                writeEcuInstanceRef(diagnosticServiceTable.EcuInstance);

                // Write protocol kind and end of diagnostic service table
                base.writeElementValue(PROTOCOL_KIND, diagnosticServiceTable.ProtocolKind);
                writeEndElementCR();
            }

            // Write diagnostic connections
            foreach (IDiagnosticConnection diagnosticConnection in diagnosticConnections)
            {
                setFilter(diagnosticConnection);
                writeStartElementCR("DIAGNOSTIC-CONNECTION");
                writeShortName(diagnosticConnection.ShortName);
                writeLongName(diagnosticConnection.LongName);
                writeDesc(diagnosticConnection.Desc);

                // Write functional request references if any
                if (diagnosticConnection.FunctionalRequests.Count > 0)
                {
                    // This element is written only when there is at least one functional request;
                    // an empty list omits it.
                    writeStartElementCR(FUNCTIONAL_REQUEST_REFS);
                    foreach (ITpConnection functionalRequest in diagnosticConnection.FunctionalRequests)
                    {
                        // This uses the same per-item filter and restore pattern as the
                        // contribution sets.
                        setFilter(diagnosticConnection, functionalRequest);
                        writeFunctionalRequestRef(functionalRequest);
                    }
                    setFilter(diagnosticConnection);

                    // Write end of functional request references
                    writeEndElementCR();
                }

                // Write periodic response UUDT references if any
                if (diagnosticConnection.PeriodicResponseUudts.Count > 0)
                {
                    writeStartElementCR(PERIODIC_RESPONSE_UUDT_REFS);
                    foreach (IPduTriggering periodicResponseUudt in diagnosticConnection.PeriodicResponseUudts)
                    {
                        setFilter(diagnosticConnection, periodicResponseUudt);
                        writePeriodicResponseUudtRef(periodicResponseUudt);
                    }
                    setFilter(diagnosticConnection);

                    // Write end of periodic response UUDT references
                    writeEndElementCR();
                }

                // Write physical request reference
                if (diagnosticConnection.PhysicalRequest != null)
                {
                    // A null physical request omits the reference. The connection filter is
                    // restored afterwards, as for the response below.
                    setFilter(diagnosticConnection, diagnosticConnection.PhysicalRequest);
                    writePhysicalRequestRef(diagnosticConnection.PhysicalRequest);
                    setFilter(diagnosticConnection);
                }

                // Write response reference
                if (diagnosticConnection.Response != null)
                {
                    setFilter(diagnosticConnection, diagnosticConnection.Response);
                    writeResponseRef(diagnosticConnection.Response);
                    setFilter(diagnosticConnection);
                }

                // Write end of diagnostic connection
                writeEndElementCR();
            }
            // A single reset follows all the loops. Inside the loops each item sets its own filter
            // before writing, so no reset is needed between items.
            resetFilter();

            // Write end of elements
            writeEndElementCR();
        }

        #endregion
    }
}
