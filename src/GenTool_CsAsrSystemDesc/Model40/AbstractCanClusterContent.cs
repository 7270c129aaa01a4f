/*
 * Extends communication cluster content with an optional CAN FD baud rate, passing the parent and
 * the protocol name and version straight to the base constructor.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class AbstractCanClusterContent : CommunicationClusterContent, IAbstractCanClusterContent
    {
        /// <summary>
        /// Stays null until a caller sets a value through CanFDBaudrate.
        /// </summary>
        private Nullable<long> canFDBaudrate = null;
        public AbstractCanClusterContent(CommunicationCluster parent, string protocolName, string protocolVersion)
            : base(parent, protocolName, protocolVersion)
        {
        }
        public Nullable<long> CanFDBaudrate
        {
            get { return this.canFDBaudrate; }
            set { this.canFDBaudrate = value; }
        }
    }
}
