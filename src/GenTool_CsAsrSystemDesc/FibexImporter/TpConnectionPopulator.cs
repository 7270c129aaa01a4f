/*
 * Reads one transport protocol connection of a TP channel and links it to PDU usages, flow control
 * PDU usages, and sending and receiving nodes. The ID attribute selects the connection from the
 * channel, marks it resolved and exposes it as CurrentObject; until then GetDataPopulator returns
 * null. Each reference element either returns this populator or gets a small nested populator,
 * whose ID-REF attribute resolves one target and adds it to the connection. PDU usages are looked
 * up in the channel; nodes are looked up in the channel's parent TP configuration.
 */
#region
using GenTool_CsAsrSystemDesc.FibexModel;
#endregion

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class TpConnectionPopulator : ObjectPopulator
	{
		#region Constants

		private const string TP_FC_PDU_USAGE_REF = "TP-FC-PDU-USAGE-REF";

		private const string TP_FC_PDU_USAGE_REFS = "TP-FC-PDU-USAGE-REFS";

		private const string TP_NODE_RX_REFS = "TP-NODE-RX-REFS";

		private const string TP_NODE_TX_REFS = "TP-NODE-TX-REFS";

		private const string TP_PDU_USAGE_REF = "TP-PDU-USAGE-REF";

		private const string TP_PDU_USAGE_REFS = "TP-PDU-USAGE-REFS";

		#endregion

		private readonly ITpChannel currentTpChannel;

		private ITpConnection currentTpConnection;

		public TpConnectionPopulator(ITpChannel currentTpChannel)
		{
			this.currentTpChannel = currentTpChannel;
		}

		#region Properties

		/// <summary>
		/// Hands the selected connection to ObjectPopulator; it is null before the ID attribute
		/// arrives.
		/// </summary>
		protected override INamedElement CurrentObject
		{
			get { return currentTpConnection; }
		}

		public override string AttributeValue
		{
			set
			{
				// The ID must come before other attributes, which are not forwarded while no
				// connection is selected.
				if ( attribute == ID )
				{
					currentTpConnection = currentTpChannel.GetTpConnection(value);
					currentTpConnection.SetResolved();
				}
				else if ( currentTpConnection != null )
				{
					base.AttributeValue = value;
				}
			}
		}

                #endregion

		#region Methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if ( currentTpConnection == null )
			{
				return null;
			}

			// The REFS wrappers return this populator, so each nested REF element reaches the
			// branches below and gets its own populator.
			if ( element == TP_PDU_USAGE_REFS )
			{
				return this;
			}

			if ( element == TP_PDU_USAGE_REF )
			{
				return new TpPduUsageRefPopulator(currentTpConnection, currentTpChannel);
			}

			if ( element == TP_FC_PDU_USAGE_REFS )
			{
				return this;
			}

			if ( element == TP_FC_PDU_USAGE_REF )
			{
				return new TpFcPduUsageRefPopulator(currentTpConnection, currentTpChannel);
			}

			// Node references work differently: the whole TP-NODE-TX-REFS list gets one populator,
			// which returns itself for each TP-NODE-REF child. Nodes are resolved in
			// currentTpChannel.Parent rather than in the channel.
			if ( element == TP_NODE_TX_REFS )
			{
				return new TpNodeTxRefsPopulator(currentTpConnection, currentTpChannel.Parent);
			}

			if ( element == TP_NODE_RX_REFS )
			{
				return new TpNodeRxRefsPopulator(currentTpConnection, currentTpChannel.Parent);
			}

			return base.GetDataPopulator(element);
		}

                #endregion

		#region Nested type: TpFcPduUsageRefPopulator

		/// <summary>
		/// Adds one flow control PDU usage, found in the channel by ID-REF, for each reference
		/// element.
		/// </summary>
		private class TpFcPduUsageRefPopulator : PropertyPopulator
		{
			private readonly ITpChannel currentTpChannel;

			private readonly ITpConnection currentTpConnection;

			public TpFcPduUsageRefPopulator(ITpConnection currentTpConnection, ITpChannel currentTpChannel)
			{
				this.currentTpConnection = currentTpConnection;
				this.currentTpChannel = currentTpChannel;
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					if ( attribute == ID_REF )
					{
						currentTpConnection.AddTpFcPduUsage(currentTpChannel.GetTpFcPduUsage(value));
						return;
					}

					base.AttributeValue = value;
				}
			}

                        #endregion
		}

		#endregion

		#region Nested type: TpNodeRxRefsPopulator

		/// <summary>
		/// Collects receiving nodes. Every ID-REF that reaches it, whether on the list or on a
		/// TP-NODE-REF child, adds one node to the connection.
		/// </summary>
		private class TpNodeRxRefsPopulator : PropertyPopulator
		{
			#region Constants

			private const string TP_NODE_REF = "TP-NODE-REF";

			#endregion

			private readonly ITpConnection currentTpConnection;

			private readonly ITpConfig currentTpConfig;

			public TpNodeRxRefsPopulator(ITpConnection currentTpConnection, ITpConfig currentTpConfig)
			{
				this.currentTpConnection = currentTpConnection;
				this.currentTpConfig = currentTpConfig;
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					if ( attribute == ID_REF )
					{
						currentTpConnection.AddTpNodeRx(currentTpConfig.GetTpNode(value));
						return;
					}

					base.AttributeValue = value;
				}
			}

                        #endregion

			#region Methods

			public override DataPopulator GetDataPopulator(string element)
			{
				if ( element == TP_NODE_REF )
				{
					return this;
				}

				return base.GetDataPopulator(element);
			}

			#endregion
		}

		#endregion

		#region Nested type: TpNodeTxRefsPopulator

		/// <summary>
		/// Works like TpNodeRxRefsPopulator, but adds sending nodes through AddTpNodeTx.
		/// </summary>
		private class TpNodeTxRefsPopulator : PropertyPopulator
		{
			#region Constants

			private const string TP_NODE_REF = "TP-NODE-REF";

			#endregion

			private readonly ITpConnection currentTpConnection;

			private readonly ITpConfig currentTpConfig;

			public TpNodeTxRefsPopulator(ITpConnection currentTpConnection, ITpConfig currentTpConfig)
			{
				this.currentTpConnection = currentTpConnection;
				this.currentTpConfig = currentTpConfig;
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					if ( attribute == ID_REF )
					{
						currentTpConnection.AddTpNodeTx(currentTpConfig.GetTpNode(value));
						return;
					}

					base.AttributeValue = value;
				}
			}

                        #endregion

			#region Methods

			public override DataPopulator GetDataPopulator(string element)
			{
				if ( element == TP_NODE_REF )
				{
					return this;
				}

				return base.GetDataPopulator(element);
			}

			#endregion
		}

		#endregion

		#region Nested type: TpPduUsageRefPopulator

		/// <summary>
		/// Adds one PDU usage, found in the channel by ID-REF, for each TP-PDU-USAGE-REF element.
		/// </summary>
		private class TpPduUsageRefPopulator : PropertyPopulator
		{
			private readonly ITpChannel currentTpChannel;

			private readonly ITpConnection currentTpConnection;

			public TpPduUsageRefPopulator(ITpConnection currentTpConnection, ITpChannel currentTpChannel)
			{
				this.currentTpConnection = currentTpConnection;
				this.currentTpChannel = currentTpChannel;
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					if ( attribute == ID_REF )
					{
						currentTpConnection.AddTpPduUsage(currentTpChannel.GetTpPduUsage(value));
						return;
					}

					base.AttributeValue = value;
				}
			}

                        #endregion
		}

                #endregion
	}
}
