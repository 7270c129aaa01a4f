/*
 * A communication connector port with an optional, settable timeout; parent, names and direction
 * pass straight to CommConnectorPort.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    internal class SignalPort : CommConnectorPort, ISignalPort
    {
        #region -- Attributes --
        /// <summary>
        /// Null until set, meaning no timeout was given; unlike the inherited direction, it can
        /// change after construction.
        /// </summary>
        private double? timeout = ( null );

        #endregion
        #region -- Constructors --
        public SignalPort(CommunicationConnector parent,
                          string package,
                          string shortName,
                          string desc,
                          CommunicationDirection direction)
                          : base(parent, package, shortName, desc, direction)
        {
        }
        #endregion
        #region -- ISignalPort interface methods --
        public double? Timeout
        {
            get
            {
                return ( timeout );
            }
            set
            {
                this.timeout = ( value );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
