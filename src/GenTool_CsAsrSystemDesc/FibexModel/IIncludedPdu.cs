/*
 * A PDU included in an ECU port. It holds the PDU triggering, a complete-PDU flag, and included
 * signals that it creates and deletes itself.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IIncludedPdu
	{
		IECUPort Parent
		{
			get;
		}

		IPduTriggering PduTriggering
		{
			get;
			set;
		}

		bool CompletePdu
		{
			get;
			set;
		}

		IIncludedSignal CreateIncludedSignal();

		void DeleteIncludedSignal(IIncludedSignal includedSignal);

		List<IIncludedSignal> IncludedSignals
		{
			get;
		}

		/// <summary>
		/// Read-only list kept beside IncludedSignals; each included signal refers to one signal
		/// instance.
		/// </summary>
		List<ISignalInstance> SignalInstances
		{
			get;
		}

	}
}
