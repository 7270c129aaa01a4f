using System.Collections.Generic;


namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Base class of the communication clusters.
    /// </summary>
    internal abstract class CommunicationCluster : Identifiable, ICommunicationCluster
    {
        /// <summary>
        /// The constructor gives Extractable an empty IExtractable array, so ECU registration on a
        /// cluster reaches no other object. CompuMethod, by contrast, passes its unit.
        /// </summary>
        private readonly Extractable extractable;
        #region Private Data

        private readonly string protocolName;
        private readonly string protocolVersion;
        private readonly string toolName;
        private readonly string toolVersion;
        /// <summary>
        /// Only speed and oem can change after construction. The other cluster attributes are fixed
        /// by the constructor and may be null.
        /// </summary>
        private readonly long? maxFrameLength = null;
        private long? speed = null;
        private Oem? oem = null;
        /// <summary>
        /// Plain and FlexRay channels live in separate maps keyed by short name. The same short
        /// name can therefore exist once in each, and neither map checks the other.
        /// </summary>
        private readonly SortedDictionary<string, PhysicalChannel> allPhysicalChannels = 
            new SortedDictionary<string, PhysicalChannel>();
        private readonly SortedDictionary<string, FlexRayPhysicalChannel> allFlexRayPhysicalChannels = 
            new SortedDictionary<string, FlexRayPhysicalChannel>();
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor of CommunicationCluster.
        /// </summary>
        protected CommunicationCluster(
            string package, string shortName, string desc,
            long? maxFrameLength,
            string protocolName, string protocolVersion,
            string toolName, string toolVersion, long? speed)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable(new IExtractable[0]);
            this.maxFrameLength = maxFrameLength;
            this.protocolName = protocolName;
            this.protocolVersion = protocolVersion;
            this.toolName = toolName;
            this.toolVersion = toolVersion;
            this.speed = speed;
        }

        #endregion

        #region ICommunicationCluster Interface Members

		/// <summary>
		/// Registers an ECU instance (which is the transitive consumer of this object).
		/// </summary>
		/// <param name="ecuInstance">ECU instance to register for.</param>
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		/// <summary>
		/// List of all registered ECU instances.
		/// </summary>
		public List<IEcuInstance> RegisteredEcus
		{
			get
			{
				return this.extractable.RegisteredEcus;
			}
		}

        /// <summary>
        /// Gets maxFrameLength.
        /// </summary>
        public long? MaxFrameLength
        {
            get
            {
                return maxFrameLength;
            }
        }

        /// <summary>
        /// Gets protocolName.
        /// </summary>
        public string ProtocolName
        {
            get
            {
                return protocolName;
            }
        }

        /// <summary>
        /// Gets protocolVersion.
        /// </summary>
        public string ProtocolVersion
        {
            get
            {
                return protocolVersion;
            }
        }

        /// <summary>
        /// Gets toolName.
        /// </summary>
        public string ToolName
        {
            get
            {
                return toolName;
            }
        }

        /// <summary>
        /// Gets toolVersion.
        /// </summary>
        public string ToolVersion
        {
            get
            {
                return toolVersion;
            }
        }

        /// <summary>
        /// Gets/Sets speed.
        /// </summary>
        public long? Speed
        {
            get
            {
                return speed;
            }
            set
            {
                this.speed = value;
            }
        }

        /// <summary>
        /// Gets/Sets oem.
        /// </summary>
        public Oem? Oem
        {
            get
            {
                return oem;
            }
            set
            {
                oem = value;
            }
        }

        /// <summary>
        /// Creates a new PhysicalChannel if a PhysicalChannel with the passed short name is not already created.
        /// </summary>
        public IPhysicalChannel CreatePhysicalChannel(string shortName, string desc)
        {
            // Check if already added
            PhysicalChannel item; 
            // A duplicate short name yields null, not the existing channel. A caller that needs
            // the channel either way must fall back to GetPhysicalChannel. A null short name makes
            // the SortedDictionary throw ArgumentNullException.
            if (this.allPhysicalChannels.TryGetValue(shortName, out item) == true) 
            {
                return null;
            }

            // not added --> create and add it
            item = new PhysicalChannel(this, this.Package, shortName, desc);
            // The channel gets this cluster as parent and reuses the cluster's package.
            this.allPhysicalChannels.Add(shortName, item);
            return item;            
        }

        /// <summary>
        /// Gets the requested PhysicalChannel object. 
        /// </summary>
        public IPhysicalChannel GetPhysicalChannel(string shortName)
        {
            PhysicalChannel item;
            // For an unknown short name, item stays at its default, so null is returned.
            this.allPhysicalChannels.TryGetValue(shortName, out item);
            return item;  
        }

        /// <summary>
        /// Gets physicalChannels.
        /// </summary>
        public List<IPhysicalChannel> PhysicalChannels
        {
            get 
            {
                // A fresh list is built on every call, ordered by short name under the
                // dictionary's default string comparer. Changing the list does not alter the
                // cluster.
                List<IPhysicalChannel> allPhysicalChannelsAsList = new List<IPhysicalChannel>();
                foreach (KeyValuePair<string, PhysicalChannel> keyValue in this.allPhysicalChannels)
                {
                    allPhysicalChannelsAsList.Add(keyValue.Value);
                }
            
                return allPhysicalChannelsAsList;
            }
        }
          
          /// <summary>
        /// Creates a new FlexRayPhysicalChannel if a FlexRayPhysicalChannel with the passed short name is not already created.
        /// </summary>
        public IFlexRayPhysicalChannel CreateFlexRayPhysicalChannel(string shortName, string desc, FlexRayChannelName channelName)
        {
            // Check if already added
            FlexRayPhysicalChannel item; 
            // Same rule as CreatePhysicalChannel: a duplicate short name returns null and keeps
            // the first channel, including its channel name.
            if (this.allFlexRayPhysicalChannels.TryGetValue(shortName, out item) == true) 
            {
                return null;
            }

            // not added --> create and add it
            item = new FlexRayPhysicalChannel(this, this.Package, shortName, desc, channelName);
            // The short name alone is the key. Two FlexRay channels with equal short names but
            // different channel names cannot coexist.
            this.allFlexRayPhysicalChannels.Add(shortName, item);
            return item;            
        }

        /// <summary>
        /// Gets the requested FlexRayPhysicalChannel object. 
        /// </summary>
        public IFlexRayPhysicalChannel GetFlexRayPhysicalChannel(string shortName)
        {
            FlexRayPhysicalChannel item;
            // Returns null for an unknown short name.
            this.allFlexRayPhysicalChannels.TryGetValue(shortName, out item);
            return item;  
        }

        /// <summary>
        /// Gets flexRayPhysicalChannels.
        /// </summary>
        public List<IFlexRayPhysicalChannel> FlexRayPhysicalChannels
        {
            get 
            {
                // A new list is built on each call, sorted by short name.
                List<IFlexRayPhysicalChannel> allFlexRayPhysicalChannelsAsList = new List<IFlexRayPhysicalChannel>();
                foreach (KeyValuePair<string, FlexRayPhysicalChannel> keyValue in this.allFlexRayPhysicalChannels)
                {
                    allFlexRayPhysicalChannelsAsList.Add(keyValue.Value);
                }
            
                return allFlexRayPhysicalChannelsAsList;
            }
        }

        #endregion
    }
}
