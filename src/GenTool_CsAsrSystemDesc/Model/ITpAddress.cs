/*
 * A numeric transport address owned by one physical channel.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ITpAddress : IIdentifiable, IExtractable
	{
		IPhysicalChannel Parent { get; }
		Int64 TpAddress { get; }
	}
}
