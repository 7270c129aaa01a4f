/*
 * Names a gateway and records the ECU it is assigned to, which stays null until set.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Gateway : NamedElement, IGateway
    {
        IECU ecu                                  = null;

        public Gateway(string id) : base(id) { }

        public IECU ECU
        {
            get { return ecu; }
            set { ecu = value; }
        }
    }
}
