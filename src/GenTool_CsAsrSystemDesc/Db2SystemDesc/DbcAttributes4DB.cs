/*
 * Translates attribute data from a legacy CAN database, read through the COM library, into
 * DB-specific attribute records, and classifies each CAN frame into a MessageType; a second class
 * collects command line and configuration-file options. DbcAttributes4DB scans the attribute
 * definitions once in its constructor to capture per-attribute defaults. Each GetValues or
 * GetValuesDB call then seeds a new record with those defaults, overwrites them with the values
 * attached to the frame or signal, and finally passes the record to the base getValues for the
 * generic attributes. The frame classifier works only on records built this way.
 * CommandLineOptions parses the arguments first and then parses the contents of a located
 * configuration file, so settings from the file are applied after those from the command line.
 */
using COM = Vector.COMdbLib;
using ExtSystemMgr = GenTool_CsAsrSystemDesc.DbExtension.ISystemManager;
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  /// <summary>
  /// Derived class of DbcAttributes for conversion from legacy Db dbc format to internal format
  /// </summary>
  class DbcAttributes4DB : DbcAttributes
  {
    /// <summary>
    /// Attribute name constants (DB specific ones only)
    /// </summary>
    private const string ATTR_APP_BOTSCHAFT = "App-Botschaft";
    private const string ATTR_APPL_MESSAGE = "ApplMessage";
    private const string ATTR_FLEX_KOM_COMMENT = "FlexKomComment";
    private const string ATTR_FLEX_KOM_IS_MOTOROLA = "FlexKomIsMotorola";
    private const string ATTR_FLEX_KOM_SID = "FlexKomSID";
    private const string ATTR_FLEX_KOM_SIG_NAME = "FlexKomSigName";
    private const string ATTR_FLEX_KOM_SIG_START_POS = "FlexKomSigStartPos";
    private const string ATTR_GEN_MSG_SEND_TYPE = "GenMsgSendType";
    private const string ATTR_GEN_MSG_CYCLE_TIME_ACTIVE = "GenMsgCycleTimeActive";
    private const string ATTR_GEN_SIG_SEND_TYPE = "GenSigSendType";
    private const string ATTR_GEN_SIG_CYCLE_TIME_ACTIVE = "GenSigCycleTimeActive";
    private const string ATTR_GEN_SIG_SNA = "GenSigSNA";

    #region Database interface patterns

    // Default values for DB specific attributes
    readonly string defaultFlexKomComment = "";
    /// <summary>
    /// These initial values stand whenever the definition set has no entry for the attribute. The
    /// constructor replaces them with the definition's default when one is found, and a later
    /// definition with the same name overwrites an earlier one.
    /// </summary>
    readonly bool defaultFlexKomIsMotorola = false;
    readonly long? defaultFlexKomSID = null;
    readonly string defaultFlexKomSigName = "";
    readonly long? defaultFlexKomSigStartPos = null;
    readonly MsgSendTypeDB defaultGenMsgSendTypeDB = MsgSendTypeDB.none;
    readonly long? defaultGenMsgCycleTimeActive = null;
    readonly bool defaultAppBotschaft = false;
    readonly bool defaultApplMessage = false;
    readonly SigSendTypeDB defaultGenSigSendTypeDB = SigSendTypeDB.none;
    readonly long defaultGenSigCycleTimeActive = 0;
    readonly string defaultGenSigSNA = "";

    #endregion


    /// <summary>
    /// Constructor, analyzes the attribute definitions of the canDb for default values
    /// </summary>
    /// <param name="attributeDefinitions">COMinterface attribute definitions</param>
    /// <param name="release">Database release (used for release related parameter conversion)</param>
    public DbcAttributes4DB(COM.IAttributeDefinitionSet attributeDefinitions, string release)
        : base(attributeDefinitions, release)
    {
      // begin triggerblock
      foreach (COM.IAttributeDefinition definition in attributeDefinitions)
      {
        // Only names matching the DB-specific constants are handled here; every other definition
        // is ignored by this loop. The base constructor has already run on the same set before
        // this body starts.
        switch (definition.Name)
        {
          // begin patternblock:check-attributes
          case ATTR_APP_BOTSCHAFT:
            defaultAppBotschaft = getDefaultBool(definition);
            break;
          case ATTR_APPL_MESSAGE:
            defaultApplMessage = getDefaultBool(definition);
            break;
          case ATTR_FLEX_KOM_COMMENT:
            defaultFlexKomComment = getDefaultString(definition);
            break;
          case ATTR_FLEX_KOM_IS_MOTOROLA:
            defaultFlexKomIsMotorola = getDefaultBool(definition);
            break;
          case ATTR_FLEX_KOM_SID:
            defaultFlexKomSID = getDefaultInt(definition);
            break;
          case ATTR_FLEX_KOM_SIG_NAME:
            defaultFlexKomSigName = getDefaultString(definition);
            break;
          case ATTR_FLEX_KOM_SIG_START_POS:
            defaultFlexKomSigStartPos = getDefaultInt(definition);
            break;
          case ATTR_GEN_MSG_SEND_TYPE:
            // Send-type defaults are held as enum labels, so they are mapped by name through the
            // definition overload of getMsgSendTypeDB.
            defaultGenMsgSendTypeDB = getMsgSendTypeDB(definition);
            break;
          case ATTR_GEN_MSG_CYCLE_TIME_ACTIVE:
            defaultGenMsgCycleTimeActive = getDefaultInt(definition);
            break;
          case ATTR_GEN_SIG_SEND_TYPE:
            defaultGenSigSendTypeDB = getSigSendTypeDB(definition);
            break;
          case ATTR_GEN_SIG_CYCLE_TIME_ACTIVE:
            defaultGenSigCycleTimeActive = getDefaultInt(definition);
            break;
          case ATTR_GEN_SIG_SNA:
            defaultGenSigSNA = getDefaultString(definition);
            break;
            // end patternblock
        }
      }      // end triggerblock
    }

    #region DbcAttributes methods

    /// <summary>
    /// Interface to reader CAN frame attribute values
    /// </summary>
    /// <param name="dbCanFrame">COMinterface CAN frame</param>
    /// <returns>Values</returns>
    public override DbcAttrCanFrame GetValues(COM.ICANFrame dbCanFrame, ExtSystemMgr xtSystemManager)
    {
      // The system manager argument is not used; the DB-specific record is built and returned as
      // its base type.
      return GetValuesDB(dbCanFrame);
    }

    /// <summary>
    /// Interface to reader CAN frame DB attribute values
    /// </summary>
    /// <param name="dbCanFrame">COMinterface CAN frame</param>
    /// <returns>Values</returns>
    public DbcAttrCanFrameDB GetValuesDB(COM.ICANFrame dbCanFrame)
    {
      // A fresh record is made per call, so values from one frame never carry over to the next.
      DbcAttrCanFrameDB frame = new DbcAttrCanFrameDB();
      getValuesDB(dbCanFrame, frame);

      return frame;
    }

    /// <summary>
    /// Fills values in three steps: definition defaults, then the frame's own attribute values,
    /// then the base getValues with a null system manager. A frame that lacks a given attribute
    /// therefore keeps the default captured by the constructor.
    /// </summary>
    protected void getValuesDB(COM.ICANFrame dbCanFrame, DbcAttrCanFrameDB values)
    {
      // Set defaults
      values.GenMsgSendTypeDB = defaultGenMsgSendTypeDB;
      values.GenMsgCycleTimeActive = defaultGenMsgCycleTimeActive;
      values.AppBotschaft = defaultAppBotschaft;
      values.ApplMessage = defaultApplMessage;

      // begin triggerblock
      foreach (COM.IAttributeValue attrValue in dbCanFrame.Attributes.AttributeValues)
      {
        // A value whose definition is missing cannot be matched by name and is skipped.
        if (attrValue.AttributeDefinition != null)
        {
          // Read values of DBsIv specific attributes

          switch (attrValue.AttributeDefinition.Name)
          {
            // begin patternblock:check-attributes
            case ATTR_GEN_MSG_SEND_TYPE:
              // The frame value is an enum index converted through the numeric overload; for
              // example index 4 yields cyclicAndSpontanX, and any index outside 0 to 10 yields
              // none.
              values.GenMsgSendTypeDB = getMsgSendTypeDB(getEnum(attrValue));
              break;
            case ATTR_GEN_MSG_CYCLE_TIME_ACTIVE:
              values.GenMsgCycleTimeActive = getInt(attrValue);
              break;
            case ATTR_APP_BOTSCHAFT:
              values.AppBotschaft = getBool(attrValue);
              break;
            case ATTR_APPL_MESSAGE:
              values.ApplMessage = getBool(attrValue);
              break;
              // end patternblock
          }
        }
      }      // end triggerblock

      // Add values read by DbsIv-independent code
      getValues(dbCanFrame, values, null);
    }

    /// <summary>
    /// Interface to reader signal attribute values
    /// </summary>
    /// <param name="dbSignal">COMinterface signal</param>
    /// <returns>Values</returns>
    public override DbcAttrSignal GetValues(COM.ISignal dbSignal)
    {
      // Callers of the base interface also receive the extra DB-specific signal fields through
      // this delegation.
      return GetValuesDB(dbSignal);
    }

    /// <summary>
    /// Interface to reader signal DB attribute values
    /// </summary>
    /// <param name="dbSignal">COMinterface signal</param>
    /// <returns>Values</returns>
    public DbcAttrSignalDB GetValuesDB(COM.ISignal dbSignal)
    {
      DbcAttrSignalDB values = new DbcAttrSignalDB();
      getValuesDB(dbSignal, values);

      return values;
    }

    /// <summary>
    /// Same three-step scheme as the frame overload: defaults first, then the signal's attribute
    /// values matched by name, then the base getValues for the generic signal fields.
    /// </summary>
    protected void getValuesDB(COM.ISignal dbSignal, DbcAttrSignalDB values)
    {
      // Set defaults
      values.FlexKomSID = defaultFlexKomSID;
      values.FlexKomSigName = defaultFlexKomSigName;
      values.FlexKomComment = defaultFlexKomComment;
      values.FlexKomIsMotorola = defaultFlexKomIsMotorola;
      values.FlexKomSigStartPos = defaultFlexKomSigStartPos;
      values.GenSigSendTypeDB = defaultGenSigSendTypeDB;
      values.GenSigCycleTimeActive = defaultGenSigCycleTimeActive;
      values.GenSigSNA = defaultGenSigSNA;

      // Read values of DB specific attributes

      // begin triggerblock
      foreach (COM.IAttributeValue attrValue in dbSignal.Attributes.AttributeValues)
      {
        if (attrValue.AttributeDefinition != null)
        {
          switch (attrValue.AttributeDefinition.Name)
          {
            // begin patternblock:check-attributes
            case ATTR_FLEX_KOM_SID:
              values.FlexKomSID = getInt(attrValue);
              break;
            case ATTR_FLEX_KOM_SIG_NAME:
              values.FlexKomSigName = getString(attrValue);
              break;
            case ATTR_FLEX_KOM_COMMENT:
              values.FlexKomComment = getString(attrValue);
              break;
            case ATTR_FLEX_KOM_IS_MOTOROLA:
              values.FlexKomIsMotorola = getBool(attrValue);
              break;
            case ATTR_FLEX_KOM_SIG_START_POS:
              values.FlexKomSigStartPos = getInt(attrValue);
              break;
            case ATTR_GEN_SIG_SEND_TYPE:
              // As for frames, the signal send type arrives as an enum index and is mapped by
              // position.
              values.GenSigSendTypeDB = getSigSendTypeDB(getEnum(attrValue));
              break;
            case ATTR_GEN_SIG_CYCLE_TIME_ACTIVE:
              values.GenSigCycleTimeActive = getInt(attrValue);
              break;
            case ATTR_GEN_SIG_SNA:
              values.GenSigSNA = getString(attrValue);
              break;
              // end patternblock
          }
        }
      }      // end triggerblock

      // Add values read by DbsIv-independent code
      getValues(dbSignal, values);
    }

    /// <summary>
    /// Classification needs fields that exist only on DbcAttrCanFrameDB, so any other record type
    /// is reported as Err instead of being classified.
    /// </summary>
    protected override MessageType getCanMessageType(COM.ICANFrame dbCanFrame, DbcAttrCanFrame values)
    {
      if (!(values is DbcAttrCanFrameDB)) return MessageType.Err;

      return getCanMessageType(dbCanFrame, (DbcAttrCanFrameDB)values);
    }

    private MessageType getCanMessageType(COM.ICANFrame dbCanFrame, DbcAttrCanFrameDB values)
    {
      // Helper messages become Int before any attribute check, so no attribute combination can
      // turn them into Err.
      if (dbCanFrame.IsHelperMessageVectorIndependentSigMsg) return MessageType.Int;

      // More than one multiplexor signal gives Err here; exactly one leads to Mx further down
      // unless an earlier branch has already returned.
      if (dbCanFrame.MultiplexorSignals.Count > 1) return MessageType.Err;

      // The frame counts as extended only when VFrameFormat is present and equals 3; every J1939
      // branch below depends on this flag.
      bool IsExtCANIdentifier = values.VFrameFormat.HasValue && (values.VFrameFormat.Value == 3);

      // Checks run in a fixed priority: TP index, diagnostic flags, NM flags, the J1939 identifier
      // ranges, then plain signal or application frames. Reordering them changes the result for
      // frames carrying several of these attributes.
      if (values.TpTxIndex != null && values.TpTxIndex > 0)
      {
        // illegal combination of attributes
        if (values.DiagRequest || values.DiagResponse || values.DiagUUDTResponse || values.DiagState
            || values.AppBotschaft || values.NmAsrMessage || values.NmMessage || values.NWMBotschaft)
          return MessageType.Err;
        // TP message, but type depends on the message name (ew)
        int idxPhys = dbCanFrame.Name.IndexOf('_');
        // The name is read as three underscore-separated parts; with fewer than two underscores
        // the frame stays a plain Tp frame.
        if (idxPhys < 0) return MessageType.Tp;
        int idxSrc = dbCanFrame.Name.IndexOf('_', idxPhys + 1);
        if (idxSrc < 0) return MessageType.Tp;
        // Example: for Diag_ECU_TST the underscores sit at 4 and 8, so the last part is TST and
        // the result is DcmPhysRsp; Diag_TST_ECU gives DcmPhysReq. Everything after the second
        // underscore counts, so A_B_C_TST yields C_TST and thus DcmPhysReq.
        string src = dbCanFrame.Name.Substring(idxPhys + 1, idxSrc - idxPhys - 1);
        string dst = dbCanFrame.Name.Substring(idxSrc + 1);
        // Response messages have destination 'TST' (ew)
        if (dst == "TST") return MessageType.DcmPhysRsp;
        return MessageType.DcmPhysReq;
      }

      // Reached only without a positive TP index. DiagRoeFlowControl alone, with none of the more
      // specific flags, falls through to DcmPhysReq.
      if (values.DiagRequest || values.DiagResponse || values.DiagUUDTResponse
          || values.DiagRoeFlowControl || values.DiagRoeResponse || values.DiagState)
      {
        // illegal combination of attributes
        if (values.NmAsrMessage || values.NmMessage || values.NWMBotschaft) return MessageType.Err;

        // DiagState wins over the other diagnostic flags, then DiagUUDTResponse, then the response
        // flags; a frame with both DiagRequest and DiagResponse becomes DcmPhysRsp.
        if (values.DiagState)
          return MessageType.DcmFuncReq;

        if (values.DiagUUDTResponse)
          return MessageType.DcmUudtRsp;

        if (values.DiagRoeResponse || values.DiagResponse)
          return MessageType.DcmPhysRsp;

        return MessageType.DcmPhysReq;
      }

      // Reached only by frames with no TP index and no diagnostic flag, so the NM flags alone
      // decide here.
      if (values.NmAsrMessage || values.NmMessage || values.NWMBotschaft)
        return MessageType.Nm;

      // Proxy for Light-protocol check
      if (IsExtCANIdentifier)
      {
        //// Check for TP messages
        ////      0x18EC....
        ////      0x18EB....
        ////      0x1CEC....
        ////      0x1CEB....
        if (((dbCanFrame.ID & 0x3FF0000) == 0x0EC0000) || ((dbCanFrame.ID & 0x3FF0000) == 0x0EB0000)
          || ((dbCanFrame.ID & 0x3FF0000) == 0x0C80000) || ((dbCanFrame.ID & 0x3FF0000) == 0x0C70000))
        {
          // illegal combination of attributes
          if (values.AppBotschaft || values.ApplMessage || (dbCanFrame.DLC > 8)) return MessageType.Err;
          // The mask 0x3FF0000 keeps bits 16 to 25 of the identifier, so 0x18EC1234 and 0x1CEC1234
          // both reduce to 0x0EC0000 and match; the frame must also have no application flag and a
          // DLC of at most 8.
          return MessageType.J1939Tp;
        }
      }

      // Check for Request To Send (RTS), Clear To Send (CTS) or Acknowledgement (ACK) Message
      if (IsExtCANIdentifier)
      {
        // Same masked comparison; an identifier such as 0x18EE00FF reduces to 0x0EE0000.
        if ((dbCanFrame.ID & 0x3FF0000) == 0x0EE0000)
        {
          // illegal combination of attributes
          if (values.AppBotschaft || values.ApplMessage || (dbCanFrame.DLC > 8)) return MessageType.Err;
          return MessageType.J1939Nm;
        }

        // The wider mask 0x3FFFF00 also compares bits 8 to 15, so 0x18FED812 reduces to 0x0FED800.
        // Unlike the other J1939 branches this one demands a DLC of exactly 9.
        if ((dbCanFrame.ID & 0x3FFFF00) == 0x0FED800)
        {
          // illegal combination of attributes
          if (values.AppBotschaft || values.ApplMessage || (dbCanFrame.DLC != 9)) return MessageType.Err;
          return MessageType.J1939Nm;
        }
      }

      // Check for Request (J1939)
      //      0x18EA.... (MsgLengthCode = 3)
      //      0x18EA....       - PDU1-Format (00-EF - Destination Specific)
      //      0x18EA.... (LSB) - Destination Address Field
      //      0x18EA****       - EA-Adresse
      //
      //      0x18ECFF.. (MsgLengthCode = 8)
      //      0x18EAFF..       - PDU1-Format (00-EF - Destination Specific)
      //      0x18EAFF.. (LSB) - Destination Address Field (FF = Global)
      //      0x18EA**FF       - EA-Adresse
      //
      //      0x1CEA.... (MsgLengthCode = 3)
      //      0x1CEA....       - PDU1-Format (00-EF - destination specific)
      //      0x1CEA.... (LSB) - Destination Address Field
      //      0x1CEA****       - EA-Adresse
      // Compare with list of PGNs in the context unburdening
      if (IsExtCANIdentifier)
      {
        // Three masked values lead to J1939Rm, each with the same application-flag and DLC limit;
        // for example 0x18EA00FF reduces to 0x0EA0000.
        if ((dbCanFrame.ID & 0x3FF0000) == 0x0EA0000)
        {
          // illegal combination of attributes
          if (values.AppBotschaft || values.ApplMessage || (dbCanFrame.DLC > 8)) return MessageType.Err;
          return MessageType.J1939Rm;
        }
        else if ((dbCanFrame.ID & 0x3FF0000) == 0x0E80000)
        {
          // illegal combination of attributes
          if (values.AppBotschaft || values.ApplMessage || (dbCanFrame.DLC > 8)) return MessageType.Err;
          return MessageType.J1939Rm;
        }
        else if ((dbCanFrame.ID & 0x3FF0000) == 0x0C90000)
        {
          // illegal combination of attributes
          if (values.AppBotschaft || values.ApplMessage || (dbCanFrame.DLC > 8)) return MessageType.Err;
          return MessageType.J1939Rm;
        }
      }

      // Consulted only after every fixed identifier range above has failed to match.
      if (IsExtCANIdentifier && hasJ1939DcmPgn(dbCanFrame.ID))
      {
        return MessageType.J1939Dcm;
      }

      // Extended frames whose bits 24 and 25 are not both set count as J1939 data: 0x18FEF100
      // masked with 0x3000000 gives 0, while 0x1BFEF100 gives 0x3000000 and drops to the standard
      // checks below.
      if (IsExtCANIdentifier && ((dbCanFrame.ID & 0x3000000) != 0x3000000))
      {
        // In this branch multiplexing takes precedence over the application flags.
        if (dbCanFrame.MultiplexorSignals.Count > 0) return MessageType.Mx;
        if (!values.AppBotschaft && !values.ApplMessage) return MessageType.SigJ1939;
        return MessageType.ApplJ1939;
      }

      // Standard frames, and extended frames excluded above, carry plain signals unless an
      // application flag is set.
      if (!values.AppBotschaft && !values.ApplMessage)
      {
        if (dbCanFrame.MultiplexorSignals.Count > 0) return MessageType.Mx;
        return MessageType.Sig;
      }

      // Any frame that reaches this point has AppBotschaft or ApplMessage set.
      return MessageType.Appl;
    }

    /// <summary>
    /// All four generic send-type hooks return the No value whatever their input; the send type for
    /// this format is carried in the DB-specific fields filled through getMsgSendTypeDB and
    /// getSigSendTypeDB.
    /// </summary>
    protected override MsgSendType getMsgSendType(COM.IAttributeDefinition definition)
    {
      return MsgSendType.NoMsgSendType;
    }
    protected override MsgSendType getMsgSendType(long msgSendTypeIndex)
    {
      return MsgSendType.NoMsgSendType;
    }
    protected override SigSendType getSigSendType(COM.IAttributeDefinition definition)
    {
      return SigSendType.NoSigSendType;
    }
    protected override SigSendType getSigSendType(long sigSendTypeIndex)
    {
      return SigSendType.NoSigSendType;
    }

    /// <summary>
    /// Maps a definition's default enum label to MsgSendTypeDB by exact, case-sensitive match. Both
    /// an empty label and none give none; any other unknown label is reported through
    /// writeErrorUnknownDefaultValue and also yields none, so construction continues.
    /// </summary>
    protected MsgSendTypeDB getMsgSendTypeDB(COM.IAttributeDefinition definition)
    {
      string defaultEnum = getDefaultEnum(definition);

      #region Database interface patterns

      // begin patternblock:db-MsgSendTypeDb
      switch (defaultEnum)
      {
        case "":
          return MsgSendTypeDB.none;
        case "cyclicX":
          return MsgSendTypeDB.cyclicX;
        case "spontanX":
          return MsgSendTypeDB.spontanX;
        case "cyclicIfActiveX":
          return MsgSendTypeDB.cyclicIfActiveX;
        case "spontanWithDelay":
          return MsgSendTypeDB.spontanWithDelay;
        case "cyclicAndSpontanX":
          return MsgSendTypeDB.cyclicAndSpontanX;
        case "cyclicAndSpontanWithDelay":
          return MsgSendTypeDB.cyclicAndSpontanWithDelay;
        case "spontanWithRepitition":
          return MsgSendTypeDB.spontanWithRepitition;
        case "cyclicIfActiveAndSpontanWD":
          return MsgSendTypeDB.cyclicIfActiveAndSpontanWD;
        case "cyclicIfActiveFast":
          return MsgSendTypeDB.cyclicIfActiveFast;
        case "cyclicWithRepeatOnDemand":
          return MsgSendTypeDB.cyclicWithRepeatOnDemand;
        case "none":
          return MsgSendTypeDB.none;
      }
      // end patternblock

      #endregion

      writeErrorUnknownDefaultValue(definition.Name, defaultEnum);

      return MsgSendTypeDB.none;
    }
    /// <summary>
    /// Maps an enum index by position, following the same label order as the string overload
    /// without the empty label. Negative or larger indices yield none with no report.
    /// </summary>
    protected MsgSendTypeDB getMsgSendTypeDB(long msgSendTypeIndex)
    {
      #region Database interface patterns

      // begin patternblock:db-MsgSendTypeDb
      switch (msgSendTypeIndex)
      {
        case 0:
          return MsgSendTypeDB.cyclicX;
        case 1:
          return MsgSendTypeDB.spontanX;
        case 2:
          return MsgSendTypeDB.cyclicIfActiveX;
        case 3:
          return MsgSendTypeDB.spontanWithDelay;
        case 4:
          return MsgSendTypeDB.cyclicAndSpontanX;
        case 5:
          return MsgSendTypeDB.cyclicAndSpontanWithDelay;
        case 6:
          return MsgSendTypeDB.spontanWithRepitition;
        case 7:
          return MsgSendTypeDB.cyclicIfActiveAndSpontanWD;
        case 8:
          return MsgSendTypeDB.cyclicIfActiveFast;
        case 9:
          return MsgSendTypeDB.cyclicWithRepeatOnDemand;
        case 10:
          return MsgSendTypeDB.none;
          // end patternblock
      }

      #endregion

      return MsgSendTypeDB.none;
    }

    /// <summary>
    /// Signal counterpart of the label mapping, with the same labels, the same empty-label handling
    /// and the same report for unknown labels.
    /// </summary>
    protected SigSendTypeDB getSigSendTypeDB(COM.IAttributeDefinition definition)
    {
      string defaultEnum = getDefaultEnum(definition);

      #region Database interface patterns

      // begin patternblock:db-SigSendTypeDb
      switch (defaultEnum)
      {
        case "":
          return SigSendTypeDB.none;
        case "cyclicX":
          return SigSendTypeDB.cyclicX;
        case "spontanX":
          return SigSendTypeDB.spontanX;
        case "cyclicIfActiveX":
          return SigSendTypeDB.cyclicIfActiveX;
        case "spontanWithDelay":
          return SigSendTypeDB.spontanWithDelay;
        case "cyclicAndSpontanX":
          return SigSendTypeDB.cyclicAndSpontanX;
        case "cyclicAndSpontanWithDelay":
          return SigSendTypeDB.cyclicAndSpontanWithDelay;
        case "spontanWithRepitition":
          return SigSendTypeDB.spontanWithRepitition;
        case "cyclicIfActiveAndSpontanWD":
          return SigSendTypeDB.cyclicIfActiveAndSpontanWD;
        case "cyclicIfActiveFast":
          return SigSendTypeDB.cyclicIfActiveFast;
        case "cyclicWithRepeatOnDemand":
          return SigSendTypeDB.cyclicWithRepeatOnDemand;
        case "none":
          return SigSendTypeDB.none;
      }
      // end patternblock

      #endregion

      writeErrorUnknownDefaultValue(definition.Name, defaultEnum);

      return SigSendTypeDB.none;
    }
    /// <summary>
    /// Signal counterpart of the numeric mapping; for example index 2 gives cyclicIfActiveX and
    /// index 11 gives none.
    /// </summary>
    protected SigSendTypeDB getSigSendTypeDB(long sigSendTypeIndex)
    {
      #region Database interface patterns

      // begin patternblock:db-SigSendTypeDb
      switch (sigSendTypeIndex)
      {
        case 0:
          return SigSendTypeDB.cyclicX;
        case 1:
          return SigSendTypeDB.spontanX;
        case 2:
          return SigSendTypeDB.cyclicIfActiveX;
        case 3:
          return SigSendTypeDB.spontanWithDelay;
        case 4:
          return SigSendTypeDB.cyclicAndSpontanX;
        case 5:
          return SigSendTypeDB.cyclicAndSpontanWithDelay;
        case 6:
          return SigSendTypeDB.spontanWithRepitition;
        case 7:
          return SigSendTypeDB.cyclicIfActiveAndSpontanWD;
        case 8:
          return SigSendTypeDB.cyclicIfActiveFast;
        case 9:
          return SigSendTypeDB.cyclicWithRepeatOnDemand;
        case 10:
          return SigSendTypeDB.none;
          // end patternblock
      }

      #endregion

      return SigSendTypeDB.none;
    }

    /// <summary>
    /// Indices 11 to 14 inclusive become NoFunction for this format; every other index, negative
    /// ones included, is resolved by the base mapping.
    /// </summary>
    protected override SigFuncType getSigFuncType(long sigFuncTypeIndex)
    {
      if (sigFuncTypeIndex <= 14 && sigFuncTypeIndex >= 11)
        return SigFuncType.NoFunction;

      return base.getSigFuncType(sigFuncTypeIndex);
    }

    #endregion
  }


  /// <summary>
  /// Class to manage command line options with their values
  /// </summary>
  class CommandLineOptions
  {
    /// <summary>
    /// Flags start false and are only ever set to true, so a flag given on the command line cannot
    /// be cleared by the configuration file; error likewise stays set once raised.
    /// </summary>
    bool error;
    bool help;
    bool log;
    bool adoptname;
    bool extract;
    /// <summary>
    /// An empty release and a null version mean the option was not given; release becomes 40
    /// without an option only when the found configuration file is blank.
    /// </summary>
    string release = "";
    long? version = null;
    bool ports;
    string output = "";
    readonly List<string> input = new List<string>();


    /// <summary>
    /// Picks at most one configuration file, trying in order an explicit .config path as first
    /// argument, a directory given as first argument, the executable's directory, and a bin
    /// directory three levels above it. The first two cases blank args[0] in the caller's array, so
    /// setOptions skips it instead of taking it as an input.
    /// </summary>
    public CommandLineOptions(string[] args)
    {
      // read configuration file, if any
      System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
      // The entry assembly's location is the base for the last two search steps.
      System.IO.FileInfo info = new System.IO.FileInfo(assembly.Location);
      string path = info.DirectoryName;
      string pathCfg = "";

      // read default configuration file
      if (args.Length >= 1 && args[0].EndsWith(".config") && System.IO.File.Exists(args[0]))
      {
        // - possibility 1: first command line argument is the path to an existing configuration file
        pathCfg = args[0];
        args[0] = "";
      }
      else if (args.Length >= 1 && System.IO.Directory.Exists(args[0]) && System.IO.File.Exists(System.IO.Path.Combine(args[0], "LegacyDb2SystemDescrConverter.config")))
      {
        // - possibility 2: first command line argument is the path to a directory, that contains a configuration file
        pathCfg = System.IO.Path.Combine(args[0], "LegacyDb2SystemDescrConverter.config");
        args[0] = "";
      }
      else if (System.IO.File.Exists(System.IO.Path.Combine(path, "LegacyDb2SystemDescrConverter.config")))
      {
        // - possibility 3: the local directory
        pathCfg = System.IO.Path.Combine(path, "LegacyDb2SystemDescrConverter.config");

      }
      else if (System.IO.File.Exists(System.IO.Path.Combine(path, "..", "..", "..", "bin", "LegacyDb2SystemDescrConverter.config")))
      {
        // - possibility 4: 'bin' directory three levels above (development only)
        pathCfg = System.IO.Path.Combine(path, "..", "..", "..", "bin", "LegacyDb2SystemDescrConverter.config");
      }

      // Arguments are applied before the file contents, so file values for release, version and
      // output replace command line values, and file inputs are appended after command line
      // inputs.
      setOptions(args);

      // update with options from the config file
      if (pathCfg != "")
      {
        System.IO.StreamReader reader = System.IO.File.OpenText(pathCfg);
        string setting = "";
        string content;
        // All lines are joined with single blanks into one string, so an option and its value may
        // sit on separate lines; the lines -o and out.arxml become -o out.arxml.
        while ((content = reader.ReadLine()) != null)
        {
          // In order to be able to separate with space a list of values belonging to one option,
          // substitute the line breaks by blanks.

          if (setting != "") setting += ' ';
          setting += content;
        }

        // A file holding only whitespace sets release to 40 and returns at once, replacing any
        // release given on the command line.
        if (setting.Trim() == "")
        {
          release = "40";
          return;
        }

        GenTool_CsAsrSystemDesc.Logging.VConsole.WriteInfo("Options file: {0}", setting);

        char[] separators = { ' ' };
        // Splitting on single blanks yields empty tokens for repeated blanks, which setOptions
        // ignores. Tokens beginning with # are ignored one by one, so the following words of that
        // line are parsed normally.
        string[] settings = setting.Split(separators);
        setOptions(settings);
      }
    }


    #region Properties

    public bool Error
    {
      get { return error; }
    }
    public bool Help
    {
      get { return help; }
    }
    public bool Log
    {
      get { return log; }
    }
    public bool AdoptName
    {
      get { return adoptname; }
    }
    public bool Extract
    {
      get { return extract; }
    }
    public string Release
    {
      get { return release; }
    }
    public long? Version
    {
      get { return version; }
    }
    public bool Ports
    {
      get { return ports; }
    }
    public string Output
    {
      get { return output; }
    }
    /// <summary>
    /// Returns the live list, so additions by the caller show up in later reads.
    /// </summary>
    public List<string> Input
    {
      get { return input; }
    }

    #endregion


    /// <summary>
    /// Tokens are read left to right, carrying one pending option: after -r, -v or -o, or their
    /// slash forms, the next token is taken as the parameter whatever it looks like. For example -r
    /// 41 in.dbc sets release 41 and adds in.dbc, while -release 41 reports release as lacking an
    /// argument and then adds 41 as an input.
    /// </summary>
    void setOptions(IEnumerable<string> args)
    {
      string option = "";
      foreach (string element in args)
      {
        if (option != "")
        {
          setOption(option, element.Trim());
          option = "";
          continue;
        }

        // The long form takes its value after an equals sign in the same token, as in
        // --release=42; without one the parameter is empty, so a bare --release is an error.
        if (element.StartsWith("--"))
        {
          int idx = element.IndexOf("=");
          if (idx < 0)
            setOption(element.Substring(2).Trim(), "");
          else
            setOption(element.Substring(2, idx - 2).Trim(), element.Substring(idx + 1).Trim());
        }
        else if (element.StartsWith("-") || element.StartsWith("/"))
        {
          // Short forms accept either a dash or a slash prefix; only r, v and o wait for a
          // separate value token.
          option = element.Substring(1).Trim();
          if (option != "r" && option != "v" && option != "o")
          {
            setOption(option, "");
            option = "";
          }
        }
        else if (element != "" && !element.StartsWith("#"))
        {
          // Any other non-empty token not starting with # is an input name, kept in order of
          // appearance.
          input.Add(element.Trim());
        }
      }

      // An r, v or o left pending at the end has no value and is reported as missing its argument.
      if (option != "")
      {
        setOption(option, "");
        option = "";
      }
    }


    /// <summary>
    /// Errors are logged and latched in error, but parsing continues, so several problems can be
    /// reported in one run and a later valid value is still stored.
    /// </summary>
    void setOption(string option, string param)
    {
      switch (option)
      {
        // standard options
        case "?":
        case "h":
        case "help":
          // Flag options reject any parameter, which only the long form with a value can supply,
          // for example --help=yes.
          if (param != "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires no argument", option);
            error = true;
            break;
          }
          help = true;
          break;
        case "l":
        case "log":
          if (param != "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires no argument", option);
            error = true;
            break;
          }
          log = true;
          break;
        case "a":
        case "adoptname":
          if (param != "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires no argument", option);
            error = true;
            break;
          }
          adoptname = true;
          break;
        case "e":
        case "extract":
          if (param != "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires no argument", option);
            error = true;
            break;
          }
          extract = true;
          break;
        case "r":
        case "release":
          // An empty parameter comes from a bare --release, from --release=, from a trailing -r,
          // or from an empty token after -r, as when a file line reads -r followed by two blanks
          // and 41; the 41 then becomes an input.
          if (param == "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires an argument", option);
            error = true;
            break;
          }
          // Only the listed release strings are accepted, compared exactly, so 040 or 4.0 are
          // rejected.
          if ((param != "31") && (param != "32") && (param != "40") && (param != "41") && (param != "42")
            && (param != "00042") && (param != "00043"))
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' has illegal argument '{1}'", option, param);
            error = true;
            break;
          }
          release = param;
          break;
        case "v":
        case "version":
          if (param == "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires an argument", option);
            error = true;
            break;
          }
          // Any value long.TryParse accepts is taken, including negative numbers.
          long lngVersion;
          if (!long.TryParse(param, out lngVersion))
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' has illegal argument '{1}'", option, param);
            error = true;
            break;
          }
          version = lngVersion;
          break;
        case "p":
        case "ports":
          if (param != "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires no argument", option);
            error = true;
            break;
          }
          ports = true;
          break;
        case "o":
        case "output":
          if (param == "")
          {
            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Command line option '{0}' requires an argument", option);
            error = true;
            break;
          }
          // Output is stored exactly as given; no path check happens here.
          output = param;
          break;
        // unknown options
        default:
          // Option names are matched case-sensitively, so -H or --Help land here and set the error
          // flag.
          GenTool_CsAsrSystemDesc.Logging.VConsole.WriteError("Unknown command line option '{0}'", option);
          error = true;
          break;
      }
    }
  }
}
