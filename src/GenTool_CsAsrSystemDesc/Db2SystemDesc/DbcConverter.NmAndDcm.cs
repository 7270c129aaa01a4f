/*
 * Copies network-management and diagnostic settings from a CAN bus's DBC attributes onto the
 * AUTOSAR model: the CAN cluster, each ECU's communication connector and the diagnostic PDUs. Both
 * methods read attribute values through `attributes.GetValues` and map each bus node to an ECU
 * instance and its "CN_" + cluster connector. Under AR32 this is the CAN connector, otherwise the
 * generic one, and nodes lacking either are skipped. SetCanNmAttributes judges each node by
 * counting the NM PDUs already in `arSystemManager.NmPdus` that list its connector, so those PDUs
 * and their connector links must exist before it runs. SetDcmAttributes splits diagnostic
 * connection IDs into TP source and target addresses, and derives each connector's TP address from
 * the CAN IDs of its transmitted frames.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
 using System;
 using System.Linq;

 using Logging   = GenTool_CsAsrSystemDesc.Logging;

 using ArDb      = GenTool_CsAsrSystemDesc.Model;
 using XtDb      = GenTool_CsAsrSystemDesc.DbExtension;

 using Vector.COMdbLib;

 #region DBC specific converter class


 internal partial class DbcConverter : Converter
 {


  /// <summary>
  /// Sets cluster-wide NM values first, then the per-node NM address, timing and node type. It
  /// reports rule breaks through the console logger instead of throwing, so conversion goes on
  /// after an error.
  /// </summary>
  public virtual void SetCanNmAttributes
  (
   ICANBus dbCanBus, ArDb.ICanCluster arCanCluster,
   XtDb.ISystemManager xtSystemManager,
   ArDb.SystemManager arSystemManager
  )
  {
   var dbcAttributes  = attributes.GetValues(dbCanBus);

   // The resolved type can be replaced below. An unrecognised non-empty name other than "None"
   // falls back to NmAsr. Otherwise any of the four listed NWMTyp values forces OSEK, even over a
   // recognised name.
   NmType nmType      = getNmType(dbcAttributes.NmType);

   if 
   (
    ( dbcAttributes.NmType != "" ) &&
    ( dbcAttributes.NmType != "None" ) &&
    ( nmType == NmType.Unknown )
   )
   {
    Logging.VConsole.WriteWarning("CAN network {0} has unknown NM type '{1}'", arCanCluster.ShortName, dbcAttributes.NmType);
    Logging.VConsole.AppndWarning("NM type 'NmAsr' is taken instead");
    nmType = NmType.NmAsr;
   }
   else if 
   (
    ( dbcAttributes.NWMTyp == NWMTyp.TELBEVO_OSEK ) ||
    ( dbcAttributes.NWMTyp == NWMTyp.IXVIVAN_OSEK ) ||
    ( dbcAttributes.NWMTyp == NWMTyp.PAG_OSEK ) ||
    ( dbcAttributes.NWMTyp == NWMTyp.DBAG_OSEK )
   )
   {
    nmType = NmType.OSEK;
   }

   // Only positive values count. When several base-address attributes are set, the later check
   // wins, so the order of priority is NmAsr, NWMBasisadresse, Nmh, then Nm. Message count and the
   // timers below follow the same last-positive-wins pattern.
   if (dbcAttributes.NmBaseAddress.HasValue && dbcAttributes.NmBaseAddress.Value > 0)
   {
    arCanCluster.NmBaseAddress = dbcAttributes.NmBaseAddress.Value;
   }

   if (dbcAttributes.NmhBaseAddress.HasValue && dbcAttributes.NmhBaseAddress.Value > 0)
   {
    arCanCluster.NmBaseAddress = dbcAttributes.NmhBaseAddress.Value;
   }

   if (dbcAttributes.NWMBasisadresse.HasValue && dbcAttributes.NWMBasisadresse.Value > 0)
   {
    arCanCluster.NmBaseAddress = dbcAttributes.NWMBasisadresse.Value;
   }

   if (dbcAttributes.NmAsrBaseAddress.HasValue && dbcAttributes.NmAsrBaseAddress.Value > 0)
   {
    arCanCluster.NmBaseAddress = dbcAttributes.NmAsrBaseAddress.Value;
   }

   if (dbcAttributes.NmMessageCount.HasValue && dbcAttributes.NmMessageCount.Value > 0)
   {
    arCanCluster.NmMessageCount = dbcAttributes.NmMessageCount.Value;
   }

   if (dbcAttributes.NmhMessageCount.HasValue && dbcAttributes.NmhMessageCount.Value > 0)
   {
    arCanCluster.NmMessageCount = dbcAttributes.NmhMessageCount.Value;
   }

   if (dbcAttributes.NmAsrMessageCount.HasValue && dbcAttributes.NmAsrMessageCount.Value > 0)
   {
    arCanCluster.NmMessageCount = dbcAttributes.NmAsrMessageCount.Value;
   }

   if (dbcAttributes.NmAsrRepeatMessageTime.HasValue && dbcAttributes.NmAsrRepeatMessageTime.Value > 0)
   {
    // Dividing by 1000.0 scales the attribute value, so 1500 becomes 1.5. The other timers use the
    // same division.
    arCanCluster.NmRepeatMessageStateTime = dbcAttributes.NmAsrRepeatMessageTime.Value / 1000.0;
   }

   if (dbcAttributes.NmhTimeoutTimer.HasValue && dbcAttributes.NmhTimeoutTimer.Value > 0)
   {
    arCanCluster.NmTimeoutTime = dbcAttributes.NmhTimeoutTimer.Value / 1000.0;
   }

   if (dbcAttributes.NmAsrTimeoutTime.HasValue && dbcAttributes.NmAsrTimeoutTime.Value > 0)
   {
    arCanCluster.NmTimeoutTime = dbcAttributes.NmAsrTimeoutTime.Value / 1000.0;
   }

   if (dbcAttributes.NmhWaitBusSleepTimer.HasValue && dbcAttributes.NmhWaitBusSleepTimer.Value > 0)
   {
    arCanCluster.NmWaitBusSleepTime = dbcAttributes.NmhWaitBusSleepTimer.Value / 1000.0;
   }

   if (dbcAttributes.NmAsrWaitBusSleepTime.HasValue && dbcAttributes.NmAsrWaitBusSleepTime.Value > 0)
   {
    arCanCluster.NmWaitBusSleepTime = dbcAttributes.NmAsrWaitBusSleepTime.Value / 1000.0;
   }

   if (dbcAttributes.NmAsrCanMsgCycleTime.HasValue && dbcAttributes.NmAsrCanMsgCycleTime.Value > 0)
   {
    arCanCluster.NmMsgCycleTime = dbcAttributes.NmAsrCanMsgCycleTime.Value / 1000.0;
   }

   // These are the cluster's values, whether set just above or already present. With base 0x400
   // and count 64, the range is 0x400 to 0x43F.
   if (arCanCluster.NmBaseAddress.HasValue && arCanCluster.NmMessageCount.HasValue)
   {
    arCanCluster.NmLowerCanID = arCanCluster.NmBaseAddress.Value;
    arCanCluster.NmUpperCanID = arCanCluster.NmBaseAddress.Value + arCanCluster.NmMessageCount.Value - 1;
   }

   foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
   {
    string               ecuName  = getNodeName(dbCanNode, xtSystemManager);
    ArDb.IEcuInstance    arEcu    = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);

    if (arEcu == null)
    {
     continue;
    }

    var                 dbcNode   = attributes.GetValues(dbCanNode);

    // This name must match the one used when the ECU connectors were created, or every node is
    // skipped.
    string              ccShortName  = "CN_" + arCanCluster.ShortName;
    ArDb.ICommunicationConnector  ccAr;
    if (arSystemManager.AR32)
    {
     ccAr      = arEcu.GetCanCommunicationConnector(ccShortName);
    }
    else
    {
     ccAr      = arEcu.GetCommunicationConnector(ccShortName);
    }

    if (ccAr == null)
    {
     /* no error if null, because the */
     /* task converting the ECUs does exactly the same */
     continue;
    }

    int                 msgRxCount  = 0;
    int                 msgTxCount  = 0;

    // Counts the NM PDUs that this connector receives and sends. A PDU can count toward both.
    foreach (ArDb.INmPdu arCanNmMsg in arSystemManager.NmPdus)
    {
     if (arCanNmMsg.ContainsRxCommunicationConnector(ccAr))
     {
      msgRxCount++;
     }

     if (arCanNmMsg.ContainsTxCommunicationConnector(ccAr))
     {
      msgTxCount++;
     }
    }

    // A node flagged by none of the four NM attributes has its node type cleared. It is still
    // checked for NM traffic and is then skipped.
    if 
    (
     ( dbcNode.NmAsrNode == false ) && 
     ( dbcNode.NmNode == false ) &&
     ( dbcNode.NmhNode == false ) &&
     ( dbcNode.NWMKnoten == false )
    )
    {
     ccAr.NmNodeType      = null;

     if (msgRxCount > 0)
     {
      Logging.VConsole.WriteError("ECU {0} without NM is receiving {1:D} NM messages", ecuName, msgRxCount); 
     }

     if (msgTxCount > 0)
     {
      Logging.VConsole.WriteError("ECU {0} without NM is sending {1:D} NM messages", ecuName, msgTxCount); 
     }

     continue;
    }

    // Later sources overwrite earlier ones, so NWMStationsadresse wins over NmStationAddress,
    // which wins over NmAsrNodeIdentifier. For Ralretor Class C slaves, the address taken from the
    // sent PDU further down replaces all of these.
    if (dbcNode.NmAsrNodeIdentifier.HasValue)
    {
     ccAr.NmAddress      = dbcNode.NmAsrNodeIdentifier.Value;
    }

    if (dbcNode.NmStationAddress.HasValue)
    {
     ccAr.NmAddress      = dbcNode.NmStationAddress.Value;
    }

    if (dbcNode.NWMStationsadresse.HasValue)
    {
     ccAr.NmAddress      = dbcNode.NWMStationsadresse.Value;
    }

    // Under AR32 the offset and reduced time go on the CAN controller, and a connector without one
    // skips the rest of the node, node type included. Otherwise they go on the ECU instance.
    if (arSystemManager.AR32)
    {
     if (!(ccAr.CommController is ArDb.ICanCommunicationController))
     {
      continue;
     }

     ArDb.ICanCommunicationController ccCAr = (ArDb.ICanCommunicationController) ccAr.CommController;

     // A cycle offset is taken only when the cluster has a positive cycle time, and an offset of
     // zero is still applied.
     if 
     (
      ( dbcNode.NmAsrCanMsgCycleOffset.HasValue ) && 
      ( dbcAttributes.NmAsrCanMsgCycleTime.HasValue ) && 
      ( dbcAttributes.NmAsrCanMsgCycleTime.Value > 0 )
     )
     {
      ccCAr.NmMsgCycleOffset = dbcNode.NmAsrCanMsgCycleOffset.Value / 1000.0;
     }

     if 
     (
      ( dbcNode.NmAsrCanMsgReducedTime.HasValue ) &&
      ( dbcNode.NmAsrCanMsgReducedTime.Value > 0 )
     )
     {
      ccCAr.NmMsgReducedTime = dbcNode.NmAsrCanMsgReducedTime.Value / 1000.0;
     }
    }
    else
    {
     if 
     (
      ( dbcNode.NmAsrCanMsgCycleOffset.HasValue ) && 
      ( dbcAttributes.NmAsrCanMsgCycleTime.HasValue ) && 
      ( dbcAttributes.NmAsrCanMsgCycleTime.Value > 0 )
     )
     {
      arEcu.NmMsgCycleOffset = dbcNode.NmAsrCanMsgCycleOffset.Value / 1000.0;
     }

     if 
     (
      ( dbcNode.NmAsrCanMsgReducedTime.HasValue ) &&
      ( dbcNode.NmAsrCanMsgReducedTime.Value > 0 )
     )
     {
      arEcu.NmMsgReducedTime = dbcNode.NmAsrCanMsgReducedTime.Value / 1000.0;
     }
    }


    // Unknown counts here too, so a bus with no NM type name and no matching NWMTyp ends up as
    // CanNm. Any type not handled by the three branches leaves the node type as it was.
    if 
    ( 
       ( nmType == NmType.NmAsr ) ||
        ( nmType == NmType.OSEK ) ||
       ( nmType == NmType.NmStMgr ) ||
       ( nmType == NmType.GMLAN ) ||
       ( nmType == NmType.TELBEVONmHigh ) || 
       ( nmType == NmType.Unknown ) 
    )
    {
     ccAr.NmNodeType = nmType == NmType.NmStMgr ? ArDb.NmNodeType.NmStMgrNoSleep :
                       (nmType == NmType.OSEK) ? ArDb.NmNodeType.OsekNm : 
                       ArDb.NmNodeType.CanNm;

     if ((msgTxCount != 0) && (msgTxCount > 1))
     {
      Logging.VConsole.WriteError("ECU {0} is sending {1:D} NM messages", ecuName, msgTxCount); 
      Logging.VConsole.AppndError("ECUs with NM must send exactly one NM message"); 
     }
    }
    else if ( nmType == NmType.RalretorClassB )
    {
     // Maps the node's NWM role to a Class B type. Any role other than Master, Slave15 or Slave30
     // gives null, which disables NM for the node.
     ccAr.NmNodeType = 
     (
      ( dbcNode.NwmNodeType == NmNodeType.Master ) ? ArDb.NmNodeType.NmRalretorBMaster : 
      ( ( dbcNode.NwmNodeType == NmNodeType.Slave15 ) ? ArDb.NmNodeType.NmRalretorBSlave15 :
        ( ( dbcNode.NwmNodeType == NmNodeType.Slave30 ) ? ArDb.NmNodeType.NmRalretorBSlave30 : 
          ( new ArDb.NmNodeType?() ) ) )
     );

     // A node without a role is reported only if it transmits NM PDUs. Otherwise these rules are
     // checked: it must receive at least one PDU, slaves exactly one, and it must send exactly
     // one.
     if (ccAr.NmNodeType == null)
     {
      if (msgTxCount != 0)
      {
       Logging.VConsole.WriteError("ECU {0} has no Ralretor Class B NM type defined", ecuName);
       Logging.VConsole.AppndError("Ralretor Class B NM will not be available");
      }
     }
     else
     {
      if (msgRxCount == 0)
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class B NM is receiving no NM messages", ecuName);
       Logging.VConsole.AppndError("ECUs with Ralretor Class B NM must receive one or more NM messages");
      }
      else if ((msgRxCount > 1) && ((ccAr.NmNodeType == ArDb.NmNodeType.NmRalretorBSlave15) || (ccAr.NmNodeType == ArDb.NmNodeType.NmRalretorBSlave30)))
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class B Slave NM is receiving {1:D} NM messages", ecuName, msgRxCount);
       Logging.VConsole.AppndError("ECUs with Ralretor Class B Slave NM must receive exactly one NM message from a Master ECU");
      }

      if (msgTxCount == 0)
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class B NM is sending no NM messages", ecuName);
       Logging.VConsole.AppndError("ECUs with Ralretor Class B NM must send exactly one NM message");
      }
      else if (msgTxCount > 1)
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class B NM is sending {1:D} NM messages", ecuName, msgTxCount);
       Logging.VConsole.AppndError("ECUs with Ralretor Class B NM must send exactly one NM message");
      }
     }
    }
    else if ( nmType == NmType.RalretorClassC )
    {
     // Unlike Class B, both slave roles map to the single Class C slave type.
     ccAr.NmNodeType = 
     (
      ( dbcNode.NwmNodeType == NmNodeType.Master ) ? ArDb.NmNodeType.NmRalretorCMaster :
      ( ( dbcNode.NwmNodeType == NmNodeType.Slave15 ) ? ArDb.NmNodeType.NmRalretorCSlave :
        ( ( dbcNode.NwmNodeType == NmNodeType.Slave30 ) ? ArDb.NmNodeType.NmRalretorCSlave : 
          ( new ArDb.NmNodeType?() ) ) )
     );

     if (ccAr.NmNodeType == null)
     {
      if (msgTxCount != 0)
      {
       Logging.VConsole.WriteError("ECU {0} has no Ralretor Class C NM type defined", ecuName);
       Logging.VConsole.AppndError("Ralretor Class C NM will not be available");
      }
     }
     else
     {
      if (msgRxCount == 0)
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class C NM is receiving no NM messages", ecuName);
       Logging.VConsole.AppndError("ECUs with Ralretor Class C NM must receive one or more NM messages");
      }
      else if ((msgRxCount > 1) && (ccAr.NmNodeType == ArDb.NmNodeType.NmRalretorCSlave))
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class C Slave NM is receiving {1:D} NM messages", ecuName, msgRxCount);
       Logging.VConsole.AppndError("ECUs with Ralretor Class C Slave NM must receive exactly one NM message from a Master ECU");
      }

      if (msgTxCount == 0)
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class C NM is sending no NM messages", ecuName);
       Logging.VConsole.AppndError("ECUs with Ralretor Class C NM must send exactly one NM message");
      }
      else if (msgTxCount > 1)
      {
       Logging.VConsole.WriteError("ECU {0} with Ralretor Class C NM is sending {1:D} NM messages", ecuName, msgTxCount);
       Logging.VConsole.AppndError("ECUs with Ralretor Class C NM must send exactly one NM message");
      }
      else
      {
       // Reached only when exactly one NM PDU is sent, so this loop inspects that single PDU.
       // Length is compared in bits, with the logged byte count being Length / 8: a master needs
       // at least 48 (6 bytes) and a slave at least 24 (3 bytes).
       foreach (ArDb.INmPdu arCanNmMsg in arSystemManager.NmPdus)
       {
        if (arCanNmMsg.ContainsTxCommunicationConnector(ccAr))
        {
         if ((ccAr.NmNodeType == ArDb.NmNodeType.NmRalretorCMaster) && (ccAr.NmNodeType != null))
         {
          if (arCanNmMsg.Length < 48)
          {
           Logging.VConsole.WriteError("ECU {0} with Ralretor Class C Master NM is sending {1:D}-byte NM message {2}",
                                       ecuName, arCanNmMsg.Length / 8, arCanNmMsg.ShortName);
           Logging.VConsole.AppndError("ECUs with Ralretor Class C Master NM must send at least a 6-byte NM message");
          }
         }     
         else if ((ccAr.NmNodeType == ArDb.NmNodeType.NmRalretorCSlave) && (ccAr.NmNodeType != null))
         {
          if (arCanNmMsg.Length < 24)
          {
           Logging.VConsole.WriteError("ECU {0} with Ralretor Class C Slave NM is sending {1:D}-byte NM message {2}",
                                       ecuName, arCanNmMsg.Length / 8, arCanNmMsg.ShortName);
           Logging.VConsole.AppndError("ECUs with Ralretor Class C Slave NM must send at least a 3-byte NM message");
          }
          else
          {
           // A slave's NM address comes from the PDU and replaces the attribute-derived address
           // set earlier. A missing or zero value only causes a warning.
           ccAr.NmAddress = arCanNmMsg.NmAddress;

           if ((ccAr.NmAddress == null) || (ccAr.NmAddress == 0))
           {
            Logging.VConsole.WriteWarning("ECU {0} with Ralretor Class C Slave NM is sending NM message {1} without NM address data",
                                    ecuName, arCanNmMsg.ShortName);
            Logging.VConsole.AppndWarning("ECUs with Ralretor Class C Slave NM must send a NM message with defined WakeUpNodeAddress signal");
           }
          }
         }
        }
       }
      }
     }
    }
   }
  }  /* SetCanNmAttributes () */

  /// <summary>
  /// Runs two independent passes. The first fills connection IDs and TP addresses on diagnostic
  /// PDUs from frame attributes. The second, only when the bus has a nonzero TpBaseAddress, assigns
  /// each ECU connector a TP address from its sent frames.
  /// </summary>
  public virtual void SetDcmAttributes
  (
   ICANBus dbCanBus, ArDb.ICanCluster arCanCluster,
   XtDb.ISystemManager xtSystemManager,
   ArDb.SystemManager arSystemManager
  )
  {
   // Channel key used to look up the diagnostic PDU built for this cluster. It has to match the
   // key used when the PDUs were created.
   string arChannelId = "__" + arCanCluster.ShortName;
   foreach (ICANFrame dbCanMsg in dbCanBus.CANFrames)
   {
    var dbcMsg           = attributes.GetValues(dbCanMsg, null);
    MessageType msgType  = dbcMsg.MessageType;
    // Only the five diagnostic message types are processed. UUDT responses are included here but
    // not in the second pass.
    if 
    (
       ( msgType != MessageType.DcmPhysReq ) &&
       ( msgType != MessageType.DcmFuncReq ) &&
       ( msgType != MessageType.DcmBothReq ) &&
       ( msgType != MessageType.DcmPhysRsp ) &&
       ( msgType != MessageType.DcmUudtRsp )
    )
    {
     continue;
    }

    ArDb.IDcmIPdu arDiagMsg = arSystemManager.GetDcmIPdu(dbCanMsg.Name, arChannelId);

    // A missing PDU or a null or zero connection leaves the PDU untouched. A value of 1 to 255
    // sets only the ConnectionID.
    if (  ( arDiagMsg != null ) &&
          ( dbcMsg.DiagConnection != null ) &&
       ( dbcMsg.DiagConnection.Value != 0 ) )
    {
     arDiagMsg.ConnectionID = dbcMsg.DiagConnection.Value;

     // Values from 256 to 65535 carry two bytes. For requests the high byte is the source and the
     // low byte the target, and responses swap them. For example, 0x1234 as a request gives source
     // 0x12 and target 0x34.
     if
     (
        ( dbcMsg.DiagConnection.Value > 255 ) &&
        ( dbcMsg.DiagConnection.Value <= 65535 )
     )
     {
      arCanCluster.HasTpAddresses      = true;
      if 
      ( 
       ( msgType == MessageType.DcmPhysReq ) || 
       ( msgType == MessageType.DcmFuncReq ) || 
       ( msgType == MessageType.DcmBothReq ) 
      )
      {
       arDiagMsg.SourceTpAddress  = dbcMsg.DiagConnection.Value / 256;
       arDiagMsg.TargetTpAddress  = dbcMsg.DiagConnection.Value % 256;
      }
      else
      {
       arDiagMsg.SourceTpAddress  = dbcMsg.DiagConnection.Value % 256;
       arDiagMsg.TargetTpAddress  = dbcMsg.DiagConnection.Value / 256;
      }
     }
    }
   }
   {
    // Without a positive TP base address there is nothing to derive, and the cluster's TP flag
    // stays as the first pass left it.
    var aDbCanBus = attributes.GetValues(dbCanBus);
    if
    (
       ( aDbCanBus.TpBaseAddress.HasValue == false ) ||
       ( aDbCanBus.TpBaseAddress.Value == 0 )
    )
    {
     return;
    }
    arCanCluster.HasTpAddresses = true;

    foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
    {
     string               ecuName  = getNodeName(dbCanNode, xtSystemManager);
     ArDb.IEcuInstance    arEcu    = arSystemManager.GetEcuInstance(PACKAGE_ECU, ecuName);

     if (arEcu == null)
     {
      continue;
     }

     string              ccShortName  = "CN_" + arCanCluster.ShortName;
     ArDb.ICommunicationConnector ccAr;
     if (arSystemManager.AR32)
     {
      ccAr      = arEcu.GetCanCommunicationConnector(ccShortName);
     }
     else
     {
      ccAr      = arEcu.GetCommunicationConnector(ccShortName);
     }

     if (ccAr == null)
     {
      /* no error if null, because the      */
      /* task converting the ECUs does exactly the same     */
      continue;
     }

     // Scans only frames this node sends that have a diagnostic request or physical response type.
     foreach (ICANFrame canFr in dbCanNode.TxCANFrames)
     {
      MessageType msgType  = attributes.GetValues(canFr, null).MessageType;

      if ( 
       ( msgType != MessageType.DcmPhysReq ) && 
       ( msgType != MessageType.DcmFuncReq ) && 
       ( msgType != MessageType.DcmBothReq ) && 
       ( msgType != MessageType.DcmPhysRsp ) 
      )
      {
       continue;
      }

      // Clearing the top bit compares only the identifier bits against the base.
      long canCode = canFr.ID & 0x7FFFFFFF;

      // A frame belongs to the TP window when its ID lies in [base, base + 256). With base 0x600,
      // ID 0x612 gives TP address 0x12.
      if ((canCode >= aDbCanBus.TpBaseAddress.Value) &&
          (canCode <  aDbCanBus.TpBaseAddress.Value + 256))
      {
       long tpAddr = canCode - aDbCanBus.TpBaseAddress.Value;

       // The first matching frame sets the address and ends the scan. When the address is already
       // set, a match ends the scan, and a different in-window address moves on to the next frame,
       // so an existing address is never overwritten.
       if (ccAr.TpAddress == null)
       {
        ccAr.TpAddress = tpAddr;
        break;
       }
       else 
       {
        if (ccAr.TpAddress == tpAddr)
        {
         break;
        }
        else
        {
         continue;
        }
       }
      }
     }

    }
   }
  }
 }
 #endregion  /* DbcConverter class */

}
