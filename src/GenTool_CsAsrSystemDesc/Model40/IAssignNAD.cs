/*
 * A LIN configuration entry that assigns a new NAD.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAssignNAD : ILinConfigurationEntry, IScheduleTableEntry, IArObject
	{
		Int64 NewNAD { get; }
	}
}
