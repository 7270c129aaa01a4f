using System;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// CanNmNode
	///
	/// Version 4.3 network configuration model port
	/// </summary>

	internal class
	CanNmNode : NmNode, ICanNmNode
	{
		/// <summary>CAN NM node, which specifies the time offset of NmMsgs.</summary>
		private double? nmMsgCycleOffset = null;

		/// <summary>CAN NM node, which specifies the relative time unit in ms for the reduced NmMsg time period.</summary>
		private double? nmMsgReducedTime = null;

		/// <summary>CAN NM node, which specifies the lower CAN id of the identifier range.</summary>
		private long? lowerCanID = null;

		/// <summary>CAN NM node, which specifies the upper CAN id of the identifier range.</summary>
		private long? upperCanID = null;


		/// <summary>Create a CanNmNode.</summary>
		public
		CanNmNode(NmCluster parent, string package, string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu) :
		base(parent, package, shortName, desc, controller, nmIfEcu)
		{
		} // ctor


		/// <summary>
		/// Get/set the CAN NM node, which specifies the time offset of NmMsgs.
		/// </summary>
		public double? NmMsgCycleOffset
		{
			// Null means not set. All four optional values start as null.
			get { return this.nmMsgCycleOffset; }
			set { this.nmMsgCycleOffset = value; }
		} // NmMsgCycleOffset


		/// <summary>
		/// Get/set the CAN NM node, which specifies the relative time unit in ms for the reduced NmMsg time period.
		/// To activate the NmMsgReducedTime functionality of the NM, the network engineer has to specify a reduced NM message repetition time here which is different from the configured NM message cycle time.
		/// </summary>
		public double? NmMsgReducedTime
		{
			// The value is stored as given. It is not compared with the configured NM message
			// cycle time described above.
			get { return this.nmMsgReducedTime; }
			set { this.nmMsgReducedTime = value; }
		} // NmMsgReducedTime


		/// <summary>
		/// Get/set the CAN NM node, which specifies the lower CAN id of the identifier range.
		/// LowerCanID defines the lower bound. Allowed values:0..536870911
		/// </summary>
		public long? LowerCanID
		{
			// The 0..536870911 range (2^29-1, the largest 29-bit extended CAN identifier) is not
			// enforced here.
			get { return this.lowerCanID; }
			set { this.lowerCanID = value; }
		} // LowerCanID


		/// <summary>
		/// Get/set the CAN NM node, which specifies the upper CAN id of the identifier range.
		/// CAN PID offset defines the upper bound. Allowed values:0..536870911
		/// </summary>
		public long? UpperCanID
		{
			// Nothing checks that UpperCanID is at least LowerCanID. Either one may be null on its
			// own.
			get { return this.upperCanID; }
			set { this.upperCanID = value; }
		} // UpperCanID
	} // CanNmNode
} // namespace
