/*
 * Models a FlexrayArTp node under a FlexrayArTpConfig, tying a fixed TP address to a set of
 * communication connectors and an optional main-function cycle time. AddConnector and
 * ContainsConnector build the same key from the connector's parent short name and its own short
 * name, so a lookup matches exactly what was added. Connectors reads them back in sorted key order
 * as a new list.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayArTpNode : Identifiable, IFlexrayArTpNode
    {
        private readonly Extractable extractable;
        private readonly FlexrayArTpConfig parent;
        private readonly ITpAddress tpAddress;
        /// <summary>
        /// Null until a caller sets it.
        /// </summary>
        private Nullable<double> cycleTimeMainFunction = null;
        private readonly SortedDictionary<string, ICommunicationConnector> allConnectors = new SortedDictionary<string, ICommunicationConnector>();
        public FlexrayArTpNode(FlexrayArTpConfig parent, string package, string shortName, string desc, ITpAddress tpAddress)
            : base(package, shortName, desc)
        {
            // The TP address is handed to the Extractable as well as kept in its own field.
            this.extractable = new Extractable(tpAddress);
            this.parent = parent;
            this.tpAddress = tpAddress;
        }
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }
        public List<IEcuInstance> RegisteredEcus
        {
            get { return this.extractable.RegisteredEcus; }
        }
        public IFlexrayArTpConfig Parent
        {
            get { return this.parent; }
        }
        public ITpAddress TpAddress
        {
            get { return this.tpAddress; }
        }
        public Nullable<double> CycleTimeMainFunction
        {
            get { return this.cycleTimeMainFunction; }
            set { this.cycleTimeMainFunction = value; }
        }
        public void AddConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return;
            }
            // Including the parent name lets connectors with equal short names under different
            // parents coexist; a second connector with the same parent and name is ignored.
            string key = ArObject.makeKey(connector.Parent.ShortName, connector.ShortName);
            if (allConnectors.ContainsKey(key))
            {
                return;
            }
            allConnectors.Add(key, connector);
        }
        /// <summary>
        /// Returns false for null rather than throwing, matching AddConnector, which ignores null.
        /// </summary>
        public bool ContainsConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return false;
            }
            string key = ArObject.makeKey(connector.Parent.ShortName, connector.ShortName);
            return allConnectors.ContainsKey(key);
        }
        public List<ICommunicationConnector> Connectors
        {
            get
            {
                List<ICommunicationConnector> all = new List<ICommunicationConnector>();
                foreach(KeyValuePair<string, ICommunicationConnector> kvp in allConnectors)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
    }
}
