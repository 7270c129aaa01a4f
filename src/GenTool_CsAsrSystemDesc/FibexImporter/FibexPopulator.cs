/*
 * This is the root of the import dispatch. Top-level element names are mapped to new populators
 * for projects, packages, clusters, channels, ECUs, frames, PDUs, signals, codings, units and
 * similar elements, and all of them share one SystemManager. Attributes on the root set a version
 * and several flags on that manager, and a comment containing a fixed text sets TELBEVO. An
 * element name it does not recognise returns this, so children of unknown wrappers stay in this
 * dispatcher.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class FibexPopulator : DataPopulator
    {
        private const String CHANNEL = "CHANNEL";
        private const String CLUSTER = "CLUSTER";
        private const String CODING = "CODING";
        private const String DATATYPE = "DATATYPE";
        private const String ECU = "ECU";
        private const String FRAME = "FRAME";
        private const String GATEWAY = "GATEWAY";
        private const String PACKAGE = "PACKAGE";
        private const String PDU = "PDU";
        private const String PHYSICAL_DIMENSION = "PHYSICAL-DIMENSION";
        private const String PROJECT = "PROJECT";
        private const String SERVICE_INTERFACE = "SERVICE-INTERFACE";
        private const String SIGNAL = "SIGNAL";
        private const String SIGNAL_GROUP = "SIGNAL-GROUP";
        private const String TP_CONFIG = "TP-CONFIG";
        private const String UNIT = "UNIT";

        /// <summary>
        /// These are the attribute names checked in the AttributeValue setter. For IXVIVAN and VI
        /// only the presence of the attribute matters, not its value.
        /// </summary>
        private const String IXVIVAN = "ixvivan";
        private const String SCHEMALOCATION = "schemaLocation";
        private const String VERSION = "VERSION";
        private const String VI = "vi";

        private const String SCHEMALOCATION__FIBEXPLUS = "fibexplus.xsd";

        private const String AUDI_AG = "Audi AG";

        /// <summary>
        /// The field is protected, so derived populators reach the same SystemManager.
        /// </summary>
        protected readonly SystemManager systemManager;

        public FibexPopulator(SystemManager systemManager)
        {
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            // Each match creates a fresh populator, so every PROJECT, CLUSTER, ECU or similar
            // element is handled by its own instance.
            if (element == PROJECT)
            {
                return new ProjectPopulator(this.systemManager);
            }
            else if (element == PACKAGE)
            {
                return new PackagePopulator(this.systemManager);
            }
            else if (element == SERVICE_INTERFACE)
            {
                return new ServiceInterfacePopulator(this.systemManager);
            }
            else if (element == TP_CONFIG)
            {
                return new TpConfigPopulator(this.systemManager);
            }
            else if (element == CLUSTER)
            {
                return new ClusterPopulator(this.systemManager);
            }
            else if (element == CHANNEL)
            {
                return new ChannelPopulator(this.systemManager);
            }
            else if (element == GATEWAY)
            {
                return new GatewayPopulator(this.systemManager);
            }
            else if (element == ECU)
            {
                return new ECUPopulator(this.systemManager);
            }
            else if (element == FRAME)
            {
                return new FramePopulator(this.systemManager);
            }
            else if (element == PDU)
            {
                return new PduPopulator(this.systemManager);
            }
            else if (element == SIGNAL)
            {
                return new SignalPopulator(this.systemManager);
            }
            else if (element == SIGNAL_GROUP)
            {
                return new SignalGroupPopulator(this.systemManager);
            }
            else if (element == DATATYPE)
            {
                return new DatatypePopulator(this.systemManager);
            }
            else if (element == CODING)
            {
                return new CodingPopulator(this.systemManager);
            }
            else if (element == UNIT)
            {
                return new UnitPopulator(this.systemManager);
            }
            else if (element == PHYSICAL_DIMENSION)
            {
                return new PhysicalDimensionPopulator(this.systemManager);
            }
            else
            {
                // An unknown element does not fall to a base class here; it returns this. The
                // children of any unlisted container are then matched against the same list again.
                return this;
            }
        }

        public override String AttributeValue
        {
            set
            {
                // The VERSION text is copied as is into SystemManager.Version.
                if (this.attribute == VERSION)
                {
                    this.systemManager.Version = value;
                }
                else if (this.attribute == IXVIVAN)
                {
                    // IXVIVAN and VI only switch their flags on, and nothing here switches them
                    // off.
                    this.systemManager.IXVIVAN = true;
                }
                else if (this.attribute == VI)
                {
                    this.systemManager.Vector = true;
                }
                else if (this.attribute == SCHEMALOCATION)
                {
                    // Only the end of the schema location is tested. Both "dir/fibexplus.xsd" and
                    // "fibexplus.xsd" set FibexPlus, and any other value leaves the flag
                    // untouched.
                    if (value.EndsWith(SCHEMALOCATION__FIBEXPLUS))
                    {
                        this.systemManager.FibexPlus = true;
                    }
                }
            }
        }

        public override String Comment
        {
            set
            {
                // This is an ordinal, case-sensitive substring test on the comment text. Once
                // TELBEVO is set, later comments do not clear it.
                if (value.Contains(AUDI_AG))
                {
                    this.systemManager.TELBEVO = true;
                }
            }
        }

        /// <summary>
        /// Text content directly under the root is discarded.
        /// </summary>
        public override String ElementValue
        {
            set
            {
            }
        }
    }
}
