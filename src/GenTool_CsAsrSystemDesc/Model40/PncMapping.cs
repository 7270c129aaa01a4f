/*
 * Holds one partial-network mapping with a fixed PNC identifier, a settable name and two sorted,
 * duplicate-free sets: signal IPdu groups keyed by short name, and requesting connectors keyed by
 * parent and own short name. The Add methods ignore null inputs and keys that are already present.
 * The list properties return new copies in key order. ECU registration goes to a private
 * Extractable.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class PncMapping : ArObject, IPncMapping
	{
		private readonly Extractable extractable;
		private readonly long pncIdentifier;
		private readonly SortedDictionary<string,IISignalIPduGroup> allPncGroups = new SortedDictionary<string,IISignalIPduGroup>();
		private readonly SortedDictionary<string,ICommunicationConnector> allPncRequesters = new SortedDictionary<string,ICommunicationConnector>();
		 private string pncName = "";
       

		public PncMapping(long pncIdentifier)
		{
			extractable = new Extractable();
            this.pncIdentifier = pncIdentifier;
        }

        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;
		
        public long PncIdentifier => pncIdentifier;
       
        public string PncName 
		{  
			get => pncName;
			set => pncName = value; 
		}
       public void AddPncGroup(IISignalIPduGroup pncGroup)
        {
            if (pncGroup == null) return;
            // Keyed by short name alone, so a second group with an equal short name is silently
            // dropped.
            var key = makeKey(pncGroup.ShortName);
            if (allPncGroups.ContainsKey(key)) return;

            allPncGroups.Add(key,pncGroup);
        }
        public List<IISignalIPduGroup> PncGroups 
        { get {
            var allI = new List<IISignalIPduGroup>();
                foreach (var item in allPncGroups)
                {
                    allI.Add(item.Value);
                }
                return allI;
        } }
       public void AddPncRequester(ICommunicationConnector pncRequester)
        {
            if (pncRequester == null) return;
            // The two-part key lets connectors with the same short name on different parents
            // coexist. pncRequester.Parent must be set.
            var key = makeKey(pncRequester.Parent.ShortName, pncRequester.ShortName);
            if (allPncRequesters.ContainsKey(key)) return;

            allPncRequesters.Add(key, pncRequester);
        }
        /// <summary>
        /// Returns a fresh list on each read, sorted by the parent-and-name key.
        /// </summary>
        public List<ICommunicationConnector> PncRequesters
        { get {
            var allI = new List<ICommunicationConnector>();
                foreach (var item in allPncRequesters)
                {
                    allI.Add(item.Value);
                }
                return allI;
        } }
    }
}
