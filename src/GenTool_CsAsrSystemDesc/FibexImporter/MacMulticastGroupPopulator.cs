/*
 * Fills a MAC multicast group that belongs to a cluster. The ID attribute picks the group from the
 * cluster and marks it resolved. Other attributes and child elements apply only after that,
 * because both are dropped while no group is set.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;

    using FibexModel;

    internal class MacMulticastGroupPopulator : ObjectPopulator
    {
        private const String MAC_MULTICAST_ADDRESS = "MAC-MULTICAST-ADDRESS";

        /// <summary>
        /// The handle is cached from the first group's runtime type, and only once an ID attribute
        /// has been seen.
        /// </summary>
        private static PropertyInfo PROP_MAC_MULTICAST_ADDRESS;

        private readonly ICluster currentCluster;
        private IMacMulticastGroup currentMacMulticastGroup;

        public MacMulticastGroupPopulator(ICluster currentCluster)
        {
            this.currentCluster = currentCluster;
        }

        /// <summary>
        /// The base ObjectPopulator works on whatever this returns, which is null until the ID
        /// attribute arrives.
        /// </summary>
        protected override INamedElement CurrentObject
        {
            get { return this.currentMacMulticastGroup; }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (this.currentMacMulticastGroup == null)
            {
                return null;
            }
            if (element == MAC_MULTICAST_ADDRESS)
            {
                return new StringValuePopulator(this.currentMacMulticastGroup, PROP_MAC_MULTICAST_ADDRESS);
            }
            else
            {
                return base.GetDataPopulator(element);
            }
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == OID)
                {
                    // OID is ignored outright; it is neither stored nor passed to the base.
                    return;
                }
                if (this.attribute == ID)
                {
                    // The group for this ID is fetched from the cluster and marked resolved at
                    // once.
                    this.currentMacMulticastGroup = this.currentCluster.GetMacMulticastGroup(value);
                    this.currentMacMulticastGroup.SetResolved();
                    if (PROP_MAC_MULTICAST_ADDRESS == null)
                    {
                        PROP_MAC_MULTICAST_ADDRESS = this.currentMacMulticastGroup.GetType().GetProperty("MacMulticastAddress");
                    }
                }
                else
                {
                    // Any attribute that comes before ID has no group yet and is discarded.
                    if (this.currentMacMulticastGroup == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }
    }
}
