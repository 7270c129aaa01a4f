/*
 * Holds the content of an ICommunicationCluster: baudrate, speed, read-only protocol name and
 * version, and four lists of physical channels, one per bus type. Each bus type has a Create and
 * Get pair, and the Get call takes a short name. Only the FlexRay create call also requires a
 * FlexrayChannelName, so FlexRay channels cannot be built from a name and description alone.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICommunicationClusterContent : IArObject
    {
        #region Operations
        ICanPhysicalChannel CreateCanPhysicalChannel(string shortName, string desc);
        ICanPhysicalChannel GetCanPhysicalChannel(string shortName);
        ILinPhysicalChannel CreateLinPhysicalChannel(string shortName, string desc);
        ILinPhysicalChannel GetLinPhysicalChannel(string shortName);
        IFlexrayPhysicalChannel CreateFlexrayPhysicalChannel(string shortName, string desc, FlexrayChannelName channelName);
        IFlexrayPhysicalChannel GetFlexrayPhysicalChannel(string shortName);
        IEthernetPhysicalChannel CreateEthernetPhysicalChannel(string shortName, string desc);
        IEthernetPhysicalChannel GetEthernetPhysicalChannel(string shortName);

        #endregion
        #region Properties

        ICommunicationCluster Parent { get; }
        long? Baudrate { get; set;}
        string ProtocolName { get; }
        string ProtocolVersion { get; }
        long? Speed { get; set; }
        List<ICanPhysicalChannel> CanPhysicalChannels { get; }
        List<ILinPhysicalChannel> LinPhysicalChannels { get; }
        List<IFlexrayPhysicalChannel> FlexrayPhysicalChannels { get; }
        List<IEthernetPhysicalChannel> EthernetPhysicalChannels { get; }

        #endregion
    }
}
