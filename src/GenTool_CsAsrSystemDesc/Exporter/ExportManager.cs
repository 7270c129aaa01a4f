/*
 * Builds export commands for system description, ECU extract and software component files from
 * model element lists, through one shared instance reached via Instance. Each public method reads
 * the version flags on the given system object and picks a template text from the embedded project
 * resources. It then passes that text, the target file names, an extract flag, the file prolog and
 * every package name and element list to an ExportCommand constructor, and returns that command
 * without running it. Model objects go to the ExportCommand class in this namespace, and Model40
 * objects go to the one in the AR40 namespace. The manager keeps no state of its own, so calls can
 * come in any order.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
	/// <summary>
	/// Sealed with only a private constructor, so no code can derive from it or create a second
	/// instance. Every caller shares the object held in the static field below.
	/// </summary>
	public sealed class ExportManager
	{
		/// <summary>
		/// Created by the runtime's type initializer, which runs once before first use and is
		/// thread-safe by language rules, so Instance needs no locking or lazy check.
		/// </summary>
		static readonly ExportManager instance = new ExportManager();

		/// <summary>
		/// Private and empty: there are no fields to set up, and making it private forces callers
		/// through Instance.
		/// </summary>
		private ExportManager()
		{
		}

		/// <summary>
		/// Builds a single-file system description export for the Model types, as opposed to the
		/// ECU extract overload below. The lone targetFile is wrapped in a one-element array so
		/// both paths hand the constructor the same shape, and the flag passed after it is false
		/// here. A null system throws NullReferenceException at the version check, before any
		/// command is built. The lists are passed on as references, so later changes a caller makes
		/// to them before the command runs are not isolated by this method.
		/// </summary>
		public IExportCommand GetSystemDescExportCommand(string targetFile, string fileProlog, string packageSystem, ISystem system, List<IPncMapping> pncMappings, string packageClusters, List<ICanCluster> canClusters, List<ILinCluster> linClusters, List<IFlexRayCluster> flexRayClusters, string packageEcus, List<IEcuInstance> ecuInstances, string packageGateways, List<IGateway> gateways, string packageIPduGroups, List<IIPduGroup> iPduGroups, string packageFrames, List<IFrame> frames, List<ISubstitutionFrame> substitutionFrames, string packagePdus, List<ISignalIPdu> signalIPdus, List<IMultiplexedIPdu> multiplexedIPdus, List<IDcmIPdu> dcmIPdus, List<INmPdu> nmPdus, List<INPdu> nPdus, string packageISignals, List<IISignal> iSignals, string packageDataTypes, List<IBooleanType> booleanTypes, List<IOpaqueType> opaqueTypes, List<IIntegerType> integerTypes, List<IRealType> realTypes, List<ICharType> charTypes, List<IStringType> stringTypes, List<ICompuMethod> compuMethods, List<IUnit> units, List<IPhysicalDimension> physicalDimensions, string packageConstants, List<IBooleanLiteral> booleanLiterals, List<IOpaqueLiteral> opaqueLiterals, List<IIntegerLiteral> integerLiterals, List<IRealLiteral> realLiterals, List<ICharLiteral> charLiterals, List<IStringLiteral> stringLiterals, string packageSystemSignals, List<ISystemSignal> systemSignals, List<ISystemSignalGroup> systemSignalGroups)
		{
			// The choice has only two outcomes: AR31 true gives SystemDesc31, and anything else
			// gives SystemDesc32. For example, a system with AR31 false and no other flag set
			// still gets SystemDesc32. Any new version has to change this test, and the same test
			// in the extract overload below.
			string fileText = system.AR31 ? SystemDesc31 : SystemDesc32;

			// The arguments are positional and several of them are plain strings (targetFile's
			// prolog and all package names). Swapping two package names would still compile and
			// would only show up in the output, so keep this order exactly as the constructor
			// declares it.
			return new ExportCommand(fileText
				, new string[] { targetFile }, false, fileProlog
				, packageSystem, system, pncMappings, packageClusters, canClusters, linClusters, flexRayClusters, packageEcus, ecuInstances, packageGateways, gateways, packageIPduGroups, iPduGroups, packageFrames, frames, substitutionFrames, packagePdus, signalIPdus, multiplexedIPdus, dcmIPdus, nmPdus, nPdus, packageISignals, iSignals, packageDataTypes, booleanTypes, opaqueTypes, integerTypes, realTypes,charTypes, stringTypes, compuMethods, units, physicalDimensions, packageConstants, booleanLiterals, opaqueLiterals, integerLiterals, realLiterals, charLiterals, stringLiterals, packageSystemSignals, systemSignals, systemSignalGroups);
		}
		/// <summary>
		/// Builds the ECU extract export for the Model types. targetFiles is passed through as
		/// given, with no null or length check, and the flag is true instead of false. All other
		/// arguments match the single-file system description overload, so the two differ only in
		/// target shape and that flag.
		/// </summary>
		public IExportCommand GetEcuExtractExportCommand(string[] targetFiles, string fileProlog, string packageSystem, ISystem system, List<IPncMapping> pncMappings, string packageClusters, List<ICanCluster> canClusters, List<ILinCluster> linClusters, List<IFlexRayCluster> flexRayClusters, string packageEcus, List<IEcuInstance> ecuInstances, string packageGateways, List<IGateway> gateways, string packageIPduGroups, List<IIPduGroup> iPduGroups, string packageFrames, List<IFrame> frames, List<ISubstitutionFrame> substitutionFrames, string packagePdus, List<ISignalIPdu> signalIPdus, List<IMultiplexedIPdu> multiplexedIPdus, List<IDcmIPdu> dcmIPdus, List<INmPdu> nmPdus, List<INPdu> nPdus, string packageISignals, List<IISignal> iSignals, string packageDataTypes, List<IBooleanType> booleanTypes, List<IOpaqueType> opaqueTypes, List<IIntegerType> integerTypes, List<IRealType> realTypes, List<ICharType> charTypes, List<IStringType> stringTypes, List<ICompuMethod> compuMethods, List<IUnit> units, List<IPhysicalDimension> physicalDimensions, string packageConstants, List<IBooleanLiteral> booleanLiterals, List<IOpaqueLiteral> opaqueLiterals, List<IIntegerLiteral> integerLiterals, List<IRealLiteral> realLiterals, List<ICharLiteral> charLiterals, List<IStringLiteral> stringLiterals, string packageSystemSignals, List<ISystemSignal> systemSignals, List<ISystemSignalGroup> systemSignalGroups)
		{
			// Repeats the AR31-or-SystemDesc32 test from the overload above inline. If the two
			// copies diverge, a system description and an ECU extract for the same system would
			// use different templates.
			return new ExportCommand(system.AR31 ? SystemDesc31 : SystemDesc32
				, targetFiles, true, fileProlog
				, packageSystem, system, pncMappings, packageClusters, canClusters, linClusters, flexRayClusters, packageEcus, ecuInstances, packageGateways, gateways, packageIPduGroups, iPduGroups, packageFrames, frames, substitutionFrames, packagePdus, signalIPdus, multiplexedIPdus, dcmIPdus, nmPdus, nPdus, packageISignals, iSignals, packageDataTypes, booleanTypes, opaqueTypes, integerTypes, realTypes, charTypes, stringTypes, compuMethods, units, physicalDimensions, packageConstants, booleanLiterals, opaqueLiterals, integerLiterals, realLiterals, charLiterals, stringLiterals, packageSystemSignals, systemSignals, systemSignalGroups);
		}
		/// <summary>
		/// Overload for the Model40 element types. The compiler chooses between this overload and
		/// the Model one by the static type of system and the lists, so a caller holding Model40
		/// objects reaches this method without any runtime test. It covers diagnostics, NM and TP
		/// configs, Ethernet clusters, machines, SOME/IP service elements and the application and
		/// implementation data type lists, none of which the Model overloads accept.
		/// </summary>
		public IExportCommand GetSystemDescExportCommand(string targetFile, string fileProlog, string packageSystem, GenTool_CsAsrSystemDesc.Model40.ISystem system, List<GenTool_CsAsrSystemDesc.Model40.IPncMapping> pncMappings, string packageDiagnostics, List<GenTool_CsAsrSystemDesc.Model40.IDiagnosticContributionSet> diagnosticContributionSets, List<GenTool_CsAsrSystemDesc.Model40.IDiagnosticServiceTable> diagnosticServiceTables, List<GenTool_CsAsrSystemDesc.Model40.IDiagnosticConnection> diagnosticConnections, string packageNmConfigs, List<GenTool_CsAsrSystemDesc.Model40.INmConfig> nmConfigs, string packageTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.ICanTpConfig> canTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.IJ1939TpConfig> j1939TpConfigs, List<GenTool_CsAsrSystemDesc.Model40.ILinTpConfig> linTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpConfig> flexrayArTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayTpConfig> flexrayTpConfigs, string packageClusters, List<GenTool_CsAsrSystemDesc.Model40.ICanCluster> canClusters, List<GenTool_CsAsrSystemDesc.Model40.IJ1939Cluster> j1939Clusters, List<GenTool_CsAsrSystemDesc.Model40.ILinCluster> linClusters, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayCluster> flexrayClusters, List<GenTool_CsAsrSystemDesc.Model40.IEthernetCluster> ethernetClusters, string packageEcus, List<GenTool_CsAsrSystemDesc.Model40.IEcuInstance> ecuInstances, List<GenTool_CsAsrSystemDesc.Model40.IMachine> machines, string packageGateways, List<GenTool_CsAsrSystemDesc.Model40.IGateway> gateways, string packageIPduGroups, List<GenTool_CsAsrSystemDesc.Model40.IISignalIPduGroup> iSignalIPduGroups, List<GenTool_CsAsrSystemDesc.Model40.IPdurIPduGroup> pdurIPduGroups, string packageCanFrames, List<GenTool_CsAsrSystemDesc.Model40.ICanFrame> canFrames, string packageLinFrames, List<GenTool_CsAsrSystemDesc.Model40.ILinUnconditionalFrame> linUnconditionalFrames, List<GenTool_CsAsrSystemDesc.Model40.ILinSporadicFrame> linSporadicFrames, List<GenTool_CsAsrSystemDesc.Model40.ILinEventTriggeredFrame> linEventTriggeredFrames, string packageFlexrayFrames, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayFrame> flexrayFrames, string packagePdus, List<GenTool_CsAsrSystemDesc.Model40.IISignalIPdu> iSignalIPdus, List<GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu> multiplexedIPdus, List<GenTool_CsAsrSystemDesc.Model40.IUserDefinedIPdu> userDefinedIPdus, List<GenTool_CsAsrSystemDesc.Model40.IOvTpIPdu> ovTpIPdus, List<GenTool_CsAsrSystemDesc.Model40.IUserDefinedPdu> userDefinedPdus, List<GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu> j1939DcmIPdus, List<GenTool_CsAsrSystemDesc.Model40.IDcmIPdu> dcmIPdus, List<GenTool_CsAsrSystemDesc.Model40.ISecuredIPdu> securedIPdus, List<GenTool_CsAsrSystemDesc.Model40.IXcpPdu> xcpPdus, List<GenTool_CsAsrSystemDesc.Model40.INmPdu> nmPdus, List<GenTool_CsAsrSystemDesc.Model40.INPdu> nPdus, string packageISignals, List<GenTool_CsAsrSystemDesc.Model40.IISignal> iSignals, List<GenTool_CsAsrSystemDesc.Model40.IISignalGroup> iSignalGroups, string packageSwcs, List<GenTool_CsAsrSystemDesc.Model40.IServiceInterface> serviceInterfaces, List<GenTool_CsAsrSystemDesc.Model40.ISomeipServiceInterface> someipServiceInterfaces, List<GenTool_CsAsrSystemDesc.Model40.IProvidedSomeipServiceInstance> providedSomeipServiceInstances, List<GenTool_CsAsrSystemDesc.Model40.IRequiredSomeipServiceInstance> requiredSomeipServiceInstances, List<GenTool_CsAsrSystemDesc.Model40.IServiceInstanceToApplicationEndpointMapping> serviceInstanceToApplicationEndpointMappings, List<GenTool_CsAsrSystemDesc.Model40.ISomeipServiceInstanceToMachineMapping> someipServiceInstanceToMachineMappings, List<GenTool_CsAsrSystemDesc.Model40.ITransformationPropsSet> transformationPropsSets, List<GenTool_CsAsrSystemDesc.Model40.ISomeipDataPrototypeTransformationProps> someipDataPrototypeTransformationPropss, string packageDataTypes, List<GenTool_CsAsrSystemDesc.Model40.ISwBaseType> swBaseTypes, List<GenTool_CsAsrSystemDesc.Model40.IDataTypeMappingSet> dataTypeMappingSets, List<GenTool_CsAsrSystemDesc.Model40.IImplementationDataType> implementationDataTypes, List<GenTool_CsAsrSystemDesc.Model40.IApplicationPrimitiveDataType> applicationPrimitiveDataTypes, List<GenTool_CsAsrSystemDesc.Model40.IDataConstr> dataConstrs, List<GenTool_CsAsrSystemDesc.Model40.ICompuMethod> compuMethods, List<GenTool_CsAsrSystemDesc.Model40.IUnit> units, List<GenTool_CsAsrSystemDesc.Model40.IPhysicalDimension> physicalDimensions, string packageSystemSignals, List<GenTool_CsAsrSystemDesc.Model40.ISystemSignal> systemSignals, List<GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup> systemSignalGroups)
		{
			// The flags are tested in a fixed order: AR40, AR41, AR42, AR00042. The first true
			// flag wins, and SystemDesc00043 is the fallback when none is set. For example, AR40
			// false and AR41 true gives SystemDesc41. If both AR41 and AR42 were true,
			// SystemDesc41 would still win because it is tested first.
			string fileText = system.AR40 ? SystemDesc40 : (system.AR41 ? SystemDesc41 : (system.AR42 ? SystemDesc42 : (system.AR00042 ? SystemDesc00042 : SystemDesc00043)));

			// Fully qualified because this namespace also has an ExportCommand class that takes
			// the Model argument list. Without the prefix the call would bind to that class and
			// fail to compile against these argument types.
			return new GenTool_CsAsrSystemDesc.Exporter.AR40.ExportCommand(fileText
				, new string[] { targetFile }, false, fileProlog
				, packageSystem, system, pncMappings, packageDiagnostics, diagnosticContributionSets, diagnosticServiceTables, diagnosticConnections, packageNmConfigs, nmConfigs, packageTpConfigs, canTpConfigs, j1939TpConfigs, linTpConfigs, flexrayArTpConfigs, flexrayTpConfigs, packageClusters, canClusters, j1939Clusters, linClusters, flexrayClusters, ethernetClusters, packageEcus, ecuInstances, machines, packageGateways, gateways, packageIPduGroups, iSignalIPduGroups, pdurIPduGroups, packageCanFrames, canFrames, packageLinFrames, linUnconditionalFrames, linSporadicFrames, linEventTriggeredFrames, packageFlexrayFrames, flexrayFrames, packagePdus, iSignalIPdus, multiplexedIPdus, userDefinedIPdus, ovTpIPdus, userDefinedPdus, j1939DcmIPdus, dcmIPdus, securedIPdus, xcpPdus, nmPdus, nPdus, packageISignals, iSignals, iSignalGroups, packageSwcs, serviceInterfaces, someipServiceInterfaces, providedSomeipServiceInstances, requiredSomeipServiceInstances, serviceInstanceToApplicationEndpointMappings, someipServiceInstanceToMachineMappings, transformationPropsSets, someipDataPrototypeTransformationPropss, packageDataTypes, swBaseTypes, dataTypeMappingSets, implementationDataTypes, applicationPrimitiveDataTypes, dataConstrs, compuMethods, units, physicalDimensions, packageSystemSignals, systemSignals, systemSignalGroups);
		}
		/// <summary>
		/// ECU extract counterpart of the Model40 system description overload. It takes the same
		/// lists in the same order, but passes targetFiles unchanged with the extract flag set to
		/// true.
		/// </summary>
		public IExportCommand GetEcuExtractExportCommand(string[] targetFiles, string fileProlog, string packageSystem, GenTool_CsAsrSystemDesc.Model40.ISystem system, List<GenTool_CsAsrSystemDesc.Model40.IPncMapping> pncMappings, string packageDiagnostics, List<GenTool_CsAsrSystemDesc.Model40.IDiagnosticContributionSet> diagnosticContributionSets, List<GenTool_CsAsrSystemDesc.Model40.IDiagnosticServiceTable> diagnosticServiceTables, List<GenTool_CsAsrSystemDesc.Model40.IDiagnosticConnection> diagnosticConnections, string packageNmConfigs, List<GenTool_CsAsrSystemDesc.Model40.INmConfig> nmConfigs, string packageTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.ICanTpConfig> canTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.IJ1939TpConfig> j1939TpConfigs, List<GenTool_CsAsrSystemDesc.Model40.ILinTpConfig> linTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpConfig> flexrayArTpConfigs, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayTpConfig> flexrayTpConfigs, string packageClusters, List<GenTool_CsAsrSystemDesc.Model40.ICanCluster> canClusters, List<GenTool_CsAsrSystemDesc.Model40.IJ1939Cluster> j1939Clusters, List<GenTool_CsAsrSystemDesc.Model40.ILinCluster> linClusters, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayCluster> flexrayClusters, List<GenTool_CsAsrSystemDesc.Model40.IEthernetCluster> ethernetClusters, string packageEcus, List<GenTool_CsAsrSystemDesc.Model40.IEcuInstance> ecuInstances, List<GenTool_CsAsrSystemDesc.Model40.IMachine> machines, string packageGateways, List<GenTool_CsAsrSystemDesc.Model40.IGateway> gateways, string packageIPduGroups, List<GenTool_CsAsrSystemDesc.Model40.IISignalIPduGroup> iSignalIPduGroups, List<GenTool_CsAsrSystemDesc.Model40.IPdurIPduGroup> pdurIPduGroups, string packageCanFrames, List<GenTool_CsAsrSystemDesc.Model40.ICanFrame> canFrames, string packageLinFrames, List<GenTool_CsAsrSystemDesc.Model40.ILinUnconditionalFrame> linUnconditionalFrames, List<GenTool_CsAsrSystemDesc.Model40.ILinSporadicFrame> linSporadicFrames, List<GenTool_CsAsrSystemDesc.Model40.ILinEventTriggeredFrame> linEventTriggeredFrames, string packageFlexrayFrames, List<GenTool_CsAsrSystemDesc.Model40.IFlexrayFrame> flexrayFrames, string packagePdus, List<GenTool_CsAsrSystemDesc.Model40.IISignalIPdu> iSignalIPdus, List<GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu> multiplexedIPdus, List<GenTool_CsAsrSystemDesc.Model40.IUserDefinedIPdu> userDefinedIPdus, List<GenTool_CsAsrSystemDesc.Model40.IOvTpIPdu> ovTpIPdus, List<GenTool_CsAsrSystemDesc.Model40.IUserDefinedPdu> userDefinedPdus, List<GenTool_CsAsrSystemDesc.Model40.IJ1939DcmIPdu> j1939DcmIPdus, List<GenTool_CsAsrSystemDesc.Model40.IDcmIPdu> dcmIPdus, List<GenTool_CsAsrSystemDesc.Model40.ISecuredIPdu> securedIPdus, List<GenTool_CsAsrSystemDesc.Model40.IXcpPdu> xcpPdus, List<GenTool_CsAsrSystemDesc.Model40.INmPdu> nmPdus, List<GenTool_CsAsrSystemDesc.Model40.INPdu> nPdus, string packageISignals, List<GenTool_CsAsrSystemDesc.Model40.IISignal> iSignals, List<GenTool_CsAsrSystemDesc.Model40.IISignalGroup> iSignalGroups, string packageSwcs, List<GenTool_CsAsrSystemDesc.Model40.IServiceInterface> serviceInterfaces, List<GenTool_CsAsrSystemDesc.Model40.ISomeipServiceInterface> someipServiceInterfaces, List<GenTool_CsAsrSystemDesc.Model40.IProvidedSomeipServiceInstance> providedSomeipServiceInstances, List<GenTool_CsAsrSystemDesc.Model40.IRequiredSomeipServiceInstance> requiredSomeipServiceInstances, List<GenTool_CsAsrSystemDesc.Model40.IServiceInstanceToApplicationEndpointMapping> serviceInstanceToApplicationEndpointMappings, List<GenTool_CsAsrSystemDesc.Model40.ISomeipServiceInstanceToMachineMapping> someipServiceInstanceToMachineMappings, List<GenTool_CsAsrSystemDesc.Model40.ITransformationPropsSet> transformationPropsSets, List<GenTool_CsAsrSystemDesc.Model40.ISomeipDataPrototypeTransformationProps> someipDataPrototypeTransformationPropss, string packageDataTypes, List<GenTool_CsAsrSystemDesc.Model40.ISwBaseType> swBaseTypes, List<GenTool_CsAsrSystemDesc.Model40.IDataTypeMappingSet> dataTypeMappingSets, List<GenTool_CsAsrSystemDesc.Model40.IImplementationDataType> implementationDataTypes, List<GenTool_CsAsrSystemDesc.Model40.IApplicationPrimitiveDataType> applicationPrimitiveDataTypes, List<GenTool_CsAsrSystemDesc.Model40.IDataConstr> dataConstrs, List<GenTool_CsAsrSystemDesc.Model40.ICompuMethod> compuMethods, List<GenTool_CsAsrSystemDesc.Model40.IUnit> units, List<GenTool_CsAsrSystemDesc.Model40.IPhysicalDimension> physicalDimensions, string packageSystemSignals, List<GenTool_CsAsrSystemDesc.Model40.ISystemSignal> systemSignals, List<GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup> systemSignalGroups)
		{
			// Same four-step flag chain and SystemDesc00043 fallback as the single-file Model40
			// overload. Both copies must be edited together when a version is added.
			return new GenTool_CsAsrSystemDesc.Exporter.AR40.ExportCommand(system.AR40 ? SystemDesc40 : (system.AR41 ? SystemDesc41 : (system.AR42 ? SystemDesc42 : (system.AR00042 ? SystemDesc00042 : SystemDesc00043)))
				, targetFiles, true, fileProlog
				, packageSystem, system, pncMappings, packageDiagnostics, diagnosticContributionSets, diagnosticServiceTables, diagnosticConnections, packageNmConfigs, nmConfigs, packageTpConfigs, canTpConfigs, j1939TpConfigs, linTpConfigs, flexrayArTpConfigs, flexrayTpConfigs, packageClusters, canClusters, j1939Clusters, linClusters, flexrayClusters, ethernetClusters, packageEcus, ecuInstances, machines, packageGateways, gateways, packageIPduGroups, iSignalIPduGroups, pdurIPduGroups, packageCanFrames, canFrames, packageLinFrames, linUnconditionalFrames, linSporadicFrames, linEventTriggeredFrames, packageFlexrayFrames, flexrayFrames, packagePdus, iSignalIPdus, multiplexedIPdus, userDefinedIPdus, ovTpIPdus, userDefinedPdus, j1939DcmIPdus, dcmIPdus, securedIPdus, xcpPdus, nmPdus, nPdus, packageISignals, iSignals, iSignalGroups, packageSwcs, serviceInterfaces, someipServiceInterfaces, providedSomeipServiceInstances, requiredSomeipServiceInstances, serviceInstanceToApplicationEndpointMappings, someipServiceInstanceToMachineMappings, transformationPropsSets, someipDataPrototypeTransformationPropss, packageDataTypes, swBaseTypes, dataTypeMappingSets, implementationDataTypes, applicationPrimitiveDataTypes, dataConstrs, compuMethods, units, physicalDimensions, packageSystemSignals, systemSignals, systemSignalGroups);
		}
		/// <summary>
		/// Builds a single-file software component export from port prototype blueprints,
		/// sender-receiver interfaces and the data type lists. It uses the same flag order as the
		/// Model40 system description, but picks from the SwComponent templates, and calls the AR40
		/// ExportCommand constructor that takes this shorter argument set.
		/// </summary>
		public IExportCommand GetSwComponentExportCommand(string targetFile, string fileProlog, string packageSystem, GenTool_CsAsrSystemDesc.Model40.ISystem system, string packageSwcs, List<GenTool_CsAsrSystemDesc.Model40.IPortPrototypeBlueprint> portPrototypeBlueprints, List<GenTool_CsAsrSystemDesc.Model40.ISenderReceiverInterface> senderReceiverInterfaces, string packageDataTypes, List<GenTool_CsAsrSystemDesc.Model40.ISwBaseType> swBaseTypes, List<GenTool_CsAsrSystemDesc.Model40.IDataTypeMappingSet> dataTypeMappingSets, List<GenTool_CsAsrSystemDesc.Model40.IImplementationDataType> implementationDataTypes, List<GenTool_CsAsrSystemDesc.Model40.IApplicationPrimitiveDataType> applicationPrimitiveDataTypes, List<GenTool_CsAsrSystemDesc.Model40.IDataConstr> dataConstrs, List<GenTool_CsAsrSystemDesc.Model40.ICompuMethod> compuMethods, List<GenTool_CsAsrSystemDesc.Model40.IUnit> units, List<GenTool_CsAsrSystemDesc.Model40.IPhysicalDimension> physicalDimensions)
		{
			// The test order is AR40, AR41, AR42, AR00042, with SwComponent00043 as the fallback.
			// A system whose AR42 flag is the first true one in that order gets SwComponent42.
			string fileText = system.AR40 ? SwComponent40 : (system.AR41 ? SwComponent41 : (system.AR42 ? SwComponent42 : (system.AR00042 ? SwComponent00042 : SwComponent00043)));

			// The flag after the one-element target array is false, matching the other single-file
			// exports.
			return new GenTool_CsAsrSystemDesc.Exporter.AR40.ExportCommand(fileText
				, new string[] { targetFile }, false, fileProlog
				, packageSwcs, portPrototypeBlueprints, senderReceiverInterfaces, packageDataTypes, swBaseTypes, dataTypeMappingSets, implementationDataTypes, applicationPrimitiveDataTypes, dataConstrs, compuMethods, units, physicalDimensions);
		}

		/// <summary>
		/// Each template property returns its string straight from the generated
		/// Properties.Resources accessor when read. The property itself stores nothing, and a
		/// private instance property is used although no instance state is touched.
		/// </summary>
		string SystemDesc31
		{
			get
			{
				return Properties.Resources.systemdesc_314_ext;
			}
		}
		/// <summary>
		/// Template used by both Model overloads whenever AR31 is false.
		/// </summary>
		string SystemDesc32
		{
			get
			{
				return Properties.Resources.systemdesc_321;
			}
		}
		/// <summary>
		/// First candidate in every Model40 system description chain, chosen when AR40 is true.
		/// </summary>
		string SystemDesc40
		{
			get
			{
				return Properties.Resources.systemdesc_403;
			}
		}
		/// <summary>
		/// Reached only when AR40 is false and AR41 is true.
		/// </summary>
		string SystemDesc41
		{
			get
			{
				return Properties.Resources.systemdesc_412;
			}
		}
		/// <summary>
		/// Reached only when AR40 and AR41 are false and AR42 is true.
		/// </summary>
		string SystemDesc42
		{
			get
			{
				return Properties.Resources.systemdesc_421;
			}
		}
		/// <summary>
		/// Reached only when the three earlier flags are false and AR00042 is true.
		/// </summary>
		string SystemDesc00042
		{
			get
			{
				return Properties.Resources.systemdesc_00042;
			}
		}
		/// <summary>
		/// Fallback of the Model40 system description chains: returned whenever none of AR40, AR41,
		/// AR42 or AR00042 is true.
		/// </summary>
		string SystemDesc00043
		{
			get
			{
				return Properties.Resources.systemdesc_00043;
			}
		}
		/// <summary>
		/// Software component templates follow the same version order as the system description
		/// ones, and are used only by GetSwComponentExportCommand.
		/// </summary>
		string SwComponent40
		{
			get
			{
				return Properties.Resources.swcomponent_403;
			}
		}
		/// <summary>
		/// Chosen when AR40 is false and AR41 is true.
		/// </summary>
		string SwComponent41
		{
			get
			{
				return Properties.Resources.swcomponent_412;
			}
		}
		/// <summary>
		/// Chosen when AR40 and AR41 are false and AR42 is true.
		/// </summary>
		string SwComponent42
		{
			get
			{
				return Properties.Resources.swcomponent_421;
			}
		}
		/// <summary>
		/// Chosen when AR00042 is the first true flag in the chain.
		/// </summary>
		string SwComponent00042
		{
			get
			{
				return Properties.Resources.swcomponent_00042;
			}
		}
		/// <summary>
		/// Fallback of the software component chain, returned when none of the four tested flags is
		/// true.
		/// </summary>
		string SwComponent00043
		{
			get
			{
				return Properties.Resources.swcomponent_00043;
			}
		}
		/// <summary>
		/// The only way to reach the manager. It returns the same object on every call, since the
		/// backing field is static, readonly and set once.
		/// </summary>
		public static ExportManager Instance
		{
			get { return ExportManager.instance; }
		}
	}
}
