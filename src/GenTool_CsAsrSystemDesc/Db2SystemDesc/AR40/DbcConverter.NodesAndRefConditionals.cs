/*
 * Decides whether a CAN node counts as a receiver of a frame or of one mapped signal, and adds
 * I-PDU group reference conditionals for J1939 transport PDUs and for user-defined PDUs. Both
 * receive checks walk the node receive entries of mapped signals and ignore entries whose
 * GenSigRoutingOnly attribute is set. createISignalIPduRefConditionals builds a group key from the
 * ECU short name, the cluster name, a direction tag and the PDU's group name, looks the group up
 * and adds the PDU to it. PDUs that take neither J1939 branch go to the base converter.
 * createPduTriggeringRefConditionals does the same for PDU-router groups, but adds the triggering
 * rather than the PDU.
 */
using System;
using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {
        #region DbcUtils

        /// <summary>
        /// Returns true as soon as any mapped signal of the frame lists this node as a receiver
        /// with GenSigRoutingOnly false. Routing-only entries are skipped, so a node that only
        /// routes a signal does not count as its receiver. A frame with no mapped signals gives
        /// false.
        /// </summary>
        private bool receivedByNode(Vector.COMdbLib.ICANFrame dbRxCanFrame, Vector.COMdbLib.ICANNode dbCanNode)
        {
            foreach (Vector.COMdbLib.IMappedSignal dbMappedRxSignal in dbRxCanFrame.MappedSignals)
            {
                foreach (Vector.COMdbLib.INodeRxSignal node in dbMappedRxSignal.NodeRxSignals)
                {
                    if (node.Node == dbCanNode && this.attributes.GetValues(node).GenSigRoutingOnly == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the frame overload, only the first entry for this node decides. If that entry is
        /// routing-only the result is false, even when a later entry for the same node is not
        /// routing-only.
        /// </summary>
        public bool receivedByNode(Vector.COMdbLib.IMappedSignal dbMappedRxSignal, Vector.COMdbLib.ICANNode dbCanNode)
        {
            foreach (Vector.COMdbLib.INodeRxSignal node in dbMappedRxSignal.NodeRxSignals)
            {
                if (node.Node == dbCanNode)
                {
                    return this.attributes.GetValues(node).GenSigRoutingOnly == false;
                }
            }
            return false;
        }

        /// <summary>
        /// The base implementation treats every frame as sent and never reads the attribute
        /// argument; overrides can narrow this.
        /// </summary>
        protected virtual bool sendByNode(DbcAttrCanFrame attrCanFrame)
        {
            return true;
        }
        #endregion
        #region Factory methods

        public override void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, String clName, CommunicationDirection direction, IISignalIPdu arISignalIPdu, SystemManager arSystemManager)
        {
            if (arISignalIPdu.J1939TpPg!=null 
                && direction == CommunicationDirection.In
                && arISignalIPdu.RxIPduGroup != "")
            {
                // Key example: ECU "Ecu1", cluster "Can1" and group "G1" give "Ecu1_oCan1_RxG1".
                // The Tx branch uses "_Tx" in the same place.
                String pGroupKey = arEcuInstance.ShortName + "_o" + clName + "_Rx" + arISignalIPdu.RxIPduGroup;
                IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, pGroupKey, direction, arSystemManager);
                // A missing group ends the method without calling the base implementation, so this
                // PDU gets no conditional at all.
                if (arISignalIPduGroup == null)
                    return;
                
                arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
                return;
            }
            if (arISignalIPdu.J1939TpPg!=null 
                && direction == CommunicationDirection.Out
                && arISignalIPdu.TxIPduGroup != "")
            {
                String pGroupKey = arEcuInstance.ShortName + "_o" + clName + "_Tx" + arISignalIPdu.TxIPduGroup;
                IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, pGroupKey, direction, arSystemManager);
                if (arISignalIPduGroup == null)
                    return;
                
                arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
                return;
            }
            // Reached for PDUs without J1939 transport data, and also when the group name for the
            // given direction is empty.
            base.createISignalIPduRefConditionals(arEcuInstance, clName, direction, arISignalIPdu, arSystemManager);
        }
        public virtual void createNmPduRefConditionals(IEcuInstance arEcuInstance, String clName, CommunicationDirection direction, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            // there are no I-SIGNAL-I-PDU groups available in AUTOSAR 2.1 or AUTOSAR 4 CP
        }

        /// <summary>
        /// Only user-defined I-PDUs carry PDU-router group names, so a missing or other kind of PDU
        /// returns without changes.
        /// </summary>
        private void createPduTriggeringRefConditionals(IEcuInstance arEcuInstance, String clName, CommunicationDirection direction, IPduTriggering arPduTriggering, SystemManager arSystemManager)
        {
            if (arPduTriggering.IPdu == null) return;
            if (!(arPduTriggering.IPdu is IUserDefinedIPdu)) return;
            IUserDefinedIPdu arUserDefinedPdu = (IUserDefinedIPdu)arPduTriggering.IPdu;

            // In and Out exclude each other, so at most one block runs. Key example:
            // "Ecu1_oCan1_PdurRxG1".
            if (direction == CommunicationDirection.In
                && arUserDefinedPdu.RxPdurIPduGroup != "")
            {
                String pGroupKey = arEcuInstance.ShortName + "_o" + clName + "_PdurRx" + arUserDefinedPdu.RxPdurIPduGroup;
                IPdurIPduGroup arPdurIPduGroup = getPdurIPduGroup(arEcuInstance, pGroupKey, arSystemManager);
                if (arPdurIPduGroup == null)
                    return;

                arPdurIPduGroup.CreatePduTriggeringRefConditional(arPduTriggering);
            }

            if (direction == CommunicationDirection.Out
                && arUserDefinedPdu.TxPdurIPduGroup != "")
            {
                String pGroupKey = arEcuInstance.ShortName + "_o" + clName + "_PdurTx" + arUserDefinedPdu.TxPdurIPduGroup;
                IPdurIPduGroup arPdurIPduGroup = getPdurIPduGroup(arEcuInstance, pGroupKey, arSystemManager);
                if (arPdurIPduGroup == null)
                    return;

                arPdurIPduGroup.CreatePduTriggeringRefConditional(arPduTriggering);
            }
        }
        #endregion
    }
}
