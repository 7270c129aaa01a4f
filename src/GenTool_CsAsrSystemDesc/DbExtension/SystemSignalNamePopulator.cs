/*
 * Fills one system signal name record, created through the system manager when the populator is
 * built, from three children. The signal I-PDU and system signal references are each resolved
 * through the system manager by their own populators, and SHORT-NAME supplies the name.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SystemSignalNamePopulator : DataPopulator
    {
        // Element ISystemSignalName
        private const string SHORT_NAME = "SHORT-NAME";
        // SingleElement ISystemSignalName
        private const string SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";
        private const string SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";
        private readonly ISystemSignalName currentSystemSignalName;
        private readonly ISystemManager systemManager;

        public SystemSignalNamePopulator(ISystemManager systemManager)
        {
            this.currentSystemSignalName = systemManager.CreateSystemSignalName();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator( string element )
        {
            // Both reference populators are built with this record, so their ElementValue setters
            // take the single-owner branch that assigns SignalIPdu or SystemSignal.
            if ( element == SIGNAL_I_PDU_REF )
            {
                return new SignalIPduRefPopulator( this.currentSystemSignalName, this.systemManager );
            }

            if ( element == SYSTEM_SIGNAL_REF )
            {
                return new SystemSignalRefPopulator( this.currentSystemSignalName, this.systemManager );
            }

            if ( element == SHORT_NAME )
            {
                return new NamingShortNamePopulator( this.currentSystemSignalName );
            }

            return base.GetDataPopulator( element );
        }
    }
}
