/*
 * Whether a CAN TP channel runs in full-duplex or half-duplex mode.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CanTpChannelMode
	{
		FullDuplexMode,
		HalfDuplexMode,
	}

}
