/*
 * Extends the IPdu_ base with diagnostic transport data. The direction and communication type are
 * fixed at construction. The connection ID and name, protocol type, transmit N-PDU, multicast flag
 * and source and target addresses are filled in later through setters. Nullable settings stay null
 * until a caller assigns them, and the receive address list starts empty and grows only when
 * callers add to the list they get back.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class DcmIPdu : IPdu_, IDcmIPdu
    {
        private readonly DiagnosticDirection direction;
        /// <summary>
        /// The constructor always assigns this field, so the Physical initializer has no lasting
        /// effect.
        /// </summary>
        private readonly TpCommunicationType communicationType = TpCommunicationType.Physical;
        private Int64? connectionID = null;
        /// <summary>
        /// Starts as an empty string rather than null, so readers can use it without a null check
        /// unless a caller later sets it to null.
        /// </summary>
        private String connectionName = "";
        private DcmProtocolType? protocolType = null;
        private INPdu transmitPdu;
        private readonly List<long> receiveTpAddresses = new List<long>();
        private Boolean multicastAddressing = false;
        private Int64? sourceTpAddress = null;
        private Int64? targetTpAddress = null;

        /// <summary>
        /// package, shortName, suffix, desc and length go to the base IPdu_ constructor; only
        /// direction and communicationType are kept in this class.
        /// </summary>
        public DcmIPdu(String package, String shortName, String suffix, String desc, Int64 length, DiagnosticDirection direction, TpCommunicationType communicationType) : base(package, shortName, suffix, desc, length)
        {
            this.direction = direction;
            this.communicationType = communicationType;
        }

        public DiagnosticDirection Direction
        {
            get { return this.direction; }
        }

        public TpCommunicationType CommunicationType
        {
            get { return this.communicationType; }
        }

        public Int64? ConnectionID
        {
            get
            {
                return this.connectionID;
            }
            set
            {
                this.connectionID = value;
            }
        }

        public String ConnectionName
        {
            get
            {
                return this.connectionName;
            }
            set
            {
                this.connectionName = value;
            }
        }

        public DcmProtocolType? ProtocolType
        {
            get
            {
                return this.protocolType;
            }
            set
            {
                this.protocolType = value;
            }
        }

        public INPdu TransmitPdu
        {
            get
            {
                return this.transmitPdu;
            }
            set
            {
                this.transmitPdu = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers add receive addresses by changing it
        /// directly; with no setter, the list instance itself is never replaced.
        /// </summary>
        public List<Int64> ReceiveTpAddresses
        {
            get
            {
                return this.receiveTpAddresses;
            }
        }

        public Boolean MulticastAddressing
        {
            get
            {
                return this.multicastAddressing;
            }
            set
            {
                this.multicastAddressing = value;
            }
        }

        /// <summary>
        /// Null means no source address has been assigned yet; the same holds for TargetTpAddress
        /// and ConnectionID.
        /// </summary>
        public Int64? SourceTpAddress
        {
            get
            {
                return this.sourceTpAddress;
            }
            set
            {
                this.sourceTpAddress = value;
            }
        }

        public Int64? TargetTpAddress
        {
            get
            {
                return this.targetTpAddress;
            }
            set
            {
                this.targetTpAddress = value;
            }
        }
    }
}
