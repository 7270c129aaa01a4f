/*
 * A transport-protocol node. It has optional timing and limit values, its TP address and
 * addressing type, buffer settings, and the connectors it is added to.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpNode : INamedElement
	{
		System.Nullable<Int64> StMin
		{
			get;
			set;
		}

		/// <summary>
		/// Timeouts and times are strings, while the limits beside them are nullable numbers.
		/// </summary>
		string TimeoutAr
		{
			get;
			set;
		}

		string TimeoutAs
		{
			get;
			set;
		}

		ITpAddress TpAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so null means no addressing type was given.
		/// </summary>
		System.Nullable<AddressingType> Addressing
		{
			get;
			set;
		}

		System.Nullable<Int64> BufferRequest
		{
			get;
			set;
		}

		System.Nullable<Int64> MaxAr
		{
			get;
			set;
		}

		System.Nullable<Int64> MaxAs
		{
			get;
			set;
		}

		System.Nullable<Int64> MaxFrif
		{
			get;
			set;
		}

		string TimeBuffer
		{
			get;
			set;
		}

		string TimeFrif
		{
			get;
			set;
		}

		void AddConnector(IConnector connector);

		List<IConnector> Connectors
		{
			get;
		}
	}
}
