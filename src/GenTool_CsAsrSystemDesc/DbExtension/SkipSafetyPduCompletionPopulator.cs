/*
 * Creates one skip-safety PDU completion through the system manager and sets its ECU instance.
 * ECU-INSTANCE-REF returns this populator itself, so the reference text arrives in the
 * ElementValue setter here and is resolved through the system manager.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for SAFETY-CONFIG of type SAFETY-SKIP-C.
	/// 
	/// </summary>
	internal class SkipSafetyPduCompletionPopulator : DataPopulator
	{
		private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";

		private readonly ISkipSafetyPduCompletion currentSkipSafetyPduCompletion;
		private readonly ISystemManager systemManager;

		// Public methods

		public SkipSafetyPduCompletionPopulator(ISystemManager systemManager) : base()
		{
			this.currentSkipSafetyPduCompletion = systemManager.CreateSkipSafetyPduCompletion();
			this.systemManager = systemManager;
		}

		//  Overridden methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if (element == ECU_INSTANCE_REF)
			{
				return this;

			}

			return base.GetDataPopulator(element);
		}

		public override string ElementValue
		{
			set
			{
				// Each value replaces the previous EcuInstance, so if several references arrive,
				// the last one wins.
				currentSkipSafetyPduCompletion.EcuInstance = systemManager.GetEcuInstance(value);
			}
		}
	}
}
