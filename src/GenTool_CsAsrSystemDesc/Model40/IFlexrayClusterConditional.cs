/*
 * Empty extension of IFlexrayClusterContent.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IFlexrayClusterConditional : IFlexrayClusterContent
    {
    }
}
