/*
 * Copies CAN bus timing attributes read from a DBC database into the AUTOSAR model. The baudrate
 * goes to the cluster, and bit-timing limits go to the CAN communication controller of each ECU
 * instance that has a connector named after the cluster. The public method locates those
 * controllers, and the private helper sets each limit only when the attribute has a value.
 */
using System;
using System.Xml.Schema;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class DbcConverter : Converter
    {

        public void SetBusTimingAttributes(ICANBus dbCanBus, ICanCluster arCanCluster, SystemManager arSystemManager)
        {
            DbcAttrCanBus attributesBus = attributes.GetValues(dbCanBus);

            // A missing, zero or negative baudrate leaves the cluster speed unchanged.
            if ((attributesBus.Baudrate != null) && (attributesBus.Baudrate > 0))
                arCanCluster.Speed = attributesBus.Baudrate;

            foreach (IEcuInstance ecuInstance in arSystemManager.EcuInstances)
            {
                // Connectors are matched by name: "CN_" plus the cluster short name.
                string busName = ("CN_" + arCanCluster.ShortName);
                ICommunicationConnector communicationConnector;
                if (arSystemManager.AR32)
                {
                    communicationConnector = ecuInstance.GetCanCommunicationConnector(busName);
                }
                else
                {
                    communicationConnector = ecuInstance.GetCommunicationConnector(busName);
                }

                // ECUs with no such connector, no controller, or a controller that is not a CAN
                // controller are skipped.
                if ((communicationConnector != null) && (communicationConnector.CommController != null) && communicationConnector.CommController is ICanCommunicationController)
                    setBusTimingAttributes(attributesBus, (ICanCommunicationController)communicationConnector.CommController);
            }
        }



        private void setBusTimingAttributes(DbcAttrCanBus attrCanBus, ICanCommunicationController arCanCommunicationController)
        {
            if (attrCanBus.NBTMin != null)
                arCanCommunicationController.MinNumberOfTimeQuantaPerBit = attrCanBus.NBTMin;

            if (attrCanBus.NBTMax != null)
                arCanCommunicationController.MaxNumberOfTimeQuantaPerBit = attrCanBus.NBTMax;

            if (attrCanBus.SamplePointMin != null)
                arCanCommunicationController.MinSamplePoint = attrCanBus.SamplePointMin;

            if (attrCanBus.SamplePointMax != null)
                arCanCommunicationController.MaxSamplePoint = attrCanBus.SamplePointMax;


            // Sync jump width becomes a percentage of the quanta per bit. For example, a minimum
            // of 2 with NBTMin 16 gives 2*100/16 = 12.5. It is skipped when NBTMin is missing or
            // zero, so no division by zero occurs.
            if ((attrCanBus.SyncJumpWidthMin != null) && (attrCanBus.NBTMin != null) && (attrCanBus.NBTMin > 0))
                arCanCommunicationController.MinSyncJumpWidth = ((double)(attrCanBus.SyncJumpWidthMin.Value * 100)) / (double)attrCanBus.NBTMin;

            // The maximum is scaled by NBTMax, not NBTMin.
            if ((attrCanBus.SyncJumpWidthMax != null) && (attrCanBus.NBTMax != null) && (attrCanBus.NBTMax > 0))
                arCanCommunicationController.MaxSyncJumpWidth = ((double)(attrCanBus.SyncJumpWidthMax.Value * 100)) / (double)attrCanBus.NBTMax;
        }
    }
}
