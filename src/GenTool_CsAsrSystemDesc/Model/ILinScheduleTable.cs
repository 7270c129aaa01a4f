/*
 * Names a LIN schedule table with its owning cluster, priority and run mode.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinScheduleTable : IIdentifiable
	{
		ILinCluster Parent { get; }
		Int64 Priority { get; }
		RunMode RunMode { get; }
	}
}
