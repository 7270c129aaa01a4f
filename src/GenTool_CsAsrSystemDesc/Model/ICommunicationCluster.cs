using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster
	/// </summary>
	public interface ICommunicationCluster : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > maxFrameLength
		/// </summary>
		Nullable<long> MaxFrameLength { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > protocolName
		/// </summary>
		string ProtocolName { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > protocolVersion
		/// </summary>
		string ProtocolVersion { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > toolName
		/// </summary>
		string ToolName { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > toolVersion
		/// </summary>
		string ToolVersion { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > speed
		/// </summary>
		Nullable<long> Speed { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > Attributes > oem
		/// </summary>
		Nullable<Oem> Oem { get; set; }

		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > CommunicationCluster > instance ref: /physicalChannel
		/// </summary>
		IPhysicalChannel CreatePhysicalChannel(string shortName, string desc);
		/// <summary>
		/// Looks a channel up by the shortName given to CreatePhysicalChannel. What comes back when
		/// no channel matches is not fixed by this signature.
		/// </summary>
		IPhysicalChannel GetPhysicalChannel(string shortName);
		/// <summary>
		/// FlexRay channels have their own Create/Get/list trio below. Use it when the
		/// FlexRayChannelName must be supplied.
		/// </summary>
		List<IPhysicalChannel> PhysicalChannels { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > FlexRay > Cluster and Channel > FlexRayCluster > instance ref: /flexRayPhysicalChannel
		/// </summary>
		IFlexRayPhysicalChannel CreateFlexRayPhysicalChannel(string shortName, string desc, FlexRayChannelName channelName);
		/// <summary>
		/// The FlexRay channel name is passed only at creation. This lookup takes the short name
		/// alone.
		/// </summary>
		IFlexRayPhysicalChannel GetFlexRayPhysicalChannel(string shortName);
		List<IFlexRayPhysicalChannel> FlexRayPhysicalChannels { get; }
	}
}
