/*
 * Adds no state of its own; every argument goes straight to the transport-protocol node base.
 */
namespace GenTool_CsAsrSystemDesc.Model {
    internal class CanTpNode : TpNode, ICanTpNode {
        public CanTpNode(PhysicalChannel parent, string package, string shortName, string desc, ITpAddress tpAddress,
            ITpAddress tpAddressFunc)
            : base(parent, package, shortName, desc, tpAddress, tpAddressFunc) {
        }
    }
}
