/*
 * The two FlexRay channels.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum FlexRayChannelName
	{
		ChannelA,
		ChannelB,
	}
}
