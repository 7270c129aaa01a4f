namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Keeps common LIN settings of a CommunicationController.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal abstract class LinCommunicationControllerContent : ArObject, ILinCommunicationControllerContent
    {
        private readonly string protocolVersion;

        /// <summary>
        /// protocolVersion is kept as an opaque string. It is not parsed here and cannot change
        /// after construction.
        /// </summary>
        protected LinCommunicationControllerContent(string protocolVersion)
        {
            this.protocolVersion = protocolVersion;
        }

        #region ILinCommunicationControllerContent Members

        public string ProtocolVersion
        {
            get
            {
                return this.protocolVersion;
            }
        }

        #endregion
    }
}
