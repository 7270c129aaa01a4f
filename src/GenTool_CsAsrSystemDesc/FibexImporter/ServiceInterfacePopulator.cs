/*
 * Fills a service interface from its element. The ID attribute fetches it from the SystemManager,
 * marks it resolved and caches the handles for the service identifier and the API version numbers.
 * Children then go to long-value populators for those numbers, to a package reference populator,
 * and to fresh method, event, field and event group populators. API-VERSION and each plural
 * wrapper return this populator, so their items come back here. Type and OID attributes are
 * ignored, and attributes before the ID are dropped.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ServiceInterfacePopulator : RootObjectPopulator
    {
        private const string API_VERSION = "API-VERSION";

        private const string EVENT = "EVENT";

        private const string EVENTS = "EVENTS";

        private const string EVENT_GROUP = "EVENT-GROUP";

        private const string EVENT_GROUPS = "EVENT-GROUPS";

        private const string FIELD = "FIELD";

        private const string FIELDS = "FIELDS";

        private const string MAJOR = "MAJOR";

        private const string MINOR = "MINOR";

        private const string METHOD = "METHOD";

        private const string METHODS = "METHODS";

        private const string PACKAGE_REF = "PACKAGE-REF";

        private const string SERVICE_IDENTIFIER = "SERVICE-IDENTIFIER";

        /// <summary>
        /// All three handles are static and found from the first interface's runtime type. Only the
        /// first is tested before all three are looked up together.
        /// </summary>
        private static PropertyInfo PROP_SERVICE_IDENTIFIER;

        private static PropertyInfo PROP_API_VERSION_MAJOR;

        private static PropertyInfo PROP_API_VERSION_MINOR;

        private IServiceInterface currentServiceInterface;

        #region ServiceInterfacePopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentServiceInterface;
            }
        }

        public ServiceInterfacePopulator(SystemManager systemManager) : base(systemManager)
        {
        }

        /// <summary>
        /// Example: API-VERSION returns this, so its MAJOR child is asked of this populator and
        /// gets a long-value populator writing ApiVersionMajor. A MAJOR element directly under the
        /// interface would be handled the same way.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentServiceInterface == null)
            {
                return null;
            }
            else if (element == SERVICE_IDENTIFIER)
            {
                return new LongValuePopulator(currentServiceInterface, PROP_SERVICE_IDENTIFIER);
            }
            else if (element == PACKAGE_REF)
            {
                return new PackageRefPopulator(currentServiceInterface, systemManager);
            }
            else if (element == API_VERSION)
            {
                return this;
            }
            else if (element == MAJOR)
            {
                return new LongValuePopulator(currentServiceInterface, PROP_API_VERSION_MAJOR);
            }
            else if (element == MINOR)
            {
                return new LongValuePopulator(currentServiceInterface, PROP_API_VERSION_MINOR);
            }
            else if (element == METHODS)
            {
                return this;
            }
            else if (element == METHOD)
            {
                return new MethodPopulator(currentServiceInterface, systemManager);
            }
            else if (element == EVENTS)
            {
                return this;
            }
            else if (element == EVENT)
            {
                return new EventPopulator(currentServiceInterface, systemManager);
            }
            else if (element == FIELDS)
            {
                return this;
            }
            else if (element == FIELD)
            {
                return new FieldPopulator(currentServiceInterface, systemManager);
            }
            else if (element == EVENT_GROUPS)
            {
                return this;
            }
            else if (element == EVENT_GROUP)
            {
                return new EventGroupPopulator(currentServiceInterface);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // Both type attribute names and the OID are ignored even before the ID; the
                // channel populator, by contrast, reads the type.
                if (attribute == FINAL_TYPE)
                {
                    return;
                }
                else if (attribute == FINAL_TYPE2)
                {
                    return;
                }
                else if (attribute == OID)
                {
                    return;
                }
                else if (attribute == ID)
                {
                    // The ID must come before any child element, because GetDataPopulator refuses
                    // everything while the interface is null.
                    currentServiceInterface = systemManager.GetServiceInterface(value);
                    currentServiceInterface.SetResolved();
                    if (PROP_SERVICE_IDENTIFIER == null)
                    {
                        PROP_SERVICE_IDENTIFIER = currentServiceInterface.GetType().GetProperty("ServiceIdentifier");
                        PROP_API_VERSION_MAJOR = currentServiceInterface.GetType().GetProperty("ApiVersionMajor");
                        PROP_API_VERSION_MINOR = currentServiceInterface.GetType().GetProperty("ApiVersionMinor");
                    }
                }
                else
                {
                    if (currentServiceInterface == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        #endregion
    }
}
