/*
 * A PDU selected by an optional switch code.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ISwitchedPduInstance : IElement
	{
		IPdu Pdu
		{
			get;
			set;
		}

		System.Nullable<Int64> SwitchCode
		{
			get;
			set;
		}
	}
}
