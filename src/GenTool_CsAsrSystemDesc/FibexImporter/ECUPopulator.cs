namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using GenTool_CsAsrSystemDesc.FibexModel;

    /// <summary>
    /// Populates the ECU named by the ID attribute, together with its controllers, connectors, and
    /// diagnostic and TP addresses.
    /// </summary>
    internal class ECUPopulator : RootObjectPopulator
    {
        private const string CONNECTOR = "CONNECTOR";
        private const string CONNECTORS = "CONNECTORS";
        private const string CONTROLLER = "CONTROLLER";
        private const string CONTROLLERS = "CONTROLLERS";
        private const string DIAGNOSTIC_ADDRESS = "DIAGNOSTIC-ADDRESS";
        private const string DIAGNOSTIC_ADDRESSES = "DIAGNOSTIC-ADDRESSES";
        private const string FUNCTION_REFS = "FUNCTION-REFS";
        private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const string RESPONSE_ADDRESS = "RESPONSE-ADDRESS";
        private const string TP_ADDRESS_REF = "TP-ADDRESS-REF";
        private const string TP_ADDRESS_REFS = "TP-ADDRESS-REFS";

        private IECU currentECU;
        /// <summary>
        /// Once set, this stays set for the life of the populator, and every child element is
        /// refused.
        /// </summary>
        private bool skipElement = false;

        public ECUPopulator(SystemManager systemManager)
            : base(systemManager)
        {
        }

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentECU;
            }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (skipElement)
            {
                return null;
            }

            if (currentECU == null)
            {
                return null;
            }

            if (element == DIAGNOSTIC_ADDRESSES)
            {
                return this;
            }
            else if (element == RESPONSE_ADDRESS)
            {
                return new ResponseAddressPopulator(currentECU, systemManager);
            }
            else if (element == DIAGNOSTIC_ADDRESS)
            {
                return new DiagnosticAddressPopulator(currentECU);
            }
            else if (element == TP_ADDRESS_REFS)
            {
                return this;
            }
            else if (element == TP_ADDRESS_REF)
            {
                return new TpAddressRefPopulator(currentECU, systemManager);
            }
            else if (element == FUNCTION_REFS)
            {
                // FUNCTION-REFS and MANUFACTURER-EXTENSION get no populator.
                return null;
            }
            else if (element == CONTROLLERS)
            {
                return this;
            }
            else if (element == CONTROLLER)
            {
                return new ControllerPopulator(currentECU);
            }
            else if (element == CONNECTORS)
            {
                return this;
            }
            else if (element == CONNECTOR)
            {
                return new ConnectorPopulator(currentECU, systemManager);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                return null;
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // EXSLT and OID are discarded before the ID check and never reach the base setter.
                if (attribute == EXSLT)
                {
                    return;
                }

                if (attribute == OID)
                {
                    return;
                }

                if (attribute == ID)
                {
                    // ECUs whose ID starts with "diag_" are skipped entirely. No ECU is looked up
                    // or marked resolved, and later attributes and children are dropped. The
                    // comparison is case-sensitive, so "Diag_x" is still imported.
                    if (value.StartsWith("diag_"))
                    {
                        skipElement = true;
                        
                        return;
                    }

                    this.currentECU = systemManager.GetECU(value);
                    this.currentECU.SetResolved();
                }
                else
                {
                    if (this.currentECU == null)
                    {
                        return;
                    }

                    base.AttributeValue = value;
                }
            }
        }
    }
}
