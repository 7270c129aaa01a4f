/*
 * Copies transmission timing and signal transfer properties from a DBC CAN bus onto the AUTOSAR
 * PDUs of one CAN cluster, with extension timing records able to override the DBC values.
 * SetPduTimingAttributes first indexes the extension PDU timings by PDU name. It then walks each
 * frame of the bus and branches by message type: plain signal frames, multiplexed frames split
 * into a dynamic and a static part, and network-management frames. For each frame it gathers the
 * send types of the mapped signals, derives cyclic and event-controlled timing in milliseconds,
 * and writes it to the PDU timing specification in seconds. For AR3 signal messages it then sets
 * receive timeouts on the signal ports of the receiving ECUs, and at the end it sets the
 * processing period of every ECU instance.
 */
#region

using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;
using AccessRights = GenTool_CsAsrSystemDesc.Model.AccessRights;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;

#endregion

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	internal partial class DbcConverter : Converter
	{
		/// <summary>
		/// Only fills in objects that already exist in arSystemManager: PDUs, timing
		/// specifications, signal mappings, ECU instances, connectors and signal ports are looked
		/// up by name, and anything not found is silently skipped.
		/// </summary>
		public virtual void SetPduTimingAttributes(ICANBus dbCanBus, ICanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			// Passed together with the frame name to every signal, multiplexed and NM PDU lookup
			// below, so only PDUs belonging to this cluster are found.
			string pduNameSuffix = "__" + arCanCluster.ShortName;
			// Extension timings keyed by PDU short name. A record that names a signal PDU is filed
			// under that PDU only, even if it also names a multiplexed PDU, and records naming
			// neither are dropped. When two records share a name, the first one enumerated is
			// kept.
			SortedDictionary<string, DbExtension.IIPduTiming> pduTimings = new SortedDictionary<string, DbExtension.IIPduTiming>();
			foreach (DbExtension.IIPduTiming iPduTiming in xtSystemManager.IPduTimings)
			{
				if (iPduTiming.SignalIPdu != null)
				{
					if (!pduTimings.ContainsKey(iPduTiming.SignalIPdu.ShortName))
					{
						pduTimings.Add(iPduTiming.SignalIPdu.ShortName, iPduTiming);
					}
					continue;
				}
				if (iPduTiming.MultiplexedIPdu != null && !pduTimings.ContainsKey(iPduTiming.MultiplexedIPdu.ShortName))
				{
					pduTimings.Add(iPduTiming.MultiplexedIPdu.ShortName, iPduTiming);
				}
			}
			var physicalChannel = arCanCluster.PhysicalChannels[0];
			foreach (ICANFrame dbFrame in dbCanBus.CANFrames)
			{
				// Frame attributes are read from the DBC alone; the extension data is merged into
				// them below.
				DbcAttrCanFrame frameAttributes = attributes.GetValues(dbFrame, (ISystemManager)null);
				// Only AR3 signal messages and NM user data messages are handled; any other frame
				// is skipped, including its receive timeouts.
				if (!frameAttributes.IsSigMessageAR3 && !isNmUserDataMessage(dbFrame))
				{
					continue;
				}
				MessageType messageType = frameAttributes.MessageType;
				bool? groupStateIndependentTimeout = null;
				long? txEventDlMonTimeoutFactor = null;
				AccessRights? accessRights = null;
				SortedDictionary<string, ISignalTiming> signalTimings = new SortedDictionary<string, ISignalTiming>();
				// An extension timing whose PDU name equals the frame name overrides the DBC frame
				// attributes field by field, and absent values leave the DBC value in place.
				// Periods arrive in seconds and are stored in milliseconds, truncated by the long
				// cast, so 0.0125 s becomes 12 ms.
				if (pduTimings.ContainsKey(((IStructDef)dbFrame).Name))
				{
					DbExtension.IIPduTiming pduTiming = pduTimings[((IStructDef)dbFrame).Name];
					if (pduTiming.PduSendType.HasValue)
					{
						frameAttributes.GenMsgSendType = getMsgSendType(pduTiming.PduSendType.Value);
					}
					if (pduTiming.NumberOfRepetitions.HasValue)
					{
						frameAttributes.GenMsgNrOfRepetition = pduTiming.NumberOfRepetitions.Value;
					}
					if (pduTiming.RepetitionPeriod.HasValue)
					{
						frameAttributes.GenMsgCycleTimeFast = (long)(1000.0 * pduTiming.RepetitionPeriod.Value);
					}
					if (pduTiming.MinimumDelay.HasValue)
					{
						frameAttributes.GenMsgDelayTime = (long)(1000.0 * pduTiming.MinimumDelay.Value);
					}
					// Signal timings of this PDU, keyed by system signal name with the first entry
					// winning; they later replace per-signal send types and supply receive
					// timeouts.
					foreach (ISignalTiming signalTiming in pduTiming.SignalTimings)
					{
						DbExtension.ISystemSignal systemSignal = signalTiming.SystemSignal;
						if (systemSignal != null && !signalTimings.ContainsKey(systemSignal.ShortName))
						{
							signalTimings.Add(systemSignal.ShortName, signalTiming);
						}
					}
					// Copied as is, including null; when no extension timing matches, these stay
					// null and are still assigned to the PDUs below.
					groupStateIndependentTimeout = pduTiming.IPduGroupStateIndependentTimeout;
					txEventDlMonTimeoutFactor = pduTiming.TxEventDlMonTimeoutFactor;
					// Any access right other than ReadOnly or ReadWrite leaves accessRights null.
					if (pduTiming.AccessRights == DbExtension.AccessRights.ReadOnly)
					{
						accessRights = AccessRights.ReadOnly;
					}
					else if (pduTiming.AccessRights == DbExtension.AccessRights.ReadWrite)
					{
						accessRights = AccessRights.ReadWrite;
					}
				}
				if (messageType == MessageType.Sig || messageType == MessageType.SigJ1939 || messageType == MessageType.SigPhysReq || messageType == MessageType.J1939Dcm)
				{
					// Each flag records whether at least one mapped signal of the frame has that
					// send type; together they decide which timing blocks the PDU receives.
					bool isCyclic = false;
					bool isOnWrite = false;
					bool isOnWriteWithRepetition = false;
					bool isOnChange = false;
					bool isOnChangeWithRepetition = false;
					bool isIfActive = false;
					bool isIfActiveWithRepetition = false;
					bool isOnChangeAndIfActive = false;
					bool isOnChangeAndIfActiveWithRepetition = false;
					foreach (IMappedSignal mappedSignal in ((IFrameOrPDU)dbFrame).MappedSignals)
					{
						ISignal signal = mappedSignal.Signal;
						// Signals without a definition and update signals do not influence the
						// frame timing.
						if (signal == null || isUpdateSignal(signal))
						{
							continue;
						}
						string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
						DbcAttrSignal signalAttributes = attributes.GetValues(signal);
						// An extension send type replaces the DBC GenSigSendType on the signal
						// attribute object before it is classified; send types not listed in the
						// switch set no flag.
						if (signalTimings.ContainsKey(signalName))
						{
							SignalSendType? signalSendType = signalTimings[signalName].SignalSendType;
							if (signalSendType.HasValue)
							{
								signalAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
							}
						}
						switch (signalAttributes.GenSigSendType)
						{
						case SigSendType.Cyclic:
							isCyclic = true;
							break;
						case SigSendType.OnWrite:
							isOnWrite = true;
							break;
						case SigSendType.OnWriteWithRepetition:
							isOnWriteWithRepetition = true;
							break;
						case SigSendType.OnChange:
							isOnChange = true;
							break;
						case SigSendType.OnChangeWithRepetition:
							isOnChangeWithRepetition = true;
							break;
						case SigSendType.IfActive:
							isIfActive = true;
							break;
						case SigSendType.IfActiveWithRepetition:
							isIfActiveWithRepetition = true;
							break;
						case SigSendType.OnChangeAndIfActive:
							isOnChangeAndIfActive = true;
							break;
						case SigSendType.OnChangeAndIfActiveWithRepetition:
							isOnChangeAndIfActiveWithRepetition = true;
							break;
						}
					}
					// For AR31 only, warns about mixing unrepeated and repeated event send types
					// within one frame. Each if/else-if pair reports at most one conflict, so
					// OnWrite together with both repeated types warns only about
					// OnWriteWithRepetition.
					if (arSystemManager.AR31)
					{
						if (isOnWrite && isOnWriteWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnWrite", "OnWriteWithRepetition");
						}
						else if (isOnWrite && isOnChangeWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnWrite", "OnChangeWithRepetition");
						}
						if (isOnChange && isOnChangeWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnChange", "OnChangeWithRepetition");
						}
						else if (isOnChange && isOnWriteWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnChange", "OnWriteWithRepetition");
						}
						if (isOnChangeAndIfActive && isOnChangeWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnChangeAndIfActive", "OnChangeWithRepetition");
						}
						else if (isOnChangeAndIfActive && isOnWriteWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnChangeAndIfActive", "OnWriteWithRepetition");
						}
						if (isOnChangeAndIfActiveWithRepetition && isOnChangeWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnChangeAndIfActiveWithRepetition", "OnChangeWithRepetition");
						}
						else if (isOnChangeAndIfActiveWithRepetition && isOnWriteWithRepetition)
						{
							writeWarningSignalSendTypeConflict1(dbFrame, "OnChangeAndIfActiveWithRepetition", "OnWriteWithRepetition");
						}
					}
					// A frame without a matching signal PDU or timing specification is skipped
					// entirely, which also skips its receive timeout handling further down.
					Model.ISignalIPdu signalIPdu = arSystemManager.GetSignalIPdu(((IStructDef)dbFrame).Name, pduNameSuffix);
					if (signalIPdu == null)
					{
						continue;
					}
					Model.IIPduTiming timingSpecification = signalIPdu.IPduTimingSpecification;
					if (timingSpecification == null)
					{
						continue;
					}
					signalIPdu.IPduGroupStateIndependentTimeout = groupStateIndependentTimeout;
					signalIPdu.TxEventDlMonTimeoutFactor = txEventDlMonTimeoutFactor;
					timingSpecification.AccessRights = accessRights;
					// Timing values in milliseconds; a value left null means the matching model
					// field is not touched.
					long? startDelay = null;
					long? cyclePeriod = null;
					long? numberOfRepeats = null;
					long? repetitionPeriod = null;
					long? txModeFalseStartDelay = null;
					long? txModeFalseCyclePeriod = null;
					long? txModeFalseNumberOfRepeats = null;
					long? txModeFalseRepetitionPeriod = null;
					// IfActive-style sending takes precedence over cyclic sending, and its cycle
					// comes from GenMsgCycleTimeFast instead of GenMsgCycleTime. A Cyclic frame
					// with GenMsgCycleTime 100 and one IfActive signal with GenMsgCycleTimeFast 20
					// therefore gets a 20 ms cycle.
					if (frameAttributes.GenMsgSendType == MsgSendType.IfActive || isIfActive || isIfActiveWithRepetition || isOnChangeAndIfActive || isOnChangeAndIfActiveWithRepetition)
					{
						startDelay = frameAttributes.GenMsgStartDelayTime;
						cyclePeriod = frameAttributes.GenMsgCycleTimeFast;
					}
					else if (frameAttributes.GenMsgSendType == MsgSendType.Cyclic || isCyclic)
					{
						startDelay = frameAttributes.GenMsgStartDelayTime;
						cyclePeriod = frameAttributes.GenMsgCycleTime;
					}
					// Repeated event sends take the frame's repetition count and use the fast
					// cycle as period. Unrepeated event types, including both OnChangeAndIfActive
					// types, get explicit zero repeats and period, while IfActive alone sets
					// nothing here.
					if (isOnWriteWithRepetition || isOnChangeWithRepetition)
					{
						numberOfRepeats = getNumberOfRepetitions(frameAttributes.GenMsgNrOfRepetition);
						repetitionPeriod = frameAttributes.GenMsgCycleTimeFast;
					}
					else if (isOnWrite || isOnChange || isOnChangeAndIfActive || isOnChangeAndIfActiveWithRepetition)
					{
						numberOfRepeats = 0L;
						repetitionPeriod = 0L;
					}
					// TxModeFalse timing, only when processTxModeFalse allows it. Cyclic frames
					// use the regular GenMsgCycleTime here even when IfActive signals exist, and
					// unlike the branch above, IfActiveWithRepetition and
					// OnChangeAndIfActiveWithRepetition count as repeated.
					if (processTxModeFalse())
					{
						if (frameAttributes.GenMsgSendType == MsgSendType.Cyclic || isCyclic)
						{
							txModeFalseStartDelay = frameAttributes.GenMsgStartDelayTime;
							txModeFalseCyclePeriod = frameAttributes.GenMsgCycleTime;
						}
						if (isOnWriteWithRepetition || isOnChangeWithRepetition || isIfActiveWithRepetition || isOnChangeAndIfActiveWithRepetition)
						{
							txModeFalseNumberOfRepeats = getNumberOfRepetitions(frameAttributes.GenMsgNrOfRepetition);
							txModeFalseRepetitionPeriod = frameAttributes.GenMsgCycleTimeFast;
						}
						else if (isOnWrite || isOnChange || isIfActive || isOnChangeAndIfActive)
						{
							txModeFalseNumberOfRepeats = 0L;
							txModeFalseRepetitionPeriod = 0L;
						}
					}
					// A zero cycle is reported together with the attribute it came from, but it is
					// still written, giving a repeating time of 0.
					if (cyclePeriod.HasValue)
					{
						if (cyclePeriod.Value == 0L)
						{
							if (frameAttributes.GenMsgSendType == MsgSendType.IfActive || isIfActive || isIfActiveWithRepetition || isOnChangeAndIfActive || isOnChangeAndIfActiveWithRepetition)
							{
								VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTimeFast value of 0", ((IStructDef)dbFrame).Name);
								VConsole.AppndWarning("SignalIPdu.CyclicTiming.RepeatingTime will be 0");
							}
							else
							{
								VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTime value of 0", ((IStructDef)dbFrame).Name);
								VConsole.AppndWarning("SignalIPdu.CyclicTiming.RepeatingTime will be 0");
							}
						}
						// Milliseconds become seconds, so 100 ms is written as 0.1. The starting
						// time is written only when the frame has a start delay.
						timingSpecification.CyclicTiming.RepeatingTime.Value = cyclePeriod.Value / 1000.0;
						if (startDelay.HasValue)
						{
							timingSpecification.CyclicTiming.StartingTime.Value = startDelay.Value / 1000.0;
						}
					}
					if (repetitionPeriod.HasValue)
					{
						// Zero repeats with a zero period is the normal unrepeated case; only a
						// nonzero repeat count combined with a zero period warns.
						if (numberOfRepeats.HasValue && numberOfRepeats.Value != 0L && repetitionPeriod.Value == 0L)
						{
							VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTimeFast value of 0", ((IStructDef)dbFrame).Name);
							VConsole.AppndWarning("SignalIPdu.EventControlledTiming.RepetitionPeriod will be 0");
						}
						if (numberOfRepeats.HasValue)
						{
							timingSpecification.EventControlledTiming.NumberOfRepeats = numberOfRepeats.Value;
						}
						timingSpecification.EventControlledTiming.RepetitionPeriod.Value = repetitionPeriod.Value / 1000.0;
					}
					if (txModeFalseCyclePeriod.HasValue)
					{
						timingSpecification.TxModeFalse.CyclicTiming.RepeatingTime.Value = txModeFalseCyclePeriod.Value / 1000.0;
						if (txModeFalseStartDelay.HasValue)
						{
							timingSpecification.TxModeFalse.CyclicTiming.StartingTime.Value = txModeFalseStartDelay.Value / 1000.0;
						}
					}
					if (txModeFalseRepetitionPeriod.HasValue)
					{
						if (txModeFalseNumberOfRepeats.HasValue)
						{
							timingSpecification.TxModeFalse.EventControlledTiming.NumberOfRepeats = txModeFalseNumberOfRepeats.Value;
						}
						timingSpecification.TxModeFalse.EventControlledTiming.RepetitionPeriod.Value = txModeFalseRepetitionPeriod.Value / 1000.0;
					}
					// Written whenever the frame has a delay, whatever the send type, possibly the
					// value set from the extension timing above; 5 ms becomes 0.005.
					if (frameAttributes.GenMsgDelayTime.HasValue)
					{
						timingSpecification.MinimumDelay = frameAttributes.GenMsgDelayTime.Value / 1000.0;
					}
					// A proxy send type recorded for this frame name replaces the aggregated PDU
					// transfer property before it is given to the proxy signals below.
					SignalSendType? proxySendType = null;
					if (extendedProxySignalData.ContainsKey(((IStructDef)dbFrame).Name))
					{
						proxySendType = extendedProxySignalData[((IStructDef)dbFrame).Name].SendType;
					}
					// The PDU transfer property only climbs from Pending to
					// TriggeredWithoutRepetition to Triggered, so it ends at the strongest of
					// these three among the mapped signals; other property values leave it
					// unchanged. The extension send type override is applied here exactly as in
					// the first pass.
					TransferProperty pduTransferProperty = TransferProperty.Pending;
					foreach (IMappedSignal mappedSignal in ((IFrameOrPDU)dbFrame).MappedSignals)
					{
						ISignal signal = mappedSignal.Signal;
						if (signal == null || isUpdateSignal(signal))
						{
							continue;
						}
						string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
						DbcAttrSignal signalAttributes = attributes.GetValues(signal);
						if (signalTimings.ContainsKey(signalName))
						{
							SignalSendType? signalSendType = signalTimings[signalName].SignalSendType;
							if (signalSendType.HasValue)
							{
								signalAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
							}
						}
						IISignalToIPduMapping signalMapping = signalIPdu.GetISignalToIPduMapping(signalName);
						if (signalMapping != null)
						{
							signalMapping.TransferProperty = getTransferProperty(signalAttributes.GenSigSendType);
							if ((pduTransferProperty == TransferProperty.Pending && signalMapping.TransferProperty == TransferProperty.TriggeredWithoutRepetition)
								|| (pduTransferProperty == TransferProperty.Pending && signalMapping.TransferProperty == TransferProperty.Triggered)
								|| (pduTransferProperty == TransferProperty.TriggeredWithoutRepetition && signalMapping.TransferProperty == TransferProperty.Triggered))
							{
								pduTransferProperty = signalMapping.TransferProperty.Value;
							}
							// Each IfActive-style signal adds a transmission mode condition to its
							// mapping that compares against the DBC GenSigInactiveValue, or
							// against 0 when that is not set.
							if (signalAttributes.GenSigSendType == SigSendType.IfActive || signalAttributes.GenSigSendType == SigSendType.IfActiveWithRepetition || signalAttributes.GenSigSendType == SigSendType.OnChangeAndIfActive || signalAttributes.GenSigSendType == SigSendType.OnChangeAndIfActiveWithRepetition)
							{
								timingSpecification.CreateTxModeCondition_MaskedNewDiffersX(4294967295L, signalAttributes.GenSigInactiveValue.HasValue ? signalAttributes.GenSigInactiveValue.Value : 0L, signalMapping);
							}
						}
					}
					if (proxySendType.HasValue)
					{
						pduTransferProperty = getTransferProperty(getSigSendType(proxySendType.Value));
					}
					// Final pass over the PDU's mappings: proxy signals receive the PDU-wide
					// transfer property, then signal groups are forced to Pending. Because the
					// group check runs second, a group ends at Pending even when it is also a
					// proxy signal.
					foreach (IISignalToIPduMapping signalMapping in signalIPdu.ISignalToIPduMappings)
					{
						IISignal mappedISignal = signalMapping.Signal;
						if (mappedISignal != null)
						{
							if (mappedISignal.IsProxySignal)
							{
								signalMapping.TransferProperty = pduTransferProperty;
							}
							if (mappedISignal.SystemSignal is ISystemSignalGroup)
							{
								signalMapping.TransferProperty = TransferProperty.Pending;
							}
						}
					}
				}
				else if (messageType == MessageType.Mx)
				{
					// Multiplexed frames accept only NoMsgSendType or Cyclic at frame level;
					// anything else is logged as an error, and the whole frame, including its
					// receive timeouts, is skipped.
					if (frameAttributes.GenMsgSendType != MsgSendType.NoMsgSendType && frameAttributes.GenMsgSendType != MsgSendType.Cyclic)
					{
						VConsole.WriteError("DBC multiplexed message {0} is IfActive", ((IStructDef)dbFrame).Name);
						VConsole.AppndError("Cannot define SignalIPdu timing");
						continue;
					}
					// The first multiplexor signal is the selector, and its multiplexed signals
					// are the ones sorted into the dynamic alternatives below.
					IMappedSignal multiplexorMappedSignal = ((IFrameOrPDU)dbFrame).MultiplexorSignals[0u];
					ISignal multiplexorSignal = multiplexorMappedSignal.Signal;
					if (multiplexorSignal == null)
					{
						continue;
					}
					IMultiplexedIPdu multiplexedIPdu = arSystemManager.GetMultiplexedIPdu(((IStructDef)dbFrame).Name, pduNameSuffix);
					if (multiplexedIPdu == null)
					{
						continue;
					}
					if (multiplexedIPdu.DynamicPart != null)
					{
						// alternativeIndex is the position in the alternatives list and also
						// advances for skipped alternatives, so each alternative's start offset
						// stays tied to its position.
						int alternativeIndex = 0;
						int alternativeCount = multiplexedIPdu.DynamicPart.DynamicPartAlternatives.Count;
						foreach (IDynamicPartAlternative dynamicPartAlternative in multiplexedIPdu.DynamicPart.DynamicPartAlternatives)
						{
							Model.ISignalIPdu alternativeIPdu = dynamicPartAlternative.IPdu;
							if (alternativeIPdu == null)
							{
								alternativeIndex++;
								continue;
							}
							Model.IIPduTiming alternativeTiming = alternativeIPdu.IPduTimingSpecification;
							if (alternativeTiming == null)
							{
								alternativeIndex++;
								continue;
							}
							// The extension values gathered for the frame apply equally to every
							// alternative PDU.
							alternativeIPdu.IPduGroupStateIndependentTimeout = groupStateIndependentTimeout;
							alternativeIPdu.TxEventDlMonTimeoutFactor = txEventDlMonTimeoutFactor;
							alternativeTiming.AccessRights = accessRights;
							bool isCyclic = false;
							bool isOnWrite = false;
							bool isOnWriteWithRepetition = false;
							bool isOnChange = false;
							bool isOnChangeWithRepetition = false;
							bool isIfActive = false;
							bool isIfActiveWithRepetition = false;
							bool isOnChangeAndIfActive = false;
							bool isOnChangeAndIfActiveWithRepetition = false;
							foreach (IMappedSignal multiplexedSignal in multiplexorMappedSignal.MultiplexedSignals)
							{
								ISignal signal = multiplexedSignal.Signal;
								// Only signals whose multiplexor value matches this alternative's
								// selector code count toward its flags and get a transfer
								// property.
								if (signal == null || isUpdateSignal(signal) || !hasMultiplexorValue(multiplexedSignal, dynamicPartAlternative.SelectorFieldCode))
								{
									continue;
								}
								string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
								DbcAttrSignal signalAttributes = attributes.GetValues(signal);
								if (signalTimings.ContainsKey(signalName))
								{
									SignalSendType? signalSendType = signalTimings[signalName].SignalSendType;
									if (signalSendType.HasValue)
									{
										signalAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
									}
								}
								switch (signalAttributes.GenSigSendType)
								{
								case SigSendType.Cyclic:
									isCyclic = true;
									break;
								case SigSendType.OnWrite:
									isOnWrite = true;
									break;
								case SigSendType.OnWriteWithRepetition:
									isOnWriteWithRepetition = true;
									break;
								case SigSendType.OnChange:
									isOnChange = true;
									break;
								case SigSendType.OnChangeWithRepetition:
									isOnChangeWithRepetition = true;
									break;
								case SigSendType.IfActive:
									isIfActive = true;
									break;
								case SigSendType.IfActiveWithRepetition:
									isIfActiveWithRepetition = true;
									break;
								case SigSendType.OnChangeAndIfActive:
									isOnChangeAndIfActive = true;
									break;
								case SigSendType.OnChangeAndIfActiveWithRepetition:
									isOnChangeAndIfActiveWithRepetition = true;
									break;
								}
								IISignalToIPduMapping signalMapping = alternativeIPdu.GetISignalToIPduMapping(signalName);
								if (signalMapping != null)
								{
									signalMapping.TransferProperty = getTransferProperty(signalAttributes.GenSigSendType);
								}
							}
							// The multiplexor signal belongs to every alternative, so its send
							// type adds to every alternative's flags, and its mapping in each
							// alternative gets a transfer property.
							string multiplexorName = getSignalName((IFrameOrPDU)dbFrame, multiplexorSignal);
							DbcAttrSignal multiplexorAttributes = attributes.GetValues(multiplexorSignal);
							if (signalTimings.ContainsKey(multiplexorName))
							{
								SignalSendType? signalSendType = signalTimings[multiplexorName].SignalSendType;
								if (signalSendType.HasValue)
								{
									multiplexorAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
								}
							}
							switch (multiplexorAttributes.GenSigSendType)
							{
							case SigSendType.Cyclic:
								isCyclic = true;
								break;
							case SigSendType.OnWrite:
								isOnWrite = true;
								break;
							case SigSendType.OnWriteWithRepetition:
								isOnWriteWithRepetition = true;
								break;
							case SigSendType.OnChange:
								isOnChange = true;
								break;
							case SigSendType.OnChangeWithRepetition:
								isOnChangeWithRepetition = true;
								break;
							case SigSendType.IfActive:
								isIfActive = true;
								break;
							case SigSendType.IfActiveWithRepetition:
								isIfActiveWithRepetition = true;
								break;
							case SigSendType.OnChangeAndIfActive:
								isOnChangeAndIfActive = true;
								break;
							case SigSendType.OnChangeAndIfActiveWithRepetition:
								isOnChangeAndIfActiveWithRepetition = true;
								break;
							}
							IISignalToIPduMapping multiplexorMapping = alternativeIPdu.GetISignalToIPduMapping(multiplexorName);
							if (multiplexorMapping != null)
							{
								multiplexorMapping.TransferProperty = getTransferProperty(multiplexorAttributes.GenSigSendType);
							}
							// Only the OnWrite and OnChange conflicts are checked here; the
							// IfActive-style types are reported as errors just below instead.
							if (arSystemManager.AR31)
							{
								if (isOnWrite && isOnWriteWithRepetition)
								{
									writeWarningSignalSendTypeConflict2(dbFrame, dynamicPartAlternative.SelectorFieldCode, "OnWrite", "OnWriteWithRepetition");
								}
								else if (isOnWrite && isOnChangeWithRepetition)
								{
									writeWarningSignalSendTypeConflict2(dbFrame, dynamicPartAlternative.SelectorFieldCode, "OnWrite", "OnChangeWithRepetition");
								}
								if (isOnChange && isOnChangeWithRepetition)
								{
									writeWarningSignalSendTypeConflict2(dbFrame, dynamicPartAlternative.SelectorFieldCode, "OnChange", "OnChangeWithRepetition");
								}
								else if (isOnChange && isOnWriteWithRepetition)
								{
									writeWarningSignalSendTypeConflict2(dbFrame, dynamicPartAlternative.SelectorFieldCode, "OnChange", "OnWriteWithRepetition");
								}
							}
							// IfActive-style send types are reported as illegal inside a dynamic
							// part. Only the first of them in this order is reported, and
							// processing of the alternative continues.
							if (isIfActive)
							{
								writeErrorSignalSendTypeIllegal1(dbFrame, dynamicPartAlternative.SelectorFieldCode, "IfActive");
							}
							else if (isIfActiveWithRepetition)
							{
								writeErrorSignalSendTypeIllegal1(dbFrame, dynamicPartAlternative.SelectorFieldCode, "IfActiveWithRepetition");
							}
							else if (isOnChangeAndIfActive)
							{
								writeErrorSignalSendTypeIllegal1(dbFrame, dynamicPartAlternative.SelectorFieldCode, "OnChangeAndIfActive");
							}
							else if (isOnChangeAndIfActiveWithRepetition)
							{
								writeErrorSignalSendTypeIllegal1(dbFrame, dynamicPartAlternative.SelectorFieldCode, "OnChangeAndIfActiveWithRepetition");
							}
							// Alternatives are sent in turn: each one repeats every
							// alternativeCount frame cycles and starts offset by its index. With 3
							// alternatives, GenMsgCycleTime 100 and start delay 10, every
							// alternative repeats at 0.3 and the one at index 1 starts at 0.11; a
							// missing start delay counts as 0.
							if (frameAttributes.GenMsgSendType == MsgSendType.Cyclic || isCyclic)
							{
								long startDelay = frameAttributes.GenMsgStartDelayTime.HasValue ? frameAttributes.GenMsgStartDelayTime.Value : 0L;
								alternativeTiming.CyclicTiming.RepeatingTime.Value = alternativeCount * frameAttributes.GenMsgCycleTime / 1000.0;
								alternativeTiming.CyclicTiming.StartingTime.Value = (startDelay + alternativeIndex * frameAttributes.GenMsgCycleTime) / 1000.0;
							}
							// Same repetition rule as for plain frames, except that IfActive-style
							// types never set it here.
							if (isOnWriteWithRepetition || isOnChangeWithRepetition)
							{
								alternativeTiming.EventControlledTiming.NumberOfRepeats = getNumberOfRepetitions(frameAttributes.GenMsgNrOfRepetition);
								alternativeTiming.EventControlledTiming.RepetitionPeriod.Value = frameAttributes.GenMsgCycleTimeFast / 1000.0;
							}
							else if (isOnWrite || isOnChange)
							{
								alternativeTiming.EventControlledTiming.NumberOfRepeats = 0L;
								alternativeTiming.EventControlledTiming.RepetitionPeriod.Value = 0.0;
							}
							if (frameAttributes.GenMsgDelayTime.HasValue)
							{
								alternativeTiming.MinimumDelay = frameAttributes.GenMsgDelayTime.Value / 1000.0;
							}
							alternativeIndex++;
							foreach (IISignalToIPduMapping signalMapping in alternativeIPdu.ISignalToIPduMappings)
							{
								IISignal mappedISignal = signalMapping.Signal;
								if (mappedISignal != null && mappedISignal.SystemSignal is ISystemSignalGroup)
								{
									signalMapping.TransferProperty = TransferProperty.Pending;
								}
							}
						}
					}
					// The static part gets no cycle here, only zero event repetitions, the frame's
					// minimum delay and TriggeredWithoutRepetition on every mapping that is not a
					// group. A missing static PDU or timing specification skips the rest of the
					// frame, including its receive timeouts.
					if (multiplexedIPdu.StaticPart != null)
					{
						Model.ISignalIPdu staticIPdu = multiplexedIPdu.StaticPart.IPdu;
						if (staticIPdu == null)
						{
							continue;
						}
						Model.IIPduTiming staticTiming = staticIPdu.IPduTimingSpecification;
						if (staticTiming == null)
						{
							continue;
						}
						staticIPdu.IPduGroupStateIndependentTimeout = groupStateIndependentTimeout;
						staticIPdu.TxEventDlMonTimeoutFactor = txEventDlMonTimeoutFactor;
						staticTiming.AccessRights = accessRights;
						bool isIfActive = false;
						bool isIfActiveWithRepetition = false;
						bool isOnChangeAndIfActive = false;
						bool isOnChangeAndIfActiveWithRepetition = false;
						// Signals that are neither multiplexor nor multiplexed form the static
						// part, and they are checked only for IfActive-style send types, which are
						// errors here.
						foreach (IMappedSignal mappedSignal in ((IFrameOrPDU)dbFrame).MappedSignals)
						{
							if (mappedSignal.IsMultiplexor || mappedSignal.IsMultiplexed)
							{
								continue;
							}
							ISignal signal = mappedSignal.Signal;
							if (signal != null)
							{
								string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
								DbcAttrSignal signalAttributes = attributes.GetValues(signal);
								if (signalTimings.ContainsKey(signalName))
								{
									SignalSendType? signalSendType = signalTimings[signalName].SignalSendType;
									if (signalSendType.HasValue)
									{
										signalAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
									}
								}
								switch (signalAttributes.GenSigSendType)
								{
								case SigSendType.IfActive:
									isIfActive = true;
									break;
								case SigSendType.IfActiveWithRepetition:
									isIfActiveWithRepetition = true;
									break;
								case SigSendType.OnChangeAndIfActive:
									isOnChangeAndIfActive = true;
									break;
								case SigSendType.OnChangeAndIfActiveWithRepetition:
									isOnChangeAndIfActiveWithRepetition = true;
									break;
								}
							}
						}
						if (isIfActive)
						{
							writeErrorSignalSendTypeIllegal2(dbFrame, "IfActive");
						}
						else if (isIfActiveWithRepetition)
						{
							writeErrorSignalSendTypeIllegal2(dbFrame, "IfActiveWithRepetition");
						}
						else if (isOnChangeAndIfActive)
						{
							writeErrorSignalSendTypeIllegal2(dbFrame, "OnChangeAndIfActive");
						}
						else if (isOnChangeAndIfActiveWithRepetition)
						{
							writeErrorSignalSendTypeIllegal2(dbFrame, "OnChangeAndIfActiveWithRepetition");
						}
						staticTiming.EventControlledTiming.NumberOfRepeats = 0L;
						staticTiming.EventControlledTiming.RepetitionPeriod.Value = 0.0;
						if (frameAttributes.GenMsgDelayTime.HasValue)
						{
							staticTiming.MinimumDelay = frameAttributes.GenMsgDelayTime.Value / 1000.0;
						}
						foreach (IISignalToIPduMapping signalMapping in staticIPdu.ISignalToIPduMappings)
						{
							IISignal mappedISignal = signalMapping.Signal;
							if (mappedISignal != null)
							{
								if (mappedISignal.SystemSignal is ISystemSignalGroup)
								{
									signalMapping.TransferProperty = TransferProperty.Pending;
								}
								else
								{
									signalMapping.TransferProperty = TransferProperty.TriggeredWithoutRepetition;
								}
							}
						}
					}
				}
				else if (messageType == MessageType.Nm)
				{
					INmPdu nmPdu = arSystemManager.GetNmPdu(((IStructDef)dbFrame).Name, pduNameSuffix);
					if (nmPdu == null)
					{
						continue;
					}
					// With AR31, or whenever the NM PDU has user data, transfer properties go to
					// the user-data PDUs, and repeated user-data entries are skipped. Every frame
					// signal is looked up by name in each user-data PDU, and signals a PDU lacks
					// are passed over.
					if (arSystemManager.AR31 || nmPdu.NmUserDatas.Count > 0)
					{
						foreach (INmUserData nmUserData in nmPdu.NmUserDatas)
						{
							if (nmUserData.Repeated)
							{
								continue;
							}
							Model.ISignalIPdu userDataIPdu = nmUserData.Data;
							if (userDataIPdu == null)
							{
								continue;
							}
							foreach (IMappedSignal mappedSignal in ((IFrameOrPDU)dbFrame).MappedSignals)
							{
								ISignal signal = mappedSignal.Signal;
								if (signal != null)
								{
									string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
									DbcAttrSignal signalAttributes = attributes.GetValues(signal);
									if (signalTimings.ContainsKey(signalName))
									{
										SignalSendType? signalSendType = signalTimings[signalName].SignalSendType;
										if (signalSendType.HasValue)
										{
											signalAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
										}
									}
									IISignalToIPduMapping signalMapping = userDataIPdu.GetISignalToIPduMapping(signalName);
									if (signalMapping != null)
									{
										signalMapping.TransferProperty = getTransferProperty(signalAttributes.GenSigSendType);
									}
								}
							}
							// Signal groups end at Pending whatever their send type produced
							// above.
							foreach (IISignalToIPduMapping signalMapping in userDataIPdu.ISignalToIPduMappings)
							{
								IISignal mappedISignal = signalMapping.Signal;
								if (mappedISignal != null && mappedISignal.SystemSignal is ISystemSignalGroup)
								{
									signalMapping.TransferProperty = TransferProperty.Pending;
								}
							}
						}
					}
					// With AR32 and no user data, the signal mappings sit directly on the NM PDU.
					if (arSystemManager.AR32 && nmPdu.NmUserDatas.Count == 0)
					{
						foreach (IMappedSignal mappedSignal in ((IFrameOrPDU)dbFrame).MappedSignals)
						{
							ISignal signal = mappedSignal.Signal;
							if (signal != null)
							{
								string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
								DbcAttrSignal signalAttributes = attributes.GetValues(signal);
								if (signalTimings.ContainsKey(signalName))
								{
									SignalSendType? signalSendType = signalTimings[signalName].SignalSendType;
									if (signalSendType.HasValue)
									{
										signalAttributes.GenSigSendType = getSigSendType(signalSendType.Value);
									}
								}
								IISignalToIPduMapping signalMapping = nmPdu.GetISignalToIPduMapping(signalName);
								if (signalMapping != null)
								{
									signalMapping.TransferProperty = getTransferProperty(signalAttributes.GenSigSendType);
								}
							}
						}
					}
				}
				// Receive timeouts: for each receiving CAN node of each signal, a timeout in
				// seconds is written to that ECU's signal port. The extension RxTimeout, already
				// in seconds, wins over the DBC timeout attributes, which are in milliseconds.
				if (frameAttributes.IsSigMessageAR3)
				{
					foreach (IMappedSignal mappedSignal in ((IFrameOrPDU)dbFrame).MappedSignals)
					{
						ISignal signal = mappedSignal.Signal;
						if (signal == null || isUpdateSignal(signal))
						{
							continue;
						}
						string signalName = getSignalName((IFrameOrPDU)dbFrame, signal);
						DbcAttrSignal signalAttributes = attributes.GetValues(signal);
						double? rxTimeout = null;
						if (signalTimings.ContainsKey(signalName))
						{
							rxTimeout = signalTimings[signalName].RxTimeout;
						}
						// When processGenSigTimeoutTime returns false, only extension receive
						// timeouts are used, and signals without one are skipped.
						if (!processGenSigTimeoutTime() && !rxTimeout.HasValue)
						{
							continue;
						}
						foreach (INodeRxSignal nodeRxSignal in mappedSignal.NodeRxSignals)
						{
							if (nodeRxSignal.Node == null || !(nodeRxSignal.Node is ICANNode))
							{
								continue;
							}
							ICANNode rxNode = (ICANNode)nodeRxSignal.Node;
							// A node that also transmits this frame gets no receive timeout.
							if (dbFrame.TxCANNodes.GetCANNodeByName(((INode)rxNode).Name) != null)
							{
								continue;
							}
							string nodeName = getNodeName((INode)rxNode, xtSystemManager);
							// Receptions routed by a gateway, either for the whole PDU or for this
							// signal, get no timeout here.
							if (xtSystemManager.IsGatewayRoutingCanRxApplPdu(nodeName, arCanCluster.ShortName, ((IStructDef)dbFrame).Name) || xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, arCanCluster.ShortName, ((IStructDef)dbFrame).Name, signalName))
							{
								continue;
							}
							long? timeoutTime;
							// A per-ECU GenSigTimeoutTime on the signal takes precedence over the
							// attribute of the node receive signal.
							if (signalAttributes.GenSigTimeoutTime_Ecu != null && signalAttributes.GenSigTimeoutTime_Ecu.ContainsKey(nodeName))
							{
								timeoutTime = signalAttributes.GenSigTimeoutTime_Ecu[nodeName];
							}
							else
							{
								DbcAttrNodeRxSignal nodeRxAttributes = attributes.GetValues(nodeRxSignal);
								timeoutTime = nodeRxAttributes.GenSigTimeoutTime;
							}
							// With neither source set there is nothing to write, so from here on
							// at least one is present, and timeoutTime.Value is read only when
							// rxTimeout is absent.
							if (!rxTimeout.HasValue && !timeoutTime.HasValue)
							{
								continue;
							}
							IEcuInstance ecuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, nodeName);
							if (ecuInstance == null)
							{
								continue;
							}
							// The connector name is CN_ followed by the cluster name; AR32 looks
							// it up among the CAN connectors, other versions among all connectors.
							string connectorName = "CN_" + arCanCluster.ShortName;
							ICommunicationConnector communicationConnector = arSystemManager.AR32 ? ecuInstance.GetCanCommunicationConnector(connectorName) : ecuInstance.GetCommunicationConnector(connectorName);
							if (communicationConnector == null)
							{
								continue;
							}
							if (messageType == MessageType.Sig || messageType == MessageType.SigJ1939 || messageType == MessageType.SigPhysReq || messageType == MessageType.J1939Dcm)
							{
								// Port names follow SP_ + signal + __ + PDU name + _Rx, so signal
								// Speed in frame Msg1 gives SP_Speed__Msg1_Rx. A DBC timeout of
								// 500 ms is written as 0.5, and a missing port is skipped.
								string signalPortName = "SP_" + signalName + "__" + ((IStructDef)dbFrame).Name + "_Rx";
								ISignalPort signalPort = communicationConnector.GetSignalPort(signalPortName);
								if (signalPort != null)
								{
									signalPort.Timeout = rxTimeout.HasValue ? rxTimeout.Value : timeoutTime.Value / 1000.0;
								}
							}
							else if (messageType == MessageType.Mx)
							{
								IMultiplexedIPdu multiplexedIPdu = arSystemManager.GetMultiplexedIPdu(((IStructDef)dbFrame).Name, pduNameSuffix);
								if (multiplexedIPdu == null)
								{
									continue;
								}
								// The multiplexor appears in every alternative PDU, so its timeout
								// goes to one port per alternative; other signals use the PDUs
								// that getSignalIPdus yields for them.
								if (mappedSignal.IsMultiplexor)
								{
									if (multiplexedIPdu.DynamicPart == null)
									{
										continue;
									}
									foreach (IDynamicPartAlternative dynamicPartAlternative in multiplexedIPdu.DynamicPart.DynamicPartAlternatives)
									{
										Model.ISignalIPdu alternativeIPdu = dynamicPartAlternative.IPdu;
										if (alternativeIPdu != null)
										{
											string signalPortName = "SP_" + signalName + "__" + alternativeIPdu.ShortName + "_Rx";
											ISignalPort signalPort = communicationConnector.GetSignalPort(signalPortName);
											if (signalPort != null)
											{
												signalPort.Timeout = rxTimeout.HasValue ? rxTimeout.Value : timeoutTime.Value / 1000.0;
											}
										}
									}
								}
								else
								{
									foreach (Model.ISignalIPdu signalIPdu in getSignalIPdus(multiplexedIPdu, mappedSignal))
									{
										string signalPortName = "SP_" + signalName + "__" + signalIPdu.ShortName + "_Rx";
										ISignalPort signalPort = communicationConnector.GetSignalPort(signalPortName);
										if (signalPort != null)
										{
											signalPort.Timeout = rxTimeout.HasValue ? rxTimeout.Value : timeoutTime.Value / 1000.0;
										}
									}
								}
							}
						}
					}
				}
			}
			// Runs once after all frames: every ECU instance the system manager holds gets a
			// ComProcessingPeriod of 0.001, whether or not it is on this cluster.
			foreach (IEcuInstance ecuInstance in arSystemManager.EcuInstances)
			{
				ecuInstance.ComProcessingPeriod = 0.001;
			}
		}
	}
}
