/*
 * Empty type over IIdentifiable; implementers satisfy no extra members.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISystemSignal : IIdentifiable
	{
	}
}
