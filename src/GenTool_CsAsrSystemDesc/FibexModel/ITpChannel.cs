/*
 * A transport-protocol channel within a TP config. It has an optional channel id, timeouts,
 * acknowledge and addressing types, segmentation, block-size, retry and message-length settings.
 * It also holds the connections, PDU usages and flow-control PDU usages it contains, each found by
 * id or listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpChannel : INamedElement
	{
		ITpConfig Parent
		{
			get;
		}

		System.Nullable<Int64> ChannelID
		{
			get;
			set;
		}

		/// <summary>
		/// Timeouts are strings, so their format and units are left to the reader.
		/// </summary>
		string TimeoutBs
		{
			get;
			set;
		}

		string TimeoutCr
		{
			get;
			set;
		}

		System.Nullable<bool> TransmitCancellation
		{
			get;
			set;
		}

		/// <summary>
		/// Each enum-typed setting is nullable, so null means not configured rather than the enum's
		/// first member.
		/// </summary>
		System.Nullable<FrtpAckType> AckType
		{
			get;
			set;
		}

		System.Nullable<FrtpAddressingType> AddressingType
		{
			get;
			set;
		}

		System.Nullable<bool> GroupSegmentation
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable counts; null means not given, which differs from zero.
		/// </summary>
		System.Nullable<Int64> MaxBlockSize
		{
			get;
			set;
		}

        System.Nullable<Int64> MaxRetries
		{
			get;
			set;
		}

		System.Nullable<FrtpMaximumMessageLength> MaximumMessageLength
		{
			get;
			set;
		}

		/// <summary>
		/// These lookups and lists are read-only here; ITpConnection is where usages and nodes are
		/// added.
		/// </summary>
		ITpConnection GetTpConnection(string id);

		List<ITpConnection> TpConnections
		{
			get;
		}

		ITpPduUsage GetTpPduUsage(string id);

		List<ITpPduUsage> TpPduUsages
		{
			get;
		}

		ITpFcPduUsage GetTpFcPduUsage(string id);

		List<ITpFcPduUsage> TpFcPduUsages
		{
			get;
		}
	}
}
