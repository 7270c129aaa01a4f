/*
 * Marks a partial network gateway as none, active or passive.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum PncGatewayType
	{
		None,
		Active,
		Passive,
	}
}
