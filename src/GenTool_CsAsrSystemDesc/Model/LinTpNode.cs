/*
 * LIN transport-protocol node: a plain TP node on a physical channel with a TP address. It passes
 * null for the base constructor's last argument and adds nothing.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// LIN-TP-NODE > TP-NODE
    ///  - type -
    /// </summary>
    internal class LinTpNode : TpNode, ILinTpNode
    {
        public LinTpNode(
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
