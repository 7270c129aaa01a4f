/*
 * Translates a PROCESSING text value into the SignalProcessing enum for either an I-PDU mapping or
 * a signal mapping, whichever the constructor received. Each constructor sets only one of the two
 * targets, so the other stays null and its block in the setter is skipped.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for an Signal Processing attribute.
	/// 
	/// </summary>
	internal class SignalProcessingPopulator : DataPopulator
	{
		/// <summary>
		/// Values must match these strings exactly; any other text leaves Processing unchanged.
		/// </summary>
		private const string SIGNAL_PROCESSING__DEFERED = "DEFERED";
		private const string SIGNAL_PROCESSING__IMMEDIATE = "IMMEDIATE";

		private readonly IIPduMapping currentIPduMapping;

		private readonly ISignalMapping currentSignalMapping;

		// Public methods

		public SignalProcessingPopulator(IIPduMapping currentIPduMapping) : base()
		{
			this.currentIPduMapping = currentIPduMapping;
		}

		public SignalProcessingPopulator(ISignalMapping currentSignalMapping) : base()
		{
			this.currentSignalMapping = currentSignalMapping;
		}

		// Overridden methods

		public override string ElementValue
		{
			set
			{
				// A null here means the signal-mapping constructor was used.
				if (currentIPduMapping != null)
				{
					if (value == SIGNAL_PROCESSING__DEFERED)
					{
						currentIPduMapping.Processing = SignalProcessing.Defered;

					}
					else if (value == SIGNAL_PROCESSING__IMMEDIATE)
					{
						currentIPduMapping.Processing = SignalProcessing.Immediate;
					}
				}

				if (currentSignalMapping != null)
				{
					if (value == SIGNAL_PROCESSING__DEFERED)
					{
						currentSignalMapping.Processing = SignalProcessing.Defered;

					}
					else if (value == SIGNAL_PROCESSING__IMMEDIATE)
					{
						currentSignalMapping.Processing = SignalProcessing.Immediate;
					}
				}
			}
		}
	}
}
