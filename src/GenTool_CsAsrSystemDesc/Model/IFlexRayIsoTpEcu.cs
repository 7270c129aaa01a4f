using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection
	/// </summary>
	public interface IFlexRayIsoTpEcu : IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpEcu > Attributes > cycleTimeMainFunction
		/// </summary>
		Nullable<double> CycleTimeMainFunction { get; }
		/// <summary>
		/// Read-only link to the ECU. The nullable members around it are null when not given, as
		/// distinct from 0 or false.
		/// </summary>
		IEcuInstance EcuInstance { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpPduPool > FlexRayIsoTpEcu
		/// </summary>
		Nullable<bool> FullDuplexEnabled { get; }
	}
}
