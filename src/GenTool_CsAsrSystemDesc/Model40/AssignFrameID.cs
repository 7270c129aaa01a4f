using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Schedule table entry associates a LinFrameTriggering to a LinSlave.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class AssignFrameID : LinConfigurationEntry, IAssignFrameID
    {
        /// <summary>
        /// Fixed at construction with no setter, so pointing the entry at another frame triggering
        /// means building a new entry.
        /// </summary>
        private readonly ILinFrameTriggering assignedFrameTriggering;

        /// <summary>
        /// delay and positionInTable go to ScheduleTableEntry, the slave to LinConfigurationEntry;
        /// the triggering is stored as given, null included.
        /// </summary>
        public AssignFrameID(Double delay, Int64 positionInTable, ILinSlave assignedController, ILinFrameTriggering assignedFrameTriggering)
            : base(delay, positionInTable, assignedController)
        {
            this.assignedFrameTriggering = assignedFrameTriggering;
        }

        #region IAssignFrameID Members

        public ILinFrameTriggering AssignedFrameTriggering
        {
            get
            {
                return this.assignedFrameTriggering;
            }
        }

        #endregion
    }
}
