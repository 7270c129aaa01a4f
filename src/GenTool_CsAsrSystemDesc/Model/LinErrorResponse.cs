/*
 * Immutable pairing of a LIN frame triggering with a response error position; both are fixed by
 * the constructor without checks, so a null triggering is stored as is.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    class LinErrorResponse : ILinErrorResponse
    {
        private readonly ILinFrameTriggering frameTriggering;
        private readonly Int64 responseErrorPosition;

        public LinErrorResponse(ILinFrameTriggering frameTriggering, Int64 responseErrorPosition)
        {
            this.frameTriggering = frameTriggering;
            this.responseErrorPosition = responseErrorPosition;
        }

        public ILinFrameTriggering FrameTriggering
        {
            get { return this.frameTriggering; }
        }

        public Int64 ResponseErrorPosition
        {
            get { return this.responseErrorPosition; }
        }
    }
}
