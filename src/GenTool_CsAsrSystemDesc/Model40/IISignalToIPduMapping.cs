/*
 * Describes where a signal or signal group sits inside a PDU: the parent PDU, the mapped item, its
 * byte order and its start position. It also has settable transfer, update-indication, NM and
 * selector-field options.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ISignalToIPduMapping
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IISignalToIPduMapping : IIdentifiable, IReferrable, IArObject
    {
        IPdu Parent { get; }
        IISignal ISignal { get; }
        IISignalGroup ISignalGroup { get; }
        /// <summary>
        /// Both are nullable here, even though the single-signal CreateISignalToIPduMapping
        /// overload requires a byte order and a start position.
        /// </summary>
        ByteOrder? PackingByteOrder { get; }
        long? StartPosition { get; }
        TransferProperty? TransferProperty { get; set; }
        long? UpdateIndicationBitPosition { get; set; }
        string NmFunction { get; set; }
        List<long> NmRxNodeIDs
        {
            get;
        }
        bool? AnmSignal { get; set; }
        long? SelectorFieldLevel { get; set; }
        long? SelectorFieldCode { get; set; }
    }
}
