/*
 * Models a signal I-PDU that carries I-signals at start positions, with a timing specification and
 * an optional, settable transmit N-PDU. It also has optional processing, routing, timeout and
 * J1939 settings. Mappings are created through it and can be found by short name or by start
 * position.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISignalIPdu : IIPdu, IPdu, IIdentifiable, IExtractable
	{
		bool Multiplexed { get; }
		Nullable<SignalProcessing> Processing { get; set; }
		Nullable<bool> RouteDlc { get; set; }
		Nullable<bool> IPduGroupStateIndependentTimeout { get; set; }
		Nullable<Int64> TxEventDlMonTimeoutFactor { get; set; }
		Nullable<bool> J1939TpPg { get; set; }
		Nullable<bool> J1939TpPgDynLength { get; set; }
		INPdu TransmitPdu { get; set; }
		IIPduTiming IPduTimingSpecification { get; }
		IISignalToIPduMapping CreateISignalToIPduMapping(string shortName, string desc, ByteOrder packingByteOrder, IISignal iSignal, Int64 startPosition, Nullable<Int64> updateIndicationBitPosition);
		IISignalToIPduMapping GetISignalToIPduMapping(string shortName);
		IISignalToIPduMapping GetISignalToIPduMapping(Int64 startPosition);
		List<IISignalToIPduMapping> ISignalToIPduMappings { get; }
	}
}
