/*
 * Maps one partial network cluster identifier to the I-PDU groups and the communication connectors
 * added to it.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IPncMapping : IIdentifiable, IExtractable
	{
		Int64 PncIdentifier { get; }
		void AddPncGroup(IIPduGroup pncGroup);
		List<IIPduGroup> PncGroups { get; }
		void AddPncRequester(ICommunicationConnector pncRequester);
		List<ICommunicationConnector> PncRequesters { get; }
	}
}
