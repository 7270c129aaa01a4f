/*
 * Adapts the generic LDF conversion for one OEM. The only override gives routing signatures to
 * signal PDUs and their signals.
 */
using COMdbLib = Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	class LdfConverter4Ralretor
				: LdfConverter
	{

		#region constructor

		public LdfConverter4Ralretor(string channelPostfix)
					: base (Oem.Ralretor, channelPostfix)
		{
		}

		#endregion


		#region UDP

		/// <summary>
		/// For signal frames only, the PDU's signature is its own short name and each non-update
		/// signal's signature is its name unchanged. PDUs and signals are looked up by name plus
		/// cluster or frame suffix; anything not found is skipped.
		/// </summary>
		protected override
					void computeRoutingSignatures(COMdbLib.ILINBus dbLinBus, ILinCluster arLinCluster, SystemManager arSystemManager)
		{
			string clSuffix = "_o" + arLinCluster.ShortName;
			foreach (COMdbLib.ILINFrame dbLinFrame in dbLinBus.LINFrames)
			{
				MessageType messageType = getLinMessageType(dbLinFrame);
				string frameName = getFrameName(dbLinFrame);
				string frSuffix = "_o" + frameName + clSuffix;

				switch (messageType)
				{
					case MessageType.Sig:
						IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(frameName, clSuffix);
						if (arISignalIPdu != null)
						{
							arISignalIPdu.RoutingSignature = arISignalIPdu.ShortName;
							foreach (COMdbLib.IMappedSignal mappedSignal in dbLinFrame.MappedSignals)
							{
								COMdbLib.ISignal dbSignal = mappedSignal.Signal;
								if (dbSignal != null)
								{
									if (!isUpdateSignal(dbSignal))
									{
										string dbSignalName = getSignalName(dbLinFrame, dbSignal);
										IISignal arISignal = arSystemManager.GetISignal(dbSignalName, frSuffix);
										if (arISignal != null)
										{
											arISignal.RoutingSignature = dbSignalName;
										}
									}
								}
							}
						}
						break;
					default:
						//supress warning
						break;

				}
			}
		}

		#endregion

	}
}
