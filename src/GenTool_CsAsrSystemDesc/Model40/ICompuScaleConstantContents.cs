/*
 * A scale that adds a read-only text content to ICompuScale.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICompuScaleConstantContents : ICompuScale
    {
        #region Properties

        string TextContent { get; }

        #endregion
    }
}
