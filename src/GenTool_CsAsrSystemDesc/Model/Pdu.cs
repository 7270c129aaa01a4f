/*
 * Abstract base of IPdu_ and NmPdu that adds a short-name suffix, sets of receiving and
 * transmitting communication connectors, and ECU registration through a private Extractable helper
 * to the Identifiable data. Connectors are kept in sorted dictionaries keyed by makeKey of the
 * connector parent's short name and the connector's own short name, so one connector name under
 * two parents is stored twice. The list properties return new copies ordered by that key.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal abstract class Pdu : Identifiable, IPdu
    {
        #region -- Attributes --
        private readonly Extractable extractable;
        private readonly string suffix;
        private readonly SortedDictionary<string, ICommunicationConnector> allRxCommunicationConnectors = new SortedDictionary<string, ICommunicationConnector>();
        private readonly SortedDictionary<string, ICommunicationConnector> allTxCommunicationConnectors = new SortedDictionary<string, ICommunicationConnector>();

        #endregion
        #region -- Constructors --
        protected Pdu(string package, string shortName, string suffix, string desc)
                      : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.suffix = ( suffix );
        }
        #endregion
        #region -- IExtractable interface methods --
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }
        #endregion
        #region -- IPdu interface methods --
        public String Suffix
        {
            get
            {
                return ( suffix );
            }
        }

        /// <summary>
        /// Plain concatenation with no separator, e.g. short name "Frame" with suffix "_Tx" gives
        /// "Frame_Tx".
        /// </summary>
        public String ShortNameSuffix
        {
            get
            {
                return ( ShortName + suffix );
            }
        }

        /// <summary>
        /// Ignores null and any connector whose key is already stored. connector.Parent must be
        /// non-null because its short name is read to build the key.
        /// </summary>
        public void AddRxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null) {
                return;
            }

            string key = makeKey(connector.Parent.ShortName,
                                 connector.ShortName);
            if (allRxCommunicationConnectors.ContainsKey(key)) {
                return;
            }

            allRxCommunicationConnectors.Add(key, connector);
        }

        /// <summary>
        /// Unlike the Add method, this searches by the connector value rather than by key and scans
        /// every stored entry, so another object with the same names is found only if its Equals
        /// says it matches.
        /// </summary>
        public bool ContainsRxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null) {
                return false;
            }

            return allRxCommunicationConnectors.ContainsValue(connector);
        }

        public List<ICommunicationConnector> RxCommunicationConnectors
        {
            get
            {
                // A copy in key order, so changes to the returned list do not affect the PDU.
                List<ICommunicationConnector> result = new List<ICommunicationConnector>();
                foreach (KeyValuePair<string, ICommunicationConnector> entry in allRxCommunicationConnectors) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }

        /// <summary>
        /// Same rules as the receive side, kept in a separate set, so one connector may be both a
        /// receiver and a transmitter.
        /// </summary>
        public void AddTxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null) {
                return;
            }

            string key = makeKey(connector.Parent.ShortName,
                                 connector.ShortName);
            if (allTxCommunicationConnectors.ContainsKey(key)) {
                return;
            }

            allTxCommunicationConnectors.Add(key, connector);
        }

        public bool ContainsTxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null) {
                return false;
            }

            return allTxCommunicationConnectors.ContainsValue(connector);
        }

        public List<ICommunicationConnector> TxCommunicationConnectors
        {
            get
            {
                List<ICommunicationConnector> result = new List<ICommunicationConnector>();
                foreach (KeyValuePair<string, ICommunicationConnector> entry in allTxCommunicationConnectors) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
