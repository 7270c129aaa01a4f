/*
 * A service instance linked to one service interface deployment.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAdaptivePlatformServiceInstance : IIdentifiable, IReferrable, IArObject, IExtractable
	{
		IServiceInterfaceDeployment ServiceInterface { get; }
	}
}
