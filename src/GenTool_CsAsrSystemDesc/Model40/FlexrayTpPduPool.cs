using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class FlexrayTpPduPool
	/// <summary>
	/// Implementation of interface <see cref="IFlexrayTpPduPool"/>
	/// </summary>
	internal class FlexrayTpPduPool : Identifiable, IFlexrayTpPduPool
	{
		#region variables

		/// <summary>
		/// This holds the ECUs registered for this pool. It is filled only through RegisterEcu.
		/// </summary>
		private readonly Extractable extractable;

		#region identity 

		// As collections are referenced directly nowhere keys are sometimes required.
		// All objects stored in collections via key are anchored also in lists and dictionaries.
		private readonly SortedDictionary<string, INPdu> allNPdus = new SortedDictionary<string, INPdu>();
		#endregion 

		// parent
		private readonly FlexrayTpConfig parent;
		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="FlexrayTpPduPool"/>.
		/// </summary>
		public FlexrayTpPduPool(FlexrayTpConfig parent, string package, string shortName, string desc)
		: base(package, shortName, desc)
		{
			this.extractable = new Extractable();

			// The parent is stored without a null check.
			this.parent = parent;
		}
		#endregion constructor

		#region IFlexrayTpPduPool implementation
		#region IExtractable implementation 
		/// <summary>
		/// Register the ECU instance defined by input parameter.
		/// </summary>
		/// <param name="ecuInstance">instance to be registered</param>
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		/// <summary> 
		/// A list of ECU instances of type <see cref="IEcuInstance"/>.
		/// </summary>
		public List<IEcuInstance> RegisteredEcus
		{
			get { return this.extractable.RegisteredEcus; }
		}
		#endregion IExtractable implementation 

		#region IFlexrayTpPduPool readonly

		/// <summary> 
		/// parent
		/// </summary>
		public IFlexrayTpConfig Parent
		{
			get	{ return this.parent; }
		}
		#region collections

		/// <summary>
		/// add an instance of N-Pdu.
		/// </summary>
		/// <param name="nPdu">N-Pdu reference</param>
		public void AddNPdu(INPdu nPdu)
		{
			// A null N-Pdu is ignored without an error.
			if (nPdu == null)
			{
				return;
			}
			// Duplicate detection follows the key from makeKey rather than the raw short name.
			string key = makeKey(nPdu.ShortName);

			// A second N-Pdu with the same key is dropped silently, and the first one stays.
			if (this.allNPdus.ContainsKey(key))
			{
				return;
			}

			this.allNPdus.Add(key, nPdu);
		}

		/// <summary>
		/// ReadOnly access to list of all existing N-Pdu.
		/// </summary>
		public List<INPdu> NPdus
		{
			get
			{
				// A new list is built on every get, in key order. Changing it does not change the
				// pool.
				var res = new List<INPdu>();
				foreach (KeyValuePair<string, INPdu> item in this.allNPdus)
				{
					res.Add(item.Value);
				}
				return res;
			}
		}
		#endregion 
		#endregion IFlexrayTpPduPool readonly

		#endregion IFlexrayTpPduPool implementation
	}
	#endregion class FlexrayTpPduPool
}
