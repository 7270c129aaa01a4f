/*
 * Describes a frame. It holds its length and type, bus flags, diagnostic request and response
 * flags, and tester addresses. It also holds the PDU instances, signal instances, multiplexers and
 * sub-frames it contains, and the ECUs that send and receive it.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IFrame : INamedElement
	{
		System.Nullable<Int64> ByteLength
		{
			get;
			set;
		}

		System.Nullable<FrameType> FrameType
		{
			get;
			set;
		}

		bool CAN
		{
			get;
			set;
		}

		bool FlexRay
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
		/// A single optional TesterAddress sits beside the TesterAddresses list, and nothing here
		/// ties the two together.
		/// </summary>
		System.Nullable<Int64> TesterAddress
		{
			get;
			set;
		}

		List<long> TesterAddresses
		{
			get;
		}

		System.Nullable<Int64> MaxFrameLength
		{
			get;
			set;
		}

		/// <summary>
		/// Bidirectional is read-only on frames but settable on IPdu.
		/// </summary>
		bool Bidirectional
		{
			get;
		}

		bool Replicated
		{
			get;
			set;
		}

		string SourceECUName
		{
			get;
			set;
		}

		IPduInstance GetPduInstance(string id);

		List<IPduInstance> PduInstances
		{
			get;
		}

		ISignalInstance GetSignalInstance(string id);

		List<ISignalInstance> SignalInstances
		{
			get;
		}

		/// <summary>
		/// Signal instances can be cleared in bulk but not added through this interface.
		/// </summary>
		void ClearSignalInstances();

		/// <summary>
		/// Multiplexers are created by the frame and then listed, not passed in.
		/// </summary>
		IMultiplexer CreateMultiplexer();

		List<IMultiplexer> Multiplexers
		{
			get;
		}

		ISubFrame GetSubFrame(string id);

		/// <summary>
		/// Source and target ECUs are kept in separate lists, each only added to here.
		/// </summary>
		void AddSourceECU(IECU ecu);

		List<IECU> SourceECUs
		{
			get;
		}

		void AddTargetECU(IECU ecu);

		List<IECU> TargetECUs
		{
			get;
		}
	}
}
