/*
 * A named group of events and fields belonging to a service interface, with an optional service
 * identifier.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IEventGroup : INamedElement
	{
		/// <summary>
		/// Parent is settable here, unlike in IEvent and IField, so a group can be attached to its
		/// interface after it is made.
		/// </summary>
		IServiceInterface Parent
		{
			get;
			set;
		}

		System.Nullable<Int64> ServiceIdentifier
		{
			get;
			set;
		}

		void AddEvent(IEvent event_);

		List<IEvent> Events
		{
			get;
		}

		void AddField(IField field);

		List<IField> Fields
		{
			get;
		}

	}
}
