/*
 * A field of a service interface: its datatype, optional byte order, and optional getter, setter
 * and notifier identifiers.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IField : INamedElement
	{
		IServiceInterface Parent
		{
			get;
		}

		IDatatype Datatype
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable bool: null means the byte order is not given, which is distinct from false.
		/// </summary>
		System.Nullable<bool> IsHighLowByteOrder
		{
			get;
			set;
		}

		System.Nullable<Int64> GetterMethodIdentifier
		{
			get;
			set;
		}

		System.Nullable<Int64> SetterMethodIdentifier
		{
			get;
			set;
		}

		System.Nullable<Int64> NotifierNotificationIdentifier
		{
			get;
			set;
		}
	}
}
