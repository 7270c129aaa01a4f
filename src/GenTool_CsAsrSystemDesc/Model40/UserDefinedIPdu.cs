/*
 * I-PDU that adds three free-form string settings to the J1939 and common PDU data inherited from
 * IPdu_.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// User defined PDU.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class UserDefinedIPdu : IPdu_, IUserDefinedIPdu
    {
        /// <summary>
        /// These start as empty strings, so readers get "" rather than null unless a caller sets
        /// null explicitly. The setters take any value without checks.
        /// </summary>
        private String rxPdurIPduGroup = "";
        private String txPdurIPduGroup = "";
        private String cddType = "";

        /// <summary>
        /// Only forwards its arguments; the three strings are set later through the properties.
        /// </summary>
        public UserDefinedIPdu(String package, String shortName, String suffix, String desc, Int64 length)
            : base(package, shortName, suffix, desc, length)
        {
        }

        public String RxPdurIPduGroup
        {
            get
            {
                return this.rxPdurIPduGroup;
            }
            set
            {
                this.rxPdurIPduGroup = value;
            }
        }

        public String TxPdurIPduGroup
        {
            get
            {
                return this.txPdurIPduGroup;
            }
            set
            {
                this.txPdurIPduGroup = value;
            }
        }

        public String CddType
        {
            get
            {
                return this.cddType;
            }
            set
            {
                this.cddType = value;
            }
        }
    }
}
