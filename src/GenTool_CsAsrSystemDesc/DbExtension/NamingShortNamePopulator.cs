/*
 * Stores the text of a SHORT-NAME element as the short name of a naming record. The record can be
 * a CAN, J1939, LIN or FlexRay cluster name, an ECU instance name, or a system signal name. Each
 * constructor fills one owner field, and the setter writes the value to whichever field is set.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class NamingShortNamePopulator : DataPopulator
    {
        /// <summary>
        /// Exactly one of these six owner fields is set per instance, by the constructor whose
        /// parameter type matched the argument; the other fields stay null.
        /// </summary>
        private readonly ICanClusterName currentCanClusterName;
        private readonly IJ1939ClusterName currentJ1939ClusterName;
        private readonly ILinClusterName currentLinClusterName;
        private readonly IFlexrayClusterName currentFlexrayClusterName;
        private readonly IEcuInstanceName currentEcuInstanceName;
        private readonly ISystemSignalName currentSystemSignalName;

        public NamingShortNamePopulator(ICanClusterName currentCanClusterName)
        {
            this.currentCanClusterName = currentCanClusterName;
        }

        public NamingShortNamePopulator(IJ1939ClusterName currentJ1939ClusterName)
        {
            this.currentJ1939ClusterName = currentJ1939ClusterName;
        }

        public NamingShortNamePopulator(ILinClusterName currentLinClusterName)
        {
            this.currentLinClusterName = currentLinClusterName;
        }

        public NamingShortNamePopulator(IFlexrayClusterName currentFlexrayClusterName)
        {
            this.currentFlexrayClusterName = currentFlexrayClusterName;
        }

        public NamingShortNamePopulator(IEcuInstanceName currentEcuInstanceName)
        {
            this.currentEcuInstanceName = currentEcuInstanceName;
        }

        public NamingShortNamePopulator(ISystemSignalName currentSystemSignalName)
        {
            this.currentSystemSignalName = currentSystemSignalName;
        }

        public override string ElementValue
        {
            set
            {
                // The value is stored unchanged, with no lookup and no system manager involved, so
                // empty or padded text is kept exactly as given. If the owner was null, every
                // branch is skipped.
                if (currentCanClusterName != null)
                {
                    currentCanClusterName.ShortName = value;
                }

                if (currentJ1939ClusterName != null)
                {
                    currentJ1939ClusterName.ShortName = value;
                }

                if (currentLinClusterName != null)
                {
                    currentLinClusterName.ShortName = value;
                }

                if (currentFlexrayClusterName != null)
                {
                    currentFlexrayClusterName.ShortName = value;
                }
                if (currentEcuInstanceName != null)
                {
                    currentEcuInstanceName.ShortName = value;
                }

                if (currentSystemSignalName != null)
                {
                    currentSystemSignalName.ShortName = value;
                }
            }
        }
    }
}
