/*
 * Fills one LIN TP connection from its element, creating the connection through the system
 * manager. The cluster and slave references resolve through their own populators. The two PDU
 * references share DcmIPduRefPopulator, with a flag telling data from flow control.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class LinTpConnectionPopulator : IdentifierPopulator
    {
        private const string LIN_CLUSTER_REF = "LIN-CLUSTER-REF";
        private const string LIN_SLAVE_REF = "LIN-SLAVE-REF";
        private const string DATA_PDU_REF = "DATA-PDU-REF";
        private const string FLOW_CONTROL_PDU_REF = "FLOW-CONTROL-PDU-REF";
        private ILinTpConnection currentLinTpConnection;
        private readonly ISystemManager systemManager;

        public LinTpConnectionPopulator( ISystemManager systemManager )
        {
            this.currentLinTpConnection = systemManager.CreateLinTpConnection();
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Exposes the connection as an IIdentifiable. The setter casts, so any value that is not
        /// an ILinTpConnection throws InvalidCastException, and child populators created after a
        /// swap bind to the new object.
        /// </summary>
        public override IIdentifiable CurrentIdentifiable
        {
            get
            {
                return this.currentLinTpConnection;
            }
            set
            {
                this.currentLinTpConnection = (ILinTpConnection)value;
            }
        }

        public override DataPopulator GetDataPopulator( string element )
        {
            if ( element == LIN_CLUSTER_REF )
            {
                return new LinClusterRefPopulator(this.currentLinTpConnection, this.systemManager);
            }

            if ( element == LIN_SLAVE_REF )
            {
                return new EcuInstanceRefPopulator(this.currentLinTpConnection, this.systemManager);
            }

            if ( element == DATA_PDU_REF )
            {
                // true selects the data PDU side and false, below, the flow-control side.
                return new DcmIPduRefPopulator( this.currentLinTpConnection, true, this.systemManager );
            }

            if ( element == FLOW_CONTROL_PDU_REF )
            {
                return new DcmIPduRefPopulator( this.currentLinTpConnection, false, this.systemManager );
            }

            return base.GetDataPopulator( element );
        }
    }
}
