using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// Class describes a physical LIN connection between ECUs.
	/// This class is used to represent the complete configuration of a LIN connection between nodes.
	///
	/// Version 3.0 network configuration model for padding
	/// </summary>

	internal class
	LinPhysicalChannel : PhysicalChannel, ILinPhysicalChannel
	{
		/// <summary>Holds all LIN schedule tables, key: ShortName, value: LinScheduleTable</summary>
		private readonly SortedDictionary<string, LinScheduleTable>
		allLinScheduleTables = new SortedDictionary<string, LinScheduleTable>();


		/// <summary>
		/// Create a LIN PhysicalChannel.
		/// </summary>
		public LinPhysicalChannel(CommunicationClusterContent parent, string package, string shortName, string desc) : base(parent, package, shortName, desc)
		{
		} // ctor


		/// <summary>Creates a LinScheduleTable, if it does not already exist.</summary>
		///
		///<param name="shortName">The name of the LinScheduleTable.</param>
		///<param name="desc">A textual description of the LinScheduleTable.</param>
		///
		///<param name="runMode">How to run a LIN schedule - in sequence or in parallel.</param>
		///
		/// <returns>The new LinScheduleTable or null, if a LinScheduleTable with the same name already exists.</returns>
		public ILinScheduleTable CreateLinScheduleTable(string shortName, string desc, RunMode runMode)
		{
			LinScheduleTable lst;

			// An existing name returns null, and the table already stored stays untouched.
			if (this.allLinScheduleTables.TryGetValue(shortName, out lst))
			{
				return null;
			}
			else
			{
				// The table takes the channel's package and a reference back to this channel.
				lst = new LinScheduleTable(this, this.Package, shortName, desc, runMode);
				this.allLinScheduleTables.Add(shortName, lst);
				return lst;
			}
		} // CreateLinScheduleTable


		/// <summary>Returns a specific LIN schedule table.</summary>
		/// <param name="shortName">The name of the LIN schedule table. (shortName != null)</param>
		///
		/// <returns>The LIN schedule table. Null if not existing.</returns>
		public ILinScheduleTable GetLinScheduleTable(string shortName)
		{
			LinScheduleTable lst;
			// Returns null for an unknown name. A null name makes SortedDictionary throw
			// ArgumentNullException.
			this.allLinScheduleTables.TryGetValue(shortName, out lst);
			return lst;
		} // GetLinScheduleTable


		/// <summary>Returns a sorted List all LIN schedule table.</summary>
		public List<ILinScheduleTable> LinScheduleTables
		{
			get
			{
				// A fresh list in key order under the default string comparer.
				List<ILinScheduleTable> tmp = new List<ILinScheduleTable>();

				foreach (KeyValuePair<string, LinScheduleTable> nameLinScheduleTablePair in this.allLinScheduleTables)
				{
					tmp.Add(nameLinScheduleTablePair.Value);
				}

				return tmp;
			}
		} // LinScheduleTables
	} // LinPhysicalChannel
} // namespace
