/*
 * Adapts the generic DBC-to-system-description conversion for one OEM by overriding hooks of the
 * DbcConverter base class, driven by the per-frame and per-node attributes passed to the
 * constructor. Routing signatures come from signal names and from each diagnostic frame's
 * DiagConnection value. DCM PDUs get a protocol type from their CAN ID, and ECU connectors get a
 * TP address from node attributes. Signal and signal-group names are cut at "_ISig_". NM user-data
 * handling and NM data writing are switched off, and NM detection rests only on the NmAsrNode and
 * NmNode node attributes and the osek flag.
 */
using System;
using COMdbLib = Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;


namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	class DbcConverter4Torronix
				: DbcConverter
	{

		#region constructor

		public DbcConverter4Torronix(DbcAttributes4Torronix attributes)
					: base(Oem.TorronixAb, attributes)
		{
		}

		#endregion


		/// <summary>
		/// Finds the mapping that the update bit belongs to by deleting the first "_UB" from the
		/// update signal's name, e.g. "Speed_UB" gives "Speed". It tries that name first, then the
		/// same name with "SG_" in front. Returns null if neither mapping exists in the PDU.
		/// </summary>
		protected override IISignalToIPduMapping getISignalToIPduMapping(COMdbLib.ICANFrame dbCanFrame, IISignalIPdu arISignalIPdu, COMdbLib.ISignal dbUpdateSignal)
		{
			//get update flag for 552S-com
			string dbSignalName = getSignalName(dbCanFrame, dbUpdateSignal);

			// The update signal name must contain "_UB", because both Substring calls use this
			// index.
			int updateIndex = dbSignalName.IndexOf("_UB");
			string updateFlag = dbSignalName.Substring(0, updateIndex) + dbSignalName.Substring(updateIndex + 3);

			IISignalToIPduMapping arUpdateBit = arISignalIPdu.GetISignalToIPduMapping(updateFlag);
			if (arUpdateBit != null)
				return arUpdateBit;

			// A name that already starts with "SG_" has nothing left to try, so it falls through
			// to null.
			if (!updateFlag.StartsWith("SG_"))
			{
				arUpdateBit = arISignalIPdu.GetISignalToIPduMapping("SG_" + updateFlag);
				if (arUpdateBit != null)
					return arUpdateBit;
			}
			return null;
		}


		/// <summary>
		/// Only signal frames and diagnostic frames get signatures; any other message type is
		/// skipped. PDUs and signals are looked up by name plus the cluster or frame suffix, so
		/// items that were never created are silently passed over.
		/// </summary>
		protected override void computeRoutingSignatures(COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, SystemManager arSystemManager)
		{
			string clSuffix = "_o" + arCanCluster.ShortName;
			foreach (COMdbLib.ICANFrame dbCanFrame in dbCanBus.CANFrames)
			{
				DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame);

				MessageType messageType = attrCanFrame.MessageType;
				// ISignals are keyed by frame and cluster, e.g. frame "F1" on cluster "C" gives
				// "_oF1_oC".
				string frSuffix = "_o" + dbCanFrame.Name + clSuffix;

				switch (messageType)
				{
					case MessageType.Sig:
					case MessageType.SigJ1939:
					case MessageType.SigPhysReq:
						IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(dbCanFrame.Name, clSuffix);
						if (arISignalIPdu != null)
						{
							foreach (COMdbLib.IMappedSignal mappedSignal in dbCanFrame.MappedSignals)
							{
								COMdbLib.ISignal dbSignal = mappedSignal.Signal;
								if (dbSignal != null)
								{
									if (!isUpdateSignal(dbSignal))
									{
										string dbSignalName = getSignalName(dbCanFrame, dbSignal);
										IISignal arISignal = arSystemManager.GetISignal(dbSignalName, frSuffix);
										if (arISignal != null)
										{
											// The signature is the signal name cut before "_ISig_"
											// and lower-cased, e.g. "EngSpd_ISig_2" gives
											// "engspd". Update signals are left without one.
											arISignal.RoutingSignature = (dbSignalName.Contains("_ISig_")
																		  ? dbSignalName.Substring(0, dbSignalName.IndexOf("_ISig_"))
																		  : dbSignalName).ToLower();
										}
									}
								}
							}
						}
						break;
					case MessageType.DcmPhysReq:
					case MessageType.DcmFuncReq:
					case MessageType.DcmBothReq:
					case MessageType.DcmPhysRsp:
					case MessageType.DcmUudtRsp:
						IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, clSuffix);
						// A missing or zero DiagConnection leaves the PDU without a signature.
						if (arDcmIPdu != null
							&& attrCanFrame.DiagConnection.HasValue
							&& attrCanFrame.DiagConnection.Value != 0x00)
						{
							if (TpCommunicationType.Functional == arDcmIPdu.CommunicationType)
							{
								if (arDcmIPdu.TransmitPdu != null)
									arDcmIPdu.RoutingSignature = "f" + (attrCanFrame.DiagConnection.Value & 0xff00).ToString("X4");
							}
							else if (TpCommunicationType.Physical == arDcmIPdu.CommunicationType
									 && DiagPduType.DiagRequest == arDcmIPdu.PduType)
							{
								// Physical requests use the full value, e.g. 0x1234 gives "p1234".
								if (arDcmIPdu.TransmitPdu != null)
									arDcmIPdu.RoutingSignature = "p" + attrCanFrame.DiagConnection.Value.ToString("X4");
							}
							else if (TpCommunicationType.Physical == arDcmIPdu.CommunicationType
									 && DiagPduType.DiagResponse == arDcmIPdu.PduType)
							{
								if (arDcmIPdu.TransmitPdu != null)
									arDcmIPdu.RoutingSignature = "q" + attrCanFrame.DiagConnection.Value.ToString("X4");
							}
							else
							{
								// The remaining case sets "u" only when TransmitPdu is absent, the
								// reverse of the branches above.
								if (arDcmIPdu.TransmitPdu == null)
									arDcmIPdu.RoutingSignature = "u" + attrCanFrame.DiagConnection.Value.ToString("X4");

							}
						}
						break;
					default:
						//supress warning
						break;

				}
			}
		}


		/// <summary>
		/// Runs in three steps: protocol types for the DCM PDUs, then the base class's DCM
		/// attributes, then the TP addresses of the ECU connectors.
		/// </summary>
		public override
					void SetDcmAttributes(COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			string clSuffix = "_o" + arCanCluster.ShortName;

			foreach (COMdbLib.ICANFrame dbCanFrame in dbCanBus.CANFrames)
			{
				DbcAttrCanFrame attrCanFrame = attributes.GetValues(dbCanFrame);

				MessageType messageType = attrCanFrame.MessageType;
				switch (messageType)
				{
					case MessageType.DcmPhysReq:
					case MessageType.DcmFuncReq:
					case MessageType.DcmBothReq:
					case MessageType.DcmPhysRsp:
						IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(dbCanFrame.Name, clSuffix);
						if (arDcmIPdu != null)
						{
							// The mask drops bit 31 and the low 16 bits, e.g. ID 0x98DA10F1 gives
							// 0x18DA0000 and so SAE_J1939. Every other ID gives UDS.
							arDcmIPdu.ProtocolType = (((dbCanFrame.ID & 0x7fff0000) == 0x18da0000)
													  || ((dbCanFrame.ID & 0x7fff0000) == 0x18db0000))
														 ? DcmProtocolType.SAE_J1939
														 : DcmProtocolType.UDS;
						}
						break;
					default:
						//supress warning
						break;

				}
			}

			base.SetDcmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);

			foreach (COMdbLib.ICANNode dbCanNode in dbCanBus.CANNodes)
			{
				string dbEcuName = getEcuName(dbCanNode, xtSystemManager);

				IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(dbEcuName);
				if (arEcuInstance != null)
				{
					string crSuffix = "CN_" + arCanCluster.ShortName;
					ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(crSuffix);
					if (arCanCommunicationConnector != null)
					{
						// A null result, from a missing or zero ECU number, leaves SigTpAddress
						// unchanged.
						long? tpAddress = getTpAddress(dbCanNode);
						if (tpAddress.HasValue)
							arCanCommunicationConnector.SigTpAddress = tpAddress.Value;
					}
				}
			}
		}


		#region protected: override signal name services

		/// <summary>
		/// Cuts at the first "_ISig_", e.g. "Temp_ISig_1" gives "Temp". Names without it are kept
		/// whole.
		/// </summary>
		protected override string getSystemSignalName(COMdbLib.ISignal dbSignal)
		{
			if (!dbSignal.Name.Contains("_ISig_"))
				return dbSignal.Name;

			int lastIndex = dbSignal.Name.IndexOf("_ISig_");
			return dbSignal.Name.Substring(0, lastIndex);
		}


		protected override string getSystemSignalGroupName(COMdbLib.ISignalGroup dbSignalGroup)
		{
			if (!dbSignalGroup.Name.Contains("_ISig_"))
				return dbSignalGroup.Name;

			int lastIndex = dbSignalGroup.Name.IndexOf("_ISig_");
			return dbSignalGroup.Name.Substring(0, lastIndex);
		}

		#endregion


		#region protected: NM message handling

		/// <summary>
		/// Always false, so no frame or signal counts as NM user data in this variant.
		/// </summary>
		protected override bool isNmUserDataMessage(COMdbLib.IFrameOrPDU dbFrameOrPDU)
		{
			return false;
		}


		protected override bool isNmSignal(COMdbLib.IFrameOrPDU dbFrameOrPDU, long bitPosition)
		{
			return false;
		}


		protected override void setNmUserData(DbcAttrCanBus attrCanBus, COMdbLib.ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
		{
			// Sets only the unused bit pattern to 0 and maps no user data.
			arNmPdu.UnusedBitPattern = 0;
		}

		#endregion


		#region private: NM node functions

		/// <summary>
		/// True if any node is an ASR NM node, or any node is an NM node when osek is false. With
		/// osek set, NmNode-only nodes count toward OSEK NM instead.
		/// </summary>
		protected override bool isCanNmCluster(COMdbLib.ICANBus dbCanBus, bool osek, bool j1939)
		{
			foreach (COMdbLib.ICANNode dbCanNode in dbCanBus.CANNodes)
			{
				DbcAttrCanNode attrCanNode = attributes.GetValues(dbCanNode);
				if (attrCanNode.NmAsrNode || (!osek && attrCanNode.NmNode))
					return true;
			}
			return false;
		}


		protected override bool isCanNmNode(COMdbLib.ICANNode dbCanNode, bool osek, bool j1939)
		{
			DbcAttrCanNode attrCanNode = attributes.GetValues(dbCanNode);
			return (attrCanNode.NmAsrNode || (!osek && attrCanNode.NmNode));
		}


		protected override bool isOsekNmCluster(COMdbLib.ICANBus dbCanBus, bool osek)
		{
			if (osek)
			{
				foreach (COMdbLib.ICANNode dbCanNode in dbCanBus.CANNodes)
				{
					DbcAttrCanNode attrCanNode = attributes.GetValues(dbCanNode);
					if (attrCanNode.NmNode)
						return true;
				}
			}
			return false;
		}


		protected override bool isOsekNmNode(COMdbLib.ICANNode dbCanNode, bool osek)
		{
			if (!osek)
				return false;

			DbcAttrCanNode attrCanNode = attributes.GetValues(dbCanNode);
			return attrCanNode.NmNode;
		}

		#endregion

		#region private: NM data attribute services

		/// <summary>
		/// These overloads are empty, so no NM data attributes are written for this variant.
		/// </summary>
		protected override void setNmData(ICanNmCluster arCanNmCluster)
		{
		}


		protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
		{
		}


		protected override void setNmData(INmEcu arNmEcu, NmType nmType)
		{
		}

		#endregion


		#region private: helper services

		/// <summary>
		/// Both a missing and a zero TpOwnSystemEcuNumber count as "no address" and give null.
		/// </summary>
		private long? getTpAddress(COMdbLib.ICANNode dbCanNode)
		{
			DbcAttrCanNode attrCanNode = attributes.GetValues(dbCanNode);
			if (!attrCanNode.TpOwnSystemEcuNumber.HasValue)
				return null;

			if (attrCanNode.TpOwnSystemEcuNumber.Value == 0)
				return null;

			return attrCanNode.TpOwnSystemEcuNumber.Value;
		}

		#endregion

	}
}
