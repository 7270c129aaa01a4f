/*
 * Models a diagnostic connection made of a physical request, a response, functional requests and
 * periodic response PDU triggerings, all attached after construction. If a functional connection
 * is given to the constructor, functional requests are forwarded to it on both add and read, so
 * several connections share one set; otherwise they are kept locally. Functional requests and
 * periodic responses are keyed by short name, duplicates are ignored, and the lists come back
 * sorted by that name. ECU registration is delegated to an Extractable helper.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// D-PDUs request and response Pdu establishing a diagnostic session.
    /// See corresponding specs for more details.
    /// Current limitations: none, actual use is fully compatible with System4.0_asrsystemdesc.
    /// </summary>
    internal class DiagnosticConnection : Identifiable, IDiagnosticConnection
    {
        private readonly Extractable extractable;
        private DcmProtocolType? protocolType = null;
        private ITpConnection physicalRequest;
        private ITpConnection response;
        /// <summary>
        /// When this is non-null, the local functional-request map is bypassed entirely and stays
        /// empty.
        /// </summary>
        private readonly IDiagnosticConnection functionalConnection;
        private readonly SortedDictionary<String, ITpConnection> allFunctionalRequests = new SortedDictionary<String, ITpConnection>();
		private readonly SortedDictionary<String, IPduTriggering> allPeriodicResponseUudts = new SortedDictionary<String, IPduTriggering>();
        private bool hidden = false;

        public DiagnosticConnection(String package, String shortName, String desc, IDiagnosticConnection functionalConnection)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.functionalConnection = functionalConnection;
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

        // IDiagnosticConnection interface implementation

        #region IDiagnosticConnection Members

        public DcmProtocolType? ProtocolType
        {
            get
            {
                return this.protocolType;
            }
            set
            {
                this.protocolType = value;
            }
        }

        /// <summary>
        /// PhysicalRequest and Response are plain references that may stay null until they are set.
        /// </summary>
        public ITpConnection PhysicalRequest
        {
            get
            {
                return this.physicalRequest;
            }
            set
            {
                this.physicalRequest = value;
            }
        }

        public ITpConnection Response
        {
            get
            {
                return this.response;
            }
            set
            {
                this.response = value;
            }
        }

        /// <summary>
        /// Starts false and is only stored and returned here.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return this.hidden;
            }
            set
            {
                this.hidden = value;
            }
        }

        public void AddFunctionalRequest(ITpConnection functionalRequest)
        {
            // Forwarding happens before the null check, so a null request is passed on to the
            // functional connection.
            if (this.functionalConnection != null)
            {
                this.functionalConnection.AddFunctionalRequest(functionalRequest);
                return;
            }

            if (functionalRequest == null)
            {
                return;
            }

            // add request only if it does not exist: this avoids losing the world-positioning 
            // order on subsequent runs of this method with the same input data

            if (this.allFunctionalRequests.ContainsKey(functionalRequest.ShortName))
            {
                return;
            }

            // Keyed by ShortName, so a second request with a name already in use is dropped, even
            // if it is a different object. The first request stays.
            this.allFunctionalRequests.Add(functionalRequest.ShortName, functionalRequest);
        }

        public List<ITpConnection> FunctionalRequests
        {
            get
            {
                // Reads come from the same delegate that AddFunctionalRequest uses, so adds and
                // reads see the same set.
                if (this.functionalConnection != null)
                {
                    return this.functionalConnection.FunctionalRequests;
                }

                // Returns a new list sorted by short name. For example, requests added as "Req_B"
                // then "Req_A" are listed as "Req_A", "Req_B".
                List<ITpConnection> result = new List<ITpConnection>();
                foreach (KeyValuePair<String, ITpConnection> pair in this.allFunctionalRequests)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Unlike functional requests, periodic responses are never forwarded to the functional
        /// connection; each connection keeps its own.
        /// </summary>
        public void AddPeriodicResponseUudt(IPduTriggering periodicResponseUudt)
        {
            if (periodicResponseUudt == null)
            {
                return;
            }

            // add request only if it does not exist: this avoids losing the world-positioning 
            // order on subsequent runs of this method with the same input data

            if (this.allPeriodicResponseUudts.ContainsKey(periodicResponseUudt.ShortName))
            {
                return;
            }

            // Same first-wins rule by ShortName as for functional requests.
            this.allPeriodicResponseUudts.Add(periodicResponseUudt.ShortName, periodicResponseUudt);
        }

        public List<IPduTriggering> PeriodicResponseUudts
        {
            get
            {
                List<IPduTriggering> result = new List<IPduTriggering>();
                foreach (KeyValuePair<String, IPduTriggering> pair in this.allPeriodicResponseUudts)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

        #endregion
    }
}
