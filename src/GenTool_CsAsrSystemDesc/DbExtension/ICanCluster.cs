/*
 * Adds no members; it only ties its implementers to IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface ICanCluster : IIdentifiable
    {
    }
}
