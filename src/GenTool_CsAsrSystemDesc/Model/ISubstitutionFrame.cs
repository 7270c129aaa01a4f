/*
 * A frame standing in for other frames, which are added one by one, with a sporadic or
 * event-triggered substitution type.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISubstitutionFrame : IFrame, IIdentifiable, IExtractable
	{
		SubstitutionType SubstitutionType { get; }
		void AddSubstitutedFrame(IFrame substitutedFrame);
		List<IFrame> SubstitutedFrames { get; }
	}
}
