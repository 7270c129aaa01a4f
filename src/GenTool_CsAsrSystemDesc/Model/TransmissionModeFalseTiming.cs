/*
 * Groups a cyclic timing and an event-controlled timing, both created empty, so each stays
 * non-null until it is reassigned.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	#pragma warning disable 0693

	// ======================================================
	// == TransmissionModeFalseTiming
	// ======================================================
	public class TransmissionModeFalseTiming
	{
		public CyclicTiming CyclicTiming = new CyclicTiming();
		public EventControlledTiming EventControlledTiming = new EventControlledTiming();
	}
}
