/*
 * Models a group of I-PDUs with a fixed direction that can contain other groups and signal I-PDUs.
 * Both memberships are sets held in sorted dictionaries keyed by makeKey of the member's short
 * name. Adding skips null and keys already present, membership tests compare keys rather than
 * object identity, and the list properties return fresh copies ordered by key. ECU registration
 * goes to a private Extractable helper.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class IPduGroup : Identifiable, IIPduGroup
    {
        #region -- Attributes --
        private readonly Extractable extractable;
        private readonly CommunicationDirection direction;
        /// <summary>
        /// Nested groups keyed by short name; only one group per key is kept, the first one added.
        /// </summary>
        private readonly SortedDictionary<string, IIPduGroup> allContainedIPduGroups = new SortedDictionary<string, IIPduGroup>();
        private readonly SortedDictionary<string, ISignalIPdu> allIPdus = new SortedDictionary<string, ISignalIPdu>();

        #endregion
        #region -- Constructors --
        public IPduGroup(string package, string shortName, string desc, CommunicationDirection direction)
                         : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.direction = ( direction );
        }
        #endregion
        #region -- IExtractable interface methods --
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }
        #endregion
        #region -- IIPduGroup interface methods --
        public CommunicationDirection Direction
        {
            get
            {
                return ( direction );
            }
        }

        /// <summary>
        /// Ignores null and any group whose key is already present without an error, so a later
        /// group with the same short name never replaces the earlier one.
        /// </summary>
        public void AddContainedIPduGroup(IIPduGroup iPduGroup)
        {
            if (iPduGroup == null) {
                return;
            }

            string key = makeKey(iPduGroup.ShortName);
            if (allContainedIPduGroups.ContainsKey(key)) {
                return;
            }

            allContainedIPduGroups.Add(key, iPduGroup);
        }

        /// <summary>
        /// Answers by key, so a different object that shares the short name of a stored group still
        /// counts as contained.
        /// </summary>
        public bool ContainsIPduGroup(IIPduGroup iPduGroup)
        {
            if (iPduGroup == null) {
                return ( false );
            }

            string key = makeKey(iPduGroup.ShortName);
            return ( allContainedIPduGroups.ContainsKey(key) );
        }

        public List<IIPduGroup> ContainedIPduGroups
        {
            get
            {
                // Builds a new list on each call, so callers can change it without touching the
                // group's contents.
                List<IIPduGroup> result = new List<IIPduGroup>();
                foreach (KeyValuePair<string, IIPduGroup> entry in allContainedIPduGroups) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }

        /// <summary>
        /// Same rules as AddContainedIPduGroup: null and duplicate keys are dropped without error.
        /// </summary>
        public void AddIPdu(ISignalIPdu iPdu)
        {
            if (iPdu == null) {
                return;
            }

            string key = makeKey(iPdu.ShortName);
            if (allIPdus.ContainsKey(key)) {
                return;
            }

            allIPdus.Add(key, iPdu);
        }

        public bool ContainsIPdu(ISignalIPdu iPdu)
        {
            if (iPdu == null) {
                return ( false );
            }

            string key = makeKey(iPdu.ShortName);
            return ( allIPdus.ContainsKey(key) );
        }

        public List<ISignalIPdu> IPdus
        {
            get
            {
                List<ISignalIPdu> result = new List<ISignalIPdu>();
                foreach (KeyValuePair<string, ISignalIPdu> entry in allIPdus) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
