/*
 * Points a static PDU instance, identified by id, at the PDU it carries; the reference is null
 * until set.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class StaticPduInstance : Element, IStaticPduInstance
    {
        IPdu pdu                                  = null;

        public StaticPduInstance(string id) : base(id) { }

        public IPdu Pdu
        {
            get { return pdu; }
            set { pdu = value; }
        }
    }
}
