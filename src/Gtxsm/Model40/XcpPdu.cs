namespace GenTool_CsAsrSystemDesc.Model40
{
    using System;
    
    internal class XcpPdu : Pdu, IXcpPdu {
        public XcpPdu(String package, String shortName, String suffix, String desc, System.Int64 length)
            : base(package, shortName, suffix, desc, length)
        {
        }
    }
}
