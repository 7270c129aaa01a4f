/*
 * Abstract base for port interfaces: adds ECU registration through its own Extractable helper, an
 * IsService flag fixed at construction, and a settable Length.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    abstract class PortInterface : Identifiable, IPortInterface
    {
        private readonly Extractable extractable;
        /// <summary>
        /// Readonly and nullable, so the constructor's value, null included, is kept for the
        /// object's life.
        /// </summary>
        private readonly bool? isService = null;

        protected PortInterface(string package, string shortName, string desc, bool? isService)
            : base(package, shortName, desc)
        {
            extractable = new Extractable();
            this.isService = isService;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public bool? IsService
        {
            get { return isService; }
        }
        /// <summary>
        /// Starts at 0 and accepts any value through the setter, with no check.
        /// </summary>
        private long length = 0;
        public long Length
        {
            get { return length; }
            set { length = value; }
        }
    }
}
