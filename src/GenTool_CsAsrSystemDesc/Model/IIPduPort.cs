/*
 * Groups ICommConnectorPort, IIdentifiable and IExtractable and declares nothing further.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IIPduPort : ICommConnectorPort, IIdentifiable, IExtractable
	{
	}
}
