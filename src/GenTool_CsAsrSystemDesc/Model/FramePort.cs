/*
 * Frame-level port type that passes its parent connector, names and direction unchanged to
 * CommConnectorPort.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class FramePort : CommConnectorPort, IFramePort
	{
		public FramePort( CommunicationConnector parent, String package, String shortName, String desc, CommunicationDirection direction )
			: base( parent, package, shortName, desc, direction )
		{
		}
	}
}
