/*
 * Creates the receive and send signal ports for signal groups carried in a CAN frame, links each
 * port to its signal triggering on the physical channel, and registers the connector's ECU on the
 * port and on the PDU triggering's conditional. Each method handles two sources: the signal groups
 * mapped in the database frame, and the extended groups stored in extendedSignalGroupData under
 * the frame name. Ports and triggerings are found by the key patterns "SP_<name>_o<frame>_Rx" or
 * "_Tx" and "ST_<name>_o<frame>", and PDU triggerings by "PT_" plus the I-PDU short name, so these
 * keys must match the ones used when those elements were created. On the receive side a group is
 * added only if at least one of its signals reaches this node and is not skipped by gateway
 * routing. The multiplexed variants look up the triggering of the part I-PDU that the group's
 * multiplexor value selects.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {
        #region ExtSignalGroups

        /// <summary>
        /// Receive side for a plain I-PDU. Nothing is created unless the channel has the PDU
        /// triggering "PT_&lt;pdu&gt;", because every conditional is looked up through it. frSuffix
        /// and arSystemManager are not read here.
        /// </summary>
        protected virtual void registerSignalGroupISignalsRxEcu(string clName, Vector.COMdbLib.ICANFrame dbRxCanFrame, Vector.COMdbLib.ICANNode dbCanNode, IISignalIPdu arISignalIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            String ipduTriggeringKey = "PT_" + arISignalIPdu.ShortName;
            IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(ipduTriggeringKey);
            if (arPduTriggering == null) return;

            String nodeName = getNodeName(dbCanNode, xtSystemManager);
            IEcuInstance arEcuInstance = arCanCommunicationConnector.Parent;

            // First pass: the groups mapped in the database frame.
            foreach (Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup in dbRxCanFrame.MappedSignalGroups)
            {
                bool rxMappedSignalGroup = false;

                // A group counts as received when one of its signals is received by this node,
                // exists, is not an update signal, and is not on the gateway routing skip list for
                // this node, cluster and frame. Routing-only entries are already excluded by
                // receivedByNode. The first qualifying signal ends the scan.
                foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbMappedSignalGroup.MappedSignals)
                {
                    if (receivedByNode(dbMappedRxSignal, dbCanNode))
                    {
                        Vector.COMdbLib.ISignal dbSignal = dbMappedRxSignal.Signal;
                        if (dbSignal == null) continue;
                        if (isUpdateSignal(dbSignal)) continue;
                        String systemSignalName = getSignalName(dbRxCanFrame, dbSignal);
                        if (!xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, systemSignalName))
                        {
                            rxMappedSignalGroup = true;
                            break;
                        }
                    }
                }
                if(rxMappedSignalGroup)
                {
                    Vector.COMdbLib.ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;
                    if (dbSignalGroup == null) continue; // do not create port group without signal group

                    String signalGroupName = getSignalGroupName(dbSignalGroup);
                    // Example: group "Grp" in frame "Msg" gives the port key "SP_Grp_oMsg_Rx" and
                    // the triggering key "ST_Grp_oMsg".
                    String portKey = "SP_" + signalGroupName + "_o" + dbRxCanFrame.Name + "_Rx";

                    // CreateISignalPort can return null. In that case the group gets no triggering
                    // link and no ECU registration.
                    IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.In);
                    if (arSignalPort != null)
                    {
                        arSignalPort.RegisterEcu(arEcuInstance);

                        String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbRxCanFrame.Name;
                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                        if (arSignalTriggering != null)
                        {
                            // The port is attached to the group triggering, and the ECU is then
                            // registered on the PDU triggering's conditional for that triggering,
                            // which ties this ECU's reception to the PDU. A missing conditional
                            // leaves only the port link.
                            arSignalTriggering.AddISignalPort(arSignalPort);

                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                            if (arISignalTriggeringRefConditional != null)
                            {
                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                            }
                        }
                    }
                }
            }


            // Second pass: the extended groups kept per frame name. Frames with no entry stop
            // here.
            if(!extendedSignalGroupData.ContainsKey(dbRxCanFrame.Name)) return;

            // When true for this node, safety groups below are only counted as received through
            // signals that isSafetySignal accepts.
            bool thisNodeIsSafetyNode = xtSystemManager.SkipSafetyPduCompletion(nodeName);

            foreach (SignalGroupData signalGroupData in extendedSignalGroupData[dbRxCanFrame.Name])
            {
                bool rxExtendedSignalGroup = false;

                // Scans all signals of the frame, not only the group's members. A signal counts
                // when its system signal name is a key of the group's Signals map. This pass names
                // signals with getSystemSignalName, while the first pass uses getSignalName.
                foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbRxCanFrame.MappedSignals)
                {
                    if (receivedByNode(dbMappedRxSignal, dbCanNode))
                    {
                        Vector.COMdbLib.ISignal dbSignal = dbMappedRxSignal.Signal;
                        if (dbSignal == null) continue;
                        if (isUpdateSignal(dbSignal)) continue;
                        // A safety node does not count a safety group as received through a
                        // non-safety signal. For non-safety nodes and non-safety groups this
                        // filter has no effect.
                        if (thisNodeIsSafetyNode && signalGroupData.IsSafetyGroup && !isSafetySignal(dbRxCanFrame, dbSignal)) continue;

                        String systemSignalName = getSystemSignalName(dbRxCanFrame, dbSignal);

                        if (signalGroupData.Signals.ContainsKey(systemSignalName) &&  // contain also filtered out signals
                            !xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, systemSignalName))
                        {
                            rxExtendedSignalGroup = true;
                            break;
                        }
                    }
                }
                if (rxExtendedSignalGroup)
                {
                    // Extended groups take their name from the model signal group, not from the
                    // database.
                    String signalGroupName = signalGroupData.SignalGroup.ShortName;
                    String portKey = "SP_" + signalGroupName + "_o" + dbRxCanFrame.Name + "_Rx";

                    IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.In);
                    if (arSignalPort != null)
                    {
                        arSignalPort.RegisterEcu(arEcuInstance);

                        String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbRxCanFrame.Name;
                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                        if (arSignalTriggering != null)
                        {
                            arSignalTriggering.AddISignalPort(arSignalPort);

                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                            if (arISignalTriggeringRefConditional != null)
                            {
                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

                                // Besides the group port, each member signal that is not skipped
                                // by gateway routing gets its own port "SP_<signal>_o<frame>_Rx",
                                // linked to its triggering. Only the Signals keys are used; the
                                // long and ByteOrder values are not read.
                                foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> signal in signalGroupData.Signals)
                                {
                                    String systemSignalName = signal.Key;

                                    if (xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, systemSignalName))
                                        continue;

                                    #region SignalPort for each signal
                                    String signalPortKey = "SP_" + systemSignalName + "_o" + dbRxCanFrame.Name + "_Rx";

                                    // If a port with this key already exists, it is left as it is.
                                    // A signal shared by several groups, or created earlier, is
                                    // therefore not linked or registered a second time.
                                    IISignalPort arInnerSignalPort = arCanCommunicationConnector.GetISignalPort(signalPortKey);
                                    if (arInnerSignalPort == null)
                                    {

                                        arInnerSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortKey, "", CommunicationDirection.In);
                                        if (arInnerSignalPort != null)
                                        {
                                            arInnerSignalPort.RegisterEcu(arEcuInstance);

                                            String innerSignalTriggerKey = "ST_" + systemSignalName + "_o" + dbRxCanFrame.Name;
                                            IISignalTriggering arInnerSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(innerSignalTriggerKey);
                                            if (arInnerSignalTriggering != null)
                                            {
                                                arInnerSignalTriggering.AddISignalPort(arInnerSignalPort);

                                                IISignalTriggeringRefConditional innerArISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arInnerSignalTriggering);
                                                if (innerArISignalTriggeringRefConditional != null)
                                                {
                                                    innerArISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplexed receive variant. Each group's conditional is looked up in the triggering of
        /// the part I-PDU chosen by its multiplexor value, not in one fixed PDU triggering. Here
        /// extended groups get no per-signal ports, and the safety filter is not applied.
        /// </summary>
        protected virtual void registerSignalGroupISignalsRxEcuMx(string clName, Vector.COMdbLib.ICANFrame dbRxCanFrame, Vector.COMdbLib.ICANNode dbCanNode, IMultiplexedIPdu arMultiplexedIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            string nodeName = getNodeName(dbCanNode, xtSystemManager);

            IEcuInstance arEcuInstance = arCanCommunicationConnector.Parent;

            foreach (Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup in dbRxCanFrame.MappedSignalGroups)
            {
                bool rxMappedSignalGroup = false;

                foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbMappedSignalGroup.MappedSignals)
                {
                    if (receivedByNode(dbMappedRxSignal, dbCanNode))
                    {
                        Vector.COMdbLib.ISignal dbSignal = dbMappedRxSignal.Signal;
                        if (dbSignal == null) continue;
                        if (isUpdateSignal(dbSignal)) continue;

                        String systemSignalName = getSignalName(dbRxCanFrame, dbSignal);
                        if (!xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, systemSignalName))
                        {
                            rxMappedSignalGroup = true;
                            break;
                        }
                    }
                }
                // Groups whose signals do not share one multiplexor value are skipped.
                // getUniqueMultiplexorValue is only reached after hasUniqueMultiplexorValue
                // confirms such a value.
                if(rxMappedSignalGroup && hasUniqueMultiplexorValue(dbMappedSignalGroup))
                {
                    var muxValue = getUniqueMultiplexorValue(dbMappedSignalGroup);
                    IISignalIPdu muxIISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(muxValue);
                    // A missing part I-PDU or part triggering skips only this group; the loop goes
                    // on with the next one.
                    if (muxIISignalIPdu == null) continue;
                    String pduTriggeringKey = "PT_" + muxIISignalIPdu.ShortName;
                    IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringKey);
                    if (pduTriggering == null) continue;

                    Vector.COMdbLib.ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;
                    if (dbSignalGroup == null) continue; // do not create port group without signal group

                    String signalGroupName = getSignalGroupName(dbSignalGroup);
                    String portKey = "SP_" + signalGroupName + "_o" + dbRxCanFrame.Name + "_Rx";

                    IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.In);
                    if (arSignalPort != null)
                    {
                        arSignalPort.RegisterEcu(arEcuInstance);

                        String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbRxCanFrame.Name;
                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                        if (arSignalTriggering != null)
                        {
                            arSignalTriggering.AddISignalPort(arSignalPort);

                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = pduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                            if (arISignalTriggeringRefConditional != null)
                            {
                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                            }
                        }
                    }
                }
            }

            if(!extendedSignalGroupData.ContainsKey(dbRxCanFrame.Name)) return;

            foreach (SignalGroupData signalGroupData in extendedSignalGroupData[dbRxCanFrame.Name])
            {
                bool rxExtendedSignalGroup = false;

                // Same membership test as in the plain receive method, but without the
                // safety-signal filter.
                foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbRxCanFrame.MappedSignals)
                {
                    if (receivedByNode(dbMappedRxSignal, dbCanNode))
                    {
                        Vector.COMdbLib.ISignal dbSignal = dbMappedRxSignal.Signal;
                        if (dbSignal == null) continue;
                        if (isUpdateSignal(dbSignal)) continue;

                        String systemSignalName = getSystemSignalName(dbRxCanFrame, dbSignal);

                        if (signalGroupData.Signals.ContainsKey(systemSignalName) &&  // contain also filtered out signals
                            !xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(nodeName, clName, dbRxCanFrame.Name, systemSignalName))
                        {
                            rxExtendedSignalGroup = true;
                            break;
                        }
                    }
                }
                if (rxExtendedSignalGroup)
                {
                    // Extended groups carry their selector field code directly, and it serves as
                    // the multiplexor value that picks the part I-PDU.
                    var muxValue = signalGroupData.SelectorFieldCode;
                    IISignalIPdu muxISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(muxValue);
                    if (muxISignalIPdu == null) continue;
                    String pduTriggeringKey = "PT_" + muxISignalIPdu.ShortName;
                    IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringKey);
                    if (pduTriggering == null) continue;

                    String signalGroupName = signalGroupData.SignalGroup.ShortName;
                    String portKey = "SP_" + signalGroupName + "_o" + dbRxCanFrame.Name + "_Rx";

                    IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.In);
                    if (arSignalPort != null)
                    {
                        arSignalPort.RegisterEcu(arEcuInstance);

                        String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbRxCanFrame.Name;
                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                        if (arSignalTriggering != null)
                        {
                            arSignalTriggering.AddISignalPort(arSignalPort);

                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = pduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                            if (arISignalTriggeringRefConditional != null)
                            {
                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Send side for a plain I-PDU. Every mapped group that has a database signal group, and
        /// every extended group of the frame, gets a port. No receiver or routing check is applied
        /// to the groups themselves. dbCanNode is used only for the node name that the per-signal
        /// Tx routing skip check needs.
        /// </summary>
        protected virtual void registerSignalGroupISignalsTxEcu(string clName, Vector.COMdbLib.ICANFrame dbTxCanFrame, Vector.COMdbLib.ICANNode dbCanNode, IISignalIPdu arISignalIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            String ipduTriggeringKey = "PT_" + arISignalIPdu.ShortName;
            IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(ipduTriggeringKey);
            if (arPduTriggering == null) return;

            String nodeName = getNodeName(dbCanNode, xtSystemManager);
            IEcuInstance arEcuInstance = arCanCommunicationConnector.Parent;

            // Unlike the receive side, the group is not tested for any member signal, so groups
            // whose signals are all routing-skipped still get a group port.
            foreach (Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup in dbTxCanFrame.MappedSignalGroups)
            {
                Vector.COMdbLib.ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;
                if (dbSignalGroup == null) continue; // do not create port group without signal group

                String signalGroupName = getSignalGroupName(dbSignalGroup);
                // Example: group "Grp" in frame "Msg" gives "SP_Grp_oMsg_Tx", while the triggering
                // key "ST_Grp_oMsg" is the same as on the receive side.
                String portKey = "SP_" + signalGroupName + "_o" + dbTxCanFrame.Name + "_Tx";

                IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.Out);
                if (arSignalPort != null)
                {
                    arSignalPort.RegisterEcu(arEcuInstance);

                    String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbTxCanFrame.Name;
                    IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                    if (arSignalTriggering != null)
                    {
                        arSignalTriggering.AddISignalPort(arSignalPort);

                        IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                        if (arISignalTriggeringRefConditional != null)
                        {
                            arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                        }
                    }
                }
            }

            // Second pass over extended groups, skipped when the frame has none.
            if(!extendedSignalGroupData.ContainsKey(dbTxCanFrame.Name)) return;

            foreach (SignalGroupData signalGroupData in extendedSignalGroupData[dbTxCanFrame.Name])
            {
                String signalGroupName = signalGroupData.SignalGroup.ShortName;
                String portKey = "SP_" + signalGroupName + "_o" + dbTxCanFrame.Name + "_Tx";

                IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.Out);
                if (arSignalPort != null)
                {
                    arSignalPort.RegisterEcu(arEcuInstance);

                    String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbTxCanFrame.Name;
                    IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                    if (arSignalTriggering != null)
                    {
                        arSignalTriggering.AddISignalPort(arSignalPort);

                        IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                        if (arISignalTriggeringRefConditional != null)
                        {
                            arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);

                            // Per-signal send ports for the extended group. Signals on the Tx
                            // gateway routing skip list get no port, and an existing port is
                            // reused without being linked again, as on the receive side.
                            foreach (KeyValuePair<string, KeyValuePair<long, ByteOrder>> signal in signalGroupData.Signals)
                            {
                                String systemSignalName = signal.Key;

                                if (xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(nodeName, clName, dbTxCanFrame.Name, systemSignalName))
                                    continue;

                                #region SignalPort for each signal
                                String signalPortKey = "SP_" + systemSignalName + "_o" + dbTxCanFrame.Name + "_Tx";

                                IISignalPort arInnerSignalPort = arCanCommunicationConnector.GetISignalPort(signalPortKey);
                                if (arInnerSignalPort == null)
                                {

                                    arInnerSignalPort = arCanCommunicationConnector.CreateISignalPort(signalPortKey, "", CommunicationDirection.Out);
                                    if (arInnerSignalPort != null)
                                    {
                                        arInnerSignalPort.RegisterEcu(arEcuInstance);

                                        String innerSignalTriggerKey = "ST_" + systemSignalName + "_o" + dbTxCanFrame.Name;
                                        IISignalTriggering arInnerSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(innerSignalTriggerKey);
                                        if (arInnerSignalTriggering != null)
                                        {
                                            arInnerSignalTriggering.AddISignalPort(arInnerSignalPort);

                                            IISignalTriggeringRefConditional innerArISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arInnerSignalTriggering);
                                            if (innerArISignalTriggeringRefConditional != null)
                                            {
                                                innerArISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplexed send variant. It takes no node, so no routing skip check is done and no
        /// per-signal ports are created. Each group's port is linked through the triggering of the
        /// part I-PDU chosen by its multiplexor value or selector code.
        /// </summary>
        protected virtual void registerSignalGroupISignalsTxEcuMx(string clName, Vector.COMdbLib.ICANFrame dbTxCanFrame, IMultiplexedIPdu arMultiplexedIPdu, ICanCommunicationConnector arCanCommunicationConnector, string frSuffix, ICanPhysicalChannel arCanPhysicalChannel, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            IEcuInstance arEcuInstance = arCanCommunicationConnector.Parent;

            foreach (Vector.COMdbLib.IMappedSignalGroup dbMappedSignalGroup in dbTxCanFrame.MappedSignalGroups)
            {
                // Mapped groups without a single shared multiplexor value get no port, since no
                // part I-PDU can be chosen for them.
                if(hasUniqueMultiplexorValue(dbMappedSignalGroup))
                {
                    var muxValue = getUniqueMultiplexorValue(dbMappedSignalGroup);
                    IISignalIPdu muxIISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(muxValue);
                    if (muxIISignalIPdu == null) continue;
                    String pduTriggeringKey = "PT_" + muxIISignalIPdu.ShortName;
                    IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringKey);
                    // The signal group check comes after the part I-PDU lookups, so a group
                    // without a database signal group is still skipped here.
                    if (pduTriggering == null) continue;

                    Vector.COMdbLib.ISignalGroup dbSignalGroup = dbMappedSignalGroup.SignalGroup;
                    if (dbSignalGroup == null) continue; // do not create port group without signal group

                    String signalGroupName = getSignalGroupName(dbSignalGroup);
                    String portKey = "SP_" + signalGroupName + "_o" + dbTxCanFrame.Name + "_Tx";

                    IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.Out);
                    if (arSignalPort != null)
                    {
                        arSignalPort.RegisterEcu(arEcuInstance);

                        String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbTxCanFrame.Name;
                        IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                        if (arSignalTriggering != null)
                        {
                            arSignalTriggering.AddISignalPort(arSignalPort);

                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = pduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                            if (arISignalTriggeringRefConditional != null)
                            {
                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                            }
                        }
                    }
                }
            }

            if(!extendedSignalGroupData.ContainsKey(dbTxCanFrame.Name)) return;

            foreach (SignalGroupData signalGroupData in extendedSignalGroupData[dbTxCanFrame.Name])
            {
                // As on the receive side, the selector field code picks the part I-PDU; a missing
                // part I-PDU or triggering skips only this group.
                var muxValue = signalGroupData.SelectorFieldCode;
                IISignalIPdu muxISignalIPdu = arMultiplexedIPdu.GetMultiplexedPartIPdu(muxValue);
                if (muxISignalIPdu == null) continue;
                String pduTriggeringKey = "PT_" + muxISignalIPdu.ShortName;
                IPduTriggering pduTriggering = arCanPhysicalChannel.GetPduTriggering(pduTriggeringKey);
                if (pduTriggering == null) continue;

                String signalGroupName = signalGroupData.SignalGroup.ShortName;
                String portKey = "SP_" + signalGroupName + "_o" + dbTxCanFrame.Name + "_Tx";

                IISignalPort arSignalPort = arCanCommunicationConnector.CreateISignalPort(portKey, "", CommunicationDirection.Out);
                if (arSignalPort != null)
                {
                    arSignalPort.RegisterEcu(arEcuInstance);

                    String signalTriggerKey = "ST_" + signalGroupName + "_o" + dbTxCanFrame.Name;
                    IISignalTriggering arSignalTriggering = arCanPhysicalChannel.GetISignalTriggering(signalTriggerKey);
                    if (arSignalTriggering != null)
                    {
                        arSignalTriggering.AddISignalPort(arSignalPort);

                        IISignalTriggeringRefConditional arISignalTriggeringRefConditional = pduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                        if (arISignalTriggeringRefConditional != null)
                        {
                            arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
