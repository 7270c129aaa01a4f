/*
 * Immutable LIN schedule table identified by package and short name. It belongs to a LIN cluster
 * and carries a priority and a run mode. Assignment timing entries refer to it through
 * ILinScheduleTable.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// LIN-SCHEDULE-TABLE
    ///  - type -
    /// </summary>
    internal class LinScheduleTable : Identifiable, ILinScheduleTable
    {
        public LinScheduleTable(
                LinCluster parent,
                String package,
                String shortName,
                String desc,
                long priority,
                RunMode runMode
            )
            : base(package, shortName, desc)
        {
            // The parent is kept as the concrete LinCluster but exposed only as ILinCluster.
            // Priority accepts any long and is not range-checked.
            this.parent = parent;
            this.priority = priority;
            this.runMode = runMode;
        }

        public ILinCluster Parent
        {
            get
            {
                return this.parent;
            }
        }

        public long Priority
        {
            get
            {
                return this.priority;
            }
        }

        public RunMode RunMode
        {
            get
            {
                return this.runMode;
            }
        }

        private readonly LinCluster parent;
        private readonly long priority;
        private readonly RunMode runMode;
    }
}
