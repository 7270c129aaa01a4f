using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model40;
using ICompuScale = GenTool_CsAsrSystemDesc.Model40.ICompuScale;
using IPduTriggering = GenTool_CsAsrSystemDesc.FibexModel.IPduTriggering;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using TimeRangeType = GenTool_CsAsrSystemDesc.FibexModel.TimeRangeType;
using ICompuMethod = GenTool_CsAsrSystemDesc.FibexModel.ICompuMethod;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	/// <summary>
	/// Helps you converting a fibex object into an autosar object.
	/// This class should not be used to convert to any AR versions other than AUTOSAR4.0 into a model.
	/// </summary>
	internal partial class FibexConverter30
	{
		#region Support methods

		/// <summary>
		/// Merges all FIBEX event-controlled timings of a PDU triggering into one AUTOSAR timing.
		/// Returns without touching anything when there are no timings, so the Pending defaults at
		/// the end are not applied in that case.
		/// </summary>
		private void copyEventControlledTimings(IPduTriggering fxPduTriggering, IIPduTiming arIPduTiming)
		{
			if (fxPduTriggering.EventControlledTimings.Count == 0)
				return;

			EventControlledTiming ect = arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming;
			// -1 is a starting value that any timing with zero or more repetitions beats in the <
			// checks below. If no timing qualifies, it stays -1.
			ect.NumberOfRepetitions = -1;

			foreach (IEventControlledTiming ectFx in fxPduTriggering.EventControlledTimings)
			{
				Nullable<double> debounceTime = getSeconds(ectFx.DebounceTimeRange.Value);
				Nullable<double> debounceTimeAbsoluteTolerance = getAbsoluteTolerance(ectFx.DebounceTimeRange);
				Nullable<long> finalRepetitions = ectFx.FinalRepetitions;
				Nullable<double> repetitionPeriod = getSeconds(ectFx.RepeatingTimeRange.Value);
				Nullable<double> repetitionPeriodAbsoluteTolerance = getAbsoluteTolerance(ectFx.RepeatingTimeRange);

				long numberOfRepetitions = finalRepetitions.HasValue ? getNumberOfRepetitions(finalRepetitions.Value) : 0;

				// The timing with the most repetitions wins; on a tie the earlier one stays. With
				// no repeating time range, the debounce time is used as the period, but only when
				// final repetitions is above zero.
				if (repetitionPeriod.HasValue)
				{
					if (ect.NumberOfRepetitions.Value < numberOfRepetitions)
					{
						ect.NumberOfRepetitions = numberOfRepetitions;
						ect.RepetitionPeriod.Value = repetitionPeriod;
						ect.RepetitionPeriod.AbsoluteTolerance = repetitionPeriodAbsoluteTolerance;
					}
				}
				else if (finalRepetitions.HasValue && finalRepetitions.Value > 0 && ect.NumberOfRepetitions.Value < numberOfRepetitions)
				{
					ect.NumberOfRepetitions = numberOfRepetitions;
					ect.RepetitionPeriod.Value = debounceTime;
					ect.RepetitionPeriod.AbsoluteTolerance = debounceTimeAbsoluteTolerance;
				}

				// MinimumDelay keeps the largest debounce time among timings that either repeat
				// periodically or have no repetitions.
				if (repetitionPeriod.HasValue || numberOfRepetitions == 0)
					if (debounceTime.HasValue)
						if (!arIPduTiming.MinimumDelay.HasValue || arIPduTiming.MinimumDelay.Value < debounceTime.Value)
							arIPduTiming.MinimumDelay = debounceTime.Value;

				// Every signal named in a send condition gets its transfer property from the state
				// and repetition count of that timing. A later timing overwrites an earlier one
				// for the same signal.
				if (arIPduTiming.Parent.ISignalToIPduMappings.Count > 0)
					foreach (ExecuteConditionSignalTrigger sct in ectFx.SendCondition.SignalTriggers)
						foreach (KeyValuePair<ExecuteConditionSignalState, ISignalInstance> kvp in sct.SignalStatesAndInstances)
						{
							ISignal fxSignal = kvp.Value.Signal;
							if (fxSignal != null)
							{
								IISignalToIPduMapping arISignalToIPduMapping = arIPduTiming.Parent.GetISignalToIPduMapping(fxSignal.ShortName);
								if (arISignalToIPduMapping != null)
									arISignalToIPduMapping.TransferProperty = getTransferProperty(kvp.Key, numberOfRepetitions);
							}
						}
			}

			// Mappings that no send condition touched default to Pending, so none is left without
			// a value.
			foreach (IISignalToIPduMapping arISignalToIPduMapping in arIPduTiming.Parent.ISignalToIPduMappings)
				if (!arISignalToIPduMapping.TransferProperty.HasValue)
					arISignalToIPduMapping.TransferProperty = TransferProperty.Pending;
		}

		/// <summary>
		/// Copies LONG-NAME and DESC of FIBEX element into an identifiable.
		/// </summary>
		protected void copyLongNameAndDesc(INamedElement fxElement, IIdentifiable arIdentifiable)
		{
			// LONG-NAME and DESC are created only when the FIBEX element has them, so absent texts
			// produce no empty tags.
			if (fxElement.HasLongName)
			{
				arIdentifiable.SetLongName();
				copyLanguageTexts(fxElement.LongName, arIdentifiable.LongName);
			}
			if (fxElement.HasDesc)
			{
				arIdentifiable.SetDesc();
				copyLanguageTexts(fxElement.Desc, arIdentifiable.Desc);
			}
		}

		/// <summary>
		/// Copies DESC of FIBEX element into an identifiable.
		/// </summary>
		/// Does not create DESC tag, if FIBEX DESC is empty.
		/// Useful when DESC comes from sources other than FIBEX element itself (for instance: from attribute value).
		/// <param name="desc">Desc to copy.</param>
		/// <param name="arIdentifiable">Identifiable object to take language text objects.</param>
		protected void copyDesc(SortedDictionary<string, string> desc, IIdentifiable arIdentifiable)
		{
			if (desc == null || desc.Count == 0)
				return;

			arIdentifiable.SetDesc();
			copyLanguageTexts(desc, arIdentifiable.Desc);
		}

		/// <summary>
		/// Copies DESC of FIBEX element into a compu scale.
		/// </summary>
		/// Does not create DESC tag, if FIBEX DESC is empty.
		/// Useful when DESC comes from sources other than FIBEX element itself (for instance: from attribute value).
		/// <param name="desc">Desc to copy.</param>
		/// <param name="arCompuScale">Compu scale object to take language text objects.</param>
		protected void copyDesc(SortedDictionary<string, string> desc, ICompuScale arCompuScale)
		{
			if (desc == null || desc.Count == 0)
				return;

			// The compu scale's Desc is created lazily, only once there is at least one text to
			// copy.
			if (arCompuScale.Desc == null)
				arCompuScale.Desc = new SortedDictionary<string, string>();

			copyLanguageTexts(desc, arCompuScale.Desc);
		}

		/// <summary>
		/// Copies and merges language texts according to FIBEX to AUTOSAR rules.
		/// </summary>
		protected void copyLanguageTexts(SortedDictionary<string, string> sourceTexts, SortedDictionary<string, string> targetTexts)
		{
			foreach (KeyValuePair<string, string> ltFx in sourceTexts)
			{
				// A text with an empty language key is dropped as soon as another source text
				// follows. SortedDictionary puts the empty key first, so any tagged text replaces
				// it.
				if (targetTexts.ContainsKey(""))
					targetTexts.Clear();

				// Language keys are cut to two upper-case letters: "en-US" gives "EN" and "de"
				// gives "DE". When two source keys map to the same language, the first in sorted
				// order keeps its text.
				string lang = ltFx.Key.Length <= 2 ? ltFx.Key.ToUpper() : ltFx.Key.Substring(0, 2).ToUpper();

				if (targetTexts.ContainsKey(lang))
				{
					if (targetTexts[lang] == ltFx.Value)
						continue;
				}
				else
					targetTexts.Add(lang, ltFx.Value);
			}
		}

		/// <summary>
		/// For high-low byte order, the bit position is mirrored within its byte by ^ 0x7 and
		/// shifted by the PDU length. For example, BitPosition 71 with ByteLength 8 gives ((71 ^ 7)
		/// - 64 + 1) ^ 7 = 6. IsHighLowByteOrder, BitPosition and ByteLength must all have values,
		/// because Value throws on null.
		/// </summary>
		private long getStartPosition(IPduInstance fxPduInstance)
		{
			if (fxPduInstance.IsHighLowByteOrder.Value)
				return (((fxPduInstance.BitPosition.Value ^ 0x7) - 8 * fxPduInstance.Pdu.ByteLength.Value) + 1) ^ 0x7;

			return fxPduInstance.BitPosition.Value;
		}

		/// <summary>
		/// Returns pdus which are served by ECU via given port,
		/// each of which mapped to list of signal instances from that pdu that are served by the ECU via the port.
		/// </summary>
		/// <param name="fxEcuPort">FIBEX ECU port to analyze.</param>
		/// <returns>Dictionary of PDUs mapped to 'their' signal instance lists.</returns>
		private Dictionary<IPdu, List<ISignalInstance>> getPdusAndSignalInstances(IECUPort fxEcuPort)
		{
			return converterAR30.getPdusAndSignalInstances(fxEcuPort);
		}

		private Nullable<double> getAbsoluteTolerance(TimeRangeType timeRange)
		{
			return converterAR30.getAbsoluteTolerance(timeRange);
		}

		/// <summary>
		/// ValueChanged maps to the on-change properties and Other maps to the triggered
		/// properties. Zero or negative repetitions select the WithoutRepetition variant. Any other
		/// state gives Pending.
		/// </summary>
		private TransferProperty getTransferProperty(ExecuteConditionSignalState signalState, long numberOfRepetitions)
		{
			if (signalState == ExecuteConditionSignalState.ValueChanged)
			{
				if (numberOfRepetitions <= 0)
					return TransferProperty.TriggeredOnChangeWithoutRepetition;

				return TransferProperty.TriggeredOnChange;
			}
			else if (signalState == ExecuteConditionSignalState.Other)
			{
				if (numberOfRepetitions <= 0)
					return TransferProperty.TriggeredWithoutRepetition;

				return TransferProperty.Triggered;
			}

			return TransferProperty.Pending;
		}

		/// <summary>
		/// Returns true if the signal instance points to a network management signal.
		/// </summary>
		/// This method is to be overridden by derived converters for specifying the rule to identify the network management library signal instances.
		/// <param name="fxSignalInstance">FIBEX signal instance to check.</param>
		protected virtual bool isNmSignal(ISignalInstance fxSignalInstance)
		{
			if (!fxSignalInstance.BitPosition.HasValue)
				return false;

			// Signal instances whose start position falls in bits 0 to 15 count as NM signals.
			return (getStartPosition(fxSignalInstance) < 16);
		}

		/// <summary>
		/// Opaque is used for PNC signals, 64-bit integers, strings, byte fields and bit fields. It
		/// is also used for codings without a base data type whose twoC or unsigned encoding is
		/// wider than 32 bits. All others follow the instance's own byte-order flag.
		/// </summary>
		private ByteOrder getByteOrder(ISignalInstance fxSignalInstance)
		{
			if (fxSignalInstance.Signal != null && fxSignalInstance.Signal.Coding != null && fxSignalInstance.Signal.Coding.IsPncSignal)
				return ByteOrder.Opaque;
			else if (fxSignalInstance.Signal != null && fxSignalInstance.Signal.Coding != null && fxSignalInstance.Signal.Coding.BaseDataType != null && (
				fxSignalInstance.Signal.Coding.BaseDataType == BaseDataType.UInt64 || fxSignalInstance.Signal.Coding.BaseDataType == BaseDataType.Int64 ||
				fxSignalInstance.Signal.Coding.BaseDataType == BaseDataType.AsciiString || fxSignalInstance.Signal.Coding.BaseDataType == BaseDataType.Unicode2String
				|| fxSignalInstance.Signal.Coding.BaseDataType == BaseDataType.ByteField || fxSignalInstance.Signal.Coding.BaseDataType == BaseDataType.BitField))
				return ByteOrder.Opaque;
			else if (fxSignalInstance.Signal != null && fxSignalInstance.Signal.Coding != null && fxSignalInstance.Signal.Coding.BaseDataType == null &&
				fxSignalInstance.Signal.Coding.Encoding != null && 
				fxSignalInstance.Signal.Coding.BitLength != null && fxSignalInstance.Signal.Coding.BitLength.Value > 32 && 
				(fxSignalInstance.Signal.Coding.Encoding.Value == Encoding.twoC ||
				fxSignalInstance.Signal.Coding.Encoding.Value == Encoding.Unsigned))
				return ByteOrder.Opaque;

			return getByteOrder(fxSignalInstance.IsHighLowByteOrder);
		}

		private ByteOrder getByteOrder(Nullable<bool> isHighLowByteOrder)
		{
			// A missing byte-order flag is treated like false, giving MostSignificantByteLast.
			if (isHighLowByteOrder.HasValue && isHighLowByteOrder.Value)
				return ByteOrder.MostSignificantByteFirst;

			return ByteOrder.MostSignificantByteLast;
		}

		/// <summary>
		/// Returns start position of FIBEX signal instance according to data type and endianness.
		/// </summary>
		/// <returns>Start position (in bits).</returns>

		protected long getStartPosition(ISignalInstance fxSignalInstance)
		{
			// Instances without a bit position start at 0.
			if (fxSignalInstance.BitPosition == null)
				return 0;

			if (getByteOrder(fxSignalInstance) != ByteOrder.Opaque)
				return fxSignalInstance.BitPosition.Value;

			if (getByteOrder(fxSignalInstance.IsHighLowByteOrder) != ByteOrder.MostSignificantByteFirst)
				return fxSignalInstance.BitPosition.Value;

			// Only opaque instances with MSB-first order have their bit mirrored within the byte:
			// 13 ^ 7 = 10.
			return fxSignalInstance.BitPosition.Value ^ 0x7;
		}

		/// <summary>
		/// Returns "" when no base type can be derived; createISignal then leaves the base type
		/// null. Byte-array names round bits up to whole bytes: a BitLength of 12 gives (12 + 7) /
		/// 8 = 2, so "uint8_2_iso_8859_1".
		/// </summary>
		private string getBaseTypeName(ICoding fxCoding)
		{
			// The PNC check runs before BaseDataType, so a PNC coding always becomes a byte array.
			if (fxCoding.IsPncSignal)
			{
				if (fxCoding.BitLength == null)
					return "";
				return "uint8_" + (((fxCoding.BitLength.Value + 7) / 8).ToString()) + "_iso_8859_1";
			}
			else
				if (fxCoding.BaseDataType != null)
			{
				// A one-bit UInt8, Int8 or Other coding is "boolean". This check must stay ahead
				// of the plain UInt8 and Int8 cases.
				if ((fxCoding.BaseDataType == BaseDataType.UInt8 ||
					fxCoding.BaseDataType == BaseDataType.Int8 ||
					fxCoding.BaseDataType == BaseDataType.Other) && fxCoding.BitLength == 1)
					return "boolean";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt8)
					return "uint8";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int8)
					return "sint8";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt16)
					return "uint16";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int16)
					return "sint16";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt32)
					return "uint32";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int32)
					return "sint32";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt64)
					return "uint64";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int64)
					return "sint64";
				else
					if (fxCoding.BaseDataType == BaseDataType.Float32)
					return "float32";
				else
					if (fxCoding.BaseDataType == BaseDataType.Float64)
					return "float64";
				else
					if (fxCoding.BaseDataType == BaseDataType.AsciiString ||
					fxCoding.BaseDataType == BaseDataType.Unicode2String ||
					fxCoding.BaseDataType == BaseDataType.ByteField ||
					fxCoding.BaseDataType == BaseDataType.BitField)
				{
					if (fxCoding.BitLength != null)
						return "uint8_" + (((fxCoding.BitLength.Value + 7) / 8).ToString()) + "_iso_8859_1";
					else
						if (fxCoding.MinLength != null &&
						fxCoding.MaxLength == null)
						return "uint8_min" + (((fxCoding.MinLength.Value + 7) / 8).ToString()) + "_iso_8859_1";
					else
						if (fxCoding.MinLength != null &&
						fxCoding.MaxLength != null)
						return "uint8_min" + (((fxCoding.MinLength.Value + 7) / 8).ToString()) + "_max" + (((fxCoding.MaxLength.Value + 7) / 8).ToString()) + "_iso_8859_1";
				}
			}
			else
					if (fxCoding.Encoding != null)
			{
				if (fxCoding.BitLength == null)
					return "";

				// Encoded widths round up to the next integer size. 33 to 64 bits map to an 8-byte
				// array, and over 64 bits give "".
				if (fxCoding.Encoding.Value == Encoding.twoC)
				{
					if (fxCoding.BitLength == 1)
						return "boolean";
					else
						if (fxCoding.BitLength <= 8)
						return "sint8";
					else
						if (fxCoding.BitLength <= 16)
						return "sint16";
					else
						if (fxCoding.BitLength <= 32)
						return "sint32";
					else
						if (fxCoding.BitLength <= 64)
						return "uint8_8_iso_8859_1";
					else
						return "";
				}
				else
						if (fxCoding.Encoding.Value == Encoding.Unsigned)
				{
					if (fxCoding.BitLength == 1)
						return "boolean";
					else
						if (fxCoding.BitLength <= 8)
						return "uint8";
					else
						if (fxCoding.BitLength <= 16)
						return "uint16";
					else
						if (fxCoding.BitLength <= 32)
						return "uint32";
					else
						if (fxCoding.BitLength <= 64)
						return "uint8_8_iso_8859_1";
					else
						return "";
				}
				else
					return "";
			}
			else
				if (fxCoding.BitLength == null &&
				fxCoding.MinLength != null &&
				fxCoding.MaxLength != null)
				return "uint8_min" + (((fxCoding.MinLength.Value + 7) / 8).ToString()) + "_max" + (((fxCoding.MaxLength.Value + 7) / 8).ToString()) + "_iso_8859_1";

			return "";
		}

		/// <summary>
		/// Maps base data types to C++ fixed-width types. Strings, byte fields, bit fields and
		/// codings without a base data type give "".
		/// </summary>
		private string getCppNativeDeclaration(ICoding fxCoding)
		{
			if (fxCoding.BaseDataType != null)
			{
				if ((fxCoding.BaseDataType == BaseDataType.UInt8 ||
					fxCoding.BaseDataType == BaseDataType.Int8 ||
					fxCoding.BaseDataType == BaseDataType.Other) && fxCoding.BitLength == 1)
					return "bool";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt8)
					return "std::uint8_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int8)
					return "std::int8_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt16)
					return "std::uint16_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int16)
					return "std::int16_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt32)
					return "std::uint32_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int32)
					return "std::int32_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.UInt64)
					return "std::uint64_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.Int64)
					return "std::int64_t";
				else
					if (fxCoding.BaseDataType == BaseDataType.Float32)
					return "float";
				else
					if (fxCoding.BaseDataType == BaseDataType.Float64)
					return "double";
			}

			return "";
		}

		private string getSignalGroupName(ISignalGroup fxSignalGroup)
		{
			// Adds the "SG_" prefix unless it is already there: "Door" gives "SG_Door", while
			// "SG_Door" stays unchanged.
			if (!fxSignalGroup.ShortName.StartsWith("SG_"))
				return "SG_" + fxSignalGroup.ShortName;
			return fxSignalGroup.ShortName;
		}

		/// <summary>
		/// Returns number of repetitions corresponding to given final repetitions number.
		/// </summary>
		/// <param name="finalRepetitions">Final repetitions number.</param>
		/// <returns>Number of repetitions.</returns>
		protected virtual long getNumberOfRepetitions(long finalRepetitions)
		{
			// Final repetitions above zero are reduced by one, so 3 gives 2. Zero and negative
			// values pass through unchanged.
			if (finalRepetitions > 0)
				return finalRepetitions - 1;
			else
				return finalRepetitions;
		}

		private double? getInvalidValue(ICoding fxCoding)
		{
			double? result = null;
			// Only NotValid constraints with equal lower and upper limits define an invalid value.
			// The first such constraint wins and later ones are ignored.
			foreach (ICompuMethod fxCompuMethod in fxCoding.CompuMethods)
				foreach (IScaleConstr fxScaleConstr in fxCompuMethod.InternalConstrs)
					if (fxScaleConstr.LowerLimit != null && fxScaleConstr.UpperLimit != null && fxScaleConstr.Validity == ScaleConstrValidity.NotValid)
						if (fxScaleConstr.LowerLimit.Value == fxScaleConstr.UpperLimit.Value && result == null)
							result = fxScaleConstr.LowerLimit.Value;
			return result;
		}

		private double? getSeconds(string duration)
		{
			return converterAR30.getSeconds(duration);
		}

		private FrArTpAckType? getAckType(FrtpAckType? ackType)
		{
			if (!ackType.HasValue)
				return null;

			// Any ack type other than the two with-ack kinds maps to NoAck.
			return ackType.Value == FrtpAckType.FrtpAckWithoutRt ? FrArTpAckType.AckWithoutRt :
				(ackType.Value == FrtpAckType.FrtpAckWithRt ? FrArTpAckType.AckWithRt : FrArTpAckType.NoAck);
		}

		private MaximumMessageLengthType? getMaximumMessageLength(FrtpMaximumMessageLength? maximumMessageLength)
		{
			if (!maximumMessageLength.HasValue)
				return null;

			// Anything other than Iso and Iso6 maps to I4g.
			return maximumMessageLength.Value == FrtpMaximumMessageLength.FrtpIso ? MaximumMessageLengthType.Iso :
				(maximumMessageLength.Value == FrtpMaximumMessageLength.FrtpIso6 ? MaximumMessageLengthType.Iso6 : MaximumMessageLengthType.I4g);
		}

		private Nullable<double> getMinimumSeparationTime(Nullable<long> stMin)
		{
			if (!stMin.HasValue)
				return null;

			// Values 241 to 249 are read as tenths of a millisecond, so 243 gives 0.0003. All
			// other values are read as milliseconds, so 20 gives 0.02.
			if (stMin.Value >= 241 && stMin.Value <= 249)
				return (stMin.Value - 240) / 10000.0;
			else
				return stMin.Value / 1000.0;
		}

		#region Derived converters extending implementation

		/// <summary>
		/// Sets CAN network management data for CAN cluster.
		/// </summary>
		/// This method is to be overridden by derived converters to provide implementation specific CAN NM data specification.
		/// <param name="arCanNmCluster">Autosar CAN NM cluster object for the PDU-Direct CAN cluster.</param>
		protected virtual void setNmUserData(ICanNmCluster arCanNmCluster)
		{ }

		/// <summary>
		/// Sets CAN network management data for CAN node.
		/// </summary>
		/// This method is to be overridden by derived converters to provide implementation specific CAN NM data specification.
		/// <param name="arCanNmNode">Autosar CAN NM node object for the PDU-Direct CAN ECU.</param>
		protected virtual void setNmRangeConfig(ICanNmNode arCanNmNode)
		{ }

		/// <summary>
		/// Sets FlexRay network management data for FlexRay cluster.
		/// </summary>
		/// This method is to be overridden by derived converters to provide implementation specific FlexRay NM data specification.
		/// <param name="arFlexrayNmCluster">Autosar FlexRay NM cluster object for the FlexRay cluster.</param>
		protected virtual void setNmData(IFlexrayNmCluster arFlexrayNmCluster)
		{ }

		/// <summary>
		/// Sets FlexRay network management data for FlexRay cluster coupling.
		/// </summary>
		/// This method is to be overridden by derived converters to provide implementation specific FlexRay NM data specification.
		/// <param name="arFlexrayNmClusterCoupling">Autosar FlexRay NM cluster coupling object for the FlexRay cluster coupling.</param>
		protected virtual void setNmData(IFlexrayNmClusterCoupling arFlexrayNmClusterCoupling)
		{ }

		/// <summary>
		/// Sets FlexRay network management data for FlexRay ECU.
		/// </summary>
		/// This method is to be overridden by derived converters to provide implementation specific FlexRay NM data specification.
		/// <param name="arNmEcu">Autosar NM ECU object for the FlexRay ECU.</param>
		protected virtual void setFlexrayNmData(INmEcu arNmEcu)
		{ }

		/// <summary>
		/// Returns CAN TP addressing format.
		/// </summary>
		/// This method is to be overridden by derived converters to provide custom addressing format.
		/// <returns>CAN TP addressing format.</returns>
		protected virtual CanTpAddressingFormat getAddressingFormat()
		{
			return CanTpAddressingFormat.Standard;
		}

		/// <summary>
		/// Sets CAN node TP settings.
		/// </summary>
		/// This method is to be overridden by derived converters to provide implementation specific TP data specification.
		/// <param name="arCanTpNode">Autosar TP node object for the PDU-Direct CAN ECU.</param>
		/// <param name="tpAddress">Autosar TP address of the node.</param>
		protected virtual void setTpData(ICanTpNode arCanTpNode, long tpAddress)
		{ }

		#endregion

		#endregion
	}
}
