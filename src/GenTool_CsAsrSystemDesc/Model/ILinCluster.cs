/*
 * Models a LIN cluster that creates, looks up by short name and lists the schedule tables it owns.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinCluster : ICommunicationCluster, IIdentifiable, IExtractable
	{
		ILinScheduleTable CreateLinScheduleTable(string shortName, string desc, Int64 priority, RunMode runMode);
		ILinScheduleTable GetLinScheduleTable(string shortName);
		List<ILinScheduleTable> LinScheduleTables { get; }
	}
}
