/*
 * An opaque primitive type given by bit count and an invalid value held as a string.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IOpaqueType : IPrimitiveType, IIdentifiable, IExtractable
	{
		string InvalidValue { get; }
		Int64 NumberOfBits { get; }
	}
}
