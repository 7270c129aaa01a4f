/*
 * Selects a standard or an extended CAN identifier.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CanAddressingMode
	{
		Standard,
		Extended,
	}

}
