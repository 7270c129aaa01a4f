/*
 * N-PDU built on the shared PDU base from package, short name, suffix, description and length. It
 * adds three optional transport settings that are set after construction.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// N-PDU
    ///  - type -
    /// </summary>
    internal class NPdu : IPdu_, INPdu
    {
        public NPdu(
                String package,
                String shortName,
                String suffix,
                String desc,
                long length
            )
            : base(package, shortName, suffix, desc, length)
        {
        }

        /// <summary>
        /// TP-FC-FRAME-ID
        /// </summary>
        public long? TpFcFrameId
        {
            // Null means no flow-control frame ID was given; any long is accepted.
            get
            {
                return this.tpFcFrameId;
            }
            set
            {
                this.tpFcFrameId = value;
            }
        }

        /// <summary>
        /// TP-BS
        /// </summary>
        public long? TpBs
        {
            get
            {
                return this.tpBs;
            }
            set
            {
                this.tpBs = value;
            }
        }

        /// <summary>
        /// TP-STMIN
        /// </summary>
        public double? TpSTmin
        {
            get
            {
                return this.tpSTmin;
            }
            set
            {
                this.tpSTmin = value;
            }
        }

        /// <summary>
        /// All three start null, meaning not configured. TpSTmin is a double so fractional values
        /// are kept, while TpFcFrameId and TpBs hold whole numbers.
        /// </summary>
        private long? tpFcFrameId;
        private long? tpBs;
        private double? tpSTmin;
    }
}
