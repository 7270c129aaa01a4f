/*
 * Base for the protocol-specific content of a communication cluster: the protocol name and version
 * fixed at construction, an optional baud rate and speed, and four separate registries of physical
 * channels for CAN, LIN, FlexRay and Ethernet. Every channel type follows one pattern. Create adds
 * a channel under its short name, passing this object as parent and the owning cluster's package.
 * Get looks a channel up by short name. The list property returns a fresh snapshot. Short names
 * only need to be unique within one channel type, because each type has its own dictionary.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal abstract class CommunicationClusterContent : ArObject, ICommunicationClusterContent
    {
        /// <summary>
        /// The owning cluster; its Package becomes the package of every channel created here.
        /// </summary>
        private readonly CommunicationCluster parent;
        private readonly string protocolName;
        private readonly string protocolVersion;
        private long? baudrate = null;
        private long? speed = null;

        /// <summary>
        /// Keyed by short name; a SortedDictionary makes CanPhysicalChannels come out ordered by
        /// key rather than by creation order.
        /// </summary>
        private readonly SortedDictionary<string, CanPhysicalChannel> allCanPhysicalChannels = new SortedDictionary<string, CanPhysicalChannel>();

        private readonly SortedDictionary<string, LinPhysicalChannel> allLinPhysicalChannels = new SortedDictionary<string, LinPhysicalChannel>();

        private readonly SortedDictionary<string, FlexrayPhysicalChannel> allFlexrayPhysicalChannels = new SortedDictionary<string, FlexrayPhysicalChannel>();

        /// <summary>
        /// The four registries are independent, so a CAN channel and an Ethernet channel may share
        /// a short name without clashing.
        /// </summary>
        private readonly SortedDictionary<string, EthernetPhysicalChannel> allEthernetPhysicalChannels = new SortedDictionary<string, EthernetPhysicalChannel>();

        /// <summary>
        /// Protected, so only subclasses such as LinClusterConditional create content; protocol
        /// name and version have no setters and stay as given here.
        /// </summary>
        protected CommunicationClusterContent(CommunicationCluster parent, string protocolName, string protocolVersion)
        {
            this.parent = parent;
            this.protocolName = protocolName;
            this.protocolVersion = protocolVersion;
        }

        public ICommunicationCluster Parent
        {
            get
            {
                return parent;
            }
        }

        public long? Baudrate
        {
            get
            {
                return baudrate;
            }
            set
            {
                baudrate = value;
            }
        }

        public string ProtocolName
        {
            get
            {
                return protocolName;
            }
        }

        public string ProtocolVersion
        {
            get
            {
                return protocolVersion;
            }
        }

        public long? Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the short name is already taken, so callers must
        /// check the result. The existing channel is left untouched and can still be fetched with
        /// GetCanPhysicalChannel. A null shortName makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public ICanPhysicalChannel CreateCanPhysicalChannel(string shortName, string desc)
        {
            CanPhysicalChannel canPhysicalChannel;
            if (allCanPhysicalChannels.TryGetValue(shortName, out canPhysicalChannel))
            {
                return null;
            }
            // The channel links back to this content object, while its package comes from the
            // parent cluster.
            canPhysicalChannel = new CanPhysicalChannel(this, parent.Package, shortName, desc);
            allCanPhysicalChannels.Add(shortName, canPhysicalChannel);
            return canPhysicalChannel;
        }

        /// <summary>
        /// Returns null for an unknown name, because TryGetValue leaves the out variable at its
        /// default.
        /// </summary>
        public ICanPhysicalChannel GetCanPhysicalChannel(string shortName)
        {
            CanPhysicalChannel canPhysicalChannel;
            allCanPhysicalChannels.TryGetValue(shortName, out canPhysicalChannel);
            return canPhysicalChannel;
        }

        /// <summary>
        /// Builds a new list in key order on every read; adding to the returned list does not
        /// register a channel.
        /// </summary>
        public List<ICanPhysicalChannel> CanPhysicalChannels
        {
            get
            {
                List<ICanPhysicalChannel> canPhysicalChannels = new List<ICanPhysicalChannel>();
                foreach (KeyValuePair<string, CanPhysicalChannel> item in allCanPhysicalChannels)
                {
                    canPhysicalChannels.Add(item.Value);
                }
                return canPhysicalChannels;
            }
        }

        /// <summary>
        /// Same create-once rule as the CAN case: a second call with an existing short name yields
        /// null.
        /// </summary>
        public ILinPhysicalChannel CreateLinPhysicalChannel(string shortName, string desc)
        {
            LinPhysicalChannel linPhysicalChannel;
            if (allLinPhysicalChannels.TryGetValue(shortName, out linPhysicalChannel))
            {
                return null;
            }
            linPhysicalChannel = new LinPhysicalChannel(this, parent.Package, shortName, desc);
            allLinPhysicalChannels.Add(shortName, linPhysicalChannel);
            return linPhysicalChannel;
        }

        public ILinPhysicalChannel GetLinPhysicalChannel(string shortName)
        {
            LinPhysicalChannel linPhysicalChannel;
            allLinPhysicalChannels.TryGetValue(shortName, out linPhysicalChannel);
            return linPhysicalChannel;
        }

        public List<ILinPhysicalChannel> LinPhysicalChannels
        {
            get
            {
                List<ILinPhysicalChannel> linPhysicalChannels = new List<ILinPhysicalChannel>();
                foreach (KeyValuePair<string, LinPhysicalChannel> item in allLinPhysicalChannels)
                {
                    linPhysicalChannels.Add(item.Value);
                }
                return linPhysicalChannels;
            }
        }

        /// <summary>
        /// The FlexRay channel name is handed to the new channel, but the duplicate check uses the
        /// short name only. Two channels with the same short name cannot both exist, even if their
        /// channelName differs.
        /// </summary>
        public IFlexrayPhysicalChannel CreateFlexrayPhysicalChannel(string shortName, string desc, FlexrayChannelName channelName)
        {
            FlexrayPhysicalChannel flexrayPhysicalChannel;
            if (allFlexrayPhysicalChannels.TryGetValue(shortName, out flexrayPhysicalChannel))
            {
                return null;
            }

            flexrayPhysicalChannel = new FlexrayPhysicalChannel(this, parent.Package, shortName, desc, channelName);
            allFlexrayPhysicalChannels.Add(shortName, flexrayPhysicalChannel);
            return flexrayPhysicalChannel;
        }

        public IFlexrayPhysicalChannel GetFlexrayPhysicalChannel(string shortName)
        {
            FlexrayPhysicalChannel flexrayPhysicalChannel;
            allFlexrayPhysicalChannels.TryGetValue(shortName, out flexrayPhysicalChannel);
            return flexrayPhysicalChannel;
        }

        public List<IFlexrayPhysicalChannel> FlexrayPhysicalChannels
        {
            get
            {
                List<IFlexrayPhysicalChannel> flexrayPhysicalChannels = new List<IFlexrayPhysicalChannel>();
                foreach (KeyValuePair<string, FlexrayPhysicalChannel> item in allFlexrayPhysicalChannels)
                {
                    flexrayPhysicalChannels.Add(item.Value);
                }
                return flexrayPhysicalChannels;
            }
        }

        /// <summary>
        /// Ethernet form of the same create-once pattern; returns null on a duplicate short name.
        /// </summary>
        public IEthernetPhysicalChannel CreateEthernetPhysicalChannel(string shortName, string desc)
        {
            EthernetPhysicalChannel ethernetPhysicalChannel;
            if (allEthernetPhysicalChannels.TryGetValue(shortName, out ethernetPhysicalChannel))
            {
                return null;
            }
            ethernetPhysicalChannel = new EthernetPhysicalChannel(this, parent.Package, shortName, desc);
            allEthernetPhysicalChannels.Add(shortName, ethernetPhysicalChannel);
            return ethernetPhysicalChannel;
        }

        public IEthernetPhysicalChannel GetEthernetPhysicalChannel(string shortName)
        {
            EthernetPhysicalChannel ethernetPhysicalChannel;
            allEthernetPhysicalChannels.TryGetValue(shortName, out ethernetPhysicalChannel);
            return ethernetPhysicalChannel;
        }

        public List<IEthernetPhysicalChannel> EthernetPhysicalChannels
        {
            get
            {
                // This local shares the property's name but only exists inside the getter; every
                // read returns a new list in key order.
                List<IEthernetPhysicalChannel> EthernetPhysicalChannels = new List<IEthernetPhysicalChannel>();
                foreach (KeyValuePair<string, EthernetPhysicalChannel> item in allEthernetPhysicalChannels)
                {
                    EthernetPhysicalChannels.Add(item.Value);
                }
                return EthernetPhysicalChannels;
            }
        }
    }
}
