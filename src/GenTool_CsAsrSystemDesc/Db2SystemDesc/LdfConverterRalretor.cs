/*
 * Sets LIN routing signatures for one OEM. The signal PDU of each Sig-type frame takes its own
 * short name as its signature, and each non-update signal in it takes its generated signal name.
 * Frames of other message types, and PDUs or signals not found in the model, are skipped.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	/// <summary>
	/// LIN database converter
	/// </summary>
	class LdfConverterRalretor : LdfConverter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LdfConverterRalretor(string channelPostfix)
			: base(GenTool_CsAsrSystemDesc.Model.Oem.Ralretor, channelPostfix)
		{
		}

		/// <summary>
		/// Computes the routing signatures for signals and signal PDUs
		/// </summary>
		/// <param name="dbLinBus"></param>
		/// <param name="arLinCluster"></param>
		/// <param name="arSystemManager"></param>
		protected override void computeRoutingSignatures(ILINBus dbLinBus, GenTool_CsAsrSystemDesc.Model.ILinCluster arLinCluster, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
		{
			string systemSignalName = "__" + arLinCluster.ShortName;

			foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)
			{
				MessageType mt = getLinMessageType(dbLinFrame);
				string frameName = getFrameName(dbLinFrame);
				// Signals are looked up inside the PDU named "__" + frame + "__" + cluster, so
				// frame "F1" on cluster "LIN1" gives "__F1__LIN1".
				string iSignalIPduName = "__" + frameName + systemSignalName;

				// only normal messages
				if (mt == MessageType.Sig)
				{
					GenTool_CsAsrSystemDesc.Model.ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu(frameName, systemSignalName);

					if (arSignalIPdu != null)
					{
						arSignalIPdu.RoutingSignature = arSignalIPdu.ShortName;

						// loop over all signals of the message
						foreach (IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)
						{
							ISignal dbSignal = dbMappedSignal.Signal;
							if (dbSignal != null)
							{
								if (!isUpdateSignal(dbSignal))
								{
									string signalName = getSignalName(dbLinFrame, dbSignal);
									GenTool_CsAsrSystemDesc.Model.IISignal arISignal = arSystemManager.GetISignal(signalName, iSignalIPduName);

									if (arISignal != null)
									{
										arISignal.RoutingSignature = signalName;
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
