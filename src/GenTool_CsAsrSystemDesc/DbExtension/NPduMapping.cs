/*
 * Stores the source and target N-PDUs of one mapping as plain properties. Both start null and are
 * filled separately, one per reference element, by NPduRefPopulator.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class NPduMapping : INPduMapping
    {
        private INPdu sourceNPdu;
        private INPdu targetNPdu;

        public NPduMapping()
        {
        }

        public INPdu SourceNPdu
        {
            get
            {
                return this.sourceNPdu;
            }

            set
            {
                this.sourceNPdu = value;
            }
        }

        public INPdu TargetNPdu
        {
            get
            {
                return this.targetNPdu;
            }

            set
            {
                this.targetNPdu = value;
            }
        }
    }
}
