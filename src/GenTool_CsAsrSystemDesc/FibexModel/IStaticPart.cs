/*
 * The static part of a multiplexer: segment positions it creates and static PDU instances found by
 * id or listed.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IStaticPart : INamedElement
	{
		ISegmentPosition CreateSegmentPosition();

		List<ISegmentPosition> SegmentPositions
		{
			get;
		}

		IStaticPduInstance GetStaticPduInstance(string id);

		List<IStaticPduInstance> StaticPduInstances
		{
			get;
		}
	}
}
