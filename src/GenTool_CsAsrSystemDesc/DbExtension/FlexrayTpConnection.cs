/*
 * A FlexRay TP connection holding only a short name, passed with the shared collection to
 * Identifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class FlexrayTpConnection : Identifiable, IFlexrayTpConnection {

        public FlexrayTpConnection(ISortedIdentifiables allFlexrayTpConnections, string shortName)
            : base(allFlexrayTpConnections, shortName) {
            // empty
        }
    }
}
