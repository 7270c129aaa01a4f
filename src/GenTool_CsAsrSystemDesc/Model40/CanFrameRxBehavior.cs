/*
 * CAN frame formats accepted on reception: any, CAN 2.0 or CAN FD.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CanFrameRxBehavior
	{
		Any,
		Can20,
		CanFD,
	}

}
