/*
 * Converts the service description held by a FibexModel.SystemManager into service elements of a
 * Model40.SystemManager. CreateSWCs works in two phases. First it builds base service interfaces
 * with their events, methods, arguments, fields, serialization settings and namespaces. Then it
 * walks each ECU's connectors and application endpoints to build provided and required SOME/IP
 * service instances, their endpoint and machine mappings, and service discovery. The second phase
 * depends on the first, because getSomeipServiceInterface finds the base interface by its short
 * name. Both getTransformationProps overloads share one set named "TransformationPropsSet" and
 * reuse props by name, so equal serialization settings lead to one shared element.
 */
using System.Collections.Generic;
using System.Linq;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class FibexConverter30
    {
        /// <summary>
        /// Does nothing unless at least one of the target manager's flags AR00042 or AR00043 is
        /// set. Each create call is checked for null, and a failed element is skipped with
        /// continue, so one failure does not stop the rest of the conversion.
        /// </summary>
        public void CreateSWCs(FibexModel.SystemManager fxSystemManager, Model40.SystemManager arSystemManager)
        {
            if (!arSystemManager.AR00042 && !arSystemManager.AR00043)
            {
                return;
            }
			
            // Interfaces are matched by ShortName. When an interface already exists, the continue
            // below skips it completely: its events, methods, fields and namespaces are not
            // touched either.
            foreach (FibexModel.IServiceInterface fxServiceInterface in fxSystemManager.ServiceInterfaces)
            {
                // service interface already exists --> do not create duplicates
                if (arSystemManager.GetServiceInterface(fxServiceInterface.ShortName) != null)
                {
                    continue;
                }

                //create service interfaces
                Model40.IServiceInterface arServiceInterface = (Model40.IServiceInterface)arSystemManager.CreateServiceInterface(PACKAGE_SERVICEINTERFACE, fxServiceInterface.ShortName, "");
                if (arServiceInterface == null)
                {
                    continue;
                }
                copyLongNameAndDesc(fxServiceInterface, arServiceInterface);

                // ar events are created from fibex events
                foreach (FibexModel.IEvent fxEvent in fxServiceInterface.Events)
                {
                    // event already exists --> do not create duplicates
                    if (arServiceInterface.GetEvent(fxEvent.ShortName) != null)
                    {
                        continue;
                    }

                    // The event is typed only when it has exactly one input parameter and that
                    // parameter has a datatype. The type is looked up by the datatype's ShortName
                    // among the implementation data types already in the target. With zero or
                    // several parameters, or a type that is not found, the event is created with a
                    // null type.
                    Model40.IImplementationDataType arDataType = (fxEvent.InputParameters.Count == 1  &&  fxEvent.InputParameters[0].Datatype != null)
                                                               ? arSystemManager.GetImplementationDataType(fxEvent.InputParameters[0].Datatype.ShortName)
                                                               : null;
                    Model40.IVariableDataPrototype arEvent = (Model40.IVariableDataPrototype)arServiceInterface.CreateEvent(fxEvent.ShortName, "", arDataType);
                    if (arEvent == null)
                    {
                        continue;
                    }
                    copyLongNameAndDesc(fxEvent, arEvent);

                    // serialization of the single event parameter
                    if (fxEvent.InputParameters.Count == 1)
                    {
                        // The cast selects the parameter overload of getTransformationProps, which
                        // includes length, type-selector and alignment settings. Serialization is
                        // attached only in the single-parameter case. For example, interface
                        // "Radar" and event "Objects" give the deployment name "Radar_Objects".
                        Model40.IApSomeipTransformationProps arTransformationProps = getTransformationProps((FibexModel.IParameterType)fxEvent.InputParameters[0], arSystemManager);
                        if (arTransformationProps != null)
                        {
                            string name = fxServiceInterface.ShortName + "_" + fxEvent.ShortName;
                            Model40.ISomeipDataPrototypeTransformationProps arDataDeployment = arSystemManager.CreateSomeipDataPrototypeTransformationProps(PACKAGE_SERVICESERIALIZATION, name, "", arTransformationProps);
                            if (arDataDeployment != null)
                            {
                                arDataDeployment.CreateDataPrototype(arEvent);
                            }
                        }
                    }
                }

                // ar methods are created from fibex methods
                foreach (FibexModel.IMethod fxMethod in fxServiceInterface.Methods)
                {
                    // method already exists --> do not create duplicates
                    if (arServiceInterface.GetMethod(fxMethod.ShortName) != null)
                    {
                        continue;
                    }

                    // create method
                    Model40.IClientServerOperation arMethod = (Model40.IClientServerOperation)arServiceInterface.CreateMethod(fxMethod.ShortName, "");
                    if (arMethod == null)
                    {
                        continue;
                    }
                    copyLongNameAndDesc(fxMethod, arMethod);

                    // input params
                    foreach (FibexModel.IInputParameter fxParameter in fxMethod.InputParameters)
                    {
                        // Position is the argument's key on the method, so a parameter without a
                        // position cannot be placed and is dropped.
                        if (fxParameter.Position == null)
                        {
                            continue;
                        }

                        // arg already exists --> do not create duplicates
                        if (arMethod.GetArgument((long)fxParameter.Position) != null)
                        {
                            continue;
                        }
                        Model40.IImplementationDataType arDataType = (fxParameter.Datatype != null) ? arSystemManager.GetImplementationDataType(fxParameter.Datatype.ShortName) : null;
                        // Input arguments are keyed directly by their FIBEX position and get
                        // direction In. Return arguments below use a separate key range.
                        Model40.IArgumentDataPrototype arArgument = (Model40.IArgumentDataPrototype)arMethod.CreateArgument((long)fxParameter.Position, fxParameter.ShortName, "", arDataType, Model40.ArgumentDirection.In);
                        if (arArgument == null)
                        {
                            continue;
                        }
                        copyLongNameAndDesc(fxParameter, arArgument);
                        Model40.IApSomeipTransformationProps arTransformationProps = getTransformationProps(fxParameter, arSystemManager);
                        if (arTransformationProps != null)
                        {
                            string name = fxServiceInterface.ShortName + "_" + fxMethod.ShortName + "_" + fxParameter.ShortName;
                            Model40.ISomeipDataPrototypeTransformationProps arDataDeployment = arSystemManager.CreateSomeipDataPrototypeTransformationProps(PACKAGE_SERVICESERIALIZATION, name, "", arTransformationProps);
                            if (arDataDeployment != null)
                            {
                                arDataDeployment.CreateDataPrototype(arArgument);
                            }
                        }
                    }

                    // return params
                    foreach (FibexModel.IReturnParameter fxParameter in fxMethod.ReturnParameters)
                    {
                        // Same position rule as for inputs. Return arguments are keyed at 1000 +
                        // Position, so input position 2 uses key 2 and return position 0 uses key
                        // 1000. The two ranges stay apart while input positions stay below 1000.
                        if (fxParameter.Position == null)
                        {
                            continue;
                        }

                        // arg already exists --> do not create duplicates
                        if (arMethod.GetArgument(1000 + (long)fxParameter.Position) != null)
                        {
                            continue;
                        }
                        Model40.IImplementationDataType arDataType = (fxParameter.Datatype != null) ? arSystemManager.GetImplementationDataType(fxParameter.Datatype.ShortName) : null;
                        // Direction Out marks this as a result argument. The duplicate check above
                        // uses the same offset key, so re-running the conversion finds it again.
                        Model40.IArgumentDataPrototype arArgument = (Model40.IArgumentDataPrototype)arMethod.CreateArgument(1000 + (long)fxParameter.Position, fxParameter.ShortName, "", arDataType, Model40.ArgumentDirection.Out);
                        if (arArgument == null)
                        {
                            continue;
                        }
                        copyLongNameAndDesc(fxParameter, arArgument);
                        Model40.IApSomeipTransformationProps arTransformationProps = getTransformationProps(fxParameter, arSystemManager);
                        if (arTransformationProps != null)
                        {
                            // Input and return arguments use the same naming pattern,
                            // interface_method_parameter. An input and a return parameter with the
                            // same ShortName therefore pass the same name to
                            // CreateSomeipDataPrototypeTransformationProps.
                            string name = fxServiceInterface.ShortName + "_" + fxMethod.ShortName + "_" + fxParameter.ShortName;
                            Model40.ISomeipDataPrototypeTransformationProps arDataDeployment = arSystemManager.CreateSomeipDataPrototypeTransformationProps(PACKAGE_SERVICESERIALIZATION, name, "", arTransformationProps);
                            if (arDataDeployment != null)
                            {
                                arDataDeployment.CreateDataPrototype(arArgument);
                            }
                        }
                    }
                }

                // fields
                foreach (FibexModel.IField fxField in fxServiceInterface.Fields)
                {
                    // field already exists --> do not create duplicates
                    if (arServiceInterface.GetField(fxField.ShortName) != null)
                    {
                        continue;
                    }

                    // The field's getter, notifier and setter are enabled exactly when the
                    // matching FIBEX identifier is non-null. The same identifiers later decide
                    // which SOME/IP Get, Notifier and Set deployments getSomeipServiceInterface
                    // creates.
                    Model40.IImplementationDataType arDataType = (fxField.Datatype != null) ? arSystemManager.GetImplementationDataType(fxField.Datatype.ShortName) : null;
                    Model40.IField arField = (Model40.IField)arServiceInterface.CreateField(fxField.ShortName, "",
                                                       arDataType,
                                                       fxField.GetterMethodIdentifier != null,
                                                       fxField.NotifierNotificationIdentifier != null,
                                                       fxField.SetterMethodIdentifier != null);
                    if (arField == null)
                    {
                        continue;
                    }
                    copyLongNameAndDesc(fxField, arField);
                    // The field overload keys props only by byte order ("BE" or "LE"). A field can
                    // therefore share props with parameters that have no length, type or alignment
                    // settings.
                    Model40.IApSomeipTransformationProps arTransformationProps = getTransformationProps(fxField, arSystemManager);
                    if (arTransformationProps != null)
                    {
                        string name = fxServiceInterface.ShortName + "_" + fxField.ShortName;
                        Model40.ISomeipDataPrototypeTransformationProps arDataDeployment = arSystemManager.CreateSomeipDataPrototypeTransformationProps(PACKAGE_SERVICESERIALIZATION, name, "", arTransformationProps);
                        if (arDataDeployment != null)
                        {
                            arDataDeployment.CreateDataPrototype(arField);
                        }
                    }
                }

                // FIBEX namespaces are set as AR namespaces
                {
                    // determine complete namespace path
                    List<FibexModel.IPackage> pkgs = new List<FibexModel.IPackage>();
                    // Walks from the interface's package up the ParentPackage chain. Inserting
                    // each package at index 0 leaves the list ordered root first.
                    for (FibexModel.IPackage pkg = fxServiceInterface.Package; pkg != null; pkg = pkg.ParentPackage)
                    {
                        pkgs.Insert(0, pkg);
                    }

                    // create namespaces
                    string fivePathName = "";
                    foreach (FibexModel.IPackage pkg in pkgs)
                    {
                        // The namespace name grows along the path. For packages Root → Body →
                        // Lights it is "Root", then "Root_Body", then "Root_Body_Lights", and each
                        // namespace's Symbol is only the last package's short name.
                        fivePathName = (fivePathName == "") ? pkg.ShortName : fivePathName + "_" + pkg.ShortName;
                        Model40.ISymbolProps arNamespace = arServiceInterface.CreateNamespace(PACKAGE_SERVICEINTERFACE, fivePathName);
                        if (arNamespace != null)
                        {
                            arNamespace.Symbol = pkg.ShortName;
                        }
                    }
                }
            }

            // create AUTOSAR deployment for service discoveries
            foreach (FibexModel.IECU fxECU in fxSystemManager.ECUs)
            {
                // get machine
                string machineName = fxECU.ShortName + "_Machine";
                // The machine is found by naming convention, for example ECU "Ecu1" gives
                // "Ecu1_Machine". It may be null; the connector lookup and service discovery
                // creation below check for that.
                Model40.IMachine arMachine = arSystemManager.GetMachine(machineName);

                // process all connectors
                foreach (FibexModel.IConnector fxConnector in fxECU.Connectors)
                {
                    // get channel and cluster
                    FibexModel.IChannel fxChannel = fxConnector.Channel;
                    // A cluster is used only when the channel belongs to exactly one cluster.
                    // Otherwise fxCluster stays null, which also ends the SD deployment for this
                    // connector further down.
                    FibexModel.ICluster fxCluster = ((fxChannel != null)  &&  (fxSystemManager.GetClusters(fxChannel).Count == 1))
                                                  ? fxSystemManager.GetClusters(fxChannel)[0]
                                                  : null;
                    // For cluster "Eth" and channel "Ch1" the name is "CN_Eth_oCh1". Without a
                    // unique cluster the connector is looked up with an empty name.
                    string connectorName = (fxCluster != null) ? ("CN_" + fxCluster.ShortName + "_o" + fxChannel.ShortName) : "";

                    // get machine connector
                    Model40.IEthernetCommunicationConnector arConnector = (arMachine != null) ? arMachine.GetEthernetCommunicationConnector(connectorName) : null;

                    // process application endpoints
                    foreach (FibexModel.IApplicationEndpoint fxAppEndpoint in fxConnector.ApplicationEndpoints)
                    {
                        // The protocol is null when the endpoint has neither port. When both ports
                        // are set, UDP wins because it is checked last. The protocol chooses the
                        // SOME/IP interface suffix in getSomeipServiceInterface.
                        Model40.TransportLayerProtocol? layerProtocol = null;
                        if (fxAppEndpoint.TcpPortNumber != null)
                        {
                            layerProtocol = Model40.TransportLayerProtocol.Tcp;
                        }
                        if (fxAppEndpoint.UdpPortNumber != null)
                        {
                            layerProtocol = Model40.TransportLayerProtocol.Udp;
                        }

                        // process provided service instances
                        foreach (FibexModel.IProvidedServiceInstance fxPSI in fxAppEndpoint.ProvidedServiceInstances)
                        {
                            // not-existing or non-SD instances are ignored
                            if ((fxPSI.InstanceIdentifier == null)  ||  (fxPSI.ServiceInterface == null))
                            {
                                continue;
                            }

                            // get service interface
                            Model40.ISomeipServiceInterface arServiceInterface = getSomeipServiceInterface(fxPSI.ServiceInterface, arSystemManager, layerProtocol);

                            // create provided service instance
                            string psiShortName = "PV_0x" + fxPSI.InstanceIdentifier.Value.ToString("X4") + "_" + fxPSI.ServiceInterface.ShortName;
                            // The instance identifier is written as four uppercase hex digits, so
                            // identifier 1 on interface "Radar" gives "PV_0x0001_Radar".
                            // arServiceInterface may be null here when the base interface was not
                            // found, and it is passed on as is.
                            Model40.IProvidedSomeipServiceInstance arPSI = arSystemManager.CreateProvidedSomeipServiceInstance(PACKAGE_SERVICEINSTANCE, psiShortName, "", arServiceInterface, fxPSI.InstanceIdentifier);
                            if (arPSI == null)
                            {
                                continue;
                            }

                            // process event handlers
                            foreach (FibexModel.IEventHandler fxEventHandler in fxPSI.EventHandlers)
                            {
                                // process consumed event groups
                                foreach (FibexModel.IConsumedEventGroup fxEventGroup in fxEventHandler.ConsumedEventGroups)
                                {
                                    // map event group
                                    FibexModel.IEventGroup fxMappedEventGroup = fxEventGroup.EventGroup;
                                    if (fxMappedEventGroup == null)
                                    {
                                        continue;
                                    }
                                    Model40.ISomeipEventGroup arMappedEventGroup = (arServiceInterface != null) ? arServiceInterface.GetEventGroup(fxMappedEventGroup.ShortName) : null;
                                    // A provided event group is created for every consumed group
                                    // of every handler. It is linked to the SOME/IP event group of
                                    // the same name when the interface has one, and to null
                                    // otherwise.
                                    Model40.ISomeipProvidedEventGroup arEventGroup = arPSI.CreateProvidedEventGroup(fxMappedEventGroup.ShortName, arMappedEventGroup);
                                    if (arEventGroup != null)
                                    {
                                        // Only the provided side copies the handler's multicast
                                        // threshold. The required side below sets no threshold.
                                        arEventGroup.MulticastThreshold = fxEventHandler.MulticastThreshold;
                                    }
                                }
                            }

                            // set service discovery parameters
                            arPSI.InitialDelayMaxValue = getSeconds(fxPSI.InitialDelayMaxValue);
                            // The delay values are converted with getSeconds, while repetition
                            // counts and TTL are copied unchanged.
                            arPSI.InitialDelayMinValue = getSeconds(fxPSI.InitialDelayMinValue);
                            arPSI.InitialRepetitionsBaseDelay = getSeconds(fxPSI.InitialDelayRepetitionsBaseDelay);
                            arPSI.InitialRepetitionsMax = fxPSI.InitialDelayRepetitionsMax;
                            arPSI.OfferCyclicDelay = getSeconds(fxPSI.AnnounceCyclicDelay);
                            arPSI.RequestResponseDelayMaxValue = getSeconds(fxPSI.QueryResponseDelayMaxValue);
                            arPSI.RequestResponseDelayMinValue = getSeconds(fxPSI.QueryResponseDelayMinValue);
                            arPSI.ServiceOfferTimeToLive = fxPSI.TTL;

                            // map provided service instance to application endpoint
                            string arMappingName = psiShortName + "_Endpoint";
                            // For example "PV_0x0001_Radar_Endpoint". If this mapping cannot be
                            // created, the machine mapping, ports and multicast addresses for this
                            // instance are skipped as well.
                            Model40.IServiceInstanceToApplicationEndpointMapping arMapping = arSystemManager.CreateServiceInstanceToApplicationEndpointMapping(PACKAGE_SERVICEMAPPING, arMappingName, "", arPSI);
                            if (arMapping == null)
                            {
                                continue;
                            }

                            // map provided service instance to communication connector
                            string arMappingSMName = psiShortName + "_Machine";
                            // arConnector may be null when the machine or connector lookup failed.
                            // It is passed on unchecked.
                            Model40.ISomeipServiceInstanceToMachineMapping arMappingSM = arSystemManager.CreateSomeipServiceInstanceToMachineMapping(PACKAGE_SERVICEMAPPING, arMappingSMName, "", arConnector, arPSI);
                            if (arMappingSM == null)
                            {
                                continue;
                            }
                            // Both ports are copied as they stand, so either may be null.
                            arMappingSM.TcpPortNumber = fxAppEndpoint.TcpPortNumber;
                            arMappingSM.UdpPortNumber = fxAppEndpoint.UdpPortNumber;
                            // The handlers are scanned in order. For each address family, the last
                            // handler with a non-empty address decides the value.
                            foreach (FibexModel.IEventHandler fxEventHandler in fxPSI.EventHandlers)
                            {
                                if (fxEventHandler.MulticastIpAddress != "")
                                {
                                    arMappingSM.Ipv4MulticastIpAddress = fxEventHandler.MulticastIpAddress;
                                }
                                if (fxEventHandler.MulticastIpv6Address != "")
                                {
                                    arMappingSM.Ipv6MulticastIpAddress = fxEventHandler.MulticastIpv6Address;
                                }
                            }
                        }

                        // process consumed service instances
                        foreach (FibexModel.IConsumedServiceInstance fxCSI in fxAppEndpoint.ConsumedServiceInstances)
                        {
                            // A consumed instance takes its identifier, interface and event
                            // handlers from the provided instance it refers to. Its discovery
                            // timings, however, come from fxCSI itself.
                            FibexModel.IProvidedServiceInstance fxPSI = fxCSI.ProvidedServiceInstance;

                            // not-existing or non-SD instances are ignored
                            if (fxPSI == null)
                            {
                                continue;
                            }
                            if ((fxPSI.InstanceIdentifier == null)  ||  (fxPSI.ServiceInterface == null))
                            {
                                continue;
                            }

                            // get service interface
                            Model40.ISomeipServiceInterface arServiceInterface = getSomeipServiceInterface(fxPSI.ServiceInterface, arSystemManager, layerProtocol);

                            // create required service instance
                            string csiShortName = "RQ_0x" + fxPSI.InstanceIdentifier.Value.ToString("X4") + "_" + fxPSI.ServiceInterface.ShortName;
                            Model40.IRequiredSomeipServiceInstance arCSI = arSystemManager.CreateRequiredSomeipServiceInstance(PACKAGE_SERVICEINSTANCE, csiShortName, "", arServiceInterface, fxPSI.InstanceIdentifier);
                            if (arCSI == null)
                            {
                                continue;
                            }
                            // The required version is the referenced interface's API major and
                            // minor version.
                            arCSI.RequiredServiceVersionMajor = fxPSI.ServiceInterface.ApiVersionMajor;
                            arCSI.RequiredServiceVersionMinor = fxPSI.ServiceInterface.ApiVersionMinor;

                            // process event handlers
                            foreach (FibexModel.IEventHandler fxEventHandler in fxPSI.EventHandlers)
                            {
                                // process consumed event groups
                                foreach (FibexModel.IConsumedEventGroup fxEventGroup in fxEventHandler.ConsumedEventGroups)
                                {
                                    // map event group
                                    FibexModel.IEventGroup fxMappedEventGroup = fxEventGroup.EventGroup;
                                    if (fxMappedEventGroup == null)
                                    {
                                        continue;
                                    }
                                    Model40.ISomeipEventGroup arMappedEventGroup = (arServiceInterface != null) ? arServiceInterface.GetEventGroup(fxMappedEventGroup.ShortName) : null;
                                    // Required event groups follow the same name-based linking as
                                    // the provided groups above.
                                    Model40.ISomeipRequiredEventGroup arEventGroup = arCSI.CreateRequiredEventGroup(fxMappedEventGroup.ShortName, arMappedEventGroup);
                                }

                                // no check for null here, since it does not matter
                            }

                            // set service discovery parameters
                            arCSI.InitialDelayMaxValue = getSeconds(fxCSI.InitialDelayMaxValue);
                            arCSI.InitialDelayMinValue = getSeconds(fxCSI.InitialDelayMinValue);
                            arCSI.InitialRepetitionsBaseDelay = getSeconds(fxCSI.InitialDelayRepetitionsBaseDelay);
                            arCSI.InitialRepetitionsMax = fxCSI.InitialDelayRepetitionsMax;
                            arCSI.ServiceFindTimeToLive = fxCSI.TTL;

                            // map required service instance to application endpoint
                            string arMappingName = csiShortName + "_Endpoint";
                            // Same mapping steps as for provided instances, with the prefix "RQ_"
                            // instead of "PV_".
                            Model40.IServiceInstanceToApplicationEndpointMapping arMapping = arSystemManager.CreateServiceInstanceToApplicationEndpointMapping(PACKAGE_SERVICEMAPPING, arMappingName, "", arCSI);
                            if (arMapping == null)
                            {
                                continue;
                            }

                            // map required service instance to communication connector
                            string arMappingSMName = csiShortName + "_Machine";
                            Model40.ISomeipServiceInstanceToMachineMapping arMappingSM = arSystemManager.CreateSomeipServiceInstanceToMachineMapping(PACKAGE_SERVICEMAPPING, arMappingSMName, "", arConnector, arCSI);
                            if (arMappingSM == null)
                            {
                                continue;
                            }
                            arMappingSM.TcpPortNumber = fxAppEndpoint.TcpPortNumber;
                            arMappingSM.UdpPortNumber = fxAppEndpoint.UdpPortNumber;
                            // The multicast addresses come from the provided instance's event
                            // handlers, not from the consuming endpoint. The last non-empty value
                            // wins.
                            foreach (FibexModel.IEventHandler fxEventHandler in fxPSI.EventHandlers)
                            {
                                if (fxEventHandler.MulticastIpAddress != "")
                                {
                                    arMappingSM.Ipv4MulticastIpAddress = fxEventHandler.MulticastIpAddress;
                                }
                                if (fxEventHandler.MulticastIpv6Address != "")
                                {
                                    arMappingSM.Ipv6MulticastIpAddress = fxEventHandler.MulticastIpv6Address;
                                }
                            }
                        }
                    }

                    // process SD deployment (create AR EthernetCluster, EthernetPhysicalChannel, NetworkEndpoint and SomeipServiceDiscovery)
                    if (fxConnector.SdMulticastApplicationEndpoint == null)
                    {
                        continue;
                    }
                    // From here on, continue moves to the next connector. SD is built only when
                    // the connector has an SD multicast endpoint and at least one non-empty
                    // multicast address.
                    if ((fxConnector.SdMulticastIpAddress == "")  &&  (fxConnector.SdMulticastIpv6Address == ""))
                    {
                        continue;
                    }

                    // get ECU instance for SD
                    Model40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(fxECU.ShortName);
                    if (arEcuInstance == null)
                    {
                        continue;
                    }

                    // get cluster
                    if (fxCluster == null)
                    {
                        continue;
                    }
                    // fxCluster is non-null only when fxChannel was non-null, so fxChannel is safe
                    // to use below. The cluster is found by the FIBEX cluster's ShortName.
                    Model40.IEthernetCluster arEthernetCluster = arSystemManager.GetEthernetCluster(fxCluster.ShortName);
                    if (arEthernetCluster == null)
                    {
                        continue;
                    }

                    // get individualized physical channel
                    arEthernetCluster.RegisterEcu(arEcuInstance);
                    // The ECU is registered with the cluster before this check, so it stays
                    // registered even when the lookup stops here. Only a cluster with exactly one
                    // variant is used.
                    if (arEthernetCluster.EthernetClusterVariants.Count != 1)
                    {
                        continue;
                    }
                    Model40.IEthernetPhysicalChannel arPhysicalChannel = arEthernetCluster.EthernetClusterVariants[0].GetEthernetPhysicalChannel(fxChannel.ShortName);
                    if (arPhysicalChannel == null)
                    {
                        continue;
                    }
                    // The network endpoint is derived from the channel and the connector, and the
                    // ECU is registered with it before discovery is created.
                    Model40.INetworkEndpoint arNetworkEndpoint = getNetworkEndpoint(arPhysicalChannel, fxConnector);
                    if (arNetworkEndpoint == null)
                    {
                        continue;
                    }
                    arNetworkEndpoint.RegisterEcu(arEcuInstance);

                    // create SD
                    long? sdTransportPortNo = (fxConnector.SdMulticastApplicationEndpoint.TcpPortNumber != null)
                                            ? fxConnector.SdMulticastApplicationEndpoint.TcpPortNumber
                                            : (fxConnector.SdMulticastApplicationEndpoint.UdpPortNumber != null)
                                            ? fxConnector.SdMulticastApplicationEndpoint.UdpPortNumber
                                            : null;
                    // Unlike layerProtocol, the SD port prefers TCP over UDP and is null when
                    // neither is set. Discovery is created only when a machine was found.
                    Model40.ISomeipServiceDiscovery arSD = (arMachine != null) ? arMachine.CreateSomeipServiceDiscovery(arNetworkEndpoint, sdTransportPortNo) : null;
                }
            }
        }

        /// <summary>
        /// Returns transformation props for a parameter's serialization settings. It returns null
        /// when no byte order is given or when the set or props cannot be created. The props name
        /// encodes every setting, so parameters with equal settings share one props object inside
        /// the shared "TransformationPropsSet", which is created on first use.
        /// </summary>
        private Model40.IApSomeipTransformationProps getTransformationProps(FibexModel.IParameterType fxParameter, Model40.SystemManager arSystemManager)
        {
            if (fxParameter.IsHighLowByteOrder == null)
            {
                return null;
            }

            Model40.ITransformationPropsSet arTransformationPropsSet = arSystemManager.GetTransformationPropsSet("TransformationPropsSet");
            if (arTransformationPropsSet == null)
            {
                arTransformationPropsSet = (Model40.ITransformationPropsSet)arSystemManager.CreateTransformationPropsSet(PACKAGE_SERVICESERIALIZATION, "TransformationPropsSet", "");
            }
            if (arTransformationPropsSet == null)
            {
                return null;
            }

            // IsHighLowByteOrder true gives "BE", false gives "LE".
            string name = (fxParameter.IsHighLowByteOrder.Value) ? "BE" : "LE";
            if (fxParameter.ArrayLengthFieldSize != null)
            {
                // Bit sizes are rounded up to bytes and written as two hex digits. A 32-bit length
                // field gives (32+7)/8 = 4 and "_ASx04". A type field of 8 bits gives "_TSx01". So
                // the name can be "BE_ASx04_TSx01" before alignment is added.
                name += "_ASx" + ((((long)fxParameter.ArrayLengthFieldSize) + 7) / 8).ToString("X2");
            }
            if (fxParameter.TypeFieldSize != null)
            {
                name += "_TSx" + ((((long)fxParameter.TypeFieldSize) + 7) / 8).ToString("X2");
            }
            if (fxParameter.BitAlignment != null)
            {
                // Alignment is not converted to bytes. It is written as hex directly, so 16 gives
                // "_ALx10".
                name += "_ALx" + ((long)fxParameter.BitAlignment).ToString("X2");
            }
            // When props with the same name already exist they are returned unchanged. The
            // property values below are set only when the props are created.
            Model40.IApSomeipTransformationProps arTransformationProps = arTransformationPropsSet.GetTransformationProps(name);
            if (arTransformationProps != null)
            {
                return arTransformationProps;
            }
            arTransformationProps = (Model40.IApSomeipTransformationProps)arTransformationPropsSet.CreateTransformationProps(name, "");
            if (arTransformationProps == null)
            {
                return null;
            }
            // The sizes are stored in bytes, rounded up the same way as in the name, so a 12-bit
            // field becomes 2. Alignment is copied as it stands, including null.
            arTransformationProps.Alignment = fxParameter.BitAlignment;
            arTransformationProps.ByteOrder = getByteOrder(fxParameter.IsHighLowByteOrder);
            if (fxParameter.ArrayLengthFieldSize != null)
            {
                arTransformationProps.SizeOfArrayLengthField =  (fxParameter.ArrayLengthFieldSize.Value + 7) / 8 ;
            }
            if (fxParameter.TypeFieldSize != null)
            {
                arTransformationProps.SizeOfUnionTypeSelectorField = (fxParameter.TypeFieldSize.Value + 7) / 8;
            }
            return arTransformationProps;
        }

        /// <summary>
        /// Field variant of the lookup. Only byte order is considered, so the name is just "BE" or
        /// "LE", and only ByteOrder is set on props it creates itself.
        /// </summary>
        private Model40.IApSomeipTransformationProps getTransformationProps(FibexModel.IField fxField, Model40.SystemManager arSystemManager)
        {
            if (fxField.IsHighLowByteOrder == null)
            {
                return null;
            }

            Model40.ITransformationPropsSet arTransformationPropsSet = arSystemManager.GetTransformationPropsSet("TransformationPropsSet");
            if (arTransformationPropsSet == null)
            {
                arTransformationPropsSet = (Model40.ITransformationPropsSet)arSystemManager.CreateTransformationPropsSet(PACKAGE_SERVICESERIALIZATION, "TransformationPropsSet", "");
            }
            if (arTransformationPropsSet == null)
            {
                return null;
            }

            string name = (fxField.IsHighLowByteOrder.Value) ? "BE" : "LE";
            Model40.IApSomeipTransformationProps arTransformationProps = arTransformationPropsSet.GetTransformationProps(name);
            if (arTransformationProps != null)
            {
                return arTransformationProps;
            }
            arTransformationProps = (Model40.IApSomeipTransformationProps)arTransformationPropsSet.CreateTransformationProps(name, "");
            if (arTransformationProps == null)
            {
                return null;
            }
            arTransformationProps.ByteOrder = getByteOrder(fxField.IsHighLowByteOrder);
            return arTransformationProps;
        }

        /// <summary>
        /// Returns the SOME/IP deployment of a base service interface for one transport protocol,
        /// creating it on first use. It returns null when the base interface from the first phase
        /// is missing or creation fails. An existing deployment is returned without adding anything
        /// to it.
        /// </summary>
        private Model40.ISomeipServiceInterface getSomeipServiceInterface(FibexModel.IServiceInterface fxServiceInterface, Model40.SystemManager arSystemManager, Model40.TransportLayerProtocol? transportProtocol)
        {
            string siShortName = fxServiceInterface.ShortName;
            // The suffix depends on the protocol: "Radar" with UDP gives "Radar_SomeIpUdp", with
            // TCP "Radar_SomeIpTcp", and with null "Radar_SomeIp". So one base interface can have
            // up to three deployments.
            siShortName += (transportProtocol == Model40.TransportLayerProtocol.Tcp) ? "_SomeIpTcp" : (transportProtocol == Model40.TransportLayerProtocol.Udp) ? "_SomeIpUdp" : "_SomeIp";
            Model40.ISomeipServiceInterface arSomeIpSI = arSystemManager.GetSomeipServiceInterface(siShortName);
            if (arSomeIpSI != null)
            {
                return arSomeIpSI;
            }

            // The base interface is found by the plain FIBEX ShortName, as created in the first
            // phase of CreateSWCs.
            Model40.IServiceInterface arBaseSI = arSystemManager.GetServiceInterface(fxServiceInterface.ShortName);
            if (arBaseSI == null)
            {
                return null;
            }
            arSomeIpSI = (Model40.ISomeipServiceInterface)arSystemManager.CreateSomeipServiceInterface(PACKAGE_SERVICEINTERFACE, siShortName, "", 
                                                                                                       arBaseSI, fxServiceInterface.ServiceIdentifier, fxServiceInterface.ApiVersionMajor, fxServiceInterface.ApiVersionMinor);
            if (arSomeIpSI == null)
            {
                return null;
            }

            // serialized events
            foreach (FibexModel.IEvent fxEvent in fxServiceInterface.Events)
            {
                // Only events that exist on the base interface are deployed. Each gets the FIBEX
                // MethodIdentifier as its identifier, together with the transport protocol.
                Model40.IVariableDataPrototype arEvent = arBaseSI.GetEvent(fxEvent.ShortName);
                if (arEvent == null)
                {
                    continue;
                }
                arSomeIpSI.CreateEventDeployment(fxEvent.ShortName, "", arEvent, fxEvent.MethodIdentifier, transportProtocol);
            }

            // serialized fields
            foreach (FibexModel.IField fxField in fxServiceInterface.Fields)
            {
                Model40.IField arField = arBaseSI.GetField(fxField.ShortName);
                if (arField == null)
                {
                    continue;
                }

                // A field deployment is created only for fields present on the base interface.
                Model40.ISomeipField arSomeIpField = arSomeIpSI.CreateFieldDeployment(fxField.ShortName, "", arField);
                if (arSomeIpField == null)
                {
                    continue;
                }
                // Notifier, Get and Set are each created only when the matching identifier is
                // present, and they use the fixed names "Notifier", "Get" and "Set".
                if (fxField.NotifierNotificationIdentifier != null)
                {
                    arSomeIpField.CreateNotifier("Notifier", "", null, fxField.NotifierNotificationIdentifier, transportProtocol);
                }
                if (fxField.GetterMethodIdentifier != null)
                {
                    arSomeIpField.CreateGet("Get", "", null, fxField.GetterMethodIdentifier, transportProtocol);
                }
                if (fxField.SetterMethodIdentifier != null)
                {
                    arSomeIpField.CreateSet("Set", "", null, fxField.SetterMethodIdentifier, transportProtocol);
                }
            }

            // serialized methods
            foreach (FibexModel.IMethod fxMethod in fxServiceInterface.Methods)
            {
                Model40.IClientServerOperation arMethod = arBaseSI.GetMethod(fxMethod.ShortName);
                if (arMethod == null)
                {
                    continue;
                }
                arSomeIpSI.CreateMethodDeployment(fxMethod.ShortName, "", arMethod, fxMethod.MethodIdentifier, transportProtocol);
            }

            // event groups --> events and field notifiers are added to the groups
            foreach (FibexModel.IEventGroup fxEventGroup in fxServiceInterface.EventGroups)
            {
                // Event groups are built after the event and field deployments because they look
                // those deployments up by name. An event or field without a deployment is left out
                // of the group.
                Model40.ISomeipEventGroup arEventGroup = arSomeIpSI.CreateEventGroup(fxEventGroup.ShortName, "", fxEventGroup.ServiceIdentifier);
                if (arEventGroup == null)
                {
                    continue;
                }
                copyLongNameAndDesc(fxEventGroup, arEventGroup);
                foreach (FibexModel.IEvent fxEvent in fxEventGroup.Events)
                {
                    Model40.ISomeipEvent arEvent = arSomeIpSI.GetEventDeployment(fxEvent.ShortName);
                    if (arEvent != null)
                    {
                        arEventGroup.AddEvent(arEvent);
                    }
                }
                foreach (FibexModel.IField fxField in fxEventGroup.Fields)
                {
                    // A field joins a group only through its notifier, so a field without a
                    // notifier identifier adds nothing.
                    Model40.ISomeipField arSomeIpField = arSomeIpSI.GetFieldDeployment(fxField.ShortName);
                    if (arSomeIpField != null  &&  arSomeIpField.Notifier != null)
                    {
                        arEventGroup.AddEvent(arSomeIpField.Notifier);
                    }
                }
            }

            return arSomeIpSI;
        }
    }
}
