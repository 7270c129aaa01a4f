using System;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
    /// <summary> Class encapsulates the creation of paths for the distinct model
    ///           elements. Next is a little doc snippet taken from SaxSystemDescReader:
    ///
    /// System
    ///   - EcuInstance
    ///        - CommunicationController
    ///        - ECU/CP mapping
    ///   - Gateway
    ///   - CommunicationConnector
    ///   - Network Topology
    ///        - CommunicationConnectorPort
    ///   - ISignalIPduGroup
    ///        - Frame
    ///             - PDU
    ///                  - ISignalToPduMapping
    ///                       - ISignal
    ///                            - SystemSignal			- DataConstraint
    ///                            - FlexrayTpNode				- Network range
    ///                            - FlexrayTpConnectionControl	- Channel
    ///   - Data
    ///        - PrimitiveType		- CompuMethod
    ///        - ConstantSpecification			- ValueSpecification
    ///        - Unit
    ///        - PhysicalDimension
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        ///     Make a path for a TP address.
        /// </summary>
        /// <param name="tpAddress"> The tp address to create the path for. </param>
        ///
        /// <returns> name of TpAddress, consists of package path and tp connection
        ///           control path. </returns>
        private string makeTpAddressPath(ITpAddress tpAddress)
        {
            // Two parent levels go into the path, so both Parent and Parent.Parent must be set or
            // this throws. Example: Package "Tp", grandparent "Cluster", parent "Ctrl" and
            // ShortName "Addr" give "/Tp/Cluster/Ctrl/Addr".
            return "/" + tpAddress.Package + "/" + tpAddress.Parent.Parent.ShortName + "/" + tpAddress.Parent.ShortName + "/" + tpAddress.ShortName;
        }

        /// <summary>
        ///     Make a path for a Tp Node.
        /// </summary>
        /// <param name="tpNode"> The Tp Node to create the path for. </param>
        ///
        /// <returns> name of TpNode. </returns>
        private string makeTpNodePath(ITpNode tpNode)
        {
            // Same four-segment form as the TP address path. Parent and Parent.Parent must not be
            // null.
            return "/" + tpNode.Package + "/" + tpNode.Parent.Parent.ShortName + "/" + tpNode.Parent.ShortName + "/" + tpNode.ShortName;
        }

        /// <summary>
        ///     Make a path for an IsoTp PDU pool.
        /// </summary>
        /// <param name="isoTpPduPool"> The IsoTp PDU pool to create the path for. </param>
        ///
        /// <returns> name of IsoTpPduPool. </returns>
        private string makeIsoTpPduPoolPath(IFlexRayIsoTpPduPool isoTpPduPool)
        {
            // Same four-segment form. The pool's Parent and Parent.Parent must not be null.
            return "/" + isoTpPduPool.Package + "/" + isoTpPduPool.Parent.Parent.ShortName + "/" + isoTpPduPool.Parent.ShortName + "/" + isoTpPduPool.ShortName;
        }

        /// <summary>
        ///     Make a path for an Tp connection control.
        /// </summary>
        /// <param name="tpConnectionControl">  The tp connection control to create the path
        ///                                     for. </param>
        ///
        /// <returns> name of TpConnectionControl. </returns>
        private string makeTpConnectionControlPath(IFlexRayIsoTpConnectionControl tpConnectionControl)
        {
            // Same four-segment form. The connection control's Parent and Parent.Parent must not
            // be null.
            return "/" + tpConnectionControl.Package + "/" + tpConnectionControl.Parent.Parent.ShortName + "/" + tpConnectionControl.Parent.ShortName + "/" + tpConnectionControl.ShortName;
        }

        /// <summary>
        ///     Make a path for an ECU instance.
        /// </summary>
        /// <param name="ecuInstance"> The ECU instance to create the path for. </param>
        ///
        /// <returns> name of EcuInstance. </returns>
        private string makeEcuPath(IEcuInstance ecuInstance)
        {
            // The package is inserted verbatim, so a package that already starts or ends with '/'
            // yields "//" in the path. A null segment concatenates as an empty string.
            return "/" + ecuInstance.Package + "/" + ecuInstance.ShortName;
        }

        /// <summary>
        ///     Make a path for an communication controller.
        /// </summary>
        /// <param name="communicationController"> The communication controller to create the
        ///                                        path for. </param>
        ///
        /// <returns> name of CommunicationController. </returns>
        private string makeCommunicationControllerPath(ICommunicationController communicationController)
        {
            // One parent level: Parent must be set. Example: Package "Ecus", parent "Ecu1" and
            // ShortName "Ctrl" give "/Ecus/Ecu1/Ctrl".
            return "/" + communicationController.Package + "/" + communicationController.Parent.ShortName + "/" + communicationController.ShortName;
        }

        /// <summary>
        ///     Make a path for communication connector.
        /// </summary>
        /// <param name="communicationConnector"> The communication connector to create the path
        ///                                       for. </param>
        ///
        /// <returns> name of CommunicationConnector. </returns>
        private string makeCommunicationConnectorPath(ICommunicationConnector communicationConnector)
        {
            // One parent level, as for communication controllers. Parent must not be null.
            return "/" + communicationConnector.Package + "/" + communicationConnector.Parent.ShortName + "/" + communicationConnector.ShortName;
        }

        /// <summary>
        ///     Make a path for an communication connector port.
        /// </summary>
        /// <param name="commConnectorPort"> The communication connector port to create the path
        ///                                  for. </param>
        ///
        /// <returns> name of CommConnectorPort. </returns>
        private string makeCommConnectorPortPath(ICommConnectorPort commConnectorPort)
        {
            // The port sits two levels down, so Parent and Parent.Parent must be set. Example:
            // Package "Topo", grandparent "Ecu1", parent "Conn" and ShortName "Port" give
            // "/Topo/Ecu1/Conn/Port".
            return "/" + commConnectorPort.Package + "/" + commConnectorPort.Parent.Parent.ShortName + "/" + commConnectorPort.Parent.ShortName + "/" + commConnectorPort.ShortName;
        }

        /// <summary>
        ///     Make a path for a gateway.
        /// </summary>
        /// <param name="gateway"> The gateway to create the path for. </param>
        ///
        /// <returns> name of Gateway. </returns>
        private string makeGatewayPath(IGateway gateway)
        {
            return "/" + gateway.Package + "/" + gateway.ShortName;
        }

        /// <summary>
        ///     Make a path for a IPDU Group.
        /// </summary>
        /// <param name="iPduGroup"> The IPDU Group to create the path for. </param>
        ///
        /// <returns> name of IPduGroup. </returns>
        private string makeIPduGroupPath(IIPduGroup iPduGroup)
        {
            return "/" + iPduGroup.Package + "/" + iPduGroup.ShortName;
        }

        /// <summary>
        ///     Make a path for a frame.
        /// </summary>
        /// <param name="frame"> The frame to create the path for. </param>
        ///
        /// <returns> name of Frame. </returns>
        private string makeFramePath(IFrame frame)
        {
            // Frames are addressed by ShortNameSuffix rather than ShortName, so two frames with
            // equal suffixes in one package get the same path.
            return "/" + frame.Package + "/" + frame.ShortNameSuffix;
        }

        /// <summary>
        ///     Make a path for a pdu.
        /// </summary>
        /// <param name="pdu"> The pdu to create the path for. </param>
        ///
        /// <returns> name of Pdu. </returns>
        private string makePduPath(IPdu pdu)
        {
            // Like frames, PDUs are addressed by ShortNameSuffix, not ShortName.
            return "/" + pdu.Package + "/" + pdu.ShortNameSuffix;
        }

        /// <summary>
        ///     Make a path for an ISignalToIPduMapping.
        /// </summary>
        /// <param name="iSignalToIPduMapping"> The iSignalToIPduMapping to create the path for.
        /// </param>
        ///
        /// <returns> name of ISignalToIPduMapping. </returns>
        private string makeISignalToIPduMappingPath(IISignalToIPduMapping iSignalToIPduMapping)
        {
            // The parent segment uses the parent's ShortNameSuffix, not its ShortName, the same
            // member the frame, PDU and ISignal paths use for their last segment. Example: Package
            // "P", parent suffix "Pdu1" and ShortName "M" give "/P/Pdu1/M".
            return "/" + iSignalToIPduMapping.Package + "/" + iSignalToIPduMapping.Parent.ShortNameSuffix + "/" + iSignalToIPduMapping.ShortName;
        }

        /// <summary>
        ///     Make a path for an ISignal.
        /// </summary>
        /// <param name="iSignal"> The iSignal to create the path for. </param>
        ///
        /// <returns> name of ISignal. </returns>
        private string makeISignalPath(IISignal iSignal)
        {
            // ISignals are addressed by ShortNameSuffix, not ShortName.
            return "/" + iSignal.Package + "/" + iSignal.ShortNameSuffix;
        }

        /// <summary>
        ///     Make a path for a data type.
        /// </summary>
        /// <param name="dataType"> The data type to create the path for. </param>
        ///
        /// <returns> name of PrimitiveType. </returns>
        private string makeDataTypePath(IPrimitiveType dataType)
        {
            return "/" + dataType.Package + "/" + dataType.ShortName;
        }

        /// <summary>
        ///     Make a path for a compu method.
        /// </summary>
        /// <param name="compuMethod"> The compu method to create the path for. </param>
        ///
        /// <returns> name of CompuMethod. </returns>
        private string makeCompuMethodPath(ICompuMethod compuMethod)
        {
            return "/" + compuMethod.Package + "/" + compuMethod.ShortName;
        }

        /// <summary>
        ///     Make a path for a unit.
        /// </summary>
        /// <param name="unit"> The unit to create the path for. </param>
        ///
        /// <returns> name of Unit. </returns>
        private string makeUnitPath(IUnit unit)
        {
            return "/" + unit.Package + "/" + unit.ShortName;
        }

        /// <summary>
        ///     Make a path for a physical dimension.
        /// </summary>
        /// <param name="physicalDimension"> The physical dimension to create the path for. </param>
        ///
        /// <returns> name of PhysicalDimension. </returns>
        private string makePhysicalDimensionPath(IPhysicalDimension physicalDimension)
        {
            return "/" + physicalDimension.Package + "/" + physicalDimension.ShortName;
        }

        /// <summary>
        ///     Make a path for a value specification.
        /// </summary>
        /// <param name="valueSpecification"> The VS to create the path for. </param>
        ///
        /// <returns> name of ValueSpecification. </returns>
        private string makeValueSpecificationPath(IValueSpecification valueSpecification)
        {
            // The short name is written twice, once as the container segment and once as the
            // element. Example: Package "Data" and ShortName "Init" give "/Data/Init/Init".
            return "/" + valueSpecification.Package + "/" + valueSpecification.ShortName + "/" + valueSpecification.ShortName;
        }

        /// <summary>
        ///     Make a path for a system signal.
        /// </summary>
        /// <param name="systemSignal"> The system signal to create the path for. </param>
        ///
        /// <returns> name of SystemSignal. </returns>
        private string makeSystemSignalPath(IAbstractSignal systemSignal)
        {
            // Overload resolution picks this or the ISystemSignal version by the argument's static
            // type. Both give "/Package/ShortName".
            return "/" + systemSignal.Package + "/" + systemSignal.ShortName;
        }

        /// <summary>
        ///     Make a path for a system signal extended.
        /// </summary>
        /// <param name="systemSignal"> The system signal to create the path for. </param>
        ///
        /// <returns> name of SystemSignal. </returns>
        private string makeSystemSignalPath(ISystemSignal systemSignal)
        {
            // Same path form as the IAbstractSignal overload.
            return "/" + systemSignal.Package + "/" + systemSignal.ShortName;
        }

        /// <summary>
        ///     Gets the last segment of a package path.
        /// </summary>
        /// <param name="package">The package path.</param>
        ///
        /// <returns>Sub package name.</returns>
        private string getSubPackage(string package)
        {
            // LastIndexOf returns -1 when there is no '/', so the whole string comes back. A
            // trailing '/' gives an empty string, and a null package throws. Example: "A/B/Sub"
            // gives "Sub".
            return package.Substring(package.LastIndexOf('/') + 1);
        }
    }
}
