/*
 * No members of its own; it narrows IIdentifiable to a separate type.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface IFlexrayCluster : IIdentifiable
    {
    }
}
