/*
 * Writes an AUTOSAR system description as XML, section by section, through the XmlArWriter base
 * class, from element lists the caller has already gathered. WriteSystem writes the system element
 * with one reference per element and, for ar32, the PNC part. The other Write methods each write
 * the full elements of one group: clusters, ECUs, gateways, PDU groups, frames, PDUs, signals,
 * data types or constants. Each method sets the line break, opens ELEMENTS, calls setFilter with
 * every element before writing it, calls resetFilter and closes ELEMENTS, so every start call has
 * a matching writeEndElementCR. All methods except WriteSystem return without any output when
 * their checked lists are empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter {
    /// <summary>
    /// XML-System-Description-Datei schreiben.
    /// </summary>
    partial class XmlSystemDescWriter : XmlArWriter {

        /// <summary>
        /// AUTOSAR-Release-Version 3.1.1?
        /// </summary>
        private bool ar31 = true;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public XmlSystemDescWriter(string[] targetFiles, Encoding encoding, bool useFilter, bool log)
            : base(targetFiles, encoding, useFilter, log) {}

        /// <summary>
        /// System schreiben.
        /// </summary>
        public void WriteSystem(
            string lineBreak,
            ISystem system,
            List<IPncMapping> pncMappings,
            List<ICanCluster> canClusters,
            List<ILinCluster> linClusters,
            List<IFlexRayCluster> flexRayClusters,
            List<IEcuInstance> ecuInstances,
            List<IGateway> gateways,
            List<IIPduGroup> iPduGroups,
            List<IFrame> frames,
            List<ISubstitutionFrame> substitutionFrames,
            List<ISignalIPdu> signalIPdus,
            List<IMultiplexedIPdu> multiplexedIPdus,
            List<IDcmIPdu> dcmIPdus,
            List<INmPdu> nmPdus,
            List<INPdu> nPdus,
            List<IISignal> iSignals)
        {
            // The line break and both release flags are set before anything is written; ar31 and
            // ar32 keep these values for every later Write call on this writer.
            this.LineBreak = lineBreak;
            this.ar31 = system.AR31;
            this.ar32 = system.AR32;

            // Opens ELEMENTS and SYSTEM, both closed by the two calls at the end of the method;
            // everything written in between belongs to the system element.
            this.writeStartElementCR(ELEMENTS);
            this.writeStartElementCR(SYSTEM);
            this.writeShortName(system.ShortName);
            this.writeLongName(system.LongName);
            this.writeDesc(system.Desc);

            // FIBEX_ELEMENT_REFS gets one reference per element, grouped by kind in a fixed order:
            // clusters (CAN, LIN, FlexRay), ECU instances, gateways, PDU groups, frames,
            // substitution frames, PDUs by kind and signals last. The refs element is written even
            // when every list is empty.
            this.writeStartElementCR(FIBEX_ELEMENT_REFS);

            foreach (ICanCluster canCluster in canClusters) {
                // Every element is cast to IExtractable for setFilter, so each element type must
                // implement it or the cast throws InvalidCastException.
                this.setFilter((IExtractable)canCluster);
                this.writeFibexElementRef(canCluster);
            }

            foreach (ILinCluster linCluster in linClusters) {
                this.setFilter((IExtractable)linCluster);
                this.writeFibexElementRef(linCluster);
            }

            foreach (IFlexRayCluster flexRayCluster in flexRayClusters) {
                this.setFilter((IExtractable)flexRayCluster);
                this.writeFibexElementRef(flexRayCluster);
            }

            foreach (IEcuInstance ecuInstance in ecuInstances) {
                this.setFilter((IExtractable)ecuInstance);
                this.writeFibexElementRef(ecuInstance);
            }

            foreach (IGateway gateway in gateways) {
                this.setFilter((IExtractable)gateway);
                this.writeFibexElementRef(gateway);
            }

            foreach (IIPduGroup iPduGroup in iPduGroups) {
                this.setFilter((IExtractable)iPduGroup);
                this.writeFibexElementRef(iPduGroup);
            }

            foreach (IFrame frame in frames) {
                this.setFilter((IExtractable)frame);
                this.writeFibexElementRef(frame);
            }

            foreach (ISubstitutionFrame substitutionFrame in substitutionFrames) {
                this.setFilter((IExtractable)substitutionFrame);
                this.writeFibexElementRef(substitutionFrame);
            }

            foreach (ISignalIPdu signalIPdu in signalIPdus) {
                this.setFilter((IExtractable)signalIPdu);
                this.writeFibexElementRef(signalIPdu);
            }

            foreach (IMultiplexedIPdu multiplexedIPdu in multiplexedIPdus) {
                this.setFilter((IExtractable)multiplexedIPdu);
                this.writeFibexElementRef(multiplexedIPdu);
            }

            foreach (IDcmIPdu dcmIPdu in dcmIPdus) {
                this.setFilter((IExtractable)dcmIPdu);
                this.writeFibexElementRef(dcmIPdu);
            }

            foreach (INmPdu nmPdu in nmPdus) {
                this.setFilter((IExtractable)nmPdu);
                this.writeFibexElementRef(nmPdu);
            }

            foreach (INPdu nPdu in nPdus) {
                this.setFilter((IExtractable)nPdu);
                this.writeFibexElementRef(nPdu);
            }

            foreach (IISignal iSignal in iSignals) {
                this.setFilter((IExtractable)iSignal);
                this.writeFibexElementRef(iSignal);
            }

            // resetFilter runs once after all reference loops, so the filter set for the last
            // element stays in place until here.
            this.resetFilter();

            // Closes FIBEX_ELEMENT_REFS.
            this.writeEndElementCR();

            // The PNC part is written only for ar32, and only then is pncMappings used. MAPPING
            // appears only when mappings exist and carries the system's short name. Vector length
            // and offset are written for ar32 even without mappings.
            if (this.ar32) {
                if (pncMappings.Count > 0) {
                    this.writeStartElementCR(MAPPING);
                    this.writeShortName(system.ShortName);

                    this.writeStartElementCR(PNC_MAPPINGS);

                    foreach (IPncMapping pncMapping in pncMappings) {
                        this.setFilter((IExtractable)pncMapping);
                        this.writePncMapping(pncMapping);
                    }

                    this.resetFilter();

                    // Closes PNC_MAPPINGS; the next call closes MAPPING.
                    this.writeEndElementCR();

                    this.writeEndElementCR();
                }

                this.writeElementValue(PNC_VECTOR_LENGTH, system.PncVectorLength);
                this.writeElementValue(PNC_VECTOR_OFFSET, system.PncVectorOffset);
            }

            // Closes SYSTEM, then ELEMENTS.
            this.writeEndElementCR();
            this.writeEndElementCR();
        }

        /// <summary>
        /// Cluster schreiben.
        /// </summary>
        public void WriteClusters(
            string lineBreak,
            List<ICanCluster> canClusters,
            List<ILinCluster> linClusters,
            List<IFlexRayCluster> flexRayClusters)
        {
            // Nothing is written, not even the line break, when all three cluster lists are empty;
            // one non-empty list is enough to write the ELEMENTS element.
            if (canClusters.Count == 0 &&
                linClusters.Count == 0 &&
                flexRayClusters.Count == 0)
            {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // CAN clusters come first, then LIN, then FlexRay; each cluster's own write method
            // produces its complete XML.
            foreach (ICanCluster canCluster in canClusters) {
                this.setFilter((IExtractable)canCluster);
                this.writeCanCluster(canCluster);
            }

            foreach (ILinCluster linCluster in linClusters) {
                this.setFilter((IExtractable)linCluster);
                this.writeLinCluster(linCluster);
            }

            foreach (IFlexRayCluster flexRayCluster in flexRayClusters) {
                this.setFilter((IExtractable)flexRayCluster);
                this.writeFlexRayCluster(flexRayCluster);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// ECUs schreiben.
        /// </summary>
        public void WriteEcus(
            string lineBreak,
            List<IEcuInstance> ecuInstances)
        {
            // An empty list returns without output; otherwise all ECU instances go under one
            // ELEMENTS element.
            if (ecuInstances.Count == 0) {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // writeEcu writes each instance in full, after the filter has been set for that
            // instance.
            foreach (IEcuInstance ecuInstance in ecuInstances) {
                this.setFilter((IExtractable)ecuInstance);
                this.writeEcu(ecuInstance);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// Gateways schreiben.
        /// </summary>
        public void WriteGateways(
            string lineBreak,
            List<IGateway> gateways)
        {
            // An empty list returns before anything, including the line break, is written.
            if (gateways.Count == 0) {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // Gateways are written in list order, each with the filter set for it first.
            foreach (IGateway gateway in gateways) {
                this.setFilter((IExtractable)gateway);
                this.writeGateway(gateway);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// I-PDU-Groups schreiben.
        /// </summary>
        public void WriteIPDUGroups(
            string lineBreak,
            List<IIPduGroup> iPduGroups)
        {
            // An empty list returns without output.
            if (iPduGroups.Count == 0) {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // Each PDU group is written in full by writeIPDUGroup under the shared ELEMENTS
            // element.
            foreach (IIPduGroup iPduGroup in iPduGroups) {
                this.setFilter((IExtractable)iPduGroup);
                this.writeIPDUGroup(iPduGroup);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// Frames schreiben.
        /// </summary>
        public void WriteFrames(
            string lineBreak,
            List<IFrame> frames,
            List<ISubstitutionFrame> substitutionFrames)
        {
            // Only frames are checked: with no frames, substitution frames are not written either,
            // even when their list has entries.
            if (frames.Count == 0) {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            foreach (IFrame frame in frames) {
                this.setFilter((IExtractable)frame);
                this.writeFrame(frame);
            }

            // Substitution frames follow all frames inside the same ELEMENTS element.
            foreach (ISubstitutionFrame substitutionFrame in substitutionFrames) {
                this.setFilter((IExtractable)substitutionFrame);
                this.writeSubstitutionFrame(substitutionFrame);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// PDUs schreiben.
        /// </summary>
        public void WritePdus(
            string lineBreak,
            List<ISignalIPdu> signalIPdus,
            List<IMultiplexedIPdu> multiplexedIPdus,
            List<IDcmIPdu> dcmIPdus,
            List<INmPdu> nmPdus,
            List<INPdu> nPdus)
        {
            // Returns without output only when all five PDU lists are empty.
            if (signalIPdus.Count == 0 &&
                multiplexedIPdus.Count == 0 &&
                dcmIPdus.Count == 0 &&
                nmPdus.Count == 0 &&
                nPdus.Count == 0)
            {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // PDUs are grouped by kind in a fixed order: signal PDUs, multiplexed PDUs, DCM PDUs,
            // NM PDUs and N-PDUs.
            foreach (ISignalIPdu signalIPdu in signalIPdus) {
                this.setFilter((IExtractable)signalIPdu);
                this.writeSignalIPdu(signalIPdu);
            }

            foreach (IMultiplexedIPdu multiplexedIPdu in multiplexedIPdus) {
                this.setFilter((IExtractable)multiplexedIPdu);
                this.writeMultiplexedIPdu(multiplexedIPdu);
            }

            foreach (IDcmIPdu dcmIPdu in dcmIPdus) {
                this.setFilter((IExtractable)dcmIPdu);
                this.writeDcmIPdu(dcmIPdu);
            }

            foreach (INmPdu nmPdu in nmPdus) {
                this.setFilter((IExtractable)nmPdu);
                this.writeNmPdu(nmPdu);
            }

            foreach (INPdu nPdu in nPdus) {
                this.setFilter((IExtractable)nPdu);
                this.writeNPdu(nPdu);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// I-Signals schreiben.
        /// </summary>
        public void WriteISignals(
            string lineBreak,
            List<IISignal> iSignals)
        {
            // An empty list returns without output.
            if (iSignals.Count == 0) {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // Each signal is written in full by writeISignal, in list order.
            foreach (IISignal iSignal in iSignals) {
                this.setFilter((IExtractable)iSignal);
                this.writeISignal(iSignal);
            }

            this.resetFilter();

            this.writeEndElementCR();
        }

        /// <summary>
        /// Datentypen schreiben.
        /// </summary>
        public void WriteDataTypes(
            string lineBreak,
            List<IBooleanType> booleanTypes,
            List<IOpaqueType> opaqueTypes,
            List<IIntegerType> integerTypes,
            List<IRealType> realTypes,
            List<ICharType> charTypes,
            List<IStringType> stringTypes,
            List<ICompuMethod> compuMethods,
            List<IUnit> units,
            List<IPhysicalDimension> physicalDimensions)
        {
            // Returns without output only when all nine lists are empty. If any list has entries,
            // both the type ELEMENTS element and SUB_PACKAGES are written, even when the sub
            // packages end up empty.
            if (booleanTypes.Count == 0 &&
                opaqueTypes.Count == 0 &&
                integerTypes.Count == 0 &&
                realTypes.Count == 0 &&
                charTypes.Count == 0 &&
                stringTypes.Count == 0 &&
                compuMethods.Count == 0 &&
                units.Count == 0 &&
                physicalDimensions.Count == 0)
            {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            // Each type element holds short name, long name and description, then optional
            // data-def properties, then its type-specific limits or encoding.
            foreach (IBooleanType booleanType in booleanTypes) {
                this.setFilter((IExtractable)booleanType);

                this.writeStartElementCR("BOOLEAN-TYPE");
                this.writeShortName(booleanType.ShortName);
                this.writeLongName(booleanType.LongName);
                this.writeDesc(booleanType.Desc);

                // SW_DATA_DEF_PROPS appears only when the type has a compu method or an invalid
                // value; writeCompuMethodRef is called inside it in either case.
                if (booleanType.CompuMethod != null ||
                    booleanType.InvalidValue != null)
                {
                    this.writeStartElementCR(SW_DATA_DEF_PROPS);
                    this.writeCompuMethodRef(booleanType.CompuMethod);

                    if (booleanType.InvalidValue != null) {
                        // The invalid value is written as a literal of the type itself: the
                        // literal reuses the type's short name and refers back to the type through
                        // writeTypeTref.
                        this.writeStartElementCR(INVALID_VALUE);
                        this.writeStartElementCR("BOOLEAN-LITERAL");
                        this.writeShortName(booleanType.ShortName);
                        this.writeTypeTref(booleanType);
                        this.writeBooleanLiteralValue(booleanType.InvalidValue.Value);
                        // Closes the literal; the next call closes INVALID_VALUE, and the one
                        // after closes SW_DATA_DEF_PROPS.
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }

                    this.writeEndElementCR();
                }
                
                this.writeEndElementCR();
            }

            foreach (IOpaqueType opaqueType in opaqueTypes) {
                this.setFilter((IExtractable)opaqueType);

                this.writeStartElementCR("OPAQUE-TYPE");
                this.writeShortName(opaqueType.ShortName);
                this.writeLongName(opaqueType.LongName);
                this.writeDesc(opaqueType.Desc);

                // For opaque types an empty string stands for no invalid value, whereas boolean,
                // integer, real and char types use null.
                if (opaqueType.CompuMethod != null ||
                    opaqueType.InvalidValue != "")
                {
                    this.writeStartElementCR(SW_DATA_DEF_PROPS);
                    this.writeCompuMethodRef(opaqueType.CompuMethod);

                    if (opaqueType.InvalidValue != "") {
                        this.writeStartElementCR(INVALID_VALUE);
                        this.writeStartElementCR("OPAQUE-LITERAL");
                        this.writeShortName(opaqueType.ShortName);
                        this.writeTypeTref(opaqueType);
                        this.writeOpaqueLiteralValue(opaqueType.InvalidValue);
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }

                    this.writeEndElementCR();
                }

                // The number of bits follows the properties block, just before the type element is
                // closed.
                this.writeOpaqueTypeNumberOfBits(opaqueType.NumberOfBits);
                
                this.writeEndElementCR();
            }

            foreach (IIntegerType integerType in integerTypes) {
                this.setFilter((IExtractable)integerType);

                this.writeStartElementCR("INTEGER-TYPE");
                this.writeShortName(integerType.ShortName);
                this.writeLongName(integerType.LongName);
                this.writeDesc(integerType.Desc);

                // Same rule as for the other types: properties only with a compu method or an
                // invalid value.
                if (integerType.CompuMethod != null ||
                    integerType.InvalidValue != null)
                {
                    this.writeStartElementCR(SW_DATA_DEF_PROPS);
                    this.writeCompuMethodRef(integerType.CompuMethod);

                    if (integerType.InvalidValue != null) {
                        this.writeStartElementCR(INVALID_VALUE);
                        this.writeStartElementCR("INTEGER-LITERAL");
                        this.writeShortName(integerType.ShortName);
                        this.writeTypeTref(integerType);
                        this.writeIntegerLiteralValue(integerType.InvalidValue.Value);
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }

                    this.writeEndElementCR();
                }

                // Lower and upper limits follow the properties, in that order.
                this.writeIntegerTypeLowerLimit(integerType.LowerLimit);
                this.writeIntegerTypeUpperLimit(integerType.UpperLimit);

                this.writeEndElementCR();
            }

            foreach (IRealType realType in realTypes) {
                this.setFilter((IExtractable)realType);

                this.writeStartElementCR("REAL-TYPE");
                this.writeShortName(realType.ShortName);
                this.writeLongName(realType.LongName);
                this.writeDesc(realType.Desc);

                if (realType.CompuMethod != null ||
                    realType.InvalidValue != null)
                {
                    this.writeStartElementCR(SW_DATA_DEF_PROPS);
                    this.writeCompuMethodRef(realType.CompuMethod);

                    if (realType.InvalidValue != null) {
                        this.writeStartElementCR(INVALID_VALUE);
                        this.writeStartElementCR("REAL-LITERAL");
                        this.writeShortName(realType.ShortName);
                        this.writeTypeTref(realType);
                        // The invalid value, both limits and the encoding element all use the
                        // type's own encoding.
                        this.writeRealLiteralValue(realType.InvalidValue.Value, realType.Encoding);
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }

                    this.writeEndElementCR();
                }

                this.writeRealTypeLowerLimit(realType.LowerLimit, realType.Encoding);
                this.writeRealTypeUpperLimit(realType.UpperLimit, realType.Encoding);
                this.writeRealTypeEncoding(realType.Encoding);

                this.writeEndElementCR();
            }

            foreach (ICharType charType in charTypes) {
                this.setFilter((IExtractable)charType);

                this.writeStartElementCR("CHAR-TYPE");
                this.writeShortName(charType.ShortName);
                this.writeLongName(charType.LongName);
                this.writeDesc(charType.Desc);

                if (charType.CompuMethod != null ||
                    charType.InvalidValue != null)
                {
                    this.writeStartElementCR(SW_DATA_DEF_PROPS);
                    this.writeCompuMethodRef(charType.CompuMethod);

                    // A char invalid value is present when not null and is written as a
                    // CHAR-LITERAL of this type.
                    if (charType.InvalidValue != null) {
                        this.writeStartElementCR(INVALID_VALUE);
                        this.writeStartElementCR("CHAR-LITERAL");
                        this.writeShortName(charType.ShortName);
                        this.writeTypeTref(charType);
                        this.writeCharLiteralValue(charType.InvalidValue.Value);
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }

                    this.writeEndElementCR();
                }

                // The char encoding comes after the properties block.
                this.writeCharTypeEncoding(charType.Encoding);
                
                this.writeEndElementCR();
            }

            foreach (IStringType stringType in stringTypes) {
                this.setFilter((IExtractable)stringType);

                this.writeStartElementCR("STRING-TYPE");
                this.writeShortName(stringType.ShortName);
                this.writeLongName(stringType.LongName);
                this.writeDesc(stringType.Desc);

                // Like opaque types, string types treat an empty string as no invalid value.
                if (stringType.CompuMethod != null ||
                    stringType.InvalidValue != "")
                {
                    this.writeStartElementCR(SW_DATA_DEF_PROPS);
                    this.writeCompuMethodRef(stringType.CompuMethod);

                    if (stringType.InvalidValue != "") {
                        this.writeStartElementCR(INVALID_VALUE);
                        this.writeStartElementCR("STRING-LITERAL");
                        this.writeShortName(stringType.ShortName);
                        this.writeTypeTref(stringType);
                        this.writeStringLiteralValue(stringType.InvalidValue);
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }

                    this.writeEndElementCR();
                }

                // Encoding and maximum number of characters follow, in that order.
                this.writeStringTypeEncoding(stringType.Encoding);
                this.writeStringTypeMaxNumberOfChars(stringType.MaxNumberOfChars);
                
                this.writeEndElementCR();
            }

            this.resetFilter();

            // ELEMENTS is closed here, so SUB_PACKAGES is written after it as a sibling, not
            // inside it.
            this.writeEndElementCR();

            this.writeStartElementCR(SUB_PACKAGES);

            // Each non-empty list of compu methods, units and physical dimensions becomes one
            // AR_PACKAGE named by getSubPackage from the first entry's package, so every entry of
            // that list is written into that one package.
            if (compuMethods.Count > 0) {
                string subPackage = this.getSubPackage(compuMethods[0].Package);

                this.writeStartElementCR(AR_PACKAGE);
                this.writeShortName(subPackage);

                this.writeStartElementCR(ELEMENTS);

                foreach (ICompuMethod compuMethod in compuMethods) {
                    this.setFilter((IExtractable)compuMethod);

                    this.writeStartElementCR("COMPU-METHOD");
                    this.writeShortName(compuMethod.ShortName);
                    this.writeLongName(compuMethod.LongName);
                    this.writeDesc(compuMethod.Desc);
                    this.writeUnitRef(compuMethod.Unit);

                    // Only an ICompuInternalToPhys with at least one constant or rational formula
                    // gets COMPU_INTERNAL_TO_PHYS; any other compu method keeps just its name,
                    // description and unit reference.
                    if (compuMethod is ICompuInternalToPhys) {
                        ICompuInternalToPhys compuInternalToPhys = (ICompuInternalToPhys)compuMethod;

                        if (compuInternalToPhys.CompuConsts.Count > 0 || compuInternalToPhys.CompuRationalFormulas.Count > 0)
                        {
                            this.writeStartElementCR(COMPU_INTERNAL_TO_PHYS);

                            this.writeStartElementCR(COMPU_SCALES);

                            // Constant scales come before rational ones, each as a COMPU_SCALE
                            // with description and limits, so a mixed method lists all constants
                            // first.
                            foreach (ICompuConst compuConst in compuInternalToPhys.CompuConsts) {
                                this.writeStartElementCR(COMPU_SCALE);

                                this.writeDesc(compuConst.Desc);
                                this.writeElementValue(LOWER_LIMIT, compuConst.LowerLimit);
                                this.writeElementValue(UPPER_LIMIT, compuConst.UpperLimit);
                                this.writeCompuConst(compuConst.TextContent);

                                this.writeEndElementCR();
                            }

                            foreach (ICompuRationalCoeffs compuRationalCoeffs in compuInternalToPhys.CompuRationalFormulas) {
                                this.writeStartElementCR(COMPU_SCALE);

                                this.writeDesc(compuRationalCoeffs.Desc);
                                this.writeElementValue(LOWER_LIMIT, compuRationalCoeffs.LowerLimit);
                                this.writeElementValue(UPPER_LIMIT, compuRationalCoeffs.UpperLimit);
                                // Numerator and denominator sit inside COMPU_RATIONAL_COEFFS; the
                                // two closes after them end that element and then the scale.
                                this.writeStartElementCR(COMPU_RATIONAL_COEFFS);
                                this.writeCompuNumerator(compuRationalCoeffs.Numerator);
                                this.writeCompuDenominator(compuRationalCoeffs.Denominator);

                                this.writeEndElementCR();
                                this.writeEndElementCR();
                            }

                            // Closes COMPU_SCALES; the next call closes COMPU_INTERNAL_TO_PHYS.
                            this.writeEndElementCR();
                            this.writeEndElementCR();
                        }
                    }

                    // Closes COMPU-METHOD for both kinds of compu method.
                    this.writeEndElementCR();
                }

                this.resetFilter();

                // Closes the ELEMENTS element and then the AR_PACKAGE of the compu method package.
                this.writeEndElementCR();
                this.writeEndElementCR();
            }

            if (units.Count > 0) {
                string subPackage = this.getSubPackage(units[0].Package);

                this.writeStartElementCR(AR_PACKAGE);
                this.writeShortName(subPackage);

                this.writeStartElementCR(ELEMENTS);

                foreach (IUnit unit in units) {
                    this.setFilter((IExtractable)unit);

                    // Each unit holds a display name, its factor and offset from SI, and a
                    // reference to its physical dimension.
                    this.writeStartElementCR(UNIT);
                    this.writeShortName(unit.ShortName);
                    this.writeLongName(unit.LongName);
                    this.writeDesc(unit.Desc);
                    this.writeElementString(DISPLAY_NAME, unit.DisplayName);
                    this.writeElementValue(FACTOR_SI_TO_UNIT, unit.FactorSiToUnit);
                    this.writeElementValue(OFFSET_SI_TO_UNIT, unit.OffsetSiToUnit);
                    this.writePhysicalDimensionRef(unit.PhysicalDimension);
                    this.writeEndElementCR();
                }

                this.resetFilter();

                // Closes ELEMENTS and AR_PACKAGE of the unit package.
                this.writeEndElementCR();
                this.writeEndElementCR();
            }

            if (physicalDimensions.Count > 0) {
                string subPackage = this.getSubPackage(physicalDimensions[0].Package);

                this.writeStartElementCR(AR_PACKAGE);
                this.writeShortName(subPackage);

                this.writeStartElementCR(ELEMENTS);

                foreach (IPhysicalDimension physicalDimension in physicalDimensions) {
                    this.setFilter((IExtractable)physicalDimension);

                    // The exponents of the seven SI base quantities are written in a fixed order.
                    this.writeStartElementCR("PHYSICAL-DIMENSION");
                    this.writeShortName(physicalDimension.ShortName);
                    this.writeLongName(physicalDimension.LongName);
                    this.writeDesc(physicalDimension.Desc);
                    this.writeElementValue(LENGTH_EXP, physicalDimension.LengthExp);
                    this.writeElementValue(MASS_EXP, physicalDimension.MassExp);
                    this.writeElementValue(TIME_EXP, physicalDimension.TimeExp);
                    this.writeElementValue(CURRENT_EXP, physicalDimension.CurrentExp);
                    this.writeElementValue(TEMPERATURE_EXP, physicalDimension.TemperatureExp);
                    this.writeElementValue(MOLAR_AMOUNT_EXP, physicalDimension.MolarAmountExp);
                    this.writeElementValue(LUMINOUS_INTENSITY_EXP, physicalDimension.LuminousIntensityExp);
                    this.writeEndElementCR();
                }

                this.resetFilter();

                this.writeEndElementCR();
                this.writeEndElementCR();
            }

            // Closes SUB_PACKAGES.
            this.writeEndElementCR();
        }

        /// <summary>
        /// Konstanten schreiben.
        /// </summary>
        public void WriteConstants(
            string lineBreak,
            List<IBooleanLiteral> booleanLiterals,
            List<IOpaqueLiteral> opaqueLiterals,
            List<IIntegerLiteral> integerLiterals,
            List<IRealLiteral> realLiterals,
            List<ICharLiteral> charLiterals,
            List<IStringLiteral> stringLiterals)
        {
            // Returns without output only when all six literal lists are empty.
            if (booleanLiterals.Count == 0 &&
                opaqueLiterals.Count == 0 &&
                integerLiterals.Count == 0 &&
                realLiterals.Count == 0 &&
                charLiterals.Count == 0 &&
                stringLiterals.Count == 0)
            {
                return;
            }

            this.LineBreak = lineBreak;

            this.writeStartElementCR(ELEMENTS);

            foreach (IBooleanLiteral booleanLiteral in booleanLiterals) {
                this.setFilter((IExtractable)booleanLiteral);

                // Each constant is a CONSTANT_SPECIFICATION holding a VALUE with one literal. The
                // short name is written twice, on the specification and on the literal, while long
                // name, description and type reference go on the literal only.
                this.writeStartElementCR(CONSTANT_SPECIFICATION);
                this.writeShortName(booleanLiteral.ShortName);

                this.writeStartElementCR(VALUE);
                this.writeStartElementCR("BOOLEAN-LITERAL");
                this.writeShortName(booleanLiteral.ShortName);
                this.writeLongName(booleanLiteral.LongName);
                this.writeDesc(booleanLiteral.Desc);
                this.writeTypeTref(booleanLiteral.Type);
                this.writeBooleanLiteralValue(booleanLiteral.Value);
                // Closes the literal, then VALUE; the following call closes
                // CONSTANT_SPECIFICATION.
                this.writeEndElementCR();
                this.writeEndElementCR();
                
                this.writeEndElementCR();
            }

            foreach (IOpaqueLiteral opaqueLiteral in opaqueLiterals) {
                this.setFilter((IExtractable)opaqueLiteral);

                this.writeStartElementCR(CONSTANT_SPECIFICATION);
                this.writeShortName(opaqueLiteral.ShortName);

                this.writeStartElementCR(VALUE);
                this.writeStartElementCR("OPAQUE-LITERAL");
                this.writeShortName(opaqueLiteral.ShortName);
                this.writeLongName(opaqueLiteral.LongName);
                this.writeDesc(opaqueLiteral.Desc);
                // The type reference comes from the literal's own Type rather than from a type
                // element, unlike invalid values in WriteDataTypes.
                this.writeTypeTref(opaqueLiteral.Type);
                this.writeOpaqueLiteralValue(opaqueLiteral.Value);
                this.writeEndElementCR();
                this.writeEndElementCR();
                
                this.writeEndElementCR();
            }

            foreach (IIntegerLiteral integerLiteral in integerLiterals) {
                this.setFilter((IExtractable)integerLiteral);

                this.writeStartElementCR(CONSTANT_SPECIFICATION);
                this.writeShortName(integerLiteral.ShortName);

                this.writeStartElementCR(VALUE);
                this.writeStartElementCR("INTEGER-LITERAL");
                this.writeShortName(integerLiteral.ShortName);
                this.writeLongName(integerLiteral.LongName);
                this.writeDesc(integerLiteral.Desc);
                this.writeTypeTref(integerLiteral.Type);
                this.writeIntegerLiteralValue(integerLiteral.Value);
                this.writeEndElementCR();
                this.writeEndElementCR();

                this.writeEndElementCR();
            }

            foreach (IRealLiteral realLiteral in realLiterals) {
                this.setFilter((IExtractable)realLiteral);

                this.writeStartElementCR(CONSTANT_SPECIFICATION);
                this.writeShortName(realLiteral.ShortName);

                this.writeStartElementCR(VALUE);
                this.writeStartElementCR("REAL-LITERAL");
                this.writeShortName(realLiteral.ShortName);
                this.writeLongName(realLiteral.LongName);
                this.writeDesc(realLiteral.Desc);
                this.writeTypeTref(realLiteral.Type);
                // The real encoding comes from the literal's type, which then has to be an
                // IRealType or the cast throws; a literal without a type is written with
                // ISO_60559.
                this.writeRealLiteralValue(
                    realLiteral.Value,
                    (realLiteral.Type != null) ? ((IRealType)realLiteral.Type).Encoding : RealTypeEncoding.ISO_60559);
                this.writeEndElementCR();
                this.writeEndElementCR();

                this.writeEndElementCR();
            }

            foreach (ICharLiteral charLiteral in charLiterals) {
                this.setFilter((IExtractable)charLiteral);

                this.writeStartElementCR(CONSTANT_SPECIFICATION);
                this.writeShortName(charLiteral.ShortName);

                this.writeStartElementCR(VALUE);
                this.writeStartElementCR("CHAR-LITERAL");
                this.writeShortName(charLiteral.ShortName);
                this.writeLongName(charLiteral.LongName);
                this.writeDesc(charLiteral.Desc);
                this.writeTypeTref(charLiteral.Type);
                // Char literals are written with writeCharLiteralValue, taking no encoding
                // argument, unlike real literals.
                this.writeCharLiteralValue(charLiteral.Value);
                this.writeEndElementCR();
                this.writeEndElementCR();

                this.writeEndElementCR();
            }

            foreach (IStringLiteral stringLiteral in stringLiterals) {
                this.setFilter((IExtractable)stringLiteral);

                this.writeStartElementCR(CONSTANT_SPECIFICATION);
                this.writeShortName(stringLiteral.ShortName);

                this.writeStartElementCR(VALUE);
                this.writeStartElementCR("STRING-LITERAL");
                this.writeShortName(stringLiteral.ShortName);
                this.writeLongName(stringLiteral.LongName);
                this.writeDesc(stringLiteral.Desc);
                this.writeTypeTref(stringLiteral.Type);
                // String literal values are written as they are, with no empty-string check,
                // unlike string invalid values.
                this.writeStringLiteralValue(stringLiteral.Value);
                this.writeEndElementCR();
                this.writeEndElementCR();

                this.writeEndElementCR();
            }

            // The filter set for the last literal is cleared only here, just before ELEMENTS is
            // closed.
            this.resetFilter();

            this.writeEndElementCR();
        }
    }
}
