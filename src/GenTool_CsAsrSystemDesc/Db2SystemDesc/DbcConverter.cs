/*
 * Holds the DbcAttributes that the other parts of this partial converter use, set once by either
 * constructor.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    using System;
    using GenTool_CsAsrSystemDesc.Model;

    internal partial class DbcConverter : Converter
    {
        /// <summary>
        /// Gives the base Converter a null Oem, while subclasses supply one through the protected
        /// constructor.
        /// </summary>
        public DbcConverter(DbcAttributes attributes)
            : base(null)
        {
            this.attributes = attributes;
        }

        protected DbcConverter(Oem oem, DbcAttributes attributes)
            : base(oem)
        {
            this.attributes = attributes;
        }

        private const string ATTR_PROTOCOL_TYPE__J1939 = "J1939";
        private const string ATTR_PROTOCOL_TYPE__ISO11783 = "ISO11783";

        protected readonly DbcAttributes attributes;
    }
}
