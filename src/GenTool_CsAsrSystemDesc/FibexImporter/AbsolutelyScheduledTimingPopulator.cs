/*
 * Fills one absolutely scheduled timing, which the constructor creates on the given frame
 * triggering, from the child elements of its XML element. GetDataPopulator hands DESC to a
 * DescPopulator and hands SLOT-ID, BASE-CYCLE and CYCLE-REPETITION to LongValuePopulators, each
 * bound to a static PropertyInfo shared by all instances.
 */
#region
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;
#endregion

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class AbsolutelyScheduledTimingPopulator : ElementPopulator
	{
		#region Constants

		private const string BASE_CYCLE = "BASE-CYCLE";

		private const string CYCLE_REPETITION = "CYCLE-REPETITION";

		private const string DESC = "DESC";

		private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";

		private const string SLOT_ID = "SLOT-ID";

		#endregion

		/// <summary>
		/// Looked up by reflection in the first constructor call, from that first timing's runtime
		/// type, and reused by every later instance.
		/// </summary>
		private static PropertyInfo PROP_BASE_CYCLE;

		private static PropertyInfo PROP_CYCLE_REPETITION;

		private static PropertyInfo PROP_SLOT_ID;

		private readonly IAbsolutelyScheduledTiming currentAbsolutelyScheduledTiming;

                public AbsolutelyScheduledTimingPopulator(IFrameTriggering currentFrameTriggering)
		{
			currentAbsolutelyScheduledTiming = currentFrameTriggering.CreateAbsolutelyScheduledTiming();
			// PROP_BASE_CYCLE being set stands for all three lookups, because they are assigned
			// together below.
			if ( PROP_BASE_CYCLE != null )
			{
				return;
			}

			PROP_BASE_CYCLE = currentAbsolutelyScheduledTiming.GetType()
				.GetProperty("BaseCycle");
			PROP_CYCLE_REPETITION = currentAbsolutelyScheduledTiming.GetType()
				.GetProperty("CycleRepetition");
			PROP_SLOT_ID = currentAbsolutelyScheduledTiming.GetType()
				.GetProperty("SlotID");
		}

                #region Methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if ( currentAbsolutelyScheduledTiming == null )
			{
				return null;
			}

			if ( element == DESC )
			{
				return new DescPopulator(currentAbsolutelyScheduledTiming);
			}

			if ( element == SLOT_ID )
			{
				return new LongValuePopulator(currentAbsolutelyScheduledTiming, PROP_SLOT_ID);
			}

			if ( element == BASE_CYCLE )
			{
				return new LongValuePopulator(currentAbsolutelyScheduledTiming, PROP_BASE_CYCLE);
			}

			if ( element == CYCLE_REPETITION )
			{
				return new LongValuePopulator(currentAbsolutelyScheduledTiming, PROP_CYCLE_REPETITION);
			}

			// Manufacturer extensions get no populator, so they never fall through to the base
			// handling.
			if ( element == MANUFACTURER_EXTENSION )
			{
				return null;
			}

			return base.GetDataPopulator(element);
		}

		#endregion
	}
}
