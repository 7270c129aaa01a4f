/*
 * Pairs a source and a target I-PDU triggering and, on request, computes a default byte image for
 * each side from the initial values of the signals packed into that PDU. The constructor checks
 * both sides first. It then fills each requested image through computeDefaultValue, which clears
 * the array and sets bits signal by signal, eight bits per int.
 */
using System;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class IPduMapping : IIPduMapping
	{
		// IPduMapping constructor
		public IPduMapping( IIPduTriggering sourceIPdu, Boolean computeSourceDefaultValue, IIPduTriggering targetIPdu, Boolean computeTargetDefaultValue )
		{
			// Both checks run before any field is assigned, so rejecting either side leaves both
			// triggerings and both images null.
			if ( !( sourceIPdu.IPdu is IIPdu ) ) return;
			if ( !( targetIPdu.IPdu is IIPdu ) ) return;

			this.sourceIPdu = sourceIPdu;
			this.targetIPdu = targetIPdu;

			if ( computeSourceDefaultValue )
			{
				// One int per byte, with the bit length rounded up: a Length of 12 gives (12 + 7)
				// / 8 = 2 entries.
				sourceDefaultValue = new int[( ( ( IIPdu )sourceIPdu.IPdu ).Length + 7 ) / 8];
				computeDefaultValue( ( IIPdu )sourceIPdu.IPdu, sourceDefaultValue );
			}

			if ( computeTargetDefaultValue )
			{
				targetDefaultValue = new int[( ( ( IIPdu )targetIPdu.IPdu ).Length + 7 ) / 8];
				computeDefaultValue( ( IIPdu )targetIPdu.IPdu, targetDefaultValue );
			}
		}

		// IIPduMapping
		public int[] SourceDefaultValue
		{
			get { return sourceDefaultValue; }
		}

		// IIPduMapping
		public IIPduTriggering SourceIPdu
		{
			get { return sourceIPdu; }
		}

		// IIPduMapping
		public int[] TargetDefaultValue
		{
			get { return targetDefaultValue; }
		}

		// IIPduMapping
		public IIPduTriggering TargetIPdu
		{
			get { return targetIPdu; }
		}

		private void computeDefaultValue( IIPdu iPdu, int[] defaultValue )
		{
			int	i;

			// initialize defaultValue
			for ( i = 0; i < defaultValue.Length; i++ )
			{
				defaultValue[i] = 0;
			}

			if ( !(iPdu is ISignalIPdu) ) return;

			ISignalIPdu	signalIPdu = (ISignalIPdu)iPdu;

			foreach (IISignalToIPduMapping mapping in signalIPdu.ISignalToIPduMappings)
			{
				if (mapping.Signal.SystemSignal is ISystemSignal)
				{
					ISystemSignal	systemSignal = (ISystemSignal)mapping.Signal.SystemSignal;
					long			initialValue = 0;

					// Literal kinds other than these four leave initialValue at 0. Real values use
					// Math.Round's default to-even rounding, so 2.5 becomes 2.
					if (systemSignal.InitValue is IBooleanLiteral)
						initialValue = ((IBooleanLiteral)systemSignal.InitValue).Value ? 1 : 0;
					else if (systemSignal.InitValue is IIntegerLiteral)
						initialValue = ((IIntegerLiteral)systemSignal.InitValue).Value;
					else if (systemSignal.InitValue is IRealLiteral)
						initialValue = (long)Math.Round(((IRealLiteral)systemSignal.InitValue).Value);
					else if (systemSignal.InitValue is ICharLiteral)
						initialValue = ((ICharLiteral)systemSignal.InitValue).Value;

					// A zero value writes nothing, because the image was already cleared.
					if (initialValue != 0)
					{
						long	bit = 1;
						// MostSignificantByteFirst packing starts at the signal's least
						// significant bit. For example, StartPosition 3 with Length 12 gives ((3 ^
						// 7) + 11) ^ 7 = 8, which is bit 0 of byte 1.
						long	bitPos = (mapping.PackingByteOrder == ByteOrder.MostSignificantByteFirst) ? ((mapping.StartPosition ^ 7) + systemSignal.Length - 1) ^ 7 : mapping.StartPosition;
						for (int j = 0; j < systemSignal.Length; j++)
						{
							// generate bit masks
							if ((initialValue & bit) != 0)
							{
								int k = (int)(bitPos/8);
								int l = 1 << (int)(bitPos%8);
								// A set bit whose byte index lies past the end of the image is not
								// written.
								if (k >= defaultValue.Length) continue;

								defaultValue[k] |= l;
							}
							bit <<= 1;
							// Continuing the example: bits 8 to 15 fill byte 1. Then 15 - 15 = 0
							// jumps to bit 0 of the previous byte, and bits 0 to 3 finish the 12
							// bits at StartPosition.
							if (mapping.PackingByteOrder == ByteOrder.MostSignificantByteFirst)
							{
								// next bit position in reverse byte direction
								bitPos = (bitPos % 8 == 7) ? bitPos - 15 : bitPos + 1;
							}
							else
							{
								// else just increment the bit position LE style
								bitPos++;
							}
						}
					}
				}
			}
		}

		// null if not computed
		private readonly int[] sourceDefaultValue;
		// null if the source is no IIPdu
		private readonly IIPduTriggering sourceIPdu;
		// null if not computed
		private readonly int[] targetDefaultValue;
		// null if the source or target is no IIPdu
		private readonly IIPduTriggering targetIPdu;
	}
}
