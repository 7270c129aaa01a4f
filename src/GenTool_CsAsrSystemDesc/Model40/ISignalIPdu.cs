using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// ISignalIPdu - base element for all types of PDUs containing I-signals: PDU
	/// description: <p>
	/// 
	/// In the vast majority of automotive systems signal information is transmitted
	/// over the network in units which are aggregated across a series of signals
	/// with similar properties or within a defined time interval.</p> <p>
	/// 
	/// This signal unit at the protocol data unit (PDU) interaction layer is
	/// represented by ISignalIPdu in the AUTOSAR metamodel.</p> <p>
	/// 
	/// An ISignalIpdu is the communication equivalent of a SystemSignal and visible
	/// at ECUs with access to bus communication. These ECU include, for example,
	/// gateways and their communication stacks, including a representation of the
	/// ISignalIpdu within the PduRouter of the communication stack. Note that
	/// ECU`s, which access signals via their representation within sender-receiver
	/// communication are excluded.</p> <p>
	/// 
	/// It is possible to specify a padding pattern for unused bits of the I-PDU.
	/// This pattern has to be applied whenever the I-PDU is transmitted. If the
	/// unusedBitPattern is 0x00 then all bits of the I-PDU that are not used to
	/// contain signal values are set to zero.</p>
	/// </summary>
	internal class ISignalIPdu : IPdu_, IISignalIPdu
	{
		/// <summary>
		/// The padding pattern is fixed at construction and has no setter.
		/// </summary>
		private readonly long unusedBitPattern;

		/// <summary>
		/// Plain bool flags default to false, while the nullable settings stay null until set.
		/// </summary>
		private bool nmMasterPdu;

		private bool txConditionPlusBOn;

		private bool txConditionPlusBAOn;

		private bool txConditionAccOn;

		private bool txConditionIg1On;

		private bool txConditionIg2On;

		private bool txConditionIgROn;

		private bool txConditionIgPOn;

		private bool txConditionSpecialOn;

		private INPdu transmitPdu;

		private IUserDefinedIPdu multiplexedIPdu;

		private Nullable<bool> checksumEnable = null;

		private Nullable<long> j2602ResponseTolerance = null;

		private Nullable<Double> gwRoutingTimeout = null;

		private Nullable<bool> pduRRoutingPathIgnore = null;

		private Nullable<bool> nmMonitoredPdu = null;

		/// <summary>
		/// Group names and the challenge, counter and response settings start as empty strings, not
		/// null.
		/// </summary>
		private string rxIPduGroup = "";

		private string txIPduGroup = "";

		private string challenge = "";

		private string counter = "";

		private Nullable<bool> resetCounter = null;

		private string response = "";

		private Nullable<bool> tripCounter = null;

		/// <summary>
		/// Signal mappings are keyed by bit position, so they enumerate in ascending key order.
		/// Group mappings carry no start position and are keyed by short name instead.
		/// </summary>
		private readonly SortedDictionary<long, ISignalToIPduMapping> allISignalToIPduMappings = new SortedDictionary<long, ISignalToIPduMapping>();

		private readonly SortedDictionary<string, ISignalToIPduMapping> allISignalGroupToIPduMappings = new SortedDictionary<string, ISignalToIPduMapping>();

		/// <summary>
		/// Timing specifications in creation order; more than one may exist.
		/// </summary>
		private readonly List<IPduTiming> allIPduTimingSpecifications = new List<IPduTiming>();

		public ISignalIPdu(string package, string shortName, string suffix, string desc, long length, long unusedBitPattern) : base(package, shortName, suffix, desc, length)
		{
			this.unusedBitPattern = unusedBitPattern;
		}

		/// <!-- method implementation IISignalIPdu -->
		public long UnusedBitPattern
		{
			get
			{
				return unusedBitPattern;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<bool> ChecksumEnable
		{
			get
			{
				return checksumEnable;
			}
			set
			{
				checksumEnable = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<long> J2602ResponseTolerance
		{
			get
			{
				return j2602ResponseTolerance;
			}
			set
			{
				j2602ResponseTolerance = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<Double> GwRoutingTimeout
		{
			get
			{
				return gwRoutingTimeout;
			}
			set
			{
				gwRoutingTimeout = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<bool> PduRRoutingPathIgnore
		{
			get
			{
				return pduRRoutingPathIgnore;
			}
			set
			{
				pduRRoutingPathIgnore = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool NmMasterPdu
		{
			get
			{
				return nmMasterPdu;
			}
			set
			{
				nmMasterPdu = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<bool> NmMonitoredPdu
		{
			get
			{
				return nmMonitoredPdu;
			}
			set
			{
				nmMonitoredPdu = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionPlusBOn
		{
			get
			{
				return txConditionPlusBOn;
			}
			set
			{
				txConditionPlusBOn = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionPlusBAOn
		{
			get
			{
				return txConditionPlusBAOn;
			}
			set
			{
				txConditionPlusBAOn = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionAccOn
		{
			get
			{
				return txConditionAccOn;
			}
			set
			{
				txConditionAccOn = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionIg1On
		{
			get
			{
				return txConditionIg1On;
			}
			set
			{
				txConditionIg1On = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionIg2On
		{
			get
			{
				return txConditionIg2On;
			}
			set
			{
				txConditionIg2On = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionIgROn
		{
			get
			{
				return txConditionIgROn;
			}
			set
			{
				txConditionIgROn = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionIgPOn
		{
			get
			{
				return txConditionIgPOn;
			}
			set
			{
				txConditionIgPOn = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public bool TxConditionSpecialOn
		{
			get
			{
				return txConditionSpecialOn;
			}
			set
			{
				txConditionSpecialOn = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public string RxIPduGroup
		{
			get
			{
				return rxIPduGroup;
			}
			set
			{
				rxIPduGroup = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public string TxIPduGroup
		{
			get
			{
				return txIPduGroup;
			}
			set
			{
				txIPduGroup = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public INPdu TransmitPdu
		{
			get
			{
				return transmitPdu;
			}
			set
			{
				transmitPdu = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public IUserDefinedIPdu MultiplexedIPdu
		{
			get
			{
				return multiplexedIPdu;
			}
			set
			{
				multiplexedIPdu = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public string Challenge
		{
			get
			{
				return challenge;
			}
			set
			{
				challenge = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public string Counter
		{
			get
			{
				return counter;
			}
			set
			{
				counter = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<bool> ResetCounter
		{
			get
			{
				return resetCounter;
			}
			set
			{
				resetCounter = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public string Response
		{
			get
			{
				return response;
			}
			set
			{
				response = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public Nullable<bool> TripCounter
		{
			get
			{
				return tripCounter;
			}
			set
			{
				tripCounter = value;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public IISignalToIPduMapping CreateISignalToIPduMapping(string shortName, string desc, IISignal iSignal, ByteOrder packingByteOrder, long startPosition, Nullable<long> updateIndicationBitPosition)
		{
			// A start position already in use is not rejected: the key moves up to the next free
			// position. With keys 8 and 9 taken, a request for 8 is stored under key 10, while the
			// mapping itself still records 8.
			long newStartPosition = startPosition;
			ISignalToIPduMapping sTIM;
			while (allISignalToIPduMappings.TryGetValue(newStartPosition, out sTIM))
			{
				newStartPosition++;
			}

			sTIM = new ISignalToIPduMapping(this, Package, shortName, desc, iSignal, packingByteOrder, startPosition, updateIndicationBitPosition);
			allISignalToIPduMappings.Add(newStartPosition, sTIM);
			return sTIM;
		}

		/// <!-- method implementation IISignalIPdu -->
		public IISignalToIPduMapping CreateISignalToIPduMapping(string shortName, string desc, IISignalGroup iSignalGroup, Nullable<long> updateIndicationBitPosition)
		{
			ISignalToIPduMapping sTIM;
			// Group mappings are unique by short name; a duplicate returns null and leaves the
			// existing mapping in place.
			if (allISignalGroupToIPduMappings.TryGetValue(shortName, out sTIM))
			{
				return null;
			}

			sTIM = new ISignalToIPduMapping(this, Package, shortName, desc, iSignalGroup, updateIndicationBitPosition);
			allISignalGroupToIPduMappings.Add(shortName, sTIM);
			return sTIM;
		}

		/// <!-- method implementation IISignalIPdu -->
		public IISignalToIPduMapping GetISignalToIPduMapping(string shortName)
		{
			// Signal mappings are searched first, in key order, so a signal mapping wins over a
			// group mapping with the same short name. Returns null when neither matches.
			foreach (KeyValuePair<long, ISignalToIPduMapping> assoc in allISignalToIPduMappings)
			{
				if (assoc.Value.ShortName == shortName)
				{
					return assoc.Value;
				}
			}

			ISignalToIPduMapping sTIM;
			allISignalGroupToIPduMappings.TryGetValue(shortName, out sTIM);
			return sTIM;
		}

		/// <!-- method implementation IISignalIPdu -->
		public IISignalToIPduMapping GetISignalToIPduMapping(long startPosition)
		{
			ISignalToIPduMapping sTIM;
			// Looks up the dictionary key, which after a collision can differ from the mapping's
			// own start position; returns null if absent.
			allISignalToIPduMappings.TryGetValue(startPosition, out sTIM);
			return sTIM;
		}

		/// <!-- method implementation IISignalIPdu -->
		public List<IISignalToIPduMapping> ISignalToIPduMappings
		{
			get
			{
				// Fresh list with signal mappings by ascending key first, then group mappings by
				// name.
				List<IISignalToIPduMapping> result = new List<IISignalToIPduMapping>();
				foreach (KeyValuePair<long, ISignalToIPduMapping> assoc in allISignalToIPduMappings)
				{
					result.Add(assoc.Value);
				}

				foreach (KeyValuePair<string, ISignalToIPduMapping> assoc in allISignalGroupToIPduMappings)
				{
					result.Add(assoc.Value);
				}

				return result;
			}
		}

		/// <!-- method implementation IISignalIPdu -->
		public IIPduTiming CreateIPduTimingSpecification()
		{
			// Always appends a new timing and never reuses an existing one.
			IPduTiming iPT = new IPduTiming(this);
			allIPduTimingSpecifications.Add(iPT);
			return iPT;
		}

		/// <!-- method implementation IISignalIPdu -->
		public List<IIPduTiming> IPduTimingSpecifications
		{
			get
			{
				List<IIPduTiming> result = new List<IIPduTiming>();
				foreach (IPduTiming iPT in allIPduTimingSpecifications)
				{
					result.Add(iPT);
				}

				return result;
			}
		}
	}
}
