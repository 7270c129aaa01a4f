/*
 * Adapts DBC-derived CAN data to the AUTOSAR 4 model: it matches diagnostic request and response
 * PDUs on a CAN physical channel, gets or creates CanTp addresses, nodes and ECUs and diagnostic
 * connections under generated names, and answers software port and NM queries from DBC attribute
 * values read through `attributes`. Lookups follow a get-by-name-then-create pattern, so repeated
 * calls with the same inputs reuse one model object. The many virtual members are hooks with
 * default values that a subclass can override. getCanTpNode creates its address first and applies
 * setTpData only to a node it just created, and getDiagnosticConnection resolves the functional
 * connection before the physical one so that the physical one can be created against it.
 */
using System.Collections.Generic;

using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using ICanTpConnection = GenTool_CsAsrSystemDesc.Model40.ICanTpConnection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
internal partial class DbcConverter : Converter {
#region isSwPort
	/// <summary>
	/// Scans every PDU triggering on the channel for responses that mirror the request: the
	/// response's target address must equal the request's source and the other way round, and the
	/// response must be sent by the request's receiving connector and received by its sending
	/// connector. Only physical DiagResponse PDUs whose triggering has the same CAN FD setting
	/// qualify. The result is empty, not null, when nothing matches.
	/// </summary>
	private List<IOvTpIPdu> getResponseOvTpIPdu(IOvTpIPdu arReqOvTpIPdu, bool canFD, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, ICanPhysicalChannel arCanPhysicalChannel) {
		List<string> responseNames = new List<string>();
		List<IOvTpIPdu> responseOvTpIPdus = new List<IOvTpIPdu>();
		arCanPhysicalChannel.GetPduTriggering("PT_"+arReqOvTpIPdu.ShortName);
		foreach (IPduTriggering iPduTriggering in arCanPhysicalChannel.PduTriggerings) {
			if (null == iPduTriggering.IPdu) continue;
			if (!(iPduTriggering.IPdu is IOvTpIPdu)) continue;
			if (iPduTriggering.CanFD != canFD) continue;
			IOvTpIPdu iOvTpIPdu = (IOvTpIPdu) iPduTriggering.IPdu;
			if (iOvTpIPdu.PduType != DiagPduType.DiagResponse) continue;
			if (iOvTpIPdu.CommunicationType != TpCommunicationType.Physical) continue;
			if (iOvTpIPdu.OvtpTargetAddress != arReqOvTpIPdu.OvtpSourceAddress) continue;
			if (iOvTpIPdu.OvtpSourceAddress != arReqOvTpIPdu.OvtpTargetAddress) continue;
			if (!iOvTpIPdu.ContainsTxCommunicationConnector(arRxConnector)) continue;
			if (!iOvTpIPdu.ContainsRxCommunicationConnector(arTxConnector)) continue;
			// Both suffixes must agree on ending with "_20": a request whose suffix ends in "_20"
			// only pairs with responses that also do, and one without it only pairs with responses
			// without it.
			if (! iOvTpIPdu.ShortNameSuffix.EndsWith("_20").Equals(arReqOvTpIPdu.ShortNameSuffix.EndsWith("_20"))) continue;
			responseNames.Add(iOvTpIPdu.ShortName);
			responseOvTpIPdus.Add(iOvTpIPdu);
		}
		return responseOvTpIPdus;
	}
	/// <summary>
	/// Mirrors getResponseOvTpIPdu in the request direction, but applies no CommunicationType
	/// filter and no suffix test, so both physical and functional requests with swapped addresses
	/// and connectors are returned.
	/// </summary>
	private List<IOvTpIPdu> getRequestOvTpIPdu(IOvTpIPdu arRspDcmIPdu, bool canFD, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, ICanPhysicalChannel arCanPhysicalChannel) {
		List<IOvTpIPdu> requestOvTpIPdus = new List<IOvTpIPdu>();
		foreach (IPduTriggering iPduTriggering in arCanPhysicalChannel.PduTriggerings) {
			if (null == iPduTriggering.IPdu) continue;
			if (!(iPduTriggering.IPdu is IOvTpIPdu)) continue;
			if (iPduTriggering.CanFD != canFD) continue;
			IOvTpIPdu iOvTpIPdu = (IOvTpIPdu) iPduTriggering.IPdu;
			if (iOvTpIPdu.PduType != DiagPduType.DiagRequest) continue;
			if (iOvTpIPdu.OvtpTargetAddress != arRspDcmIPdu.OvtpSourceAddress) continue;
			if (iOvTpIPdu.OvtpSourceAddress != arRspDcmIPdu.OvtpTargetAddress) continue;
			if (!iOvTpIPdu.ContainsTxCommunicationConnector(arRxConnector)) continue;
			if (!iOvTpIPdu.ContainsRxCommunicationConnector(arTxConnector)) continue;
			requestOvTpIPdus.Add(iOvTpIPdu);
		}
		return requestOvTpIPdus;
	}
	/// <summary>
	/// Finds physical DCM requests that belong to the same connection as the given response: ID,
	/// name and protocol must be equal, TP addresses swapped and connectors mirrored.
	/// </summary>
	private List<IDcmIPdu> getRequestDcmIPdu(IDcmIPdu arRspDcmIPdu, bool canFD, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, ICanPhysicalChannel arCanPhysicalChannel) {
		List<IDcmIPdu> requestDcmIPdus = new List<IDcmIPdu>();

		foreach (IPduTriggering iPduTriggering in arCanPhysicalChannel.PduTriggerings) {
			if (null == iPduTriggering.IPdu) continue;
			if (!(iPduTriggering.IPdu is IDcmIPdu)) continue;
			if (iPduTriggering.CanFD != canFD) continue;
			IDcmIPdu iDcmIPdu = (IDcmIPdu) iPduTriggering.IPdu;
			if (iDcmIPdu.PduType != DiagPduType.DiagRequest) continue;
			if (iDcmIPdu.CommunicationType != TpCommunicationType.Physical) continue;
			// ConnectionID is nullable, so two PDUs that both lack an ID compare as equal here and
			// still match.
			if (iDcmIPdu.ConnectionID != arRspDcmIPdu.ConnectionID) continue;
			if (iDcmIPdu.ConnectionName != arRspDcmIPdu.ConnectionName) continue;
			if (iDcmIPdu.ProtocolType != arRspDcmIPdu.ProtocolType) continue;
			if (iDcmIPdu.TargetTpAddress != arRspDcmIPdu.SourceTpAddress) continue;
			if (iDcmIPdu.SourceTpAddress != arRspDcmIPdu.TargetTpAddress) continue;
			if (!iDcmIPdu.ContainsTxCommunicationConnector(arRxConnector)) continue;
			if (!iDcmIPdu.ContainsRxCommunicationConnector(arTxConnector)) continue;
			requestDcmIPdus.Add(iDcmIPdu);
		}
		return requestDcmIPdus;
	}
#endregion isSwPort
#region CanTp
	/// <summary>
	/// Follows the request's flow control frame ID to the frame triggering on the channel and
	/// returns the N-PDU carried there if it travels in the opposite direction. Any missing link
	/// returns null rather than throwing.
	/// </summary>
	private INPdu getResponseNPdu(INPdu arReqNPdu, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, ICanPhysicalChannel arCanPhysicalChannel) {
		long? fcFrameId = arReqNPdu.TpFcFrameId;
		if (fcFrameId == null) return null;
		ICanFrameTriggering iCanFrameTriggering = arCanPhysicalChannel.GetCanFrameTriggering((long) fcFrameId);
		if (null == iCanFrameTriggering) return null;
		// A frame carrying zero or several PDU triggerings is rejected, since no single PDU can be
		// chosen as the flow control PDU.
		if (1 != iCanFrameTriggering.PduTriggeringRefConditionals.Count) return null;
		if (null == iCanFrameTriggering.PduTriggeringRefConditionals[0].PduTriggering) return null;
		if (null == iCanFrameTriggering.PduTriggeringRefConditionals[0].PduTriggering.IPdu) return null;
		if (!(iCanFrameTriggering.PduTriggeringRefConditionals[0].PduTriggering.IPdu is INPdu)) return null;
		INPdu iNPdu = (INPdu)iCanFrameTriggering.PduTriggeringRefConditionals[0].PduTriggering.IPdu;
		if (!iNPdu.ContainsTxCommunicationConnector(arRxConnector)) return null;
		if (!iNPdu.ContainsRxCommunicationConnector(arTxConnector)) return null;
		return iNPdu;
	}
	private ICanTpAddress getCanTpAddress(ICanTpConfig arCanTpConfig, long tpAddress) {
		// For example, tpAddress 2016 gives "TA_0x07E0"; X4 pads to at least four hex digits.
		// Looking up by this name first means every node using the same address shares one CanTp
		// address object.
		string sTAName = "TA_0x" + tpAddress.ToString("X4");
		ICanTpAddress canTpAddress = arCanTpConfig.GetCanTpAddress(sTAName);
		if (null != canTpAddress) return canTpAddress;
		return arCanTpConfig.CreateCanTpAddress(sTAName , "", tpAddress);
	}
	private ICanTpNode getCanTpNode(ICanTpConfig arCanTpConfig, ICommunicationConnector arConnector, bool canFD, long tpAddress) {
		// The name combines address, the connector parent's short name and an "_FD" marker, so an
		// ECU with both classic and FD connections gets separate nodes; for example address 0x10
		// on parent "Ecu1" with canFD gives "TN_0x0010_Ecu1_FD".
		string sTNName = "TN_0x"+tpAddress.ToString("X4")+"_"+arConnector.Parent.ShortName+(canFD?"_FD":"");
		ICanTpNode canTpNode = arCanTpConfig.GetCanTpNode(sTNName);
		if (null != canTpNode) return canTpNode;
		ICanTpAddress canTpAddress = getCanTpAddress(arCanTpConfig, tpAddress);
		if (null == canTpAddress) return null;
		canTpNode = arCanTpConfig.CreateCanTpNode(sTNName , "", arConnector, canTpAddress);
		if (null == canTpNode) return null;
		// Runs only for a newly created node; a node found by name is returned without calling
		// setTpData again.
		setTpData(canTpNode, tpAddress);
		return canTpNode;
	}
	/// <summary>
	/// Address-less variant: one node per connector parent and FD setting, created with a null
	/// address, and setTpData receives null for the address.
	/// </summary>
	private ICanTpNode getCanTpNode(ICanTpConfig arCanTpConfig, ICommunicationConnector arConnector, bool canFD) {
		string sTNName = "TN_"+arConnector.Parent.ShortName+(canFD?"_FD":"");
		ICanTpNode canTpNode = arCanTpConfig.GetCanTpNode(sTNName);
		if (null != canTpNode) return canTpNode;
		canTpNode = arCanTpConfig.CreateCanTpNode(sTNName , "", arConnector, null);
		if (null == canTpNode) return null;
		setTpData(canTpNode, null);
		return canTpNode;
	}
	private ICanTpEcu getCanTpEcu(ICanTpConfig arCanTpConfig, IEcuInstance arEcuInstance) {
		ICanTpEcu canTpEcu = arCanTpConfig.GetCanTpEcu(arEcuInstance);
		if (null != canTpEcu) return canTpEcu;
		// A new CanTp ECU takes its main function cycle time from getCycleTimeMainFunction, 0.005
		// unless overridden.
		return arCanTpConfig.CreateCanTpEcu(getCycleTimeMainFunction(), arEcuInstance);
	}
#endregion CanTp
#region SwPort
	/// <summary>
	/// J1939 software ports are created only when the AR41_00043 flag is set; otherwise this does
	/// nothing.
	/// </summary>
	public void CreateSwPorts(ICANBus dbCanBus, SystemManager arSystemManager) {
		if (arSystemManager.AR41_00043) {
			J1939Sw.Instance.CreatePorts(this, dbCanBus, arSystemManager);
		}
	}

	public bool IsSwPortMessage(ICANFrame dbCanFrame) {
		return isSignalMessage(dbCanFrame)
			|| isNmUserDataMessage(dbCanFrame) 
			;
	}

	/// <summary>
	/// Rejects mapped signals that have no signal, update signals, and signals in the NM-reserved
	/// area of an NM frame, checked through isNmSignal with the signal's start position.
	/// </summary>
	public bool IsSwPortSignal(ICANFrame dbCanFrame, IMappedSignal dbMappedSignal) {
		ISignal dbSignal = dbMappedSignal.Signal;
		if (null == dbSignal) return false;
		if (isUpdateSignal(dbSignal)) return false;
		if (isNmSignal(dbCanFrame, getStartPosition(dbMappedSignal))) return false;
		return true;
	}

	public string GetSignalName(ICANFrame dbCanFrame, ISignal dbSignal) {
		return getSignalName(dbCanFrame, dbSignal);
	}
	public double? GetInitValue(ISignal dbSignal) {
		return getInitValue(dbSignal);
	}
	#endregion SwPort

	/// <summary>
	/// Default hooks: no change to tx mode values, tx mode false is processed, the signal timeout
	/// time is not adopted, and no extra frame attributes are set.
	/// </summary>
	protected virtual void postProcessTxMode(long? timePeriod, ref long? numberOfRepetitions, ref long? repetitionPeriod) {
		// make modification here if required!
	}
	protected virtual bool processTxModeFalse() {
		return true;
	}
	protected virtual bool adoptGenSigTimeoutTime() {
		return false;
	}
	protected virtual void setAttributes(DbcAttrCanFrame attrCanFrame, IISignalIPdu arISignalIPdu) {
	}
#region base
	/// <summary>
	/// SigPhysReq PDUs always get length 8 regardless of the frame; all other types use the frame's
	/// own length.
	/// </summary>
	private long getPduLength(MessageType messageType, IFrameOrPDU dbFrameOrPDU) {
		if (MessageType.SigPhysReq == messageType) return 8;
		return getLength(dbFrameOrPDU);
	}
	/// <summary>
	/// Non-CAN inputs are never signal messages; for CAN frames the IsSigMessageAR4 attribute value
	/// decides.
	/// </summary>
	protected override bool isSignalMessage(IFrameOrPDU dbFrameOrPDU) {
		if (!(dbFrameOrPDU is ICANFrame)) return false;
		ICANFrame dbCanFrame = (ICANFrame) dbFrameOrPDU;
		DbcAttrCanFrame dbAttrCanFrame = attributes.GetValues(dbCanFrame, null);
		return dbAttrCanFrame.IsSigMessageAR4;
	}

	protected virtual bool isBidirectionalMessage(ICANFrame dbCanFrame) {
		return false;
	}

	/// <summary>
	/// Only CAN frames with DLC above 8 can be dynamic; among those only SigJ1939 and J1939Dcm
	/// messages qualify, and then only when TpJ1939VarDlc is set, with an unset value counting as
	/// false.
	/// </summary>
	protected override bool isDynamicLengthPdu(IFrameOrPDU dbFrameOrPDU) {
		if (!(dbFrameOrPDU is ICANFrame)) return false;
		if (((ICANFrame)dbFrameOrPDU).DLC <= 8) return false;
		DbcAttrCanFrame dbAttrCanFrame = attributes.GetValues((ICANFrame)dbFrameOrPDU, null);
		if (dbAttrCanFrame.MessageType == MessageType.SigJ1939 || dbAttrCanFrame.MessageType == MessageType.J1939Dcm) {
			if (dbAttrCanFrame.TpJ1939VarDlc != null) return (bool)dbAttrCanFrame.TpJ1939VarDlc;
		}
		return false;
	}
	protected virtual bool isStatusSignal(IMappedSignal dbMappedSignal) {
		return false;
	}
	public virtual double? getInitValue(ISignal dbSignal) {
		DbcAttrSignal dbAttrSignal = attributes.GetValues(dbSignal);
		return dbAttrSignal.GenSigStartValue;
	}
	
#region NM
	protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU) {
		if (!(dbFrameOrPDU is ICANFrame)) return false;
		DbcAttrCanFrame dbAttrCanFrame = attributes.GetValues((ICANFrame)dbFrameOrPDU, null);
		return dbAttrCanFrame.MessageType == MessageType.Nm;
	}

	/// <summary>
	/// In an Nm frame, positions 0 to 15 count as NM signals; setNmUserData skips the same range by
	/// Startbit so that only bits from 16 up become user data.
	/// </summary>
	protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition) {
		if (!(dbFrameOrPDU is ICANFrame)) return false;
		if (bitPosition >= 16) return false;
		DbcAttrCanFrame dbAttrCanFrame = attributes.GetValues((ICANFrame)dbFrameOrPDU, null);
		return dbAttrCanFrame.MessageType == MessageType.Nm;
	}
	/// <summary>
	/// Clears the unused bit pattern to 0, then maps each signal starting at bit 16 or later into
	/// the NM PDU as user data. Signals without a signal object, or for which createISignal returns
	/// null, are skipped.
	/// </summary>
	protected virtual void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager) {
		arNmPdu.UnusedBitPattern = 0;
		foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals) {
			if (dbMappedSignal.Startbit < 16) continue;
			ISignal dbSignal = dbMappedSignal.Signal;
			if (null == dbSignal) continue;
			string sISignalName = getSignalName(dbCanFrame, dbSignal);
			IISignal iISignal = createISignal(dbCanFrame, dbSignal, getInitValue(dbSignal), sISignalName, frSuffix, arSystemManager);
			if (iISignal != null) createISignalToIPduMapping(dbCanFrame, arNmPdu, sISignalName, "", iISignal, getByteOrder(dbMappedSignal), getStartPosition(dbMappedSignal));
		}
	}
	/// <summary>
	/// "Indirect-OSEK" must be tested before the general "OSEK" suffix, because it also ends in
	/// "OSEK" and would otherwise map to OSEK instead of NmStMgr. "Vector" maps to OSEK; any other
	/// unmatched text gives Unknown.
	/// </summary>
	protected virtual NmType getNmType(string nmType) {
		if (nmType.EndsWith("Indirect-OSEK")) return NmType.NmStMgr;
		if (nmType.EndsWith("OSEK")) return NmType.OSEK;
		if (nmType == "Vector") return NmType.OSEK;
		if (nmType == "NmAsr") return NmType.NmAsr;
		if (nmType == "NmStMgr") return NmType.NmStMgr;
		return NmType.Unknown;
	}

	
	/// <summary>
	/// A bus is a CanNm cluster if any node passes the same test as isCanNmNode. With osek set,
	/// only NmAsrNode and NmhNode count, because NmNode and NWMKnoten then mark OSEK nodes in
	/// isOsekNmCluster; a station address counts only when neither osek nor j1939 is set and it is
	/// above 0.
	/// </summary>
	protected virtual bool isCanNmCluster(ICANBus dbCanBus, bool osek, bool j1939) {
		foreach (ICANNode dbCanNode in dbCanBus.CANNodes) {
			DbcAttrCanNode dbAttrCanNode = attributes.GetValues(dbCanNode);
			if (dbAttrCanNode.NmAsrNode || dbAttrCanNode.NmhNode || 
				(false == osek && dbAttrCanNode.NmNode) ||
				(false == osek && dbAttrCanNode.NWMKnoten) ||
				(false == osek && false == j1939 && dbAttrCanNode.NmStationAddress != null && ((long) dbAttrCanNode.NmStationAddress) > 0)) return true;
		}
		return false;
	}
	/// <summary>
	/// Per-node form of the isCanNmCluster test; the two conditions are written out separately and
	/// have to stay the same.
	/// </summary>
	protected virtual bool isCanNmNode(ICANNode dbCanNode, bool osek, bool j1939) {
		DbcAttrCanNode dbAttrCanNode = attributes.GetValues(dbCanNode);
		return	dbAttrCanNode.NmAsrNode ||
				dbAttrCanNode.NmhNode ||
				(false == osek && dbAttrCanNode.NmNode) ||
				(false == osek && dbAttrCanNode.NWMKnoten) ||
				(false == osek && false == j1939 && dbAttrCanNode.NmStationAddress != null && ((long) dbAttrCanNode.NmStationAddress) > 0);
	}
	/// <summary>
	/// Without the osek flag no cluster is OSEK; with it, one node having NmNode or NWMKnoten is
	/// enough.
	/// </summary>
	protected virtual bool isOsekNmCluster(ICANBus dbCanBus, bool osek) {
		if (false == osek) return false;
		foreach (ICANNode dbCanNode in dbCanBus.CANNodes) {
			DbcAttrCanNode dbAttrCanNode = attributes.GetValues(dbCanNode);
			if (dbAttrCanNode.NmNode || dbAttrCanNode.NWMKnoten) return true;
		}
		return false;
	}
	protected virtual bool isOsekNmNode(ICANNode dbCanNode, bool osek) {
		if (false == osek) return false;
		DbcAttrCanNode dbAttrCanNode = attributes.GetValues(dbCanNode);
		return dbAttrCanNode.NmNode || dbAttrCanNode.NWMKnoten;
	}
	protected virtual void setNmData(ICanNmClusterCoupling arCanNmClusterCoupling) {
	}
	/// <summary>
	/// Default NM user data length is 6; the overload taking a maximum frame length ignores that
	/// length and delegates here.
	/// </summary>
	protected virtual void setNmData(ICanNmCluster arCanNmCluster) {
		arCanNmCluster.NmUserDataLength = 6;
	}
	protected virtual void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength) {
		setNmData(arCanNmCluster);
	}
	/// <summary>
	/// User data is switched on only for non-OSEK NM whose bus-specific NM ECU is a CAN NM ECU.
	/// </summary>
	protected virtual void setNmData(INmEcu arNmEcu, NmType nmType) {
		if (NmType.OSEK != nmType && arNmEcu.BusSpecificNmEcu is ICanNmEcu) {
			arNmEcu.NmUserDataEnabled = true;
		}
	}
	protected virtual void setNmData(ICanNmNode arCanNmNode) {
	}
	/// <summary>
	/// A node type that is already set is left alone, so the first assignment wins. NmStMgr becomes
	/// NmStMgrNoSleep; OSEK and every other type become CanNm.
	/// </summary>
	protected virtual void setCanNmData(DbcAttrCanNode attrCanNode, ICanCommunicationConnector arCanCommunicationConnector, IAbstractCanCluster arCanCluster, NmType nmType) {
		if (arCanCommunicationConnector.NmNodeType != null) return;
		switch (nmType) {
		default					: arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.CanNm;
			break;
		case NmType.NmStMgr			: arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.NmStMgrNoSleep;
			break;
		case NmType.OSEK			: arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.CanNm;
			break;
		}
	}
	/// <summary>
	/// Combines with setCanNmData: an unset type becomes OsekNm and a CanNm type becomes CanOsekNm,
	/// while any other type is left as it is. If this runs first, setCanNmData later keeps OsekNm.
	/// </summary>
	private void setOsekNmData(ICanCommunicationConnector arCanCommunicationConnector) {
		if (arCanCommunicationConnector.NmNodeType == null) { 
			arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.OsekNm;
			return;
		}
		if (Model40.NmNodeType.CanNm == arCanCommunicationConnector.NmNodeType) {
			arCanCommunicationConnector.NmNodeType = Model40.NmNodeType.CanOsekNm;
		}
	}
#endregion NM

#region CanTp
	/// <summary>
	/// Default CanTp settings: full duplex, standard addressing for both functional and physical
	/// requests, and a 5 ms main function cycle; setTpData hooks do nothing by default.
	/// </summary>
	protected virtual CanTpChannelMode? getChannelMode() {
		return CanTpChannelMode.FullDuplexMode;
	}
	protected virtual CanTpAddressingFormat? getFunctionalAddressingFormat() {
		return CanTpAddressingFormat.Standard;
	}
	protected virtual CanTpAddressingFormat? getPhysicalAddressingFormat() {
		return CanTpAddressingFormat.Standard;
	}
	protected virtual double? getCycleTimeMainFunction() {
		return 0.005;
	}
	protected virtual void setTpData(ICanTpNode arCanTpNode, long? tpAddress) { 
	}
	protected virtual void setTpData(ICanTpConnection arCanTpConnection) {
	}
#endregion CanTp
#region diagnostic Connection
	/// <summary>
	/// The functional ID is ConnectionID divided by 0x100; for example 0x1234 gives 0x12 and the
	/// name "DC_0x12_o" plus ECU name, suffix and optional "_FD". Null is returned when there is no
	/// ID or the quotient is 0 or at least 0x100, meaning IDs below 0x100 or from 0x10000 up. A
	/// newly created connection is marked hidden; a found one is returned unchanged.
	/// </summary>
	private IDiagnosticConnection getFunctionalConnection(string clSuffix, IDcmIPdu arDcmIPdu, bool canFD, IEcuInstance arEcuInstance, SystemManager arSystemManager) {
		long? rspId = arDcmIPdu.ConnectionID;
		if (rspId == null) return null;
		long function = (long) rspId / 0x0100;
		if (0 == function) return null;
		if (0x0100 <= function) return null;
		string sDCName = "DC_0x"+function.ToString("X2")+"_o"+arEcuInstance.ShortName+clSuffix+(canFD?"_FD":"");
		IDiagnosticConnection arDiagnosticConnection = arSystemManager.GetDiagnosticConnection(sDCName);
		if (null == arDiagnosticConnection) {
			arDiagnosticConnection = arSystemManager.CreateDiagnosticConnection(PACKAGE_DIAG, sDCName , "", null);
			if (null == arDiagnosticConnection) return null;
			arDiagnosticConnection.Hidden = true;
		}
		return arDiagnosticConnection;
	}
	/// <summary>
	/// The OvTp overload always yields no diagnostic connection.
	/// </summary>
	private IDiagnosticConnection getDiagnosticConnection(string clSuffix, IOvTpIPdu arOvTpIPdu, bool canFD, IEcuInstance arEcuInstance, SystemManager arSystemManager) {
		return null;
	}
	/// <summary>
	/// Requires the AR42_00043 flag. A non-unique connection with neither ID nor name gives null. A
	/// functional PDU returns the functional connection when one exists; otherwise the name is per
	/// ECU for unique connections, else built from the name or the four-digit hex ID, such as
	/// "DC_0x1234_o…".
	/// </summary>
	private IDiagnosticConnection getDiagnosticConnection(string clSuffix, IDcmIPdu arDcmIPdu, bool canFD, IEcuInstance arEcuInstance, SystemManager arSystemManager) {
		if (!arSystemManager.AR42_00043) return null;
		if (!arDcmIPdu.ConnectionUnique) {
			if (arDcmIPdu.ConnectionID == null && arDcmIPdu.ConnectionName == "") return null;
		}
		IDiagnosticConnection iFuncConnection = getFunctionalConnection(clSuffix, arDcmIPdu, canFD, arEcuInstance, arSystemManager); 
		if (iFuncConnection != null && TpCommunicationType.Functional == arDcmIPdu.CommunicationType) return iFuncConnection;
		string sDCName;
		if (arDcmIPdu.ConnectionUnique) {
			sDCName = "DC_" + arEcuInstance.ShortName + clSuffix + (canFD ? "_FD" : "");
		} else {
			if (arDcmIPdu.ConnectionID == null) {
				sDCName = "DC_" + arDcmIPdu.ConnectionName + "_o" + arEcuInstance.ShortName + clSuffix + (canFD ? "_FD" : "");
			} else {
				sDCName = "DC_0x" + ((long)arDcmIPdu.ConnectionID).ToString("X4") + "_o" + arEcuInstance.ShortName + clSuffix + (canFD ? "_FD" : "");
			}
		}
		IDiagnosticConnection arDiagnosticConnection = arSystemManager.GetDiagnosticConnection(sDCName);
		if (null == arDiagnosticConnection) {
			// A new physical connection is created against the functional connection found above,
			// which may be null.
			arDiagnosticConnection = arSystemManager.CreateDiagnosticConnection(PACKAGE_DIAG, sDCName , "", iFuncConnection);
			if (null == arDiagnosticConnection) return null;
		}
		// The protocol type is set once, from the first non-PhysicalUudt PDU that reaches a
		// connection whose protocol type is still unset.
		if (TpCommunicationType.PhysicalUudt != arDcmIPdu.CommunicationType) {
			if (arDiagnosticConnection.ProtocolType == null) {
				arDiagnosticConnection.ProtocolType = arDcmIPdu.ProtocolType;
			}
		}
		return arDiagnosticConnection;
	}
	/// <summary>
	/// Every functional request is added, so a connection can collect several; a null connection is
	/// ignored.
	/// </summary>
	private void setDiagReqFunc(IDiagnosticConnection arDiagnosticConnection, ICanTpConnection arCanTpConnection) {
		if (null == arDiagnosticConnection) return;
		arDiagnosticConnection.AddFunctionalRequest(arCanTpConnection);
	}
	/// <summary>
	/// Only the first physical request is kept; later ones leave the existing link unchanged.
	/// </summary>
	private void setDiagReqPhys(IDiagnosticConnection arDiagnosticConnection, ICanTpConnection arCanTpConnection) {
		if (null == arDiagnosticConnection) return;
		if (null != arDiagnosticConnection.PhysicalRequest) return;
		arDiagnosticConnection.PhysicalRequest = arCanTpConnection;
	}
#endregion diagnostic Connection
#endregion base
}
} // end namespace
