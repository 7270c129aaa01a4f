/*
 * Places a PDU on a channel and owns its timing specs. Cyclic, event-controlled and
 * request-controlled timings are each made by their Create method and listed; unlike
 * IFrameTriggering, there is no absolutely scheduled kind.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IPduTriggering : IElement
	{
		IChannel Parent
		{
			get;
			set;
		}

		IPdu Pdu
		{
			get;
			set;
		}

		ICyclicTiming CreateCyclicTiming();

		List<ICyclicTiming> CyclicTimings
		{
			get;
		}

		IEventControlledTiming CreateEventControlledTiming();

		List<IEventControlledTiming> EventControlledTimings
		{
			get;
		}

		IRequestControlledTiming CreateRequestControlledTiming();

		List<IRequestControlledTiming> RequestControlledTimings
		{
			get;
		}
	}
}
