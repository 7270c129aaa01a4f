using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model;
using System.Runtime.ExceptionServices;
using GenTool_CsAsrSystemDesc.DbExtension;
using System.Security.Permissions;

// Database converter for Torronix
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	/// <summary>
	/// Torronix variant: adds Dcm protocol and OBD attributes after the base conversion and turns
	/// off all NM user data handling.
	/// </summary>
	class DbcConverter4Torronix : DbcConverter
	{
		/// <summary>
		/// Constructor 
		/// </summary>
		public DbcConverter4Torronix(DbcAttributes4Torronix attributes)
			: base(GenTool_CsAsrSystemDesc.Model.Oem.TorronixAb, attributes)
		{
		}

		/// <summary>
		/// Sets the attributes for a ICanCluster.
		/// </summary>
		/// <param name="dbCanBus"></param>
		/// <param name="arCanCluster"></param>
		/// <param name="xtSystemManager"></param>
		/// <param name="arSystemManager"></param>
		public override void SetDcmAttributes(ICANBus dbCanBus, GenTool_CsAsrSystemDesc.Model.ICanCluster arCanCluster, ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
		{
			// call base class function
			base.SetDcmAttributes(dbCanBus, arCanCluster, xtSystemManager, arSystemManager);

			// Torronix specific analysis 
			string systemSignalName = "__" + arCanCluster.ShortName;
			foreach (ICANFrame dbCanFrame in dbCanBus.CANFrames)
			{
				MessageType mt = attributes.GetValues(dbCanFrame, null).MessageType;

				// Only Dcm request frames and physical responses get a protocol type.
				if (mt == MessageType.DcmPhysReq ||
					mt == MessageType.DcmFuncReq ||
					mt == MessageType.DcmBothReq ||
					mt == MessageType.DcmPhysRsp)
				{
					GenTool_CsAsrSystemDesc.Model.IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(((IStructDef)dbCanFrame).Name, systemSignalName);
					// Frames without a matching Dcm PDU are skipped unchanged.
					if (arDcmIPdu != null)
					{
						// Masking with 0x7FFF0000 drops bit 31 and the low 16 address bits, so an
						// ID such as 0x98DAF110 yields 0x18DA0000 and is marked UDS; any other ID
						// becomes J1939.
						arDcmIPdu.ProtocolType = ((dbCanFrame.ID & 0x7FFF0000) == 0x18DA0000) || ((dbCanFrame.ID & 0x7FFF0000) == 0x18DB0000) ? 
							GenTool_CsAsrSystemDesc.Model.DcmProtocolType.UDS : 
							GenTool_CsAsrSystemDesc.Model.DcmProtocolType.J1939;
					}
				}
			}

			foreach (ICANNode dbCanNode in dbCanBus.CANNodes)
			{
				string nodeName = getNodeName(dbCanNode, xtSystemManager);
				GenTool_CsAsrSystemDesc.Model.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, nodeName);
				// Nodes without a matching ECU instance get no OBD flag.
				if (arEcuInstance != null)
				{
					arEcuInstance.IsOBDrelevant = attributes.GetValues(dbCanNode).IsOBDrelevant;
				}
			}
		}

		/// <summary>
		/// Check whether frame is NM user data message.
		/// </summary>
		/// <param name="dbFrameOrPDU"></param>
		/// <returns></returns>
		protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
		{
			// always false as there is no NM user data defined in Volvos DB
			return false;
		}

		/// <summary>
		/// Returning false means no signal is treated as NM user data.
		/// </summary>
		protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
		{
			// always false as there is no NM user data defined in Volvos DB
			return false;
		}

		protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
		{
			// do nothing as there is no NM message defined in Volvos DB
		}
	}
}
