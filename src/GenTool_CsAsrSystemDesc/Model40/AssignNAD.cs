using System;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// Class describes a AssignNAD configuration entry in a LIN schedule table.
	///
	/// Version 2.2 network configuration model for LinApphwDatabase
	/// </summary>

	internal class
	AssignNAD : LinConfigurationEntry, IAssignNAD
	{
		/// <summary>Each slave node has a NAD (node address for diagnostics) that has to be unique within the LIN cluster.</summary>
		private readonly long
		newNAD;


		/// <summary>
		/// Create an AssignNAD instance.
		/// </summary>
		///
		/// <param name="delay">The delay until the next ScheduleTableEntry.</param>
		///
		/// <param name="positionInTable">The position in table.</param>
		///
		/// <param name="assignedController">The assigned controller.</param>
		///
		/// <param name="newNAD">
		/// Each slave node has a NAD (node address for diagnostics) that has to be unique within the LIN cluster.
		/// </param>
		public AssignNAD(double delay, long positionInTable, ILinSlave assignedController, long newNAD) : base(delay, positionInTable, assignedController)
		{
			// newNAD is stored as given. This class checks neither its range nor its uniqueness
			// among the cluster's slaves.
			this.newNAD = newNAD;
		} // ctor


		/// <summary>Each slave node has a NAD (node address for diagnostics) that has to be unique within the LIN cluster.</summary>
		public long NewNAD
		{
			// The value is read-only after construction.
			get { return this.newNAD; }
		} // NewNAD
	} // AssignNAD
} // namespace
