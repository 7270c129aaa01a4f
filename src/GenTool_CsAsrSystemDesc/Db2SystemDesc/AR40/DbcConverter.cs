/*
 * Keeps the DBC attribute set and the attribute values that mark a CAN FD bus and J1939 or
 * ISO11783 protocols; the public constructor gives the base Converter no Oem.
 */
using System;

using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
    internal partial class DbcConverter : Converter {

        private const string ATTR_BUS_TYPE__CAN_FD          = "CAN FD";
        private const string ATTR_PROTOCOL_TYPE__J1939      = "J1939";
        private const string ATTR_PROTOCOL_TYPE__ISO11783   = "ISO11783";
        
        public readonly DbcAttributes attributes;
        
        /// <summary>
        /// The base Converter receives null here; subclasses pass an Oem through the protected
        /// constructor.
        /// </summary>
        public DbcConverter(DbcAttributes attributes) : base(null) {
            this.attributes = attributes;
        }

        protected DbcConverter(Oem oem, DbcAttributes attributes) : base(oem) {
            this.attributes = attributes;
        }

        /// <summary>
        /// Empty unless a subclass overrides it.
        /// </summary>
        protected virtual string Platform { get { return ""; } }

    }
}
