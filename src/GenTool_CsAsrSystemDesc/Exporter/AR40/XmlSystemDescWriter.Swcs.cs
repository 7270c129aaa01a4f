/*
 * Writes system-description XML for ten kinds of model elements, grouped into up to six AR-PACKAGE
 * blocks inside one AR-PACKAGES element. A single method walks each input list in a fixed order
 * and nests elements through paired writeStartElementCR/writeEndElementCR calls, so every start
 * call must be matched by one end call in the same branch. Each package is named from the Package
 * of the first element of its first non-empty list. setFilter is called with every element before
 * it is written, and resetFilter is called once per package. When every list is null or empty,
 * nothing is written and LineBreak is left as it was.
 */
namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    using GenTool_CsAsrSystemDesc.Model40;

    using System.Collections.Generic;

    /// <summary>
    /// The XML system description writer class.
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Write SWCs to xml file.
        /// </summary>
        /// <param name="lineBreak">Line break. LF, CRLF or CR</param>
        /// <param name="serviceInterfaces">Service interfaces.</param>
        /// <param name="someipServiceInterfaces">SOME/IP service interfaces.</param>
        /// <param name="providedSomeipServiceInstances">Provided SOME/IP service instances.</param>
        /// <param name="requiredSomeipServiceInstances">Required SOME/IP service instances.</param>
        /// <param name="serviceInstanceToApplicationEndpointMappings">Service instances to application endpoint mappings.</param>
        /// <param name="someipServiceInstanceToMachineMappings">SOME/IP service instances to machine mappings.</param>
        /// <param name="transformationPropsSets">Transformation props set.</param>
        /// <param name="someipDataPrototypeTransformationPropss">SOME/IP data prototype transformation props.</param>
        /// <param name="portPrototypeBlueprints">Port prototype blueprints.</param>
        /// <param name="senderReceiverInterfaces">Sender receiver interfaces.</param>
        public void WriteSwcs(
            string lineBreak,
            List<IServiceInterface> serviceInterfaces,
            List<ISomeipServiceInterface> someipServiceInterfaces,
            List<IProvidedSomeipServiceInstance> providedSomeipServiceInstances,
            List<IRequiredSomeipServiceInstance> requiredSomeipServiceInstances,
            List<IServiceInstanceToApplicationEndpointMapping> serviceInstanceToApplicationEndpointMappings,
            List<ISomeipServiceInstanceToMachineMapping> someipServiceInstanceToMachineMappings,
            List<ITransformationPropsSet> transformationPropsSets,
            List<ISomeipDataPrototypeTransformationProps> someipDataPrototypeTransformationPropss,
            List<IPortPrototypeBlueprint> portPrototypeBlueprints,
            List<ISenderReceiverInterface> senderReceiverInterfaces)
        {
            // The nested checks reach the return only when all ten lists are null or empty. Any
            // one non-empty list fails its level of the nesting and control falls through to
            // writing. For example, with only portPrototypeBlueprints holding one item, the
            // blueprint-level check fails and the method goes on.
            if (null == serviceInterfaces || 0 == serviceInterfaces.Count)
            {
                if (null == someipServiceInterfaces || 0 == someipServiceInterfaces.Count)
                {
                    if (null == providedSomeipServiceInstances || 0 == providedSomeipServiceInstances.Count)
                    {
                        if (null == requiredSomeipServiceInstances || 0 == requiredSomeipServiceInstances.Count)
                        {
                            if (null == serviceInstanceToApplicationEndpointMappings || 0 == serviceInstanceToApplicationEndpointMappings.Count)
                            {
                                if (null == someipServiceInstanceToMachineMappings || 0 == someipServiceInstanceToMachineMappings.Count)
                                {
                                    if (null == transformationPropsSets || 0 == transformationPropsSets.Count)
                                    {
                                        if (null == someipDataPrototypeTransformationPropss || 0 == someipDataPrototypeTransformationPropss.Count)
                                        {
                                            if (null == portPrototypeBlueprints || 0 == portPrototypeBlueprints.Count)
                                            {
                                                if (null == senderReceiverInterfaces || 0 == senderReceiverInterfaces.Count)
                                                {
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // LineBreak is assigned only after the early exit, so a call with no content leaves
            // the writer's previous setting unchanged. It is assigned before the first element of
            // this call is written.
            this.LineBreak = lineBreak;
            // This condition is the negation of the early-exit test, so it holds whenever control
            // gets here. AR-PACKAGES is therefore opened for every call with at least one
            // non-empty list, and closed at the very end.
            if ((null != serviceInterfaces && 0 < serviceInterfaces.Count) ||
                (null != someipServiceInterfaces && 0 < someipServiceInterfaces.Count) ||
                (null != providedSomeipServiceInstances && 0 < providedSomeipServiceInstances.Count) ||
                (null != requiredSomeipServiceInstances && 0 < requiredSomeipServiceInstances.Count) ||
                (null != serviceInstanceToApplicationEndpointMappings && 0 < serviceInstanceToApplicationEndpointMappings.Count) ||
                (null != someipServiceInstanceToMachineMappings && 0 < someipServiceInstanceToMachineMappings.Count) ||
                (null != transformationPropsSets && 0 < transformationPropsSets.Count) ||
                (null != someipDataPrototypeTransformationPropss && 0 < someipDataPrototypeTransformationPropss.Count) ||
                (null != portPrototypeBlueprints && 0 < portPrototypeBlueprints.Count) ||
                (null != senderReceiverInterfaces && 0 < senderReceiverInterfaces.Count))
            {
                // Opens the outer container. Its matching end is the last call of the method,
                // after all six optional package sections.
                this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGES);

                // The first package holds service interfaces and their SOME/IP deployments. It is
                // emitted when either list has items, and elements of both lists go into this one
                // package.
                if ((null != serviceInterfaces && 0 < serviceInterfaces.Count) ||
                    (null != someipServiceInterfaces && 0 < someipServiceInterfaces.Count))
                {
                    // The package name comes from the first service interface when that list has
                    // items, else from the first SOME/IP interface. [0] is read only after the
                    // chosen list's Count check, and the Package values of later elements are
                    // never consulted. For example, a null serviceInterfaces and two SOME/IP
                    // interfaces yield the name from someipServiceInterfaces[0].Package.
                    string subPackage =
                        (null != serviceInterfaces && 0 < serviceInterfaces.Count) ?
                        this.getSubPackage(serviceInterfaces[0].Package) :
                        this.getSubPackage(someipServiceInterfaces[0].Package);

                    // Every package section has the same shape: AR-PACKAGE, its short name, then
                    // ELEMENTS. ELEMENTS stays open until the two end calls after the section's
                    // loops.
                    this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGE);
                    this.writeShortName(subPackage);
                    this.writeStartElementCR(XmlSystemDescWriter.ELEMENTS);

                    // The null-coalesce makes the loop run zero times for a null list, since this
                    // branch may have been entered because of the other list only.
                    foreach (IServiceInterface serviceInterface in serviceInterfaces ?? new List<IServiceInterface>())
                    {
                        // setFilter receives each element before any of its XML is written. It is
                        // not reset between elements, only once after both loops of the package.
                        this.setFilter(serviceInterface);
                        this.writeStartElementCR("SERVICE-INTERFACE");
                        this.writeShortName(serviceInterface.ShortName);
                        this.writeLongName(serviceInterface.LongName);
                        this.writeDesc(serviceInterface.Desc);

                        // Where NAMESPACES lands depends on ar00043. When it is set, NAMESPACES
                        // follows the description, ahead of events, fields and methods. Otherwise
                        // the later branch writes it after methods. Only one of the two branches
                        // can run per interface. Namespaces, Events, Fields and Methods are read
                        // through Count without a null check, so each must be a non-null
                        // collection.
                        if (this.ar00043 && 0 < serviceInterface.Namespaces.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.NAMESPACES);
                            foreach (ISymbolProps symbolProps in serviceInterface.Namespaces)
                            {
                                // Each SYMBOL-PROPS holds a short name followed by its symbol
                                // value.
                                this.writeStartElementCR(XmlSystemDescWriter.SYMBOL_PROPS);
                                this.writeShortName(symbolProps.ShortName);
                                base.writeElementValue(XmlSystemDescWriter.SYMBOL, symbolProps.Symbol);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // The EVENTS wrapper is written only when there is at least one event, so
                        // an interface without events gets no empty EVENTS element.
                        if (0 < serviceInterface.Events.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.EVENTS);
                            foreach (IVariableDataPrototype variableDataPrototype in serviceInterface.Events)
                            {
                                // Each event is a variable data prototype: names and description
                                // first, then its type reference.
                                this.writeStartElementCR("VARIABLE-DATA-PROTOTYPE");
                                this.writeShortName(variableDataPrototype.ShortName);
                                this.writeLongName(variableDataPrototype.LongName);
                                this.writeDesc(variableDataPrototype.Desc);
                                this.writeTypeTRef(variableDataPrototype.Type);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        if (0 < serviceInterface.Fields.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.FIELDS);
                            foreach (IField field in serviceInterface.Fields)
                            {
                                this.writeStartElementCR("FIELD");
                                this.writeShortName(field.ShortName);
                                this.writeLongName(field.LongName);
                                this.writeDesc(field.Desc);
                                this.writeTypeTRef(field.Type);
                                // The three flags are written in getter, notifier, setter order
                                // for every field. Each is passed straight to writeElementValue
                                // with no test here.
                                base.writeElementValue(XmlSystemDescWriter.HAS_GETTER, field.HasGetter);
                                base.writeElementValue(XmlSystemDescWriter.HAS_NOTIFIER, field.HasNotifier);
                                base.writeElementValue(XmlSystemDescWriter.HAS_SETTER, field.HasSetter);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // Each operation always opens ARGUMENTS, unlike the conditional wrappers
                        // around events and fields. An operation with an empty Arguments list
                        // therefore still produces an ARGUMENTS element.
                        if (0 < serviceInterface.Methods.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.METHODS);
                            foreach (IClientServerOperation method in serviceInterface.Methods)
                            {
                                this.writeStartElementCR("CLIENT-SERVER-OPERATION");
                                this.writeShortName(method.ShortName);
                                this.writeLongName(method.LongName);
                                this.writeDesc(method.Desc);
                                this.writeStartElementCR(XmlSystemDescWriter.ARGUMENTS);
                                foreach (IArgumentDataPrototype argumentDataPrototype in method.Arguments)
                                {
                                    this.writeStartElementCR("ARGUMENT-DATA-PROTOTYPE");
                                    this.writeShortName(argumentDataPrototype.ShortName);
                                    this.writeLongName(argumentDataPrototype.LongName);
                                    this.writeDesc(argumentDataPrototype.Desc);
                                    this.writeTypeTRef(argumentDataPrototype.Type);
                                    // Direction is the last child of each argument, after its type
                                    // reference.
                                    this.writeDirection(argumentDataPrototype.Direction);                                    
                                    this.writeEndElementCR();
                                }

                                // The first end closes ARGUMENTS and the second closes
                                // CLIENT-SERVER-OPERATION. Dropping either would nest the next
                                // operation inside the previous one.
                                this.writeEndElementCR();
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // Counterpart of the ar00043 branch above. When ar00043 is false,
                        // namespaces become the last child of SERVICE-INTERFACE, after methods.
                        if (!this.ar00043 && 0 < serviceInterface.Namespaces.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.NAMESPACES);
                            foreach (ISymbolProps symbolProps in serviceInterface.Namespaces)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.SYMBOL_PROPS);
                                this.writeShortName(symbolProps.ShortName);
                                base.writeElementValue(XmlSystemDescWriter.SYMBOL, symbolProps.Symbol);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // Closes SERVICE-INTERFACE.
                        this.writeEndElementCR();
                    }

                    // SOME/IP interfaces are written after all plain service interfaces, in the
                    // same ELEMENTS block.
                    foreach (ISomeipServiceInterface someipServiceInterface in someipServiceInterfaces ?? new List<ISomeipServiceInterface>())
                    {
                        // The filter is set per SOME/IP interface in the same way as for plain
                        // interfaces.
                        this.setFilter(someipServiceInterface);
                        this.writeStartElementCR("SOMEIP-SERVICE-INTERFACE");
                        this.writeShortName(someipServiceInterface.ShortName);
                        this.writeLongName(someipServiceInterface.LongName);
                        this.writeDesc(someipServiceInterface.Desc);

                        // Event, field and method deployments each get a wrapper only when their
                        // list is non-empty. The order events, fields, methods comes from this
                        // call sequence.
                        if (0 < someipServiceInterface.EventDeployments.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.EVENT_DEPLOYMENTS);
                            foreach (ISomeipEvent someipEvent in someipServiceInterface.EventDeployments)
                            {
                                this.writeStartElementCR("SOMEIP-EVENT");
                                this.writeShortName(someipEvent.ShortName);
                                this.writeLongName(someipEvent.LongName);
                                this.writeDesc(someipEvent.Desc);
                                // Inside each SOMEIP-EVENT, the event reference comes before the
                                // event id and transport protocol.
                                this.writeEventRef(someipEvent.Event);
                                base.writeElementValue(XmlSystemDescWriter.EVENT_ID, someipEvent.EventId);
                                this.writeTransportProtocol(someipEvent.TransportProtocol);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        if (0 < someipServiceInterface.FieldDeployments.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.FIELD_DEPLOYMENTS);
                            foreach (ISomeipField someipField in someipServiceInterface.FieldDeployments)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.SOMEIP_FIELD);
                                this.writeShortName(someipField.ShortName);
                                this.writeLongName(someipField.LongName);
                                this.writeDesc(someipField.Desc);
                                this.writeFieldRef(someipField.Field);

                                // Get, Notifier and Set are each optional. A null part is skipped
                                // entirely, and any parts present appear in get, notifier, set
                                // order. For example, a field with only a notifier yields a
                                // SOMEIP-FIELD holding its names, description, field reference and
                                // the NOTIFIER block.
                                if (null != someipField.Get)
                                {
                                    this.writeStartElementCR(XmlSystemDescWriter.GET);
                                    this.writeShortName(someipField.Get.ShortName);
                                    this.writeLongName(someipField.Get.LongName);
                                    this.writeDesc(someipField.Get.Desc);
                                    // The getter and setter carry a method reference and
                                    // METHOD_ID. The notifier carries an event reference and
                                    // EVENT_ID, matching the shape of method and event
                                    // deployments.
                                    this.writeMethodRef(someipField.Get.Method);
                                    base.writeElementValue(XmlSystemDescWriter.METHOD_ID, someipField.Get.MethodId);
                                    this.writeTransportProtocol(someipField.Get.TransportProtocol);
                                    this.writeEndElementCR();
                                }

                                if (null != someipField.Notifier)
                                {
                                    this.writeStartElementCR(XmlSystemDescWriter.NOTIFIER);
                                    this.writeShortName(someipField.Notifier.ShortName);
                                    this.writeLongName(someipField.Notifier.LongName);
                                    this.writeDesc(someipField.Notifier.Desc);
                                    this.writeEventRef(someipField.Notifier.Event);
                                    base.writeElementValue(XmlSystemDescWriter.EVENT_ID, someipField.Notifier.EventId);
                                    this.writeTransportProtocol(someipField.Notifier.TransportProtocol);
                                    this.writeEndElementCR();
                                }

                                if (null != someipField.Set)
                                {
                                    this.writeStartElementCR(XmlSystemDescWriter.SET);
                                    this.writeShortName(someipField.Set.ShortName);
                                    this.writeLongName(someipField.Set.LongName);
                                    this.writeDesc(someipField.Set.Desc);
                                    this.writeMethodRef(someipField.Set.Method);
                                    base.writeElementValue(XmlSystemDescWriter.METHOD_ID, someipField.Set.MethodId);
                                    this.writeTransportProtocol(someipField.Set.TransportProtocol);
                                    this.writeEndElementCR();
                                }

                                // Closes SOMEIP-FIELD after its optional parts.
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        if (0 < someipServiceInterface.MethodDeployments.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.METHOD_DEPLOYMENTS);
                            foreach (ISomeipMethod someipMethod in someipServiceInterface.MethodDeployments)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.SOMEIP_METHOD);
                                this.writeShortName(someipMethod.ShortName);
                                this.writeLongName(someipMethod.LongName);
                                this.writeDesc(someipMethod.Desc);
                                // Each SOMEIP-METHOD writes its method reference, then METHOD_ID,
                                // then the transport protocol.
                                this.writeMethodRef(someipMethod.Method);
                                base.writeElementValue(XmlSystemDescWriter.METHOD_ID, someipMethod.MethodId);
                                this.writeTransportProtocol(someipMethod.TransportProtocol);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // The reference to the plain service interface is written after method
                        // deployments and before event groups. Moving this call changes the order
                        // of children in the output.
                        this.writeServiceInterfaceRef(someipServiceInterface.ServiceInterface);

                        if (0 < someipServiceInterface.EventGroups.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.EVENT_GROUPS);
                            foreach (ISomeipEventGroup someipEventGroup in someipServiceInterface.EventGroups)
                            {
                                this.writeStartElementCR("SOMEIP-EVENT-GROUP");
                                this.writeShortName(someipEventGroup.ShortName);
                                this.writeLongName(someipEventGroup.LongName);
                                this.writeDesc(someipEventGroup.Desc);
                                base.writeElementValue(XmlSystemDescWriter.EVENT_GROUP_ID, someipEventGroup.EventGroupId);
                                // EVENT_REFS is opened for every event group, even one with no
                                // events. Each reference inside is written by writeEventRef, the
                                // same helper used for a single event.
                                this.writeStartElementCR(XmlSystemDescWriter.EVENT_REFS);
                                foreach (ISomeipEvent someipEvent in someipEventGroup.Events)
                                {
                                    this.writeEventRef(someipEvent);
                                }

                                // Closes EVENT_REFS, then SOMEIP-EVENT-GROUP.
                                this.writeEndElementCR();
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // The interface id is written for every SOME/IP interface, after the event
                        // groups.
                        base.writeElementValue(XmlSystemDescWriter.SERVICE_INTERFACE_ID, someipServiceInterface.ServiceInterfaceId);
                        // The version wrapper appears when either part is set, and both parts are
                        // then passed on even if one is null. For example, a set major version
                        // with a null minor version still opens SERVICE_INTERFACE_VERSION and
                        // makes both calls.
                        if (null != someipServiceInterface.ServiceInterfaceMajorVersion ||
                            null != someipServiceInterface.ServiceInterfaceMinorVersion)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.SERVICE_INTERFACE_VERSION);
                            base.writeElementValue(XmlSystemDescWriter.MAJOR_VERSION, someipServiceInterface.ServiceInterfaceMajorVersion);
                            base.writeElementValue(XmlSystemDescWriter.MINOR_VERSION, someipServiceInterface.ServiceInterfaceMinorVersion);
                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();
                    }

                    // One reset covers both loops of this package. It is made while ELEMENTS is
                    // still open.
                    this.resetFilter();

                    // Closes ELEMENTS, then the AR-PACKAGE of the interface package.
                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }

                // The second package holds provided and required SOME/IP service instances. It is
                // entered when either list has items.
                if ((null != providedSomeipServiceInstances && 0 < providedSomeipServiceInstances.Count) ||
                (null != requiredSomeipServiceInstances && 0 < requiredSomeipServiceInstances.Count))
                {
                    // This is the same choice as for interfaces: the first provided instance names
                    // the package when that list has items, otherwise the first required instance
                    // does.
                    string subPackage =
                        (null != providedSomeipServiceInstances && 0 < providedSomeipServiceInstances.Count) ?
                        this.getSubPackage(providedSomeipServiceInstances[0].Package) :
                        this.getSubPackage(requiredSomeipServiceInstances[0].Package);

                    this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGE);
                    this.writeShortName(subPackage);
                    this.writeStartElementCR(XmlSystemDescWriter.ELEMENTS);

                    // All provided instances are written before any required instance. A null list
                    // is replaced by an empty one, so its loop is skipped.
                    foreach (IProvidedSomeipServiceInstance providedSomeipServiceInstance in providedSomeipServiceInstances ?? new List<IProvidedSomeipServiceInstance>())
                    {
                        this.setFilter(providedSomeipServiceInstance);
                        this.writeStartElementCR("PROVIDED-SOMEIP-SERVICE-INSTANCE");
                        this.writeShortName(providedSomeipServiceInstance.ShortName);
                        this.writeLongName(providedSomeipServiceInstance.LongName);
                        this.writeDesc(providedSomeipServiceInstance.Desc);
                        // The service-interface reference directly follows the description, before
                        // any event groups.
                        this.writeServiceInterfaceRef(providedSomeipServiceInstance.ServiceInterface);

                        if (0 < providedSomeipServiceInstance.ProvidedEventGroups.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.PROVIDED_EVENT_GROUPS);
                            foreach (ISomeipProvidedEventGroup someipProvidedEventGroup in providedSomeipServiceInstance.ProvidedEventGroups)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.SOMEIP_PROVIDED_EVENT_GROUP);
                                this.writeShortName(someipProvidedEventGroup.ShortName);
                                this.writeEventGroupRef(someipProvidedEventGroup.EventGroup);
                                // Each provided event group carries its short name, event-group
                                // reference and multicast threshold. The threshold is not
                                // null-tested here.
                                base.writeElementValue(XmlSystemDescWriter.MULTICAST_THRESHOLD, someipProvidedEventGroup.MulticastThreshold);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // SD_SERVER_CONFIG is written only when at least one of the eight
                        // discovery settings is non-null. Inside it, only the two groupings are
                        // guarded; OFFER_CYCLIC_DELAY and SERVICE_OFFER_TIME_TO_LIVE are passed on
                        // whatever their value. For example, with only OfferCyclicDelay set,
                        // SD_SERVER_CONFIG opens, both groupings are skipped, and both unguarded
                        // calls are made.
                        if (null != providedSomeipServiceInstance.InitialDelayMaxValue ||
                        null != providedSomeipServiceInstance.InitialDelayMinValue ||
                        null != providedSomeipServiceInstance.InitialRepetitionsBaseDelay ||
                        null != providedSomeipServiceInstance.InitialRepetitionsMax ||
                        null != providedSomeipServiceInstance.OfferCyclicDelay ||
                        null != providedSomeipServiceInstance.RequestResponseDelayMaxValue ||
                        null != providedSomeipServiceInstance.RequestResponseDelayMinValue ||
                        null != providedSomeipServiceInstance.ServiceOfferTimeToLive)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.SD_SERVER_CONFIG);

                            // The initial-offer grouping needs any one of its four values. Once it
                            // is opened, all four are passed on, so a single set value still leads
                            // to four writeElementValue calls.
                            if (null != providedSomeipServiceInstance.InitialDelayMaxValue ||
                            null != providedSomeipServiceInstance.InitialDelayMinValue ||
                            null != providedSomeipServiceInstance.InitialRepetitionsBaseDelay ||
                            null != providedSomeipServiceInstance.InitialRepetitionsMax)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.INITIAL_OFFER_BEHAVIOR);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_DELAY_MAX_VALUE, providedSomeipServiceInstance.InitialDelayMaxValue);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_DELAY_MIN_VALUE, providedSomeipServiceInstance.InitialDelayMinValue);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_REPETITIONS_BASE_DELAY, providedSomeipServiceInstance.InitialRepetitionsBaseDelay);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_REPETITIONS_MAX, providedSomeipServiceInstance.InitialRepetitionsMax);
                                this.writeEndElementCR();
                            }

                            // The cyclic delay sits between the two groupings because of call
                            // order.
                            base.writeElementValue(XmlSystemDescWriter.OFFER_CYCLIC_DELAY, providedSomeipServiceInstance.OfferCyclicDelay);

                            // The request-response delay opens only when its maximum or minimum is
                            // set. The maximum is written before the minimum.
                            if (null != providedSomeipServiceInstance.RequestResponseDelayMaxValue ||
                            null != providedSomeipServiceInstance.RequestResponseDelayMinValue)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.REQUEST_RESPONSE_DELAY);
                                base.writeElementValue(XmlSystemDescWriter.MAX_VALUE, providedSomeipServiceInstance.RequestResponseDelayMaxValue);
                                base.writeElementValue(XmlSystemDescWriter.MIN_VALUE, providedSomeipServiceInstance.RequestResponseDelayMinValue);
                                this.writeEndElementCR();
                            }

                            base.writeElementValue(XmlSystemDescWriter.SERVICE_OFFER_TIME_TO_LIVE, providedSomeipServiceInstance.ServiceOfferTimeToLive);
                            // Closes SD_SERVER_CONFIG.
                            this.writeEndElementCR();
                        }

                        // The instance id follows the optional server config and is written for
                        // every provided instance.
                        base.writeElementValue(XmlSystemDescWriter.SERVICE_INSTANCE_ID, providedSomeipServiceInstance.ServiceInstanceId);

                        this.writeEndElementCR();
                    }

                    // Required instances follow the provided ones in the same ELEMENTS block.
                    foreach (IRequiredSomeipServiceInstance requiredSomeipServiceInstance in requiredSomeipServiceInstances ?? new List<IRequiredSomeipServiceInstance>())
                    {
                        this.setFilter(requiredSomeipServiceInstance);
                        this.writeStartElementCR("REQUIRED-SOMEIP-SERVICE-INSTANCE");
                        this.writeShortName(requiredSomeipServiceInstance.ShortName);
                        this.writeLongName(requiredSomeipServiceInstance.LongName);
                        this.writeDesc(requiredSomeipServiceInstance.Desc);
                        this.writeServiceInterfaceRef(requiredSomeipServiceInstance.ServiceInterface);
                        // REQUIRED_EVENT_GROUPS appears only when there is at least one group.
                        // Each group holds just a short name and an event-group reference, without
                        // the multicast threshold written for provided groups.
                        if (0 < requiredSomeipServiceInstance.RequiredEventGroups.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.REQUIRED_EVENT_GROUPS);
                            foreach (ISomeipRequiredEventGroup someipRequiredEventGroup in requiredSomeipServiceInstance.RequiredEventGroups)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.SOMEIP_REQUIRED_EVENT_GROUP);
                                this.writeShortName(someipRequiredEventGroup.ShortName);
                                this.writeEventGroupRef(someipRequiredEventGroup.EventGroup);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // The required instance id and the REQUIRED_SERVICE_VERSION block are
                        // written for every required instance. The version block is opened without
                        // any condition.
                        base.writeElementValue(XmlSystemDescWriter.REQUIRED_SERVICE_INSTANCE_ID, requiredSomeipServiceInstance.RequiredServiceInstanceId);
                        this.writeStartElementCR(XmlSystemDescWriter.REQUIRED_SERVICE_VERSION);
                        // Versions go through writeAnyVersionString rather than writeElementValue,
                        // major before minor.
                        this.writeAnyVersionString(XmlSystemDescWriter.MAJOR_VERSION, requiredSomeipServiceInstance.RequiredServiceVersionMajor);
                        this.writeAnyVersionString(XmlSystemDescWriter.MINOR_VERSION, requiredSomeipServiceInstance.RequiredServiceVersionMinor);
                        this.writeEndElementCR();

                        // SD_CLIENT_CONFIG is guarded by five values: the four initial-find
                        // settings and the find time-to-live. With only ServiceFindTimeToLive set,
                        // the client config opens, INITIAL_FIND_BEHAVIOR is skipped, and the
                        // time-to-live call is made.
                        if (null != requiredSomeipServiceInstance.InitialDelayMaxValue ||
                        null != requiredSomeipServiceInstance.InitialDelayMinValue ||
                        null != requiredSomeipServiceInstance.InitialRepetitionsBaseDelay ||
                        null != requiredSomeipServiceInstance.InitialRepetitionsMax ||
                        null != requiredSomeipServiceInstance.ServiceFindTimeToLive)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.SD_CLIENT_CONFIG);
                            // This uses the same four-value guard as the server side, but writes
                            // INITIAL_FIND_BEHAVIOR.
                            if (null != requiredSomeipServiceInstance.InitialDelayMaxValue ||
                            null != requiredSomeipServiceInstance.InitialDelayMinValue ||
                            null != requiredSomeipServiceInstance.InitialRepetitionsBaseDelay ||
                            null != requiredSomeipServiceInstance.InitialRepetitionsMax)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.INITIAL_FIND_BEHAVIOR);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_DELAY_MAX_VALUE, requiredSomeipServiceInstance.InitialDelayMaxValue);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_DELAY_MIN_VALUE, requiredSomeipServiceInstance.InitialDelayMinValue);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_REPETITIONS_BASE_DELAY, requiredSomeipServiceInstance.InitialRepetitionsBaseDelay);
                                base.writeElementValue(XmlSystemDescWriter.INITIAL_REPETITIONS_MAX, requiredSomeipServiceInstance.InitialRepetitionsMax);
                                this.writeEndElementCR();
                            }

                            base.writeElementValue(XmlSystemDescWriter.SERVICE_FIND_TIME_TO_LIVE, requiredSomeipServiceInstance.ServiceFindTimeToLive);
                            // Closes SD_CLIENT_CONFIG.
                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();
                    }

                    // One reset covers both instance loops, made before ELEMENTS and AR-PACKAGE
                    // close.
                    this.resetFilter();

                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }

                // The third package holds the two mapping kinds. The application-endpoint mappings
                // name it when present, otherwise the machine mappings do.
                if ((null != serviceInstanceToApplicationEndpointMappings && 0 < serviceInstanceToApplicationEndpointMappings.Count)||
                    (null != someipServiceInstanceToMachineMappings && 0 < someipServiceInstanceToMachineMappings.Count))
                {
                    string subPackage =
                        (null != serviceInstanceToApplicationEndpointMappings && 0 < serviceInstanceToApplicationEndpointMappings.Count) ?
                        this.getSubPackage(serviceInstanceToApplicationEndpointMappings[0].Package) :
                        this.getSubPackage(someipServiceInstanceToMachineMappings[0].Package);

                    this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGE);
                    this.writeShortName(subPackage);
                    this.writeStartElementCR(XmlSystemDescWriter.ELEMENTS);

                    foreach (IServiceInstanceToApplicationEndpointMapping serviceInstanceToApplicationEndpointMapping in serviceInstanceToApplicationEndpointMappings ?? new List<IServiceInstanceToApplicationEndpointMapping>())
                    {
                        this.setFilter(serviceInstanceToApplicationEndpointMapping);
                        this.writeStartElementCR(XmlSystemDescWriter.SERVICE_INSTANCE_TO_APPLICATION_ENDPOINT_MAPPING);
                        this.writeShortName(serviceInstanceToApplicationEndpointMapping.ShortName);
                        this.writeLongName(serviceInstanceToApplicationEndpointMapping.LongName);
                        this.writeDesc(serviceInstanceToApplicationEndpointMapping.Desc);
                        // Each endpoint mapping writes a port-prototype instance reference and
                        // then the service-instance reference. Neither value is null-tested here.
                        this.writePortPrototypeIRef(serviceInstanceToApplicationEndpointMapping.PortPrototype);
                        this.writeServiceInstanceRef(serviceInstanceToApplicationEndpointMapping.ServiceInstance);
                        this.writeEndElementCR();
                    }

                    // Machine mappings follow the endpoint mappings. Each writes the connector and
                    // service-instance references, then both multicast addresses without a
                    // condition, IPv4 before IPv6.
                    foreach (ISomeipServiceInstanceToMachineMapping someipServiceInstanceToMachineMapping in someipServiceInstanceToMachineMappings ?? new List<ISomeipServiceInstanceToMachineMapping>())
                    {
                        this.setFilter(someipServiceInstanceToMachineMapping);
                        this.writeStartElementCR(XmlSystemDescWriter.SOMEIP_SERVICE_INSTANCE_TO_MACHINE_MAPPING);
                        this.writeShortName(someipServiceInstanceToMachineMapping.ShortName);
                        this.writeLongName(someipServiceInstanceToMachineMapping.LongName);
                        this.writeDesc(someipServiceInstanceToMachineMapping.Desc);
                        this.writeCommunicationConnectorRef(someipServiceInstanceToMachineMapping.CommunicationConnector);
                        this.writeServiceInstanceRef(someipServiceInstanceToMachineMapping.ServiceInstance);
                        base.writeElementValue(XmlSystemDescWriter.IPV_4_MULTICAST_IP_ADDRESS, someipServiceInstanceToMachineMapping.Ipv4MulticastIpAddress);
                        base.writeElementValue(XmlSystemDescWriter.IPV_6_MULTICAST_IP_ADDRESS, someipServiceInstanceToMachineMapping.Ipv6MulticastIpAddress);
                        // Port configuration appears only when a TCP or UDP port is set, and each
                        // protocol's block is written only for a non-null port. For example, a
                        // null TcpPortNumber with a UDP port set yields PORT_CONFIGS,
                        // SERVICE_INSTANCE_PORT_CONFIG and UDP_PORT holding PORT_NUMBER, with no
                        // TCP_PORT.
                        if (null != someipServiceInstanceToMachineMapping.TcpPortNumber ||
                        null != someipServiceInstanceToMachineMapping.UdpPortNumber)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.PORT_CONFIGS);
                            this.writeStartElementCR(XmlSystemDescWriter.SERVICE_INSTANCE_PORT_CONFIG);

                            if (null != someipServiceInstanceToMachineMapping.TcpPortNumber)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.TCP_PORT);
                                base.writeElementValue(XmlSystemDescWriter.PORT_NUMBER, someipServiceInstanceToMachineMapping.TcpPortNumber);
                                this.writeEndElementCR();
                            }

                            if (null != someipServiceInstanceToMachineMapping.UdpPortNumber)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.UDP_PORT);
                                base.writeElementValue(XmlSystemDescWriter.PORT_NUMBER, someipServiceInstanceToMachineMapping.UdpPortNumber);
                                this.writeEndElementCR();
                            }

                            // Closes SERVICE_INSTANCE_PORT_CONFIG, then PORT_CONFIGS. Each mapping
                            // gets at most one port-config entry.
                            this.writeEndElementCR();
                            this.writeEndElementCR();
                        }

                        // Closes the machine mapping.
                        this.writeEndElementCR();
                    }

                    this.resetFilter();

                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }

                // The fourth package holds transformation property sets and data-prototype
                // transformation props. It is named from the first set when that list has items,
                // otherwise from the first data-prototype props.
                if ((null != transformationPropsSets && 0 < transformationPropsSets.Count) ||
                    (null != someipDataPrototypeTransformationPropss && 0 < someipDataPrototypeTransformationPropss.Count))
                {
                    string subPackage =
                        (null != transformationPropsSets && 0 < transformationPropsSets.Count) ?
                        this.getSubPackage(transformationPropsSets[0].Package) :
                        this.getSubPackage(someipDataPrototypeTransformationPropss[0].Package);

                    this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGE);
                    this.writeShortName(subPackage);
                    this.writeStartElementCR(XmlSystemDescWriter.ELEMENTS);

                    foreach (ITransformationPropsSet transformationPropsSet in transformationPropsSets ?? new List<ITransformationPropsSet>())
                    {
                        this.setFilter(transformationPropsSet);
                        this.writeStartElementCR(XmlSystemDescWriter.TRANSFORMATION_PROPS_SET);
                        this.writeShortName(transformationPropsSet.ShortName);
                        this.writeLongName(transformationPropsSet.LongName);
                        this.writeDesc(transformationPropsSet.Desc);

                        // TRANSFORMATION_PROPSS is written only when the set's
                        // TransformationPropss list is non-empty.
                        if (0 < transformationPropsSet.TransformationPropss.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.TRANSFORMATION_PROPSS);
                            foreach (IApSomeipTransformationProps apSomeipTransformationProps in transformationPropsSet.TransformationPropss)
                            {
                                this.writeStartElementCR("AP-SOMEIP-TRANSFORMATION-PROPS");
                                this.writeShortName(apSomeipTransformationProps.ShortName);
                                this.writeLongName(apSomeipTransformationProps.LongName);
                                this.writeDesc(apSomeipTransformationProps.Desc);
                                // The four values are written in this order: alignment, byte
                                // order, array-length field size, union selector field size.
                                base.writeElementValue(XmlSystemDescWriter.ALIGNMENT, apSomeipTransformationProps.Alignment);
                                // This call goes through this rather than base, so overload
                                // resolution for ByteOrder also considers any writeElementValue
                                // declared on this class.
                                this.writeElementValue(XmlSystemDescWriter.BYTE_ORDER, apSomeipTransformationProps.ByteOrder);
                                base.writeElementValue(XmlSystemDescWriter.SIZE_OF_ARRAY_LENGTH_FIELD, apSomeipTransformationProps.SizeOfArrayLengthField);
                                base.writeElementValue(XmlSystemDescWriter.SIZE_OF_UNION_TYPE_SELECTOR_FIELD, apSomeipTransformationProps.SizeOfUnionTypeSelectorField);
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();
                    }

                    foreach (ISomeipDataPrototypeTransformationProps someipDataPrototypeTransformationProps in someipDataPrototypeTransformationPropss ?? new List<ISomeipDataPrototypeTransformationProps>())
                    {
                        this.setFilter(someipDataPrototypeTransformationProps);
                        this.writeStartElementCR(XmlSystemDescWriter.SOMEIP_DATA_PROTOTYPE_TRANSFORMATION_PROPS);
                        this.writeShortName(someipDataPrototypeTransformationProps.ShortName);
                        this.writeLongName(someipDataPrototypeTransformationProps.LongName);
                        this.writeDesc(someipDataPrototypeTransformationProps.Desc);

                        // DATA_PROTOTYPES is opened for every props element, even when
                        // DataPrototypes is empty. DataPrototypes must be non-null for the
                        // foreach.
                        this.writeStartElementCR(XmlSystemDescWriter.DATA_PROTOTYPES);

                        foreach (ICompositionDataPrototypeRef compositionDataPrototypeRef in someipDataPrototypeTransformationProps.DataPrototypes)
                        {
                            // Each entry nests DATA_PROTOTYPE_IREF inside
                            // COMPOSITION_DATA_PROTOTYPE_REF, with the target data-prototype
                            // reference innermost. The two end calls close them in reverse order.
                            this.writeStartElementCR(XmlSystemDescWriter.COMPOSITION_DATA_PROTOTYPE_REF);
                            this.writeStartElementCR(XmlSystemDescWriter.DATA_PROTOTYPE_IREF);
                            this.writeTargetDataPrototypeRef(compositionDataPrototypeRef.TargetDataPrototype);
                            this.writeEndElementCR();
                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();

                        // The SOME/IP transformation props reference comes after DATA_PROTOTYPES
                        // closes, as the last child.
                        this.writeSomeipTransformationPropsRef(someipDataPrototypeTransformationProps.SomeipTransformationProps);

                        this.writeEndElementCR();
                    }

                    this.resetFilter();

                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }

                // The fifth package holds port prototype blueprints alone and is named from the
                // first blueprint. The guard makes the list non-null, so its loop needs no
                // null-coalesce.
                if ((null != portPrototypeBlueprints && 0 < portPrototypeBlueprints.Count))
                {
                    string subPackage = this.getSubPackage(portPrototypeBlueprints[0].Package);

                    this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGE);
                    this.writeShortName(subPackage);
                    this.writeStartElementCR(XmlSystemDescWriter.ELEMENTS);

                    foreach (IPortPrototypeBlueprint portPrototypeBlueprint in portPrototypeBlueprints)
                    {
                        this.setFilter(portPrototypeBlueprint);
                        this.writeStartElementCR(XmlSystemDescWriter.PORT_PROTOTYPE_BLUEPRINT);
                        this.writeShortName(portPrototypeBlueprint.ShortName);
                        this.writeLongName(portPrototypeBlueprint.LongName);
                        this.writeDesc(portPrototypeBlueprint.Desc);

                        // INIT_VALUES appears only when there is at least one init value. Each
                        // init value holds a data-prototype reference followed by a VALUE element.
                        if (0 < portPrototypeBlueprint.InitValues.Count)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.INIT_VALUES);
                            foreach (IPortPrototypeBlueprintInitValue portPrototypeBlueprintInitValue in portPrototypeBlueprint.InitValues)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.PORT_PROTOTYPE_BLUEPRINT_INIT_VALUE);
                                this.writeDataPrototypeRef(portPrototypeBlueprintInitValue.DataPrototype);
                                this.writeStartElementCR(XmlSystemDescWriter.VALUE);
                                // The value is written with its implementation data type only when
                                // DataPrototype and its Type are non-null and Type is an
                                // IImplementationDataType. Every other case, including a null
                                // DataPrototype, passes null as the type. The short-circuit &&
                                // keeps Type from being read through a null DataPrototype.
                                if (null != portPrototypeBlueprintInitValue.DataPrototype &&
                                null != portPrototypeBlueprintInitValue.DataPrototype.Type &&
                                portPrototypeBlueprintInitValue.DataPrototype.Type is IImplementationDataType)
                                {
                                    this.writeValueSpecification((IImplementationDataType)portPrototypeBlueprintInitValue.DataPrototype.Type, portPrototypeBlueprintInitValue.Value);
                                }
                                else
                                {
                                    this.writeValueSpecification(null, portPrototypeBlueprintInitValue.Value);
                                }

                                // Closes VALUE, then the init-value element.
                                this.writeEndElementCR();
                                this.writeEndElementCR();
                            }

                            this.writeEndElementCR();
                        }

                        // The interface reference follows the init values as the last child of the
                        // blueprint.
                        this.writeInterfaceRef(portPrototypeBlueprint.Interface);

                        this.writeEndElementCR();
                    }

                    this.resetFilter();

                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }

                // The sixth package holds sender-receiver interfaces and is named from the first
                // one. The guard makes the list non-null for the loop.
                if ((null != senderReceiverInterfaces && 0 < senderReceiverInterfaces.Count))
                {
                    string subPackage = this.getSubPackage(senderReceiverInterfaces[0].Package);

                    this.writeStartElementCR(XmlSystemDescWriter.AR_PACKAGE);
                    this.writeShortName(subPackage);
                    this.writeStartElementCR(XmlSystemDescWriter.ELEMENTS);

                    foreach (ISenderReceiverInterface senderReceiverInterface in senderReceiverInterfaces)
                    {
                        this.setFilter(senderReceiverInterface);
                        this.writeStartElementCR("SENDER-RECEIVER-INTERFACE");
                        this.writeShortName(senderReceiverInterface.ShortName);
                        this.writeLongName(senderReceiverInterface.LongName);
                        this.writeDesc(senderReceiverInterface.Desc);
                        // IS_SERVICE follows the description and precedes DATA_ELEMENTS.
                        base.writeElementValue(XmlSystemDescWriter.IS_SERVICE, senderReceiverInterface.IsService);

                        // DATA_ELEMENTS is always opened, even when DataElements is empty.
                        this.writeStartElementCR(XmlSystemDescWriter.DATA_ELEMENTS);
                        foreach (IVariableDataPrototype variableDataPrototype in senderReceiverInterface.DataElements)
                        {
                            this.writeStartElementCR("VARIABLE-DATA-PROTOTYPE");
                            this.writeShortName(variableDataPrototype.ShortName);
                            this.writeLongName(variableDataPrototype.LongName);
                            this.writeDesc(variableDataPrototype.Desc);

                            // The three-level SW_DATA_DEF_PROPS wrapper is written only when
                            // calibration access, data constraint or implementation policy is set.
                            // Once it is opened, all three helpers are called, each possibly with
                            // null. For example, with only SwImplPolicy set, the wrapper opens and
                            // writeSwCalibrationAccess and writeDataConstrRef still receive null.
                            if (null != variableDataPrototype.SwCalibrationAccess ||
                            null != variableDataPrototype.DataConstr ||
                            null != variableDataPrototype.SwImplPolicy)
                            {
                                this.writeStartElementCR(XmlSystemDescWriter.SW_DATA_DEF_PROPS);
                                this.writeStartElementCR(XmlSystemDescWriter.SW_DATA_DEF_PROPS_VARIANTS);
                                this.writeStartElementCR(XmlSystemDescWriter.SW_DATA_DEF_PROPS_CONDITIONAL);
                                this.writeSwCalibrationAccess(variableDataPrototype.SwCalibrationAccess);
                                this.writeDataConstrRef(variableDataPrototype.DataConstr);
                                this.writeSwImplPolicy(variableDataPrototype.SwImplPolicy);
                                // Three end calls close SW_DATA_DEF_PROPS_CONDITIONAL,
                                // SW_DATA_DEF_PROPS_VARIANTS and SW_DATA_DEF_PROPS, innermost
                                // first.
                                this.writeEndElementCR();
                                this.writeEndElementCR();
                                this.writeEndElementCR();
                            }

                            // The type reference comes after the optional data-def props. In
                            // service-interface events it follows the description directly.
                            this.writeTypeTRef(variableDataPrototype.Type);
                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();

                        // INVALIDATION_POLICYS is always opened after DATA_ELEMENTS closes. Each
                        // policy pairs a data-element reference with its handle-invalid value.
                        this.writeStartElementCR(XmlSystemDescWriter.INVALIDATION_POLICYS);
                        foreach (IInvalidationPolicy invalidationPolicy in senderReceiverInterface.InvalidationPolicys)
                        {
                            this.writeStartElementCR(XmlSystemDescWriter.INVALIDATION_POLICY);
                            this.writeDataElementRef(invalidationPolicy.DataElement);
                            this.writeHandleInvalid(invalidationPolicy.HandleInvalid);
                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();

                        // Closes SENDER-RECEIVER-INTERFACE.
                        this.writeEndElementCR();
                    }

                    this.resetFilter();

                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }
                
                // Closes the AR-PACKAGES element opened before the package sections. It runs once,
                // after whichever of the six sections were written.
                this.writeEndElementCR();
            }
        }
    }
}
