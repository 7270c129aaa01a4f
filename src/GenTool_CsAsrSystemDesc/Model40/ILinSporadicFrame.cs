/*
 * Declares a LIN sporadic frame that collects the unconditional frames it substitutes, one
 * AddSubstitutedFrame call at a time.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinSporadicFrame

    public interface ILinSporadicFrame : ILinFrame
    {
        void AddSubstitutedFrame(ILinUnconditionalFrame substitutedFrame);

        List<ILinUnconditionalFrame> SubstitutedFrames { get; }
    }

    #endregion ILinSporadicFrame
}
