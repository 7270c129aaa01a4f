/*
 * Holds the CanTp settings of one node: fixed links to its owning configuration, its communication
 * connector and its transport address, plus optional flow-control and timing values that callers
 * fill in after construction. ECU registration is handed to an Extractable helper that is built
 * from the transport address given to the constructor. The nullable settings start as null, so a
 * value that was never set can be told apart from zero.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Per-Channel CanTp configuration.
    /// See corresponding specs for more details.
    /// Current limitations: none, actual use is fully compatible with System4.0_asrsystemdesc.
    /// </summary>
	internal class CanTpNode : Identifiable, ICanTpNode
    {
        private readonly Extractable extractable;
        private readonly CanTpConfig parent;
		private readonly ICommunicationConnector connector;
	    private readonly ICanTpAddress tpAddress;
        /// <summary>
        /// Null until assigned. The setters store any value, including null, and make no range
        /// checks.
        /// </summary>
        private Int64? maxFcWait = null;
		private Double? stMin = null;
		private Double? timeoutAr = null;
		private Double? timeoutAs = null;

		public CanTpNode(CanTpConfig parent, String package, string shortName, string desc, ICommunicationConnector connector, ICanTpAddress tpAddress)
			: base(package, shortName, desc)
		{
            // The helper is created from the same tpAddress object that TpAddress later returns.
            this.extractable = new Extractable(tpAddress);
            this.parent = parent;
			this.connector = connector;
		    this.tpAddress = tpAddress;
		}

        // IExtractable interface implementation

        #region IExtractable Members

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // Passed unchanged to the helper, so registrations live there and RegisteredEcus reads
            // them back from it.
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

		// ICanTpNode interface implementation

		#region ICanTpNode Members

		public ICanTpConfig Parent
		{
			// Stored as the concrete CanTpConfig but exposed only through its interface.
			get
			{
				return this.parent;
			}
		}
		
		public ICommunicationConnector Connector
		{
			get
			{
				return this.connector;
			}
		}

	    public ICanTpAddress TpAddress
	    {
            get
            {
                return this.tpAddress;
            }
	    }

		public Int64? MaxFcWait
		{
			get
			{
				return this.maxFcWait;
			}
			set
			{
                this.maxFcWait = value;
			}
		}

		public Double? StMin
		{
			get
			{
				return this.stMin;
			}
			set
			{
                this.stMin = value;
			}
		}

		public Double? TimeoutAr
		{
			get
			{
				return this.timeoutAr;
			}
			set
			{
                this.timeoutAr = value;
			}
		}

		public Double? TimeoutAs
		{
			get
			{
				return this.timeoutAs;
			}
			set
			{
                this.timeoutAs = value;
			}
		}

		#endregion
	}
}
