/*
 * Maps one source system signal in a source I-PDU to a target signal in a target I-PDU, with
 * nullable processing.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISignalMapping
	{
		SignalProcessing? Processing
		{
			get;
			set;
		}

		ISystemSignal SourceSignal
		{
			get;
			set;
		}

		ISystemSignal TargetSignal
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
	}
}
