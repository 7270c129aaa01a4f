/*
 * Stores a cluster's element text in its Protocol string. If the text names a ProtocolType member,
 * ignoring case, it also sets ProtocolType; unrecognised text leaves ProtocolType as it was.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class ProtocolPopulator : PropertyPopulator
    {
        private readonly ICluster currentCluster;

        public ProtocolPopulator(ICluster currentCluster)
        {
            this.currentCluster = currentCluster;
        }

        public override String ElementValue
        {
            set
            {
                this.currentCluster.Protocol = value;

                // CAN, LIN, MOST, FlexRay, Ethernet (written in any case)
                ProtocolType protocolType;
                // Enum.TryParse also accepts numeric text, so "2" would set ProtocolType to the
                // member with underlying value 2.
                if (Enum.TryParse(value, true, out protocolType))
                {
                    this.currentCluster.ProtocolType = protocolType;
                }
            }
        }
    }
}
