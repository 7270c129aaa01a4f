/*
 * LIN form of cluster content; it adds nothing and passes parent, protocol name and version
 * straight to the base.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class LinClusterConditional : CommunicationClusterContent, ILinClusterConditional
    {
        public LinClusterConditional(CommunicationCluster parent, string protocolName, string protocolVersion)
            : base(parent, protocolName, protocolVersion)
        {
        }
    }
}
