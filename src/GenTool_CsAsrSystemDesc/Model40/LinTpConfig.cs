/*
 * Stores LIN TP connections under a composite key and LIN TP nodes under their short names, both
 * in sorted dictionaries. The list properties therefore return entries in key order, not creation
 * order. Both create methods return null instead of replacing an existing entry.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// LIN TP configuration: <p>
	/// 
	/// Configuration of LIN-specific transport protocols.</p>
	/// </summary>
	internal class LinTpConfig : TpConfig, ILinTpConfig
	{
		private readonly SortedDictionary<string, LinTpConnection> allLinTpConnections = new SortedDictionary<string, LinTpConnection>();

		private readonly SortedDictionary<string, LinTpNode> allLinTpNodes = new SortedDictionary<string, LinTpNode>();

		public LinTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster) : base(package, shortName, desc, communicationCluster)
		{
		}

		/// <!-- method implementation ILinTpConfig -->
		public ILinTpConnection CreateLinTpConnection(string shortName, INPdu dataPdu, INPdu flowControl, IIPdu linTpNSdu, ITpAddress multicast, ILinTpNode receiver, ILinTpNode transmitter)
		{
			// The transmitter's short name is part of the key, so a null transmitter returns null
			// and nothing is stored.
			if (transmitter == null)
			{
				return null;
			}

			// Key example: with no multicast, transmitter "A", receiver "B" and N-SDU "S", the key
			// is "P__A__B__S"; with multicast "M" and no receiver it is "F__A__M__S". The
			// shortName and data or flow-control PDUs are not in the key, so connections differing
			// only in those collide.
			string id = (multicast != null ? "F" : "P");
			id += ("__" + transmitter.ShortName);
			if (receiver != null)
			{
				id += ("__" + receiver.ShortName);
			}

			if (multicast != null)
			{
				id += ("__" + multicast.ShortName);
			}

			if (linTpNSdu != null)
			{
				id += ("__" + linTpNSdu.ShortName);
			}

			LinTpConnection lTc;
			if (allLinTpConnections.TryGetValue(id, out lTc))
			{
				return null;
			}

			// The receiver is not a constructor argument; it is attached afterwards through
			// AddReceiver when one is given.
			lTc = new LinTpConnection(this, shortName, dataPdu, flowControl, linTpNSdu, multicast, transmitter);
			if (receiver != null)
			{
				lTc.AddReceiver(receiver);
			}

			allLinTpConnections.Add(id, lTc);
			return lTc;
		}

		/// <!-- method implementation ILinTpConfig -->
		public List<ILinTpConnection> GetLinTpConnections(string shortName)
		{
			List<ILinTpConnection> result = new List<ILinTpConnection>();
			// Short names are not the key, so this is a linear scan and several connections can
			// match; it returns an empty list when none do.
			foreach (KeyValuePair<string, LinTpConnection> assoc in allLinTpConnections)
			{
				if (assoc.Value.ShortName == shortName)
				{
					result.Add(assoc.Value);
				}
			}

			return result;
		}

		/// <!-- method implementation ILinTpConfig -->
		public List<ILinTpConnection> LinTpConnections
		{
			get
			{
				List<ILinTpConnection> result = new List<ILinTpConnection>();
				foreach (KeyValuePair<string, LinTpConnection> assoc in allLinTpConnections)
				{
					result.Add(assoc.Value);
				}

				return result;
			}
		}

		/// <!-- method implementation ILinTpConfig -->
		public ILinTpNode CreateLinTpNode(string shortName, string desc, ICommunicationConnector connector, ITpAddress tpAddress)
		{
			LinTpNode lTn;
			// An existing node with this short name is kept, and the new request yields null.
			if (allLinTpNodes.TryGetValue(shortName, out lTn))
			{
				return null;
			}

			// The node is created in this config's package.
			lTn = new LinTpNode(this, Package, shortName, desc, connector, tpAddress);
			allLinTpNodes.Add(shortName, lTn);
			return lTn;
		}

		/// <!-- method implementation ILinTpConfig -->
		public ILinTpNode GetLinTpNode(string shortName)
		{
			LinTpNode lTn;
			// The result is null when no node has this short name.
			allLinTpNodes.TryGetValue(shortName, out lTn);
			return lTn;
		}

		/// <!-- method implementation ILinTpConfig -->
		public List<ILinTpNode> LinTpNodes
		{
			get
			{
				List<ILinTpNode> result = new List<ILinTpNode>();
				foreach (KeyValuePair<string, LinTpNode> assoc in allLinTpNodes)
				{
					result.Add(assoc.Value);
				}

				return result;
			}
		}
	}
}
