using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// Scheduling Table definition.
	/// </summary>
	internal class LinScheduleTable : Identifiable, ILinScheduleTable
	{
		private readonly LinPhysicalChannel parent;
		private readonly RunMode runMode;

		/// <summary>
		/// Exposed live through SlaveData, so callers add and change entries in this dictionary
		/// directly. No create method here guards its keys.
		/// </summary>
		private readonly SortedDictionary<long, SlaveData> slaveData = new SortedDictionary<long, SlaveData>();

		/// <summary>
		/// all schedule table entries, SortedDictionary.key is the table entry number.
		/// CAUTION: table entry number must monotonically increase by 1.
		/// </summary>
		private readonly SortedDictionary<long, ScheduleTableEntry> allTableEntrys = new SortedDictionary<long, ScheduleTableEntry>();

		/// <summary>
		/// The constructor for a ScheduleTable.
		/// </summary>
		/// <param name="parent">The container (the LinChannel)</param>
		/// <param name="package">Where the schedule table is defined, as semicolon-separated string of package hierachy</param>
		/// <param name="shortName">A short name of the schedule table.</param>
		/// <param name="desc">The comment.</param>
		/// <param name="runMode">How does the schedule table work?</param>
		public LinScheduleTable(LinPhysicalChannel parent, string package, string shortName, 
		                        string desc, RunMode runMode) : 
			         base(package, shortName, desc)
		{
			// Kept as the concrete LinPhysicalChannel but exposed only as ILinPhysicalChannel.
			this.parent = parent;
			// Fixed for the table's lifetime, since RunMode has no setter.
			this.runMode = runMode;
		}

		public ILinPhysicalChannel Parent { get { return this.parent; } }
		public RunMode RunMode { get { return this.runMode; } }

		/// <summary>
		/// Returns the live dictionary, unlike TableEntrys, which returns a copy.
		/// </summary>
		public SortedDictionary<long, SlaveData> SlaveData{ get { return slaveData; } }

		/// <summary>
		/// Create and register an APPLICATION_ENTRY.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="frameTriggering">The id and raw data.</param>
		/// <returns></returns>
		public IApplicationEntry CreateApplicationEntry(double delay, long positionInTable, 
		                                                ILinFrameTriggering frameTriggering)
		{
			// All Create methods share one position space. A position already used by any entry
			// kind makes the call return null and leaves the existing entry in place.
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// Unlike the configuration entries, an application entry has no slave and carries only
			// the frame triggering.
			var applicationEntry = new ApplicationEntry(delay, positionInTable, frameTriggering);
			allTableEntrys.Add(positionInTable, applicationEntry);
			return applicationEntry;
		}
		/// <summary>
		/// Create and register an ASSIGN_FRAME_ID.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN controller that receives this operation.  Reference to LIN-CONTROOLLER</param>
		/// <param name="assignedFrameTriggering">Reference to unconditional lin frame triggering. 'assigned' can be a LIN-FRAME or a LIN-FRAME-TRIGGERING</param>
		/// <returns></returns>
		public IAssignFrameID CreateAssignFrameID(double delay, long positionInTable, 
		                                          ILinSlave assignedController, 
		                                          ILinFrameTriggering assignedFrameTriggering)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// A rejected duplicate creates nothing. Only a free position gets a new entry, added
			// under that position.
			var assignFrameID = new AssignFrameID(delay, positionInTable, assignedController, assignedFrameTriggering);
			allTableEntrys.Add(positionInTable, assignFrameID);
			return assignFrameID;
		}
		/// <summary>
		/// Create and register an ASSIGN_FRAME_ID_RANGE.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN controller that receives this operation.  Reference to LIN-CONTROOLLER</param>
		/// <param name="framePIDs">Reference to UNCONDITIONAL-FRAMEs.</param>
		/// <param name="startIndex">Zero-based start index.</param>
		/// <returns></returns>
		public IAssignFrameIDRange CreateAssignFrameIDRange(double delay, long positionInTable, 
		                                                    ILinSlave assignedController, 
		                                                    long[] framePIDs, long startIndex)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// startIndex is zero-based, as documented. The array and index are passed on together
			// in the order given.
			var assignFrameIDRange = new AssignFrameIDRange(delay, positionInTable, assignedController, framePIDs, startIndex);
			allTableEntrys.Add(positionInTable, assignFrameIDRange);
			return assignFrameIDRange;
		}

		/// <summary>
		/// Create and register an ASSIGN_NAD.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN NODE that receives this operation.  Reference to LIN-SLAVE</param>
		/// <param name="newNAD">The new NAD. Range: 0x02 to 0x7D.</param>
		/// <returns></returns>
		public IAssignNAD CreateAssignNAD(double delay, long positionInTable, 
		                                  ILinSlave assignedController, long newNAD)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// newNAD goes straight to the entry as the given long value.
			var assignNAD = new AssignNAD(delay, positionInTable, assignedController, newNAD);
			allTableEntrys.Add(positionInTable, assignNAD);
			return assignNAD;
		}

		/// <summary>
		/// Create and register an CONDITIONAL_CHANGE_NAD.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN NODE that receives this operation.  Reference to LIN-SLAVE</param>
		/// <param name="id">The selected byte in the data field.</param>
		/// <param name="byte_">The raw id applied on the byte before comparison. Must be an EVEN value.</param>
		/// <param name="mask">The applied mask before comparison. Range: 0x00 to 0xFF, representing an unsigned 8bits number.</param>
		/// <param name="invert">Range: 0x00 to 0xFF, representing an unsigned 8bits number.</param>
		/// <param name="newNAD">The new NAD if the condition succeeds. Range: 0x02 to 0x7D.</param>
		/// <returns></returns>
		public IConditionalChangeNAD CreateConditionalChangeNAD(double delay, long positionInTable,
		                                                        ILinSlave assignedController, long byte_, 
		                                                        long id, long invert, long mask, long newNAD)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// The parameters arrive as byte_, id, invert, mask and are passed on in that same
			// order. All are long, so a swap would still compile; keep the order whenever the
			// constructor signature changes.
			var conditionalChangeNAD = new ConditionalChangeNAD(delay, positionInTable, assignedController, byte_, id, invert, mask, newNAD);
			allTableEntrys.Add(positionInTable, conditionalChangeNAD);
			return conditionalChangeNAD;
		}

		/// <summary>
		/// Create and register an DATA_DUMP.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN NODE that receives this operation.  Reference to LIN-SLAVE</param>
		/// <param name="byteValues">Range: 0x00 to 0xFF, representing an unsigned 8bits number.</param>
		/// <returns></returns>
		public IDataDumpEntry CreateDataDumpEntry(double delay, long positionInTable, 
		                                          ILinSlave assignedController, long[] byteValues)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// Same position rule as the other entry kinds. The byte array reaches the entry
			// exactly as given.
			var dataDumpEntry = new DataDumpEntry(delay, positionInTable, assignedController, byteValues);
			allTableEntrys.Add(positionInTable, dataDumpEntry);
			return dataDumpEntry;
		}

		/// <summary>
		/// Create and register an FREE_FORMAT.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="byteValues">Range: 0x00 to 0xFF, representing an unsigned 8bits number.</param>
		/// <returns></returns>
		public IFreeFormat CreateFreeFormat(double delay, long positionInTable, long[] byteValues)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// The only entry kind created here with neither a slave nor a frame triggering; it
			// holds just the raw bytes.
			var freeFormat = new FreeFormat(delay, positionInTable, byteValues);
			allTableEntrys.Add(positionInTable, freeFormat);
			return freeFormat;
		}
	
	
		/// <summary>
		/// Create and register an SAVE_CONFIGURATION.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN NODE that receives this operation.  Reference to LIN-SLAVE</param>
		/// <returns></returns>
		public ISaveConfigurationEntry CreateSaveConfigurationEntry(double delay, long positionInTable, 
		                                                             ILinSlave assignedController)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			// Needs only the slave, with no payload.
			var saveConfigurationEntry = new SaveConfigurationEntry(delay, positionInTable, assignedController);
			allTableEntrys.Add(positionInTable, saveConfigurationEntry);
			return saveConfigurationEntry;
		}

		/// <summary>
		/// Create and register an UNASSIGN_FRAME_ID.
		/// </summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places</param>
		/// <param name="positionInTable">the position in table.</param>
		/// <param name="controller">The LIN NODE that receives this operation.  Reference to LIN-NODE</param>
		/// <param name="unassignedFrameTriggering">Reference to unconditional lin frame triggering. </param>
		/// <returns></returns>
		public IUnassignFrameID CreateUnassignFrameID(double delay, long positionInTable, 
		                                               ILinSlave assignedController, 
		                                               ILinFrameTriggering unassignedFrameTriggering)
		{
			ScheduleTableEntry scheduleTableEntry;
			if (allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry))
				return null;

			var unassignFrameID = new UnassignFrameID(delay, positionInTable, assignedController, unassignedFrameTriggering);
			allTableEntrys.Add(positionInTable, unassignFrameID);
			return unassignFrameID;
		}

		public IScheduleTableEntry GetTableEntry(long positionInTable)
		{
			// Returns null for an unused position, whatever kind of entry other positions hold.
			ScheduleTableEntry scheduleTableEntry;
			allTableEntrys.TryGetValue(positionInTable, out scheduleTableEntry);
			return scheduleTableEntry;
		}
		
		public List<IScheduleTableEntry> TableEntrys
		{
			get
			{
				// Builds a new list on each read, in ascending position order regardless of
				// creation order. For example, entries created at positions 3, 1 and 2 come back
				// as 1, 2, 3.
				var scheduleTableEntrys = new List<IScheduleTableEntry>();
				foreach(var pair in allTableEntrys)
					scheduleTableEntrys.Add(pair.Value);
				return scheduleTableEntrys;
			}
		}
	}
#pragma warning restore 1591
}
