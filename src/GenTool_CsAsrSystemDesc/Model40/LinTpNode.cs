/*
 * Represents one node within a LinTpConfig, binding a communication connector to a TP address
 * under a package, short name and description. Parent, connector and address are fixed at
 * construction, and only ECU registration changes afterwards, through a private Extractable
 * helper.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class LinTpNode : Identifiable, ILinTpNode
    {
        private readonly Extractable extractable;

        private readonly LinTpConfig parent;
        private readonly ICommunicationConnector connector;
        private readonly ITpAddress tpAddress;

        public LinTpNode(
            LinTpConfig parent,
            string package,
            string shortName,
            string desc,
            ICommunicationConnector connector,
            ITpAddress tpAddress)
            : base(package, shortName, desc)
        {
            // The TP address is handed to Extractable as its only child, while the connector is
            // not. If tpAddress is null, the array holds a single null entry.
            this.extractable = new Extractable(new IExtractable[] { tpAddress });
            this.parent = parent;
            this.connector = connector;
            this.tpAddress = tpAddress;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        /// <summary>
        /// Stored as the concrete LinTpConfig but exposed through ILinTpConfig.
        /// </summary>
        public ILinTpConfig Parent
        {
            get { return this.parent; }
        }

        public ICommunicationConnector Connector
        {
            get { return this.connector; }
        }

        public ITpAddress TpAddress
        {
            get { return this.tpAddress; }
        }
    }
}
