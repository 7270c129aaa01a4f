/*
 * A J1939 cluster holding only a short name, passed with the shared collection to Identifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class J1939Cluster : Identifiable, IJ1939Cluster {

        public J1939Cluster(ISortedIdentifiables allJ1939Clusters, string shortName)
            : base(allJ1939Clusters, shortName) {
            // empty
        }
    }
}
