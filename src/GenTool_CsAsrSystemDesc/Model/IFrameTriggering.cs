using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > FrameTriggering
	/// </summary>
	public interface IFrameTriggering : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > FrameTriggering > instance ref: ".../physicalChannel/frame-triggering*"
		/// </summary>
		IPhysicalChannel Parent { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > FrameTriggering > instance ref: ".../frame"
		/// </summary>
		IFrame Frame { get; }

		void AddFramePort(IFramePort framePort);
		List<IFramePort> FramePorts { get; }
		void AddIPduTriggering(IIPduTriggering iPduTriggering);
		/// <summary>
		/// Allows a membership check before AddIPduTriggering. No such check is declared for frame
		/// ports.
		/// </summary>
		bool ContainsIPduTriggering(IIPduTriggering iPduTriggering);
		List<IIPduTriggering> IPduTriggerings { get; }
	}
}
