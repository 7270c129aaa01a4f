namespace GenTool_CsAsrSystemDesc.Model
{
	public enum DcmProtocolType
	{
		OBD,
		UDS,
		ROE,
	}
}
