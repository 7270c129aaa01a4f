/*
 * Pairs a LIN frame triggering with the position used to report a response error.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinErrorResponse
	{
		ILinFrameTriggering FrameTriggering { get; }
		Int64 ResponseErrorPosition { get; }
	}
}
