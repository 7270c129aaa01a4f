/*
 * Reads one transport protocol ECU entry of a TP configuration. The ID attribute picks the entry
 * from the configuration, marks it resolved and exposes it as CurrentObject. After that,
 * CYCLE-TIME-MAIN-FUNCTION is stored as text, and ECU-REF is handed to an ECURefPopulator together
 * with the SystemManager.
 */
#region
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;
#endregion

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class TpEcuPopulator : ObjectPopulator
	{
		#region Constants

		private const string CYCLE_TIME_MAIN_FUNCTION = "CYCLE-TIME-MAIN-FUNCTION";

		private const string ECU_REF = "ECU-REF";

		#endregion

		/// <summary>
		/// Static and looked up once, from the runtime type of the first resolved entry.
		/// </summary>
		private static PropertyInfo PROP_CYCLE_TIME_MAIN_FUNCTION;

		private readonly ITpConfig currentTpConfig;

		private ITpEcu currentTpEcu;

		private readonly SystemManager systemManager;

		public TpEcuPopulator(ITpConfig currentTpConfig, SystemManager systemManager)
		{
			this.currentTpConfig = currentTpConfig;
			this.systemManager = systemManager;
		}

		#region Properties

		protected override INamedElement CurrentObject
		{
			get { return currentTpEcu; }
		}

		public override string AttributeValue
		{
			set
			{
				if ( attribute == ID )
				{
					currentTpEcu = currentTpConfig.GetTpEcu(value);
					currentTpEcu.SetResolved();
					if ( PROP_CYCLE_TIME_MAIN_FUNCTION != null )
					{
						return;
					}

					PROP_CYCLE_TIME_MAIN_FUNCTION = currentTpEcu.GetType()
						.GetProperty("CycleTimeMainFunction");
				}
				else if ( currentTpEcu != null )
				{
					// Attributes that arrive before the ID are not forwarded, since there is no
					// entry to receive them.
					base.AttributeValue = value;
				}
			}
		}

                #endregion

		#region Methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if ( currentTpEcu == null )
			{
				return null;
			}

			if ( element == CYCLE_TIME_MAIN_FUNCTION )
			{
				return new StringValuePopulator(currentTpEcu, PROP_CYCLE_TIME_MAIN_FUNCTION);
			}

			if ( element == ECU_REF )
			{
				return new ECURefPopulator(currentTpEcu, systemManager);
			}

			return base.GetDataPopulator(element);
		}

		#endregion
	}
}
