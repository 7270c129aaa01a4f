/*
 * Holds a single PDU triggering reference, which is null until set and stored exactly as given by
 * the setter.
 */
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class TpPduUsage : Element, ITpPduUsage
    {
        IPduTriggering pduTriggering = null;

        public TpPduUsage(string id)
            : base(id)
        {
        }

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
