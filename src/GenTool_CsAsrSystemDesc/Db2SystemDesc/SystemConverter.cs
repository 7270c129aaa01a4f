/*
 * Turns the gateway routing and partial network settings of a DbExtension system model into
 * objects in the Model system description held by a SystemManager. CreateGatewayRoutings walks
 * five kinds of routing. Each one resolves channel names, finds or creates the gateway through
 * getGateway, and resolves the channel and ECU connector through getChannelAndConnector or
 * getConnector. It then finds triggerings and ports by a fixed naming scheme (PT_, PP_…_Rx/_Tx,
 * ST_, SP_) and creates PDU or signal mappings on the gateway. CreatePNCs checks the vector length
 * and offset, stores them on the SystemManager, and then runs CreateCanPNC or CreateFlexrayPNC.
 * Those fill connector attributes, PNC mappings and I-PDU groups, and then add EIRA/ERA PDUs,
 * which are built on demand from the stored vector length. A failed check writes a
 * WriteError/AppndError pair and skips only that item, so the loops go on.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.DbExtension;

using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using ILinCluster = GenTool_CsAsrSystemDesc.Model.ILinCluster;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using ISystemSignal = GenTool_CsAsrSystemDesc.Model.ISystemSignal;
using PncGatewayType = GenTool_CsAsrSystemDesc.Model.PncGatewayType;
using CommunicationDirection = GenTool_CsAsrSystemDesc.DbExtension.CommunicationDirection;
using SignalProcessing = GenTool_CsAsrSystemDesc.DbExtension.SignalProcessing;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	/// <summary>
	/// Holds no state besides the package-name constants, so one instance can be reused. Every
	/// helper receives the SystemManager as a parameter and reads or changes the model only through
	/// it and through the objects it returns.
	/// </summary>
	internal class SystemConverter
	{
		/// <summary>
		/// Package names passed to SystemManager lookups and factory calls. PACKAGE_ECU must name
		/// the package that holds the ECU instances, because getGateway, CreateCanPNC and
		/// CreateFlexrayPNC look ECUs up by it. The other constants choose where new gateways, PNC
		/// mappings, groups, PDUs, I-signals, data types and system signals are placed.
		/// </summary>
		public const string PACKAGE_SYSTEM = "VehicleProject";
		public const string PACKAGE_CLUSTER = "Cluster";
		public const string PACKAGE_ECU = "ECU";
		public const string PACKAGE_GATEWAY = "Gateway";
		public const string PACKAGE_IPDUGROUP = "IPDUGroup";
		public const string PACKAGE_PDU = "PDU";
		public const string PACKAGE_ISIGNAL = "ISignal";
		public const string PACKAGE_DATATYPE = "DataType";
		public const string PACKAGE_SYSTEMSIGNAL = "Signal";

		//*****************************************************************************
		// Function: Constructor for SystemConverter class
		//*****************************************************************************
		//
		public SystemConverter()
		{
		}

		//*****************************************************************************
		// Function: Creates gateway routings
		//*****************************************************************************
		//
		public void CreateGatewayRoutings( DbExtension.ISystemManager xtSystemManager,
		                                   SystemManager arSystemManager )
		{
			// Each gateway routing entry is handled in five sections in a fixed order: PDUR
			// message, COM message, COM signal, TP high level and TP low level routings. The
			// sections share no state. Each continue inside them skips only the current routing or
			// mapping, not the rest of the gateway routing.
			foreach ( IGatewayRouting xtGatewayRouting in xtSystemManager.GatewayRoutings )
			{
				//
				// PDUR message routings
				//
				foreach ( IPduRMessageRouting xtPduRMessageRouting in xtGatewayRouting.PduRMessageRoutings )
				{
					// A routing with no ECU instance is skipped without a message, because the ECU
					// short name is the key used to find or create the gateway.
					if ( xtPduRMessageRouting.EcuInstance != null )
					{
						// getChannelName prefers CAN, then LIN, then FlexRay. For example, a
						// FlexRay source cluster "FR1" with channel "A" gives "FR1(A)". The names
						// appear in every error message below and also act as the check that a
						// cluster is present.
						string vSourceChannelName = getChannelName( xtPduRMessageRouting.SourceCanCluster, xtPduRMessageRouting.SourceLinCluster, xtPduRMessageRouting.SourceFlexrayCluster, xtPduRMessageRouting.SourceFlexrayChannel);
						string vTargetChannelName = getChannelName( xtPduRMessageRouting.TargetCanCluster, xtPduRMessageRouting.TargetLinCluster, xtPduRMessageRouting.TargetFlexrayCluster, xtPduRMessageRouting.TargetFlexrayChannel);
						
						// An empty name means neither a CAN, LIN nor FlexRay cluster is set on
						// that side, so the routing is dropped without a message.
						if ((vSourceChannelName == "") || (vTargetChannelName == "")) {
							continue;
						}
						
						// getGateway returns an existing gateway for the ECU or creates one. It
						// returns null after reporting a missing ECU, or without a message when
						// the gateway has no ECU. Execution only goes on with a gateway whose Ecu
						// is set, because Ecu is passed on below.
						IGateway arGateway = getGateway( xtPduRMessageRouting.EcuInstance.ShortName,
						                                 "PDUR message routing",
						                                 vSourceChannelName,
						                                 vTargetChannelName,
						                                 arSystemManager );
						
						if (arGateway == null) {
							continue;
						}
						
						
						// Both outputs start as null and are filled through ref by
						// getChannelAndConnector. The null start matters for FlexRay: that method
						// searches for channel A or B and treats a still-null channel as "not
						// found".
						IPhysicalChannel arSourcePhysicalChannel = null;
						ICommunicationConnector arSourceCommunicationConnector = null;
						
						// The Model ECU of the gateway (arGateway.Ecu) is used to look up the
						// connector. The DbExtension ECU instance is passed only for its name in
						// error messages.
						if ( !getChannelAndConnector( xtPduRMessageRouting.EcuInstance,
						                               xtPduRMessageRouting.SourceCanCluster,
						                               xtPduRMessageRouting.SourceLinCluster,
						                               xtPduRMessageRouting.SourceFlexrayCluster,
						                               xtPduRMessageRouting.SourceFlexrayChannel,
						                               "PDUR message routing",
						                               vSourceChannelName,
						                               vTargetChannelName,
						                               arGateway.Ecu,
						                               arSystemManager,
						                               ref arSourcePhysicalChannel,
						                               ref arSourceCommunicationConnector ) ) {
							continue;
						}
						
						
						// The target channel and connector are resolved in the same way. Both
						// sides must succeed before any of the routing's PDU mappings is looked
						// at.
						IPhysicalChannel arTargetPhysicalChannel = null;
						ICommunicationConnector arTargetCommunicationConnector = null;
						
						if ( !getChannelAndConnector( xtPduRMessageRouting.EcuInstance,
						                              xtPduRMessageRouting.TargetCanCluster,
						                              xtPduRMessageRouting.TargetLinCluster,
						                              xtPduRMessageRouting.TargetFlexrayCluster,
						                              xtPduRMessageRouting.TargetFlexrayChannel,
						                              "PDUR message routing",
						                              vSourceChannelName,
						                              vTargetChannelName,
						                              arGateway.Ecu,
						                              arSystemManager,
						                              ref arTargetPhysicalChannel,
						                              ref arTargetCommunicationConnector ) ) {
							continue;
						}

						// Each PDU mapping is checked on its own. A failed lookup reports the
						// error and moves on to the next mapping, so one bad entry does not block
						// the others of the same routing.
						foreach ( DbExtension.IIPduMapping xtIPduMapping in xtPduRMessageRouting.IPduMappings )
						{
							// Mappings that lack a source or a target PDU are ignored without a
							// message.
							if ( ( xtIPduMapping.SourceIPdu != null ) &&
							     ( xtIPduMapping.TargetIPdu != null ) )
							{
								// I-PDU triggerings are found by name as "PT_" plus the PDU short
								// name. For example, the PDU "Msg1" is looked for as "PT_Msg1" on
								// the source physical channel.
								string srIPduTriggningShortName = "PT_" + xtIPduMapping.SourceIPdu.ShortName;
								IIPduTriggering arSourceIPduTriggering = arSourcePhysicalChannel.GetIPduTriggering( srIPduTriggningShortName );
								if ( arSourceIPduTriggering == null ) {
									VConsole.WriteError( "Source pdu {0} not found", xtIPduMapping.SourceIPdu.ShortName );
									VConsole.AppndError( "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtPduRMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								// PDUR routing accepts signal, multiplexed and DCM I-PDUs. Any
								// other type, such as an N-PDU, is reported with the label from
								// getPduType and skipped.
								if ( ( arSourceIPduTriggering.IPdu is ISignalIPdu ) == false &&
								     ( arSourceIPduTriggering.IPdu is IMultiplexedIPdu ) == false &&
								     ( arSourceIPduTriggering.IPdu is IDcmIPdu ) == false) {
									VConsole.WriteError( "Source {0} {1} has wrong type", getPduType( arSourceIPduTriggering.IPdu), xtIPduMapping.SourceIPdu.ShortName );
									VConsole.AppndError( "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtPduRMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								// The gateway ECU must own the receive port "PP_<pdu>_Rx" on its
								// source connector. This proves that it receives the source PDU on
								// that cluster.
								string srIPduPortShortName = "PP_" + xtIPduMapping.SourceIPdu.ShortName + "_Rx";
								if ( arSourceCommunicationConnector.GetIPduPort( srIPduPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not receive source pdu {1}.{2}", xtPduRMessageRouting.EcuInstance.ShortName, vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName );
									VConsole.AppndError( "Cannot configure PDUR message routing to {0}.{1}", vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName );
									continue;
								}
								
								// isOk carries a failure out of the signal loop. A continue inside
								// that loop would only move to the next signal, so break plus this
								// flag is how the whole PDU mapping gets skipped.
								bool isOk = true;
								foreach ( DbExtension.ISystemSignal xtSourceSignal in xtIPduMapping.SourceSignals )
								{
									// Signal triggerings are named "ST_<signal>__<pdu>" and
									// receive ports "SP_<signal>__<pdu>_Rx". For example, signal
									// "Spd" in "Msg1" gives "ST_Spd__Msg1" and "SP_Spd__Msg1_Rx".
									string srISignalTriggeringShortName = "ST_" + xtSourceSignal.ShortName + "__" + xtIPduMapping.SourceIPdu.ShortName;
									string srISignalPortShortName = "SP_" + xtSourceSignal.ShortName + "__" + xtIPduMapping.SourceIPdu.ShortName + "_Rx";
									
									IISignalTriggering arSourceISignalTriggering = arSourcePhysicalChannel.GetISignalTriggering( srISignalTriggeringShortName );
									// Fallback for multiplexed source PDUs: when the direct name
									// does not match, the signal is looked up in the contained
									// signal I-PDU returned by GetSignalIPdu. Both the triggering
									// name and the port name are rebuilt with that PDU's name, so
									// the port check below looks for the port that belongs to the
									// triggering that was found.
									if (arSourceISignalTriggering == null && arSourceIPduTriggering.IPdu is IMultiplexedIPdu)  {
										
										IMultiplexedIPdu pMultiplexedIPdu = (IMultiplexedIPdu)(arSourceIPduTriggering.IPdu);
										ISignalIPdu pSignalIPdu = pMultiplexedIPdu.GetSignalIPdu( xtSourceSignal.ShortName);
										if (pSignalIPdu != null) {
								
											srISignalTriggeringShortName = "ST_" + xtSourceSignal.ShortName + "__" + pSignalIPdu.ShortName;
											srISignalPortShortName = "SP_" + xtSourceSignal.ShortName + "__" + pSignalIPdu.ShortName + "_Rx";
									
											arSourceISignalTriggering = arSourcePhysicalChannel.GetISignalTriggering( srISignalTriggeringShortName );
										}
									}
									
									// The signal is still missing after the fallback, so the whole
									// PDU mapping is given up.
									if ( arSourceISignalTriggering == null ) {
										VConsole.WriteError( "Source signal {0}.{1} not found", xtIPduMapping.SourceIPdu.ShortName, xtSourceSignal.ShortName );
										VConsole.AppndError( "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtPduRMessageRouting.EcuInstance.ShortName );
										isOk = false;
										break;
									}
									
									// Uses the port name that may have been rebuilt for a
									// contained signal I-PDU, so it matches the triggering found
									// above.
									if ( arSourceCommunicationConnector.GetSignalPort( srISignalPortShortName ) == null ) {
										VConsole.WriteError( "ECU {0} does not receive source signal {1}.{2}.{3}", xtPduRMessageRouting.EcuInstance.ShortName, vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, xtSourceSignal.ShortName );
										VConsole.AppndError( "Cannot configure PDUR message routing to {0}.{1}", vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName );
										isOk = false;
										break;
									}
	
								}
								
								// In PDUR routing the source signals are only checked for
								// existence and reception. No signal mappings are made; the
								// gateway maps the whole PDU below.
								if ( isOk == false ) {
									continue;
								}
								
								// The variable is reused for the target triggering name, built the
								// same way from the target PDU.
								srIPduTriggningShortName = "PT_" + xtIPduMapping.TargetIPdu.ShortName;
								IIPduTriggering arTargetIPduTriggering = arTargetPhysicalChannel.GetIPduTriggering( srIPduTriggningShortName );
								if ( arTargetIPduTriggering == null ) {
									VConsole.WriteError( "Target pdu {0} not found", xtIPduMapping.TargetIPdu.ShortName );
									VConsole.AppndError( "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtPduRMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								// The target must be of the same accepted types as the source:
								// signal, multiplexed or DCM I-PDU.
								if ( ( arTargetIPduTriggering.IPdu is ISignalIPdu ) == false &&
								     ( arTargetIPduTriggering.IPdu is IMultiplexedIPdu ) == false &&
								     ( arTargetIPduTriggering.IPdu is IDcmIPdu ) == false ) {
									VConsole.WriteError( "Target {0} {1} has wrong type", getPduType( arTargetIPduTriggering.IPdu), xtIPduMapping.TargetIPdu.ShortName );
									VConsole.AppndError( "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtPduRMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								// On the target side the ECU must own a transmit port, so the
								// suffix is "_Tx" instead of "_Rx".
								srIPduPortShortName = "PP_" + xtIPduMapping.TargetIPdu.ShortName + "_Tx";
								if ( arTargetCommunicationConnector.GetIPduPort( srIPduPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not send target pdu {1}.{2}", xtPduRMessageRouting.EcuInstance.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName );
									VConsole.AppndError( "Cannot configure PDUR message routing from {0}.{1}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName );
									continue;
								}
	
								// The PDU mapping is created only after every source and target
								// check has passed. The last argument is true exactly when the
								// routing's target cluster is FlexRay.
								arGateway.CreateIPduMapping( arSourceIPduTriggering,
								                             false,
								                             arTargetIPduTriggering,
								                             (xtPduRMessageRouting.TargetFlexrayCluster != null) );

								// Merges RouteDlc onto the source signal I-PDU. A mapping value of
								// true sets it to true. A value of false sets false unless the PDU
								// already holds true. So with mappings false, true, false in that
								// order, the result goes false, then true, then stays true.
								// Multiplexed and DCM source PDUs are left unchanged.
								bool? routeDlc = xtIPduMapping.RouteDlc;
								if ( routeDlc.HasValue && arSourceIPduTriggering.IPdu != null &&
								     arSourceIPduTriggering.IPdu is ISignalIPdu ) {
								    ISignalIPdu pSignalIPdu = (ISignalIPdu)(arSourceIPduTriggering.IPdu);
								    routeDlc = xtIPduMapping.RouteDlc;
								    if ( routeDlc == true) {
								    	pSignalIPdu.RouteDlc = true;
								    } else {
								    	routeDlc = pSignalIPdu.RouteDlc;
								    	if ( routeDlc != true || routeDlc == null) {
								    		pSignalIPdu.RouteDlc = false;
								    	}
								    }
								}

							}
						}
					}
				}
				
				//
				// COM message routings
				//
				foreach ( IComMessageRouting xtComMessageRouting in xtGatewayRouting.ComMessageRoutings )
				{
					// COM message routing resolves the gateway, channels and connectors like PDUR
					// routing. It differs in three ways: DCM I-PDUs are not accepted, there is no
					// multiplexed fallback for signals, and it creates signal mappings, not a PDU
					// mapping.
					if ( xtComMessageRouting.EcuInstance != null )
					{
						string vSourceChannelName = getChannelName( xtComMessageRouting.SourceCanCluster, xtComMessageRouting.SourceLinCluster, xtComMessageRouting.SourceFlexrayCluster, xtComMessageRouting.SourceFlexrayChannel);
						string vTargetChannelName = getChannelName( xtComMessageRouting.TargetCanCluster, xtComMessageRouting.TargetLinCluster, xtComMessageRouting.TargetFlexrayCluster, xtComMessageRouting.TargetFlexrayChannel);
						
						if ((vSourceChannelName == "") || (vTargetChannelName == "")) {
							continue;
						}
						
						IGateway arGateway = getGateway( xtComMessageRouting.EcuInstance.ShortName,
						                                 "COM message routing",
						                                 vSourceChannelName,
						                                 vTargetChannelName,
						                                 arSystemManager );
						
						if (arGateway == null) {
							continue;
						}
						
						
						IPhysicalChannel arSourcePhysicalChannel = null;
						ICommunicationConnector arSourceCommunicationConnector = null;
						
						if ( !getChannelAndConnector( xtComMessageRouting.EcuInstance,
						                               xtComMessageRouting.SourceCanCluster,
						                               xtComMessageRouting.SourceLinCluster,
						                               xtComMessageRouting.SourceFlexrayCluster,
						                               xtComMessageRouting.SourceFlexrayChannel,
						                               "COM message routing",
						                               vSourceChannelName,
						                               vTargetChannelName,
						                               arGateway.Ecu,
						                               arSystemManager,
						                               ref arSourcePhysicalChannel,
						                               ref arSourceCommunicationConnector ) ) {
							continue;
						}
						
						
						IPhysicalChannel arTargetPhysicalChannel = null;
						ICommunicationConnector arTargetCommunicationConnector = null;
						
						if ( !getChannelAndConnector( xtComMessageRouting.EcuInstance,
						                              xtComMessageRouting.TargetCanCluster,
						                              xtComMessageRouting.TargetLinCluster,
						                              xtComMessageRouting.TargetFlexrayCluster,
						                              xtComMessageRouting.TargetFlexrayChannel,
						                              "COM message routing",
						                              vSourceChannelName,
						                              vTargetChannelName,
						                              arGateway.Ecu,
						                              arSystemManager,
						                              ref arTargetPhysicalChannel,
						                              ref arTargetCommunicationConnector ) ) {
							continue;
						}

						
						foreach ( DbExtension.IIPduMapping xtIPduMapping in xtComMessageRouting.IPduMappings )
						{
							if ( ( xtIPduMapping.SourceIPdu != null ) &&
							     ( xtIPduMapping.TargetIPdu != null ) )
							{
								// Same "PT_" naming as in PDUR routing. A missing source
								// triggering skips only this mapping.
								string srIPduTriggningShortName = "PT_" + xtIPduMapping.SourceIPdu.ShortName;
								IIPduTriggering arSourceIPduTriggering = arSourcePhysicalChannel.GetIPduTriggering( srIPduTriggningShortName );
								if ( arSourceIPduTriggering == null ) {
									VConsole.WriteError( "Source pdu {0} not found", xtIPduMapping.SourceIPdu.ShortName );
									VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								// Unlike PDUR routing, only signal and multiplexed I-PDUs are
								// accepted here; a DCM I-PDU is reported as having the wrong type.
								if ( ( arSourceIPduTriggering.IPdu is ISignalIPdu ) == false &&
								     ( arSourceIPduTriggering.IPdu is IMultiplexedIPdu ) == false ) {
									VConsole.WriteError( "Source {0} {1} has wrong type", getPduType( arSourceIPduTriggering.IPdu), xtIPduMapping.SourceIPdu.ShortName );
									VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								string srIPduPortShortName = "PP_" + xtIPduMapping.SourceIPdu.ShortName + "_Rx";
								if ( arSourceCommunicationConnector.GetIPduPort( srIPduPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not receive source pdu {1}.{2}", xtComMessageRouting.EcuInstance.ShortName, vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName );
									VConsole.AppndError( "Cannot configure COM message routing to {0}.{1}", vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName );
									continue;
								}
								
								bool isOk = true;
								// Collects the checked source signals keyed by their I-signal
								// start position. SortedDictionary keeps them in ascending
								// position order for the pairing step below.
								SortedDictionary<long, IISignalTriggering> srcGatewaySourceSignals = new 
								SortedDictionary<long, IISignalTriggering>();
								foreach ( DbExtension.ISystemSignal xtSourceSignal in xtIPduMapping.SourceSignals )
								{
									string srISignalTriggeringShortName = "ST_" + xtSourceSignal.ShortName + "__" + xtIPduMapping.SourceIPdu.ShortName;
									string srISignalPortShortName = "SP_" + xtSourceSignal.ShortName + "__" + xtIPduMapping.SourceIPdu.ShortName + "_Rx";
									
									// No multiplexed fallback is tried here: the triggering must
									// exist under the "ST_<signal>__<pdu>" name of the listed
									// source PDU.
									IISignalTriggering arSourceISignalTriggering = arSourcePhysicalChannel.GetISignalTriggering( srISignalTriggeringShortName );
									if ( arSourceISignalTriggering == null ) {
										VConsole.WriteError( "Source signal {0}.{1} not found", xtIPduMapping.SourceIPdu.ShortName, xtSourceSignal.ShortName );
										VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
										isOk = false;
										break;
									}
									
									if ( arSourceCommunicationConnector.GetSignalPort( srISignalPortShortName ) == null ) {
										VConsole.WriteError( "ECU {0} does not receive source signal {1}.{2}.{3}", xtComMessageRouting.EcuInstance.ShortName, vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, xtSourceSignal.ShortName );
										VConsole.AppndError( "Cannot configure COM message routing to {0}.{1}", vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName );
										isOk = false;
										break;
									}
									                               
									// Signals without a start position pass the checks but are not
									// added, so they can never be paired. If two signals share a
									// position, the first one seen is kept.
									long? pos = arSourceISignalTriggering.ISignal.StartPosition;
									if (pos != null) {
										if (srcGatewaySourceSignals.ContainsKey(pos.Value) == false) {
											srcGatewaySourceSignals.Add(pos.Value,arSourceISignalTriggering);
										}
									}

								}
								
								if ( isOk == false ) {
									continue;
								}
								
								srIPduTriggningShortName = "PT_" + xtIPduMapping.TargetIPdu.ShortName;
								IIPduTriggering arTargetIPduTriggering = arTargetPhysicalChannel.GetIPduTriggering( srIPduTriggningShortName );
								if ( arTargetIPduTriggering == null ) {
									VConsole.WriteError( "Target pdu {0} not found", xtIPduMapping.TargetIPdu.ShortName );
									VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								if ( ( arTargetIPduTriggering.IPdu is ISignalIPdu ) == false &&
								     ( arTargetIPduTriggering.IPdu is IMultiplexedIPdu ) == false ) {
									VConsole.WriteError( "Target {0} {1} has wrong type", getPduType( arTargetIPduTriggering.IPdu), xtIPduMapping.TargetIPdu.ShortName );
									VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
									continue;
								}
								
								srIPduPortShortName = "PP_" + xtIPduMapping.TargetIPdu.ShortName + "_Tx";
								if ( arTargetCommunicationConnector.GetIPduPort( srIPduPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not send target pdu {1}.{2}", xtComMessageRouting.EcuInstance.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName );
									VConsole.AppndError( "Cannot configure COM message routing from {0}.{1}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName );
									continue;
								}
								

								// Target signals are collected the same way, keyed by start
								// position, but they need transmit ports ("SP_…_Tx") on the target
								// connector.
								SortedDictionary<long, IISignalTriggering> targetGatewaySourceSignals = new 
								SortedDictionary<long, IISignalTriggering>();
								foreach ( DbExtension.ISystemSignal xtTargetSignal in xtIPduMapping.TargetSignals )
								{
									string srISignalTriggeringShortName = "ST_" + xtTargetSignal.ShortName + "__" + xtIPduMapping.TargetIPdu.ShortName;
									string srISignalPortShortName = "SP_" + xtTargetSignal.ShortName + "__" + xtIPduMapping.TargetIPdu.ShortName + "_Tx";
									
									IISignalTriggering arTargetISignalTriggering = arTargetPhysicalChannel.GetISignalTriggering( srISignalTriggeringShortName );
									if ( arTargetISignalTriggering == null ) {
										VConsole.WriteError( "Target signal {0}.{1} not found", xtIPduMapping.TargetIPdu.ShortName, xtTargetSignal.ShortName );
										VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
										isOk = false;
										break;
									}
									
									if ( arTargetCommunicationConnector.GetSignalPort( srISignalPortShortName ) == null ) {
										VConsole.WriteError( "ECU {0} does not send target signal {1}.{2}.{3}", xtComMessageRouting.EcuInstance.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtTargetSignal.ShortName );
										VConsole.AppndError( "Cannot configure COM message routing from {0}.{1}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName );
										isOk = false;
										break;
									}
									
									long? pos = arTargetISignalTriggering.ISignal.StartPosition;
									if (pos != null) {
										if (targetGatewaySourceSignals.ContainsKey(pos.Value) == false) {
											targetGatewaySourceSignals.Add(pos.Value,arTargetISignalTriggering);
										}
									}
	
								}
								
								// A failure in the target signal loop skips the mapping, including
								// the proxy handling and the Processing/RouteDlc merge below.
								if ( isOk == false ) {
									continue;
								}
								
								
								// Pairs listed source and target signals by equal start position.
								// For example, a source {0:A, 8:B} and a target {8:X, 16:Y} give a
								// single mapping, B to X. Positions found on one side only are
								// dropped without a message.
								foreach(KeyValuePair<long, IISignalTriggering> kvp in targetGatewaySourceSignals) {
									if (srcGatewaySourceSignals.ContainsKey(kvp.Key)) {
										arGateway.CreateSignalMapping(srcGatewaySourceSignals[kvp.Key],targetGatewaySourceSignals[kvp.Key]);
									}
								}

								// Proxy signals are taken from every triggering carried by the
								// source PDU triggering, not from the listed signals. They are
								// keyed by start position; those without a position are left out.
								SortedDictionary<long, IISignalTriggering> srcProxySignals = new 
								SortedDictionary<long, IISignalTriggering>();
								foreach ( IISignalTriggering iSignalTriggering in arSourceIPduTriggering.ISignalTriggerings) {
									if (iSignalTriggering.ISignal.IsProxySignal) {
										long? pos = iSignalTriggering.ISignal.StartPosition;
										if (pos != null) {
											srcProxySignals.Add(pos.Value,iSignalTriggering);
										}
									}
								}
								
								// Target proxy signals are collected from the target PDU
								// triggering in the same way.
								SortedDictionary<long, IISignalTriggering> targetProxySignals = new 
								SortedDictionary<long, IISignalTriggering>();
								foreach ( IISignalTriggering iSignalTriggering in arTargetIPduTriggering.ISignalTriggerings) {
									if (iSignalTriggering.ISignal.IsProxySignal) {
										long? pos = iSignalTriggering.ISignal.StartPosition;
										if (pos != null) {
											targetProxySignals.Add(pos.Value,iSignalTriggering);
										}
									}
								}
			           
								// The two sides must have the same number of proxy signals. On a
								// mismatch the error is reported and no proxy mappings are made,
								// and neither Processing nor RouteDlc is merged. The listed-signal
								// mappings from above stay in place.
								if (srcProxySignals.Count != targetProxySignals.Count) {
									VConsole.WriteError( "Source pdu {0} has {1:D} gateway signals whereas target pdu {2} has {3:D}",
									                     xtIPduMapping.SourceIPdu.ShortName, srcProxySignals.Count,
									                     xtIPduMapping.TargetIPdu.ShortName, targetProxySignals.Count );
									VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
								} else {
									
									// Each source proxy needs a target proxy at the same start
									// position. Missing partners are reported one by one, while
									// the others are still mapped.
									foreach(KeyValuePair<long, IISignalTriggering> kvp in srcProxySignals) {
										if (targetProxySignals.ContainsKey(kvp.Key) == false) {
											VConsole.WriteError( "Source gateway signal {0} at position {1:D} has no appropriate target gateway signal", kvp.Value.ISignal.ShortName, kvp.Key );
											VConsole.AppndError( "Cannot configure COM message routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtIPduMapping.SourceIPdu.ShortName, vTargetChannelName, xtIPduMapping.TargetIPdu.ShortName, xtComMessageRouting.EcuInstance.ShortName );
											
										} else {
											arGateway.CreateSignalMapping(kvp.Value,targetProxySignals[kvp.Key]);
										
										} 
									}
									
									// Processing merge on the source signal I-PDU. Immediate from
									// the mapping sets Immediate. Any other value sets Defered
									// unless the PDU is already Immediate. So Immediate, once set
									// by any routing, is kept.
									SignalProcessing? processing = xtIPduMapping.Processing;
									bool? routeDlc = xtIPduMapping.RouteDlc;
									// The merge runs when at least one of Processing and RouteDlc
									// is given and the source PDU is a signal I-PDU. Multiplexed
									// source PDUs are not changed.
									if ( ( processing != null || routeDlc != null ) &&
									     arSourceIPduTriggering.IPdu != null &&
									     arSourceIPduTriggering.IPdu is ISignalIPdu ) {
										ISignalIPdu pSignalIPdu = (ISignalIPdu)(arSourceIPduTriggering.IPdu);
		
										if ( processing != null ) {
											if ( processing == SignalProcessing.Immediate ) {
												pSignalIPdu.Processing = Model.SignalProcessing.Immediate;
											} else {
												Model.SignalProcessing? arProcessing = pSignalIPdu.Processing;
												if ( arProcessing != Model.SignalProcessing.Immediate ||
												     arProcessing == null ) {
													pSignalIPdu.Processing = Model.SignalProcessing.Defered;
												}
											}
										}
									
										// Same RouteDlc merge as in PDUR routing: true from any
										// mapping wins, and false only replaces a value that is
										// not true.
										if (routeDlc != null ) {
											routeDlc = xtIPduMapping.RouteDlc;
											if (routeDlc == true) {
												pSignalIPdu.RouteDlc = true;
											} else {
												routeDlc = pSignalIPdu.RouteDlc;
												if ( routeDlc != true || routeDlc == null) {
													pSignalIPdu.RouteDlc = false;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				
				//
				// COM signal routings
				//
				foreach ( IComSignalRouting xtComSignalRouting in xtGatewayRouting.ComSignalRoutings )
				{
					// COM signal routing maps single signals. Each SignalMapping names its own
					// source and target PDU and signal, and creates one gateway signal mapping
					// when all checks pass.
					if ( xtComSignalRouting.EcuInstance != null )
					{
						string vSourceChannelName = getChannelName( xtComSignalRouting.SourceCanCluster, xtComSignalRouting.SourceLinCluster, xtComSignalRouting.SourceFlexrayCluster, xtComSignalRouting.SourceFlexrayChannel);
						string vTargetChannelName = getChannelName( xtComSignalRouting.TargetCanCluster, xtComSignalRouting.TargetLinCluster, xtComSignalRouting.TargetFlexrayCluster, xtComSignalRouting.TargetFlexrayChannel);
						
						if ((vSourceChannelName == "") || (vTargetChannelName == "")) {
							continue;
						}
						
						IGateway arGateway = getGateway( xtComSignalRouting.EcuInstance.ShortName,
						                                 "COM signal routing",
						                                 vSourceChannelName,
						                                 vTargetChannelName,
						                                 arSystemManager );
						
						if (arGateway == null) {
							continue;
						}
						
						
						IPhysicalChannel arSourcePhysicalChannel = null;
						ICommunicationConnector arSourceCommunicationConnector = null;
						
						if ( !getChannelAndConnector( xtComSignalRouting.EcuInstance,
						                               xtComSignalRouting.SourceCanCluster,
						                               xtComSignalRouting.SourceLinCluster,
						                               xtComSignalRouting.SourceFlexrayCluster,
						                               xtComSignalRouting.SourceFlexrayChannel,
						                               "COM signal routing",
						                               vSourceChannelName,
						                               vTargetChannelName,
						                               arGateway.Ecu,
						                               arSystemManager,
						                               ref arSourcePhysicalChannel,
						                               ref arSourceCommunicationConnector ) ) {
							continue;
						}
						
						
						IPhysicalChannel arTargetPhysicalChannel = null;
						ICommunicationConnector arTargetCommunicationConnector = null;
						
						if ( !getChannelAndConnector( xtComSignalRouting.EcuInstance,
						                              xtComSignalRouting.TargetCanCluster,
						                              xtComSignalRouting.TargetLinCluster,
						                              xtComSignalRouting.TargetFlexrayCluster,
						                              xtComSignalRouting.TargetFlexrayChannel,
						                              "COM signal routing",
						                              vSourceChannelName,
						                              vTargetChannelName,
						                              arGateway.Ecu,
						                              arSystemManager,
						                              ref arTargetPhysicalChannel,
						                              ref arTargetCommunicationConnector ) ) {
							continue;
						}

						foreach ( DbExtension.ISignalMapping xtSignalMapping in xtComSignalRouting.SignalMappings )
						{
							// All four references must be set; incomplete signal mappings are
							// skipped without a message.
							if ( ( xtSignalMapping.SourceIPdu != null ) &&
							     ( xtSignalMapping.SourceSignal != null ) &&
							     ( xtSignalMapping.TargetIPdu != null ) &&
							     ( xtSignalMapping.TargetSignal != null ) )
							{
								string srSourceISignalTriggeringShortName = "ST_" + xtSignalMapping.SourceSignal.ShortName + "__" + xtSignalMapping.SourceIPdu.ShortName;
								string srSourceISignalPortShortName = "SP_" + xtSignalMapping.SourceSignal.ShortName + "__" + xtSignalMapping.SourceIPdu.ShortName + "_Rx";
								
								IISignalTriggering arSourceISignalTriggering = arSourcePhysicalChannel.GetISignalTriggering( srSourceISignalTriggeringShortName );
								// When "ST_<signal>__<pdu>" is missing, the source PDU triggering
								// is looked up. If it carries a multiplexed I-PDU, the signal is
								// searched in the contained signal I-PDU that GetSignalIPdu
								// returns for the signal name, with both names rebuilt.
								if ( arSourceISignalTriggering == null ) {
									string srSrcIPduTriggningShortName = "PT_" + xtSignalMapping.SourceIPdu.ShortName;
									IIPduTriggering pSrcIPDuTrig = arSourcePhysicalChannel.GetIPduTriggering( srSrcIPduTriggningShortName );
									if ( pSrcIPDuTrig != null && (pSrcIPDuTrig.IPdu is IMultiplexedIPdu) ) {
										IMultiplexedIPdu mpIPdu = (IMultiplexedIPdu)(pSrcIPDuTrig.IPdu);
										ISignalIPdu mpSignalIPdu = mpIPdu.GetSignalIPdu(xtSignalMapping.SourceSignal.ShortName);
										if (mpSignalIPdu != null) {
								
											srSourceISignalTriggeringShortName = "ST_" + xtSignalMapping.SourceSignal.ShortName + "__" + mpSignalIPdu.ShortName;
											srSourceISignalPortShortName = "SP_" + xtSignalMapping.SourceSignal.ShortName + "__" + mpSignalIPdu.ShortName + "_Rx";
									
											arSourceISignalTriggering = arSourcePhysicalChannel.GetISignalTriggering( srSourceISignalTriggeringShortName );
										}
									}
								}
								// Covers both a failed direct lookup and a failed multiplexed
								// fallback.
								if ( arSourceISignalTriggering == null ) {
									VConsole.WriteError( "Source signal {0}.{1} not found", xtSignalMapping.SourceIPdu.ShortName, xtSignalMapping.SourceSignal.ShortName );
									VConsole.AppndError( "Cannot configure COM signal routing from {0}.{1}.{2} to {3}.{4}.{5} via {6}", vSourceChannelName, xtSignalMapping.SourceIPdu.ShortName, xtSignalMapping.SourceSignal.ShortName, vTargetChannelName, xtSignalMapping.TargetIPdu.ShortName, xtSignalMapping.TargetSignal.ShortName, xtComSignalRouting.EcuInstance.ShortName );
									continue;
								}
								
								// The receive port is checked under the name that matches the
								// triggering that was found, direct or rebuilt.
								if ( arSourceCommunicationConnector.GetSignalPort( srSourceISignalPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not receive source signal {1}.{2}.{3}", xtComSignalRouting.EcuInstance.ShortName, vSourceChannelName, xtSignalMapping.SourceIPdu.ShortName, xtSignalMapping.SourceSignal.ShortName );
									VConsole.AppndError( "Cannot configure COM signal routing to {0}.{1}.{2}", vTargetChannelName, xtSignalMapping.TargetIPdu.ShortName, xtSignalMapping.TargetSignal.ShortName );
									continue;
								}
								
								
								// The target signal is resolved like the source, but with a "_Tx"
								// port, since the gateway ECU must send it.
								string srTargetISignalTriggeringShortName = "ST_" + xtSignalMapping.TargetSignal.ShortName + "__" + xtSignalMapping.TargetIPdu.ShortName;
								string srTargetISignalPortShortName = "SP_" + xtSignalMapping.TargetSignal.ShortName + "__" + xtSignalMapping.TargetIPdu.ShortName + "_Tx";
								
								IISignalTriggering arTargetISignalTriggering = arTargetPhysicalChannel.GetISignalTriggering( srTargetISignalTriggeringShortName );
								if ( arTargetISignalTriggering == null ) {
									string srTargetIPduTriggningShortName = "PT_" + xtSignalMapping.TargetIPdu.ShortName;
									IIPduTriggering pTargetIPDuTrig = arTargetPhysicalChannel.GetIPduTriggering( srTargetIPduTriggningShortName );
									if ( pTargetIPDuTrig != null && (pTargetIPDuTrig.IPdu is IMultiplexedIPdu) ) {
										IMultiplexedIPdu mpIPdu = (IMultiplexedIPdu)(pTargetIPDuTrig.IPdu);
										ISignalIPdu mpSignalIPdu = mpIPdu.GetSignalIPdu(xtSignalMapping.TargetSignal.ShortName);
										if (mpSignalIPdu != null) {
								
											srTargetISignalTriggeringShortName = "ST_" + xtSignalMapping.TargetSignal.ShortName + "__" + mpSignalIPdu.ShortName;
											srTargetISignalPortShortName = "SP_" + xtSignalMapping.TargetSignal.ShortName + "__" + mpSignalIPdu.ShortName + "_Tx";
									
											arTargetISignalTriggering = arTargetPhysicalChannel.GetISignalTriggering( srTargetISignalTriggeringShortName );
										}
									}
								}
								if ( arTargetISignalTriggering == null ) {
									VConsole.WriteError( "Target signal {0}.{1} not found", xtSignalMapping.TargetIPdu.ShortName, xtSignalMapping.TargetSignal.ShortName );
									VConsole.AppndError( "Cannot configure COM signal routing from {0}.{1}.{2} to {3}.{4}.{5} via {6}", vSourceChannelName, xtSignalMapping.SourceIPdu.ShortName, xtSignalMapping.SourceSignal.ShortName, vTargetChannelName, xtSignalMapping.TargetIPdu.ShortName, xtSignalMapping.TargetSignal.ShortName, xtComSignalRouting.EcuInstance.ShortName );
									continue;
								}
								
								if ( arTargetCommunicationConnector.GetSignalPort( srTargetISignalPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not send target signal {1}.{2}.{3}", xtComSignalRouting.EcuInstance.ShortName, vTargetChannelName, xtSignalMapping.TargetIPdu.ShortName, xtSignalMapping.TargetSignal.ShortName );
									VConsole.AppndError( "Cannot configure COM signal routing from {0}.{1}.{2}", vSourceChannelName, xtSignalMapping.SourceIPdu.ShortName, xtSignalMapping.SourceSignal.ShortName );
									continue;
								}
								

								// One signal mapping per SignalMapping entry. Unlike COM message
								// routing, no start positions are compared.
								arGateway.CreateSignalMapping( arSourceISignalTriggering,
								                               arTargetISignalTriggering );
								
								// Applies the same Immediate-wins Processing merge to the signal
								// I-PDU that carries the source signal. For a plain signal I-PDU
								// that is the PDU itself; for a multiplexed one it is the
								// contained signal I-PDU returned for the signal name. Other PDU
								// types are left alone.
								SignalProcessing? processing = xtSignalMapping.Processing;
								if ( processing != null ) {
									string srSrcIPduTriggningShortName = "PT_" + xtSignalMapping.SourceIPdu.ShortName;
									IIPduTriggering pSrcIPDuTrig = arSourcePhysicalChannel.GetIPduTriggering( srSrcIPduTriggningShortName );
									if ( pSrcIPDuTrig != null && pSrcIPDuTrig.IPdu != null) {
										ISignalIPdu pSignalIPdu = null;
										if (pSrcIPDuTrig.IPdu is ISignalIPdu) {
											pSignalIPdu = (ISignalIPdu)(pSrcIPDuTrig.IPdu);
										} else if (pSrcIPDuTrig.IPdu is IMultiplexedIPdu) {
											IMultiplexedIPdu mplxIpdu = (IMultiplexedIPdu)(pSrcIPDuTrig.IPdu);
											pSignalIPdu = mplxIpdu.GetSignalIPdu(xtSignalMapping.SourceSignal.ShortName);
										}
		
										if ( pSignalIPdu != null) {
											processing = xtSignalMapping.Processing;
											if ( processing ==
											     SignalProcessing.Immediate ) {
												pSignalIPdu.Processing = Model.SignalProcessing.Immediate;
											} else {
												Model.SignalProcessing? arProcessing = pSignalIPdu.Processing;
												if ( arProcessing != Model.SignalProcessing.Immediate ||
												     arProcessing == null ) {
													pSignalIPdu.Processing = Model.SignalProcessing.Defered;
												}
											}
										}
									}
								}
	
							}
						}
					}
				}
				
				//
				// TP high level routings
				//
				foreach ( ITpHighLevelRouting xtTpHighLevelRouting in xtGatewayRouting.TpHighLevelRoutings )
				{
					// TP high level routing works on transport protocol connections instead of
					// clusters. Source and target PDUs are taken from the TP connection objects,
					// and one PDU mapping is created per routing.
					if ( xtTpHighLevelRouting.EcuInstance != null )
					{
						// Here the "channel names" are TP connection short names, chosen CAN
						// first, then LIN, then FlexRay. With no connection set, the routing is
						// skipped without a message.
						string vSourceChannelName = "";
						if ( xtTpHighLevelRouting.SourceCanTpConnection != null ) {
							vSourceChannelName = xtTpHighLevelRouting.SourceCanTpConnection.ShortName;
						} else if ( xtTpHighLevelRouting.SourceLinTpConnection != null ) {
							vSourceChannelName = xtTpHighLevelRouting.SourceLinTpConnection.ShortName;
						} else if ( xtTpHighLevelRouting.SourceFlexrayTpConnection != null ) {
							vSourceChannelName = xtTpHighLevelRouting.SourceFlexrayTpConnection.ShortName;
						} else {
							continue;
						}
						
						string vTargetChannelName = "";
						if ( xtTpHighLevelRouting.TargetCanTpConnection != null ) {
							vTargetChannelName = xtTpHighLevelRouting.TargetCanTpConnection.ShortName;
						} else if ( xtTpHighLevelRouting.TargetLinTpConnection != null ) {
							vTargetChannelName = xtTpHighLevelRouting.TargetLinTpConnection.ShortName;
						} else if ( xtTpHighLevelRouting.TargetFlexrayTpConnection != null ) {
							vTargetChannelName = xtTpHighLevelRouting.TargetFlexrayTpConnection.ShortName;
						} else {
							continue;
						}
						
						// The connection names stand in for channel names in getGateway's error
						// text.
						IGateway arGateway = getGateway( xtTpHighLevelRouting.EcuInstance.ShortName,
						                                 "TP high level routing",
						                                 vSourceChannelName,
						                                 vTargetChannelName,
						                                 arSystemManager );
						
						if (arGateway == null) {
							continue;
						}
						
						
						IIPduTriggering arSourceIPduTriggering = null;
						
						if ( xtTpHighLevelRouting.SourceCanTpConnection != null ) {
							// The connection channel is searched by short name across every CAN
							// cluster and channel. It must match exactly once; zero matches are
							// reported as "not found" and more than one as "not unique".
							List<ICanTpConnectionChannel> sourceConnectionChannels = getCanTpConnectionChannels( xtTpHighLevelRouting.SourceCanTpConnection.ShortName, arSystemManager );
							if ( sourceConnectionChannels.Count != 1 ) {
								VConsole.WriteError( "Source CAN TP connection {0} not {1}", vSourceChannelName, ( sourceConnectionChannels.Count == 0 ) ? "found" : "unique" );
								VConsole.AppndError( "Cannot configure TP high level routing to {0}", vTargetChannelName );
								continue;
							}
							
							ICanTpConnectionChannel arSourceConnectionChannel = sourceConnectionChannels[0];
							// A connection channel with no TP SDU is skipped without a message, as
							// are the missing triggering and connector cases below.
							if ( arSourceConnectionChannel.TpSdu == null ) {
								continue;
							}
							
							string sourceIPduTriggningShortName = "PT_" + arSourceConnectionChannel.TpSdu.ShortName;
							// The PDU triggering is looked up on the physical channel that owns
							// the connection channel (its Parent), not on a cluster named in the
							// routing.
							arSourceIPduTriggering = arSourceConnectionChannel.Parent.GetIPduTriggering( sourceIPduTriggningShortName );
							if ( arSourceIPduTriggering == null ) {
								continue;
							}
							
							// getConnector picks the gateway ECU's connector on that physical
							// channel from the cluster type. It is stored in arTargetConnector
							// even though it serves the source side here.
							ICommunicationConnector arTargetConnector = getConnector( arGateway.Ecu, arSourceConnectionChannel.Parent, arSystemManager );
							if ( arTargetConnector == null ) {
								continue;
							}
							
							string srIPduPortShortName = "PP_" + arSourceConnectionChannel.TpSdu.ShortName + "_Rx";
							if ( arTargetConnector.GetIPduPort( srIPduPortShortName ) == null ) {
								// Parent.Parent names the cluster of the physical channel in the
								// message.
								VConsole.WriteError( "ECU {0} does not receive source pdu {1}.{2}", xtTpHighLevelRouting.EcuInstance.ShortName, arSourceConnectionChannel.Parent.Parent.ShortName, arSourceConnectionChannel.TpSdu.ShortName );
								VConsole.AppndError( "Cannot configure TP high level routing to {0}", vTargetChannelName );
								continue;
							}
						} else if ( xtTpHighLevelRouting.SourceLinTpConnection != null ) {
							// LIN TP channels follow the same steps as CAN, with LinTpNSdu as the
							// transported PDU.
							List<ILinTpChannel> sourceConnectionChannels = getLinTpChannels( xtTpHighLevelRouting.SourceLinTpConnection.ShortName, arSystemManager );
							if ( sourceConnectionChannels.Count != 1 ) {
								VConsole.WriteError( "Source LIN TP connection {0} not {1}", vSourceChannelName, ( sourceConnectionChannels.Count == 0 ) ? "found" : "unique" );
								VConsole.AppndError( "Cannot configure TP high level routing to {0}", vTargetChannelName );
								continue;
							}
							
							ILinTpChannel arSourceConnectionChannel = sourceConnectionChannels[0];
							if ( arSourceConnectionChannel.LinTpNSdu == null ) {
								continue;
							}
							
							string sourceIPduTriggningShortName = "PT_" + arSourceConnectionChannel.LinTpNSdu.ShortName;
							arSourceIPduTriggering = arSourceConnectionChannel.Parent.GetIPduTriggering( sourceIPduTriggningShortName );
							if ( arSourceIPduTriggering == null ) {
								continue;
							}
							
							ICommunicationConnector arTargetConnector = getConnector( arGateway.Ecu, arSourceConnectionChannel.Parent, arSystemManager );
							if ( arTargetConnector == null ) {
								continue;
							}
							
							string srIPduPortShortName = "PP_" + arSourceConnectionChannel.LinTpNSdu.ShortName + "_Rx";
							if ( arTargetConnector.GetIPduPort( srIPduPortShortName ) == null ) {
								VConsole.WriteError( "ECU {0} does not receive source pdu {1}.{2}", xtTpHighLevelRouting.EcuInstance.ShortName, arSourceConnectionChannel.Parent.Parent.ShortName, arSourceConnectionChannel.LinTpNSdu.ShortName );
								VConsole.AppndError( "Cannot configure TP high level routing to {0}", vTargetChannelName );
								continue;
							}
						} else if ( xtTpHighLevelRouting.SourceFlexrayTpConnection != null ) {
							// FlexRay TP connections are searched across every FlexRay cluster,
							// channel and TP channel. They too must match exactly once.
							List<IFlexRayTpConnection> sourceConnections = getFlexRayTpConnections( xtTpHighLevelRouting.SourceFlexrayTpConnection.ShortName, arSystemManager );
							if ( sourceConnections.Count != 1 ) {
								VConsole.WriteError( "Source FlexRay TP connection {0} not {1}", vSourceChannelName, ( sourceConnections.Count == 0 ) ? "found" : "unique" );
								VConsole.AppndError( "Cannot configure TP high level routing to {0}", vTargetChannelName );
								continue;
							}
							
							IFlexRayTpConnection arSourceConnection = sourceConnections[0];
							// The connection's SourceTpNode must exist and have exactly one
							// connector, because that connector's ECU decides the direction below.
							if ( ( arSourceConnection.SourceTpNode == null ) ||
							     ( arSourceConnection.SourceTpNode.Connectors.Count != 1 ) ) {
								continue;
							}
							
							// When the SourceTpNode's connector belongs to the gateway ECU, the
							// ReversedTpSdu is taken as the PDU the gateway receives; otherwise
							// the DirectTpSdu. The target branch makes the opposite choice.
							IIPdu sourceTpSdu = ( arSourceConnection.SourceTpNode.Connectors[0].Parent == arGateway.Ecu ) ? arSourceConnection.ReversedTpSdu : arSourceConnection.DirectTpSdu;
							if ( sourceTpSdu == null ) {
								continue;
							}
							
							string sourceIPduTriggningShortName = "PT_" + sourceTpSdu.ShortName;
							// Parent.Parent of the connection is used as the physical channel that
							// carries the triggering and is passed to getConnector.
							arSourceIPduTriggering = arSourceConnection.Parent.Parent.GetIPduTriggering( sourceIPduTriggningShortName );
							if ( arSourceIPduTriggering == null ) {
								continue;
							}
							
							ICommunicationConnector arTargetConnector = getConnector( arGateway.Ecu, arSourceConnection.Parent.Parent, arSystemManager );
							if ( arTargetConnector == null ) {
								continue;
							}
							
							string srIPduPortShortName = "PP_" + sourceTpSdu.ShortName + "_Rx";
							if ( arTargetConnector.GetIPduPort( srIPduPortShortName ) == null ) {
								VConsole.WriteError( "ECU {0} does not receive source pdu {1}.{2}", xtTpHighLevelRouting.EcuInstance.ShortName, arSourceConnection.Parent.Parent.Parent.ShortName, sourceTpSdu.ShortName );
								VConsole.AppndError( "Cannot configure TP high level routing to {0}", vTargetChannelName );
								continue;
							}
						}
						
						// The target side mirrors the source side, but it requires transmit ports
						// ("PP_<sdu>_Tx") on the gateway ECU's connector.
						IIPduTriggering arTargetIPduTriggering = null;
						
						if ( xtTpHighLevelRouting.TargetCanTpConnection != null ) {
							List<ICanTpConnectionChannel> targetConnectionChannels = getCanTpConnectionChannels( xtTpHighLevelRouting.TargetCanTpConnection.ShortName, arSystemManager );
							if ( targetConnectionChannels.Count != 1 ) {
								VConsole.WriteError( "Target CAN TP connection {0} not {1}", vTargetChannelName, ( targetConnectionChannels.Count == 0 ) ? "found" : "unique" );
								VConsole.AppndError( "Cannot configure TP high level routing from {0}", vSourceChannelName );
								continue;
							}
							
							ICanTpConnectionChannel arTargetConnectionChannel = targetConnectionChannels[0];
							if ( arTargetConnectionChannel.TpSdu == null ) {
								continue;
							}
							
							string targetIPduTriggningShortName = "PT_" + arTargetConnectionChannel.TpSdu.ShortName;
							arTargetIPduTriggering = arTargetConnectionChannel.Parent.GetIPduTriggering( targetIPduTriggningShortName );
							if ( arTargetIPduTriggering == null ) {
								continue;
							}
							
							ICommunicationConnector arTargetConnector = getConnector( arGateway.Ecu, arTargetConnectionChannel.Parent, arSystemManager );
							if ( arTargetConnector == null ) {
								continue;
							}
							
							string srIPduPortShortName = "PP_" + arTargetConnectionChannel.TpSdu.ShortName + "_Tx";
							if ( arTargetConnector.GetIPduPort( srIPduPortShortName ) == null ) {
								VConsole.WriteError( "ECU {0} does not send target pdu {1}.{2}", xtTpHighLevelRouting.EcuInstance.ShortName, arTargetConnectionChannel.Parent.Parent.ShortName, arTargetConnectionChannel.TpSdu.ShortName );
								VConsole.AppndError( "Cannot configure TP high level routing from {0}", vSourceChannelName );
								continue;
							}
						} else if ( xtTpHighLevelRouting.TargetLinTpConnection != null ) {
							List<ILinTpChannel> targetConnectionChannels = getLinTpChannels( xtTpHighLevelRouting.TargetLinTpConnection.ShortName, arSystemManager );
							if ( targetConnectionChannels.Count != 1 ) {
								VConsole.WriteError( "Target LIN TP connection {0} not {1}", vTargetChannelName, ( targetConnectionChannels.Count == 0 ) ? "found" : "unique" );
								VConsole.AppndError( "Cannot configure TP high level routing from {0}", vSourceChannelName );
								continue;
							}
							
							ILinTpChannel arTargetConnectionChannel = targetConnectionChannels[0];
							if ( arTargetConnectionChannel.LinTpNSdu == null ) {
								continue;
							}
							
							string targetIPduTriggningShortName = "PT_" + arTargetConnectionChannel.LinTpNSdu.ShortName;
							arTargetIPduTriggering = arTargetConnectionChannel.Parent.GetIPduTriggering( targetIPduTriggningShortName );
							if ( arTargetIPduTriggering == null ) {
								continue;
							}
							
							ICommunicationConnector arTargetConnector = getConnector( arGateway.Ecu, arTargetConnectionChannel.Parent, arSystemManager );
							if ( arTargetConnector == null ) {
								continue;
							}
							
							string srIPduPortShortName = "PP_" + arTargetConnectionChannel.LinTpNSdu.ShortName + "_Tx";
							if ( arTargetConnector.GetIPduPort( srIPduPortShortName ) == null ) {
								VConsole.WriteError( "ECU {0} does not send target pdu {1}.{2}", xtTpHighLevelRouting.EcuInstance.ShortName, arTargetConnectionChannel.Parent.Parent.ShortName, arTargetConnectionChannel.LinTpNSdu.ShortName );
								VConsole.AppndError( "Cannot configure TP high level routing from {0}", vSourceChannelName );
								continue;
							}
						} else if ( xtTpHighLevelRouting.TargetFlexrayTpConnection != null ) {
							List<IFlexRayTpConnection> targetConnections = getFlexRayTpConnections( xtTpHighLevelRouting.TargetFlexrayTpConnection.ShortName, arSystemManager );
							if ( targetConnections.Count != 1 ) {
								VConsole.WriteError( "Target FlexRay TP connection {0} not {1}", vTargetChannelName, ( targetConnections.Count == 0 ) ? "found" : "unique" );
								VConsole.AppndError( "Cannot configure TP high level routing from {0}", vSourceChannelName );
								continue;
							}
							
							IFlexRayTpConnection arTargetConnection = targetConnections[0];
							if ( ( arTargetConnection.SourceTpNode == null ) ||
							     ( arTargetConnection.SourceTpNode.Connectors.Count != 1 ) ) {
								continue;
							}
							
							// Opposite of the source rule: if the gateway ECU owns the
							// SourceTpNode's connector, the DirectTpSdu is the PDU it sends;
							// otherwise the ReversedTpSdu.
							IIPdu targetTpSdu = ( arTargetConnection.SourceTpNode.Connectors[0].Parent == arGateway.Ecu ) ? arTargetConnection.DirectTpSdu : arTargetConnection.ReversedTpSdu;
							if ( targetTpSdu == null ) {
								continue;
							}
							
							string targetIPduTriggningShortName = "PT_" + targetTpSdu.ShortName;
							arTargetIPduTriggering = arTargetConnection.Parent.Parent.GetIPduTriggering( targetIPduTriggningShortName );
							if ( arTargetIPduTriggering == null ) {
								continue;
							}
							
							ICommunicationConnector arTargetConnector = getConnector( arGateway.Ecu, arTargetConnection.Parent.Parent, arSystemManager );
							if ( arTargetConnector == null ) {
								continue;
							}
							
							string srIPduPortShortName = "PP_" + targetTpSdu.ShortName + "_Tx";
							if ( arTargetConnector.GetIPduPort( srIPduPortShortName ) == null ) {
								VConsole.WriteError( "ECU {0} does not send target pdu {1}.{2}", xtTpHighLevelRouting.EcuInstance.ShortName, arTargetConnection.Parent.Parent.Parent.ShortName, targetTpSdu.ShortName );
								VConsole.AppndError( "Cannot configure TP high level routing from {0}", vSourceChannelName );
								continue;
							}
						}
						
						// Both triggerings are set here. Each source and target branch either
						// assigns its triggering or continues, and a routing with no connection on
						// either side was already skipped.
						arGateway.CreateIPduMapping( arSourceIPduTriggering,
						                             false,
						                             arTargetIPduTriggering,
						                             false );
					}
				}
				
				//
				// TP low level routings
				//
				foreach ( ITpLowLevelRouting xtTpLowLevelRouting in xtGatewayRouting.TpLowLevelRoutings )
				{
					// TP low level routing handles CAN clusters only and maps N-PDUs one by one,
					// with no PDU type checks.
					if ( xtTpLowLevelRouting.EcuInstance != null )
					{
						// LIN and FlexRay are passed as null with an empty channel, so the name is
						// either the CAN cluster name or empty.
						string vSourceChannelName = getChannelName( xtTpLowLevelRouting.SourceCanCluster, null, null, "");
						string vTargetChannelName = getChannelName( xtTpLowLevelRouting.TargetCanCluster, null, null, "");
						
						if ((vSourceChannelName == "") || (vTargetChannelName == "")) {
							continue;
						}
						
						IGateway arGateway = getGateway( xtTpLowLevelRouting.EcuInstance.ShortName,
						                                 "TP low level routing",
						                                 vSourceChannelName,
						                                 vTargetChannelName,
						                                 arSystemManager );
						
						if (arGateway == null) {
							continue;
						}
						
						
						IPhysicalChannel arSourcePhysicalChannel = null;
						ICommunicationConnector arSourceCommunicationConnector = null;
						
						// Called with only the CAN cluster set, so getChannelAndConnector goes
						// into its CAN branch.
						if ( !getChannelAndConnector( xtTpLowLevelRouting.EcuInstance,
						                               xtTpLowLevelRouting.SourceCanCluster,
						                               null,
						                               null,
						                               "",
						                               "TP low level routing",
						                               vSourceChannelName,
						                               vTargetChannelName,
						                               arGateway.Ecu,
						                               arSystemManager,
						                               ref arSourcePhysicalChannel,
						                               ref arSourceCommunicationConnector ) ) {
							continue;
						}
						
						IPhysicalChannel arTargetPhysicalChannel = null;
						ICommunicationConnector arTargetCommunicationConnector = null;
						
						if ( !getChannelAndConnector( xtTpLowLevelRouting.EcuInstance,
						                              xtTpLowLevelRouting.TargetCanCluster,
						                              null,
						                              null,
						                              "",
						                              "TP low level routing",
						                              vSourceChannelName,
						                              vTargetChannelName,
						                              arGateway.Ecu,
						                              arSystemManager,
						                              ref arTargetPhysicalChannel,
						                              ref arTargetCommunicationConnector ) ) {
							continue;
						}

						foreach ( DbExtension.INPduMapping xtNPduMapping in xtTpLowLevelRouting.NPduMappings )
						{
							if ( ( xtNPduMapping.SourceNPdu != null ) &&
							     ( xtNPduMapping.TargetNPdu != null ) )
							{
								// N-PDU triggerings and ports carry an extra "_Tp" part. For
								// example, N-PDU "Np1" is looked for as "PT_Np1_Tp", with the
								// receive port "PP_Np1_Tp_Rx".
								string srIPduTriggningShortName = "PT_" + xtNPduMapping.SourceNPdu.ShortName + "_Tp";
								IIPduTriggering arSourceIPduTriggering = arSourcePhysicalChannel.GetIPduTriggering( srIPduTriggningShortName );
								if ( arSourceIPduTriggering == null ) {
									VConsole.WriteError( "Source pdu {0} not found", xtNPduMapping.SourceNPdu.ShortName );
									VConsole.AppndError( "Cannot configure TP low level routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtNPduMapping.SourceNPdu.ShortName, vTargetChannelName, xtNPduMapping.TargetNPdu.ShortName, xtTpLowLevelRouting.EcuInstance.ShortName );
									continue;
								}
								
		
								string srIPduPortShortName = "PP_" + xtNPduMapping.SourceNPdu.ShortName + "_Tp_Rx";
								if ( arSourceCommunicationConnector.GetIPduPort( srIPduPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not receive source pdu {1}.{2}", xtTpLowLevelRouting.EcuInstance.ShortName, vSourceChannelName, xtNPduMapping.SourceNPdu.ShortName );
									VConsole.AppndError( "Cannot configure TP low level routing to {0}.{1}", vTargetChannelName, xtNPduMapping.TargetNPdu.ShortName );
									continue;
								}
							
								srIPduTriggningShortName = "PT_" + xtNPduMapping.TargetNPdu.ShortName + "_Tp";
								IIPduTriggering arTargetIPduTriggering = arTargetPhysicalChannel.GetIPduTriggering( srIPduTriggningShortName );
								if ( arTargetIPduTriggering == null ) {
									VConsole.WriteError( "Target pdu {0} not found", xtNPduMapping.TargetNPdu.ShortName );
									VConsole.AppndError( "Cannot configure TP low level routing from {0}.{1} to {2}.{3} via {4}", vSourceChannelName, xtNPduMapping.SourceNPdu.ShortName, vTargetChannelName, xtNPduMapping.TargetNPdu.ShortName, xtTpLowLevelRouting.EcuInstance.ShortName );
									continue;
								}
								
								// The target N-PDU needs the transmit port "PP_<npdu>_Tp_Tx" on
								// the target connector.
								srIPduPortShortName = "PP_" + xtNPduMapping.TargetNPdu.ShortName + "_Tp_Tx";
								if ( arTargetCommunicationConnector.GetIPduPort( srIPduPortShortName ) == null ) {
									VConsole.WriteError( "ECU {0} does not send target pdu {1}.{2}", xtTpLowLevelRouting.EcuInstance.ShortName, vTargetChannelName, xtNPduMapping.TargetNPdu.ShortName );
									VConsole.AppndError( "Cannot configure TP low level routing from {0}.{1}", vSourceChannelName, xtNPduMapping.SourceNPdu.ShortName );
									continue;
								}
	
								// Unlike PDUR routing, the N-PDU mapping is created without
								// checking the PDU types of the two triggerings.
								arGateway.CreateIPduMapping( arSourceIPduTriggering,
								                             false,
								                             arTargetIPduTriggering,
								                             false );
							}
						}
					}
				}
				
			}
		}
		
		/// <summary>
		/// Builds a channel name for messages and for the emptiness check. CAN is chosen over LIN,
		/// and LIN over FlexRay. A FlexRay name gets the channel in parentheses when one is given:
		/// "FR1" with "B" gives "FR1(B)". With nothing set, it returns "".
		/// </summary>
		private string getChannelName( DbExtension.ICanCluster xtCanCluster,
		                               DbExtension.ILinCluster xtLinCluster,
		                               IFlexrayCluster xtFlexrayCluster,
		                               string flexrayChannel)
		{
			if ( xtCanCluster != null ) {
				return xtCanCluster.ShortName;
			} else if ( xtLinCluster != null ) {
				return xtLinCluster.ShortName;
			} else if ( ( xtFlexrayCluster != null) && (flexrayChannel == "") ) {
				return xtFlexrayCluster.ShortName;
			} else if ( ( xtFlexrayCluster != null) && (flexrayChannel != "") ) {
				return xtFlexrayCluster.ShortName + "(" + flexrayChannel + ")" ;
			} else {
				return "";
			}
		}
		
		/// <summary>
		/// Gives the PDU type label used in "wrong type" error messages. Types not listed give an
		/// empty label.
		/// </summary>
		private string getPduType( IPdu arPdu) {
			if (arPdu is ISignalIPdu) {
				return "SIGNAL-I-PDU";
			} else if (arPdu is IMultiplexedIPdu) {
				return "MULTIPLEXED-I-PDU";
			} else if (arPdu is IDcmIPdu) {
				return "DCM-I-PDU";
			} else if (arPdu is INPdu) {
				return "N-PDU";
			} else if (arPdu is INmPdu) {
				return "NM-PDU";
			} else {
				return "";
			}
		}

		/// <summary>
		/// Finds the gateway registered under the ECU short name. If there is none, it looks up the
		/// ECU in PACKAGE_ECU, creates a gateway of the same name in PACKAGE_GATEWAY and registers
		/// the ECU with it. It returns null when the ECU is missing (with a message), when creation
		/// fails, or when an existing gateway has no Ecu (without a message).
		/// </summary>
		private IGateway getGateway( string ecuInstanceName,
		                                 string routing,
		                                 string sourceChannelName,
		                                 string targetChannelName,
		                                 SystemManager arSystemManager )
		{
			IGateway arGateway = arSystemManager.GetGateway( ecuInstanceName );
			if ( arGateway == null )
			{
				IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance( PACKAGE_ECU, ecuInstanceName );
				if ( arEcuInstance == null )
				{
					VConsole.WriteError( "Gateway {0} not found", ecuInstanceName );
					VConsole.AppndError( "Cannot configure {0} from {1} to {2}", routing, sourceChannelName, targetChannelName );
					return null;
				}

				// The new gateway takes its short name from the Model ECU instance, so the next
				// GetGateway call with the same ECU name finds it and does not create a second
				// one.
				arGateway = arSystemManager.CreateGateway( PACKAGE_GATEWAY, arEcuInstance.ShortName, "", arEcuInstance );
				if ( arGateway == null )
				{
					return null;
				}

				arGateway.RegisterEcu( arEcuInstance);
			}
			else if ( arGateway.Ecu == null )
			{
				// Callers read arGateway.Ecu right away, so a gateway without an ECU is turned
				// into null here.
				return null;
			}

			return arGateway;
		}
		
		/// <summary>
		/// Fills the physical channel and the ECU's connector for one side of a routing. It returns
		/// true only when both are set. Callers invoke it only after getChannelName returned a
		/// non-empty name, which means one of the three clusters is non-null, so the last branch
		/// has a FlexRay cluster to work with.
		/// </summary>
		private bool getChannelAndConnector( DbExtension.IEcuInstance xtEcuInstance,
		                                     DbExtension.ICanCluster xtCanCluster,
		                                     DbExtension.ILinCluster xtLinCluster,
		                                     IFlexrayCluster xtFlexrayCluster,
		                                     string flexrayChannel,
		                                     string routing,
		                                     string sourceChannelName,
		                                     string targetChannelName,
		                                     IEcuInstance arEcuInstance,
		                                     SystemManager arSystemManager,
		                                     ref IPhysicalChannel arPhysicalChannel,
		                                     ref ICommunicationConnector arCommunicationConnector)
		{
			if ( xtCanCluster != null )
			{
				ICanCluster arCanCluster = arSystemManager.GetCanCluster( xtCanCluster.ShortName );
				if ( arCanCluster == null ) {
					VConsole.WriteError( "CAN cluster {0} not found", xtCanCluster.ShortName );
					VConsole.AppndError( "Cannot configure {0} from {1} to {2} via {3}", routing, sourceChannelName, targetChannelName, xtEcuInstance.ShortName );
					return false;
				}
				
				// A CAN cluster must have exactly one physical channel; otherwise it returns false
				// without a message.
				if (arCanCluster.PhysicalChannels.Count != 1) {
					return false;
				}
				
				arPhysicalChannel = arCanCluster.PhysicalChannels[0];
				
				// CAN connectors are named "CN_" plus the cluster name, e.g. "CN_CAN1". When AR32
				// is set, the CAN-specific lookup is used instead of the generic one.
				string connectorName = "CN_" + xtCanCluster.ShortName;
				arCommunicationConnector =
					(arSystemManager.AR32) ?
					arEcuInstance.GetCanCommunicationConnector( connectorName ) :
					arEcuInstance.GetCommunicationConnector( connectorName );
				if ( arCommunicationConnector == null ) {
					return false;
				}

			}
			else if ( xtLinCluster != null )
			{
				ILinCluster arLinCluster = arSystemManager.GetLinCluster( xtLinCluster.ShortName );
				if ( arLinCluster == null ) {
					VConsole.WriteError( "LIN cluster {0} not found", xtLinCluster.ShortName );
					VConsole.AppndError( "Cannot configure {0} from {1} to {2} via {3}", routing, sourceChannelName, targetChannelName, xtEcuInstance.ShortName );
					return false;
				}
				
				// LIN follows the CAN rules: a single physical channel and a connector named
				// "CN_<cluster>", but always found by the generic lookup.
				if (arLinCluster.PhysicalChannels.Count != 1) {
					return false;
				}
				
				arPhysicalChannel = arLinCluster.PhysicalChannels[0];
				
				string connectorName = "CN_" + xtLinCluster.ShortName;
				arCommunicationConnector = arEcuInstance.GetCommunicationConnector( connectorName );
				if ( arCommunicationConnector == null ) {
					return false;
				}
			}
			else
			{
				IFlexRayCluster arFlexRayCluster = arSystemManager.GetFlexRayCluster( xtFlexrayCluster.ShortName );
				if ( arFlexRayCluster == null ) {
					VConsole.WriteError( "FlexRay cluster {0} not found", xtFlexrayCluster.ShortName );
					VConsole.AppndError( "Cannot configure {0} from {1} to {2} via {3}", routing, sourceChannelName, targetChannelName, xtEcuInstance.ShortName );
					return false;
				}
				
				
				// With no channel letter, the FlexRay cluster must have exactly one physical
				// channel. A dual-channel cluster needs "A" or "B" to be given.
				if ( flexrayChannel == "" ) {
					
					if (arFlexRayCluster.FlexRayPhysicalChannels.Count != 1) {
						VConsole.WriteError( "FlexRay dual channel cluster {0} has no channel defined", xtFlexrayCluster.ShortName );
						VConsole.AppndError( "Cannot configure {0} from {1} to {2} via {3}", routing, sourceChannelName, targetChannelName, xtEcuInstance.ShortName );
						return false;
					}
					
					arPhysicalChannel = arFlexRayCluster.FlexRayPhysicalChannels[0];
				
				} else {
				
					// Only "A" and "B" can match, against ChannelA and ChannelB. Any other letter
					// leaves the channel null and leads to the "not found" error.
					foreach (IFlexRayPhysicalChannel candidate in (arFlexRayCluster.FlexRayPhysicalChannels)) {
						if ( ((flexrayChannel == "A") && (candidate.ChannelName == FlexRayChannelName.ChannelA) )
							   || ((flexrayChannel == "B") && (candidate.ChannelName == FlexRayChannelName.ChannelB) ) ) {
							arPhysicalChannel = candidate;
							break;
						}
					}
					if (arPhysicalChannel == null) {
						VConsole.WriteError( "FlexRay channel {0} not found", flexrayChannel );
						VConsole.AppndError( "Cannot configure {0} from {1} to {2} via {3}", routing, sourceChannelName, targetChannelName, xtEcuInstance.ShortName );
						return false;
					}
				}
				
				{
					// FlexRay connectors are per channel: "CN_<cluster>__<channel short name>",
					// found through the FlexRay-specific lookup.
					string connectorName = "CN_" + arFlexRayCluster.ShortName + "__" + arPhysicalChannel.ShortName;
					arCommunicationConnector = arEcuInstance.GetFlexRayCommunicationConnector( connectorName );
					if ( arCommunicationConnector == null ) {
						return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Finds the ECU's connector on a physical channel from the type of its parent cluster,
		/// with the same names as getChannelAndConnector. Any parent that is neither CAN nor LIN is
		/// treated as FlexRay.
		/// </summary>
		private ICommunicationConnector getConnector( IEcuInstance arEcuInstance,
                       		IPhysicalChannel arPhysicalChannel,
                       		SystemManager arSystemManager)
		{
			if ( arPhysicalChannel.Parent is ICanCluster ) {
				
				string connectorName = "CN_" + arPhysicalChannel.Parent.ShortName;
				return (arSystemManager.AR32) ?
					arEcuInstance.GetCanCommunicationConnector( connectorName ) :
					arEcuInstance.GetCommunicationConnector( connectorName );
				
			} else if ( arPhysicalChannel.Parent is ILinCluster ) {
				
				string connectorName = "CN_" + arPhysicalChannel.Parent.ShortName;
				return arEcuInstance.GetCommunicationConnector( connectorName );
				
			} else {
				
				string connectorName = "CN_" + arPhysicalChannel.Parent.ShortName + "__" + arPhysicalChannel.ShortName;
				return arEcuInstance.GetFlexRayCommunicationConnector( connectorName );
				
			}
		}
		
		/// <summary>
		/// Collects every CAN TP connection channel with the given short name over all CAN clusters
		/// and channels. The full list, not the first match, is returned so callers can tell "not
		/// found" from "not unique".
		/// </summary>
		private List<ICanTpConnectionChannel> getCanTpConnectionChannels( string shortName,
		                                                                 SystemManager arSystemManager )
		{
			List<ICanTpConnectionChannel> arCanTpConnectionChannels = new List<ICanTpConnectionChannel>();
			
			foreach ( ICanCluster arCanCluster in arSystemManager.CanClusters ) {
				foreach ( IPhysicalChannel arPhysicalChannel in arCanCluster.PhysicalChannels ) {
					foreach ( ICanTpConnectionChannel arCanTpConnectionChannel in arPhysicalChannel.GetCanTpConnectionChannels( shortName ) ) {
						arCanTpConnectionChannels.Add( arCanTpConnectionChannel );
					}
				}
			}
			
			return arCanTpConnectionChannels;
		}
		
		
		/// <summary>
		/// LIN counterpart of getCanTpConnectionChannels; it also returns all matches for the
		/// uniqueness check.
		/// </summary>
		private List<ILinTpChannel> getLinTpChannels( string shortName,
		                                               SystemManager arSystemManager )
		{
			List<ILinTpChannel> arLinTpChannels = new List<ILinTpChannel>();
			
			foreach ( ILinCluster arLinCluster in arSystemManager.LinClusters ) {
				foreach ( IPhysicalChannel arPhysicalChannel in arLinCluster.PhysicalChannels ) {
					foreach ( ILinTpChannel arLinTpChannel in arPhysicalChannel.GetLinTpChannels( shortName ) ) {
						arLinTpChannels.Add( arLinTpChannel );
					}
				}
			}
			
			return arLinTpChannels;
		}
		
		/// <summary>
		/// Asks each FlexRay TP channel for at most one connection with the name and collects the
		/// non-null results. The same name on two TP channels therefore gives two entries, which
		/// callers report as "not unique".
		/// </summary>
		private List<IFlexRayTpConnection> getFlexRayTpConnections( string shortName,
		                                                           SystemManager arSystemManager )
		{
			List<IFlexRayTpConnection> arFlexRayTpConnections = new List<IFlexRayTpConnection>();
			
			foreach ( IFlexRayCluster arFlexRayCluster in arSystemManager.FlexRayClusters ) {
				foreach ( IFlexRayPhysicalChannel arFlexRayPhysicalChannel in arFlexRayCluster.FlexRayPhysicalChannels ) {
					foreach ( IFlexRayTpChannel arFlexRayTpChannel in arFlexRayPhysicalChannel.FlexRayTpChannels ) {
						IFlexRayTpConnection arFlexRayTpConnection = arFlexRayTpChannel.GetFlexRayTpConnection( shortName );
						if ( arFlexRayTpConnection != null ) {
							arFlexRayTpConnections.Add(arFlexRayTpConnection);
						}
					}
				}
			}
			
			return arFlexRayTpConnections;
		}
		
		//*****************************************************************************
		// Function: Creates partial network clusters
		//*****************************************************************************
		//
		public void CreatePNCs( DbExtension.ISystemManager xtSystemManager,
		                        SystemManager arSystemManager )
		{
			// Nothing is done when AR31 is set on the SystemManager.
			if ( arSystemManager.AR31 ) {
				return ;
			}
			
			// Each PNC configuration must define a positive vector length and offset. The first
			// one accepted fixes both values on the SystemManager; later ones must repeat them.
			// For example, after length 8 and offset 2 are stored, a configuration with length 4
			// is rejected with its clusters.
			foreach ( IPncConfiguration xtPncConfiguration in xtSystemManager.PncConfigurations )
			{
				//
				// Vector length
				//
				if ( xtPncConfiguration.PncVectorLength == null ) {
					VConsole.WriteError("Partial network vector length not defined");
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}
				
				// Zero and negative lengths are rejected, as are zero and negative offsets below.
				if ( xtPncConfiguration.PncVectorLength <= 0 ) {
					VConsole.WriteError( "Invalid partial network vector length {0:D}", xtPncConfiguration.PncVectorLength.Value );
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}
				
				if ( arSystemManager.PncVectorLength != null ) {
					if ( xtPncConfiguration.PncVectorLength != arSystemManager.PncVectorLength.Value ) {
						VConsole.WriteError( "Partial network vector length {0:D} is different from existing vector length {1:D}", xtPncConfiguration.PncVectorLength.Value, arSystemManager.PncVectorLength.Value );
						VConsole.AppndError( "Cannot configure partial network" );
						continue;
					}
				}


				//
				// Vector offset
				//
				if ( xtPncConfiguration.PncVectorOffset == null ) {
					VConsole.WriteError("Partial network vector offset not defined");
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}
				
				if ( xtPncConfiguration.PncVectorOffset <= 0 ) {
					VConsole.WriteError( "Invalid partial network vector offset {0:D}", xtPncConfiguration.PncVectorOffset.Value );
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}
				
				if ( arSystemManager.PncVectorOffset != null ) {
					if ( xtPncConfiguration.PncVectorOffset != arSystemManager.PncVectorOffset.Value ) {
						VConsole.WriteError( "Partial network vector offset {0:D} is different from existing vector offset {1:D}", xtPncConfiguration.PncVectorOffset.Value, arSystemManager.PncVectorOffset.Value );
						VConsole.AppndError( "Cannot configure partial network" );
						continue;
					}
				}
				
				// Stored before any cluster is processed, because checkIraSignal, getPncPdu and
				// getPncSignal read these values and do nothing while they are null.
				arSystemManager.PncVectorLength = xtPncConfiguration.PncVectorLength.Value;
				arSystemManager.PncVectorOffset = xtPncConfiguration.PncVectorOffset.Value;

				// A PNC cluster may name a CAN cluster, a FlexRay cluster or both; each one that
				// is set is configured.
				foreach ( IPncCluster xtPncCluster in xtPncConfiguration.PncClusters )
				{
					if ( xtPncCluster.CanCluster != null ) {
						CreateCanPNC( xtPncCluster, arSystemManager );
					}

					if ( xtPncCluster.FlexrayCluster != null ) {
						CreateFlexrayPNC( xtPncCluster, xtSystemManager, arSystemManager );
					}
				}

			}
		}
		
		/// <summary>
		/// Configures one CAN cluster for each PNC ECU. It sets the wake-up attributes on the ECU's
		/// connector, fills the PNC I-PDU groups with the ECU's sent or received messages, and ends
		/// by building the ECU's "__PNC_Rx" group with the EIRA PDU and, for gateways, the ERA PDU.
		/// </summary>
		private void CreateCanPNC( IPncCluster xtPncCluster,
		                           SystemManager arSystemManager )
		{
			ICanCluster arCanCluster = arSystemManager.GetCanCluster( xtPncCluster.CanCluster.ShortName );
			if ( arCanCluster == null ) {
				VConsole.WriteError( "CAN cluster {0} not found", xtPncCluster.CanCluster.ShortName );
				VConsole.AppndError( "Cannot configure partial network" );
				return ;
			}
			
			// A cluster without exactly one physical channel is skipped without a message.
			if (arCanCluster.PhysicalChannels.Count != 1) {
				return;
			}
			
			IPhysicalChannel canPhysicalChannel = arCanCluster.PhysicalChannels[0];
			
			// A channel named "CHNL" switches both the PDU name suffix and the connector name. For
			// cluster "CAN1" it gives the suffix "__CAN1" and the connector "CN_CAN1". With any
			// other channel name X, the suffix is empty and the connector is "CN_CAN1__X".
			bool isAR32 = (canPhysicalChannel.ShortName == "CHNL");
			string clSuffix = (isAR32) ? ( "__" + arCanCluster.ShortName ) : "";
			
			foreach ( IPncEcu xtPncEcu in xtPncCluster.PncEcus )
			{
				if ( xtPncEcu.EcuInstance == null ) {
					continue;
				}
				
				IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance( PACKAGE_ECU, xtPncEcu.EcuInstance.ShortName );
				if ( arEcuInstance == null ) {
					VConsole.WriteError( "ECU {0} not found", xtPncEcu.EcuInstance.ShortName );
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}

				// Note that this pattern is the opposite of the one in getChannelAndConnector,
				// which uses "CN_<cluster>" without the channel part.
				string connectorName = (isAR32) ? "CN_" + arCanCluster.ShortName : "CN_" + arCanCluster.ShortName + "__" +
					canPhysicalChannel.ShortName;
				ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector( connectorName );
				if ( arCanCommunicationConnector == null ) {
					VConsole.WriteError( "ECU {0} is not connected to CAN cluster {1}", xtPncEcu.EcuInstance.ShortName, xtPncCluster.CanCluster.ShortName );
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}
				
				// Copies the wake-up attributes unchanged. The gateway type is translated, and a
				// missing value becomes None, which later stops setEraPdu from adding an ERA PDU.
				arCanCommunicationConnector.PncGatewayType = getPncGatewayType( xtPncEcu.PncGatewayType );
				arCanCommunicationConnector.PncWakeupCanID = xtPncEcu.PncWakeupCanID;
				arCanCommunicationConnector.PncWakeupCanIDExtended = xtPncEcu.PncWakeupCanIDExtended;
				arCanCommunicationConnector.PncWakeupCanIDMask = xtPncEcu.PncWakeupCanIDMask;
				arCanCommunicationConnector.PncWakeupDataMask = xtPncEcu.PncWakeupDataMask;
				arCanCommunicationConnector.PncWakeupDlc = xtPncEcu.PncWakeupDlc;
				
				foreach ( IPncGroup xtPncGroup in xtPncEcu.PncGroups )
				{
					// Groups without a PNC identifier are skipped without a message.
					if ( xtPncGroup.PncIdentifier == null ) {
						continue;
					}

					// getPncMapping reuses the mapping with the group's name or with "PNC_0x<id>",
					// or creates it.
					IPncMapping arPncMapping = getPncMapping( xtPncGroup.PncIdentifier.Value, xtPncGroup.PncName, arSystemManager );
					if ( arPncMapping == null ) {
						continue;
					}
					
					arPncMapping.RegisterEcu( arEcuInstance);

					// A group with no direction makes this connector a PNC requester. No PDUs are
					// added to any group in that case.
					if ( xtPncGroup.CommunicationDirection == null ) {
						arPncMapping.AddPncRequester( arCanCommunicationConnector);
					} else {
						// This name is used only in error messages. The real groups are named in
						// addIPduToIPduGroup with the same pattern, e.g. "ECU1__CAN1__PNC_0x0A_Rx"
						// for a receive group.
						string groupName = xtPncEcu.EcuInstance.ShortName + "__" + xtPncCluster.CanCluster.ShortName + "__" + arPncMapping.ShortName + getSuffix( xtPncGroup.CommunicationDirection.Value );

						
						foreach ( DbExtension.ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus )
						{
							// The clSuffix from the "CHNL" rule is passed to the PDU lookup, so
							// the right copy is found where PDUs are split per cluster.
							ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu( xtSignalIPdu.ShortName, clSuffix );
							if ( arSignalIPdu == null ) {
								VConsole.WriteError( "CAN message {0} not found", xtSignalIPdu.ShortName );
								VConsole.AppndError( "Cannot configure partial network group {0}", groupName );
								continue;
							}
							
							// The port name comes from the direction: for example "PP_Msg1_Rx"
							// when the group's direction is In, "PP_Msg1_Tx" otherwise. Messages
							// the ECU has no matching port for are reported and left out of the
							// group.
							string comIPduPortName = "PP_" + xtSignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
							IIPduPort arIPduPort = arCanCommunicationConnector.GetIPduPort( comIPduPortName );
							if ( arIPduPort == null ) {
								VConsole.WriteError( "ECU {0} does not {1} CAN message {2}", xtPncEcu.EcuInstance.ShortName, getText(xtPncGroup.CommunicationDirection.Value), xtSignalIPdu.ShortName );
								VConsole.AppndError( "Cannot add CAN message to partial network group {0}", groupName );
								continue;
							}
							
							addIPduToIPduGroup(arEcuInstance, xtPncCluster.CanCluster.ShortName, arPncMapping, xtPncGroup.CommunicationDirection.Value, arSignalIPdu, arSystemManager);
						}
						
						// A multiplexed PDU is not added itself. Once its own port is found, its
						// contained signal I-PDUs are added, but only those for which the
						// connector also has a port in the same direction; the rest are skipped
						// without a message.
						foreach ( DbExtension.IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus )
						{
							IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu( xtMultiplexedIPdu.ShortName, clSuffix );
							if ( arMultiplexedIPdu == null ) {
								VConsole.WriteError( "Multiplexed CAN message {0} not found", xtMultiplexedIPdu.ShortName );
								VConsole.AppndError( "Cannot configure partial network group {0}", groupName );
								continue;
							}
							
							string comIPduPortName = "PP_" + xtMultiplexedIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
							IIPduPort arIPduPort = arCanCommunicationConnector.GetIPduPort( comIPduPortName );
							if ( arIPduPort == null ) {
								VConsole.WriteError( "ECU {0} does not {1} multiplexed CAN message {2}", xtPncEcu.EcuInstance.ShortName, getText(xtPncGroup.CommunicationDirection.Value), xtMultiplexedIPdu.ShortName );
								VConsole.AppndError( "Cannot add multiplexed CAN message to partial network group {0}", groupName );
								continue;
							}
							
							IEnumerable<ISignalIPdu> signalIPdus = getSignalIPdus( arMultiplexedIPdu);
							foreach ( ISignalIPdu arSubsignalIPdu in signalIPdus )
							{
								comIPduPortName = "PP_" + arSubsignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
								if ( arCanCommunicationConnector.GetIPduPort( comIPduPortName ) != null ) {
									addIPduToIPduGroup(arEcuInstance, xtPncCluster.CanCluster.ShortName, arPncMapping, xtPncGroup.CommunicationDirection.Value, arSubsignalIPdu, arSystemManager);
								}
							}
						}
					}
				}
				{
					// After the groups, every connected ECU gets a "<ecu>__<cluster>__PNC_Rx"
					// receive group with no PNC mapping. isMotorola comes from the NM PDUs this
					// connector sends. The EIRA lookup uses the fixed suffix "__CAN", so every CAN
					// cluster resolves the same name, while the ERA lookup uses clSuffix.
					string groupName = xtPncEcu.EcuInstance.ShortName + "__" + xtPncCluster.CanCluster.ShortName + "__PNC_Rx";
				
					IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, groupName, GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In,  arSystemManager );
					if ( arIPduGroup != null ) {
						bool isMotorola = false;
						checkIraSignal(canPhysicalChannel, arCanCommunicationConnector, ref isMotorola, arSystemManager );
						setEiraPdu(canPhysicalChannel, arCanCommunicationConnector, arIPduGroup, "__CAN", isMotorola, arSystemManager );
						setEraPdu(canPhysicalChannel, arCanCommunicationConnector, arIPduGroup, clSuffix, isMotorola, arSystemManager );
					}
				}
			}
		}
		
		/// <summary>
		/// FlexRay counterpart of CreateCanPNC. It handles channels A and B separately: each ECU
		/// may be connected on either or both. Depending on the channel-specific flag, PDUs go into
		/// shared groups or into separate per-channel groups.
		/// </summary>
		private void CreateFlexrayPNC(IPncCluster xtPncCluster,
		                              DbExtension.ISystemManager xtSystemManager,
		                              SystemManager arSystemManager )
		{
			IFlexRayCluster arFlexrayCluster = arSystemManager.GetFlexRayCluster( xtPncCluster.FlexrayCluster.ShortName );
			if ( arFlexrayCluster == null ) {
				VConsole.WriteError( "FlexRay cluster {0} not found", xtPncCluster.FlexrayCluster.ShortName );
				VConsole.AppndError( "Cannot configure partial network" );
				return ;
			}
			
			// Either channel may be missing. With neither present, the cluster is skipped without
			// a message.
			IFlexRayPhysicalChannel flexrayPhysicalChannelA = getFlexRayPhysicalChannel(arFlexrayCluster, FlexRayChannelName.ChannelA );
			IFlexRayPhysicalChannel flexrayPhysicalChannelB = getFlexRayPhysicalChannel(arFlexrayCluster, FlexRayChannelName.ChannelB );

			if (flexrayPhysicalChannelA == null && flexrayPhysicalChannelB == null) {
				return;
			}
			
			foreach ( IPncEcu xtPncEcu in xtPncCluster.PncEcus )
			{
				if ( xtPncEcu.EcuInstance == null ) {
					continue;
				}
				
				IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance( PACKAGE_ECU, xtPncEcu.EcuInstance.ShortName );
				if ( arEcuInstance == null ) {
					VConsole.WriteError( "ECU {0} not found", xtPncEcu.EcuInstance.ShortName );
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}

				// A connector is looked for on each existing channel; the ECU must be connected on
				// at least one.
				IFlexRayCommunicationConnector arFlexrayCommunicationConnectorChA = null;
				IFlexRayCommunicationConnector arFlexrayCommunicationConnectorChB = null;

				if (flexrayPhysicalChannelA != null) {
					string connectorName = "CN_" + arFlexrayCluster.ShortName + "__" + flexrayPhysicalChannelA.ShortName;
					arFlexrayCommunicationConnectorChA = arEcuInstance.GetFlexRayCommunicationConnector( connectorName );
				}
				
				if (flexrayPhysicalChannelB  != null) {
					string connectorName = "CN_" + arFlexrayCluster.ShortName + "__" + flexrayPhysicalChannelB.ShortName;
					arFlexrayCommunicationConnectorChB = arEcuInstance.GetFlexRayCommunicationConnector( connectorName );
				}
				
				if ( arFlexrayCommunicationConnectorChA == null && arFlexrayCommunicationConnectorChB == null) {
					VConsole.WriteError( "ECU {0} is not connected to FlexRay cluster {1}", xtPncEcu.EcuInstance.ShortName, xtPncCluster.FlexrayCluster.ShortName );
					VConsole.AppndError( "Cannot configure partial network" );
					continue;
				}
				
				// Only the gateway type and the wake-up data mask are copied to FlexRay
				// connectors; the CAN wake-up ID fields are not used here.
				if ( arFlexrayCommunicationConnectorChA != null ) {
					arFlexrayCommunicationConnectorChA.PncGatewayType = getPncGatewayType( xtPncEcu.PncGatewayType );
					arFlexrayCommunicationConnectorChA.PncWakeupDataMask = xtPncEcu.PncWakeupDataMask;
				}
				if ( arFlexrayCommunicationConnectorChB != null ) {
					arFlexrayCommunicationConnectorChB.PncGatewayType = getPncGatewayType( xtPncEcu.PncGatewayType );
					arFlexrayCommunicationConnectorChB.PncWakeupDataMask = xtPncEcu.PncWakeupDataMask;
				}
				
				// Asks the DbExtension model whether this ECU's PDU groups on this cluster are
				// kept per channel. This decides which addIPduToIPduGroup overload is used below.
				bool isChannelSpecific = xtSystemManager.IsPduGroupChannelSpecific(xtPncEcu.EcuInstance.ShortName, xtPncCluster.FlexrayCluster.ShortName);
				
				foreach ( IPncGroup xtPncGroup in xtPncEcu.PncGroups )
				{
					if ( xtPncGroup.PncIdentifier == null ) {
						continue;
					}

					IPncMapping arPncMapping = getPncMapping( xtPncGroup.PncIdentifier.Value, xtPncGroup.PncName, arSystemManager );
					if ( arPncMapping == null ) {
						continue;
					}
					
					arPncMapping.RegisterEcu( arEcuInstance);

					if ( xtPncGroup.CommunicationDirection == null ) {
						if (arFlexrayCommunicationConnectorChA != null) {
							arPncMapping.AddPncRequester(arFlexrayCommunicationConnectorChA);
						}
						if (arFlexrayCommunicationConnectorChB != null) {
							arPncMapping.AddPncRequester(arFlexrayCommunicationConnectorChB);
						}
					} else {

						// Used only in error messages. In the channel-specific case the literal
						// text "_Ch[A|B]" stands for both of the real group names.
						string groupName;
						if ( !isChannelSpecific ) {
							groupName = xtPncEcu.EcuInstance.ShortName + "__" + xtPncCluster.FlexrayCluster.ShortName + "__" + arPncMapping.ShortName + getSuffix( xtPncGroup.CommunicationDirection.Value );
						} else {
							groupName = xtPncEcu.EcuInstance.ShortName + "__" + xtPncCluster.FlexrayCluster.ShortName + "_Ch[A|B]__" + arPncMapping.ShortName + getSuffix( xtPncGroup.CommunicationDirection.Value );
						}

						
						foreach ( DbExtension.ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus )
						{
							// FlexRay PDUs are looked up with an empty suffix.
							ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu( xtSignalIPdu.ShortName, "" );
							if ( arSignalIPdu == null ) {
								VConsole.WriteError( "FlexRay frame {0} not found", xtSignalIPdu.ShortName );
								VConsole.AppndError( "Cannot configure partial network group {0}", groupName );
								continue;
							}
							
							string comIPduPortName = "PP_" + xtSignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
							// The port is looked up on each connected channel. The frame is
							// accepted when at least one channel carries it in the group's
							// direction.
							IIPduPort arIPduPortChA = (arFlexrayCommunicationConnectorChA != null) ? arFlexrayCommunicationConnectorChA.GetIPduPort( comIPduPortName ) : null;
							IIPduPort arIPduPortChB = (arFlexrayCommunicationConnectorChB != null) ? arFlexrayCommunicationConnectorChB.GetIPduPort( comIPduPortName ) : null;
							if ( arIPduPortChA == null && arIPduPortChB == null) {
								VConsole.WriteError( "ECU {0} does not {1} FlexRay frame {2}", xtPncEcu.EcuInstance.ShortName, getText(xtPncGroup.CommunicationDirection.Value), xtSignalIPdu.ShortName );
								VConsole.AppndError( "Cannot add FlexRay frame to partial network group {0}", groupName );
								continue;
							}
							
							// When per-channel, the PDU goes into the group of each channel that
							// has the port. A port on A alone fills only
							// "<ecu>__<cluster>_ChA__<pnc><suffix>". Otherwise there is one shared
							// group, whatever the channel.
							if ( isChannelSpecific && arIPduPortChA != null) {
								addIPduToIPduGroup(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "A", arPncMapping, xtPncGroup.CommunicationDirection.Value, arSignalIPdu, arSystemManager);
							}

							if ( isChannelSpecific && arIPduPortChB != null)  {
								addIPduToIPduGroup(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "B", arPncMapping, xtPncGroup.CommunicationDirection.Value, arSignalIPdu, arSystemManager);
							}

							if ( !isChannelSpecific )  {
								addIPduToIPduGroup(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, arPncMapping, xtPncGroup.CommunicationDirection.Value, arSignalIPdu, arSystemManager);
							}
 						}
						
						foreach ( DbExtension.IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus )
						{
							IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu( xtMultiplexedIPdu.ShortName, "" );
							if ( arMultiplexedIPdu == null ) {
								VConsole.WriteError( "Multiplexed FlexRay frame {0} not found", xtMultiplexedIPdu.ShortName );
								VConsole.AppndError( "Cannot configure partial network group {0}", groupName );
								continue;
							}
							
							string comIPduPortName = "PP_" + xtMultiplexedIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
							IIPduPort arIPduPortChA = (arFlexrayCommunicationConnectorChA != null) ? arFlexrayCommunicationConnectorChA.GetIPduPort( comIPduPortName ) : null;
							IIPduPort arIPduPortChB = (arFlexrayCommunicationConnectorChB != null) ? arFlexrayCommunicationConnectorChB.GetIPduPort( comIPduPortName ) : null;
							if ( arIPduPortChA == null && arIPduPortChB == null) {
								VConsole.WriteError( "ECU {0} does not {1} multiplexed FlexRay frame {2}", xtPncEcu.EcuInstance.ShortName, getText(xtPncGroup.CommunicationDirection.Value), xtMultiplexedIPdu.ShortName );
								VConsole.AppndError( "Cannot add multiplexed FlexRay frame to partial network group {0}", groupName );
								continue;
							}
							
							// Contained signal I-PDUs are checked one by one against both
							// channels. Those with no port on either channel are skipped without a
							// message.
							IEnumerable<ISignalIPdu> signalIPdus = getSignalIPdus( arMultiplexedIPdu);
							foreach ( ISignalIPdu arSubsignalIPdu in signalIPdus )
							{
								comIPduPortName = "PP_" + arSubsignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
								arIPduPortChA = (arFlexrayCommunicationConnectorChA != null) ? arFlexrayCommunicationConnectorChA.GetIPduPort( comIPduPortName ) : null;
								arIPduPortChB = (arFlexrayCommunicationConnectorChB != null) ? arFlexrayCommunicationConnectorChB.GetIPduPort( comIPduPortName ) : null;

								if ( isChannelSpecific && arIPduPortChA != null) {
									addIPduToIPduGroup(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "A", arPncMapping, xtPncGroup.CommunicationDirection.Value, arSubsignalIPdu, arSystemManager);
								}
								if ( isChannelSpecific && arIPduPortChB != null) {
									addIPduToIPduGroup(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "B", arPncMapping, xtPncGroup.CommunicationDirection.Value, arSubsignalIPdu, arSystemManager);
								}
								if ( !isChannelSpecific ) {
									if ( arIPduPortChA != null || arIPduPortChB != null) {
										addIPduToIPduGroup(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, arPncMapping, xtPncGroup.CommunicationDirection.Value, arSubsignalIPdu, arSystemManager);
									}
								}
							}
						}
					}
				}
				
				{
					// A single "__PNC_Rx" group serves both channels. isMotorola is shared:
					// checkIraSignal only ever sets it to true, so a big-endian IRA signal found
					// on channel A also applies to the PDUs set up for channel B.
					string groupName = xtPncEcu.EcuInstance.ShortName + "__" + xtPncCluster.FlexrayCluster.ShortName + "__PNC_Rx";
					IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, groupName, GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In, arSystemManager );
					if ( arIPduGroup != null ) {
						bool isMotorola = false;
						if (arFlexrayCommunicationConnectorChA != null) {
							checkIraSignal(flexrayPhysicalChannelA, arFlexrayCommunicationConnectorChA, ref isMotorola, arSystemManager );
							setEiraPdu(flexrayPhysicalChannelA, arFlexrayCommunicationConnectorChA, arIPduGroup, "__FR", isMotorola, arSystemManager );
							setEraPdu(flexrayPhysicalChannelA, arFlexrayCommunicationConnectorChA, arIPduGroup, "", isMotorola, arSystemManager );
						}
						if (arFlexrayCommunicationConnectorChB != null) {
							checkIraSignal(flexrayPhysicalChannelB, arFlexrayCommunicationConnectorChB, ref isMotorola, arSystemManager );
							setEiraPdu(flexrayPhysicalChannelB, arFlexrayCommunicationConnectorChB, arIPduGroup, "__FR", isMotorola, arSystemManager );
							setEraPdu(flexrayPhysicalChannelB, arFlexrayCommunicationConnectorChB, arIPduGroup, "", isMotorola, arSystemManager );
						}

					}
				}
			}
		}

		/// <summary>
		/// Returns the first physical channel with the requested channel name, or null when the
		/// cluster has none.
		/// </summary>
		private IFlexRayPhysicalChannel getFlexRayPhysicalChannel(IFlexRayCluster arFlexRayCluster, FlexRayChannelName channelName)
		{
			foreach ( IFlexRayPhysicalChannel candidate in arFlexRayCluster.FlexRayPhysicalChannels ) {
				if ( candidate.ChannelName == channelName ) {
					return candidate;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Uses the given name, or builds "PNC_0x" plus at least two uppercase hex digits when the
		/// name is empty. Identifier 10 gives "PNC_0x0A" and 300 gives "PNC_0x12C". An existing
		/// mapping with that name is reused; otherwise one is created in PACKAGE_SYSTEM.
		/// </summary>
		private IPncMapping getPncMapping(long pncIdentifier,
		                                  string pncName,
		                                  SystemManager arSystemManager )
		{
			string shortName = (pncName != "") ? pncName : "PNC_0x" + pncIdentifier.ToString( "X2" );

			IPncMapping arPncMapping = arSystemManager.GetPncMapping( shortName );
			if ( arPncMapping != null ) {
				return arPncMapping;
			}
			
			arPncMapping = arSystemManager.CreatePncMapping( PACKAGE_SYSTEM, shortName, "", pncIdentifier );
			return arPncMapping;
		}

		/// <summary>
		/// Builds the shared group name "&lt;ecu&gt;__&lt;cluster&gt;__&lt;pnc&gt;&lt;_Rx|_Tx&gt;"
		/// from the Model ECU name, then gets or creates the group and adds the PDU. If the group
		/// cannot be created, the PDU is silently not added.
		/// </summary>
		private void addIPduToIPduGroup( IEcuInstance arEcuInstance,
		                                 string clName,
		                                 IPncMapping arPncMapping,
		                                 CommunicationDirection direction,
		                                 ISignalIPdu arSignalIPdu,
		                                 SystemManager arSystemManager )
		{
			string groupName = arEcuInstance.ShortName + "__" + clName + "__" + arPncMapping.ShortName + getSuffix(direction);
			IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, groupName, arPncMapping, getCommunicationDirection(direction), arSystemManager );
			if ( arIPduGroup == null ) {
				return;
			}
			
			arIPduGroup.AddIPdu( arSignalIPdu);
		}

		/// <summary>
		/// Per-channel variant:
		/// "&lt;ecu&gt;__&lt;cluster&gt;_Ch&lt;A|B&gt;__&lt;pnc&gt;&lt;suffix&gt;". For example,
		/// "ECU1__FR1_ChA__PNC_0x0A_Tx" for a sent PDU on channel A.
		/// </summary>
		private void addIPduToIPduGroup( IEcuInstance arEcuInstance,
		                                 string clName,
		                                 string chName,
		                                 IPncMapping arPncMapping,
		                                 CommunicationDirection direction,
		                                 ISignalIPdu arSignalIPdu,
		                                 SystemManager arSystemManager )
		{
			string groupName = arEcuInstance.ShortName + "__" + clName + "_Ch" + chName + "__" + arPncMapping.ShortName + getSuffix(direction);
			IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, groupName, arPncMapping, getCommunicationDirection(direction), arSystemManager );
			if ( arIPduGroup == null ) {
				return;
			}
			
			arIPduGroup.AddIPdu( arSignalIPdu);
		}

		/// <summary>
		/// Group names are global: an existing group is returned unchanged. Only a newly created
		/// group is attached to the ECU and registered with the PNC mapping. So if a group with the
		/// same name was made earlier through the other overload, it is not added to the mapping.
		/// </summary>
		private IIPduGroup getIPduGroup( IEcuInstance arEcuInstance,
		                                 string ipgName,
		                                 IPncMapping arPncMapping,
		                                 GenTool_CsAsrSystemDesc.Model.CommunicationDirection direction,
		                                 SystemManager arSystemManager )
		{
			IIPduGroup arIPduGroup = arSystemManager.GetIPduGroup( ipgName );
			if ( arIPduGroup != null ) {
				return arIPduGroup;
			}
			
			arIPduGroup = arSystemManager.CreateIPduGroup( PACKAGE_IPDUGROUP,
			                                               ipgName,
			                                               "", direction );
			if ( arIPduGroup == null ) {
				return null;
			}
			
			arEcuInstance.AddAssociatedIPduGroup( arIPduGroup );
			arIPduGroup.RegisterEcu( arEcuInstance );
			
			arPncMapping.AddPncGroup( arIPduGroup);
			
			return arIPduGroup;
		}

		/// <summary>
		/// Overload without a PNC mapping, used for the "__PNC_Rx" groups. A new group is attached
		/// to the ECU only.
		/// </summary>
		private IIPduGroup getIPduGroup( IEcuInstance arEcuInstance,
		                                 string ipgName,
		                                 GenTool_CsAsrSystemDesc.Model.CommunicationDirection direction,
		                                 SystemManager arSystemManager )
		{
			IIPduGroup arIPduGroup = arSystemManager.GetIPduGroup( ipgName );
			if ( arIPduGroup != null ) {
				return arIPduGroup;
			}
			
			arIPduGroup = arSystemManager.CreateIPduGroup( PACKAGE_IPDUGROUP,
			                                               ipgName,
			                                               "", direction );
			if ( arIPduGroup == null ) {
				return null;
			}
			
			arEcuInstance.AddAssociatedIPduGroup( arIPduGroup );
			arIPduGroup.RegisterEcu( arEcuInstance );
			
			return arIPduGroup;
		}


		/// <summary>
		/// Sets isMotorola when an NM PDU sent by this connector holds an IRA signal packed
		/// most-significant-byte first. It skips NM PDUs whose name starts with "NM2_" and those
		/// with no Out port owned by the connector. It never sets the flag back to false.
		/// </summary>
		private void checkIraSignal( IPhysicalChannel arPhysicalChannel,
		                             ICommunicationConnector arCommunicationConnector,
		                             ref bool isMotorola,
		                             SystemManager arSystemManager )
		{
			if ( arSystemManager.PncVectorLength == null ) {
				return ;
			}
			
			if ( arSystemManager.PncVectorOffset == null ) {
				return ;
			}
			
			// Both values were checked above, so reading Value cannot fail. The length is in bytes
			// and the offset is a byte index.
			long length = arSystemManager.PncVectorLength.Value;
			long offset = arSystemManager.PncVectorOffset.Value;
			
			foreach ( IIPduTriggering arIPduTriggering in arPhysicalChannel.IPduTriggerings )
			{
				if ( ( arIPduTriggering.IPdu is INmPdu ) == false ) {
					continue;
				}
				
				INmPdu arNmPdu = (INmPdu)arIPduTriggering.IPdu;
				if ( arNmPdu.ShortName.StartsWith( "NM2_" ) ) {
					continue;
				}
				
				bool isSupported = false;
				foreach ( IIPduPort arIPduPort in arIPduTriggering.IPduPorts )
				{
					if ( ( arIPduPort.Parent == arCommunicationConnector ) &&
					     ( arIPduPort.Direction == Model.CommunicationDirection.Out ) ) {
						isSupported = true;
						break;
					}
				}
				
				if ( isSupported == false ) {
					continue;
				}
				
				// The IRA signal is expected at bit 8*offset, or failing that at (8*offset)^7, the
				// other end of the same byte. With offset 2 these are bit 16 and then bit 23.
				IISignalToIPduMapping arISignalToIPduMapping = arNmPdu.GetISignalToIPduMapping( ( 8 * offset ) );
				if ( arISignalToIPduMapping == null) {
					arISignalToIPduMapping = arNmPdu.GetISignalToIPduMapping( ( 8 * offset ) ^ 7);
				}
				if ( arISignalToIPduMapping == null ) {
					if ( arCommunicationConnector is ICanCommunicationConnector ) {
						VConsole.WriteError( "CAN NM message {0} contains no IRA signal", arNmPdu.ShortName );
					}
					if ( arCommunicationConnector is IFlexRayCommunicationConnector ) {
						VConsole.WriteError( "FlexRay NM frame {0} contains no IRA signal", arNmPdu.ShortName );
					}
					continue ;
				}
				
				
				if ( arISignalToIPduMapping.Signal == null ) {
					continue;
				}
				
				if ( arISignalToIPduMapping.Signal.SystemSignal == null ) {
					continue ;
				}
				
				if ( ( arISignalToIPduMapping.Signal.SystemSignal is ISystemSignal ) == false ) {
					continue;
				}
				
				// The IRA system signal must be 8*length bits long. With a length of 4, a 32-bit
				// signal is accepted and any other length is reported.
				if ( ( (ISystemSignal)(arISignalToIPduMapping.Signal.SystemSignal) ).Length != ( 8 * length ) ) {
					if ( arCommunicationConnector is ICanCommunicationConnector ) {
						VConsole.WriteError( "CAN NM message {0} contains no {1:D}-byte IRA signal", arNmPdu.ShortName, length );
					}
					if ( arCommunicationConnector is IFlexRayCommunicationConnector ) {
						VConsole.WriteError( "FlexRay NM frame {0} contains no {1:D}-byte IRA signal", arNmPdu.ShortName, length );
					}
					continue;
				}
				
				
				// Only the byte order of a signal that passed every check affects the result.
				if ( arISignalToIPduMapping.PackingByteOrder == ByteOrder.MostSignificantByteFirst ) {
					isMotorola = true;
				}
			}
		}

		/// <summary>
		/// The EIRA PDU is added for every connector handled by the PNC code, gateway or not.
		/// </summary>
		private void setEiraPdu( IPhysicalChannel arPhysicalChannel,
		                         ICommunicationConnector arCommunicationConnector,
		                         IIPduGroup arIPduGroup,
		                         string clSuffix,
		                         bool isMotorola,
		                         SystemManager arSystemManager )
		{
			setPncPdu( "PNC_EIRA", arPhysicalChannel, arCommunicationConnector, arIPduGroup, clSuffix, isMotorola, arSystemManager );
		}

		/// <summary>
		/// The ERA PDU is added only for connectors whose gateway type is set to a value other than
		/// None.
		/// </summary>
		private void setEraPdu( IPhysicalChannel arPhysicalChannel,
		                        ICommunicationConnector arCommunicationConnector,
		                        IIPduGroup arIPduGroup,
		                        string clSuffix,
		                        bool isMotorola,
		                        SystemManager arSystemManager )
		{
			if ( ( arCommunicationConnector.PncGatewayType == null ) ||
			     ( arCommunicationConnector.PncGatewayType.Value == PncGatewayType.None ) ) {
				return;
			}
			
			setPncPdu( "PNC_ERA", arPhysicalChannel, arCommunicationConnector, arIPduGroup, clSuffix, isMotorola, arSystemManager );
		}

		/// <summary>
		/// Gets or creates the EIRA/ERA signal I-PDU, adds it to the receive group at most once,
		/// and wires it onto the channel. It makes sure a PDU triggering and a signal triggering
		/// exist, then creates receive ports for the PDU and its signal on the connector, linking
		/// and registering the ECU on each.
		/// </summary>
		private void setPncPdu( string siBaseName,
		                        IPhysicalChannel arPhysicalChannel,
		                        ICommunicationConnector arCommunicationConnector,
		                        IIPduGroup arIPduGroup,
		                        string clSuffix,
		                        bool isMotorola,
		                        SystemManager arSystemManager )
		{
			ISignalIPdu arSignalIPdu = getPncPdu( siBaseName, clSuffix, isMotorola, arSystemManager );
			if ( arSignalIPdu == null ) {
				return;
			}
			
			if (arIPduGroup.ContainsIPdu(arSignalIPdu) == false) {
				arIPduGroup.AddIPdu( arSignalIPdu);
			}

			// The wiring below needs a PDU with a single signal mapping, as getPncPdu creates.
			if ( arSignalIPdu.ISignalToIPduMappings.Count != 1 ) {
				return;
			}
			
			// Looks at bit 7 for big-endian and bit 0 otherwise, matching the start bits getPncPdu
			// uses. A PDU made earlier with the other byte order does not match, so it stays in
			// the group without channel wiring.
			IISignalToIPduMapping arISignalToIPduMapping = arSignalIPdu.GetISignalToIPduMapping( isMotorola ? 7 : 0 );
			if ( arISignalToIPduMapping == null ) {
				return;
			}
			
			IISignal arISignal = arISignalToIPduMapping.Signal;
			if ( arISignal == null ) {
				return;
			}
			
			IEcuInstance arEcuInstance = arCommunicationConnector.Parent;
			
			string ipdttShortName = "PT_" + arSignalIPdu.ShortName;
			IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering( ipdttShortName );
			if ( arIPduTriggering == null ) {
				// Triggerings are reused when they exist, so a second connector on the same
				// channel shares the triggering and only adds its own ports.
				arIPduTriggering = arPhysicalChannel.CreateIPduTriggering( ipdttShortName, "", arSignalIPdu);
				if ( arIPduTriggering == null ) {
					return;
				}
			}
			
			// The signal triggering name uses the mapping's short name, which getPncPdu sets to
			// the system signal name. For a length of 8 that gives "ST_PNC_EIRA_0x08__" followed
			// by the PDU short name.
			string stnShortName = "ST_" + arISignalToIPduMapping.ShortName + "__" + arSignalIPdu.ShortName;
			IISignalTriggering arISignalTriggering = arPhysicalChannel.GetISignalTriggering( stnShortName );
			if ( arISignalTriggering == null ) {
				arISignalTriggering = arPhysicalChannel.CreateISignalTriggering( stnShortName, "", arISignal );
				if ( arISignalTriggering == null ) {
					return;
				}
				// The signal triggering is linked to the PDU triggering only when it is first
				// created here, so repeat calls do not add it twice.
				arIPduTriggering.AddISignalTriggering( arISignalTriggering );
			}
			
			string ppShortName = "PP_" + arSignalIPdu.ShortName + "_Rx";
			IIPduPort arIPduPort = arCommunicationConnector.CreateIPduPort( ppShortName, "", Model.CommunicationDirection.In );
			if ( arIPduPort == null ) {
				return;
			}
			
			arIPduPort.RegisterEcu( arEcuInstance );
			arIPduTriggering.AddIPduPort( arIPduPort );			
			arIPduTriggering.RegisterEcu( arEcuInstance );

			string spShortName = "SP_" + arISignalToIPduMapping.ShortName + "__" + arSignalIPdu.ShortName + "_Rx";
			ISignalPort arSignalPort = arCommunicationConnector.CreateSignalPort( spShortName, "", Model.CommunicationDirection.In );
			if ( arSignalPort == null ) {
				return;
			}
			
			arSignalPort.RegisterEcu( arEcuInstance );
			arISignalTriggering.AddSignalPort( arSignalPort);
			arISignalTriggering.RegisterEcu( arEcuInstance );
		}

		/// <summary>
		/// Returns the signal I-PDU named "&lt;base&gt;_0x&lt;length in hex&gt;", e.g.
		/// "PNC_ERA_0x08" for an 8-byte vector, looked up with the given suffix. When it is
		/// missing, it is created together with an I-signal and a single mapping. The byte order
		/// and start bit are fixed at creation: start bit 7 big-endian, start bit 0 otherwise.
		/// </summary>
		private ISignalIPdu getPncPdu( string siBaseName,
		                               string clSuffix,
		                               bool isMotorola,
		                               SystemManager arSystemManager )
		{
			if ( arSystemManager.PncVectorLength == null ) {
				return null;
			}
			
			long length = arSystemManager.PncVectorLength.Value;

			// The system signal is resolved first because its length sets the PDU size, and it
			// backs the I-signal made below.
			ISystemSignal arSystemSignal = getPncSignal( siBaseName, arSystemManager );
			if ( arSystemSignal == null ) {
				return null;
			}
			
			string siShortName = siBaseName + "_0x" + length.ToString( "X2" );

			ISignalIPdu arSignalIPdu = arSystemManager.GetSignalIPdu( siShortName, clSuffix );
			// An existing PDU is returned as it is; isMotorola only affects PDUs created by this
			// call.
			if ( arSignalIPdu != null ) {
				return arSignalIPdu;
			}
			
			arSignalIPdu = arSystemManager.CreateSignalIPdu( PACKAGE_PDU, siShortName, clSuffix, "", arSystemSignal.Length, false );
			if ( arSignalIPdu == null ) {
				return null;
			}
			
			// The name part is "__" plus the PDU short name plus the suffix. The system signal
			// name and this part are passed to CreateISignal.
			string isShortName = "__" + arSignalIPdu.ShortName + clSuffix;
			IISignal arISignal = arSystemManager.CreateISignal( PACKAGE_ISIGNAL, arSystemSignal.ShortName, isShortName, "", arSystemSignal );
			if ( arISignal == null ) {
				return null;
			}
			
			IISignalToIPduMapping arISignalToIPduMapping = (isMotorola) ?
			arSignalIPdu.CreateISignalToIPduMapping( arSystemSignal.ShortName, "", ByteOrder.MostSignificantByteFirst, arISignal, 7, null ) :
			arSignalIPdu.CreateISignalToIPduMapping( arSystemSignal.ShortName, "", ByteOrder.MostSignificantByteLast, arISignal, 0, null );
			if ( arISignalToIPduMapping == null ) {
				return null;
			}
			
			return arSignalIPdu;
		}

		/// <summary>
		/// Finds the system signal "&lt;base&gt;_0x&lt;length hex&gt;". If it is missing, it
		/// creates a data type "DT_&lt;signal&gt;" and a system signal of 8*length bits. When a
		/// data type of any kind already has that name but the signal does not exist, it returns
		/// null, so the caller makes no PNC PDU.
		/// </summary>
		private ISystemSignal getPncSignal( string siBaseName,
		                                    SystemManager arSystemManager )
		{
			if ( arSystemManager.PncVectorLength == null ) {
				return null;
			}
			
			long length = arSystemManager.PncVectorLength.Value;
			
			string siShortName = siBaseName + "_0x" + length.ToString( "X2" );

			ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal( siShortName );
			if ( arSystemSignal != null ) {
				return arSystemSignal;
			}
			
			string dtShortName = "DT_" + siShortName;
			
			if ( arSystemManager.GetBooleanType( dtShortName ) != null ) {
				return null;
			}
			
			if ( arSystemManager.GetOpaqueType( dtShortName ) != null ) {
				return null;
			}
			
			if ( arSystemManager.GetIntegerType( dtShortName ) != null ) {
				return null;
			}
			
			if ( arSystemManager.GetRealType( dtShortName ) != null ) {
				return null;
			}
			
			if ( arSystemManager.GetCharType( dtShortName ) != null ) {
				return null;
			}
			
			if ( arSystemManager.GetStringType( dtShortName ) != null ) {
				return null;
			}

			
			// With MsrVersion 15 or higher, the signal uses an opaque type of 8*length bits.
			// Otherwise it uses an integer type ranging from 0 to valueMax.
			if (arSystemManager.MsrVersion != null &&
			    arSystemManager.MsrVersion.Value >= 15) {
				
				IOpaqueType arOpaqueType = arSystemManager.CreateOpaqueType( PACKAGE_DATATYPE, dtShortName, "", null, "", 8 * length);
				if ( arOpaqueType == null ) {
					return null;
				}
				
				arSystemSignal = arSystemManager.CreateSystemSignal( PACKAGE_SYSTEMSIGNAL, siShortName, "", arOpaqueType, null, 8 * length);
				return arSystemSignal;
			}
			
			// valueMax is the all-ones value for the byte count. A length of 1 gives 0xff, 4 gives
			// 0xffffffff and 7 gives 0xffffffffffffff.
			long valueMax = (length == 1) ? 0xff : ((length == 2) ? 0xffff : ((length == 3) ? 0xffffff : ((length == 4) ? 0xffffffff : ((length == 5) ? 0xffffffffff : ((length == 6) ? 0xffffffffffff : ((length == 7) ? 0xffffffffffffff : 0))))));
			IIntegerType arIntegerType = arSystemManager.CreateIntegerType( PACKAGE_DATATYPE, dtShortName, "", null, null, 0, valueMax);
			if ( arIntegerType == null ) {
				return null;
			}
			
			arSystemSignal = arSystemManager.CreateSystemSignal( PACKAGE_SYSTEMSIGNAL, siShortName, "", arIntegerType, null, 8 * length);
			return arSystemSignal;
		}
		
		/// <summary>
		/// Translates the DbExtension gateway type into the Model enum. Null and unknown values map
		/// to None, which setEraPdu treats as "not a gateway".
		/// </summary>
		private PncGatewayType getPncGatewayType( GenTool_CsAsrSystemDesc.DbExtension.PncGatewayType? pncGatewayType)
		{
			if  (pncGatewayType == null) {
				return GenTool_CsAsrSystemDesc.Model.PncGatewayType.None;
			}
			
			if (pncGatewayType.Value == GenTool_CsAsrSystemDesc.DbExtension.PncGatewayType.None) {
				return GenTool_CsAsrSystemDesc.Model.PncGatewayType.None;
			}
			
			if (pncGatewayType.Value == GenTool_CsAsrSystemDesc.DbExtension.PncGatewayType.Active) {
				return GenTool_CsAsrSystemDesc.Model.PncGatewayType.Active;
			}
			
			if (pncGatewayType.Value == GenTool_CsAsrSystemDesc.DbExtension.PncGatewayType.Passive) {
				return GenTool_CsAsrSystemDesc.Model.PncGatewayType.Passive;
			}
			
			return GenTool_CsAsrSystemDesc.Model.PncGatewayType.None;
		}
		
		/// <summary>
		/// Every direction other than In maps to Out.
		/// </summary>
		private GenTool_CsAsrSystemDesc.Model.CommunicationDirection getCommunicationDirection(CommunicationDirection direction)
		{
			if (direction == CommunicationDirection.In) {
				return GenTool_CsAsrSystemDesc.Model.CommunicationDirection.In;
			} else {
				return GenTool_CsAsrSystemDesc.Model.CommunicationDirection.Out;
			}
		}
		
		/// <summary>
		/// Direction suffix for port and group names: "_Rx" for In and "_Tx" for every other value.
		/// </summary>
		private string getSuffix( CommunicationDirection direction)
		{
			if (direction == CommunicationDirection.In) {
				return "_Rx";
			}
			return "_Tx";
		}
		
		/// <summary>
		/// Verb used in "does not receive/send" error messages; it follows the same In/other split
		/// as getSuffix.
		/// </summary>
		private string getText( CommunicationDirection direction)
		{
			if (direction == CommunicationDirection.In) {
				return "receive";
			}
			return "send";
		}

		/// <summary>
		/// Lists the signal I-PDUs contained in a multiplexed I-PDU: the dynamic-part alternatives
		/// first, then the static-part PDU. Null entries are skipped and duplicates are not
		/// removed.
		/// </summary>
		private IEnumerable<ISignalIPdu> getSignalIPdus( IMultiplexedIPdu arMultiplexedIPdu)
		{
			List<ISignalIPdu> arSignalIPdus = new List<ISignalIPdu>();

			if ( arMultiplexedIPdu.DynamicPart != null ) {
				foreach ( IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives ) {
					if ( arDynamicPartAlternative.IPdu != null ) {
						arSignalIPdus.Add( arDynamicPartAlternative.IPdu);
					}
				}
			}
			
			if ( ( arMultiplexedIPdu.StaticPart != null ) &&
			     ( arMultiplexedIPdu.StaticPart.IPdu != null ) ) {
				arSignalIPdus.Add( arMultiplexedIPdu.StaticPart.IPdu );
			}
			
			return arSignalIPdus;
		}
	}
}
