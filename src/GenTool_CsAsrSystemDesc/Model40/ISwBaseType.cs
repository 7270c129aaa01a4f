/*
 * Combines IBaseType and IExtractable without adding members.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ISwBaseType : IBaseType, IExtractable
    {
    }
}
