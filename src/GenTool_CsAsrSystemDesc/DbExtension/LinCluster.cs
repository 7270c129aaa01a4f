/*
 * A LIN cluster that hands its collection and short name to the Identifiable base constructor and
 * adds nothing else.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class LinCluster : Identifiable, ILinCluster
    {
#pragma warning disable 108
        public LinCluster( ISortedIdentifiables allLinClusters, string shortName )
            : base( allLinClusters, shortName )
        {
        }
#pragma warning restore 108
    }
}
