/*
 * Converts FIBEX FlexRay transport-protocol configuration into the AUTOSAR system model.
 * CreateFlexRayTpChannels hands off to the base converter when the first TP config has no
 * channels. It creates nothing for AR31 models. Otherwise it works through each TP config in two
 * passes: first it creates TP nodes with their addresses and ECU connectors on each matching
 * physical channel, then it creates TP channels whose connections find those nodes again by short
 * name, so the node pass must run first. Each connection gets diagnostic request/response IPdus,
 * triggerings and ports. getChannel resolves the FIBEX channel of a node, and
 * createISignalTriggerings separately attaches signal triggerings to an IPdu triggering.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
   internal partial class FibexConverter30 : FibexConverter
   {

	  /// <summary>
	  /// For each mapping whose signal is set and is not a signal group, creates a signal
	  /// triggering named "ST_&lt;mapping&gt;__&lt;ipName&gt;" on the physical channel and attaches
	  /// it to the given IPdu triggering. For example, mapping "Speed" with ipName "Ip1" gives
	  /// "ST_Speed__Ip1".
	  /// </summary>
	  private void createISignalTriggerings(string ipName, IEnumerable<IISignalToIPduMapping> arISignalToIPduMappings, IPhysicalChannel arPhysicalChannel, IIPduTriggering arIPduTriggering)
	  {
		 foreach (IISignalToIPduMapping isToIpduMapping in arISignalToIPduMappings)
		 {
			if (isToIpduMapping.Signal != null)
			{
			   // Signal groups get no triggering of their own here.
			   if (!(isToIpduMapping.Signal.SystemSignal is ISystemSignalGroup))
			   {
				  string arName = "ST_" + isToIpduMapping.ShortName + "__" + ipName;
				  IISignalTriggering isTrg = arPhysicalChannel.CreateISignalTriggering(arName, "", isToIpduMapping.Signal);
				  // A null result from the channel leaves the IPdu triggering unchanged.
				  if (isTrg != null)
				  {
					 arIPduTriggering.AddISignalTriggering(isTrg);
				  }
			   }
			}
		 }
	  }

	  /// <summary>
	  /// Builds AUTOSAR TP nodes, channels and connections from the FIBEX TP configuration. Each
	  /// lookup that misses (channel, cluster, physical channel, ECU, connector, PDU) skips that
	  /// element and moves on rather than failing.
	  /// </summary>
	  public override void CreateFlexRayTpChannels(GenTool_CsAsrSystemDesc.FibexModel.SystemManager fxSystemManager, GenTool_CsAsrSystemDesc.Model.SystemManager arSystemManager)
	  {
		 // Only the first TP config is checked for channels: if it has none, the whole conversion
		 // goes to the base class even when later configs do have channels.
		 if (fxSystemManager.TpConfigs.Count == 0 || fxSystemManager.TpConfigs[0].TpChannels.Count == 0)
		 {
			base.CreateFlexRayTpChannels(fxSystemManager, arSystemManager);
			return;
		 }

		 // AR31 targets get no TP channels from this override at all.
		 if (arSystemManager.AR31)
		 {
			return;
		 }

		 foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpConfig fxTpConfig in fxSystemManager.TpConfigs)
		 {
			// First pass: TP nodes. These must exist before the channel pass below, which finds
			// them again by short name with GetFlexRayTpNode.
			foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNode in fxTpConfig.TpNodes)
			{
			   GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel = getChannel(fxTpNode);
			   if (fxChannel != null)
			   {
				  List<GenTool_CsAsrSystemDesc.FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
				  // A channel belonging to several clusters, or to none, is ambiguous, so the node
				  // is skipped.
				  if (fxClusters.Count == 1)
				  {
					 GenTool_CsAsrSystemDesc.Model.IFlexRayCluster arFrCluster = arSystemManager.GetFlexRayCluster(fxClusters[0].ShortName);
					 if (arFrCluster != null)
					 {
						GenTool_CsAsrSystemDesc.Model.IFlexRayPhysicalChannel arFrPhysicalChannel = arFrCluster.GetFlexRayPhysicalChannel(fxChannel.ShortName);
						if (arFrPhysicalChannel != null)
						{
						   GenTool_CsAsrSystemDesc.Model.ITpAddress arTpAddress = null;
						   if (fxTpNode.TpAddress != null)
						   {
							  // An address element without a value drops the whole node, whereas a
							  // node with no address element at all is still created with a null
							  // address.
							  if (!fxTpNode.TpAddress.Value.HasValue)
								 continue;

							  // The name is the value in upper-case hex padded to at least four
							  // digits, e.g. 0x1A gives "TA_0x001A". An existing address with that
							  // name is reused, so nodes with the same value share one address
							  // object.
							  string arTpAddressShortName = "TA_0x" + fxTpNode.TpAddress.Value.Value.ToString("X4");
							  arTpAddress = arFrPhysicalChannel.GetTpAddress(arTpAddressShortName);
							  if (arTpAddress == null)
							  {
								 arTpAddress = arFrPhysicalChannel.CreateTpAddress(arTpAddressShortName, "", (long)fxTpNode.TpAddress.Value);
								 if (arTpAddress == null)
									continue;
							  }
						   }
						   GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode arTpNode = arFrPhysicalChannel.CreateFlexRayTpNode(fxTpNode.ShortName, "", arTpAddress, null);
						   if (arTpNode != null)
						   {
							  // This must match the name of the ECU's FlexRay communication
							  // connector for this cluster and channel, e.g. cluster "C1" and
							  // channel "A" give "CN_C1__A". ECUs without such a connector are not
							  // linked to the node.
							  string fxCommunicationConnectorName = "CN_" + fxClusters[0].ShortName + "__" + fxChannel.ShortName;
							  foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxTpNode.Connectors)
							  {
								 if (fxConnector.Parent != null)
								 {
									GenTool_CsAsrSystemDesc.Model.IEcuInstance arEcu = arSystemManager.GetEcuInstance(PACKAGE_ECU, fxConnector.Parent.ShortName);
									if (arEcu != null)
									{
									   GenTool_CsAsrSystemDesc.Model.IFlexRayCommunicationConnector arCommunicationConnector = arEcu.GetFlexRayCommunicationConnector(fxCommunicationConnectorName);
									   if (arCommunicationConnector != null)
									   {
										  arTpNode.AddConnector(arCommunicationConnector);
										  arTpNode.RegisterEcu(arEcu);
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

			// Second pass: TP channels and their connections, using the same single-cluster
			// physical channel lookup as the node pass.
			foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpChannel fxTpChannel in fxTpConfig.TpChannels)
			{
			   GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel = getChannel(fxTpChannel);
			   if (fxChannel != null)
			   {
				  List<GenTool_CsAsrSystemDesc.FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
				  if (fxClusters.Count == 1)
				  {
					 GenTool_CsAsrSystemDesc.Model.IFlexRayCluster arFrCluster = arSystemManager.GetFlexRayCluster(fxClusters[0].ShortName);
					 if (arFrCluster != null)
					 {
						GenTool_CsAsrSystemDesc.Model.IFlexRayPhysicalChannel arFrPhysicalChannel = arFrCluster.GetFlexRayPhysicalChannel(fxChannel.ShortName);
						if (arFrPhysicalChannel != null)
						{
						   {
							  {
								 // Addressing is passed as true only for FrtpTb; a missing
								 // addressing type counts as false.
								 GenTool_CsAsrSystemDesc.Model.IFlexRayTpChannel arTpChannel = arFrPhysicalChannel.CreateFlexRayTpChannel(
									fxTpChannel.ShortName,
									getAckType(fxTpChannel.AckType),
									fxTpChannel.AddressingType != null ? fxTpChannel.AddressingType.Value == FrtpAddressingType.FrtpTb : false,
									fxTpChannel.MaxBlockSize,
									fxTpChannel.MaxRetries,
									getMaximumMessageLength(fxTpChannel.MaximumMessageLength),
									null,
									fxTpChannel.GroupSegmentation,
									null,
									getSeconds(fxTpChannel.TimeoutBs),
									getSeconds(fxTpChannel.TimeoutCr),
									fxTpChannel.TransmitCancellation
									);
								 if (arTpChannel != null)
								 {
									// Length used for both physical request and response IPdus:
									// the larger value when the message length is FrtpL4g,
									// otherwise 32760.
									long diagPduMaxLength = fxTpChannel.MaximumMessageLength != null && fxTpChannel.MaximumMessageLength == FrtpMaximumMessageLength.FrtpL4g ? 34359738360 : 32760;
									// Overhead subtracted from functional request lengths: (8 for
									// FrtpL4g, else 4) times 2, plus (4 for FrtpTb, else 2) times
									// 8. Neither option gives 4*2 + 2*8 = 24; both give 8*2 + 4*8
									// = 48.
									long diagMsgLength = (fxTpChannel.MaximumMessageLength != null && fxTpChannel.MaximumMessageLength == FrtpMaximumMessageLength.FrtpL4g ? 8 : 4) * 2 + (fxTpChannel.AddressingType != null && fxTpChannel.AddressingType == FrtpAddressingType.FrtpTb ? 4 : 2) * 8;

									foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpConnection fxTpConnection in fxTpChannel.TpConnections)
									{
									   // Both Rx and Tx nodes vote on the addressing kind; nodes
									   // without Addressing do not count.
									   bool isFunctional = false;
									   bool isPhysical = false;
									   foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeRx in fxTpConnection.TpNodeRxs)
									   {
										  if (fxTpNodeRx.Addressing != null)
										  {
											 if (fxTpNodeRx.Addressing == AddressingType.Functional)
												isFunctional = true;
											 if (fxTpNodeRx.Addressing == AddressingType.Physical)
												isPhysical = true;
										  }
									   }
									   foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeTx in fxTpConnection.TpNodeTxs)
									   {
										  if (fxTpNodeTx.Addressing != null)
										  {
											 if (fxTpNodeTx.Addressing == AddressingType.Functional)
												isFunctional = true;
											 if (fxTpNodeTx.Addressing == AddressingType.Physical)
												isPhysical = true;
										  }
									   }
									   if (isFunctional || isPhysical)
									   {
										  // A connection that mixes functional and physical nodes,
										  // or has neither, produces nothing.
										  if (!isFunctional || !isPhysical)
										  {
											 // Request NPdus come from the data PDU usages and
											 // response NPdus from the flow-control PDU usages.
											 // Each is found by "<pdu short name>_Tp" and kept
											 // once, even when several usages point to it.
											 List<GenTool_CsAsrSystemDesc.Model.INPdu> arRequestNPdus = new List<GenTool_CsAsrSystemDesc.Model.INPdu>();
											 List<GenTool_CsAsrSystemDesc.Model.INPdu> arResponseNPdus = new List<GenTool_CsAsrSystemDesc.Model.INPdu>();
											 foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpPduUsage fxTpPduUsage in fxTpConnection.TpPduUsages)
											 {
												if (fxTpPduUsage.PduTriggering != null && fxTpPduUsage.PduTriggering.Pdu != null)
												{
												   string arName = fxTpPduUsage.PduTriggering.Pdu.ShortName + "_Tp";
												   GenTool_CsAsrSystemDesc.Model.INPdu arNPdu = arSystemManager.GetNPdu(arName, "");
												   if (arNPdu != null && !arRequestNPdus.Contains(arNPdu))
												   {
													  arRequestNPdus.Add(arNPdu);
												   }
												}
											 }
											 foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpFcPduUsage fxTpFcPduUsage in fxTpConnection.TpFcPduUsages)
											 {
												if (fxTpFcPduUsage.PduTriggering != null && fxTpFcPduUsage.PduTriggering.Pdu != null)
												{
												   string arName = fxTpFcPduUsage.PduTriggering.Pdu.ShortName + "_Tp";
												   GenTool_CsAsrSystemDesc.Model.INPdu arNPdu = arSystemManager.GetNPdu(arName, "");
												   if (arNPdu != null && !arResponseNPdus.Contains(arNPdu))
												   {
													  arResponseNPdus.Add(arNPdu);
												   }
												}
											 }
											 // More than one distinct flow-control NPdu skips the
											 // connection, because only one response NPdu is
											 // passed on below.
											 if (arResponseNPdus.Count <= 1)
											 {
												string arRequestIPduName = fxTpConnection.ShortName + "_Rq";
												string arResponseIPduName = fxTpConnection.ShortName + "_Rs";

												GenTool_CsAsrSystemDesc.Model.IDcmIPdu arRequestIPdu = null;
												GenTool_CsAsrSystemDesc.Model.IDcmIPdu arResponseIPdu = null;
												string arRequestIPduTagName = "PT_" + arRequestIPduName;
												string arResponseIPduTagName = "PT_" + arResponseIPduName;
												GenTool_CsAsrSystemDesc.Model.IIPduTriggering arRequestIPduTag = null;
												GenTool_CsAsrSystemDesc.Model.IIPduTriggering arResponseIPduTag = null;

												// Functional connections get only a request IPdu;
												// the response IPdu and its triggering stay null,
												// which is why response ports below are created only
												// when isFunctional is false.
												if (isFunctional)
												{
												   // The request length is the largest request NPdu
												   // length minus the overhead. For example, NPdus of
												   // 40 and 64 with overhead 24 give 40. With no
												   // request NPdus, 0x38 is used.
												   long? maxLength = null;
												   foreach (GenTool_CsAsrSystemDesc.Model.INPdu arRequstNPdu in arRequestNPdus)
												   {
													  if (maxLength == null)
													  {
														 maxLength = arRequstNPdu.Length;
													  }
													  else
													  {
														 if (maxLength < arRequstNPdu.Length)
														 {
															maxLength = arRequstNPdu.Length;
														 }
													  }
												   }
												   arRequestIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arRequestIPduName, "", "",
													  maxLength != null ? maxLength.Value - diagMsgLength : 0x38, // Used 0x38 as Max request PDU length for Functional Addressing.
													  GenTool_CsAsrSystemDesc.Model.DiagnosticDirection.Request, GenTool_CsAsrSystemDesc.Model.TpCommunicationType.Functional);
												   // Each continue here moves on to the next TP
												   // connection; IPdus created before the failing step
												   // are not removed.
												   if (arRequestIPdu == null)
													  continue;
												   arRequestIPduTag = arFrPhysicalChannel.CreateIPduTriggering(arRequestIPduTagName, "", arRequestIPdu);
												   if (arRequestIPduTag == null)
													  continue;
												}
												else
												{
												   // Physical connections get both request and response
												   // IPdus at the fixed maximum length, and both need a
												   // triggering before going on.
												   arRequestIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arRequestIPduName, "", "",
													  diagPduMaxLength,
													  GenTool_CsAsrSystemDesc.Model.DiagnosticDirection.Request, GenTool_CsAsrSystemDesc.Model.TpCommunicationType.Physical);
												   arResponseIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arResponseIPduName, "", "",
													  diagPduMaxLength,
													  GenTool_CsAsrSystemDesc.Model.DiagnosticDirection.Response, GenTool_CsAsrSystemDesc.Model.TpCommunicationType.Physical);
												   if (arRequestIPdu == null || arResponseIPdu == null)
													  continue;
												   arRequestIPduTag = arFrPhysicalChannel.CreateIPduTriggering(arRequestIPduTagName, "", arRequestIPdu);
												   arResponseIPduTag = arFrPhysicalChannel.CreateIPduTriggering(arResponseIPduTagName, "", arResponseIPdu);
												   if (arRequestIPduTag == null || arResponseIPduTag == null)
													  continue;
												}

												// Collects ECUs already handled for this connection.
												// An ECU reached through several connectors, or
												// through both Rx and Tx nodes, gets ports only at
												// its first occurrence, so an ECU on both sides is
												// wired as a receiver only.
												List<GenTool_CsAsrSystemDesc.Model.IEcuInstance> ecus = new List<GenTool_CsAsrSystemDesc.Model.IEcuInstance>();
												{
												   List<GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode> arFrTpNodesRx = new List<GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode>();
												   foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeRx in fxTpConnection.TpNodeRxs)
												   {
													  // The node was created in the first pass under the
													  // FIBEX node's short name; nodes skipped there are
													  // skipped here too.
													  GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode arTpNodeRx = arFrPhysicalChannel.GetFlexRayTpNode(fxTpNodeRx.ShortName);
													  if (arTpNodeRx != null)
													  {
														 arFrTpNodesRx.Add(arTpNodeRx);
														 // Channel timing values are filled only while still
														 // null, so the first node found wins, Rx before Tx.
														 // Because arTpChannel is shared by all connections
														 // of this TP channel, later connections cannot
														 // override values set by earlier ones.
														 if (arTpChannel.MaxAr == null)
															arTpChannel.MaxAr = fxTpNodeRx.MaxAr;
														 if (arTpChannel.MaxAs == null)
															arTpChannel.MaxAs = fxTpNodeRx.MaxAs;
														 if (arTpChannel.MaxBufferRequest == null)
															arTpChannel.MaxBufferRequest = fxTpNodeRx.BufferRequest;
														 if (arTpChannel.MaxFrIf == null)
															arTpChannel.MaxFrIf = fxTpNodeRx.MaxFrif;

														 if (fxTpNodeRx.StMin != null)
														 {
															// Separation time also counts as unset when it is
															// zero, so a later node's StMin can replace a zero.
															if(arTpChannel.MinimumSeparationTime == null || arTpChannel.MinimumSeparationTime == 0)
															{
															   arTpChannel.MinimumSeparationTime = getMinimumSeparationTime((long)fxTpNodeRx.StMin);
															}
														 }

														 if (arTpChannel.TimeBuffer == null)
															arTpChannel.TimeBuffer = getSeconds(fxTpNodeRx.TimeBuffer);
														 if (arTpChannel.TimeFrIf == null)
															arTpChannel.TimeFrIf = getSeconds(fxTpNodeRx.TimeFrif);
														 if (arTpChannel.TimeoutAr == null)
															arTpChannel.TimeoutAr = getSeconds(fxTpNodeRx.TimeoutAr);
														 if (arTpChannel.TimeoutAs == null)
															arTpChannel.TimeoutAs = getSeconds(fxTpNodeRx.TimeoutAs);

														 foreach (GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arConnector in arTpNodeRx.Connectors)
														 {
															if (!ecus.Contains(arConnector.Parent))
															{
															   ecus.Add(arConnector.Parent);

															   // A receiving ECU gets an inbound port on the
															   // request triggering and, for physical addressing,
															   // an outbound port on the response triggering.
															   string arPortName = "PP_" + arRequestIPdu.ShortName + "_Rx";
															   GenTool_CsAsrSystemDesc.Model.IIPduPort arPort = arConnector.CreateIPduPort(arPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In);
															   if (arPort != null)
															   {
																  arPort.RegisterEcu(arConnector.Parent);
																  arRequestIPduTag.AddIPduPort(arPort);
																  arRequestIPduTag.RegisterEcu(arConnector.Parent);

																  if (isFunctional == false)
																  {
																	 arPortName = "PP_" + arResponseIPdu.ShortName + "_Tx";
																	 arPort = arConnector.CreateIPduPort(arPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.Out);
																	 if (arPort != null)
																	 {
																		arPort.RegisterEcu(arConnector.Parent);
																		arResponseIPduTag.AddIPduPort(arPort);
																		arResponseIPduTag.RegisterEcu(arConnector.Parent);
																	 }
																  }
															   }
															}
														 }
													  }
												   }
												   // Tx nodes mirror the Rx handling with port
												   // directions swapped: an outbound request port and
												   // an inbound response port.
												   List<GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode> arFrTpNodesTx = new List<GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode>();
												   foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeTx in fxTpConnection.TpNodeTxs)
												   {
													  GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode arTpNodeTx = arFrPhysicalChannel.GetFlexRayTpNode(fxTpNodeTx.ShortName);
													  if (arTpNodeTx != null)
													  {
														 arFrTpNodesTx.Add(arTpNodeTx);
														 if (arTpChannel.MaxAr == null)
															arTpChannel.MaxAr = fxTpNodeTx.MaxAr;
														 if (arTpChannel.MaxAs == null)
															arTpChannel.MaxAs = fxTpNodeTx.MaxAs;
														 if (arTpChannel.MaxBufferRequest == null)
															arTpChannel.MaxBufferRequest = fxTpNodeTx.BufferRequest;
														 if (arTpChannel.MaxFrIf == null)
															arTpChannel.MaxFrIf = fxTpNodeTx.MaxFrif;

														 if (fxTpNodeTx.StMin != null)
														 {
															if(arTpChannel.MinimumSeparationTime == null || arTpChannel.MinimumSeparationTime == 0)
															{
															   arTpChannel.MinimumSeparationTime = getMinimumSeparationTime((long)fxTpNodeTx.StMin);
															}
														 }

														 if (arTpChannel.TimeBuffer == null)
															arTpChannel.TimeBuffer = getSeconds(fxTpNodeTx.TimeBuffer);
														 if (arTpChannel.TimeFrIf == null)
															arTpChannel.TimeFrIf = getSeconds(fxTpNodeTx.TimeFrif);
														 if (arTpChannel.TimeoutAr == null)
															arTpChannel.TimeoutAr = getSeconds(fxTpNodeTx.TimeoutAr);
														 if (arTpChannel.TimeoutAs == null)
															arTpChannel.TimeoutAs = getSeconds(fxTpNodeTx.TimeoutAs);

														 foreach (GenTool_CsAsrSystemDesc.Model.ICommunicationConnector arConnector in arTpNodeTx.Connectors)
														 {
															if (!ecus.Contains(arConnector.Parent))
															{
															   ecus.Add(arConnector.Parent);

															   string arPortName = "PP_" + arRequestIPdu.ShortName + "_Tx";
															   GenTool_CsAsrSystemDesc.Model.IIPduPort arPort = arConnector.CreateIPduPort(arPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.Out);
															   if (arPort != null)
															   {
																  arPort.RegisterEcu(arConnector.Parent);
																  arRequestIPduTag.AddIPduPort(arPort);
																  arRequestIPduTag.RegisterEcu(arConnector.Parent);

																  if (isFunctional == false)
																  {
																	 arPortName = "PP_" + arResponseIPdu.ShortName + "_Rx";
																	 arPort = arConnector.CreateIPduPort(arPortName, "", GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In);
																	 if (arPort != null)
																	 {
																		arPort.RegisterEcu(arConnector.Parent);
																		arResponseIPduTag.AddIPduPort(arPort);
																		arResponseIPduTag.RegisterEcu(arConnector.Parent);
																	 }
																  }
															   }
															}
														 }
													  }
												   }
												   // A connection is created only when there is at most
												   // one sender node; with none, the sender is passed
												   // as null.
												   if (arFrTpNodesTx.Count <= 1)
												   {
													  GenTool_CsAsrSystemDesc.Model.INPdu arResponseNPdu = arResponseNPdus.Count > 0 ? arResponseNPdus[0] : null;
													  GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode arTpNodeTx = arFrTpNodesTx.Count > 0 ? arFrTpNodesTx[0] : null;

													  GenTool_CsAsrSystemDesc.Model.IFlexRayTpConnection arTpConnection = null;
													  if (isFunctional)
													  {
														 // Functional connections need at least one Rx node
														 // with an address and take the first Rx node's
														 // address; otherwise the connection is skipped and
														 // its IPdus remain.
														 if (arFrTpNodesRx.Count == 0 || arFrTpNodesRx[0].TpAddress == null)
															continue;
														 arTpConnection = arTpChannel.CreateFlexRayTpConnection(fxTpConnection.ShortName,
															arRequestIPdu, arResponseNPdu,
															true, arFrTpNodesRx[0].TpAddress,
															null,
															arTpNodeTx,
															null
															);
													  }
													  else
													  {
														 // Physical connections pass no address but do pass
														 // the response IPdu.
														 arTpConnection = arTpChannel.CreateFlexRayTpConnection(fxTpConnection.ShortName,
															arRequestIPdu, arResponseNPdu,
															false, null,
															arResponseIPdu,
															arTpNodeTx,
															null
															);
													  }
													  // All Rx nodes become targets and all request NPdus
													  // become transmit PDUs. Every ECU collected above is
													  // then registered on the channel, the connection and
													  // each node involved.
													  if (arTpConnection != null)
													  {
														 foreach (GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode arTpNode in arFrTpNodesRx)
														 {
															arTpConnection.AddTargetTpNode(arTpNode);
														 }
														 foreach (GenTool_CsAsrSystemDesc.Model.INPdu arNPdu in arRequestNPdus)
														 {
															arTpConnection.AddTransmitPdu(arNPdu);
														 }
														 foreach (GenTool_CsAsrSystemDesc.Model.IEcuInstance arEcu in ecus)
														 {
															arTpChannel.RegisterEcu(arEcu);
															arTpConnection.RegisterEcu(arEcu);
															if (arTpNodeTx != null)
															{
															   arTpNodeTx.RegisterEcu(arEcu);
															}
															foreach (GenTool_CsAsrSystemDesc.Model.IFlexRayTpNode arTpNode in arFrTpNodesRx)
															{
															   arTpNode.RegisterEcu(arEcu);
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
							  }
						   }

						}
					 }

				  }
			   }
			}

		 }
	  }

	  /// <summary>
	  /// Returns the first non-null Channel among the node's connectors, or null when there is
	  /// none. The loop keeps running after a match but never replaces it.
	  /// </summary>
	  private GenTool_CsAsrSystemDesc.FibexModel.IChannel getChannel(GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNode)
	  {
		 GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel = null;
		 foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxTpNode.Connectors)
		 {
			if (fxChannel == null)
			{
			   fxChannel = fxConnector.Channel;
			}
		 }
		 return fxChannel;
	  }
   }
}
