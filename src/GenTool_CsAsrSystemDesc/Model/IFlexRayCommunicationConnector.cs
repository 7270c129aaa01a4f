using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > FLEXRAY TEMPLATE > System Description > FlexRay Communication Connector
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port
	/// INTRODUCTION > FLEXRAY TEMPLATE > System Description > FlexRay Communication Connector
	/// </summary>
	public interface IFlexRayCommunicationConnector : ICommunicationConnector, IIdentifiable
	{
		/// <summary>
		/// INTRODUCTION > FLEXRAY TEMPLATE > System Description > FlexRay Communication Connector > Attributes > wakeUpChannel
		/// </summary>
		Nullable<bool> WakeUpChannel { get; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > Hex Value
		/// </summary>
		Nullable<ulong> PncWakeupDataMask { get; set; }
	}
}
