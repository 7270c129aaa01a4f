using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// This element represents the LIN unassignment of a frame ID.
	/// </summary>
	internal class UnassignFrameID : LinConfigurationEntry, IUnassignFrameID
	{
		private readonly ILinFrameTriggering unassignedFrameTriggering;

		/// <summary>
		/// Delay, table position and controller go to LinConfigurationEntry; only the frame
		/// triggering to unassign is kept here, fixed at construction.
		/// </summary>
		public UnassignFrameID(Double delay, long positionInTable, ILinSlave assignedController, ILinFrameTriggering unassignedFrameTriggering) : base(delay, positionInTable, assignedController)
		{
			this.unassignedFrameTriggering = unassignedFrameTriggering;
		}

		/// <!-- method implementation IUnassignFrameID -->
		public ILinFrameTriggering UnassignedFrameTriggering
		{
			get
			{
				return unassignedFrameTriggering;
			}
		}
	}
}
