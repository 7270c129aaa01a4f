/*
 * Communication connector for a CAN channel that adds optional partial-network wake-up settings to
 * the base connector. Construction passes the owning ECU instance, names, channel and controller
 * straight to the base. The wake-up CAN ID, its extended flag, the ID mask, the data mask and the
 * DLC start unset and are filled in later through plain setters. No setter checks ranges or ties
 * values together, so a mask can be set without an ID, and each value stays null until assigned.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// CAN-COMMUNICATION-CONNECTOR > COMMUNICATION-CONNECTOR
    ///  - type -
    /// </summary>
    internal class CanCommunicationConnector :
        CommunicationConnector, ICanCommunicationConnector
    {
        public CanCommunicationConnector(
            EcuInstance parent,
            string package, string shortName, string desc,
            IPhysicalChannel channel, ICommunicationController commController)
            : base(parent, package, shortName, desc, channel, commController)
        {
        }

        /// <summary>
        /// CAN-COMMUNICATION-CONNECTOR.PNC-WAKEUP-CAN-ID
        /// </summary>
        public long? PncWakeupCanID
        {
            get
            {
                return this.pncWakeupCanID;
            }
            set
            {
                this.pncWakeupCanID = value;
            }
        }

        /// <summary>
        /// CAN-COMMUNICATION-CONNECTOR.PNC-WAKEUP-CAN-ID-EXTENDED
        /// </summary>
        public bool? PncWakeupCanIDExtended
        {
            get
            {
                return this.pncWakeupCanIDExtended;
            }
            set
            {
                this.pncWakeupCanIDExtended = value;
            }
        }

        /// <summary>
        /// CAN-COMMUNICATION-CONNECTOR.PNC-WAKEUP-CAN-ID-MASK
        /// </summary>
        public ulong? PncWakeupCanIDMask
        {
            // The masks are ulong while the CAN ID and DLC are long, so only the masks are kept as
            // unsigned values; a mask with the top bit set fits without becoming negative.
            get
            {
                return this.pncWakeupCanIDMask;
            }
            set
            {
                this.pncWakeupCanIDMask = value;
            }
        }

        /// <summary>
        /// CAN-COMMUNICATION-CONNECTOR.PNC-WAKEUP-DATA-MASK
        /// </summary>
        public ulong? PncWakeupDataMask
        {
            get
            {
                return this.pncWakeupDataMask;
            }
            set
            {
                this.pncWakeupDataMask = value;
            }
        }

        /// <summary>
        /// CAN-COMMUNICATION-CONNECTOR.PNC-WAKEUP-DLC
        /// </summary>
        public long? PncWakeupDlc
        {
            get
            {
                return this.pncWakeupDlc;
            }
            set
            {
                this.pncWakeupDlc = value;
            }
        }

        /// <summary>
        /// Null in any of these fields means the value was not given, so readers must check
        /// HasValue before using it.
        /// </summary>
        private long? pncWakeupCanID;
        private bool? pncWakeupCanIDExtended;
        private ulong? pncWakeupCanIDMask;
        private ulong? pncWakeupDataMask;
        private long? pncWakeupDlc;
    }
}
