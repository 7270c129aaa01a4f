/*
 * Exposes a constant whose value is a signed 64-bit integer.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IIntegerLiteral : IValueSpecification, IIdentifiable, IExtractable
	{
		Int64 Value { get; }
	}
}
