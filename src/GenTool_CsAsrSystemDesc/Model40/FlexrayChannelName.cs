namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum FlexrayChannelName
	{
		ChannelA,	// FlexRay channel A
		ChannelB,	// FlexRay channel B
	}
}
