/*
 * Associates a numeric PNC identifier with a set of I-PDU groups and a set of requesting
 * communication connectors, plus ECU registration through a private Extractable helper. Both sets
 * are sorted dictionaries: groups are keyed by makeKey of their short name, requesters by makeKey
 * of their parent's and their own short name. Adding ignores null and repeated keys, and the list
 * properties return new copies in key order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class PncMapping : Identifiable, IPncMapping
    {
        #region -- Attributes --
        private readonly Extractable extractable;
        private readonly long pncIdentifier;
        /// <summary>
        /// A second group with the same short name is dropped, and the first one added is kept.
        /// </summary>
        private readonly SortedDictionary<string, IIPduGroup> allPncGroups = new SortedDictionary<string, IIPduGroup>();
        private readonly SortedDictionary<string, ICommunicationConnector> allPncRequesters = new SortedDictionary<string, ICommunicationConnector>();
        #endregion
        #region -- Constructors --
        public PncMapping(string package, string shortName, string desc, long pncIdentifier)
                          : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.pncIdentifier = ( pncIdentifier );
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
        #region -- IPncMapping interface methods --
        public long PncIdentifier
        {
            get
            {
                return ( pncIdentifier );
            }
        }

        /// <summary>
        /// Returns without storing on null or an existing key, and reports nothing, so callers
        /// cannot tell whether the group was stored.
        /// </summary>
        public void AddPncGroup(IIPduGroup pncGroup)
        {
            if (pncGroup == null) {
                return;
            }

            string key = makeKey(pncGroup.ShortName);
            if (allPncGroups.ContainsKey(key)) {
                return;
            }

            allPncGroups.Add(key, pncGroup);
        }

        public List<IIPduGroup> PncGroups
        {
            get
            {
                List<IIPduGroup> result = new List<IIPduGroup>();
                foreach (KeyValuePair<string, IIPduGroup> entry in allPncGroups) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }

        /// <summary>
        /// pncRequester.Parent must be non-null because its short name forms part of the key; two
        /// connectors with the same name under different parents are both kept.
        /// </summary>
        public void AddPncRequester(ICommunicationConnector pncRequester)
        {
            if (pncRequester == null) {
                return;
            }

            string key = makeKey(pncRequester.Parent.ShortName,
                                 pncRequester.ShortName);
            if (allPncRequesters.ContainsKey(key)) {
                return;
            }

            allPncRequesters.Add(key, pncRequester);
        }

        public List<ICommunicationConnector> PncRequesters
        {
            get
            {
                // A new list on each call; editing it leaves the mapping unchanged.
                List<ICommunicationConnector> result = new List<ICommunicationConnector>();
                foreach (KeyValuePair<string, ICommunicationConnector> entry in allPncRequesters) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
