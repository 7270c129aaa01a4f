/*
 * Translates FIBEX enums and numbers into model values, and tests how two signal bit ranges lie
 * against each other. The enum translations send any value they don't match to a fixed default,
 * and a null optional input stays null. The three bit-range tests share one normalisation step: a
 * position in high-low byte order has its low three bits flipped first. Any missing argument makes
 * a test return false.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal partial class FibexConverter30 : FibexConverter
    {
        #region sub-conversion methods

        private Model.TransferProperty getTransferProperty(FibexModel.ExecuteConditionSignalState signalState, Int64 numberOfRepeats)
        {
            // Any state other than ValueChanged or Other falls through to Pending, whatever the
            // repeat count.
            if (signalState == FibexModel.ExecuteConditionSignalState.ValueChanged)
            {
                // Zero or negative repeats both count as no repetition.
                if (numberOfRepeats <= 0)
                {
                    return Model.TransferProperty.TriggeredOnChangeWithoutRepetition;
                }

                return Model.TransferProperty.TriggeredOnChange;
            }
            else if (signalState == FibexModel.ExecuteConditionSignalState.Other)
            {
                if (numberOfRepeats <= 0)
                {
                    return Model.TransferProperty.TriggeredWithoutRepetition;
                }

                return Model.TransferProperty.Triggered;
            }

            return Model.TransferProperty.Pending;
        }

        private Model.TpAckType? getAckType(FibexModel.FrtpAckType? ackType)
        {
            if (ackType == null)
            {
                return null;
            }

            // Any value other than the two with/without-RT kinds maps to NoAck.
            return (ackType == FibexModel.FrtpAckType.FrtpAckWithoutRt) ? Model.TpAckType.AckWithoutRt : ((ackType == FibexModel.FrtpAckType.FrtpAckWithRt) ? Model.TpAckType.AckWithRt : Model.TpAckType.NoAck);
        }

        private Model.TpMaximumMessageLengthType? getMaximumMessageLength(FibexModel.FrtpMaximumMessageLength? maximumMessageLength)
        {
            if (maximumMessageLength == null)
            {
                return null;
            }

            // Any value other than FrtpIso and FrtpIso6 maps to L4g.
            return (maximumMessageLength == FibexModel.FrtpMaximumMessageLength.FrtpIso) ? Model.TpMaximumMessageLengthType.Iso : ((maximumMessageLength == FibexModel.FrtpMaximumMessageLength.FrtpIso6) ? Model.TpMaximumMessageLengthType.Iso6 : Model.TpMaximumMessageLengthType.L4g);
        }

        private Double getMinimumSeparationTime(Int64 stMin)
        {
            // Codes 0xF1 to 0xF9 count in tenths of the other unit (the ISO-TP sub-millisecond
            // range): 0xF3 (243) gives 3/10000 = 0.0003, while 20 gives 20/1000 = 0.02.
            if ((stMin >= 0xf1) && (stMin <= 0xf9))
            {
                return (stMin - 240) / 10000.0;
            }
            else
            {
                return stMin / 1000.0;
            }
        }

        #endregion

        #region overlapping, preceding and contained
        /// <summary>
        /// Treats each signal as the half-open range [offset, offset + length) and reports whether
        /// the ranges share a bit; offsets 0/len 8 and 4/len 4 overlap, 0/len 4 and 4/len 4 do not.
        /// </summary>
        private Boolean overlapping(Int64? bitPosition0, Boolean? isHighLowByteOrder0, Int64? bitLength0, Int64? bitPosition1, Boolean? isHighLowByteOrder1, Int64? bitLength1)
        {
            if ((bitPosition0 == null) || (isHighLowByteOrder0 == null) || (bitLength0 == null) || (bitPosition1 == null) || (isHighLowByteOrder1 == null) || (bitLength1 == null))
            {
                return false;
            }

            // XOR with 7 mirrors the bit index within its byte (3 becomes 4, 10 becomes 13), so
            // both byte orders are compared on one numbering.
            Int64 bitPositionOffset0 = (Boolean)isHighLowByteOrder0 ? (Int64)bitPosition0 ^ 7 : (Int64)bitPosition0;
            Int64 bitPositionOffset1 = (Boolean)isHighLowByteOrder1 ? (Int64)bitPosition1 ^ 7 : (Int64)bitPosition1;

            return ((bitPositionOffset0 + (Int64)bitLength0) > bitPositionOffset1) && ((bitPositionOffset1 + (Int64)bitLength1) > bitPositionOffset0);
        }

        private Boolean preceding(Int64? bitPosition0, Boolean? isHighLowByteOrder0, Int64? bitLength0, Int64? bitPosition1, Boolean? isHighLowByteOrder1, Int64? bitLength1)
        {
            if ((bitPosition0 == null) || (isHighLowByteOrder0 == null) || (bitLength0 == null) || (bitPosition1 == null) || (isHighLowByteOrder1 == null) || (bitLength1 == null))
            {
                return false;
            }

            Int64 bitPositionOffset0 = (Boolean)isHighLowByteOrder0 ? (Int64)bitPosition0 ^ 7 : (Int64)bitPosition0;
            Int64 bitPositionOffset1 = (Boolean)isHighLowByteOrder1 ? (Int64)bitPosition1 ^ 7 : (Int64)bitPosition1;

            // True only when the first range ends exactly where the second starts, e.g. offset 0
            // length 8 against offset 8.
            return ((bitPositionOffset0 + (Int64)bitLength0) == bitPositionOffset1);
        }

        private Boolean contained(Int64? bitPosition0, Boolean? isHighLowByteOrder0, Int64? bitLength0, Int64? bitPosition1, Boolean? isHighLowByteOrder1, Int64? bitLength1)
        {
            if ((bitPosition0 == null) || (isHighLowByteOrder0 == null) || (bitLength0 == null) || (bitPosition1 == null) || (isHighLowByteOrder1 == null) || (bitLength1 == null))
            {
                return false;
            }

            Int64 bitPositionOffset0 = (Boolean)isHighLowByteOrder0 ? (Int64)bitPosition0 ^ 7 : (Int64)bitPosition0;
            Int64 bitPositionOffset1 = (Boolean)isHighLowByteOrder1 ? (Int64)bitPosition1 ^ 7 : (Int64)bitPosition1;

            // True when the first range lies wholly inside the second: offset 2/len 4 inside 0/len
            // 8 holds, since 2 >= 0 and 6 <= 8.
            return (bitPositionOffset0 >= bitPositionOffset1) && (!((bitPositionOffset0 + (Int64)bitLength0) > (bitPositionOffset1 + (Int64)bitLength1)));
        }
        #endregion
    }
}
