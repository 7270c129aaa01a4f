/*
 * Associates a TpFcPduUsage element, identified by id, with a single PDU triggering, which remains
 * null until a caller assigns it.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class TpFcPduUsage : Element, ITpFcPduUsage
    {
        private IPduTriggering pduTriggering;

        public TpFcPduUsage(string id) : base(id) {}

        public IPduTriggering PduTriggering
        {
            get
            {
                return pduTriggering;
            }
            set
            {
                pduTriggering = value;
            }
        }
    }
}
