/*
 * Maps a source signal I-PDU to a target signal I-PDU, with nullable processing, DLC-routing and
 * send-type settings. It keeps four signal lists: included and excluded signals on the source side
 * and on the target side.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IIPduMapping
	{
		SignalProcessing? Processing
		{
			get;
			set;
		}

		bool? RouteDlc
		{
			get;
			set;
		}

		SignalSendType? SendType
		{
			get;
			set;
		}

		ISignalIPdu SourceIPdu
		{
			get;
			set;
		}

		ISignalIPdu TargetIPdu
		{
			get;
			set;
		}

		/// <summary>
		/// The four signal lists have getters only, and each has a matching Add method declared
		/// below.
		/// </summary>
		List<ISystemSignal> SourceSignals
		{
			get;
		}

		List<ISystemSignal> SourceExcludeSignals
		{
			get;
		}

		List<ISystemSignal> TargetSignals
		{
			get;
		}

		List<ISystemSignal> TargetExcludeSignals
		{
			get;
		}

		void AddSourceSignal(ISystemSignal sourceSignal);

		void AddSourceExcludeSignal(ISystemSignal sourceExcludeSignal);

		void AddTargetSignal(ISystemSignal targetSignal);

		void AddTargetExcludeSignal(ISystemSignal targetExcludeSignal);
	}
}
