using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// LinTpConnection.
	/// </summary>

	internal class
	LinTpConnection : TpConnection, ILinTpConnection
	{
		/// <summary>Holds the LinTp configuration instance.</summary>
		private readonly LinTpConfig parent;

		/// <summary>Optional.</summary>
		private readonly INPdu dataPdu;

		/// <summary>Holds the LinTp flow control N-Pdu.</summary>
		private readonly INPdu flowControl;

		/// <summary>Holds the LinTp N-Sdu.</summary>
		private readonly IIPdu linTpNSdu;

		/// <summary>Holds the multicast tp address.</summary>
		private readonly ITpAddress multicast;

		/// <summary>Holds the transmitter.</summary>
		private readonly ILinTpNode transmitter;

		/// <summary>holds all receivers, key = ShortName, value = LinTpNode</summary>
		private readonly SortedDictionary<string, ILinTpNode>
		allReceivers = new SortedDictionary<string, ILinTpNode>();


		/// <summary>Create a LinTp connection element.</summary>
		/// <param name="dataPdu">Optional.</param>
		/// <param name="linTpNSdu">The IPdu with a LinTp N-Sdu.</param>
		/// <param name="multicast">The shared multicast tp address.</param>
		public
		LinTpConnection
		(
			LinTpConfig parent, string shortName, INPdu dataPdu, INPdu flowControl, IIPdu linTpNSdu,
			ITpAddress multicast, ILinTpNode transmitter
		) : base(shortName)
		{
			// The extractable field is inherited from TpConnection and is built here from the
			// multicast address.
			this.extractable = new Extractable(multicast);
			this.parent = parent;
			this.dataPdu = dataPdu;
			this.flowControl = flowControl;
			this.linTpNSdu = linTpNSdu;
			this.multicast = multicast;
			this.transmitter = transmitter;
		} // ctor


		/// <summary>Returns the node (LinTp configuration) instance.</summary>
		public ILinTpConfig Parent
		{
			get { return this.parent; }
		} // Parent


		/// <summary>Returns the LinTp data N-Pdu.</summary>
		public INPdu DataPdu
		{
			get { return this.dataPdu; }
		} // DataPdu


		/// <summary>Returns the LinTp flow control N-Pdu.</summary>
		public INPdu FlowControl
		{
			get { return this.flowControl; }
		} // FlowControl


		/// <summary>Returns the LinTp N-Sdu.</summary>
		public IIPdu LinTpNSdu
		{
			get { return this.linTpNSdu; }
		} // LinTpNSdu


		/// <summary>Returns the multicast tp address.</summary>
		public ITpAddress Multicast
		{
			get { return this.multicast; }
		} // Multicast


		/// <summary>Returns the transmitter.</summary>
		public ILinTpNode Transmitter
		{
			get { return this.transmitter; }
		} // Transmitter


		/// <summary>Adds a receiver to the list of receivers.</summary>
		///
		/// <param name="receiver">The receiver to be added.</param>
		public void AddReceiver(ILinTpNode receiver)
		{
			// A null receiver is ignored silently.
			if (receiver == null)
			{
				return;
			}

			// If the short name already exists, the first receiver added is kept.
			if (this.allReceivers.ContainsKey(receiver.ShortName))
			{
				return; // avoid double element shortNames
			}

			this.allReceivers.Add(receiver.ShortName, receiver);
		} // AddReceiver


		/// <summary>Returns a List of receivers, sorted by name.</summary>
		public List<ILinTpNode> Receivers
		{
			get
			{
				// A fresh list in short-name order. Changing it does not affect this connection.
				List<ILinTpNode> tmp = new List<ILinTpNode>();

				foreach (KeyValuePair<string, ILinTpNode> node in this.allReceivers)
				{
					tmp.Add(node.Value);
				}

				return tmp;
			}
		} // Receivers
	} // LinTpConnection
} // namespace
