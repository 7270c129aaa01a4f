/*
 * Abstract base that ties one adaptive platform service instance to one communication connector,
 * both fixed at construction and exposed read-only. It forwards ECU registration to an Extractable
 * helper; subclasses add protocol-specific settings.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    abstract class ServiceInstanceToMachineMapping : Identifiable, IServiceInstanceToMachineMapping
    {
        /// <summary>
        /// Each mapping creates its own Extractable, so registrations are not shared between
        /// mappings.
        /// </summary>
        private readonly Extractable extractable;
        private readonly ICommunicationConnector communicationConnector;
        private readonly IAdaptivePlatformServiceInstance serviceInstance;

        /// <summary>
        /// Neither reference is checked for null; both are stored as given.
        /// </summary>
        protected ServiceInstanceToMachineMapping(string package, string shortName, string desc, 
            ICommunicationConnector communicationConnector, IAdaptivePlatformServiceInstance serviceInstance)
            : base(package, shortName, desc)
        {
            extractable = new Extractable();
            this.communicationConnector = communicationConnector;
            this.serviceInstance = serviceInstance;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public ICommunicationConnector CommunicationConnector
        {
            get { return this.communicationConnector; }
        }

        public IAdaptivePlatformServiceInstance ServiceInstance
        {
            get { return this.serviceInstance; }
        }
    }
}
