namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Start-point or end-point of a communication cluster (from the
    /// viewpoint of a frame).
    /// </summary>
    internal class FramePort : CommConnectorPort, IFramePort
    {
        /// <summary>
        /// Only forwards its arguments, including the direction, to the base port constructor.
        /// </summary>
        public FramePort(CommunicationConnector parent, string package, string shortName, string desc, CommunicationDirection direction)
            : base(parent, package, shortName, desc, direction) { }
    }
}
