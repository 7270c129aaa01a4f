/*
 * Fills one PDU-R message routing that the constructor obtains from the given gateway routing.
 * GetDataPopulator binds every child populator to that routing: the ECU instance reference, and
 * cluster references for CAN, LIN, J1939 and FlexRay, where true marks the source side and false
 * the target side. The I-PDU-MAPPINGS wrapper returns this populator, so each nested I-PDU-MAPPING
 * element comes back here and creates its own IPduMappingPopulator. Element names are compared
 * exactly, and anything unmatched goes to the base class.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for a PDU-R message routing.
	/// 
	/// </summary>
	internal class PduRMessageRoutingPopulator : DataPopulator
	{
		private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";

		private const string I_PDU_MAPPING = "I-PDU-MAPPING";

		private const string I_PDU_MAPPINGS = "I-PDU-MAPPINGS";

		private const string SOURCE_CAN_CLUSTER_REF = "SOURCE-CAN-CLUSTER-REF";
		private const string SOURCE_LIN_CLUSTER_REF = "SOURCE-LIN-CLUSTER-REF";
		private const string SOURCE_J1939_CLUSTER_REF = "SOURCE-J1939-CLUSTER-REF";

		private const string SOURCE_FLEXRAY_CLUSTER_REF = "SOURCE-FLEXRAY-CLUSTER-REF";

		private const string TARGET_CAN_CLUSTER_REF = "TARGET-CAN-CLUSTER-REF";
		private const string TARGET_LIN_CLUSTER_REF = "TARGET-LIN-CLUSTER-REF";
		private const string TARGET_J1939_CLUSTER_REF = "TARGET-J1939-CLUSTER-REF";

		private const string TARGET_FLEXRAY_CLUSTER_REF = "TARGET-FLEXRAY-CLUSTER-REF";

		private readonly IPduRMessageRouting currentPduRMessageRouting;
		private readonly ISystemManager systemManager;

		// Public methods

		public PduRMessageRoutingPopulator(IGatewayRouting currentGatewayRouting, ISystemManager systemManager) : base()
		{
			// The routing is obtained once here, so all the reference and mapping populators
			// returned below write into the same routing.
			this.currentPduRMessageRouting = currentGatewayRouting.CreatePduRMessageRouting();
			this.systemManager = systemManager;
		}

		//  Overridden methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if (element == ECU_INSTANCE_REF)
			{
				return new EcuInstanceRefPopulator(currentPduRMessageRouting, systemManager);

			}
			else if (element == SOURCE_CAN_CLUSTER_REF)
			{
				return new CanClusterRefPopulator(currentPduRMessageRouting, true, systemManager);

			}
			else if (element == SOURCE_LIN_CLUSTER_REF)
			{
				return new LinClusterRefPopulator(currentPduRMessageRouting, true, systemManager);

			}
			else if (element == SOURCE_J1939_CLUSTER_REF)
			{
				return new J1939ClusterRefPopulator(currentPduRMessageRouting, true, systemManager);

			}
			else if (element == SOURCE_FLEXRAY_CLUSTER_REF)
			{
				return new FlexrayClusterRefPopulator(currentPduRMessageRouting, true, systemManager);

			}
			else if (element == TARGET_CAN_CLUSTER_REF)
			{
				return new CanClusterRefPopulator(currentPduRMessageRouting, false, systemManager);

			}
			else if (element == TARGET_LIN_CLUSTER_REF)
			{
				return new LinClusterRefPopulator(currentPduRMessageRouting, false, systemManager);

			}
			else if (element == TARGET_J1939_CLUSTER_REF)
			{
				return new J1939ClusterRefPopulator(currentPduRMessageRouting, false, systemManager);

			}
			else if (element == TARGET_FLEXRAY_CLUSTER_REF)
			{
				return new FlexrayClusterRefPopulator(currentPduRMessageRouting, false, systemManager);

			}
			else if (element == I_PDU_MAPPINGS)
			{
				// The wrapper carries no data of its own; returning this keeps the dispatch of its
				// children at this level.
				return this;

			}
			else if (element == I_PDU_MAPPING)
			{
				// Each I-PDU-MAPPING element gets a new populator, and each of those calls
				// CreateIPduMapping on the routing once in its constructor.
				return new IPduMappingPopulator(currentPduRMessageRouting, systemManager);

			}

			return base.GetDataPopulator(element);
		}
	}
}
