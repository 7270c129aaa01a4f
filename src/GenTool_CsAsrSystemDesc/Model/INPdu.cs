/*
 * An N-PDU carrying optional, settable transport parameters: flow control frame ID, block size and
 * STmin.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface INPdu : IIPdu, IPdu, IIdentifiable, IExtractable
	{
		Nullable<Int64> TpFcFrameId { get; set; }
		Nullable<Int64> TpBs { get; set; }
		Nullable<double> TpSTmin { get; set; }
	}
}
