/*
 * A service interface. It has optional service and API version identifiers and an owning package.
 * It also holds its methods, events, fields and event groups, each found by id or listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IServiceInterface : INamedElement
	{
		System.Nullable<Int64> ServiceIdentifier
		{
			get;
			set;
		}

		IPackage Package
		{
			get;
			set;
		}

		/// <summary>
		/// Major and minor versions are separate nullable numbers, so either can be absent.
		/// </summary>
		System.Nullable<Int64> ApiVersionMajor
		{
			get;
			set;
		}

		System.Nullable<Int64> ApiVersionMinor
		{
			get;
			set;
		}

		IMethod GetMethod(string id);

		List<IMethod> Methods
		{
			get;
		}

		IEvent GetEvent(string id);

		List<IEvent> Events
		{
			get;
		}

		IField GetField(string id);

		List<IField> Fields
		{
			get;
		}

		IEventGroup GetEventGroup(string id);

		List<IEventGroup> EventGroups
		{
			get;
		}

	}
}
