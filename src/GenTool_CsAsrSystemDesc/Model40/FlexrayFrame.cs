using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// FlexRay frame.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class FlexrayFrame : Frame, IFlexrayFrame
    {
        /// <summary>
        /// frameLength becomes Frame.Length; all behaviour comes from Frame.
        /// </summary>
        public FlexrayFrame(String package, String shortName, String suffix, String desc, Int64 frameLength)
            : base(package, shortName, suffix, desc, frameLength)
        {
        }
    }
}
