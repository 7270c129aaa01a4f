/*
 * Maps one adaptive service instance to an application endpoint. ECU registration is passed to an
 * Extractable that each mapping creates for itself, so registrations are not shared between
 * mappings. The service instance is fixed at construction, and PortPrototype is an optional flag
 * that starts null.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class ServiceInstanceToApplicationEndpointMapping : Identifiable, IServiceInstanceToApplicationEndpointMapping
    {
	private readonly Extractable extractable;
        private readonly IAdaptivePlatformServiceInstance serviceInstance;
        private bool? portPrototype = null;

        public ServiceInstanceToApplicationEndpointMapping(string package, string shortName, string desc, IAdaptivePlatformServiceInstance serviceInstance)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.serviceInstance = serviceInstance;
        }

        /// <summary>
        /// Forwards to this mapping's own Extractable; how repeated or null ECUs are handled is
        /// decided there.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        /// <summary>
        /// Returns whatever list the Extractable provides for this mapping's registrations.
        /// </summary>
        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        public IAdaptivePlatformServiceInstance ServiceInstance
        {
            get
            {
                return this.serviceInstance;
            }
        }

        public bool? PortPrototype
        {
            get
            {
                return this.portPrototype;
            }
            set
            {
                this.portPrototype = value;
            }
        }
    }
}
