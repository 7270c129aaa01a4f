/*
 * Lists how a signal's transfer is triggered, with or without change detection and repetition.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum TransferProperty
	{
		Pending,
		Triggered,
		TriggeredOnChange,
		TriggeredWithoutRepetition,
		TriggeredOnChangeWithoutRepetition,
	}
}
