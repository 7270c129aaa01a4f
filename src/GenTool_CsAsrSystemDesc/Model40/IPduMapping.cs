/*
 * Pairs a source and a target PDU triggering and can build the target PDU's default image, with
 * one int per byte. Each byte starts at zero. Then, for each signal mapping that has a nonzero
 * init value and a start position, the set bits of the rounded init value are ORed in. Bits run
 * upward from the start position, or along the byte-swapped layout when the packing byte order is
 * MostSignificantByteFirst.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class IPduMapping : IIPduMapping
    {
        private readonly IPduTriggering sourceIPdu;
        /// <summary>
        /// Stays null unless the constructor is asked to compute it, so TargetDefaultValue can
        /// return null.
        /// </summary>
        private readonly int[] targetDefaultValue = null;
        private readonly IPduTriggering targetIPdu;
        public IPduMapping(IPduTriggering sourceIPdu, IPduTriggering targetIPdu, bool computeTargetDefaultValue)
        {
            this.sourceIPdu = sourceIPdu;
            this.targetIPdu = targetIPdu;
            if (computeTargetDefaultValue)
            {
                this.targetDefaultValue = new int[targetIPdu.IPdu.Length];
                computeDefaultValue(targetIPdu.IPdu, this.targetDefaultValue);
            }
        }
        public IPduTriggering SourceIPdu
        {
            get { return this.sourceIPdu; }
        }
        public int[] TargetDefaultValue
        {
            get { return this.targetDefaultValue; }
        }
        public IPduTriggering TargetIPdu
        {
            get { return this.targetIPdu; }
        }
        private void computeDefaultValue(IPdu pdu, int[] defaultValue)
        {
            int i;
            for (i = 0; i < defaultValue.Length; i++)
            {
                defaultValue[i] = 0;
            }
            if (pdu is IISignalIPdu)
            {
                IISignalIPdu isigpdu = (IISignalIPdu)pdu;
                foreach (IISignalToIPduMapping map in isigpdu.ISignalToIPduMappings)
                {
                    if (map.ISignal != null)
                    {
                        // A zero init value is skipped because the array is already all zeros.
                        if ((map.ISignal.InitValue.HasValue) && (map.ISignal.InitValue.Value != 0))
                        {
                            if (map.StartPosition.HasValue)
                            {
                                // Only the low Length bits of the rounded value are read, one per
                                // loop step as intMask moves left.
                                long intValue = (long)Math.Round(map.ISignal.InitValue.Value);
                                long intMask = 0x01L;
                                // For MostSignificantByteFirst, moves to the signal's least
                                // significant bit: XOR 7 makes the index linear, Length-1 is
                                // added, then XOR 7 again. Example: start 7, length 12 gives
                                // (0+11)^7 = 12, which is byte 1, bit 4.
                                long position = ((map.PackingByteOrder.HasValue) && (map.PackingByteOrder.Value == ByteOrder.MostSignificantByteFirst)) ? ((map.StartPosition.Value ^ 0x07L) + map.ISignal.Length - 0x01L) ^ 0x07L : map.StartPosition.Value;
                                for (int j=0; j<map.ISignal.Length; j++)
                                {
                                    if ((intValue & intMask) != 0)
                                    {
                                        int index = (int)(position / 8);
                                        int value = 1 << (int)(position % 8);
                                        // Bits before byte 0 or past the PDU length are dropped
                                        // without error.
                                        if ((position >= 0) && (index < defaultValue.Length))
                                        {
                                            defaultValue[index] |= value;
                                        }
                                    }
                                    intMask <<= 1;
                                    if ((map.PackingByteOrder.HasValue) && (map.PackingByteOrder.Value == ByteOrder.MostSignificantByteFirst))
                                    {
                                        // Steps one bit toward the more significant end. Example:
                                        // 8 becomes 9, while 15 (byte 1, bit 7) becomes 0 (byte 0,
                                        // bit 0).
                                        position = ((position ^ 0x07L) - 0x01L) ^ 0x07L;
                                    }
                                    else
                                    {
                                        position++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
