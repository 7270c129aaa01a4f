/*
 * Maps DBC CAN data into the AUTOSAR 4.0 model with the Lorvitra-specific rules. setAttributes
 * copies eight transmit-condition flags from the parsed frame attributes onto the ISignalIPdu. The
 * public createISignalIPduRefConditionals later reads those same flags back from the PDU, so the
 * flags only take effect if setAttributes ran on that PDU first. After the base references are
 * made, each set flag adds the PDU to one more IPdu group whose name carries a matching suffix.
 * The class also fixes the CanNm byte layout and hands version-PDU creation to the Version
 * singleton.
 */
using System;
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal class DbcConverter4Lorvitra : DbcConverter
    {
        public DbcConverter4Lorvitra(DbcAttributes4Lorvitra attributes)
            : base(Oem.Lorvitra, attributes)
        {
        }

        protected override void setAttributes(DbcAttrCanFrame attrCanFrame, IISignalIPdu arISignalIPdu)
        {
            // Each flag lands on the PDU one to one, so the conditional group creation below can
            // work from the PDU alone without the frame attributes.
            arISignalIPdu.TxConditionPlusBOn = attrCanFrame.GenMsgTxConditionPlusBOn;
            arISignalIPdu.TxConditionPlusBAOn = attrCanFrame.GenMsgTxConditionPlusBAOn;
            arISignalIPdu.TxConditionAccOn = attrCanFrame.GenMsgTxConditionAccOn;
            arISignalIPdu.TxConditionIg1On = attrCanFrame.GenMsgTxConditionIg1On;
            arISignalIPdu.TxConditionIg2On = attrCanFrame.GenMsgTxConditionIg2On;
            arISignalIPdu.TxConditionIgROn = attrCanFrame.GenMsgTxConditionIgROn;
            arISignalIPdu.TxConditionIgPOn = attrCanFrame.GenMsgTxConditionIgPOn;
            arISignalIPdu.TxConditionSpecialOn = attrCanFrame.GenMsgTxConditionSpecialOn;
        }

        public override void createISignalIPduRefConditionals(
                                              IEcuInstance arEcuInstance,
                                              string clName, CommunicationDirection direction,
                                              IISignalIPdu arISignalIPdu,
                                              SystemManager arSystemManager)
        {
            // The base call runs first and creates the default group references; the checks below
            // only add groups and never replace the base ones. Example: with PlusBOn and Ig1On
            // set, the PDU gets two extra references, one with the "_PlusBOn" suffix and one with
            // "_Ig1On".
            base.createISignalIPduRefConditionals(arEcuInstance, clName, direction, arISignalIPdu, arSystemManager);

            if (arISignalIPdu.TxConditionPlusBOn)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_PlusBOn", arISignalIPdu, arSystemManager);
            }

            if (arISignalIPdu.TxConditionPlusBAOn)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_PlusBAOn", arISignalIPdu, arSystemManager);
            }

            if (arISignalIPdu.TxConditionAccOn)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_AccOn", arISignalIPdu, arSystemManager);
            }

            if (arISignalIPdu.TxConditionIg1On)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_Ig1On", arISignalIPdu, arSystemManager);
            }

            if (arISignalIPdu.TxConditionIg2On)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_Ig2On", arISignalIPdu, arSystemManager);
            }

            if (arISignalIPdu.TxConditionIgROn)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_IgROn", arISignalIPdu, arSystemManager);
            }
            if (arISignalIPdu.TxConditionIgPOn)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_IgPOn", arISignalIPdu, arSystemManager);
            }
            if (arISignalIPdu.TxConditionSpecialOn)
            {
                createISignalIPduRefConditionals(arEcuInstance, clName, direction, "_SpecialOn", arISignalIPdu, arSystemManager);
            }
        }

        /// <summary>
        /// This overload differs from the public one only by the txCondition suffix, which it
        /// appends to the group name.
        /// </summary>
        private void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, 
                                              string clName, CommunicationDirection direction, string txCondition,
                                              IISignalIPdu arISignalIPdu,
                                              SystemManager arSystemManager)
        {
            // Any direction other than In yields "_Tx". Example: ECU short name "E", clName "C",
            // direction Out and suffix "_Ig1On" give "E_oC_Tx_Ig1On".
            string arIPduGroupName = arEcuInstance.ShortName + "_o" + clName + ((direction == CommunicationDirection.In) ? "_Rx" : "_Tx") + txCondition;

            IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, arIPduGroupName, direction, arSystemManager);

            // When no group is found under that name, the PDU gets no reference for this condition
            // and no error is raised.
            if( arISignalIPduGroup == null)
            {
                return;
            }
            arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
        }

        public void CreateVersionPdus(ICANBus dbCanBus, IAbstractCanCluster arCanCluster, DbExtension.ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Passes this converter along so the Version code can build its PDUs through it.
            Db2SystemDesc.AR40.Version.Instance.CreateVersionPdus(this, dbCanBus, arCanCluster, xtSystemManager, arSystemManager);
        }
        protected override bool adoptGenSigTimeoutTime()
        {
            return true;
        }
	    protected override void setNmData(ICanNmCluster arCanNmCluster)
        {
            // The NM node id sits at position 0 and the control bit vector at position 1. With six
            // user data bytes, that gives the eight-byte layout of a classic CAN NM frame.
            arCanNmCluster.NmCbvPosition = 1;
            arCanNmCluster.NmNidPosition = 0;

            arCanNmCluster.NmUserDataLength = 6;
        }
        protected override void setNmData(ICanNmCluster arCanNmCluster, long lMaxNmFrameLength)
        {
            // The maximum frame length is ignored, so a longer NM frame still gets the fixed
            // eight-byte layout above.
            setNmData(arCanNmCluster);
        }
    }
}
