namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// This meta-class represents a schedule table entry that transmitts or receives a LinUnconditionalFrame (= LinFrameTriggering).
    /// </summary>
    internal class ApplicationEntry : ScheduleTableEntry, IApplicationEntry
    {
        readonly ILinFrameTriggering frameTriggering;

        /// <summary>
        /// The frame triggering is fixed at construction and stored as given; delay and position go
        /// to the base schedule table entry.
        /// </summary>
        public ApplicationEntry(double delay, long positionInTable, ILinFrameTriggering frameTriggering)
            : base(delay, positionInTable)
        {
            this.frameTriggering = frameTriggering;
        }

        public ILinFrameTriggering FrameTriggering
        {
            get
            {
                return frameTriggering;
            }
        }
    }
}
