/*
 * Pairs a PDU with an optional switch code. Both start null and are stored as given, so a null
 * SwitchCode means no code was set, which is distinct from a code of 0.
 */
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class SwitchedPduInstance : Element, ISwitchedPduInstance
    {
        private IPdu pdu = null;
        private long? switchCode = null;

        public SwitchedPduInstance(string id)
            : base(id)
        {
        }

        public IPdu Pdu
        {
            get
            {
                return pdu;
            }
            set
            {
                pdu = value;
            }
        }

        public long? SwitchCode
        {
            get
            {
                return switchCode;
            }
            set
            {
                switchCode = value;
            }
        }
    }
}
