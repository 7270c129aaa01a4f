/*
 * Describes a port on a connector. It records the frame triggering used, flags for whole-frame and
 * hidden use, and the included PDUs and signal instances it carries.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IECUPort : IElement
	{
		IConnector Parent
		{
			get;
		}

		SortedDictionary<string, string> Desc
		{
			get;
			set;
		}

		IFrameTriggering FrameTriggering
		{
			get;
			set;
		}

		bool CompleteFrame
		{
			get;
			set;
		}

		bool Hidden
		{
			get;
			set;
		}

		/// <summary>
		/// Included PDUs are created and deleted through the port rather than passed in, so the
		/// port makes them itself.
		/// </summary>
		IIncludedPdu CreateIncludedPdu();

		void DeleteIncludedPdu(IIncludedPdu includedPdu);

		List<IIncludedPdu> IncludedPdus
		{
			get;
		}

		/// <summary>
		/// Signal instances, by contrast, are made elsewhere and then added or removed.
		/// </summary>
		void AddSignalInstance(ISignalInstance signalInstance);

		void RemoveSignalInstance(ISignalInstance signalInstance);

		List<ISignalInstance> SignalInstances
		{
			get;
		}

		void UpdateSignalInstances();
	}
}
