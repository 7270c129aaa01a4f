/*
 * Describes an ECU's FlexRay connector. The base takes the owning ECU, channel and controller, the
 * wake-up channel flag is fixed at construction, and the partial-network wake-up data mask stays
 * null until set.
 */
namespace GenTool_CsAsrSystemDesc.Model {
    internal class FlexRayCommunicationConnector : CommunicationConnector, IFlexRayCommunicationConnector {
        private readonly bool? wakeUpChannel;
        /// <summary>
        /// Unsigned 64-bit and settable at any time; null means no mask was assigned.
        /// </summary>
        private ulong? pncWakeupDataMask;

        public FlexRayCommunicationConnector(EcuInstance parent, string package, string shortName, string desc,
            IPhysicalChannel channel, ICommunicationController commController, bool? wakeUpChannel)
            : base(parent, package, shortName, desc, channel, commController) {
            this.wakeUpChannel = wakeUpChannel;
        }

        public bool? WakeUpChannel {
            get { return wakeUpChannel; }
        }

        public ulong? PncWakeupDataMask {
            get { return pncWakeupDataMask; }
            set { pncWakeupDataMask = value; }
        }
    }
}
