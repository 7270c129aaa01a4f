using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A slave.</summary>
	public class SlaveData
	{
		public long ConfiguredNAD;
		public long SupplierID;
		public long FunctionID;
		/// <summary>
		/// Null means the identifier was not given. The three fields above have no such state and
		/// default to 0.
		/// </summary>
		public long? VariantID = null;
		public long? MessageID = null;
	}
	/// <summary>A ScheduleTableEntry of type DATA_DUMP is used to write the data of a slave node.
	/// It contains the length of the response to read, the raw data of the first read response.</summary>
	internal class DataDumpEntry : LinConfigurationEntry, IDataDumpEntry
	{
		private readonly long [] byteValues;

		/// <summary>The constructor for a DataDumpEntry.</summary>
		/// <param name="delay">Delay: S. Precision 2 - 4 decimal places.</param>
		/// <param name="positionInTable">The position in table.</param>
		/// <param name="controller">The LIN NODE that receives this operation. Reference to LIN-SLAVE.</param>
		/// <param name="byteValues">Range: 0x00 to 0xFF, representing an unsigned 8bits number.</param>
		public DataDumpEntry(double delay, long positionInTable, ILinSlave assignedController, long [] byteValues) : 
			        base(delay, positionInTable, assignedController)
		{
			// The array is kept by reference, so later changes by the caller show through
			// ByteValues.
			this.byteValues = byteValues;
		}
		public long [] ByteValues { get { return byteValues; } }
	}
}
