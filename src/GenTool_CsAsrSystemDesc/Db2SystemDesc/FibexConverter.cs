/*
 * Holds the package names and the shared steps that run around converting a Fibex system, mostly
 * repairs made to the Fibex model before conversion. CheckConsistency fills in missing cluster
 * settings, reports protocol mismatches and odd diagnostic addresses, renumbers clashing
 * multiplexer switch codes, prunes ECU port signal instances that do not belong to the port's
 * frame, and masks slot IDs. It then hands over to two further preparation steps. SetExtensionData
 * unhides signal groups named like safety PDUs from the extension data, and SetSourceTargetECUs
 * records which ECUs send and receive Tpl frames. The two duplication helpers fill a suffixed
 * clone of a signal or signal group and mark it replicated, so each clone is filled only once.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	using GenTool_CsAsrSystemDesc.FibexModel;
	using GenTool_CsAsrSystemDesc.Model;
    using System;
    using System.Collections.Generic;
	using GenTool_CsAsrSystemDesc.DbExtension;
	using GenTool_CsAsrSystemDesc.Logging;
	using SystemManager = GenTool_CsAsrSystemDesc.FibexModel.SystemManager;
	using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
	using IFrameTriggering = GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering;
	using IAbsolutelyScheduledTiming = GenTool_CsAsrSystemDesc.FibexModel.IAbsolutelyScheduledTiming;
	using ISignalIPdu = GenTool_CsAsrSystemDesc.DbExtension.ISignalIPdu;

	/// <summary>Class with common methods for Fibex data</summary>
	/// <remarks>A subclass may be defined which overrides some of the methods and properties in this class</remarks>
	internal partial class FibexConverter
	{
		/// <summary>
		/// Package names under which converted elements are placed; for example,
		/// CreateSystemSignals puts initial-value constants under Constant and system signals under
		/// Signal.
		/// </summary>
		public const string PACKAGE_SYSTEM = "VehicleProject";
		public const string PACKAGE_CLUSTER = "Cluster";
		public const string PACKAGE_ECU = "ECU";
		public const string PACKAGE_GATEWAY = "Gateway";
		public const string PACKAGE_IPDUGROUP = "IPDUGroup";
		public const string PACKAGE_FRAME = "Frame";
		public const string PACKAGE_PDU = "PDU";
		public const string PACKAGE_ISIGNAL = "ISignal";
		public const string PACKAGE_DATATYPE = "DataType";
		public const string PACKAGE_SEMANTICS = "DataType/Semantics";
		public const string PACKAGE_UNIT = "DataType/Unit";
		public const string PACKAGE_PHYSICALDIMENSION = "DataType/Dimension";
		public const string PACKAGE_CONSTANT = "Constant";
		public const string PACKAGE_SYSTEMSIGNAL = "Signal";

		/// <summary>
		/// Set only by the constructor; it is null when the parameterless constructor is used.
		/// </summary>
		protected readonly Oem? oem = null;

		public FibexConverter()
		{
		}

		public FibexConverter(Oem? oem)
		{
			this.oem = oem;
		}

        public virtual void CheckConsistency(SystemManager fxSystemManager)
        {
            // Missing cluster settings are filled in before the protocol checks, so those checks
            // compare against the filled-in values. Each default is reported as an error, together
            // with the value chosen.
            foreach (ICluster fxCluster in fxSystemManager.Clusters)
            {
                if (fxCluster.IsHighLowBitOrder == null)
                {
                    VConsole.WriteError("Cluster {0} has no bit order", fxCluster.ShortName);
                    VConsole.AppndError("The cluster obtains a decreasing bit order");
                    // Going by the messages, true stands for the decreasing (high-to-low) bit
                    // order and false for the increasing one.
                    fxCluster.IsHighLowBitOrder = true;
                }
                if (fxCluster.BitCountingPolicy == null)
                {
                    VConsole.WriteError("Cluster {0} has no bit counting policy", fxCluster.ShortName);
                    VConsole.AppndError("The cluster obtains a sawtooth bit counting policy");
                    fxCluster.BitCountingPolicy = BitCountingPolicy.Sawtooth;
                }
                if (fxCluster.ProtocolType == null)
                {
                    VConsole.WriteError("Cluster {0} has no protocol type", fxCluster.ShortName);
                    VConsole.AppndError("The cluster obtains FlexRay as protocol type");
                    fxCluster.ProtocolType = FibexModel.ProtocolType.FlexRay;
                }
                // Mismatches with a protocol's expected settings are only reported, never changed.
                // CAN, MOST and FlexRay expect a decreasing order with sawtooth counting, and LIN
                // expects an increasing order with monotone counting.
                if (fxCluster.CAN)
                {
                    if (fxCluster.IsHighLowBitOrder == false)
                    {
                        VConsole.WriteError("CAN cluster {0} has no decreasing bit order", fxCluster.ShortName);
                    }
                    if (fxCluster.BitCountingPolicy != BitCountingPolicy.Sawtooth)
                    {
                        VConsole.WriteError("CAN cluster {0} has no sawtooth bit counting policy", fxCluster.ShortName);
                    }
                }
                else if (fxCluster.LIN)
                {
                    if (fxCluster.IsHighLowBitOrder == true)
                    {
                        VConsole.WriteError("LIN cluster {0} has no increasing bit order", fxCluster.ShortName);
                    }
                    if (fxCluster.BitCountingPolicy != BitCountingPolicy.Monotone)
                    {
                        VConsole.WriteError("LIN cluster {0} has no monotone bit counting policy", fxCluster.ShortName);
                    }
                }
                else if (fxCluster.MOST)
                {
                    if (fxCluster.IsHighLowBitOrder == false)
                    {
                        VConsole.WriteError("MOST cluster {0} has no decreasing bit order", fxCluster.ShortName);
                    }
                    if (fxCluster.BitCountingPolicy != BitCountingPolicy.Sawtooth)
                    {
                        VConsole.WriteError("MOST cluster {0} has no sawtooth bit counting policy", fxCluster.ShortName);
                    }
                }
                else if (fxCluster.FlexRay)
                {
                    if (fxCluster.IsHighLowBitOrder == false)
                    {
                        VConsole.WriteError("FlexRay cluster {0} has no decreasing bit order", fxCluster.ShortName);
                    }
                    if (fxCluster.BitCountingPolicy != BitCountingPolicy.Sawtooth)
                    {
                        VConsole.WriteError("FlexRay cluster {0} has no sawtooth bit counting policy", fxCluster.ShortName);
                    }
                }
            }
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                // Only ECUs with a response address are checked. Each physical diagnostic address
                // that differs from the response address gives a warning, and addresses of other
                // addressing types are ignored.
                if (fxECU.ResponseAddress.HasValue)
                {
                    foreach (KeyValuePair<long, AddressingType> item in fxECU.DiagnosticAddresses)
                    {
                        if (item.Value == AddressingType.Physical)
                        {
                            if (item.Key != fxECU.ResponseAddress.Value)
                            {
                                // The X2 format prints hex with at least two digits; for example,
                                // 2016 prints as 7E0.
                                VConsole.WriteWarning("ECU {0} physical diagnostic address 0x{1:X2} is different from response address 0x{2:X2}",
                                    fxECU.ShortName, item.Key, fxECU.ResponseAddress.Value);
                            }
                        }
                    }
                }
            }
            foreach (IFrame fxFrame in fxSystemManager.Frames)
            {
                foreach (ISignalInstance fxSignalInstance in fxFrame.SignalInstances)
                {
                    ISignal fxSignal = fxSignalInstance.Signal;
                    if (fxSignal != null)
                    {
                        // The ordered-signal entries referring to a signal tell how many groups
                        // contain it. Zero or more than one only warns and changes nothing.
                        if (fxSignal.OrderedSignals.Count == 0)
                        {
                            VConsole.WriteWarning("Signal {0}.{1} is not contained in any signal group", fxFrame.ShortName, fxSignal.ShortName);
                        }
                        else if (fxSignal.OrderedSignals.Count > 1)
                        {
                            VConsole.WriteWarning("Signal {0}.{1} is contained in more than one signal group", fxFrame.ShortName, fxSignal.ShortName);
                        }
                    }
                }
                // Switch codes are checked only for frames with exactly one multiplexer; frames
                // with none or with several keep their codes as they are.
                if (fxFrame.Multiplexers.Count == 1)
                {
                    IMultiplexer fxMultiplexer = fxFrame.Multiplexers[0];
                    IMultiplexerData fxMultiplexerData = fxMultiplexer.Data;
                    if (fxMultiplexerData != null)
                    {
                        // First pass: the first subframe seen with each switch code owns that
                        // code, and later subframes with the same code are not indexed. Subframes
                        // without a code take no part in either pass.
                        SortedDictionary<long, ISubFrame> indexedSubFrames = new SortedDictionary<long, ISubFrame>();

                        foreach (ISubFrame fxSubFrame in fxMultiplexerData.SubFrames)
                        {
                            if (fxSubFrame.SwitchCode.HasValue)
                            {
                                ISubFrame fxOtherSubFrame;
                                if (!indexedSubFrames.TryGetValue(fxSubFrame.SwitchCode.Value, out fxOtherSubFrame))
                                {
                                    indexedSubFrames.Add(fxSubFrame.SwitchCode.Value, fxSubFrame);
                                }
                            }
                        }

                        // Second pass: each subframe that does not own its code moves to the next
                        // code not yet taken, and that code is indexed at once so later duplicates
                        // skip it too. For example, codes A=2, B=2, C=3 index {2:A, 3:C}; B tries
                        // 3, finds it taken, and gets 4.
                        foreach (ISubFrame fxSubFrame in fxMultiplexerData.SubFrames)
                        {
                            if (fxSubFrame.SwitchCode.HasValue)
                            {
                                ISubFrame fxOtherSubFrame;
                                if (indexedSubFrames.TryGetValue(fxSubFrame.SwitchCode.Value, out fxOtherSubFrame))
                                {
                                    if (!ReferenceEquals(fxSubFrame, fxOtherSubFrame))
                                    {
                                        long switchCode = fxSubFrame.SwitchCode.Value + 1L;
                                        while (indexedSubFrames.ContainsKey(switchCode))
                                        {
                                            switchCode++;
                                        }
                                        fxSubFrame.SwitchCode = switchCode;
                                        indexedSubFrames.Add(fxSubFrame.SwitchCode.Value, fxSubFrame);

                                        // The code printed first is the owner's, which is also the
                                        // moved subframe's old code; the next message prints the
                                        // new one.
                                        VConsole.WriteError("Fibex frame {0} contains two subframes {1}, {2} for switch code {3:D}", fxFrame.ShortName, fxOtherSubFrame.ShortName, fxSubFrame.ShortName, fxOtherSubFrame.SwitchCode.Value);
                                        VConsole.AppndError("Subframe {0} obtains switch code {1:D}", fxSubFrame.ShortName, fxSubFrame.SwitchCode.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                foreach (IConnector fxConnector in fxECU.Connectors)
                {
                    foreach (IECUPort fxECUPort in fxConnector.InputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            // A triggering on a subframe is compared against that subframe's
                            // parent, so the parent-frame check below works the same for frame and
                            // subframe triggerings.
                            IFrame fxFrame = (fxFrameTriggering.SubFrame == null) ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                            if (fxFrame != null)
                            {
                                // Removals are collected and applied after the loop, so the port's
                                // signal instance collection is not changed while it is being
                                // enumerated.
                                List<ISignalInstance> removedSignalInstances = new List<ISignalInstance>();
                                foreach (ISignalInstance fxSignalInstance in fxECUPort.SignalInstances)
                                {
                                    // An instance without a parent frame is removed without a
                                    // message. The other cases remove the instance with an error:
                                    // a different parent frame, a subframe instance on a
                                    // whole-frame triggering, a whole-frame instance on a subframe
                                    // triggering, or a different subframe.
                                    if (fxSignalInstance.ParentFrame == null)
                                    {
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (!ReferenceEquals(fxSignalInstance.ParentFrame, fxFrame))
                                    {
                                        VConsole.WriteError("ECU input port {0}.{1} refers to Fibex frame {2} and signal instance {3}.{4}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the input port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (fxSignalInstance.SubFrame != null && fxFrameTriggering.SubFrame == null)
                                    {
                                        VConsole.WriteError("ECU input port {0}.{1} refers to Fibex frame {2} and signal instance {3}.{4}.{5}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.SubFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the input port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (fxSignalInstance.SubFrame == null && fxFrameTriggering.SubFrame != null)
                                    {
                                        VConsole.WriteError("ECU input port {0}.{1} refers to Fibex subframe {2}.{3} and signal instance {4}.{5}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxFrameTriggering.SubFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the input port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (!ReferenceEquals(fxSignalInstance.SubFrame, fxFrameTriggering.SubFrame))
                                    {
                                        VConsole.WriteError("ECU input port {0}.{1} refers to Fibex subframe {2}.{3} and signal instance {4}.{5}.{6}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxFrameTriggering.SubFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.SubFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the input port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                }
                                foreach (ISignalInstance fxSignalInstance in removedSignalInstances)
                                {
                                    fxECUPort.RemoveSignalInstance(fxSignalInstance);
                                }
                            }
                        }
                    }
                    // Output ports get the same checks and removals as input ports, with messages
                    // that name the output port.
                    foreach (IECUPort fxECUPort in fxConnector.OutputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            IFrame fxFrame = (fxFrameTriggering.SubFrame == null) ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                            if (fxFrame != null)
                            {
                                List<ISignalInstance> removedSignalInstances = new List<ISignalInstance>();
                                foreach (ISignalInstance fxSignalInstance in fxECUPort.SignalInstances)
                                {
                                    if (fxSignalInstance.ParentFrame == null)
                                    {
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (!ReferenceEquals(fxSignalInstance.ParentFrame, fxFrame))
                                    {
                                        VConsole.WriteError("ECU output port {0}.{1} refers to Fibex frame {2} and signal instance {3}.{4}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the output port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (fxSignalInstance.SubFrame != null && fxFrameTriggering.SubFrame == null)
                                    {
                                        VConsole.WriteError("ECU output port {0}.{1} refers to Fibex frame {2} and signal instance {3}.{4}.{5}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.SubFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the output port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (fxSignalInstance.SubFrame == null && fxFrameTriggering.SubFrame != null)
                                    {
                                        VConsole.WriteError("ECU output port {0}.{1} refers to Fibex subframe {2}.{3} and signal instance {4}.{5}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxFrameTriggering.SubFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the output port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                    else if (!ReferenceEquals(fxSignalInstance.SubFrame, fxFrameTriggering.SubFrame))
                                    {
                                        VConsole.WriteError("ECU output port {0}.{1} refers to Fibex subframe {2}.{3} and signal instance {4}.{5}.{6}", fxECU.ShortName, fxFrameTriggering.FrameInstID, fxFrame.ShortName, fxFrameTriggering.SubFrame.ShortName, fxSignalInstance.ParentFrame.ShortName, fxSignalInstance.SubFrame.ShortName, fxSignalInstance.Signal.ShortName);
                                        VConsole.AppndError("The signal instance is removed from the output port");
                                        removedSignalInstances.Add(fxSignalInstance);
                                    }
                                }
                                foreach (ISignalInstance fxSignalInstance in removedSignalInstances)
                                {
                                    fxECUPort.RemoveSignalInstance(fxSignalInstance);
                                }
                            }
                        }
                    }
                }
            }
            foreach (IChannel fxChannel in fxSystemManager.Channels)
            {
                foreach (IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
                {
                    foreach (IAbsolutelyScheduledTiming fxAbsolutelyScheduledTiming in fxFrameTriggering.AbsolutelyScheduledTimings)
                    {
                        if (fxAbsolutelyScheduledTiming.SlotID.HasValue)
                        {
                            // Keeps only the low 11 bits of the slot ID; for example, 0x0805
                            // becomes 0x0005 and 0x07FF stays as it is.
                            fxAbsolutelyScheduledTiming.SlotID = fxAbsolutelyScheduledTiming.SlotID.Value & 0x07FF;
                        }
                    }
                }
            }
            // These two run last, so they see the pruned port signal instances, the renumbered
            // switch codes and the masked slot IDs produced above.
            createMultiplexorSystemSignals(fxSystemManager);
            createMissingEcuPortSignalInstanceRefs(fxSystemManager);
        }

		public virtual void SetExtensionData(SystemManager fxSystemManager, ISystemManager xtSystemManager)
        {
            // With no safety PDUs there is nothing to unhide, so the group index is not built.
            if (xtSystemManager.SafetyPdus.Count == 0)
            {
                return;
            }
            // Indexes signal groups by short name. When short names are duplicated the first group
            // wins, and the later ones can never be unhidden here.
            SortedDictionary<string, ISignalGroup> fxSignalGroups = new SortedDictionary<string, ISignalGroup>();
            foreach (ISignalGroup fxSignalGroup in fxSystemManager.SignalGroups)
            {
                if (!fxSignalGroups.ContainsKey(fxSignalGroup.ShortName))
                {
                    fxSignalGroups.Add(fxSignalGroup.ShortName, fxSignalGroup);
                }
            }
            if (xtSystemManager.SafetyPdus.Count != 0)
            {
                foreach (ISafetyPdu xtSafetyPdu in xtSystemManager.SafetyPdus)
                {
                    ISignalIPdu xtSignalIPDU = xtSafetyPdu.SignalIPdu;
                    if (xtSignalIPDU != null)
                    {
                        string key = xtSignalIPDU.ShortName;
                        ISignalGroup fxSignalGroup;
                        if (fxSignalGroups.TryGetValue(key, out fxSignalGroup))
                        {
                            // A group whose short name equals the short name of a safety PDU's
                            // signal IPDU becomes visible, so CreateSystemSignals no longer skips
                            // it. A safety PDU without a signal IPDU, or one with no matching
                            // group, changes nothing.
                            fxSignalGroup.Hidden = false;
                        }
                    }
                }
            }
		}

		protected ISignal createDuplicateSignal(SystemManager fxSystemManager, ISignal fxSourceSignal, string suffix)
		{
			// The clone is found under the source ID with the suffix appended directly, so ID S1
			// with suffix B gives S1B, while the names get an underscore, so Speed becomes
			// Speed_B.
			ISignal fxTargetSignal = fxSystemManager.GetSignal(fxSourceSignal.ID + suffix);

			// A target already marked replicated returns null, so a second call with the same
			// suffix leaves the clone untouched and tells the caller nothing was filled.
			if (fxTargetSignal.Replicated)
			{
				return null;
			}

			fxTargetSignal.ShortName = fxSourceSignal.ShortName + "_" + suffix;
			fxTargetSignal.UniqueName = fxSourceSignal.UniqueName + "_" + suffix;
			copyLongNameAndDesc(fxSourceSignal, fxTargetSignal);
			fxTargetSignal.DefaultValue = fxSourceSignal.DefaultValue;
			fxTargetSignal.Coding = fxSourceSignal.Coding;
			fxTargetSignal.IsRequest = fxSourceSignal.IsRequest;
			fxTargetSignal.CrcID = fxSourceSignal.CrcID;
			fxTargetSignal.Hidden = fxSourceSignal.Hidden;
			fxTargetSignal.Replicated = true;

			// Sending behaviors already present on the target are kept; only system states the
			// target lacks are copied over from the source.
			foreach (KeyValuePair<EcuSendingBehaviorSystemState, EcuSendingBehaviorType> item in fxSourceSignal.EcuSendingBehaviors)
			{
				if (!fxTargetSignal.EcuSendingBehaviors.ContainsKey(item.Key))
				{
					fxTargetSignal.EcuSendingBehaviors.Add(item.Key, item.Value);
				}
			}

            // The target's signal type is touched only when the source has one, and then only its
            // Type value is copied.
            if (fxSourceSignal.SignalType != null)
            {
                ISignalType fxSignalType = fxTargetSignal.GetSignalType();
                fxSignalType.Type = fxSourceSignal.SignalType.Type;
            }

			return fxTargetSignal;
		}

		protected ISignalGroup createDuplicateSignalGroup(SystemManager fxSystemManager, ISignalGroup fxSourceSignalGroup, string suffix)
		{
			// Uses the same ID-plus-suffix lookup and replication guard as createDuplicateSignal,
			// applied to a signal group.
			ISignalGroup fxTargetSignalGroup = fxSystemManager.GetSignalGroup(fxSourceSignalGroup.ID + suffix);

			if (fxTargetSignalGroup.Replicated)
			{
				return null;
			}

			fxTargetSignalGroup.ShortName = fxSourceSignalGroup.ShortName + "_" + suffix;
			copyLongNameAndDesc(fxSourceSignalGroup, fxTargetSignalGroup);
			fxTargetSignalGroup.BitLength = fxSourceSignalGroup.BitLength;
			fxTargetSignalGroup.BitPosition = fxSourceSignalGroup.BitPosition;
			fxTargetSignalGroup.IsHighLowByteOrder = fxSourceSignalGroup.IsHighLowByteOrder;
			fxTargetSignalGroup.FrameType = fxSourceSignalGroup.FrameType;
			fxTargetSignalGroup.Hidden = fxSourceSignalGroup.Hidden;
			fxTargetSignalGroup.Replicated = true;

			// Each new member keeps the source member's bit position and byte order, but it points
			// to the signal stored under the source signal's ID plus the suffix, which is the ID
			// that createDuplicateSignal fills.
			foreach (IOrderedSignal orderedSourceSignal in fxSourceSignalGroup.OrderedSignals)
			{
				// A member without a signal ends the copy with null. Members added before it stay
				// on the target, which is already marked replicated.
				if (orderedSourceSignal.Signal == null)
				{
					return null;
				}
				ISignal fxSourceSignal = orderedSourceSignal.Signal;
				ISignal fxTargetSignal = fxSystemManager.GetSignal(fxSourceSignal.ID + suffix);

				IOrderedSignal orderedTargetSignal = fxTargetSignalGroup.CreateOrderedSignal();
				orderedTargetSignal.BitPosition = orderedSourceSignal.BitPosition;
				orderedTargetSignal.IsHighLowByteOrder = orderedSourceSignal.IsHighLowByteOrder;
				orderedTargetSignal.Signal = fxTargetSignal;
			}

			return fxTargetSignalGroup;
		}

        public virtual void SetSourceTargetECUs(FibexModel.SystemManager fxSystemManager)
        {
            // Only Tpl frames are updated. An ECU with an input port on such a frame becomes a
            // target ECU, and one with an output port becomes a source ECU; the Contains checks
            // add each ECU at most once per list.
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                foreach (IConnector fxConnector in fxECU.Connectors)
                {
                    foreach (IECUPort fxECUPort in fxConnector.InputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            // Subframe triggerings resolve to the parent frame, so the ECU is
                            // always recorded on the whole frame, never on a subframe.
                            IFrame fxFrame = (fxFrameTriggering.SubFrame == null) ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                            if (fxFrame != null)
                            {
                                if (fxFrame.FrameType != null)
                                {
                                    if (fxFrame.FrameType.Value == FibexModel.FrameType.Tpl)
                                    {
                                        if (!fxFrame.TargetECUs.Contains(fxECU))
                                        {
                                            fxFrame.AddTargetECU(fxECU);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (IECUPort fxECUPort in fxConnector.OutputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            IFrame fxFrame = (fxFrameTriggering.SubFrame == null) ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                            if (fxFrame != null)
                            {
                                if (fxFrame.FrameType != null)
                                {
                                    if (fxFrame.FrameType.Value == FibexModel.FrameType.Tpl)
                                    {
                                        if (!fxFrame.SourceECUs.Contains(fxECU))
                                        {
                                            fxFrame.AddSourceECU(fxECU);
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
