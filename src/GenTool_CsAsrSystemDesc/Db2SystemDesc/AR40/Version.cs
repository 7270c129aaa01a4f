/*
 * Adds two version PDUs to a CAN cluster. FileVersion carries the bus's version date and number in
 * BCD, and DeliveryVersion carries license delivery data. Each PDU is built only if it does not
 * already exist, and PDUs, signals and base types are reused by name. A PDU that exists is then
 * given triggerings on the cluster's physical channel, plus Rx PDU and signal ports for every ECU
 * on the bus that has a connector. Callers use the single shared instance.
 */
using System;
using COMdbLib = Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model40.ISystemSignal;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	/// <summary>
	/// Singleton without state; the static readonly field builds the only instance.
	/// </summary>
	internal sealed class Version
	{

		#region public: API

		private static readonly Version instance = new Version();


		private Version()
		{
		}


		public static Version Instance
		{
			get
			{
				return instance;
			}
		}


		/// <summary>
		/// FileVersion is handled before DeliveryVersion. Either one is skipped when its getter
		/// returns null.
		/// </summary>
		public void CreateVersionPdus(DbcConverter converter, COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			IISignalIPdu arFileVersion = getFileVersionIPdu(converter, dbCanBus, arCanCluster, arSystemManager);
			if (arFileVersion != null)
			{
				createTriggeringsAndPorts(converter, arFileVersion, dbCanBus, arCanCluster, xtSystemManager, arSystemManager);
			}

			IISignalIPdu arDeliveryVersion = getDeliveryVersionIPdu(dbCanBus, arCanCluster, arSystemManager);
			if (arDeliveryVersion != null)
			{
				createTriggeringsAndPorts(converter, arDeliveryVersion, dbCanBus, arCanCluster, xtSystemManager, arSystemManager);
			}
		}

		#endregion


		#region private: version pdu services

		private IISignalIPdu getFileVersionIPdu(DbcConverter converter, COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, SystemManager arSystemManager)
		{
			DbcAttrCanBus attrCanBus = converter.attributes.GetValues(dbCanBus);

			string clSuffix = "_o" + arCanCluster.ShortName;
			// Returns null when none of the four version attributes is set. If at least one is
			// set, the missing ones become 0.
			if (!attrCanBus.VersionYear.HasValue && !attrCanBus.VersionMonth.HasValue && !attrCanBus.VersionDay.HasValue && !attrCanBus.VersionNumber.HasValue)
				return null;


			string pduName = "FileVersion";
			IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(pduName, clSuffix);
			if (arISignalIPdu != null)
				return arISignalIPdu;  // already created
				

			// The four 8-bit signals below fill bits 0 to 31.
			arISignalIPdu = arSystemManager.CreateISignalIPdu("PDU", pduName, clSuffix, "", 4, 0);
			if (arISignalIPdu == null)
				return null;


			arISignalIPdu.PduRRoutingPathIgnore = true;

			string frSuffix = "_o" + pduName + clSuffix;
			// Year keeps its last two digits, e.g. 2019 gives 19 and BCD 0x19. Number is cut the
			// same way.
			createVersionISignal("FileVersionYear", 8, attrCanBus.VersionYear.HasValue ? getBCD(attrCanBus.VersionYear.Value % 100) : 0, arISignalIPdu, frSuffix, 0, arSystemManager);
			createVersionISignal("FileVersionMonth", 8, attrCanBus.VersionMonth.HasValue ? getBCD(attrCanBus.VersionMonth.Value) : 0, arISignalIPdu, frSuffix, 8, arSystemManager);
			createVersionISignal("FileVersionDay", 8, attrCanBus.VersionDay.HasValue ? getBCD(attrCanBus.VersionDay.Value) : 0, arISignalIPdu, frSuffix, 16, arSystemManager);
			createVersionISignal("FileVersionNumber", 8, attrCanBus.VersionNumber.HasValue ? getBCD(attrCanBus.VersionNumber.Value % 100) : 0, arISignalIPdu, frSuffix, 24, arSystemManager);

			return arISignalIPdu;
		}


		private IISignalIPdu getDeliveryVersionIPdu(COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, SystemManager arSystemManager)
		{
			string clSuffix = "_o" + arCanCluster.ShortName;
			// With a zero sub-project number no DeliveryVersion PDU is built.
			if (LicenseInfo.SubProjectNumber == 0)  // is 0 for modelgen
				return null;


			string pduName = "DeliveryVersion";
			IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(pduName, clSuffix);
			if (arISignalIPdu != null)
				return arISignalIPdu;  // already created


			arISignalIPdu = arSystemManager.CreateISignalIPdu("PDU", pduName, clSuffix, "", 10, 0);
			if (arISignalIPdu == null)
				return null;


			arISignalIPdu.PduRRoutingPathIgnore = true;

			string frSuffix = "_o" + pduName + clSuffix;
			// The signals take bits 0-23, 24-55, 56-63 and 64-79, ten bytes in all. DeliveryNumber
			// is stored as a plain value, not BCD.
			createVersionISignal("DeliverySipNumber", 24, getBCD(LicenseInfo.SipNumber), arISignalIPdu, frSuffix, 0, arSystemManager);
			createVersionISignal("DeliverySubProjectNumber", 32, getBCD(LicenseInfo.SubProjectNumber), arISignalIPdu, frSuffix, 24, arSystemManager);
			createVersionISignal("DeliveryNumber", 8, LicenseInfo.DeliveryNumber, arISignalIPdu, frSuffix, 56, arSystemManager);
			createVersionISignal("DeliveryIdle", 16, 0, arISignalIPdu, frSuffix, 64, arSystemManager);

			return arISignalIPdu;
		}


		/// <summary>
		/// Packs the lowest seven decimal digits into 4-bit nibbles, e.g. 1234 gives 0x1234 (4660).
		/// Higher digits are dropped.
		/// </summary>
		private long getBCD(long value)
		{
			return (value % 10)
					+ ((value / 10 % 10) << 4)
					+ ((value / 100 % 10) << 8)
					+ ((value / 1000 % 10) << 12)
					+ ((value / 10000 % 10) << 16)
					+ ((value / 100000 % 10) << 20)
					+ ((value / 1000000 % 10) << 24);
		}


		/// <summary>
		/// Returns silently if the base type, system signal or ISignal cannot be had, so the PDU is
		/// left without that mapping.
		/// </summary>
		private void createVersionISignal(string siName, long btSize, long siInitValue, IISignalIPdu arISignalIPdu, string frSuffix, long startPosition, SystemManager arSystemManager)
		{
			ISwBaseType arBaseType = getVersionBaseType(btSize, arSystemManager);
			if (arBaseType == null)
				return;

			ISystemSignal arSystemSignal = getVersionSignal(siName, arSystemManager);
			if (arSystemSignal == null)
				return;

			IISignal arISignal = arSystemManager.CreateISignal("ISignal", siName, frSuffix, "", DataTypePolicy.Legacy, siInitValue, null, btSize, arBaseType, null, null, null, arSystemSignal);
			if (arISignal == null)
				return;


			arISignalIPdu.CreateISignalToIPduMapping(siName, "", arISignal, ByteOrder.MostSignificantByteLast, startPosition, null);
		}


		private ISwBaseType getVersionBaseType(long btSize, SystemManager arSystemManager)
		{
			// Picks the type name by size: up to 8 bits uint8, up to 16 bits uint16, otherwise
			// uint32, e.g. 24 gives uint32. A type that exists with that name is reused as it is.
			string btName = (btSize <= 8) ? "uint8" : (btSize <= 16) ? "uint16" : "uint32";

			ISwBaseType arBaseType = arSystemManager.GetSwBaseType(btName);
			if (arBaseType != null)
				return arBaseType;


			arBaseType = arSystemManager.CreateSwBaseType("DataType", btName, "", btSize, null, BaseTypeEncoding.None);
			if (arBaseType == null)
				return null;


			arBaseType.Category = "FIXED_LENGTH";

			return arBaseType;
		}


		private ISystemSignal getVersionSignal(string siName, SystemManager arSystemManager)
		{
			ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(siName);
			if (arSystemSignal != null)
				return arSystemSignal;


			arSystemSignal = arSystemManager.CreateSystemSignal("Signal", siName, "", false, null, null, null);
			return arSystemSignal;
		}

		#endregion


		#region private: PDU triggering and port services

		/// <summary>
		/// Uses only the first cluster variant and its first physical channel. The "ST_" names
		/// built here must match the ones looked up in the port loop below.
		/// </summary>
		private void createTriggeringsAndPorts(DbcConverter converter, IISignalIPdu arISignalIPdu, COMdbLib.ICANBus dbCanBus, IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
		{
			IAbstractCanClusterContent arCanClusterContent = arCanCluster.AbstractCanClusterVariants[0];
			ICanPhysicalChannel arCanPhysicalChannel = arCanClusterContent.CanPhysicalChannels[0];

			string ptName = "PT_" + arISignalIPdu.ShortName;
			IPduTriggering arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(ptName, "", arISignalIPdu);
			if (arPduTriggering == null)
				return;  // PduTriggering could not be created, there is no further action needed

			foreach (IISignalToIPduMapping arISignalToIPduMapping in arISignalIPdu.ISignalToIPduMappings)  // foreach signal in pdu
			{
				if (arISignalToIPduMapping.ISignal != null)  // if successfull assigned
				{
					string stName = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arISignalIPdu.ShortName;
					IISignalTriggering arISignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(stName, "", arISignalToIPduMapping.ISignal);
					if (arISignalTriggering != null)  // if CreateISignalTriggering() was successfull
					{
						IISignalTriggeringRefConditional arISignalTriggeringRefCond = arPduTriggering.CreateISignalTriggeringRefConditional(arISignalTriggering);  // create reference from PduTriggering to SignalTriggering  --> is also used to connect SignalToPduMapping to PduTriggering
					}
				}
			}


			#region create SignalPort and PduPort for all ECUs

			// for-each node in ASR Cluster
			foreach (COMdbLib.ICANNode dbCanNode in dbCanBus.CANNodes)
			{
				// generate ECU instance name
				string dbEcuName = converter.getEcuName(dbCanNode, xtSystemManager);
				IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(dbEcuName);

				if (arEcuInstance != null)
				{
					string crSuffix = "CN_" + arCanCluster.ShortName;
					ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(crSuffix);
					if (arCanCommunicationConnector != null)
					{
						string ppName = "PP_" + arISignalIPdu.ShortName + "_Rx";
						IIPduPort arIPduPort = arCanCommunicationConnector.CreateIPduPort(ppName, "", CommunicationDirection.In);

						if (arIPduPort != null)
						{
							arIPduPort.RegisterEcu(arEcuInstance); 
							arPduTriggering.AddIPduPort(arIPduPort);
							arPduTriggering.RegisterEcu(arEcuInstance);

							converter.createISignalIPduRefConditionals(arEcuInstance, arCanCluster.ShortName, CommunicationDirection.In, arISignalIPdu, arSystemManager);

							foreach (IISignalToIPduMapping arISignalToIPduMapping in arISignalIPdu.ISignalToIPduMappings)
							{
								// get SignalTriggering
								string stName = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arISignalIPdu.ShortName;
								IISignalTriggering arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(stName);  // created at 'get ISignalToIPduMapping & create ISignalTriggering'

								if (arISignalTriggering != null)
								{
									IISignalTriggeringRefConditional arISignalTriggeringRefCond = arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);  // is created at 'foreach signal in pdu'  --> is also used to connect SignalToPduMapping to PduTriggering
									// A missing ref conditional or port ends the whole method, so
									// the remaining signals and nodes get no ports.
									if (arISignalTriggeringRefCond == null)
										return;

									// create ISignalPort
									string spName = "SP_" + arISignalToIPduMapping.ShortName + "_o" + arISignalIPdu.ShortName + "_Rx";
									IISignalPort arISignalPort = arCanCommunicationConnector.CreateISignalPort(spName, "", CommunicationDirection.In);
									if (arISignalPort == null)
										return;

									// add ISignalPort to SignalTriggering
									arISignalPort.RegisterEcu(arEcuInstance);
									arISignalTriggering.AddISignalPort(arISignalPort);
									// connect with ISignalTriggering
									arISignalTriggeringRefCond.RegisterEcu(arEcuInstance);
								}
							}
						}

					}  // end if (CanCommunicationConnector != null)

				}  // end if (ECU Instance != null)

			}  // end foreach ASR node in cluster


			#endregion
		}
		#endregion

	}
}
