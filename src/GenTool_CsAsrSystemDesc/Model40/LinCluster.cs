/*
 * A LIN communication cluster that adds an optional baud rate and J2602 header and response
 * tolerances to the base cluster, and keeps its protocol variants. Variants are created only
 * through CreateLinClusterVariant, which links each one back to this cluster. LinClusterVariants
 * returns them in creation order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class LinCluster : CommunicationCluster, ILinCluster
    {
        #region LinCluster attributes:
        /// <summary>
        /// Separate from the Baudrate held on each variant's content; nothing in this class keeps
        /// the two in step.
        /// </summary>
        private long? baudRate = null;
        private long? j2602HeaderTolerance = null;
        private long? j2602ResponseTolerance = null;
        #endregion

        private readonly List<LinClusterConditional> allLinClusterVariants = new List<LinClusterConditional>();

        public LinCluster(string package, string shortName, string desc, string toolName, string toolVersion)
            : base(package, shortName, desc, toolName, toolVersion)
        {
        }

        public long? BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                baudRate = value;
            }
        }

        public long? J2602HeaderTolerance
        {
            get
            {
                return j2602HeaderTolerance;
            }
            set
            {
                j2602HeaderTolerance = value;
            }
        }

        public long? J2602ResponseTolerance
        {
            get
            {
                return j2602ResponseTolerance;
            }
            set
            {
                j2602ResponseTolerance = value;
            }
        }

        /// <summary>
        /// Unlike the channel registries, there is no duplicate check here: each call appends a new
        /// variant, even for a protocol name and version already used.
        /// </summary>
        public ILinClusterConditional CreateLinClusterVariant(string protocolName, string protocolVersion)
        {
            LinClusterConditional linClusterVariant = new LinClusterConditional(this, protocolName, protocolVersion);
            allLinClusterVariants.Add(linClusterVariant);
            return linClusterVariant;
        }

        /// <summary>
        /// Copies the variants into a new list on every read, so callers cannot add variants
        /// through it.
        /// </summary>
        public List<ILinClusterConditional> LinClusterVariants
        {
            get
            {
                List<ILinClusterConditional> lst = new List<ILinClusterConditional>();
                foreach (LinClusterConditional p in allLinClusterVariants)
                {
                    lst.Add(p);
                }
                return lst;
            }
        }
    }
}
