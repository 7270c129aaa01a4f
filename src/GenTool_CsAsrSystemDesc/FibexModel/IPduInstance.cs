/*
 * Places a PDU in a parent frame at an optional bit position, with optional byte order and
 * update-bit position.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IPduInstance : IElement
	{
        IFrame ParentFrame
        {
            get;
            set;
        }

		IPdu Pdu
		{
			get;
			set;
		}

		System.Nullable<Int64> BitPosition
		{
			get;
			set;
		}

		System.Nullable<bool> IsHighLowByteOrder
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so null means the PDU has no update bit here.
		/// </summary>
		System.Nullable<Int64> PduUpdateBitPosition
		{
			get;
			set;
		}
	}
}
