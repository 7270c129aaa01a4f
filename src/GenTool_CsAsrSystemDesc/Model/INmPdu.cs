/*
 * Models a network management PDU with a fixed length and optional, settable positions for the
 * control bit vector and node ID, plus a user data length and an address. User data entries and
 * signal-to-PDU mappings are created through it and listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface INmPdu : IPdu, IIdentifiable, IExtractable
	{
		Int64 Length { get; }
		Nullable<Int64> NmCbvPosition { get; set; }
		Nullable<Int64> NmNidPosition { get; set; }
		Nullable<Int64> NmUserDataLength { get; set; }
		Nullable<Int64> NmAddress { get; set; }
		INmUserData CreateNmUserData(String type, ISignalIPdu data, bool repeated);
		List<INmUserData> NmUserDatas { get; }
		IISignalToIPduMapping CreateISignalToIPduMapping(string shortName, string desc, ByteOrder packingByteOrder, IISignal iSignal, Int64 startPosition, Nullable<Int64> updateIndicationBitPosition);
		IISignalToIPduMapping GetISignalToIPduMapping(string shortName);
		/// <summary>
		/// This second lookup finds a mapping by start position rather than short name.
		/// </summary>
		IISignalToIPduMapping GetISignalToIPduMapping(Int64 startPosition);
		List<IISignalToIPduMapping> ISignalToIPduMappings { get; }
	}
}
