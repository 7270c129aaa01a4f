/*
 * Resolves an N-PDU reference by name through the system manager and writes it to either the
 * source or the target side of a mapping, a choice fixed at construction.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class NPduRefPopulator : DataPopulator
    {
        private readonly INPduMapping currentNPduMapping;
        private readonly ISystemManager systemManager;
        /// <summary>
        /// Defaults to the source side, but the only constructor always overwrites it.
        /// </summary>
        private readonly bool isSourceNPduRef = true;

        public NPduRefPopulator( INPduMapping currentNPduMapping, bool isSourceNPduRef, ISystemManager systemManager )
        {
            this.currentNPduMapping = currentNPduMapping;
            this.isSourceNPduRef = isSourceNPduRef;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // The two conditions are mutually exclusive, so exactly one side is written; with
                // no mapping, no lookup happens.
                if ( this.currentNPduMapping != null && this.isSourceNPduRef)
                {
                    this.currentNPduMapping.SourceNPdu = this.systemManager.GetNPdu(value);
                }
                if ( this.currentNPduMapping != null && !this.isSourceNPduRef )
                {
                    this.currentNPduMapping.TargetNPdu = this.systemManager.GetNPdu( value );
                }
            }
        }
    }
}
