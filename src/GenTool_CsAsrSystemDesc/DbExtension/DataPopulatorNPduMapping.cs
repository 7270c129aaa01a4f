/*
 * Fills one N-PDU mapping from its element. The two reference children resolve N-PDU names through
 * the system manager and write them into the same mapping.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class NPduMappingPopulator : DataPopulator
    {
        // SingleElement INPduMapping
        private const string SOURCE_N_PDU_REF = "SOURCE-N-PDU-REF";
        private const string TARGET_N_PDU_REF = "TARGET-N-PDU-REF";
        private readonly INPduMapping currentNPduMapping;
        private readonly ISystemManager systemManager;

        /// <summary>
        /// The mapping is created by the routing object passed in, not by the system manager, which
        /// is kept only to resolve the references.
        /// </summary>
        public NPduMappingPopulator( ITpLowLevelRouting currentTpLowLevelRouting, ISystemManager systemManager )
        {
            this.currentNPduMapping = currentTpLowLevelRouting.CreateNPduMapping();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator( string element )
        {
            // Source and target use the same populator type; the bool chooses which side of the
            // mapping the resolved N-PDU is written to.
            if ( element == SOURCE_N_PDU_REF )
            {
                return new NPduRefPopulator( this.currentNPduMapping, true, this.systemManager );
            }

            if ( element == TARGET_N_PDU_REF )
            {
                return new NPduRefPopulator( this.currentNPduMapping, false, this.systemManager );
            }

            return base.GetDataPopulator( element );
        }
    }
}
