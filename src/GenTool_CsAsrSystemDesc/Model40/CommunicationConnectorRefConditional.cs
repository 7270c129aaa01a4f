/*
 * Pairs a fixed communication connector reference with its own Extractable, through which ECUs are
 * registered and read back; the connector is set once in the constructor and never changes.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CommunicationConnectorRefConditional : ArObject, ICommunicationConnectorRefConditional
    {
        private readonly Extractable extractable;
        private readonly ICommunicationConnector communicationConnector;
        public CommunicationConnectorRefConditional(ICommunicationConnector communicationConnector)
        {
            this.extractable = new Extractable();
            this.communicationConnector = communicationConnector;
        }
        /// <summary>
        /// Delegates entirely to the private Extractable, so rules such as how a repeated ECU is
        /// handled are those of Extractable.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }
        public List<IEcuInstance> RegisteredEcus
        {
            get { return this.extractable.RegisteredEcus; }
        }
        public ICommunicationConnector CommunicationConnector
        {
            get { return this.communicationConnector; }
        }
    }
}
