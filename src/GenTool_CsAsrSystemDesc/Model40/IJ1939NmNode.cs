/*
 * Describes a J1939 NM node with a settable commanded-name option and a node name object produced
 * by CreateNodeName.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   J1939NmNode
     * 
     * Specializations of:
     *   NmNode
     */
    public interface IJ1939NmNode:
        INmNode, IIdentifiable, IReferrable, IArObject
    {
        bool? AcceptsCommandedName { get; set; }

        IJ1939NodeName CreateNodeName();
        IJ1939NodeName NodeName { get; }
    }
}
