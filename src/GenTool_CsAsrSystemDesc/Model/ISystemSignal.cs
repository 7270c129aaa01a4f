/*
 * Describes a system signal by its data type, initial value and length, with settable multiplexor
 * and PDU gap flags. It lists the signal groups added to it, while ISystemSignalGroup keeps the
 * other direction through its own Add method.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISystemSignal : IAbstractSignal, IIdentifiable, IExtractable
	{
		IPrimitiveType DataType { get; }
		IValueSpecification InitValue { get; }
		Int64 Length { get; }
		bool IsMultiplexorSignal { get; set; }
		bool IsPduGapSignal { get; set; }
		void AddSystemSignalGroup(ISystemSignalGroup systemSignalGroup);
		bool ContainsSystemSignalGroup(ISystemSignalGroup systemSignalGroup);
		List<ISystemSignalGroup> SystemSignalGroups { get; }
	}
}
