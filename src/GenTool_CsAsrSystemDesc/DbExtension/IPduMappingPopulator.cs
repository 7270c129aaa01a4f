/*
 * Fills one I-PDU mapping that the chosen constructor obtains from either a PDU-R or a COM message
 * routing. GetDataPopulator gives PROCESSING, ROUTE-DLC and SEND-TYPE to value populators and the
 * two I-PDU references to SignalIPduRefPopulator with a source flag. The four signal-list wrapper
 * elements return this populator after setting sourceSignals and excludeSignals, and each later
 * SYSTEM-SIGNAL-REF copies both flags into a new SystemSignalRefPopulator. Element order therefore
 * matters: a signal reference is classified by the most recent wrapper element seen before it.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for an IPdu Mapping.
	/// 
	/// </summary>
	internal class IPduMappingPopulator : DataPopulator
	{
		/// <summary>
		/// Maps SEND-TYPE text onto SignalSendType; a value matching none of the five strings
		/// leaves the mapping's send type unchanged.
		/// </summary>
		private class SendTypePopulator : DataPopulator
		{
			private const string SIGNAL_SEND_TYPE__CYCLIC = "CYCLIC";
			private const string SIGNAL_SEND_TYPE__ON_WRITE = "ON-WRITE";
			private const string SIGNAL_SEND_TYPE__ON_WRITE_WITH_REPETITION = "ON-WRITE-WITH-REPETITION";

			private const string SIGNAL_SEND_TYPE__ON_CHANGE = "ON-CHANGE";
			private const string SIGNAL_SEND_TYPE__ON_CHANGE_WITH_REPETITION = "ON-CHANGE-WITH-REPETITION";

			private readonly IIPduMapping currentIPduMapping;

			public SendTypePopulator(IIPduMapping currentIPduMapping) : base()
			{
				this.currentIPduMapping = currentIPduMapping;
			}

			public override string ElementValue
			{
				set
				{
					// String equality here is exact and case-sensitive, so "cyclic" in lower case
					// matches nothing.
					if (value == SIGNAL_SEND_TYPE__CYCLIC)
					{
						currentIPduMapping.SendType = SignalSendType.Cyclic;

					}
					else if (value == SIGNAL_SEND_TYPE__ON_WRITE)
					{
						currentIPduMapping.SendType = SignalSendType.OnWrite;

					}
					else if (value == SIGNAL_SEND_TYPE__ON_WRITE_WITH_REPETITION)
					{
						currentIPduMapping.SendType = SignalSendType.OnWriteWithRepetition;

					}
					else if (value == SIGNAL_SEND_TYPE__ON_CHANGE)
					{
						currentIPduMapping.SendType = SignalSendType.OnChange;

					}
					else if (value == SIGNAL_SEND_TYPE__ON_CHANGE_WITH_REPETITION)
					{
						currentIPduMapping.SendType = SignalSendType.OnChangeWithRepetition;
					}
				}
			}
		}

		private const string PROCESSING = "PROCESSING";

		private const string ROUTE_DLC = "ROUTE-DLC";

		private const string SEND_TYPE = "SEND-TYPE";

		private const string SOURCE_EXCLUDE_SIGNALS = "SOURCE-EXCLUDE-SIGNALS";

		private const string SOURCE_I_PDU_REF = "SOURCE-I-PDU-REF";

		private const string SOURCE_SIGNALS = "SOURCE-SIGNALS";

		private const string SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";

		private const string TARGET_EXCLUDE_SIGNALS = "TARGET-EXCLUDE-SIGNALS";

		private const string TARGET_I_PDU_REF = "TARGET-I-PDU-REF";

		private const string TARGET_SIGNALS = "TARGET-SIGNALS";

		private readonly IIPduMapping currentIPduMapping;

		/// <summary>
		/// Both flags start true, so a SYSTEM-SIGNAL-REF arriving before any wrapper element is
		/// treated as if it sat under SOURCE-EXCLUDE-SIGNALS.
		/// </summary>
		private bool sourceSignals = true;
		private readonly ISystemManager systemManager;
		private bool excludeSignals = true;

		// Public methods

		public IPduMappingPopulator(IPduRMessageRouting currentPduRMessageRouting, ISystemManager systemManager) : base()
		{
			this.currentIPduMapping = currentPduRMessageRouting.CreateIPduMapping();
			this.systemManager = systemManager;
		}

		/// <summary>
		/// The two constructors differ only in which routing creates the mapping; everything after
		/// this works on the IIPduMapping alone.
		/// </summary>
		public IPduMappingPopulator(IComMessageRouting currentComMessageRouting, ISystemManager systemManager) : base()
		{
			this.currentIPduMapping = currentComMessageRouting.CreateIPduMapping();
			this.systemManager = systemManager;
		}

		//  Overridden methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if (element == PROCESSING)
			{
				return new SignalProcessingPopulator(currentIPduMapping);

			}
			else if (element == ROUTE_DLC)
			{
				return new RouteDlcPopulator(currentIPduMapping);

			}
			else if (element == SEND_TYPE)
			{
				return new SendTypePopulator(currentIPduMapping);

			}
			else if (element == SOURCE_I_PDU_REF)
			{
				return new SignalIPduRefPopulator(currentIPduMapping, true, systemManager);

			}
			else if (element == SOURCE_SIGNALS)
			{
				// Each wrapper sets both flags, so no state carries over from an earlier wrapper:
				// after TARGET-EXCLUDE-SIGNALS then SOURCE-SIGNALS, the flags become true and
				// false, and later references count as included source signals.
				sourceSignals = true;
				excludeSignals = false;

				return this;

			}
			else if (element == SOURCE_EXCLUDE_SIGNALS)
			{
				sourceSignals = true;
				excludeSignals = true;

				return this;

			}
			else if (element == TARGET_I_PDU_REF)
			{
				return new SignalIPduRefPopulator(currentIPduMapping, false, systemManager);

			}
			else if (element == TARGET_SIGNALS)
			{
				sourceSignals = false;
				excludeSignals = false;

				return this;

			}
			else if (element == TARGET_EXCLUDE_SIGNALS)
			{
				sourceSignals = false;
				excludeSignals = true;

				return this;
			}
			else if (element == SYSTEM_SIGNAL_REF)
			{
				// The flags are copied when the child is created, so a later wrapper element does
				// not affect populators already handed out.
				return new SystemSignalRefPopulator(currentIPduMapping, sourceSignals, excludeSignals, systemManager);
			}

			return base.GetDataPopulator(element);
		}
	}
}
