using System;

using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	class LdfConverterTELBEVO : LdfConverter
	{
		///<summary>
		///Konstruktor für OEM-spezifischen Konvertierung
		///<param name="channelPostfix">Channel postfix</param>
		///</summary>
		public LdfConverterTELBEVO(string channelPostfix) : base(Model.Oem.Telbevo, channelPostfix)
		{ }

		///<summary>
		///Gets a value indicating whether the current Message is a SafetyPdu
		///<param name="dbFrameOrPDU">Frame</param>
		///<param name="selectorFieldCode">Selector field</param>
		///<returns>True, wenn satetyPdu</returns>
		///</summary>
		protected override bool isSafetyPdu(IFrameOrPDU dbFrameOrPDU, long? selectorFieldCode)
		{
			// A PDU with a selector field code is never treated as a safety PDU.
			if (selectorFieldCode != null)
				return false;

			bool foundCrc = false;
			bool foundUnused = false;
			foreach (IMappedSignal mappedSignal in dbFrameOrPDU.MappedSignals)
			{
				ISignal dbSignal = mappedSignal.Signal;
				// Mappings without a signal, and update signals, are skipped, so their names never
				// set either flag.
				if (dbSignal == null || isUpdateSignal(dbSignal))
					continue;


				String frameSignalName = getSignalName(dbFrameOrPDU, dbSignal);
				if (frameSignalName.EndsWith("_CRC") || frameSignalName.EndsWith("_CHK"))
					foundCrc = true;
				if (frameSignalName.EndsWith("_BZ"))
					foundUnused = true;
				
			}

			// Both suffixes must be present, in any order. For example, X_CRC with X_BZ gives
			// true, while X_CRC alone gives false.
			if (foundCrc && foundUnused)
				return true;

			return false;
		}



		///<summary>
		///prüft ob es sich bei diesem Signal um ein Update Signal handelt
		///<param name="dbSignal">Signal</param>
		///<returns>True, wenn Update Signal</returns>
		///</summary>
		protected override bool isUpdateSignal(ISignal dbSignal)
		{
			// The match is case-sensitive, so a name ending in _UPD does not count.
			return getSignalName(dbSignal).EndsWith("_upd");
		}
	}
}
