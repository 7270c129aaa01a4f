/*
 * A LIN master variant that adds nothing and passes protocol version, time base and jitter
 * straight to LinMasterContent.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    
    internal class LinMasterConditional : LinMasterContent, ILinMasterConditional {
        
        public LinMasterConditional(String protocolVersion, Double timeBase, Double timeBaseJitter):
                base(protocolVersion, timeBase, timeBaseJitter) {
        }
    }
}
