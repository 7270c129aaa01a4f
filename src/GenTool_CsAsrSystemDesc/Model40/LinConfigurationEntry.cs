using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract superclass for LIN schedule table entries.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal abstract class LinConfigurationEntry : ScheduleTableEntry, ILinConfigurationEntry
    {
        private readonly ILinSlave assignedController;

        /// <summary>
        /// delay and positionInTable are kept by ScheduleTableEntry. The addressed slave is fixed
        /// at construction and stored as given.
        /// </summary>
        protected LinConfigurationEntry(Double delay, Int64 positionInTable, ILinSlave assignedController)
            : base(delay, positionInTable)
        {
            this.assignedController = assignedController;
        }

        #region ILinConfigurationEntry Members

        public ILinSlave AssignedController
        {
            get
            {
                return this.assignedController;
            }
        }

        #endregion
    }
}
