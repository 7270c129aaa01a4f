/*
 * Standard or extended CAN identifier format.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum CanAddressingMode
	{
		Standard,
		Extended,
	}
}
