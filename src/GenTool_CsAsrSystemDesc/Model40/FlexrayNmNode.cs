/*
 * FlexRay network-management node that adds nothing to NmNode and passes every constructor
 * argument straight through to it.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayNmNode : NmNode, IFlexrayNmNode
    {
        public FlexrayNmNode(NmCluster parent, string package, string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu)
            : base(parent, package, shortName, desc, controller, nmIfEcu)
        {
        }
    }
}
