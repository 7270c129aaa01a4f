using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// LIN Master related settings of a CommunicationController.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal abstract class LinMasterContent : LinCommunicationControllerContent, ILinMasterContent
    {
        private readonly double timeBase;
        private readonly double timeBaseJitter;

        /// <summary>
        /// Both timing values are stored as given, with no unit conversion or range check, and are
        /// read-only afterwards.
        /// </summary>
        protected LinMasterContent(String protocolVersion, double timeBase, double timeBaseJitter)
            : base(protocolVersion)
        {
            this.timeBase = timeBase;
            this.timeBaseJitter = timeBaseJitter;
        }

        #region ILinMasterContent Members

        public double TimeBase
        {
            get
            {
                return this.timeBase;
            }
        }

        public double TimeBaseJitter
        {
            get
            {
                return this.timeBaseJitter;
            }
        }

        #endregion
    }
}
