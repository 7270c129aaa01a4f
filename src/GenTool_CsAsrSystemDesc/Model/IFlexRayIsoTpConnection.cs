using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection
	/// </summary>
	public interface IFlexRayIsoTpConnection : IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > Attributes > bandwidthLimitation
		/// </summary>
		Nullable<bool> BandwidthLimitation { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > directTpSdu
		/// </summary>
		IIPdu DirectTpSdu { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > multicast
		/// </summary>
		ITpAddress Multicast { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > reversedTpSdu
		/// </summary>
		IIPdu ReversedTpSdu { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > rxPduPool
		/// </summary>
		IFlexRayIsoTpPduPool RxPduPool { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > tpConnectionControl
		/// </summary>
		IFlexRayIsoTpConnectionControl TpConnectionControl { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > transmitter
		/// </summary>
		IFlexRayIsoTpNode Transmitter { get; }
		/// <summary>
		/// Rx and Tx pools are separate references, and nothing in this interface requires them to
		/// differ. Both are typed as IFlexRayIsoTpPduPool, whose Parent ties each pool to one
		/// FlexRay physical channel.
		/// </summary>
		IFlexRayIsoTpPduPool TxPduPool { get; }

		/// <summary>
		/// A connection has a single Transmitter but any number of receivers, which are collected
		/// one at a time here. No remove or contains method is declared.
		/// </summary>
		void AddReceiver(IFlexRayIsoTpNode receiver);
		List<IFlexRayIsoTpNode> Receivers { get; }
	}
}
