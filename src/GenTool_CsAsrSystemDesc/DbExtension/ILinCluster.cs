/*
 * Declares no members; implementers need only what IIdentifiable requires.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface ILinCluster : IIdentifiable
    {
    }
}
