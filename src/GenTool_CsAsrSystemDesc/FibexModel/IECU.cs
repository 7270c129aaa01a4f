/*
 * Describes an ECU node in the model. It holds an optional master ECU and diagnostic addressing in
 * two parallel forms: raw nullable numbers, and ITpAddress objects in the properties ending in 30.
 * It also lists the functions, controllers and connectors the ECU owns. Nothing in this interface
 * keeps the two addressing forms consistent.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IECU : INamedElement
	{
		IECU Master
		{
			get;
			set;
		}

		System.Nullable<Int64> ResponseAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Getter only: callers fill this map in place rather than replacing it, and its keys stay
		/// in ascending numeric order.
		/// </summary>
		SortedDictionary<Int64, AddressingType> DiagnosticAddresses
		{
			get;
		}

		System.Nullable<Int64> PhysicalAddress
		{
			get;
			set;
		}

		System.Nullable<Int64> FunctionalAddress
		{
			get;
			set;
		}

		ITpAddress ResponseAddress30
		{
			get;
			set;
		}

		/// <summary>
		/// Plain Dictionary, so unlike DiagnosticAddresses above, enumeration order is not sorted
		/// by key.
		/// </summary>
		Dictionary<ITpAddress, AddressingType> DiagnosticAddresses30
		{
			get;
		}

		ITpAddress PhysicalAddress30
		{
			get;
			set;
		}

		ITpAddress FunctionalAddress30
		{
			get;
			set;
		}

		/// <summary>
		/// Functions are added one at a time here, while controllers and connectors are only looked
		/// up by id or listed.
		/// </summary>
		void AddFunction(IFunction function);

		List<IFunction> Functions
		{
			get;
		}

		IController GetController(string id);

		List<IController> Controllers
		{
			get;
		}

		IConnector GetConnector(string id);

		List<IConnector> Connectors
		{
			get;
		}
	}
}
