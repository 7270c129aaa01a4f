/*
 * Base for PDUs. It holds a fixed length and name suffix, optional metadata and routing settings,
 * a list of NM Rx node IDs, and the sets of connectors that send or receive the PDU. Rx and Tx
 * connectors are kept in separate maps keyed by a combination of the owner's short name and the
 * connector's short name. Repeated adds are therefore ignored, and the lists come back sorted by
 * that key. The Contains checks search by connector object rather than by key. ECU registration is
 * delegated to an Extractable helper.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract superclass for Protocol Data Units (PDUs).
    /// See corresponding specs for more details.
    /// </summary>
    internal abstract class Pdu : Identifiable, IPdu
    {
        private readonly Extractable extractable;
        private readonly string suffix;
        private readonly Int64 length;
        private Int64? metaDataLength = null;
        /// <summary>
        /// Starts as an empty string rather than null, and the routing direction starts as Both, so
        /// readers always get a value.
        /// </summary>
        private string routingSignature = "";
        private RoutingDirection routingDirection = RoutingDirection.Both;
        /// <summary>
        /// The property hands out this same list, so callers add IDs to it directly. There is no
        /// setter and no duplicate check.
        /// </summary>
        private readonly List<Int64> nmRxNodeIDs = new List<Int64>();
        private readonly SortedDictionary<String, ICommunicationConnector> allRxCommunicationConnectors = new SortedDictionary<String, ICommunicationConnector>();
        private readonly SortedDictionary<String, ICommunicationConnector> allTxCommunicationConnectors = new SortedDictionary<String, ICommunicationConnector>();

        protected Pdu(String package, String shortName, String suffix, String desc, Int64 length)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.suffix = suffix;
            this.length = length;
        }


        // IExtractable interface implementation

        #region IExtractable Members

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

        #endregion

        // IPdu interface implementation

        #region IPdu Members

        public String Suffix
        {
            get
            {
                return this.suffix;
            }
        }

        public String ShortNameSuffix
        {
            get
            {
                // Built by concatenation: "Pdu1" with suffix "_Rx" gives "Pdu1_Rx".
                return this.ShortName + this.suffix;
            }
        }

        public Int64 Length
        {
            get
            {
                return this.length;
            }
        }

        /// <summary>
        /// Null until set; no default metadata length is assumed.
        /// </summary>
        public Int64? MetaDataLength
        {
            get
            {
                return this.metaDataLength;
            }
            set
            {
                this.metaDataLength = value;
            }
        }

        public String RoutingSignature
        {
            get
            {
                return this.routingSignature;
            }
            set
            {
                this.routingSignature = value;
            }
        }

        public RoutingDirection RoutingDirection
        {
            get
            {
                return this.routingDirection;
            }
            set
            {
                this.routingDirection = value;
            }
        }

        public List<Int64> NmRxNodeIDs
        {
            get
            {
                return this.nmRxNodeIDs;
            }
        }

        // Needed to implement IPdu-RxCommunicationConnectorRef and TxCommunicationConnectorRef
        public void AddRxCommunicationConnector(ICommunicationConnector connector)
        {
            // A null connector is ignored silently.
            if (connector == null)
            {
                return;
            }

            // add connector only if it does not exist: this avoids losing the world-positioning 
            // order on subsequent runs of this method with the same input data

            String key = ArObject.makeKey(connector.Parent.ShortName, connector.ShortName);

            // The key reads connector.Parent.ShortName, so the connector's Parent must not be
            // null. A connector with the same short name under a different parent gets a different
            // key and is added separately.
            if (this.allRxCommunicationConnectors.ContainsKey(key))
            {
                return;
            }

            this.allRxCommunicationConnectors.Add(key, connector);
        }

        public bool ContainsRxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return false;
            }

            // Searches the stored values, so it scans every entry and matches the connector object
            // by equality rather than by its key.
            return this.allRxCommunicationConnectors.ContainsValue(connector);
        }

        public List<ICommunicationConnector> RxCommunicationConnectors
        {
            get
            {
                // Builds a new list on each read, ordered by the combined key.
                List<ICommunicationConnector> result = new List<ICommunicationConnector>();
                foreach (KeyValuePair<String, ICommunicationConnector> pair in this.allRxCommunicationConnectors)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

        public void AddTxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return;
            }

            // add connector only if it does not exist: this avoids losing the world-positioning 
            // order on subsequent runs of this method with the same input data

            String key = ArObject.makeKey(connector.Parent.ShortName, connector.ShortName);

            // Same first-wins rule as the Rx set. The Rx and Tx sets are independent, so a
            // connector can be in both.
            if (this.allTxCommunicationConnectors.ContainsKey(key))
            {
                return;
            }

            this.allTxCommunicationConnectors.Add(key, connector);
        }

        public bool ContainsTxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return false;
            }

            // Same value scan as ContainsRxCommunicationConnector, on the Tx set.
            return this.allTxCommunicationConnectors.ContainsValue(connector);
        }

        public List<ICommunicationConnector> TxCommunicationConnectors
        {
            get
            {
                List<ICommunicationConnector> result = new List<ICommunicationConnector>();
                foreach (KeyValuePair<String, ICommunicationConnector> pair in this.allTxCommunicationConnectors)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

        #endregion
    }
}
