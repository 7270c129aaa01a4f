/*
 * An event of a service interface, with an optional method identifier and input parameters found
 * by id or listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IEvent : INamedElement
	{
		IServiceInterface Parent
		{
			get;
		}

		System.Nullable<Int64> MethodIdentifier
		{
			get;
			set;
		}

		IInputParameter GetInputParameter(string id);

		List<IInputParameter> InputParameters
		{
			get;
		}

	}
}
