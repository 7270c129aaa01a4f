/*
 * A string primitive type with a character encoding, a maximum length and an invalid value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IStringType : IPrimitiveType, IIdentifiable, IExtractable
	{
		String InvalidValue { get; }
		CharacterEncoding Encoding { get; }
		Int64 MaxNumberOfChars { get; }
	}
}
