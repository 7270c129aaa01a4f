using System;
using System.Collections.Generic;
using Microsoft.Win32;

using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
  /// <summary>
  /// Encapsulates the conversion of a DBC file into an AUTOSAR 4.0 system description.
  /// </summary>
  partial class DbcConverter: Converter
  {
    #region Creation checks

    /// <summary>
    /// Identifies, whether a frame object has to be created for a given message.
    /// </summary>
    /// <param name="messageType">The message type.</param>
    /// <param name="canFD">CAN FD support.</param>
    /// <param name="dbCanFrame">The CANdb++ frame being processed.</param>
    /// <returns>True if frame object has to be created, false otherwise.</returns>
    private bool needsFrame(MessageType messageType, bool canFD, Vector.COMdbLib.ICANFrame dbCanFrame)
    {
      // Because && binds tighter than ||, the zero-length test applies only to J1939Dcm. CAN FD
      // and every other listed message type get a frame whatever their length.
      if (canFD || messageType == MessageType.Tp || messageType == MessageType.SigPhysReq ||
        messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmFuncReq ||
        messageType == MessageType.DcmBothReq || messageType == MessageType.DcmPhysRsp ||
        messageType == MessageType.J1939Dcm && getLength(dbCanFrame) == 0)
      {
        return true;
      }
      else
      {
        // All other messages get a frame only for classic payloads of 1 to 8 bytes. A length of 0
        // or above 8 gives no frame.
        return getLength(dbCanFrame) > 0 && getLength(dbCanFrame) <= 8;
      }
    }

    #endregion

    #region Setting CAN frame triggering RxTxBehavior

    /// <summary>
    /// Sets the RX and TX behavior of CAN frame triggerings depending on the message type
    /// and the CAN FD support.
    /// </summary>
    /// <param name="arCanFrameTriggering">The AR CAN frame triggering.</param>
    /// <param name="messageType">The message type.</param>
    /// <param name="canFD">True, if CAN FD is supported, false otherwise.</param>
    protected virtual void setRxTxBehavior(ICanFrameTriggering arCanFrameTriggering,
      MessageType messageType, bool canFD)
    {
      // Diagnostic and OvTp messages are fixed to a single frame format for both reception and
      // transmission, chosen by the CAN FD support.
      if (messageType == MessageType.DcmPhysReq || messageType == MessageType.DcmFuncReq ||
        messageType == MessageType.DcmBothReq || messageType == MessageType.DcmPhysRsp ||
        messageType == MessageType.DcmUudtRsp || messageType == MessageType.OvTp ||
        messageType == MessageType.OvTpPhysReq || messageType == MessageType.OvTpFuncReq ||
        messageType == MessageType.OvTpBothReq || messageType == MessageType.OvTpPhysRsp ||
        messageType == MessageType.OvTpUudtRsp)
      {
        arCanFrameTriggering.CanFrameRxBehavior = canFD ? CanFrameRxBehavior.CanFD : CanFrameRxBehavior.Can20;
        arCanFrameTriggering.CanFrameTxBehavior = canFD ? CanFrameTxBehavior.CanFD : CanFrameTxBehavior.Can20;
      }
      else
      {
        // All other messages are accepted in either format on reception. Transmission still
        // follows the CAN FD support.
        arCanFrameTriggering.CanFrameRxBehavior = CanFrameRxBehavior.Any;
        arCanFrameTriggering.CanFrameTxBehavior = canFD ? CanFrameTxBehavior.CanFD : CanFrameTxBehavior.Can20;
      }
    }

    #endregion

    #region Pdu checks

    /// <summary>
    /// Creates a mapping of a given AR PDU on a given CAN frame.
    /// </summary>
    /// <param name="arCanFrame">The AR CAN frame.</param>
    /// <param name="arPdu">The AR PDU.</param>
    private void createPduToFrameMapping(ICanFrame arCanFrame, IPdu arPdu)
    {
      // A null frame is accepted and produces no mapping, so the PDU stays unmapped.
      if (arCanFrame == null)
      {
        return;
      }

      // The PDU always starts at position 0 of the frame, and the mapping takes the PDU's short
      // name.
      arCanFrame.CreatePduToFrameMapping(arPdu.ShortName, "", ByteOrder.MostSignificantByteLast, arPdu, 0, null);
    }

    /// <summary>
    /// Creates a reference from a CAN frame triggering containing a conditional
    /// signal collection to a given PDU triggering.
    /// </summary>
    /// <param name="arCanFrameTriggering">The AR CAN frame triggering.</param>
    /// <param name="arPduTriggering">The AR PDU triggering.</param>
    private void createPduTriggeringRefConditional(ICanFrameTriggering arCanFrameTriggering, IPduTriggering arPduTriggering)
    {
      // Without a frame triggering nothing is referenced, and the PDU triggering's CAN FD flag is
      // left as it is.
      if (arCanFrameTriggering == null)
      {
        return;
      }

      arCanFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
      // The PDU triggering takes over the frame triggering's CAN FD support. Anything other than
      // true gives false.
      arPduTriggering.CanFD = arCanFrameTriggering.CanFDFrameSupport == true;
    }

    #endregion

    #region Ecu reference

    /// <summary>
    /// Registers a given ECU with a given PDU triggering; if a given CAN frame triggering is not null 
    /// the ECU is registered with the PDU triggering ref conditional of the CAN frame triggering.
    /// </summary>
    /// <param name="arCanFrameTriggering">The AR CAN frame triggering.</param>
    /// <param name="arPduTriggering">The AR PDU triggering.</param>
    /// <param name="arEcuInstance">The AR ECU instance</param>
    private void registerPduTriggeringRefConditional(ICanFrameTriggering arCanFrameTriggering,
      IPduTriggering arPduTriggering, IEcuInstance arEcuInstance)
    {
      // Without a frame triggering, the ECU is registered on the PDU triggering itself.
      if (arCanFrameTriggering == null)
      {
        arPduTriggering.RegisterEcu(arEcuInstance);
        return;
      }

      var arPduTriggeringRefConditional = arCanFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
      // If the frame triggering holds no reference to this PDU triggering, the ECU is registered
      // nowhere.
      if (arPduTriggeringRefConditional == null)
      {
        return;
      }

      arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
    }

    #endregion

    #region Signal group processing

    /// <summary>
    /// Returns a list of ISignalIPdus for a given mapped signal.
    /// </summary>
    /// <remarks>
    /// For multiplexed signals the list will contain the ISignalIPdus that are mapped for the mux values of the signal.
    /// </remarks>
    /// <param name="arMultiplexedIPdu">The AR multiplexed IPdu.</param>
    /// <param name="dbMappedSignal">The CANdb++ mapped signal.</param>
    /// <returns>A list of ISignalIPdus.</returns>
    private List<IISignalIPdu> getISignalIPdus(IMultiplexedIPdu arMultiplexedIPdu,
      Vector.COMdbLib.IMappedSignal dbMappedSignal)
    {
      // The result may be empty but is never null.
      List<IISignalIPdu> arISignalIPdus = new List<IISignalIPdu>();

      if (dbMappedSignal.IsMultiplexed)
      {
        // One entry per multiplexor value that has a dynamic part. Values without one are skipped
        // without a message.
        foreach (long m in getMultiplexorValues(dbMappedSignal))
        {
          if (arMultiplexedIPdu.GetDynamicPartIPdu(m) != null)
          {
            arISignalIPdus.Add(arMultiplexedIPdu.GetDynamicPartIPdu(m));
          }
        }
      }
      else
      {
        // A non-multiplexed signal belongs to the static part. If the PDU has no static part, the
        // list stays empty.
        if (arMultiplexedIPdu.GetStaticPartIPdu() == null)
          return arISignalIPdus;

        arISignalIPdus.Add(arMultiplexedIPdu.GetStaticPartIPdu());
      }

      return arISignalIPdus;
    }

    #endregion

    #region ISignal checks

    /// <summary>
    /// Creates an ISignal for a given CANdb++ signal.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="dbSignal">The CANdb++ signal.</param>
    /// <param name="siInitValue">The init value of the ISignal.</param>
    /// <param name="isName">The name of the AUTOSAR ISignal.</param>
    /// <param name="frSuffix">The frame suffix to be used.</param>
    /// <param name="arSystemManager">The AR system manager.</param>
    /// <returns>The AUTOSAR ISignal or null if creation failed.</returns>
    public IISignal createISignal(Vector.COMdbLib.ICANFrame dbCanFrame, Vector.COMdbLib.ISignal dbSignal,
      double? siInitValue, string isName, string frSuffix, SystemManager arSystemManager)
    {
      // Returns null without any message when the base type or the system signal is missing, so
      // both must exist before this call.
      string baseTypeName = getBaseTypeName(dbSignal);
      ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(baseTypeName);
      if (arSwBaseType == null)
      {
        return null;
      }

      string signalName = getSignalName(dbCanFrame, dbSignal);
      string cmName = "CM_" + signalName;
      // The compu method, and with it the unit, is only looked up for AR 4.0 output. Otherwise
      // both stay null.
      ICompuMethod arCompuMethod = arSystemManager.AR40 ? arSystemManager.GetCompuMethod(cmName) : null;
      IUnit arUnit = arCompuMethod != null ? arCompuMethod.Unit : null;

      // Init value is defined as physical value in the SystemDesc
      // --> invalid value has to be defined as physical value as well
      double? invalidValue = getInvalidValue(dbSignal);

      string systemSignalName = getSystemSignalName(dbCanFrame, dbSignal);
      ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(systemSignalName);
      if (arSystemSignal == null)
      {
        return null;
      }

      // Only integer signals have their init value range-checked. For example, an 8-bit signal
      // allows -128..127 when signed and 0..255 when unsigned.
      if (siInitValue != null && dbSignal.ValueType == Vector.COMdbLib.RuntimeValueType.Int)
      {
        double signalInitValueMin = dbSignal.IsSigned ? -Math.Pow(2.0, dbSignal.Bitcount - 1) : 0.0;
        double signalInitValueMax = dbSignal.IsSigned ? (Math.Pow(2.0, dbSignal.Bitcount - 1) - 1.0)
            : (Math.Pow(2.0, dbSignal.Bitcount) - 1.0);

        // An out-of-range init value does not stop creation. It is reported, and the ISignal is
        // created without an init value.
        if (siInitValue.Value < signalInitValueMin || siInitValue.Value > signalInitValueMax)
        {
          VConsole.WriteWarning(
            "{0:D}-bit signal {1} has invalid init value '{2:G}'", dbSignal.Bitcount, signalName, siInitValue.Value);
          VConsole.AppndWarning("The init value is discarded");
          siInitValue = null;
        }
      }
      
      IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, isName, frSuffix, "",
        DataTypePolicy.Legacy, siInitValue, null, dbSignal.Bitcount, arSwBaseType, arCompuMethod,
        invalidValue, arUnit, arSystemSignal);
      
      return arISignal;
    }

    /// <summary>
    /// Creates an ISignalToIPduMapping for a given CANdb++ signal and an AUTOSAR IPdu.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="arISignalIPdu">The AUTOSAR IPdu.</param>
    /// <param name="shortName">The short name of the I-(Secured-)PduMapping.</param>
    /// <param name="desc">The description of the I-(Secured-)PduMapping.</param>
    /// <param name="arISignal">The AUTOSAR ISignal.</param>
    /// <param name="packingByteOrder">the packing byte order.</param>
    /// <param name="startPosition">the start position in Pdu.</param>
    /// <returns>The AUTOSAR ISignalToIPduMapping, null if a second signal uses the same start bit in start position mode (inconsistent DBC)</returns>
    public IISignalToIPduMapping createISignalToIPduMapping(Vector.COMdbLib.ICANFrame dbCanFrame, IISignalIPdu arISignalIPdu,
      string shortName, string desc, IISignal arISignal, ByteOrder packingByteOrder, long startPosition)
    {
      // Start positions must be unique within a PDU. The first mapping is kept, and the later
      // signal is reported and stays unmapped.
      if (arISignalIPdu.GetISignalToIPduMapping(startPosition) != null)
      {
        VConsole.WriteError("DBC message {0} contains two signals {1} and {2} with the same startbit '{3}'",
          dbCanFrame.Name, arISignalIPdu.GetISignalToIPduMapping(startPosition).ShortName, shortName, startPosition);
        return null;
      }

      IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.CreateISignalToIPduMapping(shortName,
        desc, arISignal, packingByteOrder, startPosition, null);
      
      return arISignalToIPduMapping;
    }

    /// <summary>
    /// Creates an ISignalToIPduMapping for a given CANdb++ signal and an AUTOSAR NmPdu.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="arNmPdu">The AUTOSAR NmPdu.</param>
    /// <param name="shortName">The short name of the I-(Secured-)PduMapping.</param>
    /// <param name="desc">The description of the I-(Secured-)PduMapping.</param>
    /// <param name="arISignal">The AUTOSAR ISignal.</param>
    /// <param name="packingByteOrder">the packing byte order.</param>
    /// <param name="startPosition">the start position in Pdu.</param>
    /// <returns>The AUTOSAR ISignalToIPduMapping, null if a second signal uses the same start bit in start position mode (inconsistent DBC).</returns>
    protected IISignalToIPduMapping createISignalToIPduMapping(Vector.COMdbLib.ICANFrame dbCanFrame, INmPdu arNmPdu,
      string shortName, string desc, IISignal arISignal, ByteOrder packingByteOrder, long startPosition)
    {
      // Same start position uniqueness rule as for ISignalIPdus, applied to the NM PDU.
      if (arNmPdu.GetISignalToIPduMapping(startPosition) != null)
      {
        VConsole.WriteError("DBC message {0} contains two signals {1} and {2} with the same startbit '{3}'",
          dbCanFrame.Name, arNmPdu.GetISignalToIPduMapping(startPosition).ShortName, shortName, startPosition);
        return null;
      }

      IISignalToIPduMapping arISignalToIPduMapping = arNmPdu.CreateISignalToIPduMapping(shortName,
        desc, arISignal, packingByteOrder, startPosition, null);

      return arISignalToIPduMapping;
    }

    /// <summary>
    /// Creates an ISignalToIPduMapping for a given CANdb++ signal group and an AUTOSAR IPdu.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="arISignalIPdu">The AUTOSAR IPdu.</param>
    /// <param name="shortName">The short name of the I-(Secured-)PduMapping.</param>
    /// <param name="desc">The description of the I-(Secured-)PduMapping.</param>
    /// <param name="arISignalGroup">The AUTOSAR signal group.</param>
    /// <returns>The AUTOSAR ISignalToIPduMapping.</returns>
    protected IISignalToIPduMapping createISignalToIPduMapping(Vector.COMdbLib.ICANFrame dbCanFrame, IISignalIPdu arISignalIPdu,
      string shortName, string desc, IISignalGroup arISignalGroup)
    {
      // Signal group mappings carry no start position or byte order, so no duplicate check is done
      // here.
      IISignalToIPduMapping arISignalToIPduMapping =
        arISignalIPdu.CreateISignalToIPduMapping(shortName, desc, arISignalGroup, null);
      
      return arISignalToIPduMapping;
    }

    /// <summary>
    /// Returns the ISignalToIPduMapping that contains the update bit for a given CANdb++ signal.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="arISignalIPdu">The AUTOSAR IPdu.</param>
    /// <param name="dbUpdateSignal">The CANdb++ signal.</param>
    /// <returns>The ISignalToIPduMapping that contains the given signal, otherwise null.</returns>
    protected virtual IISignalToIPduMapping getISignalToIPduMapping(Vector.COMdbLib.ICANFrame dbCanFrame,
      IISignalIPdu arISignalIPdu, Vector.COMdbLib.ISignal dbUpdateSignal)
    {
      // Dropping the last three characters and then any trailing underscores gives the group name,
      // e.g. "Door_001" -> "Door_" -> "Door". A name shorter than three characters makes Substring
      // throw.
      string mappedSignalName = getSignalName(dbCanFrame, dbUpdateSignal);

      // cut off bit number
      string signalGroupName = (mappedSignalName.Substring(0,mappedSignalName.Length - 3)).TrimEnd(new char[] { '_' });
      IISignalToIPduMapping result = arISignalIPdu.GetISignalToIPduMapping(signalGroupName);

      if (result != null)
      {
        return result;
      }

      // A name without the "SG_" prefix is also tried with it, so groups named either way are
      // found.
      if (!signalGroupName.StartsWith("SG_"))
      {
        result = arISignalIPdu.GetISignalToIPduMapping("SG_" + signalGroupName);

        if (result != null)
        {
          return result;
        }
      }

      return null;
    }

    /// <summary>
    /// Creates AUTOSAR ISignals for a given CANdb++ signals of n-MX or base messages.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="arISignalIPdu">The AUTOSAR IPdu.</param>
    /// <param name="frSuffix">The frame suffix to be used.</param>
    /// <param name="arCanPhysicalChannel">The AR CAN physical channel.</param>
    /// <param name="arSystemManager">The AR system manager.</param>
    protected virtual void createSignalGroupISignals(Vector.COMdbLib.ICANFrame dbCanFrame, IISignalIPdu arISignalIPdu,
      string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, SystemManager arSystemManager)
    {
      // Pdu triggering
      string pduTriggeringName = "PT_" + arISignalIPdu.ShortName;

      // Without this PDU triggering nothing is created for the frame, so PDU triggerings must
      // exist before this runs.
      IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

      if (arPduTriggering == null)
        return;

      // Signal groups:
      foreach (Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup in dbCanFrame.MappedSignalGroups)
      {
        // A group is skipped as soon as an element in its chain is missing. Whatever was already
        // created for it is kept.
        Vector.COMdbLib.ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;

        if (dbSignalGroup == null)
          continue;

        // System signal group
        string systemSignalGroupName = getSystemSignalGroupName(dbSignalGroup);
        ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(systemSignalGroupName);

        if (arSystemSignalGroup == null)
          continue;

        // ISignal group
        string signalGroupName = getSignalGroupName(dbSignalGroup);
        IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(
          PACKAGE_ISIGNAL, signalGroupName, frSuffix, "", arSystemSignalGroup);

        if (arISignalGroup == null)
          continue;

        // Mapping, triggering and triggering reference all use the group name. Triggering names
        // follow ST_<group>_o<frame>.
        createISignalToIPduMapping(dbCanFrame, arISignalIPdu, signalGroupName, "", arISignalGroup);

        // Signal triggering
        string signalTriggeringName = "ST_" + signalGroupName + "_o" + dbCanFrame.Name;
        IISignalTriggering arSignalTriggering =  (arCanPhysicalChannel as IPhysicalChannel).CreateISignalTriggering(signalTriggeringName, "", arISignalGroup);

        if (arSignalTriggering == null)
          continue;

        IISignalTriggeringRefConditional arSignalTriggeringRefConditional =
          arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);

        if (arSignalTriggeringRefConditional == null)
          continue;

        // Signals
        foreach (Vector.COMdbLib.IMappedGroupSignal dbMappedGroupSignal in dbSignalGroup.MappedGroupSignals)
        {
          // Member ISignals are only looked up here, never created, so they must already exist for
          // this frame suffix. Members not found are left out of the group.
          Vector.COMdbLib.ISignal dbSignal = dbMappedGroupSignal.Signal;

          if (dbSignal == null || isUpdateSignal(dbSignal)) // handled above (createUpdateSignal())
            continue;

          // ISignal
          string isignalName = getSignalName(dbCanFrame, dbSignal);
          IISignal arISignal = arSystemManager.GetISignal(isignalName, frSuffix);

          if (arISignal != null)
            arISignalGroup.AddISignal(arISignal);
        }
      }

      // Inlined signal groups
      if (!extendedSignalGroupData.ContainsKey(dbCanFrame.Name))
      {
        return;
      }

      // Inlined groups come from extendedSignalGroupData, keyed by frame name. Each member is an
      // ISignal name paired with a start position (Key) and a byte order (Value).
      foreach (SignalGroupData sgData in extendedSignalGroupData[dbCanFrame.Name])
      {
        // ISignal group
        string signalGroupName = sgData.SignalGroup.ShortName;
        IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(PACKAGE_ISIGNAL,
          signalGroupName, frSuffix, "", sgData.SignalGroup);

        if (arISignalGroup == null)
          continue;

        createISignalToIPduMapping(dbCanFrame, arISignalIPdu, signalGroupName, "", arISignalGroup);

        // Signal triggering
        string stName = "ST_" + signalGroupName + "_o" + dbCanFrame.Name;
        IISignalTriggering arSignalTriggering = (arCanPhysicalChannel as IPhysicalChannel).CreateISignalTriggering(stName, "", arISignalGroup);

        if (arSignalTriggering == null)
          continue;

        IISignalTriggeringRefConditional arSignalTriggeringRefConditional =
          arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);

        if (arSignalTriggeringRefConditional == null)
          continue;

        // Signals
        foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvSignalAndGap in sgData.Signals)
        {
          // isignal
          string isignalName = kvSignalAndGap.Key;
          IISignal arISignal = arSystemManager.GetISignal(isignalName, frSuffix);

          // A member without an ISignal is created here only if it is a PDU gap signal. Any other
          // missing member is left out of the group.
          if (arISignal == null)
          {
            // If this is a pdu gap signal then a particular setup is required:
            long? pduGapSignalLength = getPduGapSignalLength(isignalName);
            if (pduGapSignalLength == null)
              // not a pdu gap
              continue;

            // The gap signal's init value and base type depend only on its length. A null init
            // value creates the signal without one.
            Nullable<long> initValue = getPduGapInitValue(pduGapSignalLength.Value);
            double? doubleInitValue = initValue == null ? (Nullable<double>)null : (Nullable<double>)initValue;

            string baseTypeName = getPduGapSignalBaseTypeName(pduGapSignalLength.Value);
            ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(baseTypeName);

            if (arSwBaseType == null)
              continue;

            ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(isignalName);

            if (arSystemSignal == null)
              continue;

            // Gap signals get no compu method, invalid value or unit. Their bit length is the gap
            // length.
            arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, isignalName, frSuffix, "",
              DataTypePolicy.Legacy, doubleInitValue, null, pduGapSignalLength.Value, arSwBaseType, null,
              null, null, arSystemSignal);

            // The new gap signal is then mapped at the member's start position, using the member's
            // byte order.
            if (arISignal == null)
                continue;

            // ISignal to Pdu mapping
            createISignalToIPduMapping(
              dbCanFrame, arISignalIPdu, 
              isignalName, "", arISignal, kvSignalAndGap.Value.Value, kvSignalAndGap.Value.Key);

            // ISignal triggering
            string signalTriggeringName = "ST_" + isignalName 
              + "_o" + dbCanFrame.Name;
            IISignalTriggering arISignalTriggering = (arCanPhysicalChannel as IPhysicalChannel).CreateISignalTriggering(
              signalTriggeringName, "", arISignal);
            // If the triggering or its reference cannot be created, the gap signal is not added to
            // the group.
            if (arISignalTriggering == null)
              continue;

            IISignalTriggeringRefConditional arISignalTriggeringRefConditional =
              arPduTriggering.CreateISignalTriggeringRefConditional(arISignalTriggering);
            
            if (arISignalTriggeringRefConditional == null)
                continue;

            // ISignal group has to reference the ISignal
          }

          // Reached both for existing ISignals and for gap signals that were fully set up above.
          arISignalGroup.AddISignal(arISignal);
        }
      }
    }

    /// <summary>
    /// Creates the connection between the AUTOSAR ISignals and arISignalIPdus of the
    /// multiplexed parts for a given CANdb++ signals of n-MX message.
    /// </summary>
    /// <param name="dbCanFrame">The CANdb++ frame.</param>
    /// <param name="arMultiplexedIPdu">The AUTOSAR IPdu.</param>
    /// <param name="frSuffix">The frame suffix to be used. </param>
    /// <param name="arCanPhysicalChannel">The AR CAN physical channel.</param>
    /// <param name="arSystemManager">The AR system manager.</param>
    protected virtual void createSignalGroupISignalsMx(Vector.COMdbLib.ICANFrame dbCanFrame,
      IMultiplexedIPdu arMultiplexedIPdu, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel,
      SystemManager arSystemManager)
    {
      // Signal groups specified in the database
      Vector.COMdbLib.IMappedSignal dbMultiplexorSignal = dbCanFrame.MultiplexorSignals[0]; // MX signals
      // Only the first multiplexor signal is used, so the frame must have at least one. Its signal
      // provides the name suffix of every multiplexed ISignal.
      Vector.COMdbLib.ISignal dbMultiplexorSg = dbMultiplexorSignal.Signal;

      if (dbMultiplexorSg == null)
        return;

      // Multiplexed signals
      foreach (Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup in dbCanFrame.MappedSignalGroups)
      {
        Vector.COMdbLib.ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;

        if (dbSignalGroup == null)
          continue;

        // A group must lie within one multiplexed part. A group whose signals carry different
        // multiplexor values is reported and skipped.
        if (!hasUniqueMultiplexorValue(dbMappedSignalGroup))
        {
          VConsole.WriteError("Signal group {0} has different multiplexor values", dbSignalGroup.Name);
          continue;
        }

        long? mxValue = getUniqueMultiplexorValue(dbMappedSignalGroup);
        // The unique multiplexor value selects the part PDU. Groups whose value has no part are
        // skipped without a message.
        IISignalIPdu arSignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(mxValue);

        if (arSignalIPdu == null)
          continue;

        // Pdu triggering
        string pduTriggeringName = "PT_" + arSignalIPdu.ShortName;
        IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

        if (arPduTriggering == null)
          continue;

        // System signal group
        string systemSignalGroupName = getSystemSignalGroupName(dbSignalGroup);
        ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(systemSignalGroupName);

        if (arSystemSignalGroup == null)
          continue;

        // ISignal group
        string signalGroupName = getSignalGroupName(dbSignalGroup);
        IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(
          PACKAGE_ISIGNAL, signalGroupName, frSuffix, "", arSystemSignalGroup);

        if (arISignalGroup == null)
          continue;

        createISignalToIPduMapping(dbCanFrame, arSignalIPdu, signalGroupName, "", arISignalGroup);

        // Signal triggering
        string signalTriggeringName = "ST_" + signalGroupName +
          "_o" + dbCanFrame.Name;

        IISignalTriggering arSignalTriggering =
          (arCanPhysicalChannel as IPhysicalChannel).CreateISignalTriggering(signalTriggeringName, "", arISignalGroup);

        if (arSignalTriggering == null)
          continue;

        IISignalTriggeringRefConditional arSignalTriggeringRefConditional =
          arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);

        if (arSignalTriggeringRefConditional == null)
          continue;

        // Signals
        foreach (Vector.COMdbLib.IMappedGroupSignal dbMappedGroupSignal in dbSignalGroup.MappedGroupSignals)
        {
          Vector.COMdbLib.ISignal dbSignal = dbMappedGroupSignal.Signal;

          if (dbSignal == null || isUpdateSignal(dbSignal)) // handled above (createUpdateSignal())
            continue;

          // ISignal
          string isignalName = getSignalName(dbCanFrame, dbSignal) + getMultiplexorSuffix(dbMultiplexorSg, mxValue);
          // Multiplexed ISignals carry the suffix for this multiplexor value, so the lookup must
          // build the name the same way their creation did.
          IISignal arISignal = arSystemManager.GetISignal(isignalName, frSuffix);
          
          if (arISignal != null)
            arISignalGroup.AddISignal(arISignal);
        }
      }

      // Inlined signal groups
      if (!extendedSignalGroupData.ContainsKey(dbCanFrame.Name))
      {
        return;
      }

      foreach (SignalGroupData sgData in extendedSignalGroupData[dbCanFrame.Name])
      {
        // Inlined groups select their part by SelectorFieldCode rather than by the multiplexor
        // values of their signals.
        IISignalIPdu arISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(sgData.SelectorFieldCode);

        if (arISignalIPdu == null)
          continue;

        // Pdu triggering
        string pduTriggeringName = "PT_" + arISignalIPdu.ShortName;
        IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringName);

        if (arPduTriggering == null)
          continue;

        // ISignal group
        string signalGroupName = sgData.SignalGroup.ShortName;
        IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(PACKAGE_ISIGNAL,
          signalGroupName, frSuffix, "", sgData.SignalGroup);

        if (arISignalGroup == null)
          continue;

        createISignalToIPduMapping(dbCanFrame, arISignalIPdu, signalGroupName, "", arISignalGroup);

        // Signal triggering
        string signalTriggeringName = "ST_" + signalGroupName +
          "_o" + dbCanFrame.Name;
        IISignalTriggering arSignalTriggering =
          (arCanPhysicalChannel as IPhysicalChannel).CreateISignalTriggering(signalTriggeringName, "", arISignalGroup);

        if (arSignalTriggering == null)
          continue;

        IISignalTriggeringRefConditional arSignalTriggeringRefConditional =
          arPduTriggering.CreateISignalTriggeringRefConditional(arSignalTriggering);

        if (arSignalTriggeringRefConditional == null)
          continue;

        // Signals
        foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> kvSignalAndGap in sgData.Signals)
        {
          // isignal
          string isignalName = kvSignalAndGap.Key + getMultiplexorSuffix(dbMultiplexorSg, sgData.SelectorFieldCode);
          IISignal arISignal = arSystemManager.GetISignal(isignalName, frSuffix);

          if (arISignal != null)
            arISignalGroup.AddISignal(arISignal);
          // else: It is possible and expected that many signals are missing (cut-off/inlined signal handling),
          //       because we iterate over all MX values for each signal.
        }
      }
    }

    #endregion
  }
}
