using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class FlexrayTpConnectionControl
	/// <summary>
	/// Implementation of interface <see cref="IFlexrayTpConnectionControl"/>
	/// </summary>
	internal class FlexrayTpConnectionControl : Identifiable, IFlexrayTpConnectionControl
	{
		#region variables

		/// <summary>
		/// This holds the ECUs registered for this control. It is filled only through RegisterEcu.
		/// </summary>
		private readonly Extractable extractable;
		// parent
		private readonly FlexrayTpConfig parent;

		#region identity 

		#endregion 

		#region ECUC Parameters
		/// <summary>
		/// All ECUC parameters are readonly and are set once in the constructor, with null meaning
		/// not given. Changing one needs a new object, and FlexrayTpConfig rejects a second control
		/// with the same short name.
		/// </summary>
		private readonly TpAckType? ackType = null;
		private readonly long? maxAr = null;
		private readonly long? maxAs = null;
		private readonly long? maxBufferSize = null;
		private readonly long? maxFcWait = null;
		private readonly long? maxFrIf = null;
		private readonly long? maxNumberOfNPduPerCycle = null;
		private readonly long? maxRetries = null;
		private readonly long? separationCycleExponent = null;
		/// <summary>
		/// The long fields hold counts and sizes. The double fields from here on hold times.
		/// </summary>
		private readonly double? timeBr = null;
		private readonly double? timeBuffer = null;
		private readonly double? timeFrIf = null;
		private readonly double? timeoutAr = null;
		private readonly double? timeoutAs = null;
		private readonly double? timeoutBs = null;
		private readonly double? timeoutCr = null;
		#endregion ECUC Parameters
		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="FlexrayTpConnectionControl"/>.
		/// </summary>
		public FlexrayTpConnectionControl(FlexrayTpConfig parent,
			string package, string shortName, string desc,
			TpAckType? ackType, 
			long? maxAr, long? maxAs,
			long? maxBufferSize, long? maxFcWait,
			long? maxFrIf,
			long? maxNumberOfNPduPerCycle,
			long? maxRetries, long? separationCycleExponent,
			double? timeBr, double? timeBuffer,
			double? timeFrIf,
			double? timeoutAr, double? timeoutAs, double? timeoutBs, double? timeoutCr 
		)
		: base(package, shortName, desc)
		{
			this.extractable = new Extractable();

			// Parent is the config that created this control. The constructor does not check it
			// for null.
			this.parent = parent;

			this.ackType = ackType;
			this.maxAr = maxAr;
			this.maxAs = maxAs;
			this.maxBufferSize = maxBufferSize;
			this.maxFcWait = maxFcWait;
			this.maxFrIf = maxFrIf;
			this.maxNumberOfNPduPerCycle = maxNumberOfNPduPerCycle;
			this.maxRetries = maxRetries;
			this.separationCycleExponent = separationCycleExponent;
			this.timeBr = timeBr;
			this.timeBuffer = timeBuffer;
			this.timeFrIf = timeFrIf;
			this.timeoutAr = timeoutAr;
			this.timeoutAs = timeoutAs;
			this.timeoutBs = timeoutBs;
			this.timeoutCr = timeoutCr;
		}
		#endregion constructor

		#region IFlexrayTpConnectionControl implementation
		#region IExtractable implementation 
		/// <summary>
		/// Register the ECU instance defined by input parameter.
		/// </summary>
		/// <param name="ecuInstance">instance to be registered</param>
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			// Registration is delegated to Extractable, which decides how duplicates are handled.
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

		#region IFlexrayTpConnectionControl readonly

		/// <summary> 
		/// parent
		/// </summary>
		public IFlexrayTpConfig Parent
		{
			// This returns the creating config through its interface type.
			get	{ return this.parent; }
		}

		#region ECUC Parameter

		/// <summary> 
		/// This parameter defines how the acknowledgment of a Tp_Transmit is handled either immediately or at the end of a block.
		/// </summary>
		public TpAckType? AckType
		{
			// Null means the acknowledgement type was not configured.
			get { return this.ackType; }
		}

		/// <summary> 
		/// This parameter defines the maximum number of data frames that can occur between two consecutive flow control frames, reception does not set it a limit.
		/// </summary>
		public long? MaxAr
		{
			// MaxAr and MaxAs share the same summary text, but they are separate values taken from
			// separate constructor arguments.
			get { return this.maxAr; }
		}

		/// <summary> 
		/// This parameter defines the maximum number of data frames that can occur between two consecutive flow control frames, reception does not set it a limit.
		/// </summary>
		public long? MaxAs
		{
			get { return this.maxAs; }
		}

		/// <summary> 
		/// This parameter defines the maximal number of octets that are available per connection for the reception/transmission and scheduling.
		/// </summary>
		public long? MaxBufferSize
		{
			get { return this.maxBufferSize; }
		}

		/// <summary> 
		/// This parameter defines the maximal time the CM waits for a timeout only in acknowledged transmission mode.
		/// </summary>
		public long? MaxFcWait
		{
			// MaxFcWait is a long, although its summary describes a time. The other time values in
			// this class are doubles.
			get { return this.maxFcWait; }
		}

		/// <summary> 
		/// This parameter defines the length of the FIFO in the interface FR_IF, this is used to calculate the required periodicity.
		/// </summary>
		public long? MaxFrIf
		{
			get { return this.maxFrIf; }
		}

		/// <summary> 
		/// This parameter defines the maximal number of N-PDUs that can be transmitted within one segment.
		/// </summary>
		public long? MaxNumberOfNPduPerCycle
		{
			get { return this.maxNumberOfNPduPerCycle; }
		}

		/// <summary> 
		/// This parameter defines the maximal number of retransmissions done by the sender, if no or a negative flow control occurs. The CM counts for each transmission attempt if the MaxRetries are not exhaustively used.
		/// </summary>
		public long? MaxRetries
		{
			get { return this.maxRetries; }
		}

		/// <summary> 
		/// This parameter defines the periodicity of a connection with respect to the FlexRay and AUTOSAR cycle.
		/// </summary>
		public long? SeparationCycleExponent
		{
			// The exponent is returned exactly as given, with no range check.
			get { return this.separationCycleExponent; }
		}

		/// <summary> 
		/// This parameter defines the minimal difference for actual simulation time, to be respected as time base for the simulation.
		/// </summary>
		public double? TimeBr
		{
			get { return this.timeBr; }
		}

		/// <summary> 
		/// This parameter gives the maximal time between the request for transmission of a data buffer (PduCountForSendo, e.g. Up-layer sending cycle) and the message transmission on the bus or the copying into FR buffers, if in sync with the FlexRay bus. Therefore it has to be at least one AUTOSAR cycle for simulation purposes.
		/// </summary>
		public double? TimeBuffer
		{
			get { return this.timeBuffer; }
		}

		/// <summary> 
		/// This parameter gives the maximal time between the request for transmission of a FR_IF period and the message transmission on the FlexRay bus or the copying into the FR_IF buffer (limited by the length of the FIFO in FR_IF. A period is related to 1 FlexRay cycle.
		/// </summary>
		public double? TimeFrIf
		{
			get { return this.timeFrIf; }
		}

		/// <summary> 
		/// This parameter defines the time before an expected acknowledgement has to be received at the receiver. For the first acknowledgement in block mode and for the acknowledgement in packet mode a supervision timer is configured with the value of this parameter. The timeout is used by the sender.
		/// </summary>
		public double? TimeoutAr
		{
			// The four timeouts are independent nullable doubles, and none is derived from
			// another.
			get { return this.timeoutAr; }
		}

		/// <summary> 
		/// This parameter defines the time before an expected acknowledgement has to be recceived at the sender. A supervision timer is configured with the value of this parameter. The timeout is used by the sender.
		/// </summary>
		public double? TimeoutAs
		{
			get { return this.timeoutAs; }
		}

		/// <summary> 
		/// This parameter defines the time before sending a flow control at the receiver. A supervision timer is configured with the value of this parameter. The timeout is used by the receiver.
		/// </summary>
		public double? TimeoutBs
		{
			get { return this.timeoutBs; }
		}

		/// <summary> 
		/// This parameter defines the time before an expected consecutive frame has to be received at the receiver. A supervision timer is configured with the value of this parameter. The timeout is used by the receiver.
		/// </summary>
		public double? TimeoutCr
		{
			get { return this.timeoutCr; }
		}
		#endregion ECUC Parameter
		#endregion IFlexrayTpConnectionControl readonly

		#endregion IFlexrayTpConnectionControl implementation
	}
	#endregion class FlexrayTpConnectionControl
}
