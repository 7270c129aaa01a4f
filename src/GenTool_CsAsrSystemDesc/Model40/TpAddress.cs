/*
 * Holds a numeric transport-protocol address belonging to a TpConfig, alongside a package, short
 * name and description. It tracks ECU registration through an Extractable built with an empty
 * child array. The address value and parent are fixed at construction.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class TpAddress_ : Identifiable, ITpAddress
    {
        private readonly Extractable extractable;

        private readonly TpConfig parent;
        /// <summary>
        /// Stored as a long with no range check, so any value passed in, negative included, is kept
        /// as it is.
        /// </summary>
        private readonly long tpAddress;

        public TpAddress_(TpConfig parent, string package, string shortName, string desc, long tpAddress)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable(new IExtractable[] { });
            this.parent = parent;
            this.tpAddress = tpAddress;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        /// <summary>
        /// Exposed through ITpConfig although the parent is stored as the concrete TpConfig.
        /// </summary>
        public ITpConfig Parent
        {
            get { return this.parent; }
        }

        public long TpAddress
        {
            get { return this.tpAddress; }
        }
    }
}
