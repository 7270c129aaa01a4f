using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal
	/// </summary>
	public interface IISignal : IIdentifiable, IExtractable
	{
		string Suffix { get; }
		string ShortNameSuffix { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal > Attributes > systemSignal
		/// </summary>
		IAbstractSignal SystemSignal { get; }
		bool IsProxySignal { get; set; }
		/// <summary>
		/// Nullable and settable here. This is separate from IISignalToIPduMapping.StartPosition,
		/// which is a non-nullable long with a getter only.
		/// </summary>
		Nullable<long> StartPosition { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal > Attributes > RoutingSignature
		/// </summary>
		string RoutingSignature { get; set; }
	}
}
