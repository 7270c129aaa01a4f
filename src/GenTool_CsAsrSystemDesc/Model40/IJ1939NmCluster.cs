/*
 * Empty subtype of INmCluster.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IJ1939NmCluster : INmCluster
    {
    }
}
