/*
 * Copies an AUTOSAR template XML document node by node to an XmlSystemDescWriter, and inside
 * selected AR-PACKAGE elements inserts content generated from in-memory model lists. A stack
 * tracks the short name of each open package. When a package's first SHORT-NAME text matches one
 * of the configured package names, the depth is recorded. As that SHORT-NAME closes, the writer
 * method for the package is called with the matching lists and SkipText is set. When the
 * AR-PACKAGE at the recorded depth closes, SkipText is cleared, a saved newline is written and
 * copying goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    /// <summary>
    /// Holds what one export run needs: the template XML, the output targets, the package short
    /// names that choose where generated content goes, and the model lists for each package.
    /// Besides the constructors, Execute is its one method and uses them in a single pass.
    /// </summary>
    internal class ExportCommand : IExportCommand
    {
        /// <summary>
        /// Template document as XML text; Execute parses it through a StringReader, so the whole
        /// document must already be in memory.
        /// </summary>
        private readonly string _sourceXml;
        /// <summary>
        /// Output targets, passed unchanged to the XmlSystemDescWriter constructor along with the
        /// encoding, the filter flag and the log flag.
        /// </summary>
        private readonly string[] _targetFiles;
        /// <summary>
        /// Only handed on to the writer constructor; Execute itself does not branch on it.
        /// </summary>
        private readonly bool _useFilter;
        /// <summary>
        /// Text written in place of every comment node of the template, whatever that comment said;
        /// a template with two comments gets the prolog twice.
        /// </summary>
        private readonly string _fileProlog;
        /// <summary>
        /// Short name of the AR-PACKAGE whose SHORT-NAME triggers WriteSystem; each package string
        /// field below works the same way for the lists declared after it. Matching is exact,
        /// case-sensitive equality with the SHORT-NAME text, and a null field never matches because
        /// that text is never null.
        /// </summary>
        private readonly string _packageSystem;
        /// <summary>
        /// Model root, passed only to WriteSystem as the first argument after the newline.
        /// </summary>
        private readonly Model40.ISystem _system;
        private readonly List<IPncMapping> _pncMappings;
        private readonly string _packageDiagnostics;
        private readonly List<IDiagnosticContributionSet> _diagnosticContributionSets;
        private readonly List<IDiagnosticServiceTable> _diagnosticServiceTables;
        private readonly List<IDiagnosticConnection> _diagnosticConnections;
        private readonly string _packageSwcs;
        /// <summary>
        /// This list and the seven after it share _packageSwcs with the two lists below, but only
        /// the first constructor sets them.
        /// </summary>
        private readonly List<IServiceInterface> _serviceInterfaces;
        private readonly List<ISomeipServiceInterface> _someipServiceInterfaces;
        private readonly List<IProvidedSomeipServiceInstance> _providedSomeipServiceInstances;
        private readonly List<IRequiredSomeipServiceInstance> _requiredSomeipServiceInstances;
        private readonly List<IServiceInstanceToApplicationEndpointMapping> _serviceInstanceToApplicationEndpointMappings;
        private readonly List<ISomeipServiceInstanceToMachineMapping> _someipServiceInstanceToMachineMappings;
        private readonly List<ITransformationPropsSet> _transformationPropsSets;
        private readonly List<ISomeipDataPrototypeTransformationProps> _someipDataPrototypeTransformationPropss;
        /// <summary>
        /// Set only by the second constructor; under the first it stays null, and WriteSwcs
        /// receives null for it and for _senderReceiverInterfaces.
        /// </summary>
        private readonly List<IPortPrototypeBlueprint> _portPrototypeBlueprints;
        private readonly List<ISenderReceiverInterface> _senderReceiverInterfaces;
        private readonly string _packageNmConfigs;
        private readonly List<INmConfig> _nmConfigs;
        private readonly string _packageTpConfigs;
        private readonly List<ICanTpConfig> _canTpConfigs;
        private readonly List<IJ1939TpConfig> _j1939TpConfigs;
        private readonly List<ILinTpConfig> _linTpConfigs;
        private readonly List<IFlexrayArTpConfig> _flexrayArTpConfigs;
        private readonly List<IFlexrayTpConfig> _flexrayTpConfigs;
        private readonly string _packageClusters;
        private readonly List<ICanCluster> _canClusters;
        private readonly List<IJ1939Cluster> _j1939Clusters;
        private readonly List<ILinCluster> _linClusters;
        private readonly List<IFlexrayCluster> _flexrayClusters;
        private readonly List<IEthernetCluster> _ethernetClusters;
        private readonly string _packageEcus;
        private readonly List<IEcuInstance> _ecuInstances;
        private readonly List<IMachine> _machines;
        private readonly string _packageGateways;
        private readonly List<IGateway> _gateways;
        private readonly string _packageIPduGroups;
        private readonly List<IISignalIPduGroup> _iSignalIPduGroups;
        private readonly List<IPdurIPduGroup> _pdurIPduGroups;
        private readonly string _packageCanFrames;
        private readonly List<ICanFrame> _canFrames;
        private readonly string _packageLinFrames;
        private readonly List<ILinUnconditionalFrame> _linUnconditionalFrames;
        private readonly List<ILinSporadicFrame> _linSporadicFrames;
        private readonly List<ILinEventTriggeredFrame> _linEventTriggeredFrames;
        private readonly string _packageFlexrayFrames;
        private readonly List<IFlexrayFrame> _flexrayFrames;
        private readonly string _packagePdus;
        private readonly List<IISignalIPdu> _iSignalIPdus;
        private readonly List<IMultiplexedIPdu> _multiplexedIPdus;
        private readonly List<IUserDefinedIPdu> _userDefinedIPdus;
        private readonly List<IOvTpIPdu> _ovTpIPdus;
        private readonly List<IUserDefinedPdu> _userDefinedPdus;
        private readonly List<IJ1939DcmIPdu> _j1939DcmIPdus;
        private readonly List<IDcmIPdu> _dcmIPdus;
        private readonly List<ISecuredIPdu> _securedIPdus;
        private readonly List<IXcpPdu> _xcpPdus;
        private readonly List<INmPdu> _nmPdus;
        private readonly List<INPdu> _nPdus;
        private readonly string _packageISignals;
        private readonly List<IISignal> _iSignals;
        private readonly List<IISignalGroup> _iSignalGroups;
        /// <summary>
        /// Along with _packageSwcs, this package name and its eight lists are the only package
        /// fields set by both constructors.
        /// </summary>
        private readonly string _packageDataTypes;
        private readonly List<ISwBaseType> _swBaseTypes;
        private readonly List<IDataTypeMappingSet> _dataTypeMappingSets;
        private readonly List<IImplementationDataType> _implementationDataTypes;
        private readonly List<IApplicationPrimitiveDataType> _applicationPrimitiveDataTypes;
        private readonly List<IDataConstr> _dataConstrs;
        private readonly List<ICompuMethod> _compuMethods;
        private readonly List<IUnit> _units;
        private readonly List<IPhysicalDimension> _physicalDimensions;
        private readonly string _packageSystemSignals;
        private readonly List<ISystemSignal> _systemSignals;
        private readonly List<ISystemSignalGroup> _systemSignalGroups;
        /// <summary>
        /// Builds a full system export: sets every field except _portPrototypeBlueprints and
        /// _senderReceiverInterfaces, which stay null. Arguments are stored as given, not copied or
        /// checked, so a list the caller changes before Execute runs is exported in its changed
        /// state.
        /// </summary>
        public ExportCommand(string sourceXML,
                       string[] targetFiles,
                       bool useFilter,
                       string fileProlog,
                       string packageSystem,
                       Model40.ISystem system,
                       List<IPncMapping> pncMappings,
                       string packageDiagnostics,
                       List<IDiagnosticContributionSet> diagnosticContributionSets,
                       List<IDiagnosticServiceTable> diagnosticServiceTables,
                       List<IDiagnosticConnection> diagnosticConnections,
                       string packageNmConfigs,
                       List<INmConfig> nmConfigs,
                       string packageTpConfigs,
                       List<ICanTpConfig> canTpConfigs,
                       List<IJ1939TpConfig> j1939TpConfigs,
                       List<ILinTpConfig> linTpConfigs,
                       List<IFlexrayArTpConfig> flexrayArTpConfigs,
                       List<IFlexrayTpConfig> flexrayTpConfigs,
                       string packageClusters,
                       List<ICanCluster> canClusters,
                       List<IJ1939Cluster> j1939Clusters,
                       List<ILinCluster> linClusters,
                       List<IFlexrayCluster> flexrayClusters,
                       List<IEthernetCluster> ethernetClusters,
                       string packageEcus,
                       List<IEcuInstance> ecuInstances,
                       List<IMachine> machines,
                       string packageGateways,
                       List<IGateway> gateways,
                       string packageIPduGroups,
                       List<IISignalIPduGroup> iSignalIPduGroups,
                       List<IPdurIPduGroup> pdurIPduGroups,
                       string packageCanFrames,
                       List<ICanFrame> canFrames,
                       string packageLinFrames,
                       List<ILinUnconditionalFrame> linUnconditionalFrames,
                       List<ILinSporadicFrame> linSporadicFrames,
                       List<ILinEventTriggeredFrame> linEventTriggeredFrames,
                       string packageFlexrayFrames,
                       List<IFlexrayFrame> flexrayFrames,
                       string packagePdus,
                       List<IISignalIPdu> iSignalIPdus,
                       List<IMultiplexedIPdu> multiplexedIPdus,
                       List<IUserDefinedIPdu> userDefinedIPdus,
                       List<IOvTpIPdu> ovTpIPdus,
                       List<IUserDefinedPdu> userDefinedPdus,
                       List<IJ1939DcmIPdu> j1939DcmIPdus,
                       List<IDcmIPdu> dcmIPdus,
                       List<ISecuredIPdu> securedIPdus,
                       List<IXcpPdu> xcpPdus,
                       List<INmPdu> nmPdus,
                       List<INPdu> nPdus,
                       string packageISignals,
                       List<IISignal> iSignals,
                       List<IISignalGroup> iSignalGroups,
                       string packageSwcs,
                       List<IServiceInterface> serviceInterfaces,
                       List<ISomeipServiceInterface> someipServiceInterfaces,
                       List<IProvidedSomeipServiceInstance> providedSomeipServiceInstances,
                       List<IRequiredSomeipServiceInstance> requiredSomeipServiceInstances,
                       List<IServiceInstanceToApplicationEndpointMapping> serviceInstanceToApplicationEndpointMappings,
                       List<ISomeipServiceInstanceToMachineMapping> someipServiceInstanceToMachineMappings,
                       List<ITransformationPropsSet> transformationPropsSets,
                       List<ISomeipDataPrototypeTransformationProps> someipDataPrototypeTransformationPropss,
                       string packageDataTypes,
                       List<ISwBaseType> swBaseTypes,
                       List<IDataTypeMappingSet> dataTypeMappingSets,
                       List<IImplementationDataType> implementationDataTypes,
                       List<IApplicationPrimitiveDataType> applicationPrimitiveDataTypes,
                       List<IDataConstr> dataConstrs,
                       List<ICompuMethod> compuMethods,
                       List<IUnit> units,
                       List<IPhysicalDimension> physicalDimensions,
                       string packageSystemSignals,
                       List<ISystemSignal> systemSignals,
                       List<ISystemSignalGroup> systemSignalGroups)
        {
            _sourceXml = sourceXML;
            _targetFiles = targetFiles;
            _useFilter = useFilter;
            _fileProlog = fileProlog;
            _packageSystem = packageSystem;
            _system = system;
            _pncMappings = pncMappings;
            _packageDiagnostics = packageDiagnostics;
            _diagnosticContributionSets = diagnosticContributionSets;
            _diagnosticServiceTables = diagnosticServiceTables;
            _diagnosticConnections = diagnosticConnections;
            _packageNmConfigs = packageNmConfigs;
            _nmConfigs = nmConfigs;
            _packageTpConfigs = packageTpConfigs;
            _canTpConfigs = canTpConfigs;
            _j1939TpConfigs = j1939TpConfigs;
            _linTpConfigs = linTpConfigs;
            _flexrayArTpConfigs = flexrayArTpConfigs;
            _flexrayTpConfigs = flexrayTpConfigs;
            _packageClusters = packageClusters;
            _canClusters = canClusters;
            _j1939Clusters = j1939Clusters;
            _linClusters = linClusters;
            _flexrayClusters = flexrayClusters;
            _ethernetClusters = ethernetClusters;
            _packageEcus = packageEcus;
            _ecuInstances = ecuInstances;
            _machines = machines;
            _packageGateways = packageGateways;
            _gateways = gateways;
            _packageIPduGroups = packageIPduGroups;
            _iSignalIPduGroups = iSignalIPduGroups;
            _pdurIPduGroups = pdurIPduGroups;
            _packageCanFrames = packageCanFrames;
            _canFrames = canFrames;
            _packageLinFrames = packageLinFrames;
            _linUnconditionalFrames = linUnconditionalFrames;
            _linSporadicFrames = linSporadicFrames;
            _linEventTriggeredFrames = linEventTriggeredFrames;
            _packageFlexrayFrames = packageFlexrayFrames;
            _flexrayFrames = flexrayFrames;
            _packagePdus = packagePdus;
            _iSignalIPdus = iSignalIPdus;
            _multiplexedIPdus = multiplexedIPdus;
            _userDefinedIPdus = userDefinedIPdus;
            _ovTpIPdus = ovTpIPdus;
            _userDefinedPdus = userDefinedPdus;
            _j1939DcmIPdus = j1939DcmIPdus;
            _dcmIPdus = dcmIPdus;
            _securedIPdus = securedIPdus;
            _xcpPdus = xcpPdus;
            _nmPdus = nmPdus;
            _nPdus = nPdus;
            _packageISignals = packageISignals;
            _iSignals = iSignals;
            _iSignalGroups = iSignalGroups;
            _packageSwcs = packageSwcs;
            _serviceInterfaces = serviceInterfaces;
            _someipServiceInterfaces = someipServiceInterfaces;
            _providedSomeipServiceInstances = providedSomeipServiceInstances;
            _requiredSomeipServiceInstances = requiredSomeipServiceInstances;
            _serviceInstanceToApplicationEndpointMappings = serviceInstanceToApplicationEndpointMappings;
            _someipServiceInstanceToMachineMappings = someipServiceInstanceToMachineMappings;
            _transformationPropsSets = transformationPropsSets;
            _someipDataPrototypeTransformationPropss = someipDataPrototypeTransformationPropss;
            _packageDataTypes = packageDataTypes;
            _swBaseTypes = swBaseTypes;
            _dataTypeMappingSets = dataTypeMappingSets;
            _implementationDataTypes = implementationDataTypes;
            _applicationPrimitiveDataTypes = applicationPrimitiveDataTypes;
            _dataConstrs = dataConstrs;
            _compuMethods = compuMethods;
            _units = units;
            _physicalDimensions = physicalDimensions;
            _packageSystemSignals = packageSystemSignals;
            _systemSignals = systemSignals;
            _systemSignalGroups = systemSignalGroups;
        }

        /// <summary>
        /// Builds a narrower export for component and data type packages: every other package name
        /// stays null, so while the template is scanned only _packageSwcs and _packageDataTypes can
        /// match. WriteSwcs then gets null for the eight service and SOME/IP lists the first
        /// constructor would set.
        /// </summary>
        public ExportCommand(string sourceXML,
                       string[] targetFiles,
                       bool useFilter,
                       string fileProlog,
                       string packageSwcs,
                       List<IPortPrototypeBlueprint> portPrototypeBlueprints,
                       List<ISenderReceiverInterface> senderReceiverInterfaces,
                       string packageDataTypes,
                       List<ISwBaseType> swBaseTypes,
                       List<IDataTypeMappingSet> dataTypeMappingSets,
                       List<IImplementationDataType> implementationDataTypes,
                       List<IApplicationPrimitiveDataType> applicationPrimitiveDataTypes,
                       List<IDataConstr> dataConstrs,
                       List<ICompuMethod> compuMethods,
                       List<IUnit> units,
                       List<IPhysicalDimension> physicalDimensions)
        {
            _sourceXml = sourceXML;
            _targetFiles = targetFiles;
            _useFilter = useFilter;
            _fileProlog = fileProlog;
            _packageSwcs = packageSwcs;
            _portPrototypeBlueprints = portPrototypeBlueprints;
            _senderReceiverInterfaces = senderReceiverInterfaces;
            _packageDataTypes = packageDataTypes;
            _swBaseTypes = swBaseTypes;
            _dataTypeMappingSets = dataTypeMappingSets;
            _implementationDataTypes = implementationDataTypes;
            _applicationPrimitiveDataTypes = applicationPrimitiveDataTypes;
            _dataConstrs = dataConstrs;
            _compuMethods = compuMethods;
            _units = units;
            _physicalDimensions = physicalDimensions;
        }

        /// <summary>
        /// Runs the export in one forward pass over the template, with log handed to the writer.
        /// Each output call is driven by the node the reader is on, and the document end, flush and
        /// close follow only after the last node has been read.
        /// </summary>
        public void Execute(bool log)
        {
            // One entry per open, non-empty AR-PACKAGE: null from its start tag until its first
            // SHORT-NAME text arrives, then that text. The count is the package depth used to find
            // the end tag of the matched package.
            Stack<string> packageStack = new Stack<string>();
            // True between the start of a non-empty SHORT-NAME and its end tag, so only text
            // inside a SHORT-NAME can name a package.
            bool foundShortNameTag = false;
            // True from the moment a configured package is named until that package closes; while
            // it is set, no other package is armed, so a configured package nested inside an armed
            // one is not matched again.
            bool applyWhitespaceWorkaround = false;
            // Stack depth of the armed package, e.g. 2 for a package directly inside one top-level
            // package; its end tag is recognised when the stack count equals this value again.
            int packageCountWhenToApply = 0;
            // Line break and indentation passed to every Write method and written before the armed
            // package's end tag; starts as CRLF and is replaced by the latest whitespace node
            // holding a line feed.
            string newline = "\r\n";

            StringReader reader = new StringReader(_sourceXml);
            XmlTextReader r = new XmlTextReader(reader);
            // A null resolver keeps the reader from fetching external DTDs or entities while
            // parsing.
            r.XmlResolver = null;
            // The first Read positions the reader on the first node; the do-while below handles
            // that node before reading again, so none is skipped.
            r.Read();

            Encoding encoding = null;
            // ISO-8859-1 is preferred; if the runtime cannot provide it, GetEncoding throws
            // ArgumentException and UTF-16 through UnicodeEncoding is used instead.
            try
            {
                encoding = Encoding.GetEncoding("iso-8859-1");
            }
            catch (ArgumentException)
            {
                encoding = new UnicodeEncoding();
            }

            // All output in the loop goes through this writer, which gets the chosen encoding plus
            // the filter and log flags.
            XmlSystemDescWriter w = new XmlSystemDescWriter(_targetFiles, encoding, _useFilter, log);

            do
            {
                // Any node type without a case below, a DocumentType for example, is not written
                // to the output.
                switch (r.NodeType)
                {
                    case XmlNodeType.XmlDeclaration:
                        {
                            // Standalone is passed on only when the declaration has it; any value
                            // other than "yes" is written as standalone="no".
                            string standalone = r.GetAttribute("standalone");
                            if (standalone == null)
                            {
                                w.WriteStartDocument();
                            }
                            else
                            {
                                w.WriteStartDocument(standalone == "yes");
                            }
                        }
                        break;

                    case XmlNodeType.Element:
                        {
                            if (r.Name == "AR-PACKAGE")
                            {
                                // Only non-empty packages are pushed: an empty AR-PACKAGE yields
                                // no EndElement node to pop it, so pushing it would leave the
                                // stack one level too deep.
                                if (!r.IsEmptyElement)
                                {
                                    // Null marks a package whose name is not known yet; the Text
                                    // case below replaces it with the short name.
                                    packageStack.Push(null);
                                }
                            }
                            else if ((r.Name == "SHORT-NAME") && !r.IsEmptyElement && !foundShortNameTag)
                            {
                                // Set for any non-empty SHORT-NAME, not only package names; the
                                // Text case still names a package only while the top entry is
                                // null, so SHORT-NAMEs of elements inside the package leave the
                                // stack alone.
                                foundShortNameTag = true;
                            }

                            // Prefix, local name and namespace URI are copied as read, so
                            // namespace declarations reach the output as ordinary xmlns attributes
                            // in the loop below.
                            w.WriteStartElement(r.Prefix, r.LocalName, r.NamespaceURI);

                            if (r.HasAttributes)
                            {
                                for (int i = 0; i < r.AttributeCount; i++)
                                {
                                    r.MoveToAttribute(i);
                                    w.WriteStartAttribute(r.Prefix, r.LocalName, r.NamespaceURI);

                                    // Walking the attribute's value nodes keeps entity references
                                    // as references instead of expanding them into text; value
                                    // nodes of other types are not written.
                                    while (r.ReadAttributeValue())
                                    {
                                        switch (r.NodeType)
                                        {
                                            case XmlNodeType.Text:
                                                w.WriteString(r.Value);
                                                break;

                                            case XmlNodeType.EntityReference:
                                                w.WriteEntityRef(r.Value);
                                                break;
                                        }
                                    }

                                    w.WriteEndAttribute();
                                }

                                // The reader is still on the last attribute value, so it must
                                // return to the element before the IsEmptyElement test and the
                                // next Read.
                                r.MoveToElement();
                            }

                            // A self-closing element produces no EndElement node, so it is closed
                            // here; e.g. <A/> is written as a start and an end at once.
                            if (r.IsEmptyElement)
                            {
                                w.WriteEndElement();
                            }
                        }
                        break;

                    case XmlNodeType.EndElement:
                        {
                            if (r.Name == "AR-PACKAGE")
                            {
                                // Only the end tag whose depth equals the recorded one ends the
                                // insertion; e.g. with depth 2 recorded and an inner package open,
                                // the count is 3 at the inner end tag and nothing changes there.
                                if (applyWhitespaceWorkaround && (packageStack.Count == packageCountWhenToApply))
                                {
                                    applyWhitespaceWorkaround = false;
                                    w.SkipText = false;
                                    // Skipping is turned off and the saved newline written before
                                    // the end tag, so the closing AR-PACKAGE tag starts on its own
                                    // indented line.
                                    w.WriteWhitespace(newline);
                                }
                            }

                            w.WriteEndElement();

                            if (r.Name == "AR-PACKAGE")
                            {
                                // The end tag is written before the pop, and the pop is guarded so
                                // an end tag without a matching push never pops an empty stack.
                                if (packageStack.Count != 0)
                                {
                                    packageStack.Pop();
                                }
                            }
                            else if (r.Name == "SHORT-NAME")
                            {
                                // After the SHORT-NAME ends, later text is no longer treated as a
                                // package name.
                                if (foundShortNameTag)
                                {
                                    foundShortNameTag = false;
                                }

                                // Fires once per armed package: the first SHORT-NAME end after
                                // arming calls a Write method, then SkipText is set, and this
                                // method sets it back to false only at the armed package's end
                                // tag, so inner SHORT-NAMEs do not write again.
                                if (applyWhitespaceWorkaround && !w.SkipText)
                                {
                                    // The top of the stack is the package just named, so its short
                                    // name picks the Write method; the chain is tested in order,
                                    // so if two package fields hold the same name the earlier
                                    // branch wins, e.g. _packageSystem before _packageSwcs.
                                    if (packageStack.Peek() == _packageSystem)
                                    {
                                        w.WriteSystem(newline, _system, _pncMappings, _nmConfigs, _canTpConfigs, _j1939TpConfigs, _linTpConfigs, _flexrayArTpConfigs, _flexrayTpConfigs, _canClusters, _j1939Clusters, _linClusters, _flexrayClusters, _ethernetClusters, _ecuInstances, _gateways, _iSignalIPduGroups, _pdurIPduGroups, _canFrames, _linUnconditionalFrames, _linSporadicFrames, _linEventTriggeredFrames, _flexrayFrames, _iSignalIPdus, _multiplexedIPdus, _userDefinedIPdus, _ovTpIPdus, _userDefinedPdus, _j1939DcmIPdus, _dcmIPdus, _securedIPdus, _xcpPdus, _nmPdus, _nPdus, _iSignals, _iSignalGroups);
                                    }
                                    else if (packageStack.Peek() == _packageDiagnostics)
                                    {
                                        w.WriteDiagnostics(newline, _diagnosticContributionSets, _diagnosticServiceTables, _diagnosticConnections);
                                    }
                                    else if (packageStack.Peek() == _packageSwcs)
                                    {
                                        w.WriteSwcs(newline, _serviceInterfaces, _someipServiceInterfaces, _providedSomeipServiceInstances, _requiredSomeipServiceInstances, _serviceInstanceToApplicationEndpointMappings, _someipServiceInstanceToMachineMappings, _transformationPropsSets, _someipDataPrototypeTransformationPropss, _portPrototypeBlueprints, _senderReceiverInterfaces);
                                    }
                                    else if (packageStack.Peek() == _packageNmConfigs)
                                    {
                                        w.WriteNmConfigs(newline, _nmConfigs);
                                    }
                                    else if (packageStack.Peek() == _packageTpConfigs)
                                    {
                                        w.WriteTpConfigs(newline, _canTpConfigs, _j1939TpConfigs, _linTpConfigs, _flexrayArTpConfigs, _flexrayTpConfigs);
                                    }
                                    else if (packageStack.Peek() == _packageClusters)
                                    {
                                        w.WriteClusters(newline, _canClusters, _j1939Clusters, _linClusters, _flexrayClusters, _ethernetClusters);
                                    }
                                    else if (packageStack.Peek() == _packageEcus)
                                    {
                                        w.WriteEcus(newline, _ecuInstances, _machines);
                                    }
                                    else if (packageStack.Peek() == _packageGateways)
                                    {
                                        w.WriteGateways(newline, _gateways);
                                    }
                                    else if (packageStack.Peek() == _packageIPduGroups)
                                    {
                                        w.WriteIPduGroups(newline, _iSignalIPduGroups, _pdurIPduGroups);
                                    }
                                    else if (packageStack.Peek() == _packageCanFrames)
                                    {
                                        w.WriteCanFrames(newline, _canFrames);
                                    }
                                    else if (packageStack.Peek() == _packageLinFrames)
                                    {
                                        w.WriteLinFrames(newline, _linUnconditionalFrames, _linSporadicFrames, _linEventTriggeredFrames);
                                    }
                                    else if (packageStack.Peek() == _packageFlexrayFrames)
                                    {
                                        w.WriteFlexrayFrames(newline, _flexrayFrames);
                                    }
                                    else if (packageStack.Peek() == _packagePdus)
                                    {
                                        w.WritePdus(newline, _iSignalIPdus, _multiplexedIPdus, _userDefinedIPdus, _ovTpIPdus, _userDefinedPdus, _j1939DcmIPdus, _dcmIPdus, _securedIPdus, _xcpPdus, _nmPdus, _nPdus);
                                    }
                                    else if (packageStack.Peek() == _packageISignals)
                                    {
                                        w.WriteISignals(newline, _iSignals, _iSignalGroups);
                                    }
                                    else if (packageStack.Peek() == _packageDataTypes)
                                    {
                                        w.WriteDataTypes(newline, _swBaseTypes, _dataTypeMappingSets, _implementationDataTypes, _applicationPrimitiveDataTypes, _dataConstrs, _compuMethods, _units, _physicalDimensions);
                                    }
                                    else if (packageStack.Peek() == _packageSystemSignals)
                                    {
                                        w.WriteSystemSignals(newline, _systemSignals, _systemSignalGroups);
                                    }

                                    // The sixteen names tested above are the same ones that arm
                                    // the flag in the Text case, so the branch for the armed
                                    // package has run before SkipText is set.
                                    w.SkipText = true;
                                }
                            }
                        }
                        break;

                    case XmlNodeType.CDATA:
                        {
                            // CDATA sections stay CDATA in the output rather than being escaped as
                            // plain text.
                            w.WriteCData(r.Value);
                        }
                        break;

                    case XmlNodeType.ProcessingInstruction:
                        {
                            // Processing instructions are copied with their target and data
                            // unchanged.
                            w.WriteProcessingInstruction(r.Name, r.Value);
                        }
                        break;

                    case XmlNodeType.Text:
                        {
                            // A package is named by the first text inside a SHORT-NAME while its
                            // stack entry is still null; e.g. an AR-PACKAGE whose SHORT-NAME holds
                            // "Pdus" turns the null top entry into "Pdus".
                            if (foundShortNameTag)
                            {
                                // SHORT-NAME text read while no package is open leaves the stack
                                // untouched.
                                if (packageStack.Count > 0)
                                {
                                    if (packageStack.Peek() == null)
                                    {
                                        packageStack.Pop();
                                        packageStack.Push(r.Value);

                                        // Arming happens only when no package is armed; e.g. with
                                        // a package armed at depth 2, a nested package at depth 3
                                        // named like _packageISignals is recorded on the stack but
                                        // not armed.
                                        if (!applyWhitespaceWorkaround)
                                        {
                                            if ((packageStack.Peek() == _packageSystem) ||
                                                (packageStack.Peek() == _packageDiagnostics) ||
                                                (packageStack.Peek() == _packageSwcs) ||
                                                (packageStack.Peek() == _packageNmConfigs) ||
                                                (packageStack.Peek() == _packageTpConfigs) ||
                                                (packageStack.Peek() == _packageClusters) ||
                                                (packageStack.Peek() == _packageEcus) ||
                                                (packageStack.Peek() == _packageGateways) ||
                                                (packageStack.Peek() == _packageIPduGroups) ||
                                                (packageStack.Peek() == _packageCanFrames) ||
                                                (packageStack.Peek() == _packageLinFrames) ||
                                                (packageStack.Peek() == _packageFlexrayFrames) ||
                                                (packageStack.Peek() == _packagePdus) ||
                                                (packageStack.Peek() == _packageISignals) ||
                                                (packageStack.Peek() == _packageDataTypes) ||
                                                (packageStack.Peek() == _packageSystemSignals))
                                            {
                                                applyWhitespaceWorkaround = true;
                                                // The depth is read after the null was replaced, so
                                                // it counts the matched package itself.
                                                packageCountWhenToApply = packageStack.Count;
                                            }
                                        }
                                    }
                                }
                            }

                            // Text is always written, including the package name, so the
                            // SHORT-NAME keeps its value in the output.
                            w.WriteString(r.Value);
                        }
                        break;

                    case XmlNodeType.Comment:
                        {
                            // The source comment's text is discarded, and each comment node
                            // becomes one copy of _fileProlog.
                            w.WriteComment(_fileProlog);
                        }
                        break;

                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        {
                            w.WriteWhitespace(r.Value);

                            // E.g. the whitespace "\r\n    " between two elements becomes the
                            // newline, so generated content and closing tags reuse the line ending
                            // and indentation of the latest line break seen.
                            if (r.Value.Contains("\n"))
                            {
                                // Save whitespace so that it can be inserted later
                                newline = r.Value;
                            }
                        }
                        break;
                }
            }
            while (r.Read());

            // The document is ended only after the loop has read the last node.
            w.WriteEndDocument();

            // The reader is closed first; Flush comes before Close so buffered output is written
            // out before the writer is released.
            r.Close();
            w.Flush();
            w.Close();
        }

    }
}
