/*
 * Carries the diagnostic settings of an I-PDU on top of the common IPdu_ data. The PDU type and
 * communication type are fixed at construction. Connection, protocol, transmit N-PDU and TP
 * addressing values can be set afterwards. Every optional value starts as null, false or an empty
 * name until a caller sets it, and nothing here checks that the values agree with each other.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    using global::System;
    using global::System.Collections.Generic;

    internal class DcmIPdu : IPdu_, IDcmIPdu
    {
        private readonly DiagPduType pduType;
        /// <summary>
        /// Null means no connection ID was assigned, which is distinct from an ID of 0.
        /// </summary>
        private long? connectionID = null;
        private string connectionName = "";
        private bool connectionUnique = false;
        private DcmProtocolType? protocolType = null;
        private INPdu transmitPdu = null;
        /// <summary>
        /// The reference is read-only, but ReceiveTpAddresses hands out this same list. Callers
        /// therefore add addresses to it directly, and duplicates are kept.
        /// </summary>
        private readonly List<long> receiveTpAddresses = new List<long>();
        private bool multicastAddressing = false;
        private long? sourceTpAddress = null;
        /// <summary>
        /// The constructor always replaces the Physical initializer with its own argument.
        /// </summary>
        private readonly TpCommunicationType communicationType = TpCommunicationType.Physical;
        private long? targetTpAddress = null;
        private bool remoteTarget = false;

        public DcmIPdu(String package, String shortName, String suffix, String desc, long length, DiagPduType pduType, TpCommunicationType communicationType)
            : base(package, shortName, suffix, desc, length)
        {
            this.pduType = pduType;
            this.communicationType = communicationType;
        }

        public DiagPduType PduType
        {
            get { return pduType; }
        }

        public TpCommunicationType CommunicationType
        {
            get { return communicationType; }
        }

        public bool ConnectionUnique
        {
            get { return connectionUnique; }
            set { connectionUnique = value; }
        }

        public long? ConnectionID {
            get { return connectionID; }
            set { connectionID = value; }
        }

        public string ConnectionName {
            get { return connectionName; }
            set { connectionName = value; }
        }

        public DcmProtocolType? ProtocolType {
            get { return protocolType; }
            set { protocolType = value; }
        }

        public INPdu TransmitPdu {
            get { return transmitPdu; }
            set { transmitPdu = value; }
        }

        public List<long> ReceiveTpAddresses
        {
            get { return receiveTpAddresses; }
        }

        public bool MulticastAddressing
        {
            get { return multicastAddressing; }
            set { multicastAddressing = value; }
        }       
        
        public long? SourceTpAddress
        {
            get { return sourceTpAddress; }
            set { sourceTpAddress = value; }
        }

        public long? TargetTpAddress
        {
            get { return targetTpAddress; }
            set { targetTpAddress = value; }
        }

        public bool RemoteTarget
        {
            get { return remoteTarget; }
            set { remoteTarget = value; }
        }
    }
}
