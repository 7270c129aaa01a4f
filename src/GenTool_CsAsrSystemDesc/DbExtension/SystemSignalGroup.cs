/*
 * A named group of system signals keyed by short name. Adding a signal with an existing name keeps
 * the first one, and SystemSignals lists the members sorted by name.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class SystemSignalGroup : Identifiable, ISystemSignalGroup
	{
		#region --- publics ---

        public SystemSignalGroup(ISortedIdentifiables allSystemSignalGroups)
            : base(allSystemSignalGroups)
		{
		}

        public SystemSignalGroup(ISortedIdentifiables allSystemSignalGroups, String shortName)
            : base(allSystemSignalGroups, shortName)
		{
		}



        /// <summary>
        /// The dictionary key is the signal's short name. Adding A, B, then another signal named A
        /// leaves two members, with the first A kept. A signal whose ShortName is null makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public void AddSystemSignal(ISystemSignal systemSignal)
		{
			if (this.refSystemSignals.ContainsKey(systemSignal.ShortName))
			{
				return;
			}
            this.refSystemSignals.Add(systemSignal.ShortName, systemSignal);
		}

        /// <summary>
        /// Returns a new list in key order under the default string comparer, not insertion order.
        /// For example, "Sig10" sorts before "Sig2".
        /// </summary>
        public List<ISystemSignal> SystemSignals
		{ 
			get 
			{ 
                List<ISystemSignal> systemSignalList = new List<ISystemSignal>();
                foreach (KeyValuePair<string, ISystemSignal> systemSignalPair in this.refSystemSignals)
				{
                    systemSignalList.Add(systemSignalPair.Value);	
				}
				return systemSignalList;
			}
		}

		#endregion

		#region --- privates ---

        private readonly SortedDictionary<string, ISystemSignal> refSystemSignals = new SortedDictionary<string, ISystemSignal>();

		#endregion

	}
}
