/*
 * Base cluster contract. Tool name and version are read-only, while Oem and Platform can be set.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICommunicationCluster : IIdentifiable, IExtractable
    {

        #region Properties

        string ToolName { get; }
        string ToolVersion { get; }
        Oem? Oem { get; set; }
        string Platform { get; set; }

        #endregion
    }
}
