/*
 * Lists the two supported model releases, AR31 and AR32.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum Release
	{
		AR31,
		AR32,
	}
}
