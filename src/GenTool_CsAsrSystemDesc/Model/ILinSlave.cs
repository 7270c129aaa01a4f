/*
 * Describes a LIN slave controller with its configured NAD and protocol version. The initial NAD
 * and the supplier and function IDs are optional and can be set after creation.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinSlave : ICommunicationController, IIdentifiable
	{
		Int64 ConfiguredNAD { get; }
		string ProtocolVersion { get; }
		Nullable<Int64> InitialNAD { get; set; }
		Nullable<Int64> SupplierID { get; set; }
		Nullable<Int64> FunctionID { get; set; }
		ILinErrorResponse CreateLinErrorResponse(ILinFrameTriggering frameTriggering, Int64 responseErrorPosition);
		ILinErrorResponse LinErrorResponse { get; }
	}
}
