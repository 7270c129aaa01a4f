/*
 * Models a J1939 transport-protocol node. It holds its owning config, a communication connector
 * and a TP address, all fixed at construction. ECU usage is recorded through an Extractable built
 * around the TP address; the connector is not passed to it.
 */
using System;
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// J1939TP-NODE
    /// </summary>
    internal class J1939TpNode : Identifiable, IJ1939TpNode
    {
        //
        // fields
        //
        Extractable extractable;
        J1939TpConfig parent;
        ICommunicationConnector connector;
        ITpAddress tpAddress;

        //
        // constructors
        //
        public J1939TpNode(J1939TpConfig parent, String package, String shortName, String desc, ICommunicationConnector connector, ITpAddress tpAddress)
            : base(package, shortName, desc)
        {   // parameters are never NULL
            // Only tpAddress is handed to the Extractable; the connector and the parent are stored
            // here alone.
            extractable = new Extractable(tpAddress);
            this.parent = parent;
            this.connector = connector;
            this.tpAddress = tpAddress;
        }

        //
        // interface methods
        //
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // This delegates to the Extractable, which is the only place this node keeps its ECU
            // registrations.
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        /// <summary>
        /// Points to the J1939TP-CONFIG object.
        /// </summary>
        public IJ1939TpConfig Parent
        {
            get { return parent; }
        }

        public ICommunicationConnector Connector
        {
            get { return connector; }
        }

        public ITpAddress TpAddress
        {
            get { return tpAddress; }
        }
    }
}
