/*
 * A service instance offered by an application endpoint. It has an optional instance id, its
 * service interface, and its TTL. It carries initial-delay, cyclic-announce and query-response
 * timing settings, and the event handlers it creates.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IProvidedServiceInstance : IElement
	{
		IApplicationEndpoint Parent
		{
			get;
			set;
		}

		System.Nullable<Int64> InstanceIdentifier
		{
			get;
			set;
		}

		IServiceInterface ServiceInterface
		{
			get;
			set;
		}

		System.Nullable<Int64> TTL
		{
			get;
			set;
		}

		/// <summary>
		/// Delay values are strings, not numbers, so their units and parsing are left to whoever
		/// reads them.
		/// </summary>
		string InitialDelayMinValue
		{
			get;
			set;
		}

		string InitialDelayMaxValue
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable count; null means no maximum number of repetitions was given.
		/// </summary>
		System.Nullable<Int64> InitialDelayRepetitionsMax
		{
			get;
			set;
		}

		string InitialDelayRepetitionsBaseDelay
		{
			get;
			set;
		}

		string AnnounceCyclicDelay
		{
			get;
			set;
		}

		string QueryResponseDelayMinValue
		{
			get;
			set;
		}

		string QueryResponseDelayMaxValue
		{
			get;
			set;
		}

		/// <summary>
		/// Event handlers are made by the instance itself and then listed.
		/// </summary>
		IEventHandler CreateEventHandler();

		List<IEventHandler> EventHandlers
		{
			get;
		}
	}
}
