/*
 * Adds nothing to TpNode, so ECU registration still forwards only to the physical TP address and
 * not to the functional one.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class FlexRayTpNode : TpNode, IFlexRayTpNode
	{
		public FlexRayTpNode( PhysicalChannel parent, String package, String shortName, String desc, ITpAddress tpAddress, ITpAddress tpAddressFunc )
			: base( parent, package, shortName, desc, tpAddress, tpAddressFunc )
		{
		}
	}
}
