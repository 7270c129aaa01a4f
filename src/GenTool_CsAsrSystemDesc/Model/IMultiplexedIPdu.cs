/*
 * Models a multiplexed I-PDU whose selector field is given by byte order, length and start
 * position. It holds one static part and one dynamic part, each made by its Create method. From a
 * selector code, a signal short name or the static part, it resolves the signal I-PDU to use.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IMultiplexedIPdu : IIPdu, IPdu, IIdentifiable, IExtractable
	{
		ByteOrder SelectorFieldByteOrder { get; }
		Int64 SelectorFieldLength { get; }
		Int64 SelectorFieldStartPosition { get; }
		IDynamicPart CreateDynamicPart();
		IDynamicPart DynamicPart { get; }
		IStaticPart CreateStaticPart(ISignalIPdu iPdu);
		IStaticPart StaticPart { get; }
		ISignalIPdu GetMultiplexedPartIPdu(Nullable<Int64> selectorFieldCode);
		ISignalIPdu GetDynamicPartIPdu(Int64 selectorFieldCode);
		ISignalIPdu GetStaticPartIPdu();
		ISignalIPdu GetSignalIPdu(string signalShortName);
		bool ComputeSegmentPositions(ByteOrder segmentByteOrder);
	}
}
