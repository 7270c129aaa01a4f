using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > ... > FlexRayIsoTpConnectionControl
	/// </summary>
	public interface IFlexRayIsoTpConnectionControl : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > PhysicalChannel > FlexRay Physical Channel > instance ref: /flexRayPhysicalChannel/flexRayIsoTpConnectionControl
		/// </summary>
		IFlexRayPhysicalChannel Parent { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay ISO/TP Connection Control > FlexRay ISO/TP Connection Control > Attributes > ackType
		/// </summary>
		Nullable<TpAckType> AckType { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxAr
		/// </summary>
		Nullable<long> MaxAr { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxAs
		/// </summary>
		Nullable<long> MaxAs { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxBufferSize
		/// </summary>
		Nullable<long> MaxBufferSize { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxFcWait
		/// </summary>
		Nullable<long> MaxFcWait { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxFrIf
		/// </summary>
		Nullable<long> MaxFrIf { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxNumberOfNPduPerCycle
		/// </summary>
		Nullable<long> MaxNumberOfNPduPerCycle { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > maxRetries
		/// </summary>
		Nullable<long> MaxRetries { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > separationCycleExponent
		/// </summary>
		Nullable<long> SeparationCycleExponent { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeBr
		/// </summary>
		Nullable<double> TimeBr { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeBuffer
		/// </summary>
		Nullable<double> TimeBuffer { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeFrIf
		/// </summary>
		Nullable<double> TimeFrIf { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeoutAr
		/// </summary>
		Nullable<double> TimeoutAr { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeoutAs
		/// </summary>
		Nullable<double> TimeoutAs { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeoutBs
		/// </summary>
		Nullable<double> TimeoutBs { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > FlexRay Attributes > timeoutCr
		/// </summary>
		Nullable<double> TimeoutCr { get; }
	}
}
