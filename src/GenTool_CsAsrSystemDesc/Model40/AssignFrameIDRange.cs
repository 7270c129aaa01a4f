/*
 * A LIN configuration entry that holds a range of frame PIDs, each keyed by its position counted
 * from a start index.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class AssignFrameIDRange : LinConfigurationEntry, IAssignFrameIDRange
    {
        private readonly long startIndex;
        /// <summary>
        /// Keyed by startIndex plus array position, so startIndex 2 with PIDs {10, 11} stores key 2
        /// holding 10 and key 3 holding 11; the getter hands out this dictionary itself, not a
        /// copy.
        /// </summary>
        private readonly SortedDictionary<long, long> framePIDs = new SortedDictionary<long, long>();
        public AssignFrameIDRange(double delay, long positionInTable, ILinSlave assignedController, long[] framePIDs, long startIndex) : base(delay, positionInTable, assignedController)
        {
            for (int i = 0; i < framePIDs.Length; i++)
            {
                this.framePIDs.Add(startIndex + i, framePIDs[i]);
            }
            this.startIndex = startIndex;
        }
        public SortedDictionary<long, long> FramePIDs
        {
            get { return this.framePIDs; }
        }
        public long StartIndex
        {
            get { return this.startIndex; }
        }
    }
}
