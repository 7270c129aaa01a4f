/*
 * An XCP PDU that adds nothing to Pdu and passes names, description and length straight through.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    using global::System;
    
    internal class XcpPdu : Pdu, IXcpPdu {
        public XcpPdu(String package, String shortName, String suffix, String desc, global::System.Int64 length)
            : base(package, shortName, suffix, desc, length)
        {
        }
    }
}
