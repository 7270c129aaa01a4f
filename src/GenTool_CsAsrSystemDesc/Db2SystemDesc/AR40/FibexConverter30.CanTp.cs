/*
 * Builds the CAN transport-protocol part of an AUTOSAR 4 system model from a FIBEX system
 * description. CreateCanTpConfigs makes three passes in a fixed order. The first creates one TP
 * config with a full-duplex "TPCH" channel per CAN cluster and records on each FIBEX channel
 * whether it carries TP. The second registers ECUs that have no Master as TP nodes and TpEcu
 * entries. The third turns diagnostic request PDUs into functional or physical TP connections, and
 * it depends on the configs, channels and IsTpChannel flags left by the earlier passes. The
 * getCanTpAddress, getCanTpNode and getCanTpEcu helpers look an object up by a derived key and
 * create it on a miss, so repeated calls share one object.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
	internal partial class FibexConverter30
	{
		/// <summary>
		/// Returns nothing; all results are added to arSystemManager. Clusters, ECUs or PDUs that
		/// fail a check are skipped without a message, except for the response-count warnings in
		/// the physical case.
		/// </summary>
		public void CreateCanTpConfigs(SystemManager fxSystemManager, Model40.SystemManager arSystemManager)
		{
			// Incremented only when a TP config was created, so the channels of successive CAN
			// clusters get ids 0, 1, 2 and so on, with no gaps for skipped clusters.
			long
				tpConfigIdx = 0;

			foreach (ICluster fxCluster in fxSystemManager.Clusters)
			{
				if (fxCluster.CAN)
				{
					Model40.ICanCluster
						arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
					if (arCanCluster != null)
					{
						Model40.ICanTpConfig
							arCanTpConfig = arSystemManager.CreateCanTpConfig(PACKAGE_TP, fxCluster.ShortName, "", arCanCluster);
						if (arCanTpConfig != null)
						{
							Model40.ICanTpChannel
								arCanTpChannel = arCanTpConfig.CreateCanTpChannel("TPCH", "", tpConfigIdx++, Model40.CanTpChannelMode.FullDuplexMode);
							if (arCanTpChannel != null)
							{
								foreach (IChannel fxChannel in fxCluster.Channels)
								{
									// The physical channel is looked up only when the cluster has
									// exactly one variant; with zero or several variants
									// IsTpChannel is left as it was.
									if (arCanCluster.CanClusterVariants.Count == 1)
									{
										Model40.ICanPhysicalChannel
											arCanPhysicalChannel = arCanCluster.CanClusterVariants[0].GetCanPhysicalChannel(fxChannel.ShortName);
										// An IsTpChannel value that is already set is kept; only
										// channels with no value get one derived from their
										// physical channel.
										if (arCanPhysicalChannel != null
											&& !fxChannel.IsTpChannel.HasValue)
										{
											fxChannel.IsTpChannel = isTpChannel(arCanPhysicalChannel);
										}
									}
								}
							}
						}
					}
				}
			}

			foreach (IECU fxEcu in fxSystemManager.ECUs)
			{
				// Only ECUs whose Master is null are registered here.
				if (fxEcu.Master == null)
				{
					Model40.IEcuInstance
						arEcuInstance = arSystemManager.GetEcuInstance(fxEcu.ShortName);
					if (arEcuInstance != null)
					{
						foreach (IConnector fxConnector in fxEcu.Connectors)
						{
							IChannel
								fxChannel = fxConnector.Channel;
							// Passes when IsTpChannel is true or unset (null); only an explicit
							// false skips the connector.
							if (fxChannel != null
								&& !(!fxChannel.IsTpChannel.GetValueOrDefault() && fxChannel.IsTpChannel.HasValue))
							{
								List<ICluster>
									fxClusters = fxSystemManager.GetClusters(fxChannel);
								// The channel must belong to exactly one cluster; a channel shared
								// by several clusters, or found in none, is skipped.
								if (fxClusters.Count != 0 && fxClusters.Count == 1)
								{
									ICluster
										fxCluster = fxClusters[0];

									if (fxCluster.CAN)
									{
										// The connector name is built from the cluster and channel
										// names; for example cluster "C1" and channel "CH1" give
										// "CN_C1_oCH1".
										String
											connectorString = "CN_" + fxCluster.ShortName + "_o" + fxChannel.ShortName;
										Model40.ICanCommunicationConnector
											arCanCommConnector = arEcuInstance.GetCanCommunicationConnector(connectorString);
										// Only connectors with a TP address take part, because
										// that address names the node.
										if (arCanCommConnector != null
											&& arCanCommConnector.TpAddress != null)
										{
											Model40.ICanTpConfig
												arCanTpConfig = arSystemManager.GetCanTpConfig(fxCluster.ShortName);
											if (arCanTpConfig != null)
											{
												// The ECU is registered at three levels: on the
												// cluster's config, on the node for its connector
												// address, and on the config's TpEcu entry.
												arCanTpConfig.RegisterEcu(arEcuInstance);
												Model40.ICanTpNode
													arCanTpNode = getCanTpNode(arCanTpConfig, arCanCommConnector, arCanCommConnector.TpAddress.Value);
												if (arCanTpNode != null)
												{
													arCanTpNode.RegisterEcu(arEcuInstance);
													Model40.ICanTpEcu
														arCanTpEcu = getCanTpEcu(arCanTpConfig, arEcuInstance);
													if (arCanTpEcu != null)
													{
														arCanTpEcu.RegisterEcu(arEcuInstance);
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


			// The third pass must run after the first, since it only fetches the config and the
			// "TPCH" channel and never creates them.
			foreach (ICluster fxCluster in fxSystemManager.Clusters)
			{
				if (fxCluster.CAN)
				{
					Model40.ICanCluster
						arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
					if (arCanCluster != null)
					{
						Model40.ICanTpConfig
							arCanTpConfig = arSystemManager.GetCanTpConfig(fxCluster.ShortName);
						if (arCanTpConfig != null)
						{
							Model40.ICanTpChannel
								arCanTpChannel = arCanTpConfig.GetCanTpChannel("TPCH");
							if (arCanTpChannel != null)
							{
								foreach (IChannel fxChannel in fxCluster.Channels)
								{
									// As in the second pass, a null IsTpChannel counts as a TP
									// channel.
									if (fxChannel.IsTpChannel != false
										&& arCanCluster.CanClusterVariants.Count == 1)
									{
										Model40.ICanPhysicalChannel
											arCanPhysicalChannel = arCanCluster.CanClusterVariants[0].GetCanPhysicalChannel(fxChannel.ShortName);
										if (arCanPhysicalChannel != null)
										{
											foreach (Model40.IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
											{
												if (arPduTriggering.IPdu != null
													&& arPduTriggering.IPdu is Model40.IDcmIPdu)
												{
													Model40.IDcmIPdu
														arReqDcmIPdu = (Model40.IDcmIPdu)arPduTriggering.IPdu;
													if (arReqDcmIPdu.PduType == Model40.DiagPduType.DiagRequest
														&& arReqDcmIPdu.TransmitPdu != null)
													{
														// A functional request needs multicast addressing
														// and both TP addresses; otherwise `continue` skips
														// to the next PDU triggering.
														if (arReqDcmIPdu.CommunicationType == Model40.TpCommunicationType.Functional)
														{
															if (arReqDcmIPdu.MulticastAddressing == false
																|| arReqDcmIPdu.SourceTpAddress == null
																|| arReqDcmIPdu.TargetTpAddress == null)
															{
																continue;
															}

															long
																iSourceTpAddress = arReqDcmIPdu.SourceTpAddress.Value,
																iTargetTpAddress = arReqDcmIPdu.TargetTpAddress.Value;

															// The target address object is shared by every
															// connection made for this request and is created if
															// the config lacks it.
															Model40.ICanTpAddress
																arCanTpAddress = getCanTpAddress(arCanTpConfig, iTargetTpAddress);

															if (arCanTpAddress == null)
															{
																continue;
															}

															foreach (Model40.ICommunicationConnector aarTxConnector in arReqDcmIPdu.TxCommunicationConnectors)
															{
																// Only Tx connectors attached to this physical
																// channel are used; connectors on other channels are
																// ignored.
																if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(aarTxConnector) != null)
																{
																	Model40.ICanTpNode
																		arCanTpTxNode = getCanTpNode(arCanTpConfig, aarTxConnector, iSourceTpAddress);

																	if (arCanTpTxNode != null)
																	{
																		arCanTpTxNode.RegisterEcu(aarTxConnector.Parent);

																		// With standard addressing one connection is named
																		// after the request and every matching receiver is
																		// added to it. With extended addressing each
																		// receiver gets its own connection instead.
																		if (getAddressingFormat() == Model40.CanTpAddressingFormat.Standard)
																		{
																			string
																				strCanTpCon = arReqDcmIPdu.ShortName;
																			Model40.ICanTpConnection
																				arCanTpConnection = arCanTpConfig.CreateCanTpConnection(strCanTpCon, getAddressingFormat(), arCanTpChannel, arReqDcmIPdu.TransmitPdu, null, arCanTpAddress, null, Model40.NetworkTargetAddressType.Functional, arReqDcmIPdu, arCanTpTxNode);
																			if (arCanTpConnection != null)
																			{
																				setTpData(arCanTpConnection);
																				arCanTpConnection.RegisterEcu(aarTxConnector.Parent);

																				foreach (Model40.ICommunicationConnector aarRxConnector in arReqDcmIPdu.RxCommunicationConnectors)
																				{
																					// A receiver qualifies only if its functional TP
																					// address equals the request's target address; its
																					// own TP address names its node.
																					if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(aarRxConnector) != null
																						&& aarRxConnector.TpAddress != null
																						&& aarRxConnector.FunctionalTpAddress != null
																						&& aarRxConnector.FunctionalTpAddress.Value == iTargetTpAddress)
																					{
																						Model40.ICanTpNode
																							arCanTpRxNode = getCanTpNode(arCanTpConfig, aarRxConnector, aarRxConnector.TpAddress.Value);

																						if (arCanTpRxNode != null)
																						{
																							// The sender and receiver nodes are each registered
																							// with both ECUs, so both sides know both nodes.
																							arCanTpTxNode.RegisterEcu(aarRxConnector.Parent);
																							arCanTpRxNode.RegisterEcu(aarTxConnector.Parent);
																							arCanTpRxNode.RegisterEcu(aarRxConnector.Parent);
																							arCanTpConnection.AddReceiver(arCanTpRxNode);
																							arCanTpConnection.RegisterEcu(aarRxConnector.Parent);
																						}
																					}
																				}
																			}
																		}
																		else if (getAddressingFormat() == Model40.CanTpAddressingFormat.Extended)
																		{
																			// Extended addressing applies the same receiver
																			// filter as the standard case, but it builds one
																			// connection per receiver.
																			foreach (Model40.ICommunicationConnector arRxConnector in arReqDcmIPdu.RxCommunicationConnectors)
																			{
																				if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arRxConnector) != null
																					&& arRxConnector.TpAddress != null
																					&& arRxConnector.FunctionalTpAddress != null
																					&& arRxConnector.FunctionalTpAddress.Value == iTargetTpAddress)
																				{
																					Model40.ICanTpNode
																						arCanTpRxNode = getCanTpNode(arCanTpConfig, arRxConnector, arRxConnector.TpAddress.Value);

																					if (arCanTpRxNode != null)
																					{

																						arCanTpTxNode.RegisterEcu(arRxConnector.Parent);
																						arCanTpRxNode.RegisterEcu(aarTxConnector.Parent);
																						arCanTpRxNode.RegisterEcu(arRxConnector.Parent);
																						string
																							strCanTpCon = arReqDcmIPdu.ShortName + "_o" + arCanTpRxNode.ShortName;
																						Model40.ICanTpConnection
																							arCanTpConnection = arCanTpConfig.CreateCanTpConnection(strCanTpCon, getAddressingFormat(), arCanTpChannel, arReqDcmIPdu.TransmitPdu, null, arCanTpAddress, arCanTpRxNode, Model40.NetworkTargetAddressType.Functional, arReqDcmIPdu, arCanTpTxNode);
																						if (arCanTpConnection != null)
																						{
																							setTpData(arCanTpConnection);
																							arCanTpConnection.RegisterEcu(aarTxConnector.Parent);
																							arCanTpConnection.RegisterEcu(arRxConnector.Parent);
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}

														// This is a separate check rather than an else
														// branch. A physical request must not use multicast
														// and must have both addresses; a request that fails
														// this produces nothing.
														if (arReqDcmIPdu.CommunicationType == Model40.TpCommunicationType.Physical
															&& arReqDcmIPdu.MulticastAddressing == false
															&& arReqDcmIPdu.SourceTpAddress != null
															&& arReqDcmIPdu.TargetTpAddress != null)
														{
															long
																iSourceTpAddress = arReqDcmIPdu.SourceTpAddress.Value,
																iTargetTpAddress = arReqDcmIPdu.TargetTpAddress.Value;

															foreach (Model40.ICommunicationConnector aarTxConnector in arReqDcmIPdu.TxCommunicationConnectors)
															{
																if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(aarTxConnector) != null)
																{
																	Model40.ICanTpNode
																		arCanTpTxNode = getCanTpNode(arCanTpConfig, aarTxConnector, iSourceTpAddress);

																	if (arCanTpTxNode != null)
																	{
																		arCanTpTxNode.RegisterEcu(aarTxConnector.Parent);

																		foreach (Model40.ICommunicationConnector aarRxConnector in arReqDcmIPdu.RxCommunicationConnectors)
																		{
																			// A receiver matches when its TP address equals the
																			// request's target address. When RemoteTarget is
																			// true, any receiver on the channel that has a TP
																			// address also matches.
																			if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(aarRxConnector) != null
																				&& aarRxConnector.TpAddress != null
																				&& (aarRxConnector.TpAddress.Value == iTargetTpAddress
																				|| arReqDcmIPdu.RemoteTarget == true))
																			{
																				Model40.ICanTpNode
																					arCanTpRxNode = getCanTpNode(arCanTpConfig, aarRxConnector, iTargetTpAddress);

																				if (arCanTpRxNode != null)
																				{
																					arCanTpTxNode.RegisterEcu(aarRxConnector.Parent);
																					arCanTpRxNode.RegisterEcu(aarTxConnector.Parent);
																					arCanTpRxNode.RegisterEcu(aarRxConnector.Parent);

																					List<Model40.IDcmIPdu>
																						arResDcmIPduList = getResponseDcmIPdu(arReqDcmIPdu, aarRxConnector, arCanPhysicalChannel);

																					// A connection is created only when exactly one
																					// response matches. Zero or several matches produce
																					// a warning and no connection.
																					if (arResDcmIPduList.Count == 0)
																					{
																						VConsole.WriteWarning("Fibex diagnostic request frame {0} has no response frame", arReqDcmIPdu.ShortName);
																						VConsole.AppndWarning("Cannot create CAN TP connection");
																					}
																					else if (arResDcmIPduList.Count > 1)
																					{
																						VConsole.WriteWarning("Fibex diagnostic request frame {0} has {1:D} possible response frame", arReqDcmIPdu.ShortName, arResDcmIPduList.Count);
																						VConsole.AppndWarning("Cannot create CAN TP connection");
																					}
																					else
																					{
																						Model40.IDcmIPdu
																							arResDcmIPdu = arResDcmIPduList[0];
																						if (arResDcmIPdu.TransmitPdu != null)
																						{
																							string
																								strCanTpCon = arReqDcmIPdu.ShortName + "_o" + arCanTpRxNode.ShortName;
																							Model40.ICanTpConnection
																								arCanTpConnection = arCanTpConfig.CreateCanTpConnection(strCanTpCon, getAddressingFormat(), arCanTpChannel, arReqDcmIPdu.TransmitPdu, arResDcmIPdu.TransmitPdu, null, arCanTpRxNode, Model40.NetworkTargetAddressType.Physical, arReqDcmIPdu, arCanTpTxNode);
																							if (arCanTpConnection != null)
																							{
																								setTpData(arCanTpConnection);
																								arCanTpConnection.RegisterEcu(aarTxConnector.Parent);
																								arCanTpConnection.RegisterEcu(aarRxConnector.Parent);

																								string
																									strCanTpResCon = arResDcmIPdu.ShortName + "_o" + arCanTpRxNode.ShortName;
																								Model40.ICanTpConnection
																									arCanTpResConnection = arCanTpConfig.CreateCanTpConnection(strCanTpResCon, getAddressingFormat(), arCanTpChannel, arResDcmIPdu.TransmitPdu, arReqDcmIPdu.TransmitPdu, null, arCanTpTxNode, Model40.NetworkTargetAddressType.Physical, arResDcmIPdu, arCanTpRxNode);
																								if (arCanTpResConnection != null)
																								{
																									setTpData(arCanTpResConnection);
																									arCanTpResConnection.RegisterEcu(aarTxConnector.Parent);
																									arCanTpResConnection.RegisterEcu(aarRxConnector.Parent);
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
					}
				}
			}
		}
		/// <summary>
		/// Collects every physical diagnostic response on the channel whose addresses mirror the
		/// request's and that is sent from the given receiver connector. For example, a request
		/// from 0x0F1 to 0x010 matches a response from 0x010 to 0x0F1. The caller treats any count
		/// other than one as an error.
		/// </summary>
		private List<Model40.IDcmIPdu> getResponseDcmIPdu(Model40.IDcmIPdu arReqDcmIPdu, Model40.ICommunicationConnector arRxConnector, Model40.ICanPhysicalChannel arCanPhysicalChannel)
		{
			List<Model40.IDcmIPdu>
				arResDcmIPduList = new List<Model40.IDcmIPdu>();
			foreach (Model40.IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
			{
				if (arPduTriggering.IPdu != null
					&& arPduTriggering.IPdu is Model40.IDcmIPdu)
				{
					Model40.IDcmIPdu
						arResDcmIPdu = (Model40.IDcmIPdu)arPduTriggering.IPdu;
					if (arResDcmIPdu.PduType == Model40.DiagPduType.DiagResponse
						&& arResDcmIPdu.CommunicationType == Model40.TpCommunicationType.Physical
						&& arResDcmIPdu.TargetTpAddress == arReqDcmIPdu.SourceTpAddress
						&& arResDcmIPdu.SourceTpAddress == arReqDcmIPdu.TargetTpAddress
						&& arResDcmIPdu.ContainsTxCommunicationConnector(arRxConnector))
					{
						arResDcmIPduList.Add(arResDcmIPdu);
					}
				}
			}
			return arResDcmIPduList;
		}
		private Model40.ICanTpAddress getCanTpAddress(Model40.ICanTpConfig arCanTpConfig, long tpAddress)
		{
			// The address is written as at least four uppercase hex digits; for example 26 gives
			// "TA_0x001A". One address object therefore exists per value in each config.
			String strCanTpAddress = "TA_0x" + tpAddress.ToString("X4");
			Model40.ICanTpAddress
				arCanTpAddress = arCanTpConfig.GetCanTpAddress(strCanTpAddress);
			if (arCanTpAddress != null)
			{
				return arCanTpAddress;
			}

			// CanTpAddress always has be filled with data
			return arCanTpConfig.CreateCanTpAddress(strCanTpAddress, "", tpAddress);
		}
		private Model40.ICanTpNode getCanTpNode(Model40.ICanTpConfig arCanTpConfig, Model40.ICommunicationConnector arConnector, long tpAddress)
		{
			// The key combines the address and the ECU of the connector; for example 0x10 on ECU
			// "Ecu1" gives "TN_0x0010_Ecu1". The same address on two ECUs therefore gives two
			// nodes.
			String strCanTpNode = "TN_0x" + tpAddress.ToString("X4") + "_" + arConnector.Parent.ShortName;
			Model40.ICanTpNode
				arCanTpNode = arCanTpConfig.GetCanTpNode(strCanTpNode);
			if (arCanTpNode != null)
			{
				return arCanTpNode;
			}

			// The address object is fetched or created first, because the new node refers to it.
			Model40.ICanTpAddress
				arCanTpAddress = getCanTpAddress(arCanTpConfig, tpAddress);

			if (arCanTpAddress == null)
			{
				return null;
			}

			arCanTpNode = arCanTpConfig.CreateCanTpNode(strCanTpNode, "", arConnector, arCanTpAddress);
			if (arCanTpNode == null)
			{
				return null;
			}

			// CanTpNode always has be filled with data
			setTpData(arCanTpNode, tpAddress);

			return arCanTpNode;
		}
		/// <summary>
		/// Returns the config's existing entry for the ECU, or creates one, so each ECU gets at
		/// most one entry per config.
		/// </summary>
		private Model40.ICanTpEcu getCanTpEcu(Model40.ICanTpConfig arCanTpConfig, Model40.IEcuInstance arEcuInstance)
		{
			Model40.ICanTpEcu
				arCanTpEcu = arCanTpConfig.GetCanTpEcu(arEcuInstance);
			if (arCanTpEcu != null)
			{
				return arCanTpEcu;
			}
			// A new entry is created with the fixed value 5e-3 as its first argument.
			return arCanTpConfig.CreateCanTpEcu(5e-3, arEcuInstance);
		}
	} // FibexConverter30
} // GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
