/*
 * Resolves a FlexRay TP connection reference through the system manager and stores it on a TP
 * high-level routing, as the source or the target connection depending on a constructor flag.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for references to FlexRay TP connections.
	/// 
	/// </summary>
	internal class FlexrayTpConnectionRefPopulator : DataPopulator
	{
		private readonly ITpHighLevelRouting currentTpHighLevelRouting;
		private readonly ISystemManager systemManager;
		/// <summary>
		/// The initializer value is always overwritten by the constructor argument.
		/// </summary>
		private readonly bool isSourceTpConnectionRef = true;

		// Public methods

		public FlexrayTpConnectionRefPopulator(ITpHighLevelRouting currentTpHighLevelRouting, bool isSourceTpConnectionRef, ISystemManager systemManager) : base()
		{
			this.currentTpHighLevelRouting = currentTpHighLevelRouting;
			this.isSourceTpConnectionRef = isSourceTpConnectionRef;
			this.systemManager = systemManager;
		}

		// Overridden methods
		public override string ElementValue
		{
			set
			{
				// With a null routing neither branch runs and the value is dropped; the two
				// conditions exclude each other, so each value sets exactly one side.
				if (currentTpHighLevelRouting != null && isSourceTpConnectionRef)
				{
					currentTpHighLevelRouting.SourceFlexrayTpConnection = systemManager.GetFlexrayTpConnection(value);
				}
				if (currentTpHighLevelRouting != null && !isSourceTpConnectionRef)
				{
					currentTpHighLevelRouting.TargetFlexrayTpConnection = systemManager.GetFlexrayTpConnection(value);

				}
			}
		}
	}
}
