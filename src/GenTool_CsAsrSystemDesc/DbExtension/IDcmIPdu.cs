/*
 * Empty interface that gives its implementers a type of their own while inheriting only
 * IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface IDcmIPdu : IIdentifiable
    {
    }
}
