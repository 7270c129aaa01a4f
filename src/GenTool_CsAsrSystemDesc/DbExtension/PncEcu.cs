/*
 * Holds the PNC settings of one ECU instance: a gateway type and the wake-up CAN ID, extended
 * flag, masks and DLC. Each setting is nullable and stays null until assigned. The class also owns
 * the PNC groups created through it.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class PncEcu : IPncEcu
	{
		private IEcuInstance ecuInstance;
		private PncGatewayType? pncGatewayType = null;
		private long? pncWakeupCanID = null;
		private bool? pncWakeupCanIDExtended = null;
		private ulong? pncWakeupCanIDMask = null;
		private ulong? pncWakeupDataMask = null;
		private long? pncWakeupDlc = null;

		/// <summary>
		/// Filled only by CreatePncGroup; nothing here removes groups.
		/// </summary>
		private readonly List<PncGroup> allPncGroups = new List<PncGroup>();

		// Public methods

		public IEcuInstance EcuInstance
		{
			get { return ecuInstance; }
			set { ecuInstance = value; }
		}

		public PncGatewayType? PncGatewayType
		{
			get { return pncGatewayType; }
			set { pncGatewayType = value; }
		}

		public long? PncWakeupCanID
		{
			get { return pncWakeupCanID; }
			set { pncWakeupCanID = value; }
		}

		public bool? PncWakeupCanIDExtended
		{
			get { return pncWakeupCanIDExtended; }
			set { pncWakeupCanIDExtended = value; }
		}

		public ulong? PncWakeupCanIDMask
		{
			get { return pncWakeupCanIDMask; }
			set { pncWakeupCanIDMask = value; }
		}

		public ulong? PncWakeupDataMask
		{
			get { return pncWakeupDataMask; }
			set { pncWakeupDataMask = value; }
		}

		public long? PncWakeupDlc
		{
			get { return pncWakeupDlc; }
			set { pncWakeupDlc = value; }
		}

		/// <summary>
		/// This is the only way to add a group. The returned object is the stored one, so values
		/// set on it stay with this ECU.
		/// </summary>
		public IPncGroup CreatePncGroup()
		{
			PncGroup pncGroup;

			pncGroup = new PncGroup();
			allPncGroups.Add(pncGroup);

			return pncGroup;
		}

		/// <summary>
		/// Returns a new list on each call, so adding to or removing from it leaves the stored
		/// groups unchanged; the group objects themselves are shared.
		/// </summary>
		public List<IPncGroup> PncGroups
		{
			get
			{
				List<IPncGroup> allPncGroups = new List<IPncGroup>();

				foreach(PncGroup pncGroup in this.allPncGroups)
				{
					allPncGroups.Add(pncGroup);
				}

				return allPncGroups;
			}
		}
	}
}
