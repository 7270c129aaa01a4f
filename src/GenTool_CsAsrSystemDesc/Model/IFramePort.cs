/*
 * Empty union of ICommConnectorPort, IIdentifiable and IExtractable.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IFramePort : ICommConnectorPort, IIdentifiable, IExtractable
	{
	}
}
