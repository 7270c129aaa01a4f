/*
 * Places a frame, or a sub-frame of it, on a channel under an optional identifier. It owns that
 * placement's timing specs: cyclic, event-controlled, request-controlled and absolutely scheduled.
 * Each kind is made by its Create method and collected in the matching list.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IFrameTriggering : IElement
	{
		IChannel Parent
		{
			get;
		}

		System.Nullable<Int64> Identifier
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so null leaves the addressing mode unset rather than false.
		/// </summary>
		System.Nullable<bool> ExtendedAddressing
		{
			get;
			set;
		}

		IFrame Frame
		{
			get;
			set;
		}

		ISubFrame SubFrame
		{
			get;
			set;
		}

		/// <summary>
		/// Read-only text id of this frame placement.
		/// </summary>
		string FrameInstID
		{
			get;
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

		IAbsolutelyScheduledTiming CreateAbsolutelyScheduledTiming();

		List<IAbsolutelyScheduledTiming> AbsolutelyScheduledTimings
		{
			get;
		}
	}
}
