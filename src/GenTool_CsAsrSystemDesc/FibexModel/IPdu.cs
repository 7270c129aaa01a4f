/*
 * Describes a PDU. It holds its length and type, an optional multiplexer PDU it belongs to,
 * diagnostic flags and PN activation flags. It also holds the bidirectional, proxy-sending and
 * replication settings, and the signal instances and multiplexers it contains.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IPdu : INamedElement
	{
		System.Nullable<Int64> ByteLength
		{
			get;
			set;
		}

		System.Nullable<PduType> PduType
		{
			get;
			set;
		}

		IPdu MultiplexerPdu
		{
			get;
			set;
		}

		/// <summary>
		/// Read-only here, while the three request and response flags below are settable.
		/// </summary>
		bool Diagnostic
		{
			get;
		}

		bool FuncReq
		{
			get;
			set;
		}

		bool PhysReq
		{
			get;
			set;
		}

		bool PhysRsp
		{
			get;
			set;
		}

		/// <summary>
		/// Getter-only map from a string key to a flag; callers fill it in place.
		/// </summary>
		Dictionary<string, bool> PduActivationPns
		{
			get;
		}

		bool Bidirectional
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so null means no proxy send type was set.
		/// </summary>
		System.Nullable<ExecuteConditionSignalState> ProxySendType
		{
			get;
			set;
		}

		bool ProxySendWithRepetition
		{
			get;
			set;
		}

		bool Replicated
		{
			get;
			set;
		}

		ISignalInstance GetSignalInstance(string id);

		List<ISignalInstance> SignalInstances
		{
			get;
		}

		/// <summary>
		/// Returns IMultiplexer30, not the IMultiplexer that IFrame.CreateMultiplexer returns.
		/// </summary>
		IMultiplexer30 CreateMultiplexer();

		List<IMultiplexer30> Multiplexers
		{
			get;
		}

	}
}
