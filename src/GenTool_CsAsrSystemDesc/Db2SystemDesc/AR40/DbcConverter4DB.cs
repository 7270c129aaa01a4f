/*
 * Converts CAN database content into system description objects, overriding conversion steps of
 * the DbcConverter base class with rules driven by the DB attribute set. CreateSystemSignals
 * builds system signals, and the system signal groups named by each signal's FlexKomSigName
 * attribute, then reports frames that carry only part of a group. The createSignalGroupISignals
 * and registerSignalGroupISignals overrides find those groups by name to build ISignalGroups,
 * signal triggerings and per-ECU ports. SetPduTimingAttributes derives each frame's send type and
 * timing, writes IPdu timing specifications and sets receive timeouts on ports found by the same
 * names. The steps share name patterns such as "PT_", "ST_", "SP_" and "CN_" prefixes and "_o"
 * suffixes, so lookups only succeed for objects an earlier step created under exactly those names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using IIPduTiming = GenTool_CsAsrSystemDesc.Model40.IIPduTiming;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model40.ISystemSignal;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
	/// <summary>
	/// The constructor accepts only DbcAttributes4DB, which keeps valid the casts of the inherited
	/// attributes field to that type found throughout the class.
	/// </summary>
	internal class DbcConverter4DB : DbcConverter {
	
		public DbcConverter4DB (DbcAttributes4DB attributes) : base (Oem.Daimler, attributes)
		{
		}
	
		/// <summary>
		/// Runs two passes over the network's signal and NM frames. The first pass creates a system
		/// signal for each relevant mapped signal not yet known and, when the signal is marked as a
		/// group member, adds it to a system signal group. The second pass counts, per frame and
		/// multiplexor value, how many members of each group are present and logs an error when a
		/// group is incomplete. The second pass has to come after the first because it compares
		/// against the final group sizes.
		/// </summary>
		public override void CreateSystemSignals (string clName, Vector.COMdbLib.IDBNetwork dbNetwork, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			Vector.COMdbLib.IFrameOrPDU v_dbFrameOrPDU;
			SortedDictionary<string, ISystemSignalGroup> v_signalGroups;
			SortedDictionary<long, Dictionary<ISystemSignalGroup, int>> v_signalGroupCounts;
			long v_maxBitPosition;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalGroupName;
			string v_signalName;
			ISystemSignal v_arSystemSignal;
			ICompuMethod v_compuMethod;
			IDataConstr v_dataConstr;
			IUnit v_unit;
			ISystemSignalGroup v_arSystemSignalGroup;
			DbcAttrSignalDB v_attrSignal;
			long? v_multiplexorValue;

			foreach (Vector.COMdbLib.IFrameOrPDU loop_var_v_dbFrameOrPDU_0 in dbNetwork.FrameOrPDUs) {
				v_dbFrameOrPDU = loop_var_v_dbFrameOrPDU_0;
				// Only signal messages and NM messages take part; both overrides return false for
				// anything that is not a CAN frame.
				if (isSignalMessage(v_dbFrameOrPDU) || isNmUserDataMessage(v_dbFrameOrPDU)) {
					// Holds the groups created while processing this frame only. It is reset for
					// each frame, so a group first created by an earlier frame is not found here
					// and is handled by the branch below instead.
					v_signalGroups = new SortedDictionary<string, ISystemSignalGroup>();
					v_maxBitPosition = -1;
					// For dynamic-length PDUs this finds the largest start position among the
					// mapped signals; the signal at that position is created with the fourth
					// CreateSystemSignal argument set to true. For other frames the value stays
					// -1, so no non-negative start position matches it.
					if (isDynamicLengthPdu(v_dbFrameOrPDU)) {
						foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_1 in v_dbFrameOrPDU.MappedSignals) {
							v_dbMappedSignal = loop_var_v_dbMappedSignal_1;
							if (v_maxBitPosition < getStartPosition(v_dbMappedSignal)) {
								v_maxBitPosition = getStartPosition(v_dbMappedSignal);
							}
						}
					}
					foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_2 in v_dbFrameOrPDU.MappedSignals) {
						v_dbMappedSignal = loop_var_v_dbMappedSignal_2;
						v_dbSignal = v_dbMappedSignal.Signal;
						// Skips mapped signals without a database signal, update signals, and
						// signals lying in the NM header bits of NM frames as decided by
						// isNmSignal.
						if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(v_dbFrameOrPDU, getStartPosition(v_dbMappedSignal))) {
							v_signalName = getSignalName(v_dbFrameOrPDU, v_dbSignal);
							v_arSystemSignal = arSystemManager.GetSystemSignal(v_signalName);
							// Everything inside this block, group membership included, happens
							// only for signals not yet present in the system manager; a signal
							// already created from another frame keeps whatever group assignment
							// it got then.
							if (v_arSystemSignal == null) {
								v_arSystemSignal = arSystemManager.GetSystemSignal(v_signalName);
								if (v_arSystemSignal == null) {
									// Compu method and data constraint are looked up only when the
									// AR41_00043 flag is set, by "CM_" and "DC_" plus the signal
									// name. The unit comes from the compu method, so it is null
									// whenever the compu method is.
									v_compuMethod = (arSystemManager.AR41_00043) ? arSystemManager.GetCompuMethod(("CM_" + v_signalName)) : null;
									v_dataConstr = (arSystemManager.AR41_00043) ? arSystemManager.GetDataConstr(("DC_" + v_signalName)) : null;
									v_unit = (v_compuMethod != null) ? v_compuMethod.Unit : null;
									v_arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, v_signalName, v_dbSignal.Comment, (getStartPosition(v_dbMappedSignal) == v_maxBitPosition), v_compuMethod, v_dataConstr, v_unit);
									// A failed creation skips this mapped signal entirely,
									// including its group handling.
									if (v_arSystemSignal == null) {
										continue;
									}
								}
								// Multiplexor signals never join a signal group.
								if (!v_dbMappedSignal.IsMultiplexor) {
									v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
									// A non-empty FlexKomSigName that differs from the generated
									// signal name marks the signal as a group member. Every
									// group-related method below repeats this test, so all of them
									// agree on which signals are grouped.
									if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) {
										v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
										// A cache miss means the group either exists from an
										// earlier frame or has to be created now.
										if (!v_signalGroups.TryGetValue(v_signalGroupName, out v_arSystemSignalGroup)) {
											v_arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(v_signalGroupName);
											// A group built by an earlier frame is not extended.
											// If the signal is already in it nothing happens;
											// otherwise an error is logged and the signal stays
											// outside the group. Both paths skip addSystemSignal.
											if (v_arSystemSignalGroup != null) {
												if (v_arSystemSignalGroup.ContainsSystemSignal(v_arSystemSignal)) {
													continue;
												}
												VConsole.WriteError("Signal group signal {0}.{1} is not contained in existing signal group", new object[] {
													v_signalGroupName,
													v_signalName
												});
												continue;
											}
											// The group's comment comes from the FlexKomComment
											// attribute of the signal that first creates it; later
											// members do not change it.
											v_arSystemSignalGroup = arSystemManager.CreateSystemSignalGroup(PACKAGE_SYSTEMSIGNAL, v_signalGroupName, v_attrSignal.FlexKomComment);
											if (v_arSystemSignalGroup == null) {
												continue;
											}
											// Caching the new group lets later signals of the same
											// frame join it through addSystemSignal instead of
											// hitting the existing-group branch.
											v_signalGroups.Add(v_signalGroupName, v_arSystemSignalGroup);
										}
										addSystemSignal(v_arSystemSignalGroup, v_arSystemSignal);
									}
								}
							}
						}
					}
				}
			}
			// Second pass: the groups are complete now, so their SystemSignals counts can be
			// compared with how many members each frame carries.
			foreach (Vector.COMdbLib.IFrameOrPDU loop_var_v_dbFrameOrPDU_3 in dbNetwork.FrameOrPDUs) {
				v_dbFrameOrPDU = loop_var_v_dbFrameOrPDU_3;
				if (isSignalMessage(v_dbFrameOrPDU) || isNmUserDataMessage(v_dbFrameOrPDU)) {
					// Counts are keyed first by multiplexor value and then by group. The sorted
					// outer dictionary makes the errors appear in ascending multiplexor order,
					// with -1 first.
					v_signalGroupCounts = new SortedDictionary<long, Dictionary<ISystemSignalGroup, int>>();
					foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_4 in v_dbFrameOrPDU.MappedSignals) {
						v_dbMappedSignal = loop_var_v_dbMappedSignal_4;
						// Multiplexor signals are not counted, matching the first pass, where they
						// never join a group.
						if (!v_dbMappedSignal.IsMultiplexor) {
							v_dbSignal = v_dbMappedSignal.Signal;
							if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(v_dbFrameOrPDU, getStartPosition(v_dbMappedSignal))) {
								v_signalName = getSignalName(v_dbFrameOrPDU, v_dbSignal);
								v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
								if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) {
									v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
									v_arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(v_signalGroupName);
									if (v_arSystemSignalGroup != null) {
										// Signals without a unique multiplexor value are counted
										// under -1. Example: a group of three signals with two
										// members under value 1 and one under value 2 gives counts
										// {1: 2, 2: 1}, and both entries are reported as
										// incomplete.
										v_multiplexorValue = getUniqueMultiplexorValue(v_dbMappedSignal);
										if (!v_multiplexorValue.HasValue) {
											v_multiplexorValue = -1;
										}
										if (!v_signalGroupCounts.ContainsKey(v_multiplexorValue.Value)) {
											v_signalGroupCounts.Add(v_multiplexorValue.Value, new Dictionary<ISystemSignalGroup, int>());
										}
										if (!v_signalGroupCounts[v_multiplexorValue.Value].ContainsKey(v_arSystemSignalGroup)) {
											v_signalGroupCounts[v_multiplexorValue.Value].Add(v_arSystemSignalGroup, 0);
										}
										v_signalGroupCounts[v_multiplexorValue.Value][v_arSystemSignalGroup]++;
									}
								}
							}
						}
					}
					foreach (KeyValuePair<long, Dictionary<ISystemSignalGroup, int>> v_muxEntry in v_signalGroupCounts) {
						foreach (KeyValuePair<ISystemSignalGroup, int> v_groupEntry in v_muxEntry.Value) {
							// A count below the group size means the frame, or this multiplexor
							// page of it, carries only part of the group. Example: a 4-signal
							// group with 3 counted members gives "contains only 3 of 4".
							if (v_groupEntry.Value < v_groupEntry.Key.SystemSignals.Count) {
								// The wording depends on the frame: plain frames; multiplexed
								// frames with a multiplexor value, printed as two-digit hex so 10
								// shows as 0x0A; and multiplexed frames whose signals had no
								// unique value (key -1), printed as "(-)".
								if (v_dbFrameOrPDU.MultiplexorSignals.Count == 0) {
									VConsole.WriteError("Message {0} contains only {1:D} of {2:D} signals of signal group {3}", new object[] {
										v_dbFrameOrPDU.Name,
										v_groupEntry.Value,
										v_groupEntry.Key.SystemSignals.Count,
										v_groupEntry.Key.ShortName
									});
								} else if (v_muxEntry.Key >= 0) {
									VConsole.WriteError("Multiplexed message {0}(0x{1:X2}) contains only {2:D} of {3:D} signals of signal group {4}", new object[] {
										v_dbFrameOrPDU.Name,
										v_muxEntry.Key,
										v_groupEntry.Value,
										v_groupEntry.Key.SystemSignals.Count,
										v_groupEntry.Key.ShortName
									});
								} else {
									VConsole.WriteError("Multiplexed message {0}(-) contains only {1:D} of {2:D} signals of signal group {3}", new object[] {
										v_dbFrameOrPDU.Name,
										v_groupEntry.Value,
										v_groupEntry.Key.SystemSignals.Count,
										v_groupEntry.Key.ShortName
									});
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Builds ISignalGroups for a non-multiplexed frame. Nothing is done unless the PDU
		/// triggering "PT_" plus the PDU short name already exists. The first member of each group
		/// creates the ISignalGroup, maps it into the PDU and creates the signal triggering
		/// "ST_&lt;group&gt;_o&lt;frame&gt;", which the PDU triggering then references. Every
		/// member adds its ISignal, which has to exist already under the signal name and frame
		/// suffix.
		/// </summary>
		protected override void createSignalGroupISignals (Vector.COMdbLib.ICANFrame dbCanFrame, IISignalIPdu arISignalIPdu, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, SystemManager arSystemManager)
		{
			string v_pduName;
			IPduTriggering v_arPduTriggering;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			string v_signalGroupName;
			ISystemSignalGroup v_arSystemSignalGroup;
			IISignalGroup v_arISignalGroup;
			string v_arIPduTriggeringName;
			IISignalTriggering v_arISignalTriggering;
			IISignalTriggeringRefConditional v_arISignalTriggeringRefConditional;
			IISignal v_arISignal;

			v_pduName = "PT_" + arISignalIPdu.ShortName;
			v_arPduTriggering = arCanPhysicalChannel.GetPduTriggering(v_pduName);
			if (v_arPduTriggering == null) {
				return;
			}
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_3 in dbCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_3;
				if (!v_dbMappedSignal.IsMultiplexor) {
					v_dbSignal = v_dbMappedSignal.Signal;
					if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(dbCanFrame, getStartPosition(v_dbMappedSignal))) {
						v_signalName = getSignalName(dbCanFrame, v_dbSignal);
						v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
						// Unlike the signal creation pass, this step also requires
						// FlexKomSigStartPos to be set, so members without it are added to no
						// ISignalGroup.
						if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName && v_attrSignal.FlexKomSigStartPos != null) {
							v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
							v_arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(v_signalGroupName);
							if (v_arSystemSignalGroup != null) {
								// The group is looked up together with the frame suffix, so one
								// group name can give separate ISignalGroups for different
								// suffixes.
								v_arISignalGroup = arSystemManager.GetISignalGroup(v_signalGroupName, frSuffix);
								if (v_arISignalGroup == null) {
									v_arISignalGroup = arSystemManager.CreateISignalGroup(PACKAGE_ISIGNAL, v_signalGroupName, frSuffix, "", v_arSystemSignalGroup);
									// Each failure in this chain skips only the current member
									// signal.
									if (v_arISignalGroup == null) {
										continue;
									}
									createISignalToIPduMapping(dbCanFrame, arISignalIPdu, v_signalGroupName, "", v_arISignalGroup);
									// The register methods rebuild this triggering name and only
									// look it up, so the name patterns in these methods have to
									// stay identical.
									v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbCanFrame.Name;
									v_arISignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(v_arIPduTriggeringName, "", v_arISignalGroup);
									if (v_arISignalTriggering == null) {
										continue;
									}
									v_arISignalTriggeringRefConditional = v_arPduTriggering.CreateISignalTriggeringRefConditional(v_arISignalTriggering);
									if (v_arISignalTriggeringRefConditional == null) {
										continue;
									}
								}
								// An ISignal that is not found is skipped, and the group ends up
								// without that member.
								v_arISignal = arSystemManager.GetISignal(v_signalName, frSuffix);
								if (v_arISignal != null) {
									v_arISignalGroup.AddISignal(v_arISignal);
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Multiplexed counterpart of createSignalGroupISignals: each member is routed to the part
		/// PDU chosen by its unique multiplexor value, and the group is mapped into every part PDU
		/// that carries one of its members. Only the frame's first multiplexor is used, both for
		/// the null check and for the ISignal name suffix.
		/// </summary>
		protected override void createSignalGroupISignalsMx (Vector.COMdbLib.ICANFrame dbCanFrame, IMultiplexedIPdu arMultiplexedIPdu, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, SystemManager arSystemManager)
		{
			Vector.COMdbLib.IMappedSignal v_dbMultiplexor;
			Vector.COMdbLib.ISignal v_dbMultiplexorSignal;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			string v_signalGroupName;
			ISystemSignalGroup v_arSystemSignalGroup;
			long? v_multiplexorValue;
			IISignalIPdu v_arISignalIPdu;
			string v_arPduTriggeringName;
			IPduTriggering v_arPduTriggering;
			IISignalGroup v_arISignalGroup;
			string v_arIPduTriggeringName;
			IISignalTriggering v_arISignalTriggering;
			IISignalTriggeringRefConditional v_arISignalTriggeringRefConditional;
			string v_proposedSignalName;
			IISignal v_arISignal;

			// Indexing element 0 requires the frame to have at least one multiplexor signal.
			v_dbMultiplexor = dbCanFrame.MultiplexorSignals[0];
			v_dbMultiplexorSignal = v_dbMultiplexor.Signal;
			if (v_dbMultiplexorSignal == null) {
				return;
			}
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_4 in dbCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_4;
				if (!v_dbMappedSignal.IsMultiplexor) {
					v_dbSignal = v_dbMappedSignal.Signal;
					if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(dbCanFrame, getStartPosition(v_dbMappedSignal))) {
						v_signalName = getSignalName(dbCanFrame, v_dbSignal);
						v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
						if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName && v_attrSignal.FlexKomSigStartPos != null) {
							v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
							v_arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(v_signalGroupName);
							if (v_arSystemSignalGroup != null) {
								v_multiplexorValue = getUniqueMultiplexorValue(v_dbMappedSignal);
								// GetMultiplexedPartIPdu receives the possibly null multiplexor
								// value; a null result skips the signal.
								v_arISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(v_multiplexorValue);
								if (v_arISignalIPdu != null) {
									v_arPduTriggeringName = "PT_" + v_arISignalIPdu.ShortName;
									v_arPduTriggering = arCanPhysicalChannel.GetPduTriggering(v_arPduTriggeringName);
									if (v_arPduTriggering != null) {
										v_arISignalGroup = arSystemManager.GetISignalGroup(v_signalGroupName, frSuffix);
										if (v_arISignalGroup == null) {
											v_arISignalGroup = arSystemManager.CreateISignalGroup(PACKAGE_ISIGNAL, v_signalGroupName, frSuffix, "", v_arSystemSignalGroup);
											if (v_arISignalGroup == null) {
												continue;
											}
											createISignalToIPduMapping(dbCanFrame, v_arISignalIPdu, v_signalGroupName, "", v_arISignalGroup);
											v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbCanFrame.Name;
											v_arISignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(v_arIPduTriggeringName, "", v_arISignalGroup);
											if (v_arISignalTriggering == null) {
												continue;
											}
											v_arISignalTriggeringRefConditional = v_arPduTriggering.CreateISignalTriggeringRefConditional(v_arISignalTriggering);
											if (v_arISignalTriggeringRefConditional == null) {
												continue;
											}
										} else if (v_arISignalIPdu.GetISignalToIPduMapping(v_signalGroupName) == null) {
											createISignalToIPduMapping(dbCanFrame, v_arISignalIPdu, v_signalGroupName, "", v_arISignalGroup);
											v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbCanFrame.Name;
											v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
											if (v_arISignalTriggering == null) {
												continue;
											}
											v_arISignalTriggeringRefConditional = v_arPduTriggering.CreateISignalTriggeringRefConditional(v_arISignalTriggering);
											if (v_arISignalTriggeringRefConditional == null) {
												continue;
											}
										}
										// Multiplexed ISignals carry a suffix built from the
										// multiplexor signal and value, so the lookup name appends
										// getMultiplexorSuffix for this signal's value.
										v_proposedSignalName = v_signalName + getMultiplexorSuffix(v_dbMultiplexorSignal, v_multiplexorValue);
										v_arISignal = arSystemManager.GetISignal(v_proposedSignalName, frSuffix);
										if (v_arISignal != null) {
											v_arISignalGroup.AddISignal(v_arISignal);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Gives the receiving ECU one input port per signal group of the frame, counting only
		/// non-multiplexor signals that receivedByNode reports for this node. The port
		/// "SP_&lt;group&gt;_o&lt;frame&gt;_Rx" is created once per connector. On creation the ECU
		/// is registered on it, the port is attached to the group's signal triggering, and the ECU
		/// is registered on that triggering's conditional reference in the PDU triggering. Later
		/// members of the same group find the port and do nothing.
		/// </summary>
		protected override void registerSignalGroupISignalsRxEcu (string clName, Vector.COMdbLib.ICANFrame dbRxCanFrame, Vector.COMdbLib.ICANNode dbCanNode, IISignalIPdu arISignalIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			string v_pduName;
			IPduTriggering v_arPduTriggering;
			IEcuInstance v_arEcuInstance;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			string v_signalGroupName;
			string v_signalPortName;
			IISignalPort v_arISignalPort;
			string v_arIPduTriggeringName;
			IISignalTriggering v_arISignalTriggering;
			IISignalTriggeringRefConditional v_arISignalTriggeringRefConditional;

			v_pduName = "PT_" + arISignalIPdu.ShortName;
			v_arPduTriggering = arCanPhysicalChannel.GetPduTriggering(v_pduName);
			if (v_arPduTriggering == null) {
				return;
			}
			// The ECU instance is the connector's parent and is registered on every port and
			// conditional reference this method touches.
			v_arEcuInstance = arCanCommunicationConnector.Parent;
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_5 in dbRxCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_5;
				if (!v_dbMappedSignal.IsMultiplexor && receivedByNode(v_dbMappedSignal, dbCanNode)) {
					v_dbSignal = v_dbMappedSignal.Signal;
					if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(dbRxCanFrame, getStartPosition(v_dbMappedSignal))) {
						v_signalName = getSignalName(dbRxCanFrame, v_dbSignal);
						v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
						if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) {
							v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
							// SetPduTimingAttributes builds this same name when it gives group
							// ports of non-multiplexed frames their receive timeout.
							v_signalPortName = ("SP_" + v_signalGroupName) + "_o" + dbRxCanFrame.Name + "_Rx";
							v_arISignalPort = arCanCommunicationConnector.GetISignalPort(v_signalPortName);
							if (v_arISignalPort == null) {
								v_arISignalPort = arCanCommunicationConnector.CreateISignalPort(v_signalPortName, "", CommunicationDirection.In);
								if (v_arISignalPort != null) {
									v_arISignalPort.RegisterEcu(v_arEcuInstance);
									v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbRxCanFrame.Name;
									// The signal triggering is only looked up here, never created,
									// so it has to come from the createSignalGroupISignals step.
									// If it is missing, the port is created but stays unattached.
									v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
									if (v_arISignalTriggering != null) {
										v_arISignalTriggering.AddISignalPort(v_arISignalPort);
										v_arISignalTriggeringRefConditional = v_arPduTriggering.GetISignalTriggeringRefConditional(v_arISignalTriggering);
										if (v_arISignalTriggeringRefConditional != null) {
											v_arISignalTriggeringRefConditional.RegisterEcu(v_arEcuInstance);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Multiplexed receive variant: each member is resolved to its part PDU and that part's PDU
		/// triggering. The port name uses the frame name rather than the part PDU, so one port
		/// serves the group across all part PDUs, while the ECU is registered on the conditional
		/// reference of each part PDU triggering where the group appears.
		/// </summary>
		protected override void registerSignalGroupISignalsRxEcuMx (string clName, Vector.COMdbLib.ICANFrame dbRxCanFrame, Vector.COMdbLib.ICANNode dbCanNode, IMultiplexedIPdu arMultiplexedIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			IEcuInstance v_arEcuInstance;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			long? v_multiplexorValue;
			IISignalIPdu v_arISignalIPdu;
			string v_pduName;
			IPduTriggering v_arPduTriggering;
			string v_signalGroupName;
			string v_signalPortName;
			IISignalPort v_arISignalPort;
			string v_arIPduTriggeringName;
			IISignalTriggering v_arISignalTriggering;
			IISignalTriggeringRefConditional v_arISignalTriggeringRefConditional;

			v_arEcuInstance = arCanCommunicationConnector.Parent;
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_6 in dbRxCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_6;
				if (!v_dbMappedSignal.IsMultiplexor && receivedByNode(v_dbMappedSignal, dbCanNode)) {
					v_dbSignal = v_dbMappedSignal.Signal;
					if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(dbRxCanFrame, getStartPosition(v_dbMappedSignal))) {
						v_signalName = getSignalName(dbRxCanFrame, v_dbSignal);
						v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
						if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) {
							v_multiplexorValue = getUniqueMultiplexorValue(v_dbMappedSignal);
							v_arISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(v_multiplexorValue);
							if (v_arISignalIPdu != null) {
								v_pduName = "PT_" + v_arISignalIPdu.ShortName;
								v_arPduTriggering = arCanPhysicalChannel.GetPduTriggering(v_pduName);
								if (v_arPduTriggering != null) {
									v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
									v_signalPortName = ("SP_" + v_signalGroupName) + "_o" + dbRxCanFrame.Name + "_Rx";
									v_arISignalPort = arCanCommunicationConnector.GetISignalPort(v_signalPortName);
									if (v_arISignalPort == null) {
										v_arISignalPort = arCanCommunicationConnector.CreateISignalPort(v_signalPortName, "", CommunicationDirection.In);
										if (v_arISignalPort != null) {
											v_arISignalPort.RegisterEcu(v_arEcuInstance);
											v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbRxCanFrame.Name;
											v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
											if (v_arISignalTriggering != null) {
												v_arISignalTriggering.AddISignalPort(v_arISignalPort);
												v_arISignalTriggeringRefConditional = v_arPduTriggering.GetISignalTriggeringRefConditional(v_arISignalTriggering);
												if (v_arISignalTriggeringRefConditional != null) {
													v_arISignalTriggeringRefConditional.RegisterEcu(v_arEcuInstance);
												}
											}
										}
									} else {
										v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbRxCanFrame.Name;
										v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
										if (v_arISignalTriggering != null) {
											v_arISignalTriggeringRefConditional = v_arPduTriggering.GetISignalTriggeringRefConditional(v_arISignalTriggering);
											if (v_arISignalTriggeringRefConditional != null) {
												v_arISignalTriggeringRefConditional.RegisterEcu(v_arEcuInstance);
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
	
		/// <summary>
		/// Transmit counterpart of registerSignalGroupISignalsRxEcu. It takes the same steps with
		/// an output port named "..._Tx", and it considers every non-multiplexor signal of the
		/// frame without a per-node receiver filter.
		/// </summary>
		protected override void registerSignalGroupISignalsTxEcu (string clName, Vector.COMdbLib.ICANFrame dbTxCanFrame, Vector.COMdbLib.ICANNode dbCanNode, IISignalIPdu arISignalIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			string v_pduName;
			IPduTriggering v_arPduTriggering;
			IEcuInstance v_arEcuInstance;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			string v_signalGroupName;
			string v_signalPortName;
			IISignalPort v_arISignalPort;
			string v_arIPduTriggeringName;
			IISignalTriggering v_arISignalTriggering;
			IISignalTriggeringRefConditional v_arISignalTriggeringRefConditional;

			v_pduName = "PT_" + arISignalIPdu.ShortName;
			v_arPduTriggering = arCanPhysicalChannel.GetPduTriggering(v_pduName);
			if (v_arPduTriggering == null) {
				return;
			}
			v_arEcuInstance = arCanCommunicationConnector.Parent;
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_7 in dbTxCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_7;
				if (!v_dbMappedSignal.IsMultiplexor) {
					v_dbSignal = v_dbMappedSignal.Signal;
					if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(dbTxCanFrame, getStartPosition(v_dbMappedSignal))) {
						v_signalName = getSignalName(dbTxCanFrame, v_dbSignal);
						v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
						if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) {
							v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
							v_signalPortName = ("SP_" + v_signalGroupName) + "_o" + dbTxCanFrame.Name + "_Tx";
							v_arISignalPort = arCanCommunicationConnector.GetISignalPort(v_signalPortName);
							if (v_arISignalPort == null) {
								v_arISignalPort = arCanCommunicationConnector.CreateISignalPort(v_signalPortName, "", CommunicationDirection.Out);
								if (v_arISignalPort != null) {
									v_arISignalPort.RegisterEcu(v_arEcuInstance);
									v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbTxCanFrame.Name;
									v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
									if (v_arISignalTriggering != null) {
										v_arISignalTriggering.AddISignalPort(v_arISignalPort);
										v_arISignalTriggeringRefConditional = v_arPduTriggering.GetISignalTriggeringRefConditional(v_arISignalTriggering);
										if (v_arISignalTriggeringRefConditional != null) {
											v_arISignalTriggeringRefConditional.RegisterEcu(v_arEcuInstance);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Multiplexed transmit variant. It follows registerSignalGroupISignalsRxEcuMx step for
		/// step, with an output port and no receiver filter, and it takes no node argument.
		/// </summary>
		protected override void registerSignalGroupISignalsTxEcuMx (string clName, Vector.COMdbLib.ICANFrame dbTxCanFrame, IMultiplexedIPdu arMultiplexedIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			IEcuInstance v_arEcuInstance;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			long? v_multiplexorValue;
			IISignalIPdu v_arISignalIPdu;
			string v_pduName;
			IPduTriggering v_arPduTriggering;
			string v_signalGroupName;
			string v_signalPortName;
			IISignalPort v_arISignalPort;
			string v_arIPduTriggeringName;
			IISignalTriggering v_arISignalTriggering;
			IISignalTriggeringRefConditional v_arISignalTriggeringRefConditional;

			v_arEcuInstance = arCanCommunicationConnector.Parent;
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_8 in dbTxCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_8;
				if (!v_dbMappedSignal.IsMultiplexor) {
					v_dbSignal = v_dbMappedSignal.Signal;
					if (v_dbSignal != null && !isUpdateSignal(v_dbSignal) && !isNmSignal(dbTxCanFrame, getStartPosition(v_dbMappedSignal))) {
						v_signalName = getSignalName(dbTxCanFrame, v_dbSignal);
						v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
						if (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) {
							v_multiplexorValue = getUniqueMultiplexorValue(v_dbMappedSignal);
							v_arISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(v_multiplexorValue);
							if (v_arISignalIPdu != null) {
								v_pduName = "PT_" + v_arISignalIPdu.ShortName;
								v_arPduTriggering = arCanPhysicalChannel.GetPduTriggering(v_pduName);
								if (v_arPduTriggering != null) {
									v_signalGroupName = getSignalGroupName(v_attrSignal.FlexKomSigName);
									v_signalPortName = ("SP_" + v_signalGroupName) + "_o" + dbTxCanFrame.Name + "_Tx";
									v_arISignalPort = arCanCommunicationConnector.GetISignalPort(v_signalPortName);
									if (v_arISignalPort == null) {
										v_arISignalPort = arCanCommunicationConnector.CreateISignalPort(v_signalPortName, "", CommunicationDirection.Out);
										if (v_arISignalPort != null) {
											v_arISignalPort.RegisterEcu(v_arEcuInstance);
											v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbTxCanFrame.Name;
											v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
											if (v_arISignalTriggering != null) {
												v_arISignalTriggering.AddISignalPort(v_arISignalPort);
												v_arISignalTriggeringRefConditional = v_arPduTriggering.GetISignalTriggeringRefConditional(v_arISignalTriggering);
												if (v_arISignalTriggeringRefConditional != null) {
													v_arISignalTriggeringRefConditional.RegisterEcu(v_arEcuInstance);
												}
											}
										}
									} else {
										v_arIPduTriggeringName = "ST_" + v_signalGroupName + "_o" + dbTxCanFrame.Name;
										v_arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(v_arIPduTriggeringName);
										if (v_arISignalTriggering != null) {
											v_arISignalTriggeringRefConditional = v_arPduTriggering.GetISignalTriggeringRefConditional(v_arISignalTriggering);
											if (v_arISignalTriggeringRefConditional != null) {
												v_arISignalTriggeringRefConditional.RegisterEcu(v_arEcuInstance);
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
	
		/// <summary>
		/// Sets transmission timing for each relevant CAN frame of the bus, then receive timeouts
		/// on ports. For each signal or NM frame it first fills in a missing message send type from
		/// the frame's signals. It then turns the send type into TRUE and FALSE transmission mode
		/// factors in milliseconds, writes them into each affected ISignalIPdu through
		/// setPduTimingAttributes, and finally copies per-ECU signal timeouts onto receiving ports.
		/// </summary>
		public override void SetPduTimingAttributes (Vector.COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			string v_clSuffix;
			IAbstractCanClusterContent v_arCanClusterVariant;
			ICanPhysicalChannel v_arCanPhysicalChannel;
			Vector.COMdbLib.ICANFrame v_dbCanFrame;
			MessageType v_msgType;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			DbcAttrCanFrameDB v_attrCanFrame;
			IMultiplexedIPdu v_arMultiplexedIPdu;
			INmPdu v_arNmPdu;
			string v_nodeName;
			string v_ecuName;
			IEcuInstance v_arEcuInstance;
			ICanCommunicationConnector v_arCanCommunicationConnector;
			string v_signalPortName;
			IISignalPort v_arISignalPort;
			long? v_multiplexorValue;
			IISignalIPdu v_arISignalIPdu;
			INmUserData v_arNmUserData;
			IDynamicPartAlternative v_arDynamicPartAlternative;
			Vector.COMdbLib.INodeRxSignal v_dbNodeRxSignal;
			Vector.COMdbLib.ICANNode v_dbCanNode;
			Vector.COMdbLib.ISignal v_dbTxSig;
			Vector.COMdbLib.ISignal v_dbCyclicSig1;
			Vector.COMdbLib.ISignal v_dbSpontanSig;
			Vector.COMdbLib.ISignal v_dbCyclicSig2;
			Vector.COMdbLib.ISignal v_dbActiveSig;
			Vector.COMdbLib.ISignal v_dbRepeatSig;
			Vector.COMdbLib.ISignal v_dbSigChange;
			DbcAttrSignalDB v_attrSigChange;
			string v_signalGroupName;
			long v_timeout;
			double v_timeoutSec;
			long? v_txModeTrue_TimeOffsetFactor;
			long? v_txModeTrue_TimePeriodFactor;
			long? v_txModeTrue_NumberOfRepetitions;
			long? v_txModeTrue_RepetitionPeriodFactor;
			long? v_txModeFalse_TimeOffsetFactor;
			long? v_txModeFalse_TimePeriodFactor;
			long? v_txModeFalse_NumberOfRepetitions;
			long? v_txModeFalse_RepetitionPeriodFactor;

			// The suffix finds PDUs created for this cluster; for example, a cluster "CAN1" gives
			// "_oCAN1".
			v_clSuffix = "_o" + arCanCluster.ShortName;
			v_arCanClusterVariant = arCanCluster.AbstractCanClusterVariants[0];
			v_arCanPhysicalChannel = v_arCanClusterVariant.CanPhysicalChannels[0];
			foreach (Vector.COMdbLib.ICANFrame loop_var_v_dbCanFrame_9 in dbCanBus.CANFrames) {
				v_dbCanFrame = loop_var_v_dbCanFrame_9;
				v_attrCanFrame = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbCanFrame);
				// A frame counts when its IsSigMessageAR4 attribute is set or when it is an NM
				// frame.
				if (v_attrCanFrame.IsSigMessageAR4 || isNmUserDataMessage(v_dbCanFrame)) {
					v_msgType = v_attrCanFrame.MessageType;
					// With no message send type, the first signal of each signal send type is
					// collected. The highest-priority type among them then decides the message
					// type and supplies the cycle times.
					if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.none) {
						v_dbTxSig = null;
						v_dbCyclicSig1 = null;
						v_dbSpontanSig = null;
						v_dbCyclicSig2 = null;
						v_dbActiveSig = null;
						v_dbRepeatSig = null;
						foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_10 in v_dbCanFrame.MappedSignals) {
							v_dbMappedSignal = loop_var_v_dbMappedSignal_10;
							v_dbSignal = v_dbMappedSignal.Signal;
							// Within one send type the first matching signal in mapping order
							// wins, and later ones are ignored.
							if (v_dbSignal != null && !isUpdateSignal(v_dbSignal)) {
								v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
								if (v_attrSignal.GenSigSendTypeDB == SigSendTypeDB.cyclicX && v_dbTxSig == null) {
									v_dbTxSig = v_dbSignal;
								}
								if (v_attrSignal.GenSigSendTypeDB == SigSendTypeDB.spontanX && v_dbSpontanSig == null) {
									v_dbSpontanSig = v_dbSignal;
								}
								if (v_attrSignal.GenSigSendTypeDB == SigSendTypeDB.cyclicIfActiveX && v_dbCyclicSig1 == null) {
									v_dbCyclicSig1 = v_dbSignal;
								}
								if (v_attrSignal.GenSigSendTypeDB == SigSendTypeDB.cyclicAndSpontanWithDelay && v_dbCyclicSig2 == null) {
									v_dbCyclicSig2 = v_dbSignal;
								}
								if (v_attrSignal.GenSigSendTypeDB == SigSendTypeDB.cyclicIfActiveFast && v_dbActiveSig == null) {
									v_dbActiveSig = v_dbSignal;
								}
								if (v_attrSignal.GenSigSendTypeDB == SigSendTypeDB.cyclicWithRepeatOnDemand && v_dbRepeatSig == null) {
									v_dbRepeatSig = v_dbSignal;
								}
							}
						}
						// Priority order: a cyclicAndSpontanWithDelay signal; then a cyclicX plus
						// spontanX pair, treated as cyclicAndSpontanWithDelay with the cyclic
						// signal's times; then cyclicIfActiveFast, cyclicX, spontanX,
						// cyclicIfActiveX and cyclicWithRepeatOnDemand. Example: one cyclicX and
						// one spontanX signal yield cyclicAndSpontanWithDelay with the cyclicX
						// signal's cycle times.
						v_dbSigChange = null;
						if (v_dbCyclicSig2 != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.cyclicAndSpontanWithDelay;
							v_dbSigChange = v_dbCyclicSig2;
						} else if (v_dbTxSig != null && v_dbSpontanSig != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.cyclicAndSpontanWithDelay;
							v_dbSigChange = v_dbTxSig;
						} else if (v_dbActiveSig != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.cyclicIfActiveFast;
							v_dbSigChange = v_dbActiveSig;
						} else if (v_dbTxSig != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.cyclicX;
							v_dbSigChange = v_dbTxSig;
						} else if (v_dbSpontanSig != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.spontanX;
							v_dbSigChange = v_dbSpontanSig;
						} else if (v_dbCyclicSig1 != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.cyclicIfActiveX;
							v_dbSigChange = v_dbCyclicSig1;
						} else if (v_dbRepeatSig != null) {
							v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.cyclicWithRepeatOnDemand;
							v_dbSigChange = v_dbRepeatSig;
						}
						// Only the cycle time and active cycle time are copied from the chosen
						// signal; start delay, delay time and repetition count stay as read from
						// the message.
						if (v_dbSigChange != null) {
							v_attrSigChange = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSigChange);
							VConsole.WriteInfo("DBC message {0} takes timing data from signal {1}", new object[] {
								v_dbCanFrame.Name,
								v_dbSigChange.Name
							});
							v_attrCanFrame.GenMsgCycleTime = v_attrSigChange.GenSigCycleTime;
							v_attrCanFrame.GenMsgCycleTimeActive = v_attrSigChange.GenSigCycleTimeActive;
						}
					}
					// NM frames always end up with no send type and no delay time, so no timing
					// factors are derived for them and setPduTimingAttributes writes no
					// MinimumDelay.
					if (v_msgType == MessageType.Nm) {
						v_attrCanFrame.GenMsgSendTypeDB = MsgSendTypeDB.none;
						v_attrCanFrame.GenMsgDelayTime = null;
					}
					// Factors are in milliseconds, and null means not set. setPduTimingAttributes
					// writes a timing block only when its period factor has a value.
					v_txModeTrue_TimeOffsetFactor = null;
					v_txModeTrue_TimePeriodFactor = null;
					v_txModeTrue_NumberOfRepetitions = null;
					v_txModeTrue_RepetitionPeriodFactor = null;
					v_txModeFalse_TimeOffsetFactor = null;
					v_txModeFalse_TimePeriodFactor = null;
					v_txModeFalse_NumberOfRepetitions = null;
					v_txModeFalse_RepetitionPeriodFactor = null;
					// Maps the send type to timing blocks. cyclicX fills the TRUE cyclic timing.
					// spontanX and cyclicWithRepeatOnDemand fill TRUE event-controlled timing.
					// cyclicAndSpontanWithDelay fills both TRUE blocks. cyclicIfActiveX pairs an
					// active TRUE period with a FALSE repetition block, and cyclicIfActiveFast
					// fills cyclic timing in both modes.
					if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicX) {
						v_txModeTrue_TimeOffsetFactor = v_attrCanFrame.GenMsgStartDelayTime;
						v_txModeTrue_TimePeriodFactor = v_attrCanFrame.GenMsgCycleTime;
					} else if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.spontanX) {
						// Spontaneous sending has no cyclic part: a repetition count of 0, with
						// the delay time as repetition period.
						v_txModeTrue_NumberOfRepetitions = 0;
						v_txModeTrue_RepetitionPeriodFactor = v_attrCanFrame.GenMsgDelayTime;
					} else if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveX) {
						v_txModeTrue_TimePeriodFactor = v_attrCanFrame.GenMsgCycleTimeActive;
						// Here the normal cycle time serves as the FALSE mode repetition period,
						// with the count taken from GenMsgNrOfRepetition.
						v_txModeFalse_NumberOfRepetitions = getNumberOfRepetitions(v_attrCanFrame.GenMsgNrOfRepetition);
						v_txModeFalse_RepetitionPeriodFactor = v_attrCanFrame.GenMsgCycleTime;
					} else if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicAndSpontanWithDelay) {
						v_txModeTrue_TimeOffsetFactor = v_attrCanFrame.GenMsgStartDelayTime;
						v_txModeTrue_TimePeriodFactor = v_attrCanFrame.GenMsgCycleTime;
						v_txModeTrue_NumberOfRepetitions = 0;
						v_txModeTrue_RepetitionPeriodFactor = v_attrCanFrame.GenMsgDelayTime;
					} else if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveFast) {
						v_txModeTrue_TimeOffsetFactor = v_attrCanFrame.GenMsgStartDelayTime;
						v_txModeTrue_TimePeriodFactor = v_attrCanFrame.GenMsgCycleTimeActive;
						v_txModeFalse_TimeOffsetFactor = v_attrCanFrame.GenMsgStartDelayTime;
						v_txModeFalse_TimePeriodFactor = v_attrCanFrame.GenMsgCycleTime;
					} else if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicWithRepeatOnDemand) {
						// On-demand repetition uses the repetition count from GenMsgNrOfRepetition
						// and the normal cycle time as the spacing between repetitions.
						v_txModeTrue_NumberOfRepetitions = getNumberOfRepetitions(v_attrCanFrame.GenMsgNrOfRepetition);
						v_txModeTrue_RepetitionPeriodFactor = v_attrCanFrame.GenMsgCycleTime;
					} else if (v_attrCanFrame.GenMsgSendTypeDB != MsgSendTypeDB.none) {
						continue;
					}
					// Missing offsets and repetition counts default to 0 whenever their period is
					// set, because setPduTimingAttributes reads them with .Value. Example: cyclicX
					// with GenMsgCycleTime 100 and no start delay gives period 100 and offset 0,
					// later written as 0.1 s and 0 s.
					if (v_txModeTrue_TimePeriodFactor != null && v_txModeTrue_TimeOffsetFactor == null) {
						v_txModeTrue_TimeOffsetFactor = 0;
					}
					if (v_txModeFalse_TimePeriodFactor != null && v_txModeFalse_TimeOffsetFactor == null) {
						v_txModeFalse_TimeOffsetFactor = 0;
					}
					if (v_txModeTrue_RepetitionPeriodFactor != null && v_txModeTrue_NumberOfRepetitions == null) {
						v_txModeTrue_NumberOfRepetitions = 0;
					}
					if (v_txModeFalse_RepetitionPeriodFactor != null && v_txModeFalse_NumberOfRepetitions == null) {
						v_txModeFalse_NumberOfRepetitions = 0;
					}
					// A zero TRUE mode period is kept but reported; the warning names the
					// attribute according to the send type.
					if (v_txModeTrue_TimePeriodFactor != null && v_txModeTrue_TimePeriodFactor == 0) {
						if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicX || v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveX || v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicAndSpontanWithDelay) {
							VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTime value of 0", new object[] {
								v_dbCanFrame.Name
							});
							VConsole.AppndWarning("ISignalIPdu.CyclicTiming.TimePeriod will be 0");
						} else if (v_attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveFast) {
							VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTimeActive value of 0", new object[] {
								v_dbCanFrame.Name
							});
							VConsole.AppndWarning("ISignalIPdu.CyclicTiming.TimePeriod will be 0");
						}
					}
					// Each message kind reaches its ISignalIPdus differently. Signal frames are
					// found by frame name and cluster suffix, multiplexed frames through every
					// dynamic alternative and the static part, and NM frames through each user
					// data PDU. All of them receive the same factors.
					if (v_msgType == MessageType.Sig || v_msgType == MessageType.SigJ1939) {
						v_arISignalIPdu = arSystemManager.GetISignalIPdu(v_dbCanFrame.Name, v_clSuffix);
						if (v_arISignalIPdu == null) {
							continue;
						}
						setPduTimingAttributes(v_dbCanFrame, v_attrCanFrame, v_txModeTrue_TimeOffsetFactor, v_txModeTrue_TimePeriodFactor, v_txModeTrue_NumberOfRepetitions, v_txModeTrue_RepetitionPeriodFactor, v_txModeFalse_TimeOffsetFactor, v_txModeFalse_TimePeriodFactor, v_txModeFalse_NumberOfRepetitions, v_txModeFalse_RepetitionPeriodFactor, v_arISignalIPdu);
					} else if (v_msgType == MessageType.Mx) {
						v_arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(v_dbCanFrame.Name, v_clSuffix);
						if (v_arMultiplexedIPdu == null) {
							continue;
						}
						if (v_arMultiplexedIPdu.DynamicPart != null) {
							foreach (IDynamicPartAlternative loop_var_v_arDynamicPartAlternative_11 in v_arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives) {
								v_arDynamicPartAlternative = loop_var_v_arDynamicPartAlternative_11;
								v_arISignalIPdu = v_arDynamicPartAlternative.IPdu;
								if (v_arISignalIPdu != null) {
									setPduTimingAttributes(v_dbCanFrame, v_attrCanFrame, v_txModeTrue_TimeOffsetFactor, v_txModeTrue_TimePeriodFactor, v_txModeTrue_NumberOfRepetitions, v_txModeTrue_RepetitionPeriodFactor, v_txModeFalse_TimeOffsetFactor, v_txModeFalse_TimePeriodFactor, v_txModeFalse_NumberOfRepetitions, v_txModeFalse_RepetitionPeriodFactor, v_arISignalIPdu);
								}
							}
						}
						if (v_arMultiplexedIPdu.StaticPart != null) {
							v_arISignalIPdu = v_arMultiplexedIPdu.StaticPart.IPdu;
							// A static part without an IPdu skips the rest of this frame,
							// including the timeouts below.
							if (v_arISignalIPdu == null) {
								continue;
							}
							setPduTimingAttributes(v_dbCanFrame, v_attrCanFrame, v_txModeTrue_TimeOffsetFactor, v_txModeTrue_TimePeriodFactor, v_txModeTrue_NumberOfRepetitions, v_txModeTrue_RepetitionPeriodFactor, v_txModeFalse_TimeOffsetFactor, v_txModeFalse_TimePeriodFactor, v_txModeFalse_NumberOfRepetitions, v_txModeFalse_RepetitionPeriodFactor, v_arISignalIPdu);
						}
					} else if (v_msgType == MessageType.Nm) {
						v_arNmPdu = arSystemManager.GetNmPdu(v_dbCanFrame.Name, v_clSuffix);
						if (v_arNmPdu == null) {
							continue;
						}
						foreach (INmUserData loop_var_v_arNmUserData_12 in v_arNmPdu.NmUserDatas) {
							v_arNmUserData = loop_var_v_arNmUserData_12;
							v_arISignalIPdu = v_arNmUserData.Data;
							if (v_arISignalIPdu != null) {
								setPduTimingAttributes(v_dbCanFrame, v_attrCanFrame, v_txModeTrue_TimeOffsetFactor, v_txModeTrue_TimePeriodFactor, v_txModeTrue_NumberOfRepetitions, v_txModeTrue_RepetitionPeriodFactor, v_txModeFalse_TimeOffsetFactor, v_txModeFalse_TimePeriodFactor, v_txModeFalse_NumberOfRepetitions, v_txModeFalse_RepetitionPeriodFactor, v_arISignalIPdu);
							}
						}
					}
					// Receive timeouts: for each non-multiplexor signal and each receiving CAN
					// node that does not also transmit the frame, the per-ECU timeout from
					// GenSigTimeoutTime_Ecu is converted from milliseconds to seconds and written
					// to the matching Rx port. For example, 250 becomes 0.25.
					foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_13 in v_dbCanFrame.MappedSignals) {
						v_dbMappedSignal = loop_var_v_dbMappedSignal_13;
						if (!v_dbMappedSignal.IsMultiplexor) {
							v_dbSignal = v_dbMappedSignal.Signal;
							if (v_dbSignal != null && !isUpdateSignal(v_dbSignal)) {
								v_signalName = getSignalName(v_dbCanFrame, v_dbSignal);
								v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
								// The group name decides the port name: grouped signals use the
								// group port made by the register methods, and other signals use
								// their own signal port.
								v_signalGroupName = (v_attrSignal.FlexKomSigName != "" && v_attrSignal.FlexKomSigName != v_signalName) ? getSignalGroupName(v_attrSignal.FlexKomSigName) : "";
								foreach (Vector.COMdbLib.INodeRxSignal loop_var_v_dbNodeRxSignal_14 in v_dbMappedSignal.NodeRxSignals) {
									v_dbNodeRxSignal = loop_var_v_dbNodeRxSignal_14;
									if (v_dbNodeRxSignal.Node != null && v_dbNodeRxSignal.Node is Vector.COMdbLib.ICANNode) {
										v_dbCanNode = (Vector.COMdbLib.ICANNode) v_dbNodeRxSignal.Node;
										// Nodes listed as transmitters of this frame are skipped
										// even when they also appear as receivers.
										if (v_dbCanFrame.TxCANNodes.GetCANNodeByName(v_dbCanNode.Name) == null) {
											v_nodeName = getNodeName(v_dbCanNode, xtSystemManager);
											// The timeout table is keyed by the name getNodeName
											// returns, while the ECU instance is looked up by the
											// name getEcuName returns.
											if (v_attrSignal.GenSigTimeoutTime_Ecu != null && v_attrSignal.GenSigTimeoutTime_Ecu.ContainsKey(v_nodeName)) {
												v_timeout = v_attrSignal.GenSigTimeoutTime_Ecu[v_nodeName];
												v_timeoutSec = v_timeout / 1000d;
												v_ecuName = getEcuName(v_dbCanNode, xtSystemManager);
												v_arEcuInstance = arSystemManager.GetEcuInstance(v_ecuName);
												if (v_arEcuInstance != null) {
													// The connector is found by "CN_" plus the cluster
													// short name; an ECU without it gets no timeouts on
													// this bus.
													v_arCanCommunicationConnector = v_arEcuInstance.GetCanCommunicationConnector(("CN_" + arCanCluster.ShortName));
													if (v_arCanCommunicationConnector != null) {
														if (v_msgType == MessageType.Sig || v_msgType == MessageType.SigJ1939) {
															v_signalPortName = "SP_" + (v_signalGroupName != "" ? v_signalGroupName : v_signalName) + "_o" + v_dbCanFrame.Name + "_Rx";
															v_arISignalPort = v_arCanCommunicationConnector.GetISignalPort(v_signalPortName);
															// A timeout is written only when the port has none
															// or 0. For a shared group port, the first member
															// processed sets it and later members leave it
															// unchanged.
															if (v_arISignalPort != null && (!v_arISignalPort.Timeout.HasValue || v_arISignalPort.Timeout.Value == 0)) {
																v_arISignalPort.Timeout = v_timeoutSec;
															}
														} else if (v_msgType == MessageType.Mx) {
															v_arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(v_dbCanFrame.Name, v_clSuffix);
															if (v_arMultiplexedIPdu != null) {
																v_multiplexorValue = getUniqueMultiplexorValue(v_dbMappedSignal);
																v_arISignalIPdu = v_arMultiplexedIPdu.GetMultiplexedPartIPdu(v_multiplexorValue);
																if (v_arISignalIPdu != null) {
																	// Group ports of multiplexed frames are named after
																	// the frame. Single-signal ports are named after the
																	// part PDU that the signal's multiplexor value
																	// selects.
																	v_signalPortName = "SP_" + (v_signalGroupName != "" ? v_signalGroupName + "_o" + v_dbCanFrame.Name : v_signalName + "_o" + v_arISignalIPdu.ShortName) + "_Rx";
																	v_arISignalPort = v_arCanCommunicationConnector.GetISignalPort(v_signalPortName);
																	if (v_arISignalPort != null && (!v_arISignalPort.Timeout.HasValue || v_arISignalPort.Timeout.Value == 0)) {
																		v_arISignalPort.Timeout = v_timeoutSec;
																	}
																}
															}
														} else if (v_msgType == MessageType.Nm) {
															v_arNmPdu = arSystemManager.GetNmPdu(v_dbCanFrame.Name, v_clSuffix);
															if (v_arNmPdu != null) {
																foreach (INmUserData loop_var_v_arNmUserData_15 in v_arNmPdu.NmUserDatas) {
																	v_arNmUserData = loop_var_v_arNmUserData_15;
																	v_arISignalIPdu = v_arNmUserData.Data;
																	if (v_arISignalIPdu != null) {
																		// NM ports are named after the user data PDU, so
																		// every user data PDU is tried and only the ports
																		// that exist get the timeout.
																		v_signalPortName = "SP_" + (v_signalGroupName != "" ? v_signalGroupName : v_signalName) + "_o" + v_arISignalIPdu.ShortName + "_Rx";
																		v_arISignalPort = v_arCanCommunicationConnector.GetISignalPort(v_signalPortName);
																		if (v_arISignalPort != null && (!v_arISignalPort.Timeout.HasValue || v_arISignalPort.Timeout.Value == 0)) {
																			v_arISignalPort.Timeout = v_timeoutSec;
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
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Writes one timing specification into a PDU from the millisecond factors, dividing each
		/// by 1000 to get seconds, and sets per-signal transfer properties. A PDU that already has
		/// a timing specification is left unchanged, so the first call for a PDU decides its
		/// timing. Callers have to supply an offset or repetition count whenever the matching
		/// period is set, because those are read with .Value.
		/// </summary>
		void setPduTimingAttributes (Vector.COMdbLib.ICANFrame dbCanFrame, DbcAttrCanFrameDB attrCanFrame, long? txModeTrue_TimeOffsetFactor, long? txModeTrue_TimePeriodFactor, long? txModeTrue_NumberOfRepetitions, long? txModeTrue_RepetitionPeriodFactor, long? txModeFalse_TimeOffsetFactor, long? txModeFalse_TimePeriodFactor, long? txModeFalse_NumberOfRepetitions, long? txModeFalse_RepetitionPeriodFactor, IISignalIPdu arISignalIPdu)
		{
			IIPduTiming v_arIPduTiming;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			Vector.COMdbLib.ISignal v_dbSignal;
			string v_signalName;
			DbcAttrSignalDB v_attrSignal;
			IISignalToIPduMapping v_arISignalToIPduMapping;
			long v_aInt;
			long? v_aNullableInt;
			long v_dataMask;

			if (arISignalIPdu.IPduTimingSpecifications.Count > 0) {
				return;
			}
			v_arIPduTiming = arISignalIPdu.CreateIPduTimingSpecification();
			if (v_arIPduTiming == null) {
				return;
			}
			// Example: a TRUE period of 100 with offset 0 gives TimePeriod 0.1 and TimeOffset 0.
			if (txModeTrue_TimePeriodFactor.HasValue) {
				v_arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value = txModeTrue_TimePeriodFactor.Value / 1000d;
				v_arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value = txModeTrue_TimeOffsetFactor.Value / 1000d;
			}
			if (txModeTrue_RepetitionPeriodFactor.HasValue) {
				v_arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = txModeTrue_NumberOfRepetitions.Value;
				v_arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = txModeTrue_RepetitionPeriodFactor.Value / 1000d;
			}
			if (txModeFalse_TimePeriodFactor.HasValue) {
				v_arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.Value = txModeFalse_TimePeriodFactor.Value / 1000d;
				v_arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.Value = txModeFalse_TimeOffsetFactor.Value / 1000d;
			}
			if (txModeFalse_RepetitionPeriodFactor.HasValue) {
				v_arIPduTiming.TransmissionModeFalseTiming.EventControlledTiming.NumberOfRepetitions = txModeFalse_NumberOfRepetitions.Value;
				v_arIPduTiming.TransmissionModeFalseTiming.EventControlledTiming.RepetitionPeriod.Value = txModeFalse_RepetitionPeriodFactor.Value / 1000d;
			}
			// The message delay time becomes the minimum delay; for example, 20 ms becomes 0.02 s.
			if (attrCanFrame.GenMsgDelayTime.HasValue) {
				v_arIPduTiming.MinimumDelay = attrCanFrame.GenMsgDelayTime.Value / 1000d;
			}
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_16 in dbCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_16;
				v_dbSignal = v_dbMappedSignal.Signal;
				if (v_dbSignal != null && !isUpdateSignal(v_dbSignal)) {
					v_signalName = getSignalName(dbCanFrame, v_dbSignal);
					v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbSignal);
					v_arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(v_signalName);
					if (v_arISignalToIPduMapping != null) {
						// The transfer property comes from the signal's own send type through
						// getTransferProperty, whatever the message send type is.
						v_arISignalToIPduMapping.TransferProperty = getTransferProperty(v_attrSignal.GenSigSendTypeDB);
						// Cycle times are compared only when both the signal and the message have
						// a send type; a signal cycle time of 0 means unset and is not compared.
						if (v_attrSignal.GenSigSendTypeDB != SigSendTypeDB.none && attrCanFrame.GenMsgSendTypeDB != MsgSendTypeDB.none) {
							if (v_attrSignal.GenSigCycleTime != 0 && v_attrSignal.GenSigCycleTime != attrCanFrame.GenMsgCycleTime) {
								VConsole.WriteWarning("{0:D}-ms signal {1} has different cycle time than {2:D}-ms DBC message {3}", new object[] {
									v_attrSignal.GenSigCycleTime,
									v_signalName,
									attrCanFrame.GenMsgCycleTime,
									dbCanFrame.Name
								});
							}
							if (v_attrSignal.GenSigCycleTimeActive != 0) {
								v_aInt = v_attrSignal.GenSigCycleTimeActive;
								v_aNullableInt = attrCanFrame.GenMsgCycleTimeActive;
								// Warns when the message has no active cycle time at all, or one
								// that differs from the signal's.
								if (v_aInt != v_aNullableInt.GetValueOrDefault() || !v_aNullableInt.HasValue) {
									VConsole.WriteWarning("{0:D}-ms signal {1} has different active cycle time than {2:D}-ms DBC message {3}", new object[] {
										v_attrSignal.GenSigCycleTimeActive,
										v_signalName,
										attrCanFrame.GenMsgCycleTimeActive,
										dbCanFrame.Name
									});
								}
							}
						}
						// For cyclic-if-active messages, each mapped signal up to 64 bits long
						// gets a transmission mode condition that compares its masked value
						// against the inactive value, or against 0 when GenSigInactiveValue is
						// missing. The mask keeps the low Length bits: Length 8 gives 255, and
						// Length 64 shifts by 0 and keeps every bit, which as a long is -1.
						if (attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveX || attrCanFrame.GenMsgSendTypeDB == MsgSendTypeDB.cyclicIfActiveFast) {
							if (v_arISignalToIPduMapping.ISignal != null && v_arISignalToIPduMapping.ISignal.Length <= 64) {
								v_dataMask = (long) (ulong.MaxValue >> (64 - (int) v_arISignalToIPduMapping.ISignal.Length));
								v_arIPduTiming.CreateTransmissionModeCondition(DataFilterType.MaskedNewDiffersX, v_dataMask, (v_attrSignal.GenSigInactiveValue.HasValue) ? v_attrSignal.GenSigInactiveValue.Value : 0, v_arISignalToIPduMapping);
							}
						}
					}
				}
			}
			// Signal group mappings always get Pending, applied after the signal loop so that this
			// setting is final.
			foreach (IISignalToIPduMapping loop_var_v_arISignalToIPduMapping_17 in arISignalIPdu.ISignalToIPduMappings) {
				v_arISignalToIPduMapping = loop_var_v_arISignalToIPduMapping_17;
				if (v_arISignalToIPduMapping.ISignalGroup != null) {
					v_arISignalToIPduMapping.TransferProperty = TransferProperty.Pending;
				}
			}
		}
	
		/// <summary>
		/// Configures the diagnostic PDUs of the bus. Each DCM IPdu found for the four diagnostic
		/// message types is marked connection-unique and gets ROE or UDS as its protocol. Physical
		/// requests and responses on a physical connection also get a connection ID or a connection
		/// name.
		/// </summary>
		public override void SetDcmAttributes (Vector.COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			string v_clSuffix;
			Vector.COMdbLib.ICANFrame v_dbCanFrame;
			DbcAttrCanFrameDB v_attrCanFrame;
			MessageType v_msgType;
			IDcmIPdu v_arDcmIPdu;

			v_clSuffix = "_o" + arCanCluster.ShortName;
			foreach (Vector.COMdbLib.ICANFrame loop_var_v_dbCanFrame_18 in dbCanBus.CANFrames) {
				v_dbCanFrame = loop_var_v_dbCanFrame_18;
				v_attrCanFrame = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbCanFrame);
				v_msgType = v_attrCanFrame.MessageType;
				if (v_msgType == MessageType.DcmPhysReq || v_msgType == MessageType.DcmFuncReq || v_msgType == MessageType.DcmBothReq || v_msgType == MessageType.DcmPhysRsp) {
					v_arDcmIPdu = arSystemManager.GetDcmIPdu(v_dbCanFrame.Name, v_clSuffix);
					if (v_arDcmIPdu != null) {
						v_arDcmIPdu.ConnectionUnique = true;
						// Either ROE flag on the frame selects ROE; otherwise UDS is used.
						if (v_attrCanFrame.DiagRoeFlowControl || v_attrCanFrame.DiagRoeResponse) {
							v_arDcmIPdu.ProtocolType = DcmProtocolType.ROE;
						} else {
							v_arDcmIPdu.ProtocolType = DcmProtocolType.UDS;
						}
						if ((v_msgType == MessageType.DcmPhysReq || v_msgType == MessageType.DcmPhysRsp) && v_arDcmIPdu.CommunicationType == TpCommunicationType.Physical) {
							// A positive TpTxIndex becomes the connection ID. Only without one is
							// a connection name derived from the PDU name.
							if (v_attrCanFrame.TpTxIndex.HasValue && v_attrCanFrame.TpTxIndex.Value > 0) {
								v_arDcmIPdu.ConnectionID = v_attrCanFrame.TpTxIndex.Value;
							} else if (v_arDcmIPdu.ShortName.StartsWith("D_RQ_") || v_arDcmIPdu.ShortName.StartsWith("D_RS_")) {
								v_arDcmIPdu.ConnectionName = (v_arDcmIPdu.ShortName.Contains("_RoE")) ? v_arDcmIPdu.ShortName.Substring(5, v_arDcmIPdu.ShortName.IndexOf("_RoE") - 5) : (v_arDcmIPdu.ShortName.Contains("_ROE")) ? v_arDcmIPdu.ShortName.Substring(5, v_arDcmIPdu.ShortName.IndexOf("_ROE") - 5) : v_arDcmIPdu.ShortName.Substring(5);
							} else if (v_arDcmIPdu.ShortName.StartsWith("DIAG_RQ_") || v_arDcmIPdu.ShortName.StartsWith("DIAG_RS_")) {
								v_arDcmIPdu.ConnectionName = v_arDcmIPdu.ShortName.Substring(8);
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Non-CAN frames are never signal messages; a CAN frame is one when its IsSigMessageAR4
		/// attribute is set.
		/// </summary>
		protected override bool isSignalMessage (Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU)
		{
			Vector.COMdbLib.ICANFrame v_dbCanFrame;
			DbcAttrCanFrameDB v_attrCanFrame;

			if (!(dbFrameOrPDU is Vector.COMdbLib.ICANFrame)) {
				return false;
			}
			v_dbCanFrame = (Vector.COMdbLib.ICANFrame) dbFrameOrPDU;
			v_attrCanFrame = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbCanFrame);
			return v_attrCanFrame.IsSigMessageAR4;
		}
	
		protected override bool isNmUserDataMessage (Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU)
		{
			Vector.COMdbLib.ICANFrame v_dbCanFrame;
			MessageType v_msgType;

			if (!(dbFrameOrPDU is Vector.COMdbLib.ICANFrame)) {
				return false;
			}
			v_dbCanFrame = (Vector.COMdbLib.ICANFrame) dbFrameOrPDU;
			v_msgType = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbCanFrame).MessageType;
			return v_msgType == MessageType.Nm;
		}
	
		/// <summary>
		/// Decides whether a start bit lies in the NM header of an NM frame: below 24 when the
		/// frame has multiplexor signals, below 16 otherwise. Example: start bit 20 is header in a
		/// multiplexed NM frame but user data in a plain one. Non-CAN and non-NM frames have no
		/// header bits.
		/// </summary>
		protected override bool isNmSignal (Vector.COMdbLib.IFrameOrPDU dbFrameOrPDU, long bitPosition)
		{
			Vector.COMdbLib.ICANFrame v_dbCanFrame;
			MessageType v_msgType;

			if (!(dbFrameOrPDU is Vector.COMdbLib.ICANFrame)) {
				return false;
			}
			v_dbCanFrame = (Vector.COMdbLib.ICANFrame) dbFrameOrPDU;
			v_msgType = ((DbcAttributes4DB) attributes).GetValuesDB(v_dbCanFrame).MessageType;
			if (v_msgType != MessageType.Nm) {
				return false;
			}
			if (dbFrameOrPDU.MultiplexorSignals.Count != 0) {
				return (bitPosition < 24);
			}
			return (bitPosition < 16);
		}
	
		/// <summary>
		/// Overload used by setNmUserData on NM PDUs: the header spans bits 0 to 23 whatever PDU is
		/// passed.
		/// </summary>
		bool isNmSignal (GenTool_CsAsrSystemDesc.Model40.INmPdu arNmPdu, long bitPosition)
		{
			return (bitPosition < 24);
		}
	
		/// <summary>
		/// User data bits of multiplexed NM frames are shifted down by this fixed amount; for
		/// example, start bit 30 becomes 6.
		/// </summary>
		long getNmOffset (GenTool_CsAsrSystemDesc.Model40.INmPdu arNmPdu, long bitPosition)
		{
			return 24;
		}
	
		/// <summary>
		/// Plain NM frames go to the base class. For multiplexed NM frames, two user data
		/// ISignalIPdus, "&lt;frame&gt;_WAKEUP" and "&lt;frame&gt;_AWAKE", are created and attached
		/// to the NM PDU. Each user data signal then gets its own ISignal per target PDU and is
		/// mapped with its start bit shifted by getNmOffset.
		/// </summary>
		protected override void setNmUserData (DbcAttrCanBus attrCanBus, Vector.COMdbLib.ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
		{
			string v_pduName;
			IISignalIPdu v_arISignalIPduWakeup;
			INmUserData v_arNmUserDataWakeup;
			IISignalIPdu v_arISignalIPduAwake;
			INmUserData v_arNmUserDataAwake;
			Vector.COMdbLib.IMappedSignal v_dbMappedSignal;
			long v_startPos;
			string v_signalName;
			string v_wakeupObjName;
			IISignal v_iSignalWakeup;
			string v_awakeObjName;
			IISignal v_iSignalAwake;
			Vector.COMdbLib.ISignal v_dbSignal;
			ISystemSignal v_systemSignal;
			long? v_multiplexorValue;

			if (dbCanFrame.MultiplexorSignals.Count == 0) {
				base.setNmUserData(attrCanBus, dbCanFrame, clSuffix, frSuffix, arNmPdu, arSystemManager);
				return;
			}
			arNmPdu.UnusedBitPattern = 0;
			v_pduName = (dbCanFrame.Name + "_WAKEUP");
			// Both user data PDUs are created with the same trailing arguments 5 and 0. A failure
			// in any of the four creation steps abandons the whole user data setup.
			v_arISignalIPduWakeup = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, v_pduName, clSuffix, "", 5, 0);
			if (v_arISignalIPduWakeup == null) {
				return;
			}
			v_arNmUserDataWakeup = arNmPdu.CreateNmUserData("DV:WakeupReason", v_arISignalIPduWakeup);
			if (v_arNmUserDataWakeup == null) {
				return;
			}
			v_pduName = (dbCanFrame.Name + "_AWAKE");
			v_arISignalIPduAwake = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, v_pduName, clSuffix, "", 5, 0);
			if (v_arISignalIPduAwake == null) {
				return;
			}
			v_arNmUserDataAwake = arNmPdu.CreateNmUserData("DV:AwakeReason", v_arISignalIPduAwake);
			if (v_arNmUserDataAwake == null) {
				return;
			}
			foreach (Vector.COMdbLib.IMappedSignal loop_var_v_dbMappedSignal_19 in dbCanFrame.MappedSignals) {
				v_dbMappedSignal = loop_var_v_dbMappedSignal_19;
				if (!v_dbMappedSignal.IsMultiplexor) {
					v_startPos = getStartPosition(v_dbMappedSignal);
					// Header bits are skipped, and the remaining signals are rebased so that bit
					// 24 of the frame becomes bit 0 of the user data PDU.
					if (!isNmSignal(arNmPdu, v_startPos)) {
						v_startPos -= getNmOffset(arNmPdu, v_startPos);
						v_dbSignal = v_dbMappedSignal.Signal;
						if (v_dbSignal != null) {
							v_signalName = getSignalName(dbCanFrame, v_dbSignal);
							v_systemSignal = arSystemManager.GetSystemSignal(v_signalName);
							// Signals without a system signal are skipped.
							if (v_systemSignal != null) {
								v_multiplexorValue = getUniqueMultiplexorValue(v_dbMappedSignal);
								// Multiplexor value 2 routes the signal into the WAKEUP PDU and 15
								// into the AWAKE PDU. A signal without a unique value goes into
								// both, with "_WAKEUP" and "_AWAKE" appended to its ISignal names
								// so the two copies have different names. Any other value is not
								// mapped.
								if (!v_multiplexorValue.HasValue || v_multiplexorValue == 2) {
									v_wakeupObjName = (v_signalName + "_WAKEUP");
									v_iSignalWakeup = createISignal(dbCanFrame, v_dbSignal, getInitValue(v_dbSignal), v_wakeupObjName, frSuffix, arSystemManager);
									if (v_iSignalWakeup == null) {
										// A failed WAKEUP ISignal also skips the AWAKE copy of
										// this signal, whereas a failed AWAKE one only leaves that
										// copy out.
										continue;
									}
									createISignalToIPduMapping(dbCanFrame, v_arISignalIPduWakeup, v_signalName, "", v_iSignalWakeup, getByteOrder(v_dbMappedSignal), v_startPos);
								}
								if (!v_multiplexorValue.HasValue || v_multiplexorValue == 15) {
									v_awakeObjName = (v_signalName + "_AWAKE");
									v_iSignalAwake = createISignal(dbCanFrame, v_dbSignal, getInitValue(v_dbSignal), v_awakeObjName, frSuffix, arSystemManager);
									if (v_iSignalAwake != null) {
										createISignalToIPduMapping(dbCanFrame, v_arISignalIPduAwake, v_signalName, "", v_iSignalAwake, getByteOrder(v_dbMappedSignal), v_startPos);
									}
								}
							}
						}
					}
				}
			}
		}
	
		protected override void setNmData (GenTool_CsAsrSystemDesc.Model40.ICanNmCluster arCanNmCluster)
		{
			// The user data length is 5 for OSEK clusters and 6 otherwise.
			arCanNmCluster.NmUserDataLength = (arCanNmCluster.Osek) ? 5 : 6;
		}
	
		/// <summary>
		/// The maximum frame length is ignored; the length depends on the OSEK flag alone.
		/// </summary>
		protected override void setNmData (GenTool_CsAsrSystemDesc.Model40.ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
		{
			setNmData(arCanNmCluster);
		}
	
		/// <summary>
		/// Reads the invalid value from GenSigSNA. An empty value gives null, a trailing "h" or "H"
		/// marks hexadecimal, and anything else is parsed as decimal. Example: "FFh" gives 255, and
		/// "255" also gives 255. Unparsable text such as "-1" gives null rather than an error.
		/// </summary>
		protected override double? getInvalidValue (Vector.COMdbLib.ISignal dbSignal)
		{
			DbcAttrSignalDB v_attrSignal;
			string v_s;
			ulong v_invalidValue;

			v_attrSignal = ((DbcAttributes4DB) attributes).GetValuesDB(dbSignal);
			if (v_attrSignal.GenSigSNA == "") {
				return null;
			}
			if ((v_attrSignal.GenSigSNA.Substring(v_attrSignal.GenSigSNA.Length - 1, 1) == "h") || (v_attrSignal.GenSigSNA.Substring(v_attrSignal.GenSigSNA.Length - 1, 1) == "H")) {
				v_s = v_attrSignal.GenSigSNA.Substring(0, v_attrSignal.GenSigSNA.Length - 1);
				// Hex parsing uses the invariant culture and accepts only hex digits, so a "0x"
				// prefix or surrounding spaces make it fail.
				if (!ulong.TryParse(v_s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v_invalidValue)) {
					return null;
				}
			} else {
				v_s = v_attrSignal.GenSigSNA;
				if (!ulong.TryParse(v_s, out v_invalidValue)) {
					return null;
				}
			}
			return v_invalidValue;
		}
	
		public override double? getInitValue (Vector.COMdbLib.ISignal dbSignal)
		{
			// The start value comes straight from the GenSigStartValue attribute.
			return ((DbcAttributes4DB) attributes).GetValuesDB(dbSignal).GenSigStartValue;
		}
	
		/// <summary>
		/// Maps a signal send type to a transfer property: spontanX to triggered without
		/// repetition, cyclicAndSpontanWithDelay to triggered on change without repetition, and
		/// cyclicWithRepeatOnDemand to triggered on change. All other types, including none and the
		/// cyclic ones, map to Pending.
		/// </summary>
		TransferProperty getTransferProperty (SigSendTypeDB sigSendType)
		{
			if (sigSendType == SigSendTypeDB.spontanX) {
				return TransferProperty.TriggeredWithoutRepetition;
			}
			if (sigSendType == SigSendTypeDB.cyclicAndSpontanWithDelay) {
				return TransferProperty.TriggeredOnChangeWithoutRepetition;
			}
			if (sigSendType == SigSendTypeDB.cyclicWithRepeatOnDemand) {
				return TransferProperty.TriggeredOnChange;
			}
			return TransferProperty.Pending;
		}
	}
}
