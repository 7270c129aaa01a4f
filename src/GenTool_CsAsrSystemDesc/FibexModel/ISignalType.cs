/*
 * Holds one optional signal type value; null means not set.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ISignalType
	{
		System.Nullable<SignalTypeType> Type
		{
			get;
			set;
		}
	}
}
