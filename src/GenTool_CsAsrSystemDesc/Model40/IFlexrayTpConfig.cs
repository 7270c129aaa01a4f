/*
 * Describes a FlexRay transport configuration that holds five kinds of child objects: PDU pools,
 * connections, connection controls, ECUs and nodes. Each kind has a Create factory and a List
 * getter. Pools, controls and nodes can also be looked up by short name and ECUs by their
 * IEcuInstance, while connections have no lookup. A connection refers to pools, a control and
 * nodes, so those objects are needed before a connection can be created with them.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayTpConfig
     * 
     * Specializations of:
     *   TpConfig
     * 
     * Super Classes:
     *   TpConfig
     */
    public interface IFlexrayTpConfig: ITpConfig, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// The short name given here is the key that GetFlexrayTpPduPool takes to find the pool
        /// again.
        /// </summary>
        IFlexrayTpPduPool CreateFlexrayTpPduPool(
            string shortName,
            string desc);
        IFlexrayTpPduPool GetFlexrayTpPduPool(
            string shortName);
        List<IFlexrayTpPduPool> FlexrayTpPduPools
        {
            get;
        }


        /// <summary>
        /// A connection gets no short name, so the returned object and the FlexrayTpConnections
        /// list are the only ways to reach it. Only the transmitter is passed here; receivers are
        /// added afterwards through AddReceiver on the returned connection.
        /// </summary>
        IFlexrayTpConnection CreateFlexrayTpConnection(
            bool? bandwidthLimitation,
            IIPdu directTpSdu,
            ITpAddress multicast,
            IIPdu reversedTpSdu,
            IFlexrayTpPduPool rxPduPool,
            IFlexrayTpConnectionControl tpConnectionControl,
            IFlexrayTpNode transmitter,
            IFlexrayTpPduPool txPduPool);
        List<IFlexrayTpConnection> FlexrayTpConnections
        {
            get;
        }


        /// <summary>
        /// The time and timeout values are double?, the Max values and SeparationCycleExponent are
        /// long?, and ackType is nullable. The result can be fetched by short name and passed as
        /// tpConnectionControl to CreateFlexrayTpConnection.
        /// </summary>
        IFlexrayTpConnectionControl CreateFlexrayTpConnectionControl(
            string shortName,
            string desc,
            TpAckType? ackType,
            long? maxAr,
            long? maxAs,
            long? maxBufferSize,
            long? maxFcWait,
            long? maxFrIf,
            long? maxNumberOfNPduPerCycle,
            long? maxRetries,
            long? separationCycleExponent,
            double? timeBr,
            double? timeBuffer,
            double? timeFrIf,
            double? timeoutAr,
            double? timeoutAs,
            double? timeoutBs,
            double? timeoutCr);
        IFlexrayTpConnectionControl GetFlexrayTpConnectionControl(
            string shortName);
        List<IFlexrayTpConnectionControl> FlexrayTpConnectionControls
        {
            get;
        }


        /// <summary>
        /// An ECU entry takes no short name; GetFlexrayTpEcu finds it by the IEcuInstance passed
        /// here.
        /// </summary>
        IFlexrayTpEcu CreateFlexrayTpEcu(
            double? cycleTimeMainFunction,
            IEcuInstance ecuInstance,
            bool? fullDuplexEnabled);
        IFlexrayTpEcu GetFlexrayTpEcu(
            IEcuInstance ecuInstance);
        List<IFlexrayTpEcu> FlexrayTpEcus
        {
            get;
        }

        /// <summary>
        /// Only the TP address is given at creation; connectors are attached afterwards through
        /// AddConnector on the returned node.
        /// </summary>
        IFlexrayTpNode CreateFlexrayTpNode(
            string shortName,
            string desc,
            ITpAddress tpAddress);
        IFlexrayTpNode GetFlexrayTpNode(
            string shortName);
        List<IFlexrayTpNode> FlexrayTpNodes
        {
            get;
        }
    }
}
