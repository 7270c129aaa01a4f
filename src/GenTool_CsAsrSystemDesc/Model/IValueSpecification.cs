/*
 * Base for constant values, each linked to its primitive type.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IValueSpecification : IIdentifiable, IExtractable
	{
		IPrimitiveType Type { get; }
	}
}
