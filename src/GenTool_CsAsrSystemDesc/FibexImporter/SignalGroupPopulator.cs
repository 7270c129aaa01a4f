/*
 * Fills a signal group. The ID attribute fetches it from the SystemManager, marks it resolved and
 * caches the BitLength property handle. After that, BIT-LENGTH goes to a long-value populator and
 * each ORDERED-SIGNAL to a new ordered-signal populator bound to the group.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class SignalGroupPopulator : RootObjectPopulator
    {
        private const string BIT_LENGTH = "BIT-LENGTH";

        private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";

        private const string ORDERED_SIGNAL = "ORDERED-SIGNAL";

        private const string ORDERED_SIGNALS = "ORDERED-SIGNALS";

        /// <summary>
        /// Static and taken from the first group's runtime type; the lookup runs again on later IDs
        /// while it is still null.
        /// </summary>
        private static PropertyInfo PROP_BIT_LENGTH;

        private ISignalGroup currentSignalGroup;

        #region SignalGroupPopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentSignalGroup;
            }
        }

        public SignalGroupPopulator(SystemManager systemManager) : base(systemManager)
        {
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // No child is accepted before the ID, so the handle lookup has always run before the
            // long-value populator uses it.
            if (currentSignalGroup == null)
            {
                return null;
            }
            else if (element == BIT_LENGTH)
            {
                return new LongValuePopulator(currentSignalGroup, PROP_BIT_LENGTH);
            }
            else if (element == ORDERED_SIGNALS)
            {
                return this;
            }
            else if (element == ORDERED_SIGNAL)
            {
                return new OrderedSignalPopulator(currentSignalGroup, systemManager);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                return null;
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // No OID branch exists here, so an OID attribute reaches the base class once the
                // group exists.
                if (attribute == ID)
                {
                    currentSignalGroup = systemManager.GetSignalGroup(value);
                    currentSignalGroup.SetResolved();
                    if (PROP_BIT_LENGTH == null)
                    {
                        PROP_BIT_LENGTH = currentSignalGroup.GetType().GetProperty("BitLength");
                    }
                }
                else
                {
                    if (currentSignalGroup == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        #endregion
    }
}
