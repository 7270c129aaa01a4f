/*
 * Writes AUTOSAR 4.0 system description XML fragments: value specifications, limits with interval
 * types, computation terms, default values, byte orders, timing values and many typed references.
 * A value is written either as one NUMERICAL-VALUE-SPECIFICATION or as an
 * ARRAY-VALUE-SPECIFICATION of per-byte numerical values, depending on the base type, oemCALRERA
 * or the implementation data type. Each reference writer writes nothing for a null argument, picks
 * the DEST text from the argument's runtime type or its overload, and passes a path from a
 * make...Path helper to writeElementRef. Every writeStartElementCR is paired with a
 * writeEndElementCR in the same method, so the nested output stays balanced.
 */
using System;
using GenTool_CsAsrSystemDesc.Model40;


namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        #region writeValueSpecification
        

        /// <summary>
        /// Chooses the array form only when oemCALRERA is false, baseType is non-null, and its
        /// encoding is either unset or one of the five listed text encodings. Otherwise, including
        /// a null baseType, a single numerical value is written. The byte count is signalLength
        /// rounded up to whole bytes. The double is cast to UInt64, so any fractional part is
        /// dropped before the bytes are split.
        /// </summary>
        private void writeValueSpecification(
            ISwBaseType baseType,
            Int64 signalLength,
            double value)
        {
            if (oemCALRERA == false &&
                baseType != null &&
                (!baseType.BaseTypeEncoding.HasValue ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.ISO_8859_1 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.ISO_8859_2 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.Windows_1252 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.UTF_8 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.UCS_2))
            {
                // Worked example: signalLength 12 gives (12 + 7) / 8 = 2 bytes, and signalLength 8
                // gives 15 / 8 = 1. A value of 2.9 becomes 2 after the cast. A signalLength of 0
                // gives 0 bytes, which produces an empty ELEMENTS element.
                writeArrayValueSpecification((signalLength + 7) / 8, (UInt64)value);
            }
            else
            {
                writeNumericalValueSpecification(value);
            }
        }


        /// <summary>
        /// Uses the same test as the double overload, but the UInt64 value reaches the array writer
        /// unchanged. The C# compiler picks this overload or the double one from the static type of
        /// the argument.
        /// </summary>
        private void writeValueSpecification(
            ISwBaseType baseType,
            Int64 signalLength,
            UInt64 value)
        {
            if (oemCALRERA == false &&
                baseType != null &&
                (!baseType.BaseTypeEncoding.HasValue ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.ISO_8859_1 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.ISO_8859_2 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.Windows_1252 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.UTF_8 ||
                 baseType.BaseTypeEncoding.Value == BaseTypeEncoding.UCS_2))
            {
                writeArrayValueSpecification((signalLength + 7) / 8, value);
            }
            else
            {
                // The UInt64 is converted implicitly to double here. Values above 2^53 cannot all
                // be represented exactly as a double, so the written number can differ in its low
                // digits.
                writeNumericalValueSpecification(value);
            }
        }


        /// <summary>
        /// Here the array length is an element count taken from the data type, not a bit length. It
        /// is used only for an "ARRAY" category with exactly one sub-element that is a
        /// "TYPE_REFERENCE" with ArraySize set. The checks run left to right, so the null test
        /// guards Category and the Count test guards the [0] index. Any other shape falls back to
        /// one numerical value.
        /// </summary>
        private void writeValueSpecification(
            IImplementationDataType dataType,
            double value)
        {
            if (dataType != null &&
                dataType.Category == "ARRAY" &&
                dataType.SubElements.Count == 1 &&
                dataType.SubElements[0] != null &&
                dataType.SubElements[0].Category == "TYPE_REFERENCE" &&
                dataType.SubElements[0].ArraySize.HasValue)
            {
                writeArrayValueSpecification(dataType.SubElements[0].ArraySize.Value, (UInt64)value);
            }
            else
            {
                writeNumericalValueSpecification(value);
            }
        }


        // Numerical value specification
        private void writeNumericalValueSpecification(double value)
        {
            // Produces a NUMERICAL_VALUE_SPECIFICATION element with a single VALUE child holding
            // the number. The array writer calls this method once per byte.
            writeElementElementValue(
                NUMERICAL_VALUE_SPECIFICATION,
                VALUE,
                value);
        }


        // Array value specification    
        private void writeArrayValueSpecification(Int64 arraySize, 
                                                  UInt64 value)
        {
            // Emits the value one byte per element, least significant byte first. For example,
            // value 0x1234 with arraySize 2 writes 52 (0x34) and then 18 (0x12). With arraySize 1
            // only 52 is written, and the higher byte is dropped. When arraySize exceeds 8, the
            // value has been shifted down to zero, so the extra elements are 0.
            writeStartElementCR(ARRAY_VALUE_SPECIFICATION);
            {
                writeStartElementCR(ELEMENTS);
                {
                    // The int counter is compared against the Int64 size, so the loop runs
                    // arraySize times. A size of zero or less writes no elements.
                    for (int i = 0; i < arraySize; i++)
                    {
                        writeNumericalValueSpecification((double)(value & 0xFF));
                        // The shift follows the write so that each iteration masks out the next
                        // higher byte.
                        value = value >> 8;
                    }
                }
                writeEndElementCR();
            }
            writeEndElementCR();
        }
        #endregion


        #region writeXXX
        //Kapitel 1


        private void writeAnyVersionString(
            string element, 
            Int64? version)
        {
            // A known version is written as its number. A missing version is written as the
            // literal text "ANY".
            if (version.HasValue)
            {
                writeElementValue(element, version.Value);
            }
            else
            {
                // $Change AR 4.0
                writeElementValue(element, "ANY");
            }
        }


        /// <summary>
        /// Maps Closed to CLOSED and Infinite to INFINITE. Every other interval type becomes OPEN.
        /// With both inputs present, the element gets the INTERVAL-TYPE attribute and the limit as
        /// content. With only the interval type, the attribute goes on an element with empty
        /// content. With only the limit, a plain element is written. With neither, nothing is
        /// written.
        /// </summary>
        private void writeElementLimit(
            string element, 
            double? limit, 
            IntervalType? intervalType)
        {
            if (intervalType.HasValue && limit.HasValue)
                writeElementAttributeValue(
                    element, 
                    INTERVAL_TYPE, 
                    intervalType.Value == IntervalType.Closed ? INTERVAL_TYPE_ENUM__CLOSED : (intervalType.Value == IntervalType.Infinite) ? INTERVAL_TYPE_ENUM__INFINITE : INTERVAL_TYPE_ENUM__OPEN, limit.Value);
            else if (intervalType.HasValue)
                writeElementAttributeValue(element, INTERVAL_TYPE, intervalType.Value == IntervalType.Closed ? INTERVAL_TYPE_ENUM__CLOSED : (intervalType.Value == IntervalType.Infinite) ? INTERVAL_TYPE_ENUM__INFINITE : INTERVAL_TYPE_ENUM__OPEN, "");
            else if (limit.HasValue)
                writeElementValue(element, limit.Value);
        }


        /// <summary>
        /// Integer overload that can also take the limit as text. It follows the same attribute and
        /// content rules as the double overload and uses limitText as content when no number is
        /// given. For example, limit null, limitText "MAX" and interval Closed writes the CLOSED
        /// attribute with content "MAX".
        /// </summary>
        private void writeElementLimit(
            string element, 
            Int64? limit, 
            string limitText, 
            IntervalType? intervalType)
        {
            // When both a numeric limit and a non-empty limitText are given, nothing is written at
            // all. A null limitText also compares unequal to "", so a numeric limit with a null
            // text is skipped too.
            if (limit.HasValue && limitText != "")
                return;

            if (    intervalType.HasValue 
                 && limit.HasValue)
                writeElementAttributeValue(element, INTERVAL_TYPE, intervalType.Value == IntervalType.Closed ? INTERVAL_TYPE_ENUM__CLOSED : (intervalType.Value == IntervalType.Infinite) ? INTERVAL_TYPE_ENUM__INFINITE : INTERVAL_TYPE_ENUM__OPEN, limit.Value);
            else if (intervalType.HasValue)
                writeElementAttributeValue(element, INTERVAL_TYPE, intervalType.Value == IntervalType.Closed ? INTERVAL_TYPE_ENUM__CLOSED : (intervalType.Value == IntervalType.Infinite) ? INTERVAL_TYPE_ENUM__INFINITE : INTERVAL_TYPE_ENUM__OPEN, limitText);
            else if (limit.HasValue)
                writeElementValue(element, limit.Value);
            else if (limitText!="")
                writeElementValue(element, limitText);
        }


        // $Change FIBEXExporterII 1.4.0
        private void writeCompuConst(string textContent)
        {
            // Writes a COMPU_CONST element whose VT child carries the constant's text.
            writeElementElementString(COMPU_CONST, VT, textContent);
        }


        // $Change FIBEXExporterII 1.4.0
        private void writeCompuNumerator(double[] numerator)
        {
            // The numerator coefficients are passed as one array under child name "V". The
            // denominator writer below has the same shape.
            writeElementElementValue(COMPU_NUMERATOR, "V", numerator);
        }


        // $Change FIBEXExporterII 1.4.0
        private void writeCompuDenominator(double[] denominator)
        {
            writeElementElementValue(COMPU_DENOMINATOR, "V", denominator);
        }


        // $Change 4.0
        private void writeDefaultValue(int[] defaultValue)
        {
            // A null array writes nothing. An empty array still writes DEFAULT_VALUE with an empty
            // DEFAULT_VALUE_ELEMENTS.
            if (defaultValue == null)
            {
                return;
            }

            writeStartElementCR(DEFAULT_VALUE);
            {
                writeStartElementCR(DEFAULT_VALUE_ELEMENTS);
                {
                    // Each entry records its byte value and its zero-based index. For example, {5,
                    // 7} gives the pairs (5, 0) and (7, 1), in array order.
                    for (int i = 0; i < defaultValue.Length; ++i)
                    {
                        writeStartElementCR(DEFAULT_VALUE_ELEMENT);
                        {
                            writeElementValue(ELEMENT_BYTE_VALUE, defaultValue[i]);
                            writeElementValue(ELEMENT_POSITION, i);
                        }
                        writeEndElementCR();
                    }
                }
                writeEndElementCR();
            }
            writeEndElementCR();
        }


        private void writeElementValue(string element, ByteOrder byteOrder)
        {
            // MostSignificantByteLast and MostSignificantByteFirst map to their enum texts. Any
            // other ByteOrder value is written as OPAQUE.
            writeElementValue(element, 
                              byteOrder == ByteOrder.MostSignificantByteLast ? BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_LAST : 
                              (byteOrder == ByteOrder.MostSignificantByteFirst) ? BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_FIRST : BYTE_ORDER_ENUM__OPAQUE);
        }
    

        private void writeElementValue(string element, ByteOrder? byteOrder)
        {
            // An unset byte order writes nothing, which is the only behavioural difference from
            // the non-nullable overload.
            if (!byteOrder.HasValue)
            {
                return;
            }

            writeElementValue(element, 
                              byteOrder == ByteOrder.MostSignificantByteLast ? BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_LAST :
                              (byteOrder == ByteOrder.MostSignificantByteFirst) ? BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_FIRST : BYTE_ORDER_ENUM__OPAQUE);
        }
 

        private void writeElementValue(string element, TimeRangeType timing)
        {
            // A timing with no Value writes nothing. Otherwise the number goes into a VALUE child
            // of the named element.
            if (!timing.Value.HasValue)
            {
                return;
            }

            writeElementElementValue(element, VALUE, timing.Value.Value);
        }


        //Kapitel 3

        private void writeFibexElementRef(IIdentifiable fibexElement)
        {
            // Resolves the DEST text by testing interfaces in a fixed order, and the first match
            // wins. An object implementing two tested interfaces takes the DEST of the one checked
            // earlier. For example, IFlexrayArTpConfig is checked before IFlexrayTpConfig, and
            // IOvTpIPdu is checked before IUserDefinedIPdu.
            if (fibexElement == null)
            {
                return;
            }

            string dest;

            if (fibexElement is INmConfig)
            {
                dest = "NM-CONFIG";
            }
            else if (fibexElement is ICanTpConfig)
            {
                dest = "CAN-TP-CONFIG";
            }
            else if (fibexElement is IJ1939TpConfig)
            {
                dest = "J-1939-TP-CONFIG";
            }
            else if (fibexElement is ILinTpConfig)
            {
                dest = "LIN-TP-CONFIG";
            }
            else if (fibexElement is IFlexrayArTpConfig)
            {
                dest = "FLEXRAY-AR-TP-CONFIG";
            }
            else if (fibexElement is IFlexrayTpConfig)
            {
                dest = "FLEXRAY-TP-CONFIG";
            }
            else if (fibexElement is ICanCluster)
            {
                dest = "CAN-CLUSTER";
            }
            else if (fibexElement is IJ1939Cluster)
            {
                dest = "J-1939-CLUSTER";
            }
            else if (fibexElement is ILinCluster)
            {
                dest = "LIN-CLUSTER";
            }
            else if (fibexElement is IFlexrayCluster)
            {
                dest = "FLEXRAY-CLUSTER";
            }
            else if (fibexElement is IEthernetCluster)
            {
                dest = "ETHERNET-CLUSTER";
            }
            else if (fibexElement is IEcuInstance)
            {
                dest = "ECU-INSTANCE";
            }
            else if (fibexElement is IGateway)
            {
                dest = "GATEWAY";
            }
            else if (fibexElement is IISignalIPduGroup)
            {
                dest = "I-SIGNAL-I-PDU-GROUP";
            }
            else if (fibexElement is IPdurIPduGroup)
            {
                dest = "PDUR-I-PDU-GROUP";
            }
            else if (fibexElement is ICanFrame)
            {
                dest = "CAN-FRAME";
            }
            else if (fibexElement is ILinUnconditionalFrame)
            {
                dest = "LIN-UNCONDITIONAL-FRAME";
            }
            else if (fibexElement is ILinSporadicFrame)
            {
                dest = "LIN-SPORADIC-FRAME";
            }
            else if (fibexElement is ILinEventTriggeredFrame)
            {
                dest = "LIN-EVENT-TRIGGERED-FRAME";
            }
            else if (fibexElement is IFlexrayFrame)
            {
                dest = "FLEXRAY-FRAME";
            }
            else if (fibexElement is IISignalIPdu)
            {
                dest = "I-SIGNAL-I-PDU";
            }
            else if (fibexElement is IMultiplexedIPdu)
            {
                dest = "MULTIPLEXED-I-PDU";
            }
            else if (fibexElement is IOvTpIPdu)
            {
                // Non-internal IOvTpIPdus are written with the same USER-DEFINED-I-PDU destination
                // as IUserDefinedIPdu.
                dest = "USER-DEFINED-I-PDU";
                if (((IOvTpIPdu)fibexElement).IsInternal)
                {
                    // Internal application signal ovtp IPdus are not written as FIBEX-ELEMENT-REF.
                    return;
                }
            }
            else if (fibexElement is IUserDefinedIPdu)
            {
                dest = "USER-DEFINED-I-PDU";
            }
            else if (fibexElement is IUserDefinedPdu)
            {
                dest = "USER-DEFINED-PDU";
            }
            else if (fibexElement is IJ1939DcmIPdu)
            {
                dest = "J-1939-DCM-I-PDU";
            }
            else if (fibexElement is IDcmIPdu)
            {
                dest = "DCM-I-PDU";
            }
            else if (fibexElement is ISecuredIPdu)
            {
                dest = "SECURED-I-PDU";
            }
            else if (fibexElement is IXcpPdu)
            {
                dest = "XCP-PDU";
            }
            else if (fibexElement is INmPdu)
            {
                dest = "NM-PDU";
            }
            else if (fibexElement is INPdu)
            {
                dest = "N-PDU";
            }
            else if (fibexElement is IISignal)
            {
                dest = "I-SIGNAL";
            }
            else if (fibexElement is IISignalGroup)
            {
                dest = "I-SIGNAL-GROUP";
            }
            else
            {
                // An element of an unlisted type produces no output, not even the conditional
                // wrapper.
                return;
            }

            // The conditional wrapper is opened only once a DEST has been chosen, so every emitted
            // FIBEX_ELEMENT_REF_CONDITIONAL contains exactly one reference.
            writeStartElementCR(FIBEX_ELEMENT_REF_CONDITIONAL);
            {
                writeElementRef(FIBEX_ELEMENT_REF, dest, makeFibexElementPath(fibexElement));
            }
            writeEndElementCR();
        }


        private void writeDiagnosticServiceTableRef(IDiagnosticServiceTable diagnosticServiceTable)
        {
            if (diagnosticServiceTable == null)
            {
                return;
            }

            // Null tables are skipped. Otherwise the fixed DEST and the helper-built path form the
            // reference.
            writeElementRef(DIAGNOSTIC_SERVICE_TABLE_REF, "DIAGNOSTIC-SERVICE-TABLE", 
                         makeDiagnosticServiceTablePath(diagnosticServiceTable));
        }


        private void writeDiagnosticConnectionRef(IDiagnosticConnection diagnosticConnection)
        {
            if (diagnosticConnection == null)
            {
                return;
            }

            // Follows the same pattern as the table reference: skip on null, otherwise a fixed
            // DEST with a path from makeDiagnosticConnectionPath.
            writeElementRef(DIAGNOSTIC_CONNECTION_REF, "DIAGNOSTIC-CONNECTION",
                         makeDiagnosticConnectionPath(diagnosticConnection));
        }
        

        // AR4.0: Service interface references
        private void writeServiceInterfaceRef(IServiceInterface serviceInterface)
        {
            if (serviceInterface == null)
            {
                return;
            }

            // Writes SERVICE-INTERFACE as DEST. The overload below uses the same element name for
            // deployments.
            writeElementRef(SERVICE_INTERFACE_REF, "SERVICE-INTERFACE",
                            makeServiceInterfacePath(serviceInterface));
        }


        private void writeServiceInterfaceRef(IServiceInterfaceDeployment serviceInterface)
        {
            if (serviceInterface == null)
            {
                return;
            }

            // Shares SERVICE_INTERFACE_REF with the overload above but writes
            // SOMEIP-SERVICE-INTERFACE as DEST. The overload is chosen from the caller's static
            // type, not the runtime type.
            writeElementRef(SERVICE_INTERFACE_REF, "SOMEIP-SERVICE-INTERFACE", 
                            makeServiceInterfaceDeploymentPath(serviceInterface));
        }

        
        // AR4.0 Service Instance references
        private void writeServiceInstanceRef(IAdaptivePlatformServiceInstance serviceInstance)
        {
            if (serviceInstance == null)
            {
                return;
            }

            string dest;

            // Only provided and required SOME/IP instances have a DEST. Any other service instance
            // writes nothing.
            if (serviceInstance is IProvidedSomeipServiceInstance)
            {
                dest = "PROVIDED-SOMEIP-SERVICE-INSTANCE";
            }
            else if (serviceInstance is IRequiredSomeipServiceInstance)
            {
                dest = "REQUIRED-SOMEIP-SERVICE-INSTANCE";
            }
            else
            {
                return;
            }
           
            writeElementRef(SERVICE_INSTANCE_REF, dest, makeServiceInstancePath(serviceInstance));            
        }


        private void writePortPrototypeIRef(Boolean? portPrototype)
        {
            if (!portPrototype.HasValue)
            {
                return;
            }

            // A true flag targets a P-port prototype, and a false flag targets an R-port
            // prototype. Both inner references carry an empty path, and the IREF element is closed
            // after them.
            writeStartElementCR(PORT_PROTOTYPE_IREF);
            writeElementRef(CONTEXT_ROOT_SW_COMPONENT_PROTOTYPE_REF, ROOT_SW_COMPONENT_PROTOTYPE_SUBTYPES_ENUM__ROOT_SW_COMPONENT_PROTOTYPE, "");
            writeElementRef(TARGET_PORT_PROTOTYPE_REF,
                            portPrototype.Value == true ? PORT_PROTOTYPE_SUBTYPES_ENUM__P_PORT_PROTOTYPE : PORT_PROTOTYPE_SUBTYPES_ENUM__R_PORT_PROTOTYPE,
                            "");
            writeEndElementCR();
        }
        

        private void writeEventRef(IVariableDataPrototype event_)
        {
            if (event_ == null)
            {
                return;
            }


            // A data prototype used as an event is referenced as VARIABLE-DATA-PROTOTYPE through
            // makeAutosarDataPrototypePath.
            writeElementRef(EVENT_REF, "VARIABLE-DATA-PROTOTYPE", makeAutosarDataPrototypePath(event_));
        }


        // AR4.0 SOME/IP events references (not defined as variable data prototypes)
        private void writeEventRef(ISomeipEvent event_)
        {
            if (event_ == null)
            {
                return;
            }

            // Uses the same EVENT_REF element as the overload above, with SOMEIP-EVENT as DEST and
            // a SOME/IP event path.
            writeElementRef(EVENT_REF, "SOMEIP-EVENT", makeSomeipEventPath(event_));
        }


        private void writeEventGroupRef(ISomeipEventGroup eventGroup)
        {
            if (eventGroup == null)
            {
                return;
            }

            // Skips a null group. Otherwise the fixed DEST with makeSomeipEventGroupPath output
            // forms the reference.
            writeElementRef(EVENT_GROUP_REF, "SOMEIP-EVENT-GROUP", makeSomeipEventGroupPath(eventGroup));
        }


        // $Change FIBEXExporterII 1.4.4
        private void writeFieldRef(IField field)
        {
            if (field == null)
            {
                return;
            }

            // Writes a FIELD reference for a non-null field, with its path from makeFieldPath.
            writeElementRef(FIELD_REF, "FIELD", makeFieldPath(field));
        }


        private void writeMethodRef(IClientServerOperation method)
        {
            if (method == null)
            {
                return;
            }

            // A method is written as a CLIENT-SERVER-OPERATION reference through
            // makeClientServerOperationPath.
            writeElementRef(METHOD_REF, "CLIENT-SERVER-OPERATION", makeClientServerOperationPath(method));
        }


        private void writeSomeipTransformationPropsRef(IApSomeipTransformationProps someipTransformationProps)
        {
            if (someipTransformationProps == null)
            {
                return;
            }

            // Writes the transformation-props reference only for a non-null props object.
            writeElementRef(SOMEIP_TRANSFORMATION_PROPS_REF, "AP-SOMEIP-TRANSFORMATION-PROPS", 
                            makeSomeipTransformationPropsPath(someipTransformationProps));
        }
        

        // $Change FIBEXExporterII 1.4.4
        private void writeInterfaceRef(IPortInterface portInterface)
        {
            if (portInterface == null)
            {
                return;
            }

            string dest;

            // Only sender-receiver interfaces get a reference. Any other port interface writes
            // nothing.
            if (portInterface is ISenderReceiverInterface)
            {
                dest = "SENDER-RECEIVER-INTERFACE";
            }
            else
            {
                return;
            }

            writeElementRef(INTERFACE_REF, dest, makePortInterfacePath(portInterface));
        }
        

        private void writeDataPrototypeRef(IAutosarDataPrototype dataPrototype)
        {
            if (dataPrototype == null)
            {
                return;
            }

            string dest;

            // Only variable data prototypes get a DEST. Any other kind of data prototype is
            // skipped silently.
            if (dataPrototype is IVariableDataPrototype)
            {
                dest = "VARIABLE-DATA-PROTOTYPE";
            }
            else
            {
                return;
            }

            writeElementRef(DATA_PROTOTYPE_REF, dest, makeAutosarDataPrototypePath(dataPrototype));
        }


        private void writeTargetDataPrototypeRef(IDataPrototype dataPrototype)
        {
            if (dataPrototype == null)
            {
                return;
            }

            string dest;

            // Checks argument, then field, then variable prototypes, so an object that is both
            // IField and IVariableDataPrototype is written as FIELD. The path comes from
            // makeDataPrototypePath, unlike writeDataPrototypeRef, which uses
            // makeAutosarDataPrototypePath.
            if (dataPrototype is IArgumentDataPrototype)
            {
                dest = "ARGUMENT-DATA-PROTOTYPE";
            }
            else if (dataPrototype is IField)
            {
                dest = "FIELD";
            }
            else if (dataPrototype is IVariableDataPrototype)
            {
                dest = "VARIABLE-DATA-PROTOTYPE";
            }
            else
            {
                return;
            }

            writeElementRef(TARGET_DATA_PROTOTYPE_REF, dest, makeDataPrototypePath(dataPrototype));
        }


        private void writeDataElementRef(IVariableDataPrototype dataElement)
        {
            if (dataElement == null)
            {
                return;
            }

            // Same DEST and path helper as writeEventRef for variable prototypes, but under
            // DATA_ELEMENT_REF.
            writeElementRef(DATA_ELEMENT_REF, "VARIABLE-DATA-PROTOTYPE", makeAutosarDataPrototypePath(dataElement));
        }


        //Kapitel 4

        // $Change FIBEXExporterII 2.5.0
        private void writeCoupledClusterRef(ICanNmCluster canNmCluster)
        {
            if (canNmCluster == null)
            {
                return;
            }

            // Both coupled-cluster overloads use makeNmClusterPath and differ only in DEST. The
            // overload is chosen by the caller's static type.
            writeElementRef(COUPLED_CLUSTER_REF, "CAN-NM-CLUSTER",
                         makeNmClusterPath(canNmCluster));
        }


        private void writeCoupledClusterRef(IFlexrayNmCluster flexrayNmCluster)
        {
            if (flexrayNmCluster == null)
            {
                return;
            }

            writeElementRef(COUPLED_CLUSTER_REF, "FLEXRAY-NM-CLUSTER",
                         makeNmClusterPath(flexrayNmCluster));
        }


        // $Change FIBEXExporterII 2.8.2
        private void writeNmNodeRef(INmNode nmNode)
        {
            if (nmNode == null)
            {
                return;
            }

            string dest;

            // Only CAN and FlexRay NM nodes are referenced. Other node kinds produce no element.
            if (nmNode is ICanNmNode)
            {
                dest = "CAN-NM-NODE";
            }
            else if (nmNode is IFlexrayNmNode)
            {
                dest = "FLEXRAY-NM-NODE";
            }
            else
            {
                return;
            }

            writeElementRef(NM_NODE_REF, dest, makeNmNodePath(nmNode));
        }


        private void writeNmIfEcuRef(INmEcu nmEcu)
        {
            if (nmEcu == null)
            {
                return;
            }

            // Writes the NM_IF_ECU_REF only for a non-null ECU, with DEST NM-ECU.
            writeElementRef(NM_IF_ECU_REF, "NM-ECU", makeNmEcuPath(nmEcu));
        }


        private void writeCommunicationClusterRef(ICommunicationCluster communicationCluster)
        {
            if (communicationCluster == null)
            {
                return;
            }

            string dest;

            // Accepts four cluster kinds, tested in order. Any other communication cluster
            // produces no element.
            if (communicationCluster is ICanCluster)
            {
                dest = "CAN-CLUSTER";
            }
            else if (communicationCluster is IJ1939Cluster)
            {
                dest = "J-1939-CLUSTER";
            }
            else if (communicationCluster is ILinCluster)
            {
                dest = "LIN-CLUSTER";
            }
            else if (communicationCluster is IFlexrayCluster)
            {
                dest = "FLEXRAY-CLUSTER";
            }
            else
            {
                return;
            }

            writeElementRef(COMMUNICATION_CLUSTER_REF, dest,
                            makeClusterPath(communicationCluster));
        }
        

        private void writeTpAddressRef(ITpAddress tpAddress)
        {
            if (tpAddress == null)
            {
                return;
            }

            // The plain TP-address overload writes DEST TP-ADDRESS. The CAN overload below writes
            // CAN-TP-ADDRESS with the same path helper.
            writeElementRef(TP_ADDRESS_REF, "TP-ADDRESS", makeTpAddressPath(tpAddress));
        }


        private void writeTpAddressRef(ICanTpAddress tpAddress)
        {
            if (tpAddress == null)
            {
                return;
            }

            writeElementRef(TP_ADDRESS_REF, "CAN-TP-ADDRESS", makeTpAddressPath(tpAddress));
        }


        private void writeFunctionalRequestRef(ITpConnection tpConnection)
        {
            if (tpConnection == null)
            {
                return;
            }

            // The functional, physical and response writers share the same DEST constant and path
            // helper and differ only in the element name.
            writeElementRef(FUNCTIONAL_REQUEST_REF, TP_CONNECTION_IDENT_SUBTYPES_ENUM__TP_CONNECTION_IDENT, makeTpConnectionPath(tpConnection));
        }


        private void writePhysicalRequestRef(ITpConnection tpConnection)
        {
            if (tpConnection == null)
            {
                return;
            }

            writeElementRef(PHYSICAL_REQUEST_REF, TP_CONNECTION_IDENT_SUBTYPES_ENUM__TP_CONNECTION_IDENT, makeTpConnectionPath(tpConnection));
        }


        private void writeResponseRef(ITpConnection tpConnection)
        {
            if (tpConnection == null)
            {
                return;
            }
            
            writeElementRef(RESPONSE_REF, TP_CONNECTION_IDENT_SUBTYPES_ENUM__TP_CONNECTION_IDENT, makeTpConnectionPath(tpConnection));
        }


        // $Change FIBEXExporterII 2.5.3
        private void writeCanTpChannelRef(ICanTpChannel canTpChannel)
        {
            if (canTpChannel == null)
            {
                return;
            }

            // Writes a CAN-TP-CHANNEL reference for a non-null channel.
            writeElementRef(CAN_TP_CHANNEL_REF, "CAN-TP-CHANNEL", makeCanTpChannelPath(canTpChannel));
        }


        private void writeMulticastRef(ITpAddress multicast)
        {
            if (multicast == null)
            {
                return;
            }

            // Follows the same two-overload pattern as writeTpAddressRef, but under MULTICAST_REF.
            writeElementRef(MULTICAST_REF, "TP-ADDRESS", makeTpAddressPath(multicast));
        }


        private void writeMulticastRef(ICanTpAddress multicast)
        {
            if (multicast == null)
            {
                return;
            }

            writeElementRef(MULTICAST_REF, "CAN-TP-ADDRESS", makeTpAddressPath(multicast));
        }


        // $Change FIBEXExporterII 2.5.0
        private void writeReceiverRef(ICanTpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }

            // The receiver overloads each fix the DEST for one node type and all build the path
            // with makeTpNodePath.
            writeElementRef(RECEIVER_REF, "CAN-TP-NODE", makeTpNodePath(receiver));
        }


        private void writeReceiverRef(IJ1939TpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }

            writeElementRef(RECEIVER_REF, "J-1939-TP-NODE", makeTpNodePath(receiver));
        }
        

        // $Change FIBEXExporterII 2.5.0
        private void writeReceiverRef(ILinTpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }

            writeElementRef(RECEIVER_REF, "LIN-TP-NODE", makeTpNodePath(receiver));
        }


        // $Change FIBEXExporterII 2.5.0
        private void writeReceiverRef(IFlexrayTpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }

            writeElementRef(RECEIVER_REF, "FLEXRAY-TP-NODE", makeTpNodePath(receiver));
        }
        

        // $Change FIBEXExporterII 2.5.3
        private void writeTargetRef(IFlexrayArTpNode target)
        {
            if (target == null)
            {
                return;
            }

            // FlexRay AR TP nodes are written as targets here and as sources in writeSourceRef,
            // both with DEST FLEXRAY-AR-TP-NODE.
            writeElementRef(TARGET_REF, "FLEXRAY-AR-TP-NODE", makeTpNodePath(target));
        }
        

        // $Change FIBEXExporterII 2.5.0
        private void writeTransmitterRef(ICanTpNode transmitter)
        {
            if (transmitter == null)
            {
                return;
            }

            // The transmitter overloads mirror the receiver overloads, with TRANSMITTER_REF in
            // place of RECEIVER_REF.
            writeElementRef(TRANSMITTER_REF, "CAN-TP-NODE", makeTpNodePath(transmitter));
        }


        private void writeTransmitterRef(IJ1939TpNode transmitter)
        {
            if (transmitter == null)
            {
                return;
            }

            writeElementRef(TRANSMITTER_REF, "J-1939-TP-NODE", makeTpNodePath(transmitter));
        }
        

        // $Change FIBEXExporterII 2.5.0
        private void writeTransmitterRef(ILinTpNode transmitter)
        {
            if (transmitter == null)
            {
                return;
            }

            writeElementRef(TRANSMITTER_REF, "LIN-TP-NODE", makeTpNodePath(transmitter));
        }


        // $Change FIBEXExporterII 2.5.0
        private void writeTransmitterRef(IFlexrayTpNode transmitter)
        {
            if (transmitter == null)
            {
                return;
            }

            writeElementRef(TRANSMITTER_REF, "FLEXRAY-TP-NODE", makeTpNodePath(transmitter));
        }
        

        // $Change FIBEXExporterII 2.5.3
        private void writeSourceRef(IFlexrayArTpNode source)
        {
            if (source == null)
            {
                return;
            }

            // Writes the source node reference only for a non-null node.
            writeElementRef(SOURCE_REF, "FLEXRAY-AR-TP-NODE", makeTpNodePath(source));
        }


        private void writeRxPduPoolRef(IFlexrayTpPduPool rxPduPool)
        {
            if (rxPduPool == null)
            {
                return;
            }

            // The receive and transmit pool writers use the same DEST and path helper and differ
            // only in the element name.
            writeElementRef(RX_PDU_POOL_REF, "FLEXRAY-TP-PDU-POOL", makeTpPduPoolPath(rxPduPool));
        }


        private void writeTxPduPoolRef(IFlexrayTpPduPool txPduPool)
        {
            if (txPduPool == null)
            {
                return;
            }

            writeElementRef(TX_PDU_POOL_REF, "FLEXRAY-TP-PDU-POOL", makeTpPduPoolPath(txPduPool));
        }


        private void writeTpConnectionControlRef(IFlexrayTpConnectionControl tpConnectionControl)
        {
            if (tpConnectionControl == null)
            {
                return;
            }

            // Writes the connection-control reference only for a non-null object, with its path
            // from makeTpConnectionControlPath.
            writeElementRef(TP_CONNECTION_CONTROL_REF, "FLEXRAY-TP-CONNECTION-CONTROL",
                            makeTpConnectionControlPath(tpConnectionControl));
        }
        #endregion
    }
}
