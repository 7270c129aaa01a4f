/*
 * Fills one COM signal routing that the constructor obtains from the given gateway routing.
 * GetDataPopulator binds each child populator to that routing: the ECU instance reference, and
 * cluster references for CAN, LIN and FlexRay, where true marks the source side and false the
 * target side. The SIGNAL-MAPPINGS wrapper returns this populator itself, so each nested
 * SIGNAL-MAPPING comes back here and gets its own SignalMappingPopulator. Element names must match
 * exactly, and unmatched names go to the base class.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for a COM signal routing.
	/// 
	/// </summary>
	internal class ComSignalRoutingPopulator : DataPopulator
	{
		private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";

		private const string SIGNAL_MAPPING = "SIGNAL-MAPPING";

		private const string SIGNAL_MAPPINGS = "SIGNAL-MAPPINGS";

		private const string SOURCE_CAN_CLUSTER_REF = "SOURCE-CAN-CLUSTER-REF";
		private const string SOURCE_LIN_CLUSTER_REF = "SOURCE-LIN-CLUSTER-REF";

		private const string SOURCE_FLEXRAY_CLUSTER_REF = "SOURCE-FLEXRAY-CLUSTER-REF";

		private const string TARGET_CAN_CLUSTER_REF = "TARGET-CAN-CLUSTER-REF";
		private const string TARGET_LIN_CLUSTER_REF = "TARGET-LIN-CLUSTER-REF";

		private const string TARGET_FLEXRAY_CLUSTER_REF = "TARGET-FLEXRAY-CLUSTER-REF";

		private readonly IComSignalRouting currentComSignalRouting;
		private readonly ISystemManager systemManager;

		// Public methods

		public ComSignalRoutingPopulator(IGatewayRouting currentGatewayRouting, ISystemManager systemManager) : base()
		{
			// CreateComSignalRouting is called once per populator instance, so every child
			// populator returned below writes into this same routing.
			this.currentComSignalRouting = currentGatewayRouting.CreateComSignalRouting();
			this.systemManager = systemManager;
		}

		//  Overridden methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if (element == ECU_INSTANCE_REF)
			{
				return new EcuInstanceRefPopulator(currentComSignalRouting, systemManager);

			}
			else if (element == SOURCE_CAN_CLUSTER_REF)
			{
				// Source branches pass true; the target branches below pass false to the same
				// populator types.
				return new CanClusterRefPopulator(currentComSignalRouting, true, systemManager);

			}
			else if (element == SOURCE_LIN_CLUSTER_REF)
			{
				return new LinClusterRefPopulator(currentComSignalRouting, true, systemManager);

			}
			else if (element == SOURCE_FLEXRAY_CLUSTER_REF)
			{
				return new FlexrayClusterRefPopulator(currentComSignalRouting, true, systemManager);

			}
			else if (element == TARGET_CAN_CLUSTER_REF)
			{
				return new CanClusterRefPopulator(currentComSignalRouting, false, systemManager);

			}
			else if (element == TARGET_LIN_CLUSTER_REF)
			{
				return new LinClusterRefPopulator(currentComSignalRouting, false, systemManager);

			}
			else if (element == TARGET_FLEXRAY_CLUSTER_REF)
			{
				return new FlexrayClusterRefPopulator(currentComSignalRouting, false, systemManager);

			}
			else if (element == SIGNAL_MAPPINGS)
			{
				// The wrapper carries no data of its own; returning this keeps the dispatch of its
				// children at this level.
				return this;

			}
			else if (element == SIGNAL_MAPPING)
			{
				// A new populator is made for each mapping element, and each one receives the same
				// routing.
				return new SignalMappingPopulator(currentComSignalRouting, systemManager);
			}

			return base.GetDataPopulator(element);
		}
	}
}
