/*
 * Places a signal, or a signal group, in a parent frame or PDU. It gives an optional bit position
 * and byte order, update-bit positions for signal and group, a proxy flag and an optional
 * sub-frame.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ISignalInstance : IElement
	{
        /// <summary>
        /// Both ParentFrame and ParentPdu are settable; nothing here forces exactly one of them to
        /// be set.
        /// </summary>
        IFrame ParentFrame
        {
            get;
            set;
        }

        IPdu ParentPdu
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

		ISignal Signal
		{
			get;
			set;
		}

		ISignalGroup SignalGroup
		{
			get;
			set;
		}

		System.Nullable<Int64> SignalUpdateBitPosition
		{
			get;
			set;
		}

		System.Nullable<Int64> SignalGroupUpdateBitPosition
		{
			get;
			set;
		}

		bool IsProxySignal
		{
			get;
			set;
		}

		ISubFrame SubFrame
		{
			get;
			set;
		}

		/// <summary>
		/// Read-only, unlike the settable Hidden on ISignal.
		/// </summary>
		bool Hidden
		{
			get;
		}
	}
}
