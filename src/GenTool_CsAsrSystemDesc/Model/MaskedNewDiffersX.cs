/*
 * Immutable data filter holding a mask and a comparison value X as signed 64-bit numbers; this
 * class only stores them and performs no filtering itself.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// MASKED-NEW-DIFFERS-X
    ///  - type -
    /// </summary>
    internal class MaskedNewDiffersX : DataFilter, IMaskedNewDiffersX
    {
        public MaskedNewDiffersX(
                long mask,
                long x
            )
        {
            this.mask = mask;
            this.x = x;
        }

        public long Mask
        {
            get
            {
                return this.mask;
            }
        }

        public long X
        {
            get
            {
                return this.x;
            }
        }

        private readonly long mask;
        private readonly long x;
    }
}
