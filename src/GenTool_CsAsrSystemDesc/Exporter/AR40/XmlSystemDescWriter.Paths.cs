/*
 * Builds slash-separated reference paths for model elements from each element's Package, the short
 * names of its owners and its own name. Each path starts with "/" and the Package. Nested elements
 * reach their owners through Parent chains, so every link a method walks must be non-null or the
 * member access throws. makeFibexElementPath picks a top-level builder by runtime type and returns
 * an empty string when no check matches. No state is kept; each method only concatenates strings,
 * and getSubPackage takes the last segment of a package string.
 */
using System;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
	internal partial class XmlSystemDescWriter : XmlArWriter
	{
		/// <summary>
		/// The checks run in order and the first matching interface wins, so an element
		/// implementing two of these interfaces gets the path of the earlier one; unmatched types
		/// yield "".
		/// </summary>
		private string makeFibexElementPath(IIdentifiable fibexElement)
		{
			if (fibexElement is INmConfig) return makeNmConfigPath((INmConfig)fibexElement);
			if (fibexElement is ITpConfig) return makeTpConfigPath((ITpConfig)fibexElement);
			if (fibexElement is ICommunicationCluster) return makeClusterPath((ICommunicationCluster)fibexElement);
			if (fibexElement is IEcuInstance) return makeEcuPath((IEcuInstance)fibexElement);
			if (fibexElement is IGateway) return makeGatewayPath((IGateway)fibexElement);
			if (fibexElement is IISignalIPduGroup) return makeISignalIPduGroupPath((IISignalIPduGroup)fibexElement);
			if (fibexElement is IPdurIPduGroup) return makePdurIPduGroupPath((IPdurIPduGroup)fibexElement);
			if (fibexElement is IFrame) return makeFramePath((IFrame)fibexElement);
			if (fibexElement is IPdu) return makePduPath((IPdu)fibexElement);
			
			// Signals and signal groups are tested only after every earlier check has failed, and
			// both builders use ShortNameSuffix rather than ShortName.
			if (fibexElement is IISignal) return makeISignalPath((IISignal)fibexElement);
			if (fibexElement is IISignalGroup) return makeISignalGroupPath((IISignalGroup)fibexElement);
			
			return "";
		}
		
		private string makeDiagnosticServiceTablePath(IDiagnosticServiceTable diagnosticServiceTable)
		{
			// Two-level path for elements directly inside a package: Package "Diag" and ShortName
			// "Table1" give "/Diag/Table1"; the same shape repeats in the builders that use no
			// Parent.
			return "/" + diagnosticServiceTable.Package + "/" + diagnosticServiceTable.ShortName;
		}
		
		private string makeDiagnosticConnectionPath(IDiagnosticConnection diagnosticConnection)
		{
			return "/" + diagnosticConnection.Package + "/" + diagnosticConnection.ShortName;
		}
		
		private string makeServiceInterfacePath(IServiceInterface serviceInterface)
		{
			return "/"+serviceInterface.Package+"/"+serviceInterface.ShortName;
		}
		
		private string makeServiceInterfaceDeploymentPath(IServiceInterfaceDeployment serviceInterfaceDeployment)
		{
			return "/"+serviceInterfaceDeployment.Package+"/"+serviceInterfaceDeployment.ShortName;
		}
		
		private string makePortInterfacePath(IPortInterface portInterface)
		{
			return "/"+portInterface.Package+"/"+portInterface.ShortName;
		}
		
		private string makeServiceInstancePath(IAdaptivePlatformServiceInstance serviceInstance)
		{
			return "/"+serviceInstance.Package+"/"+serviceInstance.ShortName;
		}
		
		private string makeAutosarDataPrototypePath(IAutosarDataPrototype autosarDataPrototype)
		{
			// Inserts the owning element's short name between package and own name: Package "P",
			// parent "If1", name "D" give "/P/If1/D".
			return "/"+autosarDataPrototype.Package+"/"+autosarDataPrototype.Parent.ShortName+"/"+autosarDataPrototype.ShortName;
		}
		
		private string makeDataPrototypePath(IDataPrototype dataPrototype)
		{
			// A prototype owned by a client-server operation sits one level deeper, so the
			// operation's own parent name comes first: "/P/If1/Op1/Arg1"; any other parent gives
			// "/P/If1/Arg1".
			if (dataPrototype.Parent is IClientServerOperation)
			{
				return "/"+dataPrototype.Package+"/"+((IClientServerOperation)dataPrototype.Parent).Parent.ShortName+"/"+dataPrototype.Parent.ShortName+"/"+dataPrototype.ShortName;
			}
			else
			{
				return "/"+dataPrototype.Package+"/"+dataPrototype.Parent.ShortName+"/"+dataPrototype.ShortName;
			}
		}
		
		private string makeFieldPath(IField field)
		{
			return "/"+field.Package+"/"+field.Parent.ShortName+"/"+field.ShortName;
		}
		
		private string makeClientServerOperationPath(IClientServerOperation clientServerOperation)
		{
			return "/"+clientServerOperation.Package+"/"+clientServerOperation.Parent.ShortName+"/"+clientServerOperation.ShortName;
		}
		
		private string makeSomeipEventPath(ISomeipEvent someipEvent)
		{
			// When the event belongs to an ISomeipField, the field's parent name is added before
			// the field name, giving four segments; otherwise only the direct parent is used.
			if(someipEvent.Parent is ISomeipField)
			{
				return "/"+someipEvent.Package+"/"+((ISomeipField)(someipEvent.Parent)).Parent.ShortName+"/"+someipEvent.Parent.ShortName+"/"+someipEvent.ShortName;
			}
			else
			{
				return "/"+someipEvent.Package+"/"+someipEvent.Parent.ShortName+"/"+someipEvent.ShortName;
			}
		}
		
		private string makeSomeipEventGroupPath(ISomeipEventGroup someipEventGroup)
		{
			return "/"+someipEventGroup.Package+"/"+someipEventGroup.Parent.ShortName+"/"+someipEventGroup.ShortName;
		}
		
		private string makeSomeipTransformationPropsPath(IApSomeipTransformationProps someipTransformationProps)
		{
			return "/"+someipTransformationProps.Package+"/"+someipTransformationProps.Parent.ShortName+"/"+someipTransformationProps.ShortName;
		}
		
		private string makeNmConfigPath(INmConfig nmConfig)
		{
			return "/"+nmConfig.Package+"/"+nmConfig.ShortName;
		}
		
		private string makeNmClusterPath(INmCluster nmCluster)
		{
			return "/"+nmCluster.Package+"/"+nmCluster.Parent.ShortName+"/"+nmCluster.ShortName;
		}
		
		private string makeNmNodePath(INmNode nmNode)
		{
			// Uses the grandparent name, then the parent name: grandparent "C", parent "N1", name
			// "X" give "/P/C/N1/X".
			return "/"+nmNode.Package+"/"+nmNode.Parent.Parent.ShortName+"/"+nmNode.Parent.ShortName+"/"+nmNode.ShortName;
		}
		
		private string makeNmEcuPath(INmEcu nmEcu)
		{
			return "/"+nmEcu.Package+"/"+nmEcu.Parent.ShortName+"/"+nmEcu.ShortName;
		}
		
		private string makeTpConfigPath(ITpConfig tpConfig)
		{
			return "/"+tpConfig.Package+"/"+tpConfig.ShortName;
		}
		
		private string makeTpAddressPath(ITpAddress tpAddress)
		{
			return "/"+tpAddress.Package+"/"+tpAddress.Parent.ShortName+"/"+tpAddress.ShortName;
		}
		
		/// <summary>
		/// Overload for ICanTpAddress with the same layout; C# chooses between overloads by the
		/// argument's static type.
		/// </summary>
		private string makeTpAddressPath(ICanTpAddress tpAddress)
		{
			return "/"+tpAddress.Package+"/"+tpAddress.Parent.ShortName+"/"+tpAddress.ShortName;
		}
		
		private string makeTpConnectionPath(ITpConnection tpConnection)
		{		
			// Only ICanTpConnection is matched here; any other connection type returns "".
			if (tpConnection is ICanTpConnection) return makeCanTpConnectionPath((ICanTpConnection)tpConnection);
			
			return "";
		}
		
		private string makeCanTpConnectionPath(ICanTpConnection canTpConnection)
		{
			// Unlike the other builders, the package is taken from the parent rather than from the
			// connection itself.
			return "/"+canTpConnection.Parent.Package+"/"+canTpConnection.Parent.ShortName+"/"+canTpConnection.ShortName;
		}
		
		private string makeCanTpChannelPath(ICanTpChannel canTpChannel)
		{
			return "/"+canTpChannel.Package+"/"+canTpChannel.Parent.ShortName+"/"+canTpChannel.ShortName;
		}
		
		/// <summary>
		/// Each tp node overload below builds the same three-segment path and differs only in
		/// parameter type.
		/// </summary>
		private string makeTpNodePath(ICanTpNode tpNode)
		{
			return "/"+tpNode.Package+"/"+tpNode.Parent.ShortName+"/"+tpNode.ShortName;
		}
		
		private string makeTpNodePath(IJ1939TpNode tpNode)
		{
			return "/"+tpNode.Package+"/"+tpNode.Parent.ShortName+"/"+tpNode.ShortName;
		}
		
		private string makeTpNodePath(ILinTpNode tpNode)
		{
			return "/"+tpNode.Package+"/"+tpNode.Parent.ShortName+"/"+tpNode.ShortName;
		}
		
		private string makeTpNodePath(IFlexrayArTpNode tpNode)
		{
			return "/"+tpNode.Package+"/"+tpNode.Parent.ShortName+"/"+tpNode.ShortName;
		}
		
		private string makeTpNodePath(IFlexrayTpNode tpNode)
		{
			return "/"+tpNode.Package+"/"+tpNode.Parent.ShortName+"/"+tpNode.ShortName;
		}
		
		private string makeTpPduPoolPath(IFlexrayTpPduPool tpPduPool)
		{
			return "/"+tpPduPool.Package+"/"+tpPduPool.Parent.ShortName+"/"+tpPduPool.ShortName;
		}
		
		private string makeTpConnectionControlPath(IFlexrayTpConnectionControl tpConnectionControl)
		{
			return "/"+tpConnectionControl.Package+"/"+tpConnectionControl.Parent.ShortName+"/"+tpConnectionControl.ShortName;
		}
		
		private string makeClusterPath(ICommunicationCluster communicationCluster)
		{
			return "/"+communicationCluster.Package+"/"+communicationCluster.ShortName;
		}
		
		private string makeFrameTriggeringPath(IFrameTriggering frameTriggering)
		{
			// Skips one level: the segment before the parent name comes from three Parent steps
			// up, not two, so owners A (three up) and B (direct parent) give "/P/A/B/N".
			return "/"+frameTriggering.Package+"/"+frameTriggering.Parent.Parent.Parent.ShortName+"/"+frameTriggering.Parent.ShortName+"/"+frameTriggering.ShortName;
		}
		
		private string makePduTriggeringPath(IPduTriggering pduTriggering)
		{
			// Same three-step/one-step layout as frame triggerings.
			return "/"+pduTriggering.Package+"/"+pduTriggering.Parent.Parent.Parent.ShortName+"/"+pduTriggering.Parent.ShortName+"/"+pduTriggering.ShortName;
		}
		
		private string makeISignalTriggeringPath(IISignalTriggering iSignalTriggering)
		{
			return "/"+iSignalTriggering.Package+"/"+iSignalTriggering.Parent.Parent.Parent.ShortName+"/"+iSignalTriggering.Parent.ShortName+"/"+iSignalTriggering.ShortName;
		}
		
		private string makeScheduleTablePath(ILinScheduleTable linScheduleTable)
		{
			// Schedule tables follow the triggering layout: three Parent steps up, then the direct
			// parent.
			return "/"+linScheduleTable.Package+"/"+linScheduleTable.Parent.Parent.Parent.ShortName+"/"+linScheduleTable.Parent.ShortName+"/"+linScheduleTable.ShortName;
		}
		
		private string makeEcuPath(IEcuInstance ecuInstance)
		{
			return "/"+ecuInstance.Package+"/"+ecuInstance.ShortName;
		}
		
		private string makeCommunicationControllerPath(ICommunicationController communicationController)
		{
			return "/"+communicationController.Package+"/"+communicationController.Parent.ShortName+"/"+communicationController.ShortName;
		}
		
		private string makeCommunicationConnectorPath(ICommunicationConnector communicationConnector)
		{
			// The owner segment comes from Parent when it is set, otherwise from ParentMachine,
			// which must then be non-null.
			return "/"+communicationConnector.Package+"/"+(communicationConnector.Parent != null ? communicationConnector.Parent.ShortName : communicationConnector.ParentMachine.ShortName)+"/"+communicationConnector.ShortName;
		}
		
		private string makeCommConnectorPortPath(ICommConnectorPort commConnectorPort)
		{
			// Port paths go through the connector's parent, then the connector:
			// "/P/E1/Conn1/Port1".
			return "/"+commConnectorPort.Package+"/"+commConnectorPort.Parent.Parent.ShortName+"/"+commConnectorPort.Parent.ShortName+"/"+commConnectorPort.ShortName;
		}
		
		private string makeGatewayPath(IGateway gateway)
		{
			return "/"+gateway.Package+"/"+gateway.ShortName;
		
		}
		private string makeISignalIPduGroupPath(IISignalIPduGroup iSignalIPduGroup)
		{
			return "/"+iSignalIPduGroup.Package+"/"+iSignalIPduGroup.ShortName;
		}
		
		private string makePdurIPduGroupPath(IPdurIPduGroup pdurIPduGroup)
		{
			return "/"+pdurIPduGroup.Package+"/"+pdurIPduGroup.ShortName;
		}
		
		private string makeNetworkEndpointPath(INetworkEndpoint networkEndpoint)
		{
			// Follows the triggering layout, skipping the grandparent and using the element three
			// levels up.
			return "/"+networkEndpoint.Package+"/"+networkEndpoint.Parent.Parent.Parent.ShortName+"/"+networkEndpoint.Parent.ShortName+"/"+networkEndpoint.ShortName;
		}

		private string makeFramePath(IFrame frame)
		{
			// Frames, PDUs, signals and signal groups use ShortNameSuffix in place of ShortName as
			// the last segment.
			return "/"+frame.Package+"/"+frame.ShortNameSuffix;
		}
		
		private string makePduPath(IPdu pdu)
		{
			return "/"+pdu.Package+"/"+pdu.ShortNameSuffix;
		}
		
		private string makeISignalToIPduMappingPath(IISignalToIPduMapping iSignalToIPduMapping)
		{
			// The middle segment is the parent's ShortNameSuffix, matching how makePduPath names a
			// PDU, while the mapping itself keeps its ShortName.
			return "/"+iSignalToIPduMapping.Package+"/"+iSignalToIPduMapping.Parent.ShortNameSuffix+"/"+iSignalToIPduMapping.ShortName;
		}
		
		private string makeISignalPath(IISignal iSignal)
		{
			return "/"+iSignal.Package+"/"+iSignal.ShortNameSuffix;
		}
		
		private string makeISignalGroupPath(IISignalGroup iSignalGroup)
		{
			return "/"+iSignalGroup.Package+"/"+iSignalGroup.ShortNameSuffix;
		}

		private string makeSwBaseTypePath(ISwBaseType swBaseType)
		{
			return "/"+swBaseType.Package+"/"+swBaseType.ShortName;
		}
		
		private string makeAutosarDataTypePath(IAutosarDataType autosarDataType)
		{
			return "/"+autosarDataType.Package+"/"+autosarDataType.ShortName;
		}
		
		private string makeDataConstrPath(IDataConstr dataConstr)
		{
			return "/" + dataConstr.Package + "/" + dataConstr.ShortName;
		}
		
		private string makeCompuMethodPath(ICompuMethod compuMethod)
		{
			return "/"+compuMethod.Package+"/"+compuMethod.ShortName;
		}

		private string makeUnitPath(IUnit unit)
		{
			return "/"+unit.Package+"/"+unit.ShortName;
		}

		private string makePhysicalDimensionPath(IPhysicalDimension physicalDimension)
		{
			return "/"+physicalDimension.Package+"/"+physicalDimension.ShortName;
		}

		private string makeSystemSignalPath(ISystemSignal systemSignal)
		{
			return "/"+systemSignal.Package+"/"+systemSignal.ShortName;
		}

		private string makeSystemSignalGroupPath(ISystemSignalGroup systemSignalGroup)
		{
			return "/"+systemSignalGroup.Package+"/"+systemSignalGroup.ShortName;
		}
		
		private string getSubPackage(string package)
		{
			// Returns the text after the last '/': "A/B/C" gives "C". With no '/', LastIndexOf
			// returns -1, so the start is 0 and the whole string comes back. A trailing '/' gives
			// "". A null package throws.
			return package.Substring(package.LastIndexOf('/')+1);
		}
	}
}
