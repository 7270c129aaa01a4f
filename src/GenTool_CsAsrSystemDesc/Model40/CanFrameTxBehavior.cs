/*
 * Frame format used when transmitting: CAN 2.0 or CAN FD.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CanFrameTxBehavior
	{
		Can20,
		CanFD,
	}

}
