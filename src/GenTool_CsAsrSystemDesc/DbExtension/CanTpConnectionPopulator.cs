/*
 * Builds one CAN TP connection through the system manager when constructed and gives its child
 * elements to sub-populators that fill its cluster and PDU references. Every child populator it
 * creates shares that one connection object. SHORT-NAME and any other unmatched element go to the
 * identifier base class, which reads the connection through CurrentIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for a Can TP Connection.
	/// 
	/// </summary>
	internal class CanTpConnectionPopulator : IdentifierPopulator
	{
		private const string CAN_CLUSTER_REF = "CAN-CLUSTER-REF";
		private const string DATA_PDU_REF = "DATA-PDU-REF";

		private const string FLOW_CONTROL_PDU_REF = "FLOW-CONTROL-PDU-REF";

		private ICanTpConnection currentCanTpConnection;
		private readonly ISystemManager systemManager;

		// Public methods

		public CanTpConnectionPopulator(ISystemManager systemManager) : base()
		{
			// The connection is created here rather than on first use, so each populator instance
			// starts out holding its own new connection even if no child element ever arrives.
			this.currentCanTpConnection = systemManager.CreateCanTpConnection();
			this.systemManager = systemManager;
		}

		//  Overridden methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if (element == CAN_CLUSTER_REF)
			{
				return new CanClusterRefPopulator(currentCanTpConnection, systemManager);

			}
			else if (element == DATA_PDU_REF)
			{
				// The flag is true for the data PDU reference; the flow-control branch below
				// passes false to the same populator type.
				return new DcmIPduRefPopulator(currentCanTpConnection, true, systemManager);

			}
			else if (element == FLOW_CONTROL_PDU_REF)
			{
				return new DcmIPduRefPopulator(currentCanTpConnection, false, systemManager);

			}

			return base.GetDataPopulator(element);
		}

		public override IIdentifiable CurrentIdentifiable
		{
			get
			{
				return currentCanTpConnection;
			}
			set
			{
				// A non-null value of any other type throws InvalidCastException at this cast.
				currentCanTpConnection = (ICanTpConnection)value;
			}
		}
	}
}
