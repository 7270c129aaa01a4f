/*
 * Concrete I-PDU that adds optional J1939 settings to the common PDU data inherited from Pdu.
 * These are a requestable flag, transport-protocol flags and numeric values, and references to the
 * N-PDUs the transport protocol uses. Every J1939 value starts unset and is filled in through its
 * setter after construction. Nothing here checks the values or links them to each other.
 * UserDefinedIPdu builds on this class.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Pdus transporting signals.
    /// See corresponding specs for more details.
    /// Limitations: None, fully compatible.
    /// </summary>
    internal class IPdu_ : Pdu, IIPdu
    {
        // J1939 network management properties
        private Boolean? j1939Requestable = null;

        // J1939 transport protocol properties
        private Boolean? j1939TpPg = null;
        /// <summary>
        /// The nullable values start as null, so an unset value can be told apart from false or
        /// zero. The setters accept any value, including null, without range checks.
        /// </summary>
        private Int64? j1939TpPgPGN = null;
        private Boolean? j1939TpPgDynLength = null;
        private Boolean? j1939TpBroadcast = null;
        private Boolean? j1939TpFpTp = null;
        private Int64? j1939TpSa = null;
        private Int64? j1939TpDa = null;

        /// <summary>
        /// References to N-PDUs used by the transport protocol. They start null and are stored
        /// exactly as given, with no check that they relate to this PDU.
        /// </summary>
        private INPdu j1939TpDataPdu;
        private INPdu j1939TpFlowControlPdu;
        private INPdu j1939TpFlowControlRevPdu;
        private INPdu j1939TpDirectPdu;

        /// <summary>
        /// Passes every argument to Pdu unchanged; the J1939 values are not taken by the
        /// constructor.
        /// </summary>
        public IPdu_(String package, String shortName, String suffix, String desc, Int64 length)
            : base(package, shortName, suffix, desc, length)
        {
        }

        public Boolean? J1939Requestable
        {
            get
            {
                return this.j1939Requestable;
            }
            set
            {
                this.j1939Requestable = value;
            }
        }

        /// <summary>
        /// Kept separate from J1939TpPgPGN; setting one does not change the other.
        /// </summary>
        public Boolean? J1939TpPg
        {
            get
            {
                return this.j1939TpPg;
            }
            set
            {
                this.j1939TpPg = value;
            }
        }

        /// <summary>
        /// Stored as a plain Int64, with no range check on the number.
        /// </summary>
        public Int64? J1939TpPgPGN
        {
            get
            {
                return this.j1939TpPgPGN;
            }
            set
            {
                this.j1939TpPgPGN = value;
            }
        }

        public Boolean? J1939TpPgDynLength
        {
            get
            {
                return this.j1939TpPgDynLength;
            }
            set
            {
                this.j1939TpPgDynLength = value;
            }
        }

        public Boolean? J1939TpBroadcast
        {
            get
            {
                return this.j1939TpBroadcast;
            }
            set 
            {
                this.j1939TpBroadcast = value; 
            }
        }

        public Boolean? J1939TpFpTp
        {
            get
            {
                return this.j1939TpFpTp;
            }
            set
            {
                this.j1939TpFpTp = value;
            }
        }

        public Int64? J1939TpSa
        {
            get
            {
                return this.j1939TpSa;
            }
            set
            {
                this.j1939TpSa = value;
            }
        }

        public Int64? J1939TpDa
        {
            get
            {
                return this.j1939TpDa;
            }
            set
            {
                this.j1939TpDa = value;
            }
        }

        /// <summary>
        /// Setting this replaces any earlier reference; nothing else in this class reacts to the
        /// change.
        /// </summary>
        public INPdu J1939TpDataPdu
        {
            get
            {
                return this.j1939TpDataPdu;
            }
            set
            {
                this.j1939TpDataPdu = value;
            }
        }

        public INPdu J1939TpFlowControlPdu
        {
            get
            {
                return this.j1939TpFlowControlPdu;
            }
            set
            {
                this.j1939TpFlowControlPdu = value;
            }
        }

        public INPdu J1939TpFlowControlRevPdu
        {
            get
            {
                return this.j1939TpFlowControlRevPdu;
            }
            set
            {
                this.j1939TpFlowControlRevPdu = value;
            }
        }

        public INPdu J1939TpDirectPdu
        {
            get
            {
                return this.j1939TpDirectPdu;
            }
            set
            {
                this.j1939TpDirectPdu = value;
            }
        }

    }
}
