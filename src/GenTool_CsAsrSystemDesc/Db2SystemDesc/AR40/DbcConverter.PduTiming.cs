/*
 * Turns the timing attributes of the CAN frames on one bus into AUTOSAR model data. That data
 * covers IPdu timing specifications with true and false transmission modes, minimum delay and
 * gateway routing timeout, plus transfer properties and transmission mode conditions on signal
 * mappings, and timeouts, actions and init values on receive and transmit ISignalPorts.
 * SetPduTimingAttributes first indexes the extension model's IPdu timings by PDU short name. For
 * every frame it then lets those timings override the DBC attributes, builds PDU timing by message
 * type and fills the signal ports. DBC times are milliseconds and model times seconds, hence the
 * recurring factor of 1000.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu;
using ISystemSignal = GenTool_CsAsrSystemDesc.DbExtension.ISystemSignal;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
  partial class DbcConverter : Converter
  {
    // SWS_RTEClassDatabase_09323  Mapping of the attributes of the DBC file

    // BA_ "GenMsgSendType" BO_ 123 4;                                     (Explicit)
    // BA_ "GenSigSendType" SG_ 123 SomeSig 0;                             (Explicit)
    // -> ISignalIPdu.ISignalToIPduMapping.SystemSignal.DataFilter         if (SigSendType == 6)                   -> MaskedNewDiffersX, x = BA_DEF_ SG_ "GenSigInactiveValue"
    // -> ISignalIPdu.ISignalToIPduMapping.SystemSignal.TransferProperty   if (SigSendType == 0, SigSendType == 6)         -> Triggered
    // -> ISignalIPdu.ISignalToIPduMapping.SystemSignal.TransferProperty   if (SigSendType == 4)                   -> Pending
    // -> IIPduTiming.TransmissionModeCondition

    // BA_ "GenSigTimeoutTime" SG_ 123 SomeSig 0;                          (Default)
    // BA_ "GenSigFirstTimeoutTime" SG_ 123 SomeSig 0;                     (Default)
    // BA_ "GenSigSuprvResp" SG_ 123 SomeSig 5;                            (Default)
    // BA_ "GenSigRxStartValue" SG_ 123 SomeSig ""0.0"";                   (Default)
    // BA_ "GenSigTimeoutTime_Ecu" SG_ 123 SomeSig "ECU", 0;               (Explicit)
    // BA_ "GenSigFirstTimeoutTime_Ecu" SG_ 123 SomeSig "ECU", 0;          (Explicit)
    // BA_ "GenSigSuprvResp_Ecu" SG_ 123 SomeSig "ECU", 5;                 (Explicit)
    // BA_ "GenSigSuprvRespSubValue_Ecu" SG_ 123 SomeSig "ECU", 0;         (Explicit)
    // BA_ "GenSigRxStartValue_Ecu" SG_ 123 SomeSig "ECU", ""0.0"";        (Explicit)
    // -> ISignalPort.Timeout
    // -> ISignalPort.FirstTimeout
    // -> ISignalPort.TimeoutAction
    // -> ISignalPort.InitValue
    // -> ISignalPort.TimeoutSubstitutionValue

    // BA_ "GenMsgCycleTime" BO_ 123 0;                                    (Explicit)
    // BA_ "GenMsgNrOfRepetition" BO_ 123 0;                               (Explicit)
    // BA_ "GenMsgStartDelayTime" BO_ 123 0;                               (Explicit)
    // BA_ "GenSigStartDelayTime" SG_ 123 SomeSig 0;                       (Explicit)
    // BA_ "GenMsgCycleTimeFast" BO_ 123 0;                                (Explicit)
    // BA_ "GenSigCycleTime" SG_ 123 SomeSig 0;                            (Explicit)
    // BA_ "GenSigNrOfRepetition" BO_ 123 0;                               (Explicit)
    // BA_ "GenSigCycleTimeFast" BO_ 123 0;                                (Explicit)
    // -> ISignalIPdu.IPduTiming.TransmissionModeCondition.TxTrueTiming
    // -> ISignalIPdu.IPduTiming.TransmissionModeCondition.TxFalseTiming

    // BA_ "GenMsgDelayTime" BO_ 123 0;                                    (Explicit)
    // BA_ "GenSigDelayTime" SG_ 123 SomeSig 0;                            (Explicit)
    // -> ISignalIPdu.IPduTiming.MinimumDelay

    // BA_ "GenMsgRoutingTimeoutTime" BO_ 123 0;                           (Explicit)
    // -> ISignalIPdu.GwRoutingTimeout

    // BA_ "ILTxTimeout" SG_ 123 SomeSig 0;                                (Explicit)
    // -> ISignalPort.Timeout

    public virtual void SetPduTimingAttributes(ICANBus dbCanBus,
                                               IAbstractCanCluster arCanCluster,
                                               ISystemManager xtSystemManager,
                                               SystemManager arSystemManager)
    {
      // The bus attributes are read once per bus; only their ILTxTimeout is used, in the
      // transmit-port part at the end of each frame.
      DbcAttrCanBus canBusAttr = attributes.GetValues(dbCanBus);
      // Namespace suffix passed to every PDU lookup below (GetISignalIPdu, GetMultiplexedIPdu,
      // GetNmPdu) so that the PDUs of this cluster are found; a cluster named CAN1 gives "_oCAN1".
      string architectureTxNamespace = "_o" + arCanCluster.ShortName;
      // Retrieve the timing attributes per PDU
      SortedDictionary<string, DbExtension.IIPduTiming> pduTimingAttribs = new SortedDictionary<string, DbExtension.IIPduTiming>();
      // Builds the override table keyed by PDU short name. When several timings name the same PDU,
      // the ContainsKey guard keeps the first and drops the rest, which also avoids the exception
      // SortedDictionary.Add throws on a duplicate key. Timings that reference neither a signal
      // IPdu nor a multiplexed IPdu are ignored.
      foreach (DbExtension.IIPduTiming ipduTiming in xtSystemManager.IPduTimings)
      {
        // The else-if gives the signal IPdu precedence: a timing that references both kinds of PDU
        // is filed only under the signal IPdu's short name.
        if (ipduTiming.SignalIPdu != null)
        {
          if (!pduTimingAttribs.ContainsKey(ipduTiming.SignalIPdu.ShortName))
          {
            pduTimingAttribs.Add(ipduTiming.SignalIPdu.ShortName, ipduTiming);
          }
        }
        else if (ipduTiming.MultiplexedIPdu != null)
        {
          if (!pduTimingAttribs.ContainsKey(ipduTiming.MultiplexedIPdu.ShortName))
          {
            pduTimingAttribs.Add(ipduTiming.MultiplexedIPdu.ShortName, ipduTiming);
          }
        }
      }
      IAbstractCanClusterContent arAbstractCanClusterContent = arCanCluster.AbstractCanClusterVariants[0];
      ICanPhysicalChannel arCanPhysicalChannel = arAbstractCanClusterContent.CanPhysicalChannels[0];
      // Each frame is handled on its own: read its attributes, apply the extension overrides,
      // build PDU timing according to the message type, then fill the signal ports at
      // setSignalPorts. A continue anywhere before that label skips the port part for the frame as
      // well.
      foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
      {
        // The frame attributes are resolved with the extension system manager; the override block
        // below writes into this object, so every later read of canFrameAttr in this iteration
        // sees the overridden values.
        DbcAttrCanFrame canFrameAttr = attributes.GetValues(dbCanFrame, xtSystemManager);
        // Only AR4 signal messages and Nm user-data messages go on. An Nm user-data frame that is
        // not an AR4 signal message still reaches its type branch but then stops at the
        // IsSigMessageAR4 test of the port part.
        if ((!canFrameAttr.IsSigMessageAR4) && 
            (!isNmUserDataMessage(dbCanFrame)))
        {
          continue;
        }
        // A message whose type matches none of the branches below goes straight to the port part.
        MessageType messageType = canFrameAttr.MessageType; // MessageType.Sig, MessageType.SigPhysReq, MessageType.Mx, MessageType.Mx2, MessageType.Nm, MessageType.Sec or MessageType.SigJ1939

        // Retrieve the timing attributes per Signal
        SortedDictionary<string, ISignalTiming> signalTimingAttribs = new SortedDictionary<string, ISignalTiming>(); 
        // Set only when the extension model holds a timing for this frame; otherwise the signal
        // timing table stays empty and no signal override can happen for this frame.
        DbExtension.IIPduTiming currentIPduTiming;
        // The DBC frame name is the key, so an override applies only when the frame name equals
        // the PDU short name exactly.
        if (pduTimingAttribs.ContainsKey(((IStructDef)dbCanFrame).Name))
        {
          // Override the Message Attributes with the Pdu Timing attributes.
          currentIPduTiming = pduTimingAttribs[((IStructDef)dbCanFrame).Name];
          // Each override is applied only when the extension value is present, so a partial timing
          // changes just the attributes it carries and leaves the DBC values of the others in
          // place.
          if (currentIPduTiming.PduSendType != null)
          {
            // getMsgSendType translates the extension send type into the DBC message send type,
            // which then decides the cyclic and IfActive cases below.
            canFrameAttr.GenMsgSendType = getMsgSendType((PduSendType)currentIPduTiming.PduSendType);
          }
          if (currentIPduTiming.NumberOfRepetitions != null)
          {
            canFrameAttr.GenMsgNrOfRepetition = (long)currentIPduTiming.NumberOfRepetitions;
          }
          if (currentIPduTiming.RepetitionPeriod != null)
          {
            // Extension periods are seconds, DBC attributes milliseconds. The long cast truncates
            // toward zero: a RepetitionPeriod of 0.0105 s gives about 10.5, stored as 10 ms.
            canFrameAttr.GenMsgCycleTimeFast = (long)(1000 * (double)currentIPduTiming.RepetitionPeriod);
          }
          if (currentIPduTiming.MinimumDelay != null)
          {
            // Same seconds-to-milliseconds conversion: a MinimumDelay of 0.5 s becomes a
            // GenMsgDelayTime of 500 ms.
            canFrameAttr.GenMsgDelayTime = (long)(1000 * (double)currentIPduTiming.MinimumDelay);
          }
          if (currentIPduTiming.GwRoutingTimeout != null)
          {
            // Converted the same way; because the PDU gets the routing timeout only when it is
            // above zero, a value under 1 ms truncates to 0 and is then not written.
            canFrameAttr.GenMsgRoutingTimeoutTime = (long)(1000 * (double)currentIPduTiming.GwRoutingTimeout);
          }
          // Override the Signal Attributes with the Signal Timing attributes.
          foreach (ISignalTiming signalTiming in currentIPduTiming.SignalTimings)
          {
            // Signal timings are keyed by the system signal's short name, first entry wins. The
            // key has to equal what getSignalName returns for the DBC signal, otherwise the
            // lookups by signalName_o never find it.
            ISystemSignal signalSysSig = signalTiming.SystemSignal;
            if ((signalSysSig != null) &&
                (!signalTimingAttribs.ContainsKey(signalSysSig.ShortName)))
            {
              // Add the timing attributes for the signal.
              signalTimingAttribs.Add(signalSysSig.ShortName, signalTiming);
            }
          }
        }

        // PDUs, first evaluation
        if ((messageType == MessageType.Sig) ||
            (messageType == MessageType.SigJ1939) || 
            (messageType == MessageType.SigPhysReq) ||
            (messageType == MessageType.Sec))
        {
          // Normal message
          bool hasOnWriteCyclicSignalSendType = false;
          bool hasOnWriteSignalSendType = false;
          bool hasOnWriteWithRepetitionSignalSendType = false;
          bool hasOnChangeSignalSendType = false;
          bool hasOnChangeWithRepetitionSignalSendType = false;
          bool hasIfActiveSignalSendType = false;
          bool hasIfActiveWithRepetitionSignalSendType = false;
          bool hasOnChangeAndIfActiveSignalSendType = false;
          bool hasOnChangeAndIfActiveWithRepetitionSignalSendType = false;
          // First pass over the frame's signals: record which signal send types occur at all. A
          // flag only says that at least one signal has that type; the count does not matter. The
          // signal-timing override is applied here and again in the later passes, each time on the
          // attribute object returned by GetValues.
          foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
          {
            ISignal dbSignal = mappedSignal.Signal;
            if (dbSignal == null){ continue; }
            // Update signals are left out of the send-type flags, so their send type never shapes
            // the PDU timing.
            if (isUpdateSignal(dbSignal)) { continue; }

            // This name is the key for the signal timing table and for the ISignalToIPduMapping
            // and port lookups further down.
            string signalName_o = getSignalName(dbCanFrame, dbSignal);
            DbcAttrSignal signalAttr = attributes.GetValues(dbSignal);
            if (signalTimingAttribs.ContainsKey(signalName_o))
            {
              // Override the Signal Attributes with the Signal Timing attributes.
              if (signalTimingAttribs[signalName_o].SignalSendType != null)
              {
                // The extension send type replaces the DBC GenSigSendType of this signal before
                // the flags are set.
                signalAttr.GenSigSendType = getSigSendType((SignalSendType)signalTimingAttribs[signalName_o].SignalSendType);
              }
            }
            SigSendType signalSendType = signalAttr.GenSigSendType;
            // Send types not listed fall to default and set no flag, so such a signal influences
            // neither transmission mode.
            switch (signalSendType)
            {
              case SigSendType.Cyclic: 
                hasOnWriteCyclicSignalSendType = true; break;
              case SigSendType.OnWrite: 
                hasOnWriteSignalSendType = true; break;
              case SigSendType.OnWriteWithRepetition: 
                hasOnWriteWithRepetitionSignalSendType = true; break;
              case SigSendType.OnChange: 
                hasOnChangeSignalSendType = true; break;
              case SigSendType.OnChangeWithRepetition: 
                hasOnChangeWithRepetitionSignalSendType = true; break;
              case SigSendType.IfActive: 
                hasIfActiveSignalSendType = true; break;
              case SigSendType.IfActiveWithRepetition: 
                hasIfActiveWithRepetitionSignalSendType = true; break;
              case SigSendType.OnChangeAndIfActive: 
                hasOnChangeAndIfActiveSignalSendType = true; break;
              case SigSendType.OnChangeAndIfActiveWithRepetition: 
                hasOnChangeAndIfActiveWithRepetitionSignalSendType = true; break;
              default: break;
            }
          }
          // if OnWrite or OnChange and IfActiveWithRepetition: 
          //   ->                      IfActiveWithRepetition 
          // else
          // if OnChangeAndIfActive and IfActiveWithRepetition: 
          //   ->                      IfActiveWithRepetition 
          if ((hasOnWriteSignalSendType) && (hasIfActiveWithRepetitionSignalSendType))
          {
            // The conflict checks only warn; processing continues with all flags as they are. The
            // else-if chain reports at most one conflict per frame, the OnChangeAndIfActive case
            // only when neither of the first two pairs matched.
            writeWarningSignalSendTypeConflict1(dbCanFrame, "OnWrite", "IfActiveWithRepetition");
          }
          else if ((hasOnChangeSignalSendType) && (hasIfActiveWithRepetitionSignalSendType))
          {
            writeWarningSignalSendTypeConflict1(dbCanFrame, "OnChange", "IfActiveWithRepetition");
          }
          else if (hasOnChangeAndIfActiveSignalSendType)
          {
            if (hasIfActiveWithRepetitionSignalSendType)
            {
              writeWarningSignalSendTypeConflict1(dbCanFrame, "OnChangeAndIfActive", "IfActiveWithRepetition");
            }
          }

          // The PDU is looked up by the frame name in this cluster's namespace. The three gotos
          // that follow jump to the port part, so such a frame gets no timing, transfer properties
          // or transmission mode conditions here, but its signal ports are still filled.
          IISignalIPdu iSignalIPdu = arSystemManager.GetISignalIPdu(((IStructDef)dbCanFrame).Name, architectureTxNamespace);
          if (iSignalIPdu == null) { goto setSignalPorts; }
          // A PDU that already owns a timing specification keeps it untouched; this guard also
          // keeps a second specification from being created.
          if (iSignalIPdu.IPduTimingSpecifications.Count > 0) { goto setSignalPorts; }
          Model40.IIPduTiming iIPduTiming = iSignalIPdu.CreateIPduTimingSpecification();
          if (iIPduTiming == null) { goto setSignalPorts; }

          // Null means the value was not determined; each group of model fields further down is
          // written only when its value is non-null, so a null leaves that part of the timing
          // empty.
          long? startDelayTime_true = null;
          long? cycleTime_true = null;
          long? numberOfRepetitions_true = null;
          long? cycleTimeFast_true = null;
          long? startDelayTime_false = null;
          long? cycleTime_false = null;
          long? numberOfRepetitions_false = null;
          long? cycleTimeFast_false = null;
          // True-mode cyclic timing: any IfActive kind, at message level or on a signal, takes the
          // fast cycle time as period; otherwise a cyclic message or cyclic signal takes
          // GenMsgCycleTime. Example: a Cyclic message with GenMsgCycleTime 100 and no IfActive
          // signals gives cycleTime_true 100, written below as a TimePeriod of 0.1 s. In all other
          // cases no cyclic timing is written.
          if ((canFrameAttr.GenMsgSendType == MsgSendType.IfActive) ||
              (hasIfActiveSignalSendType ||
               hasIfActiveWithRepetitionSignalSendType ||
               hasOnChangeAndIfActiveSignalSendType ||
               hasOnChangeAndIfActiveWithRepetitionSignalSendType))
          {
            startDelayTime_true = canFrameAttr.GenMsgStartDelayTime;
            cycleTime_true = (long)canFrameAttr.GenMsgCycleTimeFast;
          }
          else if ((canFrameAttr.GenMsgSendType == MsgSendType.Cyclic) ||
                    hasOnWriteCyclicSignalSendType)
          {
            startDelayTime_true = canFrameAttr.GenMsgStartDelayTime;
            cycleTime_true = (long)canFrameAttr.GenMsgCycleTime;
          }
          // True-mode event timing: OnWrite or OnChange with repetition take the repetition count
          // and fast cycle time; the plain event kinds get 0 and 0, which still writes an
          // event-controlled timing but without repetitions. OnChangeAndIfActiveWithRepetition
          // lands in the 0/0 branch here but in the repetition branch of the false mode.
          if (hasOnWriteWithRepetitionSignalSendType ||
              hasOnChangeWithRepetitionSignalSendType)
          {
            numberOfRepetitions_true = getNumberOfRepetitions((long?)canFrameAttr.GenMsgNrOfRepetition);
            cycleTimeFast_true = (long)canFrameAttr.GenMsgCycleTimeFast;
          }
          else if (hasOnWriteSignalSendType || 
                   hasOnChangeSignalSendType ||
                   hasOnChangeAndIfActiveSignalSendType ||
                   hasOnChangeAndIfActiveWithRepetitionSignalSendType)
          {
            numberOfRepetitions_true = 0;
            cycleTimeFast_true = 0;
          }
          // postProcessTxMode sees the chosen cycle time and may change the repetition count and
          // fast cycle time through its ref parameters before anything is written to the model.
          postProcessTxMode(cycleTime_true, ref numberOfRepetitions_true, ref cycleTimeFast_true);
          // When processTxModeFalse returns false, every *_false value stays null and the false
          // transmission mode is never written.
          if (processTxModeFalse())
          {
            // In the false mode the IfActive kinds give no cyclic timing; only a cyclic message or
            // cyclic signal does, always with GenMsgCycleTime.
            if ((canFrameAttr.GenMsgSendType == MsgSendType.Cyclic) ||
                 hasOnWriteCyclicSignalSendType)
            {
              startDelayTime_false = canFrameAttr.GenMsgStartDelayTime;
              cycleTime_false = (long)canFrameAttr.GenMsgCycleTime;
            }
            // Unlike the true mode, the IfActive variants with repetition request repetitions
            // here, and plain IfActive gets the 0/0 event timing.
            if (hasOnWriteWithRepetitionSignalSendType ||
                hasOnChangeWithRepetitionSignalSendType ||
                hasIfActiveWithRepetitionSignalSendType ||
                hasOnChangeAndIfActiveWithRepetitionSignalSendType)
            {
              numberOfRepetitions_false = getNumberOfRepetitions((long?)canFrameAttr.GenMsgNrOfRepetition);
              cycleTimeFast_false = (long)canFrameAttr.GenMsgCycleTimeFast;
            }
            else if (hasOnWriteSignalSendType ||
                     hasOnChangeSignalSendType ||
                     hasIfActiveSignalSendType ||
                     hasOnChangeAndIfActiveSignalSendType)
            {
              numberOfRepetitions_false = 0;
              cycleTimeFast_false = 0;
            }
            // The false-mode values get the same post-processing as the true-mode ones.
            postProcessTxMode(cycleTime_false, ref numberOfRepetitions_false, ref cycleTimeFast_false);
          }
          if (cycleTime_true != null)
          {
            // A zero period only warns and the 0 is still written. The warning names the attribute
            // the period came from, using the same condition that chose it above.
            if (cycleTime_true == 0)
            {
              if ((canFrameAttr.GenMsgSendType == MsgSendType.IfActive) ||
                  (hasIfActiveSignalSendType ||
                   hasIfActiveWithRepetitionSignalSendType ||
                   hasOnChangeAndIfActiveSignalSendType ||
                   hasOnChangeAndIfActiveWithRepetitionSignalSendType))
              {
                VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTimeFast value of 0", ((IStructDef)dbCanFrame).Name);
                VConsole.AppndWarning("ISignalIPdu.CyclicTiming.TimePeriod will be 0");
              }
              else
              {
                VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTime value of 0", ((IStructDef)dbCanFrame).Name);
                VConsole.AppndWarning("ISignalIPdu.CyclicTiming.TimePeriod will be 0");
              }
            }
            // Milliseconds back to seconds: 100 ms gives 0.1.
            iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value = cycleTime_true / 1000.0;
            if (startDelayTime_true != null)
            {
              // The offset is set only when a start delay was given, independent of the period
              // value.
              iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value = startDelayTime_true / 1000.0;
            }
          }
          if (cycleTimeFast_true != null)
          {
            // A zero fast cycle time is reported only when repetitions are actually requested;
            // with 0 repetitions a period of 0 is the expected value.
            if ((numberOfRepetitions_true != null) &&
                (numberOfRepetitions_true != 0) &&
                (cycleTimeFast_true == 0))
            {
              VConsole.WriteWarning("DBC message {0} has an GenMsgCycleTimeFast value of 0", ((IStructDef)dbCanFrame).Name);
              VConsole.AppndWarning("ISignalIPdu.EventControlledTiming.RepetitionPeriod will be 0");
            }
            if (numberOfRepetitions_true != null)
            {
              // With a null count the model's NumberOfRepetitions is left as it is, while the
              // repetition period is still set.
              iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = numberOfRepetitions_true;
            }
            iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = cycleTimeFast_true / 1000.0;
          }
          // The false mode has no zero-period warning; its values are written the same way as the
          // true ones.
          if (cycleTime_false != null)
          {
            iIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod.Value = cycleTime_false / 1000.0;
            if (startDelayTime_false != null)
            {
              iIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset.Value = startDelayTime_false / 1000.0;
            }
          }
          if (cycleTimeFast_false != null)
          {
            if (numberOfRepetitions_false != null)
            {
              iIPduTiming.TransmissionModeFalseTiming.EventControlledTiming.NumberOfRepetitions = numberOfRepetitions_false;
            }
            iIPduTiming.TransmissionModeFalseTiming.EventControlledTiming.RepetitionPeriod.Value = cycleTimeFast_false / 1000.0;
          }

          // Normal messages take the minimum delay only from the message attribute; signal delay
          // times are not used here, unlike in the multiplexed branches. 20 ms gives 0.02 s.
          if (canFrameAttr.GenMsgDelayTime != null)
          {
            iIPduTiming.MinimumDelay = (long)canFrameAttr.GenMsgDelayTime / 1000.0;
          }
          // A routing timeout of zero or less is not written, so the PDU's GwRoutingTimeout keeps
          // whatever it had.
          if ((canFrameAttr.GenMsgRoutingTimeoutTime != null) && ((long)canFrameAttr.GenMsgRoutingTimeoutTime > 0))
          {
            iSignalIPdu.GwRoutingTimeout = (long)canFrameAttr.GenMsgRoutingTimeoutTime / 1000.0;
          }

          // Determining the standalone Signal Transfer Properties
          foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
          {
            // Second pass over the signals, now with the timing specification available: set each
            // signal's transfer property and add transmission mode conditions. The override is
            // applied again before the send type is read.
            ISignal dbSignal = mappedSignal.Signal;
            if (dbSignal == null) { continue; }
            if (isUpdateSignal(dbSignal)) { continue; }

            string signalName_o = getSignalName(dbCanFrame, dbSignal);
            DbcAttrSignal signalAttr = attributes.GetValues(dbSignal);
            if (signalTimingAttribs.ContainsKey(signalName_o))
            {
              // Override the Signal Attributes with the Signal Timing attributes.
              if (signalTimingAttribs[signalName_o].SignalSendType != null)
              {
                signalAttr.GenSigSendType = getSigSendType((SignalSendType)signalTimingAttribs[signalName_o].SignalSendType);
              }
            }
            // Signals without a mapping of their own name on this PDU are skipped; mappings of
            // signal groups are handled by the loop after this one.
            IISignalToIPduMapping iSignalToIPduMapping = iSignalIPdu.GetISignalToIPduMapping(signalName_o);
            if (iSignalToIPduMapping != null)
            {
              // getTransferProperty translates the DBC send type into the AUTOSAR transfer
              // property of the mapping.
              iSignalToIPduMapping.TransferProperty = getTransferProperty(signalAttr.GenSigSendType);
              // Determination of the IIPduTimings's Transmission Mode Condition
              if (signalAttr.GenSigSendType == SigSendType.IfActive ||
                  signalAttr.GenSigSendType == SigSendType.IfActiveWithRepetition ||
                  signalAttr.GenSigSendType == SigSendType.OnChangeAndIfActive ||
                  signalAttr.GenSigSendType == SigSendType.OnChangeAndIfActiveWithRepetition)
              {
                // Each IfActive-kind signal adds one condition with filter MaskedNewDiffersX, mask
                // 0xFFFFFFFF and X equal to its GenSigInactiveValue, or 0 without one. The
                // condition holds while the masked new value differs from X, so the PDU is in its
                // true mode while such a signal is away from its inactive value. Example: inactive
                // value 3 and new value 5 make the condition true.
                iIPduTiming.CreateTransmissionModeCondition(DataFilterType.MaskedNewDiffersX, 0xFFFFFFFF, 
                                                            signalAttr.GenSigInactiveValue != null ? (long)signalAttr.GenSigInactiveValue : 0x0, 
                                                            iSignalToIPduMapping);
              }
            }
          }
          // Determining the Signal Group Transfer Property
          foreach (IISignalToIPduMapping iSignalToIPduMapping in iSignalIPdu.ISignalToIPduMappings)
          {
            // Runs after the standalone pass so that group mappings end up Pending whatever that
            // pass assigned.
            if (iSignalToIPduMapping.ISignalGroup != null)
            {
              // For Signal Groups as TransferProperty is always "Pending" regardless of any attributes.
              iSignalToIPduMapping.TransferProperty = TransferProperty.Pending;
            }
          }
          // checkIPduTiming gets the completed specification; it runs only for a specification
          // created in this branch.
          checkIPduTiming(iIPduTiming);
        }
        // Mx PDUs
        else if (messageType == MessageType.Mx)
        {
          // Multiplexed message
          if ((canFrameAttr.GenMsgSendType != default(MsgSendType)) &&
              (canFrameAttr.GenMsgSendType != MsgSendType.Cyclic))
          {
            // Multiplexed messages accept only the default send type or Cyclic. Any other send
            // type logs an error and the continue skips the whole frame, the port part included.
            VConsole.WriteError("DBC multiplexed message {0} is IfActive", ((IStructDef)dbCanFrame).Name);
            VConsole.AppndError("Cannot define ISignalIPdu timing");
            continue;
          }
          // Only the first multiplexor signal drives the dynamic part; the index throws if the
          // frame has none.
          IMappedSignal mplxMappedSignal = dbCanFrame.MultiplexorSignals[0];
          ISignal dbMplxSignal = mplxMappedSignal.Signal;
          // This continue, like the one for a PDU that is not found, also skips the port part.
          if (dbMplxSignal == null)
          {
            continue;
          }
          IMultiplexedIPdu multiplexedIPdu = arSystemManager.GetMultiplexedIPdu(((IStructDef)dbCanFrame).Name, architectureTxNamespace);
          if (multiplexedIPdu == null)
          {
            continue;
          }
          // One timing specification is built for each dynamic alternative PDU.
          if (multiplexedIPdu.DynamicPart != null)
          {
            // number is the position of the current alternative and is incremented on every path,
            // the skips included, so each alternative's offset matches its place in the list even
            // when earlier alternatives were skipped.
            int number = 0;
            int noOfDynParts = multiplexedIPdu.DynamicPart.DynamicPartAlternatives.Count;
            foreach (IDynamicPartAlternative dynamicPartAlternative in multiplexedIPdu.DynamicPart.DynamicPartAlternatives)
            {
              IISignalIPdu dynISignalIPdu = dynamicPartAlternative.IPdu;
              if (dynISignalIPdu == null) { number++; continue; }
              if (dynISignalIPdu.IPduTimingSpecifications.Count > 0) { number++; continue; }

              Model40.IIPduTiming iIPduTiming = dynISignalIPdu.CreateIPduTimingSpecification();
              if (iIPduTiming == null) { number++; continue; }

              // Collected over the alternative's active signals; each value is taken from the
              // first signal that supplies it and is not changed by later signals, except
              // delayTime as described below.
              long? startDelayTime = null;
              long? cycleTime = null;
              long? numberOfRepetitions = null;
              long? cycleTimeFast = null;
              long? delayTime = null;
              foreach (IMappedSignal mappedMultiplexedSignal in mplxMappedSignal.MultiplexedSignals)
              {
                ISignal dbMultiplexedSignal = mappedMultiplexedSignal.Signal;
                if (dbMultiplexedSignal == null) { continue; }
                if (isUpdateSignal(dbMultiplexedSignal)) { continue; }
                // hasMultiplexorValue decides whether the signal belongs to this alternative's
                // selector field code; signals of other alternatives contribute nothing to this
                // specification.
                if (!hasMultiplexorValue(mappedMultiplexedSignal, dynamicPartAlternative.SelectorFieldCode))
                {
                  continue;  // Multiplexed signal is not active at this part
                }

                string signalName_o = getSignalName(dbCanFrame, dbMultiplexedSignal);
                DbcAttrSignal signalAttr = attributes.GetValues(dbMultiplexedSignal);
                if (signalTimingAttribs.ContainsKey(signalName_o))
                {
                  // Override the Signal Attributes with the Signal Timing attributes.
                  if (signalTimingAttribs[signalName_o].SignalSendType != null)
                  {
                    signalAttr.GenSigSendType = getSigSendType((SignalSendType)signalTimingAttribs[signalName_o].SignalSendType);
                  }
                }
                // A cyclic signal supplies cycle time and start delay from its own attributes,
                // whatever their values.
                if (signalAttr.GenSigSendType == SigSendType.Cyclic)
                {
                  if (cycleTime == null)
                  {
                    cycleTime = signalAttr.GenSigCycleTime;
                  }
                  if (startDelayTime == null)
                  {
                    startDelayTime = signalAttr.GenSigStartDelayTime;
                  }
                }
                else if ((signalAttr.GenSigSendType == SigSendType.OnWrite) ||
                          (signalAttr.GenSigSendType == SigSendType.OnChange))
                {
                  // Event signals add a cycle only when their own GenSigCycleTime is positive, and
                  // set the event values to 0 if nothing set them yet. Because the first value
                  // wins, an OnChange signal seen before an OnChangeWithRepetition signal with 3
                  // repetitions leaves numberOfRepetitions at 0.
                  if (signalAttr.GenSigCycleTime > 0)
                  {
                    if (cycleTime == null)
                    {
                      cycleTime = signalAttr.GenSigCycleTime;
                    }
                    if (startDelayTime == null)
                    {
                      startDelayTime = signalAttr.GenSigStartDelayTime;
                    }
                  }
                  if (numberOfRepetitions == null)
                  {
                    numberOfRepetitions = 0;
                  }
                  if (cycleTimeFast == null)
                  {
                    cycleTimeFast = 0;
                  }
                }
                else if ((signalAttr.GenSigSendType == SigSendType.OnWriteWithRepetition) ||
                         (signalAttr.GenSigSendType == SigSendType.OnChangeWithRepetition))
                {
                  if (signalAttr.GenSigCycleTime > 0)
                  {
                    if (cycleTime == null)
                    {
                      cycleTime = signalAttr.GenSigCycleTime;
                    }
                    if (startDelayTime == null)
                    {
                      startDelayTime = signalAttr.GenSigStartDelayTime;
                    }
                  }
                  // Repetition count and fast cycle time come from the signal attributes; a
                  // non-zero message repetition count takes precedence further down.
                  if (numberOfRepetitions == null)
                  {
                    numberOfRepetitions = signalAttr.GenSigNrOfRepetition;
                  }
                  if (cycleTimeFast == null)
                  {
                    cycleTimeFast = signalAttr.GenSigCycleTimeFast;
                  }
                }
                else if (signalAttr.GenSigSendType == SigSendType.IfActive)
                {
                  // IfActive kinds are rejected in a multiplexed message; the error is logged but
                  // the signal still contributes its delay time and transfer property.
                  writeErrorSignalSendTypeIllegal(dbCanFrame, "IfActive", signalName_o);
                }
                else if (signalAttr.GenSigSendType == SigSendType.IfActiveWithRepetition)
                {
                  writeErrorSignalSendTypeIllegal(dbCanFrame, "IfActiveWithRepetition", signalName_o);
                }
                else if (signalAttr.GenSigSendType == SigSendType.OnChangeAndIfActive)
                {
                  writeErrorSignalSendTypeIllegal(dbCanFrame, "OnChangeAndIfActive", signalName_o);
                }
                else if (signalAttr.GenSigSendType == SigSendType.OnChangeAndIfActiveWithRepetition)
                {
                  writeErrorSignalSendTypeIllegal(dbCanFrame, "OnChangeAndIfActiveWithRepetition", signalName_o);
                }
                // delayTime is replaced while it is null or 0, so the first non-zero signal delay
                // wins: delays 0, 15 and 30 in that order give 15.
                if ((delayTime == null) ||
                    (delayTime == 0))
                {
                  delayTime = signalAttr.GenSigDelayTime;
                }
                // Determining the standalone Signal Transfer Properties
                IISignalToIPduMapping iSignalToIPduMapping = dynISignalIPdu.GetISignalToIPduMapping(signalName_o);
                // Sets the transfer property of the signal's mapping in this alternative PDU, if
                // it has one.
                if (iSignalToIPduMapping != null)
                {
                  iSignalToIPduMapping.TransferProperty = getTransferProperty(signalAttr.GenSigSendType);
                }
              }
              {
                // The multiplexor signal is itself mapped into each alternative PDU and gets its
                // transfer property from its own send type.
                string signalName_o = getSignalName(dbCanFrame, dbMplxSignal);
                DbcAttrSignal signalAttr = attributes.GetValues(dbMplxSignal);
                if (signalTimingAttribs.ContainsKey(signalName_o))
                {
                  // Override the Signal Attributes with the Signal Timing attributes.
                  if (signalTimingAttribs[signalName_o].SignalSendType != null)
                  {
                    signalAttr.GenSigSendType = getSigSendType((SignalSendType)signalTimingAttribs[signalName_o].SignalSendType);
                  }
                }
                // Determining the standalone Signal Transfer Properties
                IISignalToIPduMapping iSignalToIPduMapping = dynISignalIPdu.GetISignalToIPduMapping(signalName_o);
                if (iSignalToIPduMapping != null)
                {
                  iSignalToIPduMapping.TransferProperty = getTransferProperty(signalAttr.GenSigSendType);
                }
              }
                // For a cyclic message each alternative is sent once per rotation: period =
                // alternatives x cycle, offset = start delay + position x cycle. Example: 3
                // alternatives, cycle 10 ms and start delay 5 ms give a period of 0.03 s and
                // offsets of 0.005, 0.015 and 0.025 s.
                if (canFrameAttr.GenMsgSendType == MsgSendType.Cyclic)
                {
                  long genMsgStartDelayTime = canFrameAttr.GenMsgStartDelayTime != null ? (long)canFrameAttr.GenMsgStartDelayTime : 0;
                  iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value = noOfDynParts * canFrameAttr.GenMsgCycleTime / 1000.0;
                  iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value = (genMsgStartDelayTime + number * canFrameAttr.GenMsgCycleTime) / 1000.0;
                  // OEM specific handling of the period and offset
                  if (oem == Oem.Calrera)
                  {
                    // For the oem value tested above, the period is the plain cycle and the offset
                    // is divided by the number of alternatives: with the same numbers, 0.01 s and
                    // offsets of about 0.00167, 0.005 and 0.00833 s.
                    iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value = canFrameAttr.GenMsgCycleTime / 1000.0;
                    iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value = (genMsgStartDelayTime + number * canFrameAttr.GenMsgCycleTime) / (noOfDynParts * 1000.0);
                  }
                }
                else if (cycleTime != null)
                {
                  iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value = (long)cycleTime / 1000.0;
                  if (startDelayTime != null)
                  {
                    iIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value = (long)startDelayTime / 1000.0;
                  }
                }
                // A non-zero message repetition count takes precedence and brings
                // GenMsgCycleTimeFast as the period; otherwise the signal-derived values apply.
                if ((canFrameAttr.GenMsgNrOfRepetition != null) && 
                    (canFrameAttr.GenMsgNrOfRepetition != 0))
                {
                  iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = getNumberOfRepetitions((long?)canFrameAttr.GenMsgNrOfRepetition);
                  iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = (long)canFrameAttr.GenMsgCycleTimeFast / 1000.0;
                }
                else if (cycleTimeFast != null)
                {
                  if (numberOfRepetitions != null) 
                  {
                    iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = getNumberOfRepetitions(numberOfRepetitions);
                  }
                  iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = (long)cycleTimeFast / 1000.0;
                }
                // A non-zero message delay wins; a message delay of 0 is replaced by the signal
                // delay when there is one. Example: GenMsgDelayTime 0 with a signal delay of 15
                // gives 0.015 s, GenMsgDelayTime 20 gives 0.02 s.
                if (canFrameAttr.GenMsgDelayTime != null)
                {
                  if (((long)canFrameAttr.GenMsgDelayTime != 0) || (delayTime == null))
                  {
                    iIPduTiming.MinimumDelay = (long)canFrameAttr.GenMsgDelayTime / 1000.0;
                  }
                  else
                  {
                    iIPduTiming.MinimumDelay = (long)delayTime / 1000.0;
                  }
                }
                else if(delayTime != null)
                {
                  iIPduTiming.MinimumDelay = (long)delayTime / 1000.0;
                }
                // Written on the alternative PDU only when positive.
                if ((canFrameAttr.GenMsgRoutingTimeoutTime != null) && ((long)canFrameAttr.GenMsgRoutingTimeoutTime > 0))
                {
                  dynISignalIPdu.GwRoutingTimeout = (long)canFrameAttr.GenMsgRoutingTimeoutTime / 1000.0;
                }
                // Advances the position for the next alternative after its specification was
                // built.
                number++;
                // Determining the Signal Group Transfer Property
                foreach (IISignalToIPduMapping iSignalToIPduMapping in dynISignalIPdu.ISignalToIPduMappings)
                {
                  // As in the normal branch, group mappings become Pending after the signal
                  // passes.
                  if (iSignalToIPduMapping.ISignalGroup != null)
                  {
                    // For Signal Groups as TransferProperty is always "Pending" regardless of any attributes.
                    iSignalToIPduMapping.TransferProperty = TransferProperty.Pending;
                  }
                }
                // Each alternative's specification is checked once it is complete.
                checkIPduTiming(iIPduTiming);
            }
          }
          // The static part gets a single timing specification built from the frame's signals that
          // are neither multiplexor nor multiplexed.
          if (multiplexedIPdu.StaticPart != null)
          {
            IISignalIPdu iSignalIPdu = multiplexedIPdu.StaticPart.IPdu;
            // These gotos skip the rest of the static part but still run the port part.
            if (iSignalIPdu == null) { goto setSignalPorts; }
            if (iSignalIPdu.IPduTimingSpecifications.Count > 0) { goto setSignalPorts; }

            Model40.IIPduTiming iIPduTiming = iSignalIPdu.CreateIPduTimingSpecification();
            if (iIPduTiming == null) { goto setSignalPorts; }

            long? delayTime = null;
            foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
            {
              // The multiplexor and all multiplexed signals belong to the dynamic part, so only
              // static signals are considered.
              if ((mappedSignal.IsMultiplexor) || 
                  (mappedSignal.IsMultiplexed))
              {
                continue;  // Multiplexed signal is not active at this part
              }
              ISignal dbMultiplexedSignal = mappedSignal.Signal;
              if (dbMultiplexedSignal == null) { continue; }
              if (isUpdateSignal(dbMultiplexedSignal)) { continue; }

              string signalName_o = getSignalName(dbCanFrame, dbMultiplexedSignal);
              DbcAttrSignal signalAttr = attributes.GetValues(dbMultiplexedSignal);
              if (signalTimingAttribs.ContainsKey(signalName_o))
              {
                // Override the Signal Attributes with the Signal Timing attributes.
                if (signalTimingAttribs[signalName_o].SignalSendType != null)
                {
                  signalAttr.GenSigSendType = getSigSendType((SignalSendType)signalTimingAttribs[signalName_o].SignalSendType);
                }
              }
              // Here the send type is only checked for the rejected IfActive kinds; it does not
              // shape the timing or the transfer property.
              if (signalAttr.GenSigSendType == SigSendType.IfActive)
              {
                writeErrorSignalSendTypeIllegal(dbCanFrame, "IfActive", signalName_o);
              }
              else if (signalAttr.GenSigSendType == SigSendType.IfActiveWithRepetition)
              {
                writeErrorSignalSendTypeIllegal(dbCanFrame, "IfActiveWithRepetition", signalName_o);
              }
              else if (signalAttr.GenSigSendType == SigSendType.OnChangeAndIfActive)
              {
                writeErrorSignalSendTypeIllegal(dbCanFrame, "OnChangeAndIfActive", signalName_o);
              }
              else if (signalAttr.GenSigSendType == SigSendType.OnChangeAndIfActiveWithRepetition)
              {
                writeErrorSignalSendTypeIllegal(dbCanFrame, "OnChangeAndIfActiveWithRepetition", signalName_o);
              }
              if ((delayTime == null) ||
                  (delayTime == 0))
              {
                delayTime = signalAttr.GenSigDelayTime;
              }
              // Determining the standalone Signal Transfer Properties
              IISignalToIPduMapping iSignalToIPduMapping = iSignalIPdu.GetISignalToIPduMapping(signalName_o);
              if (iSignalToIPduMapping != null)
              {
                // Static signals always get the transfer property of OnWrite, whatever their own
                // send type.
                iSignalToIPduMapping.TransferProperty = getTransferProperty(SigSendType.OnWrite);
              }
            }
            // The static part is always purely event-controlled with no repetitions and no cyclic
            // timing.
            iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = 0;
            iIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = 0.0;
            // Same delay rule as for the alternatives: a non-zero message delay wins, otherwise
            // the first non-zero signal delay.
            if (canFrameAttr.GenMsgDelayTime != null)
            {
              if (((long)canFrameAttr.GenMsgDelayTime != 0) || (delayTime == null))
              {
                iIPduTiming.MinimumDelay = (long)canFrameAttr.GenMsgDelayTime / 1000.0;
              }
              else
              {
                iIPduTiming.MinimumDelay = (long)delayTime / 1000.0;
              }
            }
            else if (delayTime != null)
            {
              iIPduTiming.MinimumDelay = (long)delayTime / 1000.0;
            }
            if ((canFrameAttr.GenMsgRoutingTimeoutTime != null) && ((long)canFrameAttr.GenMsgRoutingTimeoutTime > 0))
            {
              iSignalIPdu.GwRoutingTimeout = (long)canFrameAttr.GenMsgRoutingTimeoutTime / 1000.0;
            }
            // Determining the Signal Group Transfer Property
            foreach (IISignalToIPduMapping iSignalToIPduMapping in iSignalIPdu.ISignalToIPduMappings)
            {
              if (iSignalToIPduMapping.ISignalGroup != null)
              {
                // For Signal Groups as TransferProperty is always "Pending" regardless of any attributes.
                iSignalToIPduMapping.TransferProperty = TransferProperty.Pending;
              }
            }
            checkIPduTiming(iIPduTiming);
          } 
        }
        // Mx2, CDD PDUs via Vector COMdb Value table attributes for timing
        else if (messageType == MessageType.Mx2)
        {
          // Mx2 timing is left entirely to the CDD instance, which receives this converter. The
          // port part below has no branch for Mx2, so it writes no port values for these frames.
          CDD.Instance.SetPduTimingAttributes(this, arCanCluster, dbCanFrame, arSystemManager);
        }
        // Nm PDUs 
        else if (messageType == MessageType.Nm)
        {
          // Nm message
          INmPdu nmPdu = arSystemManager.GetNmPdu(((IStructDef)dbCanFrame).Name, architectureTxNamespace);
          // Nm PDUs get no timing specification here, only transfer properties; if the PDU is not
          // found the frame is skipped, port part included.
          if (nmPdu == null) { continue; }

          // Determining the Signal Transfer Properties
          foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
          {
            // Unlike the other signal passes, update signals are not excluded here.
            ISignal dbSignal = mappedSignal.Signal;
            if (dbSignal == null) { continue; }

            string signalName_o = getSignalName(dbCanFrame, dbSignal);
            DbcAttrSignal signalAttr = attributes.GetValues(dbSignal);
            if (signalTimingAttribs.ContainsKey(signalName_o))
            {
              // Override the Signal Attributes with the Signal Timing attributes.
              if (signalTimingAttribs[signalName_o].SignalSendType != null)
              {
                signalAttr.GenSigSendType = getSigSendType((SignalSendType)signalTimingAttribs[signalName_o].SignalSendType);
              }
            }
            IISignalToIPduMapping iSignalToIPduMapping = nmPdu.GetISignalToIPduMapping(signalName_o);
            if (iSignalToIPduMapping != null)
            {
              iSignalToIPduMapping.TransferProperty = getTransferProperty(signalAttr.GenSigSendType);
            }
          }
        }
        // Port part, reached by falling through or by goto from the timing branches; only AR4
        // signal messages get their ports filled.
        setSignalPorts:
        if (canFrameAttr.IsSigMessageAR4)
        {
          // Normal message
          foreach (IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
          {
            ISignal dbSignal = mappedSignal.Signal;
            if (dbSignal == null) { continue; }
            if (isUpdateSignal(dbSignal)) { continue; }

            string signalName_o = getSignalName(dbCanFrame, dbSignal);
            DbcAttrSignal signalAttr = attributes.GetValues(dbSignal);
            // Evaluate the RxTimeout for ISignalPort
            double? signalTimingRxTimeout = null;
            // RxTimeout from the extension signal timing is in seconds, unlike the DBC millisecond
            // attributes, and later overrides the DBC timeout on the port.
            if (signalTimingAttribs.ContainsKey(signalName_o))
            {
              signalTimingRxTimeout = signalTimingAttribs[signalName_o].RxTimeout;
            }
            // An ECU may receive the same ISignalGroup (ISignal) more than once,
            // multiplexed or not (and most likely assigned to two ISignalPorts)
            // with different timeout settings.
            // Either this information was derived from ISignal level (not just 
            // ISignalGroup level) or only the first timing setting is adopted.

            foreach (INodeRxSignal nodeRxSig in mappedSignal.NodeRxSignals)
            {
              // Check for the existence of a node
              if (nodeRxSig.Node == null) { continue; }
              // Just evaluate Node attributes of ECUs, not of INDIVIDUAL-CANPHYSICAL-TOPOLOGY or CAN channels
              if (nodeRxSig.Node is ICANNode)
              {
                ICANNode dbExtCANNode = (ICANNode)nodeRxSig.Node;
                // An ECU that also transmits the frame is skipped, so its receive ports are not
                // touched.
                if (dbCanFrame.TxCANNodes.GetCANNodeByName(dbExtCANNode.Name) != null)
                {
                  // Skipping ECU if it is receiving its own message.
                  continue;
                }
                // This name is the key for the per-ECU attribute dictionaries and for the gateway
                // checks.
                string ecuName_o = getNodeName((INode)dbExtCANNode, xtSystemManager);
                // Skipping ECU if the respective signal is intended to be processed on a gateway
                if (xtSystemManager.IsGatewayRoutingCanRxApplPdu(ecuName_o, arCanCluster.ShortName, ((IStructDef)dbCanFrame).Name)) { continue; }
                // Skips a single signal the gateway handles, while the check before it skips the
                // whole PDU for this ECU.
                if (xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(ecuName_o, arCanCluster.ShortName, ((IStructDef)dbCanFrame).Name, signalName_o)) { continue; }
                DbcAttrNodeRxSignal nodeRxSignalAttr = attributes.GetValues(nodeRxSig);
                // Receivers marked routing-only get no port values.
                if (nodeRxSignalAttr.GenSigRoutingOnly) { continue; }

                // Node-level values are the defaults; of these two, only the timeout has an
                // ECU-specific override below.
                long? genSigFirstTimeoutTimeOnS = nodeRxSignalAttr.GenSigFirstTimeoutTime;
                long? genSigTimeoutTimeOnS = nodeRxSignalAttr.GenSigTimeoutTime;
                // Override the Attribute with the Node specific Attribute, if present.
                if ((signalAttr.GenSigTimeoutTime_Ecu != null) &&
                    (signalAttr.GenSigTimeoutTime_Ecu.ContainsKey(ecuName_o)))
                {
                  genSigTimeoutTimeOnS = signalAttr.GenSigTimeoutTime_Ecu[ecuName_o];
                }
                // We have a problem here. The ISignalGroup, not the mapping, has
                // the GenSigTimeoutTimeOnS. The ISignal (in case of no ISignalGroup),
                // would have a value but the mapping (with the ISignalGroup) does not.
                // In this case we take the value from GenSigTimeoutTimeOnS, otherwise
                // we take the one from the GenSigTimeoutTimeOnF.
                if ((genSigFirstTimeoutTimeOnS == null) &&
                    adoptGenSigTimeoutTime())
                {
                  // Example: timeout 500 and no first timeout give a first timeout of 500 when
                  // adoptGenSigTimeoutTime returns true; otherwise the first timeout stays unset.
                  genSigFirstTimeoutTimeOnS = genSigTimeoutTimeOnS;
                }

                SigSuprvResp? genSigSuprvRespOf = null;
                if ((signalAttr.GenSigSuprvResp_Ecu != null) &&
                    (signalAttr.GenSigSuprvResp_Ecu.ContainsKey(ecuName_o)))
                {
                  // Supervision response, substitution value and start value come only from the
                  // ECU-specific dictionaries; without an entry for this ECU they stay null.
                  genSigSuprvRespOf = signalAttr.GenSigSuprvResp_Ecu[ecuName_o];
                }

                long? genSigSuprvRespSubValueOf = null;
                if ((signalAttr.GenSigSuprvRespSubValue_Ecu != null) &&
                    (signalAttr.GenSigSuprvRespSubValue_Ecu.ContainsKey(ecuName_o)))
                {
                  genSigSuprvRespSubValueOf = signalAttr.GenSigSuprvRespSubValue_Ecu[ecuName_o];
                }

                double? genSigRxStartValueOf = null;
                if ((signalAttr.GenSigRxStartValue_Ecu != null) &&
                    (signalAttr.GenSigRxStartValue_Ecu.ContainsKey(ecuName_o)) &&
                    (signalAttr.GenSigRxStartValue_Ecu[ecuName_o] != ""))
                {
                  double _genSigRxStartValueOf;
                  // The invariant culture fixes the decimal point: "0.5" parses to 0.5, while
                  // "0,5" fails. On failure the continue drops this receiver entirely, so none of
                  // its values reach any port. An empty string counts as no value.
                  if (!Double.TryParse(signalAttr.GenSigRxStartValue_Ecu[ecuName_o], NumberStyles.Float, CultureInfo.InvariantCulture, out _genSigRxStartValueOf))
                  {
                    continue;
                  }
                  genSigRxStartValueOf = _genSigRxStartValueOf;
                }

                // Fill the SignalPort values (ECU offered by the network), if present.
                if ((signalTimingRxTimeout != null) || (genSigTimeoutTimeOnS != null) || (genSigFirstTimeoutTimeOnS != null) ||
                    (genSigSuprvRespOf != null) || (genSigSuprvRespSubValueOf != null) || (genSigRxStartValueOf != null))
                {
                  // Reached only when at least one value exists; otherwise this ECU's ports are
                  // left alone.
                  string ecuInstanceName = getEcuName(dbExtCANNode, xtSystemManager);
                  IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(ecuInstanceName);
                  if (arEcuInstance != null)
                  {
                    // Skipping ECU if it doesn't have a CanCommunicationConnector
                    // (i.e. this ECU isn't linked to the CAN channel)
                    string architectureRxConnectorEnd = "CN_" + arCanCluster.ShortName;
                    // The connector is named "CN_" plus the cluster short name, e.g. "CN_CAN1";
                    // without it the continue moves on to the next receiver.
                    ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(architectureRxConnectorEnd);
                    if (arCanCommunicationConnector == null) { continue; }

                    if ((messageType == MessageType.Sig) ||
                        (messageType == MessageType.SigJ1939) || 
                        (messageType == MessageType.SigPhysReq) ||
                        (messageType == MessageType.Sec))
                    {
                      // The PDU lookup and the Sec start-position filter are repeated per
                      // receiver; a PDU that is not found skips this receiver.
                      IISignalIPdu iSignalIPdu = arSystemManager.GetISignalIPdu(((IStructDef)dbCanFrame).Name, architectureTxNamespace);
                      if (iSignalIPdu == null) { continue; }
                      // The secoc global start position filter is shorter than the start position filter limit for ISignalGroup.
                      // Only SecoocDataId and SecoocCryptoData are secoc global signals, but they are not in an ISignalGroup.
                      if ((messageType == MessageType.Sec) && (getStartPosition(mappedSignal) >= 8 * iSignalIPdu.Length)) { continue; }

                      // Port search: the signal group port first, then the signal port, both named
                      // with the frame name. Example: group G1 in frame Msg1 gives
                      // "SP_G1_oMsg1_Rx", the fallback for signal S1 is "SP_S1_oMsg1_Rx".
                      string iSignalPortNamePre = null;
                      IISignalPort arISignalPort = null;
                      // An empty group name means the signal is in no group, so the group port is
                      // not tried.
                      string iSignalGroupName = getSignalGroupName(iSignalIPdu, signalName_o);
                      if (iSignalGroupName != "")
                      {
                        // Starting point 1) ISignalGroup
                        // SP_ + ISignalGroup.ShortName + '_o' + ISignalIPdu.ShortName + "reception"
                        iSignalPortNamePre = "SP_" + iSignalGroupName + "_o" + ((IStructDef)dbCanFrame).Name + "_Rx";
                        arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortNamePre);
                      }
                      if (arISignalPort == null)  // ISignalGroup not registered
                      {
                        // Starting point 2) ISignal
                        // SP_ + ISignal.ShortName + '_o' + ISignalIPdu.ShortName + "reception"
                        iSignalPortNamePre = "SP_" + signalName_o + "_o" + ((IStructDef)dbCanFrame).Name + "_Rx";
                        arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortNamePre);
                      }
                      if (arISignalPort != null)
                      {
                        // A port without a timeout (null or 0) receives every value present. A
                        // port that already has one, e.g. filled earlier for another signal of the
                        // same group, only has its timeout lowered to the smaller value: an
                        // existing 0.5 s and a new 200 ms give 0.2 s, while a new 800 ms leaves
                        // 0.5 s.
                        if ((arISignalPort.Timeout == null) || (arISignalPort.Timeout == 0))
                        {
                          // Fill the detail values
                          if (genSigFirstTimeoutTimeOnS != null)
                          {
                            arISignalPort.FirstTimeout = (long)genSigFirstTimeoutTimeOnS / 1000.0;
                          }
                          if (genSigTimeoutTimeOnS != null)
                          {
                            arISignalPort.Timeout = (long)genSigTimeoutTimeOnS / 1000.0;
                          }
                          if (signalTimingRxTimeout != null)
                          {
                            // Written after the DBC timeout, so the extension RxTimeout wins; it
                            // is already in seconds and is not divided.
                            arISignalPort.Timeout = (double)signalTimingRxTimeout;
                          }
                          if (genSigSuprvRespOf != null)
                          {
                            // Substitute and NotifySubstitute map to Replace; every other response
                            // gives the enum's default value.
                            arISignalPort.TimeoutAction = ((genSigSuprvRespOf == SigSuprvResp.Substitute) || 
                                                           (genSigSuprvRespOf == SigSuprvResp.NotifySubstitute)) ? TimeoutAction.Replace : default(TimeoutAction);
                          }
                          if (genSigSuprvRespSubValueOf != null)
                          {
                            // The substitution value is kept only when the action is Replace,
                            // otherwise it is cleared. The action may come from the line above or
                            // from an earlier fill of the port.
                            arISignalPort.TimeoutSubstitutionValue = ((arISignalPort.TimeoutAction != TimeoutAction.Replace) || 
                                                                      (genSigSuprvRespSubValueOf == null)) ? null : (double?)genSigSuprvRespSubValueOf;
                          }
                          if (genSigRxStartValueOf != null)
                          {
                            // The start value parsed above becomes the port's init value.
                            arISignalPort.InitValue = (double)genSigRxStartValueOf;
                          }
                        }
                        else if (genSigTimeoutTimeOnS != null)
                        {
                          if (arISignalPort.Timeout > (long)genSigTimeoutTimeOnS / 1000.0)
                          {
                            arISignalPort.Timeout = (long)genSigTimeoutTimeOnS / 1000.0;
                          }
                        }
                      }
                    }
                    else if (messageType == MessageType.Mx)
                    {
                      // Multiplexed message
                      IMultiplexedIPdu multiplexedIPdu = arSystemManager.GetMultiplexedIPdu(((IStructDef)dbCanFrame).Name,
                                                                                            architectureTxNamespace);
                      if (multiplexedIPdu != null)
                      {
                        // Multiplexor signals appear in every alternative PDU, so one port per
                        // alternative is looked up, named after that alternative PDU's short name.
                        if (mappedSignal.IsMultiplexor)
                        {
                          // Multiplexor Signals
                          if (multiplexedIPdu.DynamicPart != null)
                          {
                            foreach (IDynamicPartAlternative dynPartAlternative in multiplexedIPdu.DynamicPart.DynamicPartAlternatives)
                            {
                              IISignalIPdu iSignalIPdu = dynPartAlternative.IPdu;
                              if (iSignalIPdu != null)
                              {
                                // Starting point 1) ISignal
                                // SP_ + ISignal.ShortName + '_o' + ISignalIPdu.ShortName + "reception"
                                // Starting point 2) ISignalGroup
                                // SP_ + ISignalGroup.ShortName + '_o' + ISignalIPdu.ShortName + "reception"
                                string iSignalGroupName = getSignalGroupName(iSignalIPdu, signalName_o);
                                // Group port if the signal is in a group on that PDU, otherwise
                                // the signal port; unlike the normal message branch there is no
                                // fallback from one to the other.
                                string iSignalPortName = "SP_" + (iSignalGroupName != "" ? iSignalGroupName : signalName_o) + "_o" + iSignalIPdu.ShortName + "_Rx";
                                IISignalPort arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortName);
                                if (arISignalPort != null)
                                {
                                  // Same fill-or-lower rule as for normal messages.
                                  if ((arISignalPort.Timeout == null) || (arISignalPort.Timeout == 0))
                                  {
                                    // Fill the detail values
                                    if (genSigFirstTimeoutTimeOnS != null)
                                    {
                                      arISignalPort.FirstTimeout = (long)genSigFirstTimeoutTimeOnS / 1000.0;
                                    }
                                    if (genSigTimeoutTimeOnS != null)
                                    {
                                      arISignalPort.Timeout = (long)genSigTimeoutTimeOnS / 1000.0;
                                    }
                                    if (signalTimingRxTimeout != null)
                                    {
                                      arISignalPort.Timeout = (double)signalTimingRxTimeout;
                                    }
                                    if (genSigSuprvRespOf != null)
                                    {
                                      arISignalPort.TimeoutAction = ((genSigSuprvRespOf == SigSuprvResp.Substitute) || 
                                                                     (genSigSuprvRespOf == SigSuprvResp.NotifySubstitute)) ? TimeoutAction.Replace : default(TimeoutAction);
                                    }
                                    if (genSigSuprvRespSubValueOf != null)
                                    {
                                      arISignalPort.TimeoutSubstitutionValue = ((arISignalPort.TimeoutAction != TimeoutAction.Replace) || 
                                                                                (genSigSuprvRespSubValueOf == null)) ? null : (double?)genSigSuprvRespSubValueOf;
                                    }
                                    if (genSigRxStartValueOf != null)
                                    {
                                      arISignalPort.InitValue = (double)genSigRxStartValueOf;
                                    }
                                  }
                                  else if (genSigTimeoutTimeOnS != null)
                                  {
                                    if (arISignalPort.Timeout > (long)genSigTimeoutTimeOnS / 1000.0)
                                    {
                                      arISignalPort.Timeout = (long)genSigTimeoutTimeOnS / 1000.0;
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                        else
                        {
                          // Normal Multiplexed Signals or Normal Signals of a Multiplexed Message
                          foreach (IISignalIPdu iSignalIPdu in getISignalIPdus(multiplexedIPdu, mappedSignal))
                          {
                            // Starting point 1) ISignal
                            // SP_ + ISignal.ShortName + '_o' + ISignalIPdu.ShortName + "reception"
                            // Starting point 2) ISignalGroup
                            // SP_ + ISignalGroup.ShortName + '_o' + ISignalIPdu.ShortName + "reception"
                            string iSignalGroupName = getSignalGroupName(iSignalIPdu, signalName_o);
                            // Each PDU that getISignalIPdus returns for this signal is handled the
                            // same way, with the port named after that PDU's short name.
                            string iSignalPortName = "SP_" + (iSignalGroupName != "" ? iSignalGroupName : signalName_o) + "_o" + iSignalIPdu.ShortName + "_Rx";
                            IISignalPort arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortName);
                            if (arISignalPort != null)
                            {
                              // Same fill-or-lower rule as above.
                              if ((arISignalPort.Timeout == null) || (arISignalPort.Timeout == 0))
                              {
                                // Fill the detail values
                                if (genSigFirstTimeoutTimeOnS != null)
                                {
                                  arISignalPort.FirstTimeout = (long)genSigFirstTimeoutTimeOnS / 1000.0;
                                }
                                if (genSigTimeoutTimeOnS != null)
                                {
                                  arISignalPort.Timeout = (long)genSigTimeoutTimeOnS / 1000.0;
                                }
                                if (signalTimingRxTimeout != null)
                                {
                                  arISignalPort.Timeout = (double)signalTimingRxTimeout;
                                }
                                if (genSigSuprvRespOf != null)
                                {
                                  arISignalPort.TimeoutAction = ((genSigSuprvRespOf == SigSuprvResp.Substitute) ||
                                                                 (genSigSuprvRespOf == SigSuprvResp.NotifySubstitute)) ? TimeoutAction.Replace : default(TimeoutAction);
                                }
                                if (genSigSuprvRespSubValueOf != null)
                                {
                                  arISignalPort.TimeoutSubstitutionValue = ((arISignalPort.TimeoutAction != TimeoutAction.Replace) ||
                                                                            (genSigSuprvRespSubValueOf == null)) ? null : (double?)genSigSuprvRespSubValueOf;
                                }
                                if (genSigRxStartValueOf != null)
                                {
                                  arISignalPort.InitValue = (double)genSigRxStartValueOf;
                                }
                              }
                              else if (genSigTimeoutTimeOnS != null)
                              {
                                if (arISignalPort.Timeout > (long)genSigTimeoutTimeOnS / 1000.0)
                                {
                                  arISignalPort.Timeout = (long)genSigTimeoutTimeOnS / 1000.0;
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
            // Determining the ILTxTimeout of ISignalPort
            if (canBusAttr.ILTxTimeout != null)
            {
              // An ECU may transmit the same ISignalGroup (ISignal) more than once,
              // multiplexed or not (and most likely assigned to two ISignalPorts)
              // with different timeout settings.
              // Either this information was derived from ISignal level (not just 
              // ISignalGroup level) or only the first timing setting is adopted.

              // check Tx Timeout (ECU may transmit value, therefore ILTxTimeout)
              foreach (ICANNode dbExtCANNode in dbCanFrame.TxCANNodes)
              {
                // ILTxTimeout is a bus attribute; it is applied to the transmit port of every
                // transmitting ECU that the gateway checks do not exclude.
                string ecuName_o = getNodeName((INode)dbExtCANNode, xtSystemManager);
                // Skipping ECU if the respective signal is intended to be processed on a gateway
                if (xtSystemManager.IsGatewayRoutingCanTxApplPdu(ecuName_o, arCanCluster.ShortName, ((IStructDef)dbCanFrame).Name)) { continue; }
                // The transmit-side gateway checks mirror the receive side: first the whole PDU,
                // then the single signal.
                if (xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(ecuName_o, arCanCluster.ShortName, ((IStructDef)dbCanFrame).Name, signalName_o)) { continue; }

                string ecuInstanceName = getEcuName(dbExtCANNode, xtSystemManager);
                IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(ecuInstanceName);
                if (arEcuInstance != null)
                {
                  // Skipping ECU if it doesn't have a CanCommunicationConnector
                  // (i.e. this ECU isn't linked to the CAN channel)
                  string architectureTxConnectorEnd = "CN_" + arCanCluster.ShortName;
                  // Same connector naming as on the receive side; an ECU without it is skipped.
                  ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(architectureTxConnectorEnd);
                  if (arCanCommunicationConnector != null)
                  {
                    if ((messageType == MessageType.Sig) ||
                        (messageType == MessageType.SigJ1939) ||
                        (messageType == MessageType.SigPhysReq) ||
                        (messageType == MessageType.Sec))
                    {
                      IISignalIPdu iSignalIPdu = arSystemManager.GetISignalIPdu(((IStructDef)dbCanFrame).Name, architectureTxNamespace);
                      if (iSignalIPdu == null) { continue; }
                      // The secoc global start position filter is shorter than the start position filter limit for ISignalGroup.
                      // Only SecoocDataId and SecoocCryptoData are secoc global signals, but they are not in an ISignalGroup.
                      if ((messageType == MessageType.Sec) && (getStartPosition(mappedSignal) >= 8 * iSignalIPdu.Length)) { continue; }

                      // Transmit ports are looked up by signal name only, with no group variant.
                      string iSignalPortName = "SP_" + signalName_o + "_o" + ((IStructDef)dbCanFrame).Name + "_Tx";
                      IISignalPort arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortName);
                      if (arISignalPort != null)
                      {
                        // Unlike receive ports, the timeout is overwritten unconditionally: an
                        // ILTxTimeout of 1000 ms gives 1.0 s.
                        arISignalPort.Timeout = (long)canBusAttr.ILTxTimeout / 1000.0;
                      }
                    }
                    else if (messageType == MessageType.Mx)
                    {
                      // Multiplexed message
                      IMultiplexedIPdu multiplexedIPdu = arSystemManager.GetMultiplexedIPdu(((IStructDef)dbCanFrame).Name,
                                                                                            architectureTxNamespace);
                      if (multiplexedIPdu != null)
                      {
                        // Multiplexor: one transmit port per dynamic alternative PDU.
                        if (mappedSignal.IsMultiplexor)
                        {
                          // Multiplexor
                          if (multiplexedIPdu.DynamicPart != null)
                          {
                            foreach (IDynamicPartAlternative dynPartAlternative in multiplexedIPdu.DynamicPart.DynamicPartAlternatives)
                            {
                              IISignalIPdu iSignalIPdu = dynPartAlternative.IPdu;
                              if (iSignalIPdu != null)
                              {
                                string iSignalPortName = "SP_" + signalName_o + "_o" + iSignalIPdu.ShortName + "_Tx";
                                IISignalPort arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortName);
                                if (arISignalPort != null)
                                {
                                  arISignalPort.Timeout = (long)canBusAttr.ILTxTimeout / 1000.0;
                                }
                              }
                            }
                          }
                        }
                        else
                        {
                          // Normal Multiplexed Signals or Normal Signals of a Multiplexed Message
                          // Multiplex Group Status Signal, since it is I-SIGNAL-TO-I-PDU-MAPPING.
                          if ((mappedSignal.IsMultiplexed) &&
                              (isStatusSignal(mappedSignal)))
                          {
                            // Skip Mx Status Signals
                          }
                          else
                          {
                            // Reached only for signals that are not multiplex group status
                            // signals; each PDU from getISignalIPdus gets the timeout on its port.
                            foreach (IISignalIPdu iSignalIPdu in getISignalIPdus(multiplexedIPdu, mappedSignal))
                            {
                              string iSignalPortName = "SP_" + signalName_o + "_o" + iSignalIPdu.ShortName + "_Tx";
                              IISignalPort arISignalPort = arCanCommunicationConnector.GetISignalPort(iSignalPortName);
                              if (arISignalPort != null)
                              {
                                arISignalPort.Timeout = (long)canBusAttr.ILTxTimeout / 1000.0;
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
