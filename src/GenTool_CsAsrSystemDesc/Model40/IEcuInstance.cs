/*
 * Models an ECU instance that serves as factory and store for its CAN, LIN and FlexRay controllers
 * and connectors. Each kind has a Create call, a Get by short name and a list. Connector creation
 * takes an ICommunicationController, so the controller must exist before the connector that refers
 * to it. The ECU also collects associated I-PDU groups and rx and tx triggerings, and carries
 * ECU-wide timing, diagnostic, sleep and Ovtp settings.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IEcuInstance : IIdentifiable, IExtractable
    {

        #region Operations

        void AddAssociatedComIPduGroup(IISignalIPduGroup iSignalIPduGroup);
        void AddAssociatedPdurIPduGroup(IPdurIPduGroup pdurIPduGroup);
        ICanCommunicationController CreateCanCommunicationController(string shortName, string desc);
        ICanCommunicationController GetCanCommunicationController(string shortName);
        /// <summary>
        /// The parameter is any ICommunicationController, not a CAN-specific one, so this signature
        /// does not restrict the controller's bus type.
        /// </summary>
        ICanCommunicationConnector CreateCanCommunicationConnector(
            string shortName,
            string desc,
            ICommunicationController commController);
        ICanCommunicationConnector GetCanCommunicationConnector(string shortName);
        /// <summary>
        /// LIN roles use separate master and slave create and get calls, each with its own list.
        /// </summary>
        ILinMaster CreateLinMaster(string shortName, string desc);
        ILinMaster GetLinMaster(string shortName);
        ILinSlave CreateLinSlave(string shortName, string desc);
        ILinSlave GetLinSlave(string shortName);
        /// <summary>
        /// Besides the controller, this call takes an optional initial NAD value.
        /// </summary>
        ILinCommunicationConnector CreateLinCommunicationConnector(
            string shortName,
            string desc,
            ICommunicationController commController,
            long? initialNAD);
        ILinCommunicationConnector GetLinCommunicationConnector(string shortName);
        IFlexrayCommunicationController CreateFlexrayCommunicationController(string shortName, string desc);
        IFlexrayCommunicationController GetFlexrayCommunicationController(string shortName);
        /// <summary>
        /// Besides the controller, this call takes an optional wake-up channel flag.
        /// </summary>
        IFlexrayCommunicationConnector CreateFlexrayCommunicationConnector(
            string shortName,
            string desc,
            ICommunicationController commController,
            bool? wakeUpChannel);
        IFlexrayCommunicationConnector GetFlexrayCommunicationConnector(string shortName);
        /// <summary>
        /// These four calls take one triggering at a time. PDU and I-signal triggerings have
        /// separate rx and tx entry points, so the caller picks the direction by choosing the call.
        /// </summary>
        void AddRxPduTriggering(IPduTriggering pduTriggering);
        void AddTxPduTriggering(IPduTriggering pduTriggering);
        void AddRxISignalTriggering(IISignalTriggering iSignalTriggering);
        void AddTxISignalTriggering(IISignalTriggering iSignalTriggering);
        void DeriveGateway(IGateway gateway);

        #endregion
        #region Properties

        /// <summary>
        /// A plain settable int, unlike the nullable settings below, so it always carries a value.
        /// </summary>
        int Index{ get; set; }
        double? ComConfigurationRxTimeBase { get; set; }
        double? ComConfigurationTxTimeBase { get; set; }
        bool? ComEnableMdtForCyclicTransmission { get; set; }
        long? DiagnosticAddress { get; set; }
        bool? SleepModeSupported { get; set; }
        bool? WakeUpOverBusSupported { get; set; }
        OvtpOperationMode? OvtpOperationMode { get; set; }
        long? OvtpEcuAddress { get; set; }
        /// <summary>
        /// Read-only: unlike the settings above it, this value cannot be set through this
        /// interface.
        /// </summary>
        bool Extract { get; }
        List<IISignalIPduGroup> AssociatedComIPduGroups { get; }
        List<IPdurIPduGroup> AssociatedPdurIPduGroups { get; }
        List<ICanCommunicationController> CanCommunicationControllers { get; }
        List<ICanCommunicationConnector> CanCommunicationConnectors { get; }
        List<ILinMaster> LinMasters { get; }
        List<ILinSlave> LinSlaves { get; }
        List<ILinCommunicationConnector> LinCommunicationConnectors { get; }
        List<IFlexrayCommunicationController> FlexrayCommunicationControllers { get; }
        List<IFlexrayCommunicationConnector> FlexrayCommunicationConnectors { get; }

        #endregion
    }
}
