namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class AbstractCanCommunicationControllerContent
	/// <summary>
	/// Implementation of interface <see cref="IAbstractCanCommunicationControllerContent"/>
	/// </summary>
	internal abstract class AbstractCanCommunicationControllerContent : ArObject, IAbstractCanCommunicationControllerContent
	{
		#region constructor
		/// <summary>
		/// Constructor of class <see cref="AbstractCanCommunicationControllerContent"/>.
		/// </summary>
		protected AbstractCanCommunicationControllerContent() 
		{
		}
		#endregion constructor

		#region IAbstractCanCommunicationControllerContent implementation

		#region IAbstractCanCommunicationControllerContent writeable

		#region Bit timing rules

		/// <summary>
		/// Each bit timing value starts as null, which means not configured. The setters store
		/// whatever they are given, including zero or negative values, without any range check.
		/// </summary>
		private long? syncJumpWidth = null;
		/// <summary> 
		/// Length of the (re-)synchronization jump-width in time quanta.
		/// </summary>
		public long? SyncJumpWidth
		{
			get { return syncJumpWidth; }
			set { syncJumpWidth = value; }
		}
		/// <summary>
		/// TimeSeg1 and TimeSeg2 are kept separately from SyncJumpWidth. Changing one never adjusts
		/// the others.
		/// </summary>
		private long? timeSeg1 = null;
		/// <summary> 
		/// Configuration of time quanta for Phase segment 1.
		/// </summary>
		public long? TimeSeg1
		{
			get { return timeSeg1; }
			set { timeSeg1 = value; }
		}
		private long? timeSeg2 = null;
		/// <summary> 
		/// Configuration of time quanta for Phase segment 2.
		/// </summary>
		public long? TimeSeg2
		{
			get { return timeSeg2; }
			set { timeSeg2 = value; }
		}

		#endregion Bit timing rules

		#region Bit timing function rules

		/// <summary>
		/// Each bound of a min/max pair is set on its own. No ordering between a minimum and its
		/// maximum is enforced here.
		/// </summary>
		private long? minNumberOfTimeQuantaPerBit = null;
		/// <summary> 
		/// Minimum number of time quanta per bit, per bus ECU for bus-wide attributes. 
		/// </summary>
		public long? MinNumberOfTimeQuantaPerBit
		{
			get { return minNumberOfTimeQuantaPerBit; }
			set { minNumberOfTimeQuantaPerBit = value; }
		}
		private long? maxNumberOfTimeQuantaPerBit = null;
		/// <summary> 
		/// Maximum number of time quanta per bit, per bus ECU for bus-wide attributes. 
		/// </summary>
		public long? MaxNumberOfTimeQuantaPerBit
		{
			get { return maxNumberOfTimeQuantaPerBit; }
			set { maxNumberOfTimeQuantaPerBit = value; }
		}
		/// <summary>
		/// Sample points are doubles, while the time quanta counts above are whole numbers.
		/// </summary>
		private double? minSamplePoint = null;
		/// <summary> 
		/// Minimum sample point, per bus ECU for bus-wide attributes.
		/// </summary>
		public double? MinSamplePoint
		{
			get { return minSamplePoint; }
			set { minSamplePoint = value; }
		}
		private double? maxSamplePoint = null;
		/// <summary> 
		/// Maximum sample point, per bus ECU for bus-wide attributes.
		/// </summary>
		public double? MaxSamplePoint
		{
			get { return maxSamplePoint; }
			set { maxSamplePoint = value; }
		}
		/// <summary>
		/// MinSyncJumpWidth and MaxSyncJumpWidth are doubles, unlike SyncJumpWidth, which is a long
		/// count of time quanta.
		/// </summary>
		private double? minSyncJumpWidth = null;
		/// <summary> 
		/// Minimum sync jump width, per bus ECU for bus-wide attributes.
		/// </summary>
		public double? MinSyncJumpWidth
		{
			get { return minSyncJumpWidth; }
			set { minSyncJumpWidth = value; }
		}
		private double? maxSyncJumpWidth = null;
		/// <summary> 
		/// Maximum sync jump width, per bus ECU for bus-wide attributes.
		/// </summary>
		public double? MaxSyncJumpWidth
		{
			get { return maxSyncJumpWidth; }
			set { maxSyncJumpWidth = value; }
		}
		#endregion Bit timing function rules

		#endregion IAbstractCanCommunicationControllerContent writeable

		#endregion IAbstractCanCommunicationControllerContent implementation
	}
	#endregion class AbstractCanCommunicationControllerContent
}
