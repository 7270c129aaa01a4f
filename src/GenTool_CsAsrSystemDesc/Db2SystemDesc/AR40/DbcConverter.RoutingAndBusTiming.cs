/*
 * Converts DBC CAN bus data into the AUTOSAR 4.0 system model. It finds or creates named PduR
 * I-PDU groups and links new ones to an ECU instance. It copies the bus baud rate and bit timing
 * limits, read through the shared `attributes` field, onto the cluster and every CAN controller
 * connected to its channel. It also declares an empty routing-signature hook that subclasses may
 * override.
 */
using System;
using Vector.COMdbLib;
using ASRElementsNamespace = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {

        /// <summary>
        /// Looks the group up by name first, and returns an existing group without linking it to
        /// the passed ECU. Otherwise it creates the group in PACKAGE_IPDUGROUP, or returns null if
        /// creation fails.
        /// </summary>
        private ASRElementsNamespace.IPdurIPduGroup getPdurIPduGroup(ASRElementsNamespace.IEcuInstance arEcuInstance, string ipgName, ASRElementsNamespace.SystemManager arSystemManager)
        {
            ASRElementsNamespace.IPdurIPduGroup pdurIpg = arSystemManager.GetPdurIPduGroup(ipgName);
            if (pdurIpg != null)
            {
                return pdurIpg;
            }
            pdurIpg = arSystemManager.CreatePdurIPduGroup(PACKAGE_IPDUGROUP, ipgName, "");
            if (pdurIpg == null)
            {
                return null;
            }
            // Only a newly created group is linked to the ECU, in both directions: the ECU records
            // the group and the group registers the ECU.
            arEcuInstance.AddAssociatedPdurIPduGroup(pdurIpg);
            pdurIpg.RegisterEcu(arEcuInstance);
            return pdurIpg;
        }

        /// <summary>
        ///  Set the bus timing values of the communication controller as well as the communication cluster
        /// </summary>
        public void SetBusTimingAttributes(Vector.COMdbLib.ICANBus dbCanBus, ASRElementsNamespace.IAbstractCanCluster arCanCluster, ASRElementsNamespace.SystemManager arSystemManager)
        {
            DbcAttrCanBus i_busAttrs = attributes.GetValues(dbCanBus);
            // Only the first cluster variant and its first physical channel are updated.
            ASRElementsNamespace.IAbstractCanClusterContent arCanClusterPart = arCanCluster.AbstractCanClusterVariants[0];
            ASRElementsNamespace.ICanPhysicalChannel arPhysicalChannel = arCanClusterPart.CanPhysicalChannels[0];
            //Speed depracated now use Baudrate instead
            if (i_busAttrs.Baudrate != null && i_busAttrs.Baudrate > 0)
            {
                // In AR40 mode the rate is stored as Speed, divided by 1000, so a baud rate of
                // 500000 gives 500. Otherwise it is stored unchanged as Baudrate.
                if (arSystemManager.AR40)
                {
                    arCanClusterPart.Speed = i_busAttrs.Baudrate / 1000;
                }
                else
                {
                    arCanClusterPart.Baudrate = i_busAttrs.Baudrate;
                }
                // For CAN FD clusters the FD baud rate is set to the same nominal value.
                if (arCanCluster.CanFD)
                {
                    arCanClusterPart.CanFDBaudrate = i_busAttrs.Baudrate;
                }
            }

            // Connector references that have no connector or no controller are skipped.
            foreach (ASRElementsNamespace.ICommunicationConnectorRefConditional ar_conCondRef in arPhysicalChannel.CommunicationConnectorRefConditionals)
            {
                ASRElementsNamespace.ICommunicationConnector arCommConnector = ar_conCondRef.CommunicationConnector;
                if (arCommConnector == null)
                {
                    continue;
                }
                ASRElementsNamespace.ICommunicationController ar_commCtrl = arCommConnector.CommController;
                if ((ar_commCtrl == null))
                {
                    continue;
                }

                // Only CAN controllers receive timing values, and only in their first variant.
                if (ar_commCtrl is ASRElementsNamespace.ICanCommunicationController)
                {
                    ASRElementsNamespace.ICanCommunicationControllerConditional arCanCtrlCond = ((ASRElementsNamespace.ICanCommunicationController)ar_commCtrl).CanCommunicationControllerVariants[0];
                    // Each limit is written only when the DBC gives it, so absent attributes leave
                    // the controller's existing values unchanged.
                    if (i_busAttrs.NBTMin != null)
                    {
                        arCanCtrlCond.MinNumberOfTimeQuantaPerBit = i_busAttrs.NBTMin;
                    }
                    if (i_busAttrs.NBTMax != null)
                    {
                        arCanCtrlCond.MaxNumberOfTimeQuantaPerBit = i_busAttrs.NBTMax;
                    }
                    if (i_busAttrs.SamplePointMin != null)
                    {
                        arCanCtrlCond.MinSamplePoint = i_busAttrs.SamplePointMin;
                    }
                    if (i_busAttrs.SamplePointMax != null)
                    {
                        arCanCtrlCond.MaxSamplePoint = i_busAttrs.SamplePointMax;
                    }
                    /* SyncJumpWidthMin and SyncJumpWidthMax are converted into percentages of the time quanta per bit */
                    if ((i_busAttrs.SyncJumpWidthMin != null) && (i_busAttrs.NBTMin != null) && (i_busAttrs.NBTMin > 0))
                    {
                        // The width becomes a percentage of the time quanta per bit, for example 4
                        // and NBTMin 16 give 25. The positive check on NBTMin avoids dividing by
                        // zero. The maximum is computed the same way from NBTMax.
                        arCanCtrlCond.MinSyncJumpWidth = ((double)(i_busAttrs.SyncJumpWidthMin * 100) / (double)i_busAttrs.NBTMin);
                    }
                    if ((i_busAttrs.SyncJumpWidthMax != null) && (i_busAttrs.NBTMax != null) && (i_busAttrs.NBTMax > 0))
                    {
                        arCanCtrlCond.MaxSyncJumpWidth = ((double)(i_busAttrs.SyncJumpWidthMax * 100) / (double)i_busAttrs.NBTMax);
                    }
                }
            }
        }

        /// <summary>
        /// Empty here, so calling it changes nothing unless a derived class overrides it.
        /// </summary>
        protected virtual void computeRoutingSignatures(ICANBus dbCanBus, ASRElementsNamespace.IAbstractCanCluster arCanCluster, ASRElementsNamespace.SystemManager arSystemManager)
        {
        }
    }
}
