/*
 * FlexRay ISO transport-protocol node: a plain TP node on a physical channel with a TP address. It
 * passes null for the base constructor's last argument and adds no members of its own.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// FLEXRAY-ISO-TP-NODE
    ///  - type -
    /// </summary>
    internal class FlexRayIsoTpNode : TpNode, IFlexRayIsoTpNode
    {
        public FlexRayIsoTpNode(
                PhysicalChannel parent,
                string package,
                string shortName,
                string desc,
                ITpAddress tpAddress
            )
            : base(parent, package, shortName, desc, tpAddress, null)
        {
        }
    }
}
