/*
 * Data filter carrying one fixed 64-bit mask; IPduTiming creates it as the filter of a
 * transmission mode condition.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class MaskedNewDiffersMaskedOld : DataFilter, IMaskedNewDiffersMaskedOld
	{
		public MaskedNewDiffersMaskedOld( Int64 mask )
		{
			this.mask = mask;
		}

		public Int64 Mask
		{
			get { return mask; }
		}

		// can't be null
		private readonly Int64 mask;
	}
}
