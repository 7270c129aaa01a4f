/*
 * Represents a subframe of a multiplexed frame together with its switch code.
 * MultiplexerData.GetSubFrame sets Parent when it attaches the subframe.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class SubFrame : NamedElement, ISubFrame
    {
        IFrame parent                             = null;
        long?  switchCode                         = null;

        public SubFrame(string id) : base(id) { }

        public IFrame Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public long? SwitchCode
        {
            get { return switchCode; }
            set { switchCode = value; }
        }
    }
}
