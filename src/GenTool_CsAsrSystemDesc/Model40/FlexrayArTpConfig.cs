using System;
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// FLEXRAY-AR-TP-CONFIG (Flexray)
    /// </summary>
    internal class FlexrayArTpConfig : TpConfig, IFlexrayArTpConfig
    {
        //
        // fields
        //
        /// <summary>
        /// Key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, FlexrayArTpChannel> allFlexrayArTpChannels = new SortedDictionary<string, FlexrayArTpChannel>();

        /// <summary>
        /// Nodes are keyed by short name, and the same duplicate rule applies as for channels.
        /// </summary>
        SortedDictionary<string, FlexrayArTpNode> allFlexrayArTpNodes = new SortedDictionary<string, FlexrayArTpNode>();

        //
        // constructors
        //
        public FlexrayArTpConfig(String package, String shortName, String desc, ICommunicationCluster communicationCluster)
            : base(package, shortName, desc, communicationCluster)
        {
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained IFlexrayArTpChannel.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        /// <param name="shortName">(R!)</param>
        /// <param name="channelID">Optional</param>
        /// <param name="ackType">Optional</param>
        /// <param name="extendedAddressing">Optional</param>
        /// <param name="maxBs">Optional</param>
        /// <param name="maxRetries">Optional</param>
        /// <param name="maximumMessageLength">Optional</param>
        /// <param name="multicastSegmentation">Optional</param>
        /// <param name="timeoutBs">Optional</param>
        /// <param name="timeoutCr">Optional</param>
        /// <param name="transmitCancellation">Optional</param>
        public IFlexrayArTpChannel CreateFlexrayArTpChannel(String shortName, Int64? channelID, FrArTpAckType? ackType, Boolean? extendedAddressing, Int64? maxBs, Int64? maxRetries, 
            MaximumMessageLengthType? maximumMessageLength, Boolean? multicastSegmentation, Double? timeoutBs, Double? timeoutCr, Boolean? transmitCancellation)
        {
            // Only the short name forms the key; the optional settings play no part. A second
            // channel with the same name but different settings is therefore treated as a
            // duplicate.
            string key = shortName;

            // .. check if ShortName already exists
            FlexrayArTpChannel obj;
            // A duplicate returns null and leaves the registered channel untouched, so callers
            // must check for null.
            if (allFlexrayArTpChannels.TryGetValue(key, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new FlexrayArTpChannel(this, shortName, channelID, ackType, extendedAddressing, maxBs, maxRetries, maximumMessageLength, multicastSegmentation, timeoutBs, timeoutCr, transmitCancellation);
            // Unlike nodes, channels are built without a package or description.
            allFlexrayArTpChannels.Add(key, obj);
            return obj;
        }

        /// <summary>
        /// The list follows the dictionary's sorted short-name order and is rebuilt on every call,
        /// so changes to it are not kept.
        /// </summary>
        public List<IFlexrayArTpChannel> FlexrayArTpChannels
        {
            get
            {
                // turn sorted dictionary into an unsorted list
                List<IFlexrayArTpChannel> flexrayArTpChannels = new List<IFlexrayArTpChannel>();

                foreach (KeyValuePair<string, FlexrayArTpChannel> entry in allFlexrayArTpChannels)
                {
                    flexrayArTpChannels.Add(entry.Value);
                }
                return flexrayArTpChannels;
            }
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained IFlexrayArTpNode.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public IFlexrayArTpNode CreateFlexrayArTpNode(String shortName, String desc, ITpAddress tpAddress)
        {
            // .. check if ShortName already exists
            FlexrayArTpNode obj;
            // A duplicate short name returns null; the first node stays registered.
            if (allFlexrayArTpNodes.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new FlexrayArTpNode(this, Package, shortName, desc, tpAddress);
            allFlexrayArTpNodes.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// Note: This method REALLY ASSUMES the ShortName is unique.
        /// </summary>
        public IFlexrayArTpNode GetFlexrayArTpNode(String shortName)
        {
            // A null shortName throws ArgumentNullException rather than returning null.
            FlexrayArTpNode obj;
            allFlexrayArTpNodes.TryGetValue(shortName, out obj);
            return obj;
        }

        /// <summary>
        /// Returns a new list on each call, in short-name order.
        /// </summary>
        public List<IFlexrayArTpNode> FlexrayArTpNodes
        {
            get
            {
                // convert collection
                List<IFlexrayArTpNode> flexrayArTpNodes = new List<IFlexrayArTpNode>();

                foreach (KeyValuePair<string, FlexrayArTpNode> entry in allFlexrayArTpNodes)
                {
                    flexrayArTpNodes.Add(entry.Value);
                }
                return flexrayArTpNodes;
            }
        }
    }
}
