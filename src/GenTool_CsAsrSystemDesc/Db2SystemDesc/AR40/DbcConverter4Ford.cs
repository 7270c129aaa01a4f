/*
 * Converts DBC CAN database content into the AUTOSAR 4 system model by overriding hooks of the
 * DbcConverter base class with rules for one OEM. Two frame attributes, the FrameRouting string
 * and the FrameGatewayId, decide whether a frame is sent by its own node. They also produce the
 * routing signature and direction written onto signal, user-defined and TP PDUs. Per-frame
 * transmit-condition flags are copied onto each signal IPDU and then turned into conditional
 * references in condition-specific PDU groups. Diagnostic OvTp PDUs get addresses decoded from
 * their CAN IDs, and the NM hooks are overridden as empty or gateway-dependent.
 */
using System;
using System.Globalization;
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;

// Database converter for Ford
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	class DbcConverter4Ford : DbcConverter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DbcConverter4Ford(DbcAttributes4Ford attributes)
			: base(GenTool_CsAsrSystemDesc.Model40.Oem.Ford, attributes)
		{
		}

		protected override bool sendByNode(DbcAttrCanFrame attrCanFrame)
		{
			// A frame counts as its own node's message only when FrameRouting is empty or "NONE"
			// and FrameGatewayId is absent or 0; a routing string or any non-zero gateway ID, even
			// a negative one, makes it false.
			return (attrCanFrame.FrameRouting == "" || attrCanFrame.FrameRouting == "NONE") && (!attrCanFrame.FrameGatewayId.HasValue || attrCanFrame.FrameGatewayId.Value == 0);
		}

		/// <summary>
		/// Set attributes for ISignalIPduRefConditional
		/// </summary>
		/// <param name="attrCanFrame"></param>
		/// <param name="arISignalIPdu"></param>
		protected override void setAttributes(DbcAttrCanFrame attrCanFrame, IISignalIPdu arISignalIPdu)
		{
			// These eight flags must be set before createISignalIPduRefConditionals runs, because
			// that method reads them back from the PDU to decide which condition groups receive a
			// reference.
			arISignalIPdu.TxConditionPlusBOn = attrCanFrame.GenMsgTxConditionPlusBOn;
			arISignalIPdu.TxConditionPlusBAOn = attrCanFrame.GenMsgTxConditionPlusBAOn;
			arISignalIPdu.TxConditionAccOn = attrCanFrame.GenMsgTxConditionAccOn;
			arISignalIPdu.TxConditionIg1On = attrCanFrame.GenMsgTxConditionIg1On;
			arISignalIPdu.TxConditionIg2On = attrCanFrame.GenMsgTxConditionIg2On;
			arISignalIPdu.TxConditionIgROn = attrCanFrame.GenMsgTxConditionIgROn;
			arISignalIPdu.TxConditionIgPOn = attrCanFrame.GenMsgTxConditionIgPOn;
			arISignalIPdu.TxConditionSpecialOn = attrCanFrame.GenMsgTxConditionSpecialOn;
		}

		public override void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, string clName, CommunicationDirection direction, IISignalIPdu arISignalIPdu, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
		{
			// The base references are created first; each enabled flag below then adds one more
			// conditional reference, so a PDU with three flags set appears in the base groups plus
			// three condition groups.
			base.createISignalIPduRefConditionals(arEcuInstance, clName, direction, arISignalIPdu, arSystemManager);

			if (arISignalIPdu.TxConditionPlusBOn)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_PlusBOn", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionPlusBAOn)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_PlusBAOn", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionAccOn)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_AccOn", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionIg1On)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_Ig1On", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionIg2On)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_Ig2On", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionIgROn)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_IgROn", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionIgPOn)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_IgPOn", arISignalIPdu, arSystemManager);
			}
			if (arISignalIPdu.TxConditionSpecialOn)
			{
				createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_SpecialOn", arISignalIPdu, arSystemManager);
			}
		}

		/// <summary>
		/// Create conditional IPDU group refs for Special messages
		/// </summary>
		/// <param name="arEcuInstance"></param>
		/// <param name="clName"></param>
		/// <param name="txCondition"></param>
		/// <param name="arISignalIPdu"></param>
		/// <param name="arSystemManager"></param>
		private void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, string clName, CommunicationDirection direction, string txCondition, IISignalIPdu arISignalIPdu, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
		{
			// Example: ECU short name "ECU1", cluster "HS", an outgoing direction and "_Ig1On"
			// give "ECU1_oHS_Tx_Ig1On"; any direction other than In takes the "_Tx" form.
			string canClusterGroupName = arEcuInstance.ShortName + "_o" + clName + (direction == CommunicationDirection.In ? "_Rx" : "_Tx")  + txCondition;

			IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, canClusterGroupName, direction, arSystemManager);
			// When no group of that name is found, no reference is created for this condition and
			// the PDU is skipped without error.
			if (arISignalIPduGroup == null)
			{
				return;
			}

			arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
		}

		/// <summary>
		/// Computes the routing signatures for signals and signal PDUs
		/// </summary>
		/// <param name="dbCanBus"></param>
		/// <param name="arCanCluster"></param>
		/// <param name="arSystemManager"></param>
		protected override void computeRoutingSignatures(ICANBus dbCanBus, GenTool_CsAsrSystemDesc.Model40.IAbstractCanCluster arCanCluster, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
		{
			// PDUs are looked up by frame name plus this "_o"+cluster suffix, and signals by
			// signal name within the PDU named "_o"+frame+suffix, so frame "F1" on cluster "HS"
			// gives PDU "_oF1_oHS".
			string systemSignalName = "_o" + arCanCluster.ShortName;

			foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
			{
				// Attributes are read here without a system manager, unlike SetDcmAttributes,
				// which passes one.
				DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame, null);
				// Frames of any message type other than Sig, Appl and Tp get no routing signature.
				MessageType mt = attrCanFrame.MessageType;
				string iSignalIPduName = "_o" + ((IStructDef)dbCanFrame).Name + systemSignalName;

				// only normal messages
				if (mt == MessageType.Sig)
				{
					GenTool_CsAsrSystemDesc.Model40.IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(((IStructDef)dbCanFrame).Name, systemSignalName);

					if (arISignalIPdu != null)
					{
						arISignalIPdu.RoutingSignature = getRoutingSignature(arCanCluster, dbCanFrame, attrCanFrame);
						arISignalIPdu.RoutingDirection = getRoutingDirection(attrCanFrame);

						// loop over all signals of the message
						foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
						{
							ISignal dbSignal = dbMappedSignal.Signal;
							if (dbSignal != null)
							{
								// Update signals get no routing signature; every other mapped
								// signal uses its own generated name as its signature.
								if (!isUpdateSignal(dbSignal))
								{
									string signalName = getSignalName(dbCanFrame, dbSignal);
									GenTool_CsAsrSystemDesc.Model40.IISignal arISignal = arSystemManager.GetISignal(signalName, iSignalIPduName);

									if (arISignal != null)
									{
										arISignal.RoutingSignature = signalName;
									}
								}
							}
						}
					}
				}
				else if (mt == MessageType.Appl)
				{
					GenTool_CsAsrSystemDesc.Model40.IUserDefinedPdu arUserDefinedPdu = arSystemManager.GetUserDefinedPdu(((IStructDef)dbCanFrame).Name, systemSignalName);
					if (arUserDefinedPdu != null)
					{
						arUserDefinedPdu.RoutingSignature = getRoutingSignature(arCanCluster, dbCanFrame, attrCanFrame);
						arUserDefinedPdu.RoutingDirection = getRoutingDirection(attrCanFrame);
					}
				}
				else if (mt == MessageType.Tp)
				{
					// TP frames are stored under the frame name with "_Tp" appended, so frame
					// "Diag" is looked up as "Diag_Tp".
					string tpNPduName = ((IStructDef)dbCanFrame).Name + "_Tp";
					GenTool_CsAsrSystemDesc.Model40.INPdu arNPdu = arSystemManager.GetNPdu(tpNPduName, systemSignalName);

					if (arNPdu != null)
					{
						arNPdu.RoutingSignature = getRoutingSignature(arCanCluster, dbCanFrame, attrCanFrame);
						arNPdu.RoutingDirection = getRoutingDirection(attrCanFrame);
					}
				}
			}
		}

		private static string getRoutingSignature(GenTool_CsAsrSystemDesc.Model40.IAbstractCanCluster arCanCluster, ICANFrame dbCanFrame, DbcAttrCanFrame attrCanFrame)
		{
			// Precedence: a routing string wins over a gateway ID, which in turn wins over the
			// plain CAN ID.
			if (attrCanFrame.FrameRouting != "" && attrCanFrame.FrameRouting != "NONE")
			{
				// routing
				string s = attrCanFrame.FrameRouting;
				string routingSignature = "";
				// Each ';'-terminated segment has the form name,0xHEX and becomes the hex ID
				// padded to at least four digits, then the name, then ';'. Segments lacking ",0x"
				// or with hex that does not parse are dropped.
				int index = s.IndexOf(';');
				while (index >= 0)
				{
					string path = s.Substring(0, index);
					s = s.Substring(index +1);
					int i = path.IndexOf(",0x");
					long targetId;
					if (i >= 0 && Int64.TryParse(path.Substring(i + 3), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out targetId))
					{
						routingSignature += targetId.ToString("X4");
						routingSignature += path.Substring(0, i);
						routingSignature += ';';
					}

					index = s.IndexOf(';');
				}

				// The text after the last ';' is the final segment and is added without a trailing
				// ';'. Example: "CAN1,0x12;CAN2,0x1A4" gives "0012CAN1;01A4CAN2"; with a trailing
				// ';' the final segment is empty, so the result keeps the ';'.
				int i1 = s.IndexOf(",0x");
				if (i1 < 0)
				{
					return routingSignature;
				}

				long finalId;
				if (!Int64.TryParse(s.Substring(i1 + 3), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out finalId))
				{
					return routingSignature;
				}

				routingSignature += finalId.ToString("X4");
				routingSignature += s.Substring(0, i1);

				return routingSignature;
			}

			// Example: gateway ID 0x25 on network "GW" gives "0025GW". Without routing or a
			// positive gateway ID, the CAN ID with bit 31 cleared is used, so ID 0x123 on cluster
			// "HS" gives "0123HS".
			if (attrCanFrame.FrameGatewayId.HasValue && attrCanFrame.FrameGatewayId.Value > 0)
			{
				// gateway pdu id
				return attrCanFrame.FrameGatewayId.Value.ToString("X4") + attrCanFrame.FrameGatewayNetwork;
			}

			// standard 11 or 29 bits
			return (((IFrameOrPDU)dbCanFrame).ID & 0x7FFFFFFF).ToString("X4") + arCanCluster.ShortName;
		}

		/// <summary>
		/// Gets the routing direction of a frame
		/// </summary>
		/// <param name="attrCanFrame"></param>
		/// <returns></returns>
		private static GenTool_CsAsrSystemDesc.Model40.RoutingDirection getRoutingDirection(DbcAttrCanFrame attrCanFrame)
		{
			// Frames that are routed or that carry a positive gateway ID are Target; all others,
			// including frames with a zero or negative gateway ID, are Source.
			if ((attrCanFrame.FrameRouting != "" && attrCanFrame.FrameRouting != "NONE") || (attrCanFrame.FrameGatewayId.HasValue && attrCanFrame.FrameGatewayId.Value > 0))
			{
				// routing or gateway pdu
				return GenTool_CsAsrSystemDesc.Model40.RoutingDirection.Target;
			}

			return GenTool_CsAsrSystemDesc.Model40.RoutingDirection.Source;
		}

		/// <summary>
		/// Create version informations PDUs for an ECU 
		/// </summary>
		/// <param name="dbCanBus"></param>
		/// <param name="arCanCluster"></param>
		/// <param name="xtSystemManager"></param>
		/// <param name="arSystemManager"></param>
		public void CreateVersionPdus(ICANBus dbCanBus, GenTool_CsAsrSystemDesc.Model40.IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
		{
			// Delegates entirely to the shared Version singleton and passes this converter along.
			Version.Instance.CreateVersionPdus(this, dbCanBus, arCanCluster, xtSystemManager, arSystemManager);
		}

		protected override bool adoptGenSigTimeoutTime()
		{
			return true;
		}

		/// <summary>
		/// Set NM user data if there is a GW in the TxCanNodes
		/// </summary>
		/// <param name="attrCanBus"></param>
		/// <param name="dbCanFrame"></param>
		/// <param name="arNmPdu"></param>
		protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
		{
			// Only frames sent by a node named "GWM" or starting with "GWM_" (for example "GWM_2",
			// but not "GWMX") get the base NM user data handling. For all other frames, only the
			// unused bit pattern is set to 0.
			foreach (ICANNode txNode in dbCanFrame.TxCANNodes)
			{
				string nodeName = getNodeName(txNode);
				if (nodeName == "GWM" || nodeName.StartsWith("GWM_"))
				{
					// NMUserData
					base.setNmUserData(attrCanBus, dbCanFrame, clSuffix, frSuffix, arNmPdu, arSystemManager);
					return;
				}
			}

			// UnusedBitPattern = 0
			arNmPdu.UnusedBitPattern = 0;
		}

		/// <summary>
		/// Set NM data in CanNmCluster for Ford ECUs
		/// </summary>
		/// <param name="arCanNmCluster"></param>
		protected override void setNmData(ICanNmCluster arCanNmCluster)
		{
		}

		/// <summary>
		/// Set NM data in CanNmCluster for Ford ECUs
		/// </summary>
		/// <param name="arCanNmCluster"></param>
		/// <param name="lMaxNmFrameLength"></param>
		protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
		{
		}

		/// <summary>
		/// Set NM data in NmEcu for Ford ECU
		/// </summary>
		/// <param name="arNmEcu"></param>
		/// <param name="nmType"></param>
		protected override void setNmData(INmEcu arNmEcu, NmType nmType)
		{
		}

		/// <summary>
		/// Gets channel mode
		/// </summary>
		/// <returns></returns>
		protected override CanTpChannelMode? getChannelMode()
		{
			// Every TP channel of this OEM is half duplex.
			return CanTpChannelMode.HalfDuplexMode;
		}

		/// <summary>
		/// Sets the attributes of OvTp PDUs
		/// </summary>
		/// <param name="dbCanBus"></param>
		/// <param name="arCanCluster"></param>
		/// <param name="xtSystemManager"></param>
		/// <param name="arSystemManager"></param>
		public override void SetDcmAttributes(ICANBus dbCanBus, GenTool_CsAsrSystemDesc.Model40.IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
		{
			// OvTp PDUs are looked up by frame name and this "_o"+cluster suffix.
			string dcmIpduSignalName = "_o" + arCanCluster.ShortName;

			foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
			{
				DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame, xtSystemManager);
				MessageType mt = attrCanFrame.MessageType;

				if (mt == MessageType.OvTpPhysReq ||
					mt == MessageType.OvTpFuncReq ||
					mt == MessageType.OvTpBothReq ||
					mt == MessageType.OvTpPhysRsp ||
					mt == MessageType.OvTpUudtRsp ||
					mt == MessageType.OvTp)
				{
					GenTool_CsAsrSystemDesc.Model40.IOvTpIPdu arOvTpIPdu = arSystemManager.GetOvTpIPdu(((IStructDef)dbCanFrame).Name, dcmIpduSignalName);
					if (arOvTpIPdu != null)
					{
						arOvTpIPdu.CddType = "CddOvtp";

						// Addresses are derived from the CAN ID only when DiagConnection is absent
						// or 0; otherwise only CddType is set here.
						if (!attrCanFrame.DiagConnection.HasValue || attrCanFrame.DiagConnection.Value == 0)
						{
							// Decoded ID layout: bits 0–9 hold the source, bits 10–19 the target
							// and bits 20–23 the application ID, and the full addresses add
							// appId·1024. Example: 0x312C05 gives source 5, target 75, appId 3, so
							// OvtpSourceAddress is 3077 and OvtpTargetAddress is 3147.
							uint canId = (dbCanFrame.ID & 0x7FFFFFFF);
							long diagNo = canId >> 20;
							long appId = diagNo & 0x0F;
							long tgtAddrExtHex = appId << 10;
							long srcAddrDec = dbCanFrame.ID & 0x3FF;
							long tgtAddrDec = (dbCanFrame.ID >> 10) & 0x3FF;

							arOvTpIPdu.OvtpSourceAddress = srcAddrDec + tgtAddrExtHex;
							arOvTpIPdu.OvtpSourceAddressShort = srcAddrDec;
							arOvTpIPdu.OvtpTargetAddress = tgtAddrDec + tgtAddrExtHex;
							arOvTpIPdu.OvtpTargetAddressShort = tgtAddrDec;
							arOvTpIPdu.OvtpApplicationId = appId;

							arOvTpIPdu.OvtpPushApplication = attrCanFrame.OvtpPushApplication;
						}

						// CAN 2.0 attributes are added only when the model flag AR42_00043 is on,
						// the cluster is CAN-FD, the frame is an FD message and the frame is not
						// marked as FD-only diagnostic.
						if (arSystemManager.AR42_00043 && arCanCluster.CanFD && attrCanFrame.IsCanFDMessage && !attrCanFrame.DiagFdOnly)
						{
							CanFD.Instance.SetCan20Attributes(dcmIpduSignalName, arOvTpIPdu, arSystemManager);
						}
					}
				}
			}
		}

		private long getLengthFunc(IFrameOrPDU dbFrameOrPDU)
		{
			if (((IStructDef)dbFrameOrPDU).Bytecount > 8)
			{
				// CAN-FD
				return ((IStructDef)dbFrameOrPDU).Bytecount - 2L;
			}

			return ((IStructDef)dbFrameOrPDU).Bytecount - 1L;
		}

		private long? getTpAddress(ICANNode dbCanNode)
		{
			DbcAttrCanNode attrCanNode = attributes.GetValues(dbCanNode);

			if (!attrCanNode.DiagnoseStationsAdresse.HasValue || attrCanNode.DiagnoseStationsAdresse.Value == 0)
			{
				return null;
			}

			return attrCanNode.DiagnoseStationsAdresse.Value;
		}

		/// <summary>
		/// Every frame is treated as bidirectional; the frame argument is not inspected.
		/// </summary>
		protected override bool isBidirectionalMessage(ICANFrame dbCanFrame)
		{
			// BidirectionalPdu
			return true;
		}
	}
}
