/*
 * Resolves a multiplexed I-PDU named by the element text through the system manager and attaches
 * it to whichever owner the constructor received: a PDU group, an I-PDU timing or a PNC group.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class MultiplexedIPduRefPopulator : DataPopulator
    {
        /// <summary>
        /// Each constructor sets just one of these three owners and leaves the other two null,
        /// which is how the ElementValue setter picks its target.
        /// </summary>
        private readonly IPduGroup currentPduGroup;
        private readonly IIPduTiming currentIPduTiming;
        private readonly IPncGroup currentPncGroup;
        private readonly ISystemManager systemManager;

        public MultiplexedIPduRefPopulator(IPduGroup currentPduGroup, ISystemManager systemManager)
        {
            this.currentPduGroup = currentPduGroup;
            this.systemManager = systemManager;
        }

        public MultiplexedIPduRefPopulator(IIPduTiming currentIPduTiming, ISystemManager systemManager)
        {
            this.currentIPduTiming = currentIPduTiming;
            this.systemManager = systemManager;
        }

        public MultiplexedIPduRefPopulator(IPncGroup currentPncGroup, ISystemManager systemManager)
        {
            this.currentPncGroup = currentPncGroup;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// A lookup is made once per non-null owner; the groups gain an added entry, while the
        /// timing's single MultiplexedIPdu reference is overwritten.
        /// </summary>
        public override string ElementValue
        {
            set
            {
                if (currentPduGroup != null)
                {
                    currentPduGroup.AddMultiplexedIPdu(systemManager.GetMultiplexedIPdu(value));
                }

                if (currentIPduTiming != null)
                {
                    currentIPduTiming.MultiplexedIPdu = systemManager.GetMultiplexedIPdu(value);
                }

                if (currentPncGroup != null)
                {
                    currentPncGroup.AddMultiplexedIPdu(systemManager.GetMultiplexedIPdu(value));
                }
            }
        }
    }
}
