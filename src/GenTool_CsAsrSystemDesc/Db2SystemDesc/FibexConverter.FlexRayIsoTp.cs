/*
 * Builds the FlexRay ISO TP transport layer in the target model from a FIBEX-derived source model,
 * and checks and patches multiplexed frame data. CreateFlexRayIsoTpConnections runs three phases
 * in a fixed order. First it puts one "TPCC" connection control on each matched FlexRay physical
 * channel. Then it makes TP nodes for ECU connectors. Last, it turns diagnostic request PDUs into
 * connections between those nodes. The private get* helpers share a find-or-create pattern keyed
 * by short name (or ECU instance) on a channel. Nodes, PDU pools and TP ECUs are therefore created
 * once per channel and reused by later phases and later PDUs. CheckConsistency and
 * createMultiplexorSystemSignals work separately on multiplexed frames: the first warns about and
 * fixes timing and initial-alternative data, the second adds switch signals to each sub-frame.
 */
using System.Collections.Generic;
using System.Globalization;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using ITpAddress = GenTool_CsAsrSystemDesc.Model.ITpAddress;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal partial class FibexConverter
    {
        /// <summary>
        /// Runs three brace-scoped phases, and the order matters. Phase three looks up the "TPCC"
        /// control that phase one creates, and it reuses by name the TP nodes that phase two
        /// creates through getFlexRayIsoTpNode. Source clusters, channels and ECUs are matched to
        /// target objects by short name, and any with no target counterpart is silently skipped.
        /// Nothing is returned: results are the objects created on the target channels.
        /// </summary>
        public void CreateFlexRayIsoTpConnections( FibexModel.SystemManager fxSystemManager, Model.SystemManager arSystemManager )
        {
            // When the target model's AR31 flag is set, no control, node or connection is created
            // at all.
            if( arSystemManager.AR31 )
                return;
            {
                // Phase one: runs over every FlexRay cluster and each of its channels, but only
                // those that exist under the same short names in the target model.
                foreach( ICluster fxCluster in fxSystemManager.Clusters )
                {
                    if( fxCluster.FlexRay )
                    {
                        IFlexRayCluster arFlexRayCluster = arSystemManager.GetFlexRayCluster( fxCluster.ShortName );
                        if( arFlexRayCluster != null )
                        {
                            foreach( IChannel fxChannel in fxCluster.Channels )
                            {
                                IFlexRayPhysicalChannel arFlexRayPhysicalChannel = arFlexRayCluster.GetFlexRayPhysicalChannel( fxChannel.ShortName );
                                if( arFlexRayPhysicalChannel != null )
                                {
                                    // Each matched physical channel gets its own control named
                                    // "TPCC" with fixed timing and flow parameters. Phase three
                                    // finds it by that exact name, so renaming it here means no
                                    // connections are built.
                                    IFlexRayIsoTpConnectionControl arFlexRayIsoTpConnectionControlWrapper = arFlexRayPhysicalChannel.CreateFlexRayIsoTpConnectionControl
                                    (
                                        "TPCC" // shortName
                                        , "" // longName
                                        , TpAckType.NoAck // tpAck
                                        , 0 // tpCs
                                        , 0 // tpCsRising
                                        , 65535 // tpStMin
                                        , 20 // tpMtu
                                        , 1 // tpSc
                                        , 0 // tpWftMax
                                        , 5 // tpWftRising
                                        , 0 // tpDl
                                        , 0.005 // tpA
                                        , 0.020 // tpAEqualB
                                        , 0.020 // tpB
                                        , 0.150 // tpBsEqualCr
                                        , 0.150 // tpBsRisingEqualCrRising
                                        , 0.500 // tpBsRising
                                        , 0.600 // tpCr
                                    );
                                }
                            }
                        }
                    }
                }
            }
            {
                // Phase two: for every ECU found in the target model, gives each of its FlexRay
                // connectors a TP node keyed by the connector's TP address. It also gives the ECU
                // an ISO TP ECU entry on that channel.
                foreach( IECU fxECU in fxSystemManager.ECUs )
                {
                    // Target ECU instances are looked up in the PACKAGE_ECU package by the source
                    // ECU's short name; ECUs without a match are skipped.
                    IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance( PACKAGE_ECU, fxECU.ShortName );
                    if( arEcuInstance != null )
                    {
                        foreach( IConnector fxConnector in fxECU.Connectors )
                        {
                            IChannel fxChannel = fxConnector.Channel;
                            // Connectors not attached to any channel cannot be mapped to a cluster
                            // and are skipped.
                            if( fxChannel != null )
                            {
                                List<ICluster> fxClusterList = fxSystemManager.GetClusters( fxChannel );
                                // Only channels that belong to exactly one cluster are handled; a
                                // channel shared by several clusters, or by none, gets no node
                                // here.
                                if( fxClusterList.Count > 0 && fxClusterList.Count == 1 )
                                {
                                    ICluster fxCluster = fxClusterList[0];
                                    if( fxCluster.FlexRay )
                                    {
                                        // The target connector name joins cluster and channel,
                                        // e.g. cluster "FR1" and channel "A" give "CN_FR1__A", so
                                        // this lookup only works if the connectors were created
                                        // with the same scheme.
                                        string shortName = "CN_" + fxCluster.ShortName + "__" + fxChannel.ShortName;
                                        IFlexRayCommunicationConnector arFlexRayCommunicationConnector = arEcuInstance.GetFlexRayCommunicationConnector( shortName );
                                        // All four checks must pass: the connector exists, has a
                                        // TP address, has a channel, and that channel is a FlexRay
                                        // physical channel. The cast below depends on the last
                                        // check.
                                        if( arFlexRayCommunicationConnector != null && arFlexRayCommunicationConnector.TpAddress != null && arFlexRayCommunicationConnector.Channel != null && arFlexRayCommunicationConnector.Channel is IFlexRayPhysicalChannel )
                                        {
                                            IFlexRayPhysicalChannel arFlexRayPhysicalChannel = (IFlexRayPhysicalChannel)arFlexRayCommunicationConnector.Channel;
                                            // Finds or creates the node "TN_0x" plus the
                                            // four-digit hex address, so two connectors with the
                                            // same TP address on one channel share one node.
                                            IFlexRayIsoTpNode arFlexRayIsoTpNode = getFlexRayIsoTpNode( arFlexRayPhysicalChannel, (long)arFlexRayCommunicationConnector.TpAddress );
                                            if( arFlexRayIsoTpNode != null )
                                            {
                                                // The connector is added without a ContainsConnector
                                                // check here, unlike phase three; each connector is
                                                // visited once per ECU in this loop.
                                                arFlexRayIsoTpNode.AddConnector( arFlexRayCommunicationConnector );
                                                arFlexRayIsoTpNode.RegisterEcu( arEcuInstance );
                                                // Creates the channel's ISO TP ECU entry for this
                                                // ECU on first sight, or returns the existing one,
                                                // then registers the ECU on it.
                                                IFlexRayIsoTpEcu arFlexRayIsoTpEcu = getFlexRayIsoTpEcu( arFlexRayPhysicalChannel, arEcuInstance );
                                                if( arFlexRayIsoTpEcu != null )
                                                {
                                                    arFlexRayIsoTpEcu.RegisterEcu( arEcuInstance );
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
            {
                // Phase three: walks the same matched channels again and turns each diagnostic
                // request PDU triggered on a channel into ISO TP connections on that channel.
                // Functional multicast requests and physical point-to-point requests are handled
                // in separate branches.
                foreach( ICluster fxCluster in fxSystemManager.Clusters )
                {
                    if( fxCluster.FlexRay )
                    {
                        IFlexRayCluster arFlexRayCluster = arSystemManager.GetFlexRayCluster( fxCluster.ShortName );
                        if( arFlexRayCluster != null )
                        {
                            foreach( IChannel fxChannel in fxCluster.Channels )
                            {
                                IFlexRayPhysicalChannel arFlexRayPhysicalChannel = arFlexRayCluster.GetFlexRayPhysicalChannel( fxChannel.ShortName );
                                if( arFlexRayPhysicalChannel != null )
                                {
                                    // Channels whose "TPCC" control is missing, which phase one
                                    // would have created, get no connections.
                                    IFlexRayIsoTpConnectionControl arFlexRayIsoTpConnectionControl = arFlexRayPhysicalChannel.GetFlexRayIsoTpConnectionControl( "TPCC" );
                                    if( arFlexRayIsoTpConnectionControl != null )
                                    {
                                        foreach( IIPduTriggering arIPduTriggering in arFlexRayPhysicalChannel.IPduTriggerings )
                                        {
                                            // Only diagnostic (Dcm) IPdus are considered, and of
                                            // those only requests; responses are found later
                                            // through getResponseDcmIPdu.
                                            if( arIPduTriggering.IPdu != null && arIPduTriggering.IPdu is IDcmIPdu )
                                            {
                                                IDcmIPdu arReqDcmIPdu = (IDcmIPdu)arIPduTriggering.IPdu;
                                                if( arReqDcmIPdu.Direction == DiagnosticDirection.Request )
                                                {
                                                    // The request's transmit NPdu names the PDU pool
                                                    // used below. Without it, neither branch runs for
                                                    // this PDU.
                                                    INPdu arReqNPdu = arReqDcmIPdu.TransmitPdu;
                                                    if( arReqNPdu != null )
                                                    {
                                                        // The functional and physical branches test
                                                        // different CommunicationType values, so at most one
                                                        // of them runs for a given request.
                                                        if( arReqDcmIPdu.CommunicationType == TpCommunicationType.Functional )
                                                        {
                                                            // Functional requests need multicast addressing plus
                                                            // both source and target addresses; the null checks
                                                            // guard the casts to long below.
                                                            if( arReqDcmIPdu.MulticastAddressing && arReqDcmIPdu.SourceTpAddress != null && arReqDcmIPdu.TargetTpAddress != null )
                                                            {
                                                                IFlexRayIsoTpNode arSrcFlexRayIsoTpNode = getFlexRayIsoTpNode( arFlexRayPhysicalChannel, (long)arReqDcmIPdu.SourceTpAddress );
                                                                if( arSrcFlexRayIsoTpNode != null )
                                                                {
                                                                    // The functional target address is resolved only to
                                                                    // a TP address, not to a node. Receivers are instead
                                                                    // found per connector whose functional address
                                                                    // matches it.
                                                                    ITpAddress arDstTpAddress = getTpAddress( arFlexRayPhysicalChannel, (long)arReqDcmIPdu.TargetTpAddress );
                                                                    if( arDstTpAddress != null )
                                                                    {
                                                                        // Finds or creates the pool named after the request
                                                                        // NPdu. The same pool object is passed to both
                                                                        // connections, in different argument slots.
                                                                        IFlexRayIsoTpPduPool arPhysPduPool = getFlexRayIsoTpPduPool( arFlexRayPhysicalChannel, arReqNPdu );
                                                                        if( arPhysPduPool != null )
                                                                        {
                                                                            // First connection: the request pool goes in the
                                                                            // arFlexRayIsoTpPduPool slot and no response NPdu is
                                                                            // given. This one later collects the transmitting
                                                                            // ECUs.
                                                                            IFlexRayIsoTpConnection arPhysFlexRayIsoTpConnection = arFlexRayPhysicalChannel.CreateFlexRayIsoTpConnection(
                                                                                false // isFlowControl
                                                                                , arReqDcmIPdu // arIPdu
                                                                                , arDstTpAddress // arTargetTpAddress
                                                                                , null // arReqNPdu
                                                                                , null // arResNPdu
                                                                                , arFlexRayIsoTpConnectionControl // arFlexRayIsoTpConnectionControl
                                                                                , arSrcFlexRayIsoTpNode // arSrcFlexRayIsoTpNode
                                                                                , arPhysPduPool // arFlexRayIsoTpPduPool
                                                                            );
                                                                            if( arPhysFlexRayIsoTpConnection != null )
                                                                            {
                                                                                // Second connection: same request, target and
                                                                                // source, but the pool goes in the arResNPdu slot
                                                                                // and the pool slot is null. This one later collects
                                                                                // the receiving ECUs. It is only built if the first
                                                                                // one was created.
                                                                                IFlexRayIsoTpConnection arFunFlexRayIsoTpConnection = arFlexRayPhysicalChannel.CreateFlexRayIsoTpConnection(
                                                                                    false // isFlowControl
                                                                                    , arReqDcmIPdu // arIPdu
                                                                                    , arDstTpAddress // arTargetTpAddress
                                                                                    , null // arReqNPdu
                                                                                    , arPhysPduPool // arResNPdu
                                                                                    , arFlexRayIsoTpConnectionControl // arFlexRayIsoTpConnectionControl
                                                                                    , arSrcFlexRayIsoTpNode // arSrcFlexRayIsoTpNode
                                                                                    , null // arFlexRayIsoTpPduPool
                                                                                );
                                                                                if( arFunFlexRayIsoTpConnection != null )
                                                                                {
                                                                                    // Each receiving connector on this channel that has
                                                                                    // both a physical and a functional TP address, and
                                                                                    // whose functional address equals the request's
                                                                                    // target, becomes a receiver of both connections.
                                                                                    foreach( ICommunicationConnector arCommunicationConnector in arReqDcmIPdu.RxCommunicationConnectors )
                                                                                    {
                                                                                        if( arCommunicationConnector.Channel == arFlexRayPhysicalChannel )
                                                                                        {
                                                                                            if( arCommunicationConnector.TpAddress != null )
                                                                                            {
                                                                                                if( arCommunicationConnector.FunctionalTpAddress != null )
                                                                                                {
                                                                                                    if( arCommunicationConnector.FunctionalTpAddress == arReqDcmIPdu.TargetTpAddress )
                                                                                                    {
                                                                                                        // The receiving node is keyed by the connector's
                                                                                                        // physical TP address, not the functional one. For
                                                                                                        // example, functional 0x0100 with physical 0x0012
                                                                                                        // gives node "TN_0x0012".
                                                                                                        IFlexRayIsoTpNode arDstFlexRayIsoTpNode = getFlexRayIsoTpNode( arFlexRayPhysicalChannel, (long)arCommunicationConnector.TpAddress );
                                                                                                        if( arDstFlexRayIsoTpNode != null )
                                                                                                        {
                                                                                                            arPhysFlexRayIsoTpConnection.AddReceiver( arDstFlexRayIsoTpNode );
                                                                                                            arFunFlexRayIsoTpConnection.AddReceiver( arDstFlexRayIsoTpNode );
                                                                                                            // The node may already hold this connector from
                                                                                                            // phase two, so it is only added when absent.
                                                                                                            if( !arDstFlexRayIsoTpNode.ContainsConnector( arCommunicationConnector ) )
                                                                                                            {
                                                                                                                arDstFlexRayIsoTpNode.AddConnector( arCommunicationConnector );
                                                                                                            }
                                                                                                            // The receiving ECU is registered on both nodes and
                                                                                                            // on the second connection, but not on the first.
                                                                                                            arSrcFlexRayIsoTpNode.RegisterEcu( arCommunicationConnector.Parent );
                                                                                                            arDstFlexRayIsoTpNode.RegisterEcu( arCommunicationConnector.Parent );
                                                                                                            arFunFlexRayIsoTpConnection.RegisterEcu( arCommunicationConnector.Parent );
                                                                                                            // This loop sits inside the receiver loop, so it
                                                                                                            // runs again for every matching receiver. The
                                                                                                            // ContainsConnector check keeps the source node from
                                                                                                            // holding a transmitting connector twice.
                                                                                                            foreach( ICommunicationConnector arTxCommunicationConnector in arReqDcmIPdu.TxCommunicationConnectors )
                                                                                                            {
                                                                                                                if( arTxCommunicationConnector.Channel == arFlexRayPhysicalChannel )
                                                                                                                {
                                                                                                                    if( !arSrcFlexRayIsoTpNode.ContainsConnector( arTxCommunicationConnector ) )
                                                                                                                    {
                                                                                                                        arSrcFlexRayIsoTpNode.AddConnector( arTxCommunicationConnector );
                                                                                                                    }
                                                                                                                    // Transmitting ECUs are registered on both nodes and
                                                                                                                    // on the first connection only, mirroring the
                                                                                                                    // receiver registration above.
                                                                                                                    arSrcFlexRayIsoTpNode.RegisterEcu( arTxCommunicationConnector.Parent );
                                                                                                                    arDstFlexRayIsoTpNode.RegisterEcu( arTxCommunicationConnector.Parent );
                                                                                                                    arPhysFlexRayIsoTpConnection.RegisterEcu( arTxCommunicationConnector.Parent );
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
                                                        // Physical requests must not be multicast and need
                                                        // both addresses. Both ends are then real nodes
                                                        // found or created by address.
                                                        if( arReqDcmIPdu.CommunicationType == TpCommunicationType.Physical && !arReqDcmIPdu.MulticastAddressing && arReqDcmIPdu.SourceTpAddress != null && arReqDcmIPdu.TargetTpAddress != null )
                                                        {
                                                            IFlexRayIsoTpNode arSrcFlexRayIsoTpNode = getFlexRayIsoTpNode( arFlexRayPhysicalChannel, (long)arReqDcmIPdu.SourceTpAddress );
                                                            if( arSrcFlexRayIsoTpNode != null )
                                                            {
                                                                IFlexRayIsoTpNode arDstFlexRayIsoTpNode = getFlexRayIsoTpNode( arFlexRayPhysicalChannel, (long)arReqDcmIPdu.TargetTpAddress );
                                                                if( arDstFlexRayIsoTpNode != null )
                                                                {
                                                                    // Stays null when the request has no transmitting
                                                                    // connector; the ECU registration on the first
                                                                    // connection below is then skipped.
                                                                    ICommunicationConnector arSrcCommunicationConnector = null;
                                                                    // A request with more than one transmitting
                                                                    // connector gets no connection at all, since this
                                                                    // whole block is skipped.
                                                                    if( arReqDcmIPdu.TxCommunicationConnectors.Count <= 1 )
                                                                    {
                                                                        if( arReqDcmIPdu.TxCommunicationConnectors.Count == 1 )
                                                                        {
                                                                            arSrcCommunicationConnector = arReqDcmIPdu.TxCommunicationConnectors[0];
                                                                            // The continue moves on to the next IPdu triggering,
                                                                            // so a request sent only from another channel is
                                                                            // dropped before any response lookup.
                                                                            if( arSrcCommunicationConnector.Channel != arFlexRayPhysicalChannel )
                                                                            {
                                                                                continue;
                                                                            }
                                                                            if( !arSrcFlexRayIsoTpNode.ContainsConnector( arSrcCommunicationConnector ) )
                                                                            {
                                                                                arSrcFlexRayIsoTpNode.AddConnector( arSrcCommunicationConnector );
                                                                            }
                                                                            arSrcFlexRayIsoTpNode.RegisterEcu( arSrcCommunicationConnector.Parent );
                                                                            arDstFlexRayIsoTpNode.RegisterEcu( arSrcCommunicationConnector.Parent );
                                                                        }
                                                                        ICommunicationConnector arDstCommunicationConnector = null;
                                                                        // Same rule for receivers: more than one receiving
                                                                        // connector means no connection is built.
                                                                        if( arReqDcmIPdu.RxCommunicationConnectors.Count <= 1 )
                                                                        {
                                                                            if( arReqDcmIPdu.RxCommunicationConnectors.Count == 1 )
                                                                            {
                                                                                arDstCommunicationConnector = arReqDcmIPdu.RxCommunicationConnectors[0];
                                                                                if( arDstCommunicationConnector.Channel != arFlexRayPhysicalChannel )
                                                                                {
                                                                                    continue;
                                                                                }
                                                                                // The single receiver must have a TP address equal
                                                                                // to the request's target address; otherwise the
                                                                                // request is dropped via continue. For example, a
                                                                                // target of 0x0012 with a connector at 0x0013 is
                                                                                // skipped.
                                                                                if( arDstCommunicationConnector.TpAddress == null )
                                                                                {
                                                                                    continue;
                                                                                }
                                                                                if( arDstCommunicationConnector.TpAddress != arReqDcmIPdu.TargetTpAddress )
                                                                                {
                                                                                    continue;
                                                                                }
                                                                                if( !arDstFlexRayIsoTpNode.ContainsConnector( arDstCommunicationConnector ) )
                                                                                {
                                                                                    arDstFlexRayIsoTpNode.AddConnector( arDstCommunicationConnector );
                                                                                }
                                                                                arSrcFlexRayIsoTpNode.RegisterEcu( arDstCommunicationConnector.Parent );
                                                                                arDstFlexRayIsoTpNode.RegisterEcu( arDstCommunicationConnector.Parent );
                                                                            }
                                                                            // Responses are matched by reversed addresses and by
                                                                            // a numeric id in the short name. A connection needs
                                                                            // exactly one match.
                                                                            List<IDcmIPdu> arResDcmIPduList = getResponseDcmIPdu( arReqDcmIPdu, arFlexRayPhysicalChannel );
                                                                            // Both a null result (unparsable request name) and
                                                                            // an empty list produce the "no response frame"
                                                                            // warning and no connection.
                                                                            if( arResDcmIPduList == null || arResDcmIPduList.Count == 0 )
                                                                            {
                                                                                VConsole.WriteWarning( "Fibex diagnostic request frame {0} has no response frame", arReqDcmIPdu.ShortName );
                                                                                VConsole.AppndWarning( "Cannot create FlexRay ISO TP connection" );
                                                                            }
                                                                            else if( arResDcmIPduList.Count > 1 )
                                                                            {
                                                                                // More than one candidate response is treated as
                                                                                // ambiguous: the count is reported and no connection
                                                                                // is created.
                                                                                VConsole.WriteWarning( "Fibex diagnostic request frame {0} has {1:D} possible response frame", arReqDcmIPdu.ShortName, arResDcmIPduList.Count );
                                                                                VConsole.AppndWarning( "Cannot create FlexRay ISO TP connection" );
                                                                            }
                                                                            else
                                                                            {
                                                                                IDcmIPdu arResDcmIPdu = arResDcmIPduList[0];
                                                                                INPdu arResNPdu = arResDcmIPdu.TransmitPdu;
                                                                                // The response's transmit NPdu names the response
                                                                                // pool. A response without one yields no connection
                                                                                // and no warning.
                                                                                if( arResNPdu != null )
                                                                                {
                                                                                    // Pools are keyed by NPdu short name, so a request
                                                                                    // and response sharing an NPdu name would share one
                                                                                    // pool.
                                                                                    IFlexRayIsoTpPduPool arReqFlexRayIsoTpPduPool = getFlexRayIsoTpPduPool( arFlexRayPhysicalChannel, arReqNPdu );
                                                                                    if( arReqFlexRayIsoTpPduPool != null )
                                                                                    {
                                                                                        IFlexRayIsoTpPduPool arResFlexRayIsoTpPduPool = getFlexRayIsoTpPduPool( arFlexRayPhysicalChannel, arResNPdu );
                                                                                        if( arResFlexRayIsoTpPduPool != null )
                                                                                        {
                                                                                            // Request-direction connection: the response IPdu
                                                                                            // goes in the arReqNPdu slot, the response pool in
                                                                                            // arResNPdu and the request pool in
                                                                                            // arFlexRayIsoTpPduPool. The target address is null
                                                                                            // because the destination is the receiver node added
                                                                                            // next.
                                                                                            IFlexRayIsoTpConnection arFlexRayIsoTpConnection0 = arFlexRayPhysicalChannel.CreateFlexRayIsoTpConnection(
                                                                                                false // isFlowControl
                                                                                                , arReqDcmIPdu // arIPdu
                                                                                                , null // arTargetTpAddress
                                                                                                , arResDcmIPdu // arReqNPdu
                                                                                                , arResFlexRayIsoTpPduPool // arResNPdu
                                                                                                , arFlexRayIsoTpConnectionControl // arFlexRayIsoTpConnectionControl
                                                                                                , arSrcFlexRayIsoTpNode // arSrcFlexRayIsoTpNode
                                                                                                , arReqFlexRayIsoTpPduPool // arFlexRayIsoTpPduPool
                                                                                            );
                                                                                            if( arFlexRayIsoTpConnection0 != null )
                                                                                            {
                                                                                                arFlexRayIsoTpConnection0.AddReceiver( arDstFlexRayIsoTpNode );
                                                                                                // Registers the transmitting ECU on this connection
                                                                                                // only when a single transmitting connector was
                                                                                                // found above.
                                                                                                if( arSrcCommunicationConnector != null )
                                                                                                {
                                                                                                    arFlexRayIsoTpConnection0.RegisterEcu( arSrcCommunicationConnector.Parent );
                                                                                                }
                                                                                                // Response-direction connection: the same arguments
                                                                                                // with the two pools swapped. It shares the source
                                                                                                // node and gets the same destination node as
                                                                                                // receiver.
                                                                                                IFlexRayIsoTpConnection arFlexRayIsoTpConnection1 = arFlexRayPhysicalChannel.CreateFlexRayIsoTpConnection(
                                                                                                    false // isFlowControl
                                                                                                    , arReqDcmIPdu // arIPdu
                                                                                                    , null // arTargetTpAddress
                                                                                                    , arResDcmIPdu // arReqNPdu
                                                                                                    , arReqFlexRayIsoTpPduPool // arResNPdu
                                                                                                    , arFlexRayIsoTpConnectionControl // arFlexRayIsoTpConnectionControl
                                                                                                    , arSrcFlexRayIsoTpNode // arSrcFlexRayIsoTpNode
                                                                                                    , arResFlexRayIsoTpPduPool // arFlexRayIsoTpPduPool
                                                                                                );
                                                                                                if( arFlexRayIsoTpConnection1 != null )
                                                                                                {
                                                                                                    arFlexRayIsoTpConnection1.AddReceiver( arDstFlexRayIsoTpNode );
                                                                                                    // Registers the receiving ECU only when a single
                                                                                                    // receiving connector was found above.
                                                                                                    if( arDstCommunicationConnector != null )
                                                                                                    {
                                                                                                        arFlexRayIsoTpConnection1.RegisterEcu( arDstCommunicationConnector.Parent );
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
        }

        /// <summary>
        /// Returns every physical diagnostic response on the channel whose addresses mirror the
        /// request and whose name id is the request id plus 36. Returns null only when the request
        /// name is too short or its id field does not parse.
        /// </summary>
        List<IDcmIPdu> getResponseDcmIPdu( IDcmIPdu arReqDcmIPdu, IFlexRayPhysicalChannel arFlexRayPhysicalChannel )
        {
            string reqShortName = arReqDcmIPdu.ShortName;
            // Names of 14 characters or fewer cannot hold the id field, so null is returned rather
            // than an empty list.
            if( reqShortName.Length <= 14 )
                return null;
            long reqId = 0;
            // The id is the four characters starting 13 from the end, read as plain hex with no
            // "0x" prefix allowed. For example, in a 20-character name the substring starts at
            // index 7. A non-hex field gives null.
            if( !long.TryParse( reqShortName.Substring( reqShortName.Length - 13, 4 ), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out reqId ) )
                return null;
            List<IDcmIPdu> resDcmPduList = new List<IDcmIPdu>();
            foreach( IIPduTriggering arIPduTriggering in arFlexRayPhysicalChannel.IPduTriggerings )
            {
                if( arIPduTriggering.IPdu != null && arIPduTriggering.IPdu is IDcmIPdu )
                {
                    IDcmIPdu arResDcmIPdu = (IDcmIPdu)arIPduTriggering.IPdu;
                    // Only physical responses are candidates; functional responses never match.
                    if( arResDcmIPdu.Direction == DiagnosticDirection.Response && arResDcmIPdu.CommunicationType == TpCommunicationType.Physical )
                    {
                        long? phyResDstTpAddress = arResDcmIPdu.TargetTpAddress;
                        long? phyReqSrcTpAddress = arReqDcmIPdu.SourceTpAddress;
                        // The comparisons are on nullable longs, so two missing addresses compare
                        // equal. In practice the caller only calls this with both request
                        // addresses set.
                        if( phyResDstTpAddress == phyReqSrcTpAddress )
                        {
                            long? phyResSrcTpAddress = arResDcmIPdu.SourceTpAddress;
                            long? phyReqDstTpAddress = arReqDcmIPdu.TargetTpAddress;
                            // The response's source must be the request's target, e.g. request
                            // 0x0010 to 0x0012 matches only a response from 0x0012 to 0x0010.
                            if( phyResSrcTpAddress == phyReqDstTpAddress )
                            {
                                string resShortName = arResDcmIPdu.ShortName;
                                // Response names too short for the id field, or with a non-hex
                                // field, are skipped rather than failing the whole lookup.
                                if( resShortName.Length > 14 )
                                {
                                    long resId = 0;
                                    if( long.TryParse( resShortName.Substring( resShortName.Length - 13, 4 ), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out resId ) )
                                    {
                                        // For example, request id 0x0100 (256) matches only
                                        // response id 0x0124 (292).
                                        if( resId == reqId + 36 )
                                        {
                                            resDcmPduList.Add( arResDcmIPdu );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // An empty list here means the request name was valid but nothing matched.
            return resDcmPduList;
        }

        /// <summary>
        /// Find-or-create for TP nodes keyed by the name "TN_0x" plus the address in at least four
        /// uppercase hex digits. For example, 0x1A gives "TN_0x001A" and 0x12345 gives
        /// "TN_0x12345".
        /// </summary>
        IFlexRayIsoTpNode getFlexRayIsoTpNode( IFlexRayPhysicalChannel arFlexRayPhysicalChannel, long tpAddress )
        {
            string shortName = "TN_0x" + tpAddress.ToString( "X4" );
            IFlexRayIsoTpNode arFlexRayIsoTpNode = arFlexRayPhysicalChannel.GetFlexRayIsoTpNode( shortName );
            if( arFlexRayIsoTpNode != null )
                return arFlexRayIsoTpNode;
            // A new node needs a TP address object; when getTpAddress yields null for this
            // address, no node is created and null is returned.
            ITpAddress arTpAddress = getTpAddress( arFlexRayPhysicalChannel, tpAddress );
            if( arTpAddress == null )
                return null;
            return arFlexRayPhysicalChannel.CreateFlexRayIsoTpNode( shortName, "", arTpAddress );
        }

        /// <summary>
        /// Returns the channel's existing ISO TP ECU for the given ECU instance, or creates one
        /// with fixed arguments, so each ECU gets at most one entry per channel through this path.
        /// </summary>
        IFlexRayIsoTpEcu getFlexRayIsoTpEcu( IFlexRayPhysicalChannel arFlexRayPhysicalChannel, IEcuInstance arEcuInstance )
        {
            IFlexRayIsoTpEcu arFlexRayIsoTpEcu = arFlexRayPhysicalChannel.GetFlexRayIsoTpEcu( arEcuInstance );
            if( arFlexRayIsoTpEcu != null )
                return arFlexRayIsoTpEcu;
            return arFlexRayPhysicalChannel.CreateFlexRayIsoTpEcu( 0.005, arEcuInstance, true );
        }


        /// <summary>
        /// Find-or-create for PDU pools named after the NPdu's short name. The NPdu is only added
        /// when the pool is newly created, so an existing pool with that name is returned
        /// unchanged.
        /// </summary>
        IFlexRayIsoTpPduPool getFlexRayIsoTpPduPool(IFlexRayPhysicalChannel arFlexRayPhysicalChannel, INPdu arNPdu )
        {
            IFlexRayIsoTpPduPool arFlexRayIsoTpPduPool = arFlexRayPhysicalChannel.GetFlexRayIsoTpPduPool( arNPdu.ShortName );
            if( arFlexRayIsoTpPduPool != null )
                return arFlexRayIsoTpPduPool;
            arFlexRayIsoTpPduPool = arFlexRayPhysicalChannel.CreateFlexRayIsoTpPduPool( arNPdu.ShortName,"");
            // If creation fails, null is returned and no NPdu is added; callers then skip building
            // connections.
            if( arFlexRayIsoTpPduPool == null )
                return null;
            arFlexRayIsoTpPduPool.AddNPdu( arNPdu );
            return arFlexRayIsoTpPduPool;
        }

        /// <summary>
        /// Despite its name, this method both warns and changes the model. It marks a first dynamic
        /// alternative as initial when none is set. It warns about dynamic alternatives sharing a
        /// start offset, and about dynamic repeat times that are not multiples of the static part's
        /// repeat time.
        /// </summary>
        public virtual void CheckConsistency( FibexModel.SystemManager fxSystemManager, Model.SystemManager arSystemManager )
        {
            {
                foreach( IFrame fxFrame in fxSystemManager.Frames )
                {
                    // Service and Nm frames are skipped, and so are Tpl frames used for neither
                    // functional nor physical requests, unless the frame is replicated.
                    if( ( fxFrame.FrameType.Value == FrameType.Service || fxFrame.FrameType.Value == FrameType.Nm || ( fxFrame.FrameType.Value == FrameType.Tpl && !fxFrame.FuncReq && !fxFrame.PhysReq ) ) && !fxFrame.Replicated )
                        continue;
                    // Only frames with exactly one multiplexer are checked.
                    if( fxFrame.Multiplexers.Count > 1 || fxFrame.Multiplexers.Count == 0 )
                        continue;
                    // The multiplexed IPdu is found by the frame's short name; frames without one
                    // are skipped.
                    IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu( fxFrame.ShortName, "" );
                    if( arMultiplexedIPdu == null )
                        continue;
                    if( arMultiplexedIPdu.DynamicPart != null )
                    {
                        // When alternatives exist but none is initial, the first one in list order
                        // is marked as initial. An empty list is left as is.
                        if( arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives.Count > 0 && arMultiplexedIPdu.DynamicPart.InitialDynamicPartAlternative == null )
                            arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives[0].InitialDynamicPart = true;
                        // Maps each start offset in whole milliseconds to the first alternative
                        // seen with it, so a later alternative with the same offset is reported.
                        SortedDictionary<long, ISignalIPdu> arSignalIPduDict = new SortedDictionary<long, ISignalIPdu>();
                        foreach( IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives )
                        {
                            if( arDynamicPartAlternative.IPdu != null && arDynamicPartAlternative.IPdu.IPduTimingSpecification != null && arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.StartingTime.Value.HasValue )
                            {
                                // Times are in seconds and rounded to milliseconds, e.g. 0.0104 s
                                // gives 10 and 0.0106 s gives 11. Offsets that round to the same
                                // millisecond count as a clash.
                                long arVal = (long)System.Math.Round( 1000.0 * arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.StartingTime.Value.Value );
                                if( !arSignalIPduDict.ContainsKey( arVal ) )
                                {
                                    arSignalIPduDict.Add( arVal, arDynamicPartAlternative.IPdu );
                                }
                                else
                                {
                                    // The first PDU stays in the dictionary; the clashing one is
                                    // only reported and not stored.
                                    VConsole.WriteWarning( "Dynamic part pdus {0} and {1} both have a {2:D}-ms offset", arSignalIPduDict[arVal].ShortName, arDynamicPartAlternative.IPdu.ShortName, arVal );
                                }
                            }
                        }
                    }
                    // The repeat-time check runs only when the static part's PDU has a cyclic
                    // repeating time.
                    if( arMultiplexedIPdu.StaticPart != null && arMultiplexedIPdu.StaticPart.IPdu != null && arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecification != null && arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.HasValue )
                    {
                        long arRepeatingTime = (long)System.Math.Round( 1000.0 * arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.Value );
                        if( arMultiplexedIPdu.DynamicPart != null )
                        {
                            foreach( IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives )
                            {
                                if( arDynamicPartAlternative.IPdu != null && arDynamicPartAlternative.IPdu.IPduTimingSpecification != null && arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.HasValue )
                                {
                                    long arRepeatingTime2 = (long)System.Math.Round( 1000.0 * arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.Value );
                                    // A zero static repeat time skips the check, because the
                                    // remainder operation on a long would throw for a zero
                                    // divisor. For example, static 10 ms with dynamic 25 ms leaves
                                    // 5 and is reported, while 30 ms passes.
                                    if( arRepeatingTime != 0L && arRepeatingTime2 % arRepeatingTime != 0L )
                                    {
                                        VConsole.WriteWarning( "{0:D}-ms dynamic part pdu {1} is not multiple of {2:D}-ms static part pdu {3}", arRepeatingTime2, arDynamicPartAlternative.IPdu.ShortName, arRepeatingTime, arMultiplexedIPdu.StaticPart.IPdu.ShortName );
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a switch signal instance to each sub-frame of single-multiplexer frames, and places
        /// a matching ordered signal in that sub-frame's signal group at a bit position derived
        /// from a signal already in that group.
        /// </summary>
        void createMultiplexorSystemSignals(FibexModel.SystemManager fxSystemManager)
        {
            {
                foreach( IFrame fxFrame in fxSystemManager.Frames )
                {
                    // Only frames with exactly one multiplexer are handled.
                    if( fxFrame.Multiplexers.Count > 1 || fxFrame.Multiplexers.Count == 0 )
                        continue;
                    IMultiplexer fxMultiplexer = fxFrame.Multiplexers[0];
                    IMultiplexerSwitch fxMultiplexerSwitch = fxMultiplexer.Switch;
                    IMultiplexerData fxMultiplexerData = fxMultiplexer.Data;
                    // Every switch and data field used below must be set; a frame with any of them
                    // missing is skipped whole.
                    if( fxMultiplexerSwitch == null || fxMultiplexerSwitch.BitPosition == null || fxMultiplexerSwitch.IsHighLowByteOrder == null || fxMultiplexerSwitch.BitLength == null || fxMultiplexerData == null || fxMultiplexerData.BitPosition == null || fxMultiplexerData.IsHighLowByteOrder == null || fxMultiplexerData.BitLength == null )
                        continue;
                    // Both dictionaries are keyed by sub-frame and filled together, so a key
                    // present in one is present in the other.
                    Dictionary<ISubFrame, ISignalGroup> fxSignalGroupDict = new Dictionary<ISubFrame, ISignalGroup>();
                    Dictionary<ISubFrame, long> fxSignalOffsetDict = new Dictionary<ISubFrame, long>();
                    foreach( ISignalInstance fxSignalInstance in fxFrame.SignalInstances )
                    {
                        // Only the first qualifying signal instance of each sub-frame is recorded;
                        // later ones are skipped by the ContainsKey check.
                        if( fxSignalInstance.SubFrame == null || fxSignalGroupDict.ContainsKey( fxSignalInstance.SubFrame ) )
                            continue;
                        ISignal fxSignal = fxSignalInstance.Signal;
                        // The signal must belong to exactly one ordered signal, which ties it to a
                        // single signal group.
                        if( fxSignal == null || fxSignal.OrderedSignals.Count == 0 || fxSignal.OrderedSignals.Count > 1 )
                            continue;
                        IOrderedSignal fxOrderedSignal = fxSignal.OrderedSignals[0];
                        ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                        // The instance and the ordered signal must use the same byte order,
                        // otherwise subtracting their positions would mix two numbering schemes.
                        if( fxOrderedSignal.BitPosition == null || fxOrderedSignal.IsHighLowByteOrder != fxSignalInstance.IsHighLowByteOrder )
                            continue;
                        // The offset is the instance's position in the frame minus its position in
                        // the group, e.g. frame bit 20 and group bit 4 give 16.
                        long fxSignalOffset = fxSignalInstance.BitPosition.Value - fxOrderedSignal.BitPosition.Value;
                        fxSignalGroupDict.Add( fxSignalInstance.SubFrame, fxSignalGroup );
                        fxSignalOffsetDict.Add( fxSignalInstance.SubFrame, fxSignalOffset );
                    }
                    // Sub-frames without a switch code get no switch signal instance.
                    foreach( ISubFrame fxSubFrame in fxMultiplexerData.SubFrames )
                    {
                        if( fxSubFrame.SwitchCode == null )
                            continue;
                        // The instance name joins the sub-frame ID, "_SignalInstance_0x" and the
                        // switch bit position in at least two hex digits. For example, ID "SF1"
                        // with position 4 gives "SF1_SignalInstance_0x04".
                        ISignalInstance fxSignalInstance = fxFrame.GetSignalInstance( fxSubFrame.ID + "_SignalInstance_" + "0x" + fxMultiplexerSwitch.BitPosition.Value.ToString( "X2" ) );
                        fxSignalInstance.BitPosition = fxMultiplexerSwitch.BitPosition.Value;
                        fxSignalInstance.IsHighLowByteOrder = fxMultiplexerSwitch.IsHighLowByteOrder.Value;
                        // The switch signal comes from getMultiplexorSignal, using the sub-frame's
                        // switch code.
                        fxSignalInstance.Signal = getMultiplexorSignal( fxMultiplexerSwitch, fxSubFrame.SwitchCode.Value, fxSystemManager );
                        fxSignalInstance.SubFrame = fxSubFrame;
                        // An ordered signal is only added when the switch signal has none yet and
                        // this sub-frame has a recorded group.
                        if( fxSignalInstance.Signal.OrderedSignals.Count <= 0 && fxSignalGroupDict.ContainsKey( fxSubFrame ) )
                        {
                            ISignalGroup fxSignalGroup = fxSignalGroupDict[fxSubFrame];
                            long fxSignalOffset = fxSignalOffsetDict[fxSubFrame];
                            IOrderedSignal fxOrderedSignal = fxSignalGroup.CreateOrderedSignal();
                            // Little-endian positions simply subtract the offset, e.g. switch 20
                            // and offset 16 give 4. For high-low order, xor with 7 mirrors the bit
                            // index within its byte. Subtraction binds tighter than xor, so the
                            // result is ((p ^ 7) - offset) ^ 7. For example, p 13 and offset 3: 13
                            // ^ 7 is 10, minus 3 is 7, and 7 ^ 7 is 0.
                            fxOrderedSignal.BitPosition = fxMultiplexerSwitch.IsHighLowByteOrder.Value ? ( fxMultiplexerSwitch.BitPosition.Value ^ 7L ) - fxSignalOffset ^ 7L : fxMultiplexerSwitch.BitPosition.Value - fxSignalOffset;
                            fxOrderedSignal.IsHighLowByteOrder = fxMultiplexerSwitch.IsHighLowByteOrder;
                            fxOrderedSignal.Signal = fxSignalInstance.Signal;
                            // A negative position means the switch lies before the group's origin
                            // in the frame. Every ordered signal in the group that has a position
                            // and byte order is then shifted by the offset.
                            if( fxOrderedSignal.BitPosition < 0L )
                            {
                                foreach( IOrderedSignal arOrderedSignal in fxSignalGroup.OrderedSignals )
                                {
                                    if( arOrderedSignal.BitPosition != null && arOrderedSignal.IsHighLowByteOrder != null )
                                    {
                                        // The shift adds the offset in the same numbering as
                                        // above. For example, little-endian 10 with offset 5
                                        // becomes 15, and high-low 13 with offset 3 becomes ((13 ^
                                        // 7) + 3) ^ 7 = 13 ^ 7 = 10.
                                        arOrderedSignal.BitPosition = arOrderedSignal.IsHighLowByteOrder.Value ? ( arOrderedSignal.BitPosition.Value ^ 7L ) + fxSignalOffset ^ 7L : arOrderedSignal.BitPosition.Value + fxSignalOffset;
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
