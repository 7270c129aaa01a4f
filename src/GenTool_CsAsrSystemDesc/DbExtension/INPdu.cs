/*
 * Member-free marker interface layered on IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface INPdu : IIdentifiable
	{
	}
}
