/*
 * A method of a service interface, with an optional method identifier and input and return
 * parameters, each found by id or listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMethod : INamedElement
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

		IReturnParameter GetReturnParameter(string id);

		List<IReturnParameter> ReturnParameters
		{
			get;
		}
	}
}
