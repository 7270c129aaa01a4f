/*
 * Wraps a single nullable signal type kind, which stays null until assigned through Type.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class SignalType : ISignalType
    {
        SignalTypeType? signalTypeType          = null;

        public SignalType() { }

        public SignalTypeType? Type
        {
            get { return signalTypeType; }
            set { signalTypeType = value; }
        }
    }
}
