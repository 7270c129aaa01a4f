/*
 * Fills one signal update definition, which the system manager creates when this populator is
 * built. Child element names map to reference populators for the signal I-PDU, the update
 * indication signal, system signals and system signal groups. The UPDATED-SIGNALS and
 * UPDATED-SIGNAL-GROUPS wrappers return this populator, so their reference children are dispatched
 * here too.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class SignalUpdateDefinitionPopulator : DataPopulator
	{
		#region --- publics ---

		public SignalUpdateDefinitionPopulator(ISystemManager systemManager)
		{
			// One definition is created per populator instance, before any child element is seen.
			this.currentSignalUpdateDefinition = systemManager.CreateSignalUpdateDefinition();
			this.systemManager = systemManager;
		}

		/// <summary>
		/// Exact, case-sensitive matching. Each reference element gets a new populator bound to the
		/// same definition, and unknown names go to the base class.
		/// </summary>
		public override DataPopulator GetDataPopulator(String element)
		{
			if (element == SIGNAL_I_PDU_REF)
			{
				return new SignalIPduRefPopulator(this.currentSignalUpdateDefinition, this.systemManager);
			}

			if (element == UPDATE_INDICATION_SIGNAL_REF)
			{
				return new UpdateIndicationSignalRefPopulator(this.currentSignalUpdateDefinition, this.systemManager);    
			} 

			// Wrapper elements return this populator, so SYSTEM-SIGNAL-REF children inside them
			// reach the branch below.
			if (element == UPDATED_SIGNALS)
			{
				return this;
			} 

			if (element == SYSTEM_SIGNAL_REF)
			{
				return new SystemSignalRefPopulator(this.currentSignalUpdateDefinition, this.systemManager);    
			}

            // Same pass-through for the signal group wrapper and its SYSTEM-SIGNAL-GROUP-REF
            // children.
            if (element == UPDATED_SIGNAL_GROUPS)
            {
                return this;
            }

            if (element == SYSTEM_SIGNAL_GROUP_REF)
            {
                return new SystemSignalGroupRefPopulator(this.currentSignalUpdateDefinition, this.systemManager);
            }

			return base.GetDataPopulator(element);
		}

		#endregion

		#region --- privates ---

		private const String SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";
		private const String SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";
		private const String SYSTEM_SIGNAL_GROUP_REF = "SYSTEM-SIGNAL-GROUP-REF";
		private const String UPDATED_SIGNAL_GROUPS = "UPDATED-SIGNAL-GROUPS";
		private const String UPDATED_SIGNALS = "UPDATED-SIGNALS";
		private const String UPDATE_INDICATION_SIGNAL_REF = "UPDATE-INDICATION-SIGNAL-REF";

		private readonly ISignalUpdateDefinition currentSignalUpdateDefinition;
		private readonly ISystemManager systemManager;


		#region --- UpdateIndicationSignalRefPopulator ---

		/// <summary>
		/// Resolves the value as a system signal name and stores the result as the update
		/// indication signal. A later element replaces the earlier one rather than adding to it.
		/// </summary>
		private class UpdateIndicationSignalRefPopulator : DataPopulator
		{
			public UpdateIndicationSignalRefPopulator(ISignalUpdateDefinition currentSignalUpdateDefinition, ISystemManager systemManager)
			{
				this.currentSignalUpdateDefinition = currentSignalUpdateDefinition;
				this.systemManager = systemManager;
			}

			public override String ElementValue
			{
				set 
				{
					this.currentSignalUpdateDefinition.UpdateIndicationSignal = 
						this.systemManager.GetSystemSignal(value);
				}
			}

			private readonly ISignalUpdateDefinition currentSignalUpdateDefinition;
			private readonly ISystemManager systemManager;

		}

		#endregion

		#endregion

	}
}
