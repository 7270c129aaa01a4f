namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > FrameTriggering > FlexRayFrameTriggering
	/// </summary>
	public interface IFlexRayFrameTriggering : IFrameTriggering, IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > FrameTriggering > FlexRayFrameTriggering > FlexrayCommunicationCycleCounter
		/// </summary>
		IAbsolutelyScheduledTiming CreateAbsolutelyScheduledTiming(long baseCycle, CycleRepetitionType cycleRepetition, long slotID);
		/// <summary>
		/// Counterpart of CreateAbsolutelyScheduledTiming. One triggering can carry several
		/// base-cycle, repetition and slot combinations.
		/// </summary>
		global::System.Collections.Generic.List<IAbsolutelyScheduledTiming> AbsolutelyScheduledTimings { get; }
	}
}
