/*
 * Declares an NM PDU with optional NM flags, an optional address and TX timeout, user data tied to
 * signal I-PDUs, and signal-to-PDU mappings. Osek is the only non-nullable flag.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmPdu

    public interface INmPdu : IPdu
    {
        Boolean Osek { get; set; }

        Boolean? NmDataInformation { get; set; }
        Boolean? NmVoteInformation { get; set; }

        Int64? UnusedBitPattern { get; set; }

        Int64? NmAddress { get; set; }
        Double? NmTxTimeout { get; set; }

        INmUserData CreateNmUserData(String type, IISignalIPdu data);
        List<INmUserData> NmUserDatas { get; }

        /// <summary>
        /// A single-signal mapping needs a packing byte order and a start position; the
        /// signal-group overload below takes neither.
        /// </summary>
        IISignalToIPduMapping CreateISignalToIPduMapping(String shortName, String desc, IISignal iSignal, ByteOrder packingByteOrder, Int64 startPosition, Int64? updateIndicationBitPosition);

        IISignalToIPduMapping CreateISignalToIPduMapping(String shortName, String desc, IISignalGroup iSignalGroup, Int64? updateIndicationBitPosition);

        IISignalToIPduMapping GetISignalToIPduMapping(String shortName);

        /// <summary>
        /// This overload looks a mapping up by start position instead of by short name.
        /// </summary>
        IISignalToIPduMapping GetISignalToIPduMapping(Int64 startPosition);

        List<IISignalToIPduMapping> ISignalToIPduMappings { get; }
    }

    #endregion INmPdu
}
