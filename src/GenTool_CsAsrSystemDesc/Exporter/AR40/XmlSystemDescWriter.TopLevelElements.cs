/*
 * Serializes collections of communication and data-type model objects into XML blocks for a system
 * description. Each public method takes one or more typed lists and writes them, one kind after
 * another, inside a single ELEMENTS block; if every list is empty it writes nothing. Before each
 * item is written, the item is passed to setFilter, and resetFilter runs once after the last loop.
 * Each writeStartElementCR must be matched by exactly one writeEndElementCR, so nesting depth is
 * tracked by the order of these calls. WriteDataTypes also writes the elements of several
 * data-type kinds itself, and groups some kinds into named sub-packages.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Writes every network management configuration into one ELEMENTS block, in list order,
        /// using the given line break.
        /// </summary>
        public void WriteNmConfigs(String lineBreak, List<INmConfig> nmConfigs)
        {
            // An empty list writes nothing at all, not even an empty ELEMENTS wrapper, so callers
            // can call this without checking first; a null list throws on Count.
            if (nmConfigs.Count == 0)
            {
                return;
            }
            // The line break is stored on the writer before the first tag is written, and it stays
            // set after the method returns because nothing here restores it.
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (INmConfig nmConfig in nmConfigs)
            {
                // setFilter gets each item just before the item is written, so the last item's
                // setting stays active until resetFilter below.
                setFilter(nmConfig);
                writeNmConfig(nmConfig);
            }
            // resetFilter runs before the closing ELEMENTS tag, so that closing tag is written
            // after the reset.
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes the transport protocol configurations of all five bus kinds into one shared
        /// ELEMENTS block. The output order is fixed by the loops: all CAN, then J1939, LIN,
        /// FlexRay AR and FlexRay configurations.
        /// </summary>
        public void WriteTpConfigs(String lineBreak, List<ICanTpConfig> canTpConfigs,
            List<IJ1939TpConfig> j1939TpConfigs, List<ILinTpConfig> linTpConfigs,
            List<IFlexrayArTpConfig> flexrayArTpConfigs, List<IFlexrayTpConfig> flexrayTpConfigs)
        {
            // The block is skipped only when all five lists are empty; if any one list has an
            // item, the wrapper is written and the empty lists simply add nothing.
            if (canTpConfigs.Count == 0 && j1939TpConfigs.Count == 0 && linTpConfigs.Count == 0 &&
                flexrayArTpConfigs.Count == 0 && flexrayTpConfigs.Count == 0)
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            // Each loop below follows the same pattern: set the filter for the item, then delegate
            // to that kind's own write method.
            foreach (ICanTpConfig canTpConfig in canTpConfigs)
            {
                setFilter(canTpConfig);
                writeCanTpConfig(canTpConfig);
            }
            foreach (IJ1939TpConfig j1939TpConfig in j1939TpConfigs)
            {
                setFilter(j1939TpConfig);
                writeJ1939TpConfig(j1939TpConfig);
            }
            foreach (ILinTpConfig linTpConfig in linTpConfigs)
            {
                setFilter(linTpConfig);
                writeLinTpConfig(linTpConfig);
            }
            foreach (IFlexrayArTpConfig flexrayArTpConfig in flexrayArTpConfigs)
            {
                setFilter(flexrayArTpConfig);
                writeFlexrayArTpConfig(flexrayArTpConfig);
            }
            foreach (IFlexrayTpConfig flexrayTpConfig in flexrayTpConfigs)
            {
                setFilter(flexrayTpConfig);
                writeFlexrayTpConfig(flexrayTpConfig);
            }
            // The filter is reset once after all five loops, not after each loop.
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes the clusters of all five bus kinds into one ELEMENTS block, ordered CAN, J1939,
        /// LIN, FlexRay, then Ethernet, with each item's filter set before it is written.
        /// </summary>
        public void WriteClusters(String lineBreak, List<ICanCluster> canClusters,
            List<IJ1939Cluster> j1939Clusters, List<ILinCluster> linClusters,
            List<IFlexrayCluster> flexrayClusters, List<IEthernetCluster> ethernetClusters)
        {
            // ELEMENTS is opened only when at least one of the five cluster lists has an entry;
            // otherwise nothing is written.
            if (canClusters.Count == 0 && j1939Clusters.Count == 0 && linClusters.Count == 0 &&
                flexrayClusters.Count == 0 && ethernetClusters.Count == 0)
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (ICanCluster canCluster in canClusters)
            {
                setFilter(canCluster);
                writeCanCluster(canCluster);
            }
            foreach (IJ1939Cluster j1939Cluster in j1939Clusters)
            {
                setFilter(j1939Cluster);
                writeJ1939Cluster(j1939Cluster);
            }
            foreach (ILinCluster linCluster in linClusters)
            {
                setFilter(linCluster);
                writeLinCluster(linCluster);
            }
            foreach (IFlexrayCluster flexrayCluster in flexrayClusters)
            {
                setFilter(flexrayCluster);
                writeFlexrayCluster(flexrayCluster);
            }
            foreach (IEthernetCluster ethernetCluster in ethernetClusters)
            {
                setFilter(ethernetCluster);
                writeEthernetCluster(ethernetCluster);
            }
            // Resetting here, after the Ethernet loop, leaves the closing tag unaffected by the
            // last cluster's filter.
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes ECU instances followed by machines into one shared ELEMENTS block; all ECUs come
        /// before any machine whatever the caller's mix.
        /// </summary>
        public void WriteEcus(String lineBreak, List<IEcuInstance> ecuInstances, List<IMachine> machines)
        {
            // For example, zero ECUs and one machine still opens ELEMENTS and writes only that
            // machine; zero of both returns without output.
            if ((ecuInstances.Count == 0) && (machines.Count == 0))
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (IEcuInstance ecuInstance in ecuInstances)
            {
                setFilter(ecuInstance);
                writeEcu(ecuInstance);
            }
            foreach (IMachine machine in machines)
            {
                setFilter(machine);
                writeMachine(machine);
            }
            resetFilter();
            writeEndElementCR();
        }
        /// <summary>
        /// Writes the gateways into their own ELEMENTS block in list order, or writes nothing when
        /// the list is empty.
        /// </summary>
        public void WriteGateways(String lineBreak, List<IGateway> gateways)
        {
            if (gateways.Count == 0)
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (IGateway gateway in gateways)
            {
                setFilter(gateway);
                writeGateway(gateway);
            }
            resetFilter();
            writeEndElementCR();
        }
        
        /// <summary>
        /// Writes ISignal IPdu groups and then PduR IPdu groups into one ELEMENTS block, skipping
        /// the block only when both lists are empty.
        /// </summary>
        public void WriteIPduGroups(String lineBreak, List<IISignalIPduGroup> iSignalIPduGroups, List<IPdurIPduGroup> pdurIPduGroups)
        {
            if ((iSignalIPduGroups.Count == 0) && (pdurIPduGroups.Count == 0))
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (IISignalIPduGroup iSignalIPduGroup in iSignalIPduGroups)
            {
                setFilter(iSignalIPduGroup);
                writeISignalIPduGroup(iSignalIPduGroup);
            }
            foreach (IPdurIPduGroup pdurIPduGroup in pdurIPduGroups)
            {
                setFilter(pdurIPduGroup);
                writePdurIPduGroup(pdurIPduGroup);
            }
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes CAN frames into one ELEMENTS block in list order; an empty list produces no
        /// output.
        /// </summary>
        public void WriteCanFrames(String lineBreak, List<ICanFrame> canFrames)
        {
            if (canFrames.Count == 0)
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (ICanFrame canFrame in canFrames)
            {
                setFilter(canFrame);
                writeCanFrame(canFrame);
            }
            resetFilter();
            writeEndElementCR();
        }
        /// <summary>
        /// Writes the three LIN frame kinds into one ELEMENTS block, ordered unconditional,
        /// sporadic, then event-triggered frames.
        /// </summary>
        public void WriteLinFrames(String lineBreak, List<ILinUnconditionalFrame> linUnconditionalFrames, List<ILinSporadicFrame> linSporadicFrames, List<ILinEventTriggeredFrame> linEventTriggeredFrames)
        {
            // The wrapper is written if any of the three lists has an entry.
            if (linUnconditionalFrames.Count == 0 && linSporadicFrames.Count == 0 && linEventTriggeredFrames.Count == 0)
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (ILinUnconditionalFrame linUnconditionalFrame in linUnconditionalFrames)
            {
                setFilter(linUnconditionalFrame);
                writeLinUnconditionalFrame(linUnconditionalFrame);
            }
            foreach (ILinSporadicFrame linSporadicFrame in linSporadicFrames)
            {
                setFilter(linSporadicFrame);
                writeLinSporadicFrame(linSporadicFrame);
            }
            foreach (ILinEventTriggeredFrame linEventTriggeredFrame in linEventTriggeredFrames)
            {
                setFilter(linEventTriggeredFrame);
                writeLinEventTriggeredFrame(linEventTriggeredFrame);
            }
            resetFilter();
            writeEndElementCR();
        }
        /// <summary>
        /// Writes FlexRay frames into one ELEMENTS block in list order; an empty list produces no
        /// output.
        /// </summary>
        public void WriteFlexrayFrames(String lineBreak, List<IFlexrayFrame> flexrayFrames)
        {
            if (flexrayFrames.Count == 0)
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (IFlexrayFrame flexrayFrame in flexrayFrames)
            {
                setFilter(flexrayFrame);
                writeFlexrayFrame(flexrayFrame);
            }
            resetFilter();
            writeEndElementCR();
        }
        
        /// <summary>
        /// Writes eleven kinds of PDUs into one ELEMENTS block. The loops fix the output order:
        /// ISignal IPdus, multiplexed, user-defined IPdus, OvTp, user-defined PDUs, J1939 DCM, DCM,
        /// secured, XCP, NM, and finally N-PDUs.
        /// </summary>
        public void WritePdus(String lineBreak, List<IISignalIPdu> iSignalIPdus, List<IMultiplexedIPdu> multiplexedIPdus,
            List<IUserDefinedIPdu> userDefinedIPdus, List<IOvTpIPdu> ovtpIPdus, List<IUserDefinedPdu> userDefinedPdus,
            List<IJ1939DcmIPdu> j1939DcmIPdus, List<IDcmIPdu> dcmIPdus,
            List<ISecuredIPdu> securedIPdus, List<IXcpPdu> xcpPdus, List<INmPdu> nmPdus, List<INPdu> nPdus)
        {
            // The early return needs all eleven lists to be empty; a single entry in any list
            // opens the wrapper.
            if ((iSignalIPdus.Count == 0) && (multiplexedIPdus.Count == 0) && (userDefinedIPdus.Count == 0) && (ovtpIPdus.Count == 0) && (userDefinedPdus.Count == 0)
                && (j1939DcmIPdus.Count == 0) && (dcmIPdus.Count == 0) 
                && ( securedIPdus.Count == 0) && ( xcpPdus.Count == 0) && ( nmPdus.Count == 0) && (nPdus.Count == 0))
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (IISignalIPdu iSignalIPdu in iSignalIPdus)
            {
                setFilter(iSignalIPdu);
                writeISignalIPdu(iSignalIPdu);
            }
            foreach (IMultiplexedIPdu multiplexedIPdu in multiplexedIPdus)
            {
                setFilter(multiplexedIPdu);
                writeMultiplexedIPdu(multiplexedIPdu);
            }
            foreach (IUserDefinedIPdu userDefinedIPdu in userDefinedIPdus)
            {
                setFilter(userDefinedIPdu);
                writeUserDefinedIPdu(userDefinedIPdu);
            }
            foreach (IOvTpIPdu ovtpIPdu in ovtpIPdus)
            {
                setFilter(ovtpIPdu);
                writeOvTpIPdu(ovtpIPdu);
            }
            foreach (IUserDefinedPdu userDefinedPdu in userDefinedPdus)
            {
                setFilter(userDefinedPdu);
                writeUserDefinedPdu(userDefinedPdu);
            }
            foreach (IJ1939DcmIPdu j1939DcmIPdu in j1939DcmIPdus)
            {
                setFilter(j1939DcmIPdu);
                writeJ1939DcmIPdu(j1939DcmIPdu);
            }
            foreach (IDcmIPdu dcmIPdu in dcmIPdus)
            {
                setFilter(dcmIPdu);
                writeDcmIPdu(dcmIPdu);
            }
            foreach (ISecuredIPdu securedIPdu in securedIPdus)
            {
                setFilter(securedIPdu);
                writeSecuredIPdu(securedIPdu);
            }
            foreach (IXcpPdu xcpPdu in xcpPdus)
            {
                setFilter(xcpPdu);
                writeXcpPdu(xcpPdu);
            }
            foreach (INmPdu nmPdu in nmPdus)
            {
                setFilter(nmPdu);
                writeNmPdu(nmPdu);
            }
            foreach (INPdu nPdu in nPdus)
            {
                setFilter(nPdu);
                writeNPdu(nPdu);
            }
            // One reset after the last loop covers all eleven kinds.
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes ISignals followed by ISignal groups into one ELEMENTS block, or nothing when both
        /// lists are empty.
        /// </summary>
        public void WriteISignals(String lineBreak, List<IISignal> iSignals, List<IISignalGroup> iSignalGroups)
        {
            if ((iSignals.Count == 0) && (iSignalGroups.Count == 0))
            {
                return;
            }
            this.LineBreak = lineBreak;
            writeStartElementCR(ELEMENTS);
            foreach (IISignal iSignal in iSignals)
            {
                setFilter(iSignal);
                writeISignal(iSignal);
            }
            foreach (IISignalGroup iSignalGroup in iSignalGroups)
            {
                setFilter(iSignalGroup);
                writeISignalGroup(iSignalGroup);
            }
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes up to two sibling blocks at the caller's current level. The first is an ELEMENTS
        /// block with base types and mapping sets. The second is an AR_PACKAGES block with one
        /// AR_PACKAGE per non-empty list of the other six kinds. These elements are built here tag
        /// by tag rather than through per-kind helpers.
        /// </summary>
        public void WriteDataTypes(String lineBreak, List<ISwBaseType> swBaseTypes, 
            List<IDataTypeMappingSet> dataTypeMappingSets, List<IImplementationDataType> implementationDataTypes,
            List<IApplicationPrimitiveDataType> applicationPrimitiveDataTypes,
            List<IDataConstr> dataConstrs, List<ICompuMethod> compuMethods,
            List<IUnit> units, List<IPhysicalDimension> physicalDimensions)
        {
            // The method returns early only when all eight lists are empty; otherwise each of the
            // two blocks below checks its own lists.
            if ((swBaseTypes.Count == 0) && (dataTypeMappingSets.Count == 0) && (implementationDataTypes.Count == 0) && (applicationPrimitiveDataTypes.Count == 0) 
                && (dataConstrs.Count == 0) && (compuMethods.Count == 0) && (units.Count == 0) && (physicalDimensions.Count == 0))
            {
                return;
            }
            this.LineBreak = lineBreak;
            // The ELEMENTS block is written only if base types or mapping sets exist. For example,
            // with only units present this block is skipped and only AR_PACKAGES is written.
            if ((swBaseTypes.Count > 0) || (dataTypeMappingSets.Count > 0))
            {
                writeStartElementCR(ELEMENTS);
                foreach (ISwBaseType swBaseType in swBaseTypes)
                {
                    setFilter(swBaseType);
                    writeStartElementCR("SW-BASE-TYPE");
                    writeShortName(swBaseType.ShortName);
                    writeLongName(swBaseType.LongName);
                    writeDesc(swBaseType.Desc);
                    writeCategory(swBaseType.Category);
                    // Numeric and text values go through the base class writeElementValue, which
                    // receives each property as it is.
                    base.writeElementValue(BASE_TYPE_SIZE, swBaseType.BaseTypeSize);
                    base.writeElementValue(MAX_BASE_TYPE_SIZE, swBaseType.MaxBaseTypeSize);
                    writeBaseTypeEncoding(swBaseType.BaseTypeEncoding);
                    base.writeElementValue(NATIVE_DECLARATION, swBaseType.NativeDeclaration);
                    writeEndElementCR();
                }
                foreach (IDataTypeMappingSet dataTypeMappingSet in dataTypeMappingSets)
                {
                    // The filter is set to the mapping set before its header is written, then
                    // moved to each map inside, as shown below.
                    setFilter(dataTypeMappingSet);
                    writeStartElementCR(DATA_TYPE_MAPPING_SET);
                    writeShortName(dataTypeMappingSet.ShortName);
                    writeLongName(dataTypeMappingSet.LongName);
                    writeDesc(dataTypeMappingSet.Desc);
                    writeStartElementCR(DATA_TYPE_MAPS);
                    // DATA_TYPE_MAPS is opened even when a set has no maps, so an empty set still
                    // gets an empty DATA_TYPE_MAPS element.
                    foreach (IDataTypeMap dataTypeMap in dataTypeMappingSet.DataTypeMaps)
                    {
                        setFilter(dataTypeMap);
                        writeStartElementCR(DATA_TYPE_MAP);
                        writeApplicationDataTypeRef(dataTypeMap.ApplicationDataType);
                        writeImplementationDataTypeRef(dataTypeMap.ImplementationDataType);
                        writeEndElementCR();
                    }
                    // The filter is set back to the enclosing mapping set after its maps, so the
                    // two closing tags that follow are written under the set's filter, not the
                    // last map's.
                    setFilter(dataTypeMappingSet);
                    writeEndElementCR();
                    // The first end closes DATA_TYPE_MAPS and this one closes
                    // DATA_TYPE_MAPPING_SET.
                    writeEndElementCR();
                }
                resetFilter();
                writeEndElementCR();
            }
            // Any one of the six remaining lists having an entry opens AR_PACKAGES; inside it,
            // each kind gets its own AR_PACKAGE only if its list is non-empty, in the fixed order
            // below.
            if ((implementationDataTypes.Count > 0) || (applicationPrimitiveDataTypes.Count > 0) || (dataConstrs.Count > 0) 
                || (compuMethods.Count > 0) || (units.Count > 0) || (physicalDimensions.Count > 0))
            {
                writeStartElementCR(AR_PACKAGES);
                if (implementationDataTypes.Count > 0)
                {
                    // The package name is derived only from the first item's Package, so every
                    // item of this list is written under that one sub-package name.
                    String arPackageName = getSubPackage(implementationDataTypes[0].Package);
                    writeStartElementCR(AR_PACKAGE);
                    writeShortName(arPackageName);
                    writeStartElementCR(ELEMENTS);
                    foreach (IImplementationDataType implementationDataType in implementationDataTypes)
                    {
                        setFilter(implementationDataType);
                        writeStartElementCR("IMPLEMENTATION-DATA-TYPE");
                        writeShortName(implementationDataType.ShortName);
                        writeLongName(implementationDataType.LongName);
                        writeDesc(implementationDataType.Desc);
                        writeCategory(implementationDataType.Category);
                        // The SW_DATA_DEF_PROPS wrapper is written when any of these four
                        // references is set. CompuMethod is written inside the wrapper but does
                        // not open it by itself.
                        if ((implementationDataType.BaseType != null) || (implementationDataType.SwCalibrationAccess != null) || (implementationDataType.DataConstr != null)
                            || (implementationDataType.ImplementationDataType != null))
                        {
                            // Three nested containers are opened here and closed by the three
                            // matching ends below, in reverse order: conditional, variants, then
                            // props.
                            writeStartElementCR(SW_DATA_DEF_PROPS);
                            writeStartElementCR(SW_DATA_DEF_PROPS_VARIANTS);
                            writeStartElementCR(SW_DATA_DEF_PROPS_CONDITIONAL);
                            writeBaseTypeRef(implementationDataType.BaseType);
                            writeSwCalibrationAccess(implementationDataType.SwCalibrationAccess);
                            writeCompuMethodRef(implementationDataType.CompuMethod);
                            writeDataConstrRef(implementationDataType.DataConstr);
                            writeImplementationDataTypeRef(implementationDataType.ImplementationDataType);
                            writeEndElementCR();
                            writeEndElementCR();
                            writeEndElementCR();
                        }
                        // SUB_ELEMENTS is written only when the type has sub-elements, so a type
                        // without them carries no empty container.
                        if (implementationDataType.SubElements.Count > 0)
                        {
                            writeStartElementCR(SUB_ELEMENTS);
                            foreach (IImplementationDataTypeElement subDataType in implementationDataType.SubElements)
                            {
                                // Sub-elements are not passed to setFilter, so they are written
                                // under their parent type's filter.
                                writeStartElementCR(IMPLEMENTATION_DATA_TYPE_ELEMENT);
                                writeShortName(subDataType.ShortName);
                                writeLongName(subDataType.LongName);
                                writeDesc(subDataType.Desc);
                                writeCategory(subDataType.Category);
                                base.writeElementValue(ARRAY_SIZE, subDataType.ArraySize);
                                writeArraySizeSemantics(subDataType.ArraySizeSemantics);
                                // A sub-element gets its own props wrapper only when it references
                                // an implementation data type; the three ends after it close the
                                // three containers.
                                if (subDataType.ImplementationDataType != null)
                                {
                                    writeStartElementCR(SW_DATA_DEF_PROPS);
                                    writeStartElementCR(SW_DATA_DEF_PROPS_VARIANTS);
                                    writeStartElementCR(SW_DATA_DEF_PROPS_CONDITIONAL);
                                    writeImplementationDataTypeRef(subDataType.ImplementationDataType);
                                    writeEndElementCR();
                                    writeEndElementCR();
                                    writeEndElementCR();
                                }
                                // This end closes IMPLEMENTATION_DATA_TYPE_ELEMENT, and the end
                                // after the loop closes SUB_ELEMENTS.
                                writeEndElementCR();
                            }
                            writeEndElementCR();
                        }
                        // The type emitter comes after props and sub-elements, and the end that
                        // follows closes IMPLEMENTATION-DATA-TYPE.
                        writeElementString(TYPE_EMITTER, implementationDataType.TypeEmitter);
                        writeEndElementCR();
                    }
                    // After the reset, the first end closes ELEMENTS and the second closes
                    // AR_PACKAGE; every sub-package below ends the same way.
                    resetFilter();
                    writeEndElementCR();
                    writeEndElementCR();
                }
                if (applicationPrimitiveDataTypes.Count > 0)
                {
                    // As with implementation types, the first item's Package names the whole
                    // application type sub-package.
                    String arPackageName = getSubPackage(applicationPrimitiveDataTypes[0].Package);
                    writeStartElementCR(AR_PACKAGE);
                    writeShortName(arPackageName);
                    writeStartElementCR(ELEMENTS);
                    foreach (IApplicationPrimitiveDataType applicationDataType in applicationPrimitiveDataTypes)
                    {
                        setFilter(applicationDataType);
                        writeStartElementCR("APPLICATION-PRIMITIVE-DATA-TYPE");
                        writeShortName(applicationDataType.ShortName);
                        writeLongName(applicationDataType.LongName);
                        writeDesc(applicationDataType.Desc);
                        writeCategory(applicationDataType.Category);
                        // Only a calibration access value opens the props wrapper here, so
                        // CompuMethod and DataConstr are written only when SwCalibrationAccess is
                        // not null.
                        if (applicationDataType.SwCalibrationAccess != null)
                        {
                            writeStartElementCR(SW_DATA_DEF_PROPS);
                            writeStartElementCR(SW_DATA_DEF_PROPS_VARIANTS);
                            writeStartElementCR(SW_DATA_DEF_PROPS_CONDITIONAL);
                            writeSwCalibrationAccess(applicationDataType.SwCalibrationAccess);
                            writeCompuMethodRef(applicationDataType.CompuMethod);
                            writeDataConstrRef(applicationDataType.DataConstr);
                            writeEndElementCR();
                            writeEndElementCR();
                            writeEndElementCR();
                        }
                        writeEndElementCR();
                    }
                    resetFilter();
                    writeEndElementCR();
                    writeEndElementCR();
                }
                if (dataConstrs.Count > 0)
                {
                    // Data constraints share one sub-package, named from the first constraint's
                    // Package.
                    String arPackageName = getSubPackage(dataConstrs[0].Package);
                    writeStartElementCR(AR_PACKAGE);
                    writeShortName(arPackageName);
                    writeStartElementCR(ELEMENTS);
                    foreach (IDataConstr dataConstr in dataConstrs)
                    {
                        setFilter(dataConstr);
                        writeStartElementCR("DATA-CONSTR");
                        writeShortName(dataConstr.ShortName);
                        writeLongName(dataConstr.LongName);
                        writeDesc(dataConstr.Desc);
                        // DATA_CONSTR_RULES is opened for every constraint, so a constraint with
                        // no rules still gets an empty rules element.
                        writeStartElementCR(DATA_CONSTR_RULES);
                        foreach (IDataConstrRule dataConstrRule in dataConstr.DataConstrRules)
                        {
                            writeStartElementCR(DATA_CONSTR_RULE);
                            // PHYS_CONSTRS is written when either interval type is set, and then
                            // both limits are passed on; how a limit with no interval type is
                            // written is left to writeElementLimit.
                            if ((dataConstrRule.PhysConstrsLowerLimitIntervalType != null) 
                                || (dataConstrRule.PhysConstrsUpperLimitIntervalType != null))
                            {
                                writeStartElementCR(PHYS_CONSTRS);
                                // Physical limits use the overload without a text value.
                                writeElementLimit(LOWER_LIMIT, dataConstrRule.PhysConstrsLowerLimit, dataConstrRule.PhysConstrsLowerLimitIntervalType);
                                writeElementLimit(UPPER_LIMIT, dataConstrRule.PhysConstrsUpperLimit, dataConstrRule.PhysConstrsUpperLimitIntervalType);
                                writeEndElementCR();
                            }
                            if ((dataConstrRule.InternalConstrsLowerLimitIntervalType != null)
                                || (dataConstrRule.InternalConstrsUpperLimitIntervalType != null))
                            {
                                writeStartElementCR(INTERNAL_CONSTRS);
                                // Internal limits also pass a text value to writeElementLimit,
                                // alongside the numeric limit and its interval type.
                                writeElementLimit(LOWER_LIMIT, dataConstrRule.InternalConstrsLowerLimit, dataConstrRule.InternalConstrsLowerLimitText,
                                    dataConstrRule.InternalConstrsLowerLimitIntervalType);
                                writeElementLimit(UPPER_LIMIT, dataConstrRule.InternalConstrsUpperLimit, dataConstrRule.InternalConstrsUpperLimitText,
                                    dataConstrRule.InternalConstrsUpperLimitIntervalType);
                                writeEndElementCR();
                            }
                            writeEndElementCR();
                        }
                        // The first end closes DATA_CONSTR_RULES and the second closes
                        // DATA-CONSTR.
                        writeEndElementCR();
                        writeEndElementCR();
                    }
                    resetFilter();
                    writeEndElementCR();
                    writeEndElementCR();
                }
                if (compuMethods.Count > 0)
                {
                    // Computation methods share one sub-package, named from the first method's
                    // Package.
                    String arPackageName = getSubPackage(compuMethods[0].Package);
                    writeStartElementCR(AR_PACKAGE);
                    writeShortName(arPackageName);
                    writeStartElementCR(ELEMENTS);
                    foreach (ICompuMethod compuMethod in compuMethods)
                    {
                        setFilter(compuMethod);
                        writeStartElementCR("COMPU-METHOD");
                        writeShortName(compuMethod.ShortName);
                        writeLongName(compuMethod.LongName);
                        writeDesc(compuMethod.Desc);
                        writeCategory(compuMethod.Category);
                        writeUnitRef(compuMethod.Unit);
                        // The internal-to-physical section, with its two wrappers, is written only
                        // when the method has at least one scale.
                        if (compuMethod.CompuInternalToPhysScales.Count > 0)
                        {
                            writeStartElementCR(COMPU_INTERNAL_TO_PHYS);
                            writeStartElementCR(COMPU_SCALES);
                            foreach (ICompuScale compuScale in compuMethod.CompuInternalToPhysScales)
                            {
                                writeStartElementCR(COMPU_SCALE);
                                // Each scale writes its label, symbol, description and mask before
                                // its limits, and its lower limit before its upper limit.
                                base.writeElementValue(SHORT_LABEL, compuScale.ShortLabel);
                                base.writeElementValue(SYMBOL, compuScale.Symbol);
                                writeDesc(compuScale.Desc);
                                base.writeElementValue(MASK, compuScale.Mask);
                                writeElementLimit(LOWER_LIMIT, compuScale.LowerLimit, compuScale.LowerLimitText, compuScale.LowerLimitIntervalType);
                                writeElementLimit(UPPER_LIMIT, compuScale.UpperLimit, compuScale.UpperLimitText, compuScale.UpperLimitIntervalType);
                                // The two type checks are independent. A scale matching both
                                // interfaces would get its constant content first and then its
                                // rational coefficients.
                                if (compuScale is ICompuScaleConstantContents)
                                {
                                    writeCompuConst(((ICompuScaleConstantContents)compuScale).TextContent);
                                }
                                if (compuScale is ICompuScaleRationalFormula)
                                {
                                    // Numerator and denominator are written inside one
                                    // COMPU_RATIONAL_COEFFS element that is opened and closed
                                    // here.
                                    writeStartElementCR(COMPU_RATIONAL_COEFFS);
                                    writeCompuNumerator(((ICompuScaleRationalFormula)compuScale).Numerator);
                                    writeCompuDenominator(((ICompuScaleRationalFormula)compuScale).Denominator);
                                    writeEndElementCR();
                                }
                                writeEndElementCR();
                            }
                            // These two ends close COMPU_SCALES and then COMPU_INTERNAL_TO_PHYS,
                            // matching the two starts inside the same condition.
                            writeEndElementCR();
                            writeEndElementCR();
                        }
                        writeEndElementCR();
                    }
                    resetFilter();
                    writeEndElementCR();
                    writeEndElementCR();
                }
                if (units.Count > 0)
                {
                    // Units share one sub-package, named from the first unit's Package.
                    String arPackageName = getSubPackage(units[0].Package);
                    writeStartElementCR(AR_PACKAGE);
                    writeShortName(arPackageName);
                    writeStartElementCR(ELEMENTS);
                    foreach (IUnit theUnit in units)
                    {
                        setFilter(theUnit);
                        writeStartElementCR("UNIT");
                        writeShortName(theUnit.ShortName);
                        writeLongName(theUnit.LongName);
                        writeDesc(theUnit.Desc);
                        writeElementString(DISPLAY_NAME, theUnit.DisplayName);
                        // The SI factor and offset are written as they stand; the physical
                        // dimension reference follows them.
                        base.writeElementValue(FACTOR_SI_TO_UNIT, theUnit.FactorSiToUnit);
                        base.writeElementValue(OFFSET_SI_TO_UNIT, theUnit.OffsetSiToUnit);
                        writePhysicalDimensionRef(theUnit.PhysicalDimension);
                        writeEndElementCR();
                    }
                    resetFilter();
                    writeEndElementCR();
                    writeEndElementCR();
                }
                if (physicalDimensions.Count > 0)
                {
                    // Physical dimensions share one sub-package, named from the first dimension's
                    // Package.
                    String arPackageName = getSubPackage(physicalDimensions[0].Package);
                    writeStartElementCR(AR_PACKAGE);
                    writeShortName(arPackageName);
                    writeStartElementCR(ELEMENTS);
                    foreach (IPhysicalDimension physicalDimension in physicalDimensions)
                    {
                        setFilter(physicalDimension);
                        writeStartElementCR("PHYSICAL-DIMENSION");
                        writeShortName(physicalDimension.ShortName);
                        writeLongName(physicalDimension.LongName);
                        writeDesc(physicalDimension.Desc);
                        // The seven exponents are written in a fixed order: length, mass, time,
                        // current, temperature, molar amount, luminous intensity.
                        base.writeElementValue(LENGTH_EXP, physicalDimension.LengthExp);
                        base.writeElementValue(MASS_EXP, physicalDimension.MassExp);
                        base.writeElementValue(TIME_EXP, physicalDimension.TimeExp);
                        base.writeElementValue(CURRENT_EXP, physicalDimension.CurrentExp);
                        base.writeElementValue(TEMPERATURE_EXP, physicalDimension.TemperatureExp);
                        base.writeElementValue(MOLAR_AMOUNT_EXP, physicalDimension.MolarAmountExp);
                        base.writeElementValue(LUMINOUS_INTENSITY_EXP, physicalDimension.LuminousIntensityExp);
                        writeEndElementCR();
                    }
                    resetFilter();
                    writeEndElementCR();
                    writeEndElementCR();
                }
                // This end closes AR_PACKAGES, which the condition above opened only when at least
                // one of its sub-packages was written.
                writeEndElementCR();
            }
        }
    }
}
