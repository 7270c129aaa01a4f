/*
 * Empty interface deriving from IIdentifiable, giving a separate static type.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface IMultiplexedIPdu : IIdentifiable
    {
    }
}
