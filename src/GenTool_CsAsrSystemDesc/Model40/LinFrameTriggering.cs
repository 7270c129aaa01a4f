/*
 * A LIN frame triggering that adds an optional identifier and an optional checksum type to the
 * frame data held by FrameTriggering. Both values are fixed at construction.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    
    internal class LinFrameTriggering : FrameTriggering, ILinFrameTriggering {
        
        /// <summary>
        /// The constructor always overwrites the 0 initializer, so a null argument leaves
        /// Identifier null, not 0.
        /// </summary>
        private readonly global::System.Nullable<global::System.Int64> identifier = 0;
        
        private readonly global::System.Nullable<LinChecksumType> linChecksum = null;
        
        public LinFrameTriggering(PhysicalChannel parent, String package, String shortName, String desc, IFrame frame, global::System.Nullable<global::System.Int64> identifier, global::System.Nullable<LinChecksumType> linChecksum):
                base(parent, package, shortName, desc, frame) {
            this.identifier = identifier;
            this.linChecksum = linChecksum;
        }
        
        public global::System.Nullable<global::System.Int64> Identifier {
            get { return identifier; }
        }
        
        public global::System.Nullable<LinChecksumType> LinChecksum {
            get { return linChecksum; }
        }
    }
}
