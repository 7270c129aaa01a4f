/*
 * Declares nothing itself; every member comes from IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface IEcuInstance : IIdentifiable
    {
    }
}
