/*
 * An optional value range, each end with an interval type, and a validity for values in it.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IScaleConstr
	{
		/// <summary>
		/// Worked example: LowerLimit 0 with Closed and UpperLimit 10 with Open describe 0 &lt;= x
		/// &lt; 10.
		/// </summary>
		System.Nullable<Double> LowerLimit
		{
			get;
			set;
		}

		System.Nullable<IntervalType> LowerLimitIntervalType
		{
			get;
			set;
		}

        System.Nullable<Double> UpperLimit
		{
			get;
			set;
		}

		System.Nullable<IntervalType> UpperLimitIntervalType
		{
			get;
			set;
		}

		ScaleConstrValidity Validity
		{
			get;
			set;
		}
	}
}
