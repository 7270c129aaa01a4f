namespace GenTool_CsAsrSystemDesc.Model {
    /// <summary>
    /// CAN-specific cluster settings on top of the common cluster data. Every field here is mutable
    /// and keeps its initial value until a setter runs.
    /// </summary>
    internal class CanCluster : CommunicationCluster, ICanCluster {
        private bool j1939; // false = CAN, true = J1939
        /// <summary>
        /// False until HasTpAddresses is set, because the constructor does not take it.
        /// </summary>
        private bool hasTpAddresses;

        /// <summary>
        /// The network management values below start null, meaning not given. This class does not
        /// fill in the default values named in the notes.
        /// </summary>
        private long? nmBaseAddress =
            null; // CanNmClusterCoupling tag: NmBaseAddress, type: DecimalType32, optional, default value: 0x400, lower limit: 0x300, upper limit: 0x400
        private long? nmMessageCount =
            null; // CanNmClusterCoupling tag: NmMessageCount, type: DecimalType32, optional, default value: 0, lower limit: 0, upper limit: 0
        private long? nmLowerCanID =
            null; // CanNmClusterCoupling tag: NmLowerCanId, type: DecimalType64, optional, default value: 0, lower limit: MIN, upper limit: MAX
        private long? nmUpperCanID =
            null; // CanNmClusterCoupling tag: NmUpperCanId, type: DecimalType64, optional, default value: 1, lower limit: MIN, upper limit: MAX

        private double? nmRepeatMessageStateTime =
            null; // AS CanNmConfigSet/NM_REPEAT_MESSAGE_TIME_HI/CanNmRepeatMessageTime: DecimalType, in seconds, optional, default value: 1.0, lower limit: 0, upper limit: 600
        private double? nmTimeoutTime =
            null; // AS CanNmConfigSet/NM_TIMEOUT_TIME_HI/CanNmTimeoutTime: DecimalType, in seconds, optional, default value: 1.0, lower limit: 0, upper limit: 10.0
        private double? nmWaitBusSleepTime =
            null; // AS CanNmConfigSet/NM_WAIT_BUS_SLEEP_TIME_HI/CanNmWaitBusSleepTime: DecimalType, in seconds, optional, default value: 2.8, lower limit: 0, upper limit: 10.0
        private double? nmMsgCycleTime =
            null; // AS CanNmConfigSet/NM_MSG_CYCLE_TIME_HI/CanNmMsgCycleTime: DecimalType, in seconds, optional, default value: 0.05, lower limit: 0, upper limit: 2.0, unit: s

        /// <summary>
        ///     The constructor of class CanCluster.
        /// </summary>
        public CanCluster(string package, string shortName, string desc, long? maxFrameLength, string protocolName,
            string protocolVersion, string toolName, string toolVersion, long? speed)
            : base(package, shortName, desc, maxFrameLength, protocolName, protocolVersion, toolName, toolVersion,
                speed) {
        }

        public bool J1939 {
            get { return j1939; }
            set { j1939 = value; }
        }

        /// <summary>
        /// Setters store values as given. The lower and upper limits in the field notes are not
        /// checked here.
        /// </summary>
        public long? NmBaseAddress {
            get { return nmBaseAddress; }
            set { nmBaseAddress = value; }
        }

        public long? NmMessageCount {
            get { return nmMessageCount; }
            set { nmMessageCount = value; }
        }

        public long? NmLowerCanID {
            get { return nmLowerCanID; }
            set { nmLowerCanID = value; }
        }

        public long? NmUpperCanID {
            get { return nmUpperCanID; }
            set { nmUpperCanID = value; }
        }

        /// <summary>
        /// The four NM times are seconds held as double: a message cycle time of 0.05 is 50 ms and
        /// a timeout of 1.0 is one second.
        /// </summary>
        public double? NmRepeatMessageStateTime {
            get { return nmRepeatMessageStateTime; }
            set { nmRepeatMessageStateTime = value; }
        }

        public double? NmTimeoutTime {
            get { return nmTimeoutTime; }
            set { nmTimeoutTime = value; }
        }

        public double? NmWaitBusSleepTime {
            get { return nmWaitBusSleepTime; }
            set { nmWaitBusSleepTime = value; }
        }

        public double? NmMsgCycleTime {
            get { return nmMsgCycleTime; }
            set { nmMsgCycleTime = value; }
        }

        public bool HasTpAddresses {
            get { return hasTpAddresses; }
            set { hasTpAddresses = value; }
        }
    }
}
