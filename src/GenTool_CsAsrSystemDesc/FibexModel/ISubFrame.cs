using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	/// <summary>
	/// A named sub-frame of a frame, chosen by an optional switch code.
	/// </summary>
	public interface ISubFrame : INamedElement
	{
		IFrame Parent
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
