/*
 * Controller content holding optional CAN bit timing settings: a sync jump width and two time
 * segments as integers, plus min and max bounds for time quanta per bit.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAbstractCanCommunicationControllerContent : ICommunicationControllerContent, IArObject
	{
		Nullable<Int64> SyncJumpWidth { get; set; }
		Nullable<Int64> TimeSeg1 { get; set; }
		Nullable<Int64> TimeSeg2 { get; set; }
		Nullable<Int64> MinNumberOfTimeQuantaPerBit { get; set; }
		Nullable<Int64> MaxNumberOfTimeQuantaPerBit { get; set; }
		/// <summary>
		/// The sample point and jump width bounds are doubles, unlike the integer segment values
		/// above.
		/// </summary>
		Nullable<double> MinSamplePoint { get; set; }
		Nullable<double> MaxSamplePoint { get; set; }
		Nullable<double> MinSyncJumpWidth { get; set; }
		Nullable<double> MaxSyncJumpWidth { get; set; }
	}
}
