namespace GenTool_CsAsrSystemDesc.Model40 {
    using System;
    
    internal class LinFrameTriggering : FrameTriggering, ILinFrameTriggering {
        
        private readonly System.Nullable<System.Int64> identifier = 0;
        
        private readonly System.Nullable<LinChecksumType> linChecksum = null;
        
        public LinFrameTriggering(PhysicalChannel parent, String package, String shortName, String desc, IFrame frame, System.Nullable<System.Int64> identifier, System.Nullable<LinChecksumType> linChecksum):
                base(parent, package, shortName, desc, frame) {
            this.identifier = identifier;
            this.linChecksum = linChecksum;
        }
        
        public System.Nullable<System.Int64> Identifier {
            get { return identifier; }
        }
        
        public System.Nullable<LinChecksumType> LinChecksum {
            get { return linChecksum; }
        }
    }
}
