using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class FlexrayTpConfig
	/// <summary>
	/// Implementation of interface <see cref="IFlexrayTpConfig"/>
	/// </summary>
	internal class FlexrayTpConfig : TpConfig, IFlexrayTpConfig
	{
		#region fields

		#region identity 

		// As collections are referenced directly nowhere keys are not used.
		// All objects stored in collections via key are anchored also in lists and dictionaries.
		private readonly SortedDictionary<string, FlexrayTpPduPool> allFlexrayTpPduPools = new SortedDictionary<string, FlexrayTpPduPool>();
		/// <summary>
		/// Connections are keyed by the composite string built in CreateFlexrayTpConnection, not by
		/// a short name.
		/// </summary>
		private readonly SortedDictionary<string, FlexrayTpConnection> allFlexrayTpConnections = new SortedDictionary<string, FlexrayTpConnection>();
		/// <summary>
		/// Every map here is a SortedDictionary, so the list properties return items in key order,
		/// not in creation order.
		/// </summary>
		private readonly SortedDictionary<string, FlexrayTpConnectionControl> allFlexrayTpConnectionControls = new SortedDictionary<string, FlexrayTpConnectionControl>();
		/// <summary>
		/// TP ECUs are keyed by the ECU instance's ShortName. Two distinct ECU instances with the
		/// same short name therefore share one entry.
		/// </summary>
		private readonly SortedDictionary<string, FlexrayTpEcu> allFlexrayTpEcus = new SortedDictionary<string, FlexrayTpEcu>();
		private readonly SortedDictionary<string, FlexrayTpNode> allFlexrayTpNodes = new SortedDictionary<string, FlexrayTpNode>();
		#endregion 
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="FlexrayTpConfig"/>.
		/// </summary>
		public FlexrayTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster)
			: base(package, shortName, desc, communicationCluster) 
		{
		}
		#endregion constructor

		#region creator

		#region IFlexrayTpPduPool 

		/// <summary> 
		/// create an instance of <see cref="IFlexrayTpPduPool"/>.
		/// </summary>
		/// <param name="shortName">short name of object</param>
		/// <param name="desc">desc of object</param>
		public IFlexrayTpPduPool CreateFlexrayTpPduPool(string shortName, string desc)
		{
			// A duplicate short name returns null rather than the existing pool, so callers must
			// treat null as "already exists". A null shortName makes TryGetValue throw
			// ArgumentNullException.
			FlexrayTpPduPool flexrayTpPduPool;
			if (allFlexrayTpPduPools.TryGetValue(shortName, out flexrayTpPduPool))
			{   // error: TP PduPool already exists
				return null;
			}

			// create new object of <see cref="IFlexrayTpPduPool"/>
			flexrayTpPduPool = new FlexrayTpPduPool(this, this.Package, shortName, desc);

			// add to data structure
			allFlexrayTpPduPools.Add(shortName, flexrayTpPduPool);

			// The returned object is the same one that is stored, so changes made through it are
			// visible via FlexrayTpPduPools.
			return flexrayTpPduPool;
		}

		/// <summary> 
		/// get FlexrayTpPduPool for a given shortName
		/// </summary>
		/// <param name="shortName">short name of object</param>
		public IFlexrayTpPduPool GetFlexrayTpPduPool(string shortName)
		{
			FlexrayTpPduPool flexrayTpPduPool;
			// This yields null when no pool with that name exists.
			allFlexrayTpPduPools.TryGetValue(shortName, out flexrayTpPduPool);
			return flexrayTpPduPool;
		}

		/// <summary>
		/// ReadOnly access to list of all existing  <see cref="IFlexrayTpPduPool"/>.
		/// </summary>
		public List<IFlexrayTpPduPool> FlexrayTpPduPools
		{
			get
			{
				// A new list is built on every get. Adding to or removing from it does not change
				// this config.
				var res = new List<IFlexrayTpPduPool>();
				foreach (var item in this.allFlexrayTpPduPools)
				{
					res.Add (item.Value);
				}
				return res;
			}
		}
		#endregion IFlexrayTpPduPool 

		#region IFlexrayTpConnection 

		/// <summary>
		/// create an instance of <see cref="IFlexrayTpConnection"/>.
		/// </summary>
		/// <param name="bandwidthLimitation">bandwidth limitation</param>
		/// <param name="directTpSdu">direct tp SDU</param>
		/// <param name="multicast">multicast address</param>
		/// <param name="reversedTpSdu">reversed tp SDU</param>
		/// <param name="rxPduPool">receive address</param>
		/// <param name="tpConnectionControl">tp connection control</param>
		/// <param name="transmitter">transmitter address</param>
		/// <param name="txPduPool">transmit address</param>
		public IFlexrayTpConnection CreateFlexrayTpConnection(
			bool? bandwidthLimitation,
			IIPdu directTpSdu,
			ITpAddress multicast,
			IIPdu reversedTpSdu,
			IFlexrayTpPduPool rxPduPool,
			IFlexrayTpConnectionControl tpConnectionControl,
			IFlexrayTpNode transmitter,
			IFlexrayTpPduPool txPduPool)
		{
			// The direct SDU is the only mandatory part of the key. Without it the call returns
			// null and nothing is stored.
			if (directTpSdu == null)
			{	// denied: key is required
				return null;
			}

			// For SDU "S1", tx pool "P1" and rx pool "P2", the key is "S1__tx:P1__rx:P2". With
			// only the rx pool it is "S1__rx:P2". The markers keep tx-only and rx-only connections
			// on the same pool name apart.
			string key = directTpSdu.ShortName;
			if (txPduPool != null)
			{
				key += "__tx:";
				key += txPduPool.ShortName;
			}
			if (rxPduPool != null)
			{
				key += "__rx:";
				key += rxPduPool.ShortName;
			}

			// create new object.
			FlexrayTpConnection flexrayTpConnection;
			// Only the SDU and the pool names form the key. A second call with the same three but
			// a different transmitter or control still returns null and is discarded.
			if (allFlexrayTpConnections.TryGetValue(key, out flexrayTpConnection))
			{   // error: TP connection already exists
				return null;
			}

			flexrayTpConnection = new FlexrayTpConnection(
				bandwidthLimitation,
				directTpSdu,
				multicast,
				reversedTpSdu,
				rxPduPool,
				tpConnectionControl,
				transmitter,
				txPduPool);

			// add to data structure
			allFlexrayTpConnections.Add(key, flexrayTpConnection);

			return flexrayTpConnection;
		}

		/// <summary>
		/// ReadOnly access to list of all existing  <see cref="IFlexrayTpConnection"/>.
		/// </summary>
		public List<IFlexrayTpConnection> FlexrayTpConnections
		{
			get
			{
				// This is a fresh copy in key order, so the order follows the composite key and
				// not the order of creation.
				var res = new List<IFlexrayTpConnection>();
				foreach (var item in this.allFlexrayTpConnections)
				{
					res.Add (item.Value);
				}
				return res;
			}
		}
		#endregion IFlexrayTpConnection 

		#region IFlexrayTpConnectionControl 

		/// <summary> 
		/// create an instance of <see cref="IFlexrayTpConnectionControl"/>.
		/// </summary>
		/// <param name="shortName">short name of object</param>
		/// <param name="desc">desc of object</param>
		/// <param name="ackType">ackType</param>
		/// <param name="maxAr">max Ar</param>
		/// <param name="maxAs">max As</param>
		/// <param name="maxBufferSize">max buffer Size</param>
		/// <param name="maxFcWait">max fc Wait</param>
		/// <param name="maxFrIf">max fr If</param>
		/// <param name="maxNumberOfNPduPerCycle">max NPdu count</param>
		/// <param name="maxRetries">max retries</param>
		/// <param name="separationCycleExponent">separation cycle exponent</param>
		/// <param name="timeBr">time Br</param>
		/// <param name="timeBuffer">time Buffer</param>
		/// <param name="timeFrIf">time fr If</param>
		/// <param name="timeoutAr">timeout Ar</param>
		/// <param name="timeoutAs">timeout As</param>
		/// <param name="timeoutBs">timeout Bs</param>
		/// <param name="timeoutCr">timeout Cr</param>
		public IFlexrayTpConnectionControl CreateFlexrayTpConnectionControl(
			string shortName, string desc,
			TpAckType? ackType,
			long? maxAr, long? maxAs,
			long? maxBufferSize, long? maxFcWait,
			long? maxFrIf,
			long? maxNumberOfNPduPerCycle,
			long? maxRetries, long? separationCycleExponent,
			double? timeBr, double? timeBuffer, double? timeFrIf,
			double? timeoutAr, double? timeoutAs, double? timeoutBs, double? timeoutCr)
		{
			// create new object.
			FlexrayTpConnectionControl flexrayTpConnectionControl;
			// A duplicate short name returns null, and all the parameter values passed in are
			// dropped.
			if (allFlexrayTpConnectionControls.TryGetValue(shortName, out flexrayTpConnectionControl))
			{   // error: TP connection control already exists
				return null;
			}

			// The ECUC parameters are passed on unchanged. A null value stays null, meaning the
			// parameter is not configured.
			flexrayTpConnectionControl = new FlexrayTpConnectionControl(this,
				this.Package, shortName, desc,
				ackType, maxAr, maxAs,
				maxBufferSize, maxFcWait,
				maxFrIf,
				maxNumberOfNPduPerCycle,
				maxRetries, separationCycleExponent,
				timeBr, timeBuffer, timeFrIf,
				timeoutAr, timeoutAs, timeoutBs, timeoutCr 
			);

			// add to data structure
			allFlexrayTpConnectionControls.Add(shortName, flexrayTpConnectionControl);

			return flexrayTpConnectionControl;
		}

		/// <summary> 
		/// get FlexrayTpConnectionControl for a given shortName
		/// </summary>
		/// <param name="shortName">short name of object</param>
		public IFlexrayTpConnectionControl GetFlexrayTpConnectionControl(string shortName)
		{
			FlexrayTpConnectionControl flexrayTpConnectionControl;
			// This yields null when no control with that name exists.
			allFlexrayTpConnectionControls.TryGetValue(shortName, out flexrayTpConnectionControl);
			return flexrayTpConnectionControl;
		}

		/// <summary>
		/// ReadOnly access to list of all existing  <see cref="IFlexrayTpConnectionControl"/>.
		/// </summary>
		public List<IFlexrayTpConnectionControl> FlexrayTpConnectionControls
		{
			get
			{
				var res = new List<IFlexrayTpConnectionControl>();
				foreach (var item in this.allFlexrayTpConnectionControls)
				{
					res.Add (item.Value);
				}
				return res;
			}
		}
		#endregion IFlexrayTpConnectionControl 

		#region IFlexrayTpEcu 

		/// <summary>
		/// create an instance of <see cref="IFlexrayTpEcu"/>.
		/// </summary>
		/// <param name="cycleTimeMainFunction">cycle time of main function</param>
		/// <param name="ecuInstance">reference to ECU instance</param>
		/// <param name="fullDuplexEnabled">enables of disables full deplex mode</param>
		public IFlexrayTpEcu CreateFlexrayTpEcu(double? cycleTimeMainFunction, IEcuInstance ecuInstance, bool? fullDuplexEnabled)
		{
			// A null ECU and an already existing ECU both return null, so the caller cannot tell
			// the two cases apart.
			if (ecuInstance == null)
			{	// denied: key is required
				return null;
			}

			// Only the short name is used as the key, so at most one TP ECU exists per ECU short
			// name.
			string shortName = ecuInstance.ShortName;

			// create new object.
			FlexrayTpEcu flexrayTpEcu;
			if (allFlexrayTpEcus.TryGetValue(shortName, out flexrayTpEcu))
			{   // error: TP ecu already exists
				return null;
			}

			flexrayTpEcu = new FlexrayTpEcu(cycleTimeMainFunction, ecuInstance, fullDuplexEnabled);

			// add to data structure
			allFlexrayTpEcus.Add(shortName, flexrayTpEcu);

			return flexrayTpEcu;
		}

		/// <summary>
		/// get FlexrayTpEcu for a given shortName
		/// </summary>
		/// <param name="ecuInstance">reference to ECU instance</param>
		public IFlexrayTpEcu GetFlexrayTpEcu(IEcuInstance ecuInstance)
		{
			// A null ECU returns null without a lookup, which avoids the ArgumentNullException
			// that TryGetValue would throw on a null key.
			if (ecuInstance == null)
			{	// denied: key is required
				return null;
			}
			string shortName = ecuInstance.ShortName;

			FlexrayTpEcu flexrayTpEcu;
			allFlexrayTpEcus.TryGetValue(shortName, out flexrayTpEcu);
			return flexrayTpEcu;
		}

		/// <summary>
		/// ReadOnly access to list of all existing  <see cref="IFlexrayTpEcu"/>.
		/// </summary>
		public List<IFlexrayTpEcu> FlexrayTpEcus
		{
			get
			{
				var res = new List<IFlexrayTpEcu>();
				foreach (var item in this.allFlexrayTpEcus)
				{
					res.Add (item.Value);
				}
				return res;
			}
		}
		#endregion IFlexrayTpEcu 

		#region IFlexrayTpNode 

		/// <summary> 
		/// create an instance of <see cref="IFlexrayTpNode"/>.
		/// </summary>
		/// <param name="shortName">short name of object</param>
		/// <param name="desc">desc of object</param>
		/// <param name="tpAddress">TP communication address</param>
		public IFlexrayTpNode CreateFlexrayTpNode(string shortName, string desc, ITpAddress tpAddress)
		{
			// create new object.
			FlexrayTpNode flexrayTpNode;
			// A duplicate short name returns null and drops the given address.
			if (allFlexrayTpNodes.TryGetValue(shortName, out flexrayTpNode))
			{   // error: TP Node already exists
				return null;
			}

			flexrayTpNode = new FlexrayTpNode(this,
				this.Package, shortName, desc,
				tpAddress
			);

			// add to data structure
			allFlexrayTpNodes.Add(shortName, flexrayTpNode);

			return flexrayTpNode;
		}

		/// <summary> 
		/// get FlexrayTpNode for a given shortName
		/// </summary>
		/// <param name="shortName">short name of object</param>
		public IFlexrayTpNode GetFlexrayTpNode(string shortName)
		{
			FlexrayTpNode flexrayTpNode;
			// This yields null when no node with that name exists.
			allFlexrayTpNodes.TryGetValue(shortName, out flexrayTpNode);
			return flexrayTpNode;
		}

		/// <summary>
		/// ReadOnly access to list of all existing  <see cref="IFlexrayTpNode"/>.
		/// </summary>
		public List<IFlexrayTpNode> FlexrayTpNodes
		{
			get
			{
				// A new list is built on every call, sorted by short name.
				var res = new List<IFlexrayTpNode>();
				foreach (var item in this.allFlexrayTpNodes)
				{
					res.Add (item.Value);
				}
				return res;
			}
		}
		#endregion IFlexrayTpNode 

		#endregion creator
	}
	#endregion class FlexrayTpConfig
}
