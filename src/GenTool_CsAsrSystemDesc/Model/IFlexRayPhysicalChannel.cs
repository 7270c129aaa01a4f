using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRay Description > FlexRayPhysicalChannel
	/// </summary>
	public interface IFlexRayPhysicalChannel : IPhysicalChannel, IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRay Description > FlexRayPhysicalChannel > Attributes > channelName
		/// </summary>
		FlexRayChannelName ChannelName { get; }

		#region Flexray Iso Tp Connection
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > rxPduPool: REF
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpPduPool
		/// </summary>
		IFlexRayIsoTpPduPool CreateFlexRayIsoTpPduPool(string shortName, string desc);
		/// <summary>
		/// Looks a pool up by the short name given to CreateFlexRayIsoTpPduPool.
		/// </summary>
		IFlexRayIsoTpPduPool GetFlexRayIsoTpPduPool(string shortName);
		/// <summary>
		/// Counterpart of CreateFlexRayIsoTpPduPool. Element type matches what that method returns.
		/// </summary>
		global::System.Collections.Generic.List<IFlexRayIsoTpPduPool> FlexRayIsoTpPduPools { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > tpConnectionControl: REF
		/// </summary>
		IFlexRayIsoTpConnectionControl CreateFlexRayIsoTpConnectionControl(string shortName, string desc, Nullable<TpAckType> ackType, Nullable<long> maxAr, Nullable<long> maxAs, Nullable<long> maxBufferSize, Nullable<long> maxFcWait, Nullable<long> maxFrIf, Nullable<long> maxNumberOfNPduPerCycle, Nullable<long> maxRetries, Nullable<long> separationCycleExponent, Nullable<double> timeBr, Nullable<double> timeBuffer, Nullable<double> timeFrIf, Nullable<double> timeoutAr, Nullable<double> timeoutAs, Nullable<double> timeoutBs, Nullable<double> timeoutCr);
		/// <summary>
		/// Looks a control up by the short name given to CreateFlexRayIsoTpConnectionControl.
		/// </summary>
		IFlexRayIsoTpConnectionControl GetFlexRayIsoTpConnectionControl(string shortName);
		/// <summary>
		/// Counterpart of CreateFlexRayIsoTpConnectionControl. Its many nullable arguments let each
		/// timing or limit stay unset.
		/// </summary>
		List<IFlexRayIsoTpConnectionControl> FlexRayIsoTpConnectionControls { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > transmitter: FlexRayIsoTpNode
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpEcu
		/// </summary>
		IFlexRayIsoTpEcu CreateFlexRayIsoTpEcu(Nullable<double> cycleTimeMainFunction, IEcuInstance ecuInstance, Nullable<bool> fullDuplexEnabled);
		/// <summary>
		/// ISO-TP ECU entries are found by their ECU instance, not by a short name, because
		/// CreateFlexRayIsoTpEcu takes no short name.
		/// </summary>
		IFlexRayIsoTpEcu GetFlexRayIsoTpEcu(IEcuInstance ecuInstance);
		/// <summary>
		/// Counterpart of CreateFlexRayIsoTpEcu.
		/// </summary>
		List<IFlexRayIsoTpEcu> FlexRayIsoTpEcus { get; }
		#endregion Flexray Iso Tp Connection
	}
}
