/*
 * Represents a LIN frame triggering with its checksum type, identifier, slave data and five kinds
 * of schedule-table entry. Each Create method keys its entry by schedule-table short name and
 * position, keeps only the first entry per key and returns null for a repeat; the matching list
 * property copies that kind's entries out in key order. The five kinds live in separate
 * dictionaries, so one table position can hold one entry of each kind without a conflict.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model {
    internal class LinFrameTriggering : FrameTriggering, ILinFrameTriggering {
        /// <summary>
        /// Always overwritten by the constructor, so null here means the caller gave no checksum
        /// type.
        /// </summary>
        private readonly LinChecksumType? checksumType = null; // FRAME-TRIGGERING/CHECKSUM-TYPE
        private readonly long identifier;

        /// <summary>
        /// Ordered by its long key; no method in this class adds to it, so it is filled only
        /// through the SlaveData property.
        /// </summary>
        private readonly SortedDictionary<long, SlaveData> slaveData =
            new SortedDictionary<long, SlaveData>(); // LIN-FRAME/SLAVE/SLAVE-DATA

        // LIN-SCHEDULE-TABLE/RELATIVELY-SCHEDULED-TIMING
        private readonly SortedDictionary<string, RelativelyScheduledTiming> allRelativelyScheduledTimings =
            new SortedDictionary<string, RelativelyScheduledTiming>();

        // LIN-SCHEDULE-TABLE/ASSIGN-FRAME-ID-TIMING
        private readonly SortedDictionary<string, AssignFrameIdTiming> allAssignFrameIdTimings =
            new SortedDictionary<string, AssignFrameIdTiming>();

        // LIN-SCHEDULE-TABLE/UNASSIGN-FRAME-ID-TIMING
        private readonly SortedDictionary<string, UnassignFrameIdTiming> allUnassignFrameIdTimings =
            new SortedDictionary<string, UnassignFrameIdTiming>();

        // LIN-SCHEDULE-TABLE/ASSIGN-NAD-TIMING
        private readonly SortedDictionary<string, AssignNadTiming> allAssignNadTimings =
            new SortedDictionary<string, AssignNadTiming>();

        // LIN-SCHEDULE-TABLE/DATA-TIMING
        private readonly SortedDictionary<string, DataTiming> allDataTimings = new SortedDictionary<string, DataTiming>();

        public LinFrameTriggering(PhysicalChannel parent, string package, string shortName, string desc, IFrame frame,
            LinChecksumType? checksumType, long identifier)
            : base(parent, package, shortName, desc, frame) {
            this.checksumType = checksumType;
            this.identifier = identifier;
        }

        public LinChecksumType? ChecksumType {
            get { return checksumType; }
        }

        public long Identifier {
            get { return identifier; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers add and remove slave data directly
        /// on this triggering.
        /// </summary>
        public SortedDictionary<long, SlaveData> SlaveData {
            get { return slaveData; }
        }

        /// <summary>
        /// Needs a non-null scheduleTable, because its ShortName is read to build the key; a null
        /// table throws NullReferenceException before anything is stored.
        /// </summary>
        public IRelativelyScheduledTiming CreateRelativelyScheduledTiming(double delay, long positionInTable,
            ILinScheduleTable scheduleTable) {
            // Example: table "T1" and position 3 give "T1__03". D2 pads to at least two digits, so
            // positions 0 to 99 sort numerically within a table, while position 100 gives
            // "T1__100", which sorts before "T1__20".
            string key = scheduleTable.ShortName + "__" + positionInTable.ToString("D2");
            RelativelyScheduledTiming timing;

            // A repeated key returns null rather than the existing timing, and the new delay is
            // discarded.
            if (allRelativelyScheduledTimings.TryGetValue(key, out timing))
                return null;

            timing = new RelativelyScheduledTiming(delay, positionInTable, scheduleTable);
            allRelativelyScheduledTimings.Add(key, timing);
            return timing;
        }

        /// <summary>
        /// Each read builds a fresh list in key order: by table short name, then by position.
        /// </summary>
        public List<IRelativelyScheduledTiming> RelativelyScheduledTimings {
            get {
                var result = new List<IRelativelyScheduledTiming>();

                foreach (var pair in allRelativelyScheduledTimings)
                    result.Add(pair.Value);

                return result;
            }
        }

        /// <summary>
        /// Uses the same key scheme and duplicate rule as relatively scheduled timings, but the key
        /// is checked only against other assign-frame-id entries.
        /// </summary>
        public IAssignFrameIdTiming CreateAssignFrameIdTiming(double delay, long positionInTable,
            ILinScheduleTable scheduleTable, ICommunicationController assignedController,
            ILinFrameTriggering assignedFrameTriggering) {
            string key = scheduleTable.ShortName + "__" + positionInTable.ToString("D2");
            AssignFrameIdTiming timing;

            if (allAssignFrameIdTimings.TryGetValue(key, out timing))
                return null;

            timing = new AssignFrameIdTiming(delay, positionInTable, scheduleTable, assignedController,
                assignedFrameTriggering);
            allAssignFrameIdTimings.Add(key, timing);
            return timing;
        }

        public List<IAssignFrameIdTiming> AssignFrameIdTimings {
            get {
                var result = new List<IAssignFrameIdTiming>();

                foreach (var pair in allAssignFrameIdTimings)
                    result.Add(pair.Value);

                return result;
            }
        }

        /// <summary>
        /// Keyed only by table and position; the controller and frame triggering play no part in
        /// detecting a duplicate.
        /// </summary>
        public IUnassignFrameIdTiming CreateUnassignFrameIdTiming(double delay, long positionInTable,
            ILinScheduleTable scheduleTable, ICommunicationController assignedController,
            ILinFrameTriggering unassignedFrameTriggering) {
            string key = scheduleTable.ShortName + "__" + positionInTable.ToString("D2");
            UnassignFrameIdTiming timing;

            if (allUnassignFrameIdTimings.TryGetValue(key, out timing))
                return null;

            timing = new UnassignFrameIdTiming(delay, positionInTable, scheduleTable, assignedController,
                unassignedFrameTriggering);
            allUnassignFrameIdTimings.Add(key, timing);
            return timing;
        }

        public List<IUnassignFrameIdTiming> UnassignFrameIdTimings {
            get {
                var result = new List<IUnassignFrameIdTiming>();

                foreach (var pair in allUnassignFrameIdTimings)
                    result.Add(pair.Value);

                return result;
            }
        }

        /// <summary>
        /// Only table and position form the key, so a second NAD assignment at the same position
        /// returns null even when newNad differs.
        /// </summary>
        public IAssignNadTiming CreateAssignNadTiming(double delay, long positionInTable, ILinScheduleTable scheduleTable,
            ICommunicationController assignedController, long newNad) {
            string key = scheduleTable.ShortName + "__" + positionInTable.ToString("D2");
            AssignNadTiming timing;

            if (allAssignNadTimings.TryGetValue(key, out timing))
                return null;

            timing = new AssignNadTiming(delay, positionInTable, scheduleTable, assignedController, newNad);
            allAssignNadTimings.Add(key, timing);
            return timing;
        }

        public List<IAssignNadTiming> AssignNadTimings {
            get {
                var result = new List<IAssignNadTiming>();

                foreach (var pair in allAssignNadTimings)
                    result.Add(pair.Value);

                return result;
            }
        }

        /// <summary>
        /// Delay and freeFormat play no part in the key, so two calls that differ only in
        /// freeFormat at the same table position keep just the first.
        /// </summary>
        public IDataTiming CreateDataTiming(double delay, long positionInTable, ILinScheduleTable scheduleTable,
            long[] freeFormat) {
            string key = scheduleTable.ShortName + "__" + positionInTable.ToString("D2");
            DataTiming timing;

            if (allDataTimings.TryGetValue(key, out timing))
                return null;

            timing = new DataTiming(delay, positionInTable, scheduleTable, freeFormat);
            allDataTimings.Add(key, timing);
            return timing;
        }

        public List<IDataTiming> DataTimings {
            get {
                var result = new List<IDataTiming>();

                foreach (var pair in allDataTimings)
                    result.Add(pair.Value);

                return result;
            }
        }
    }
}
