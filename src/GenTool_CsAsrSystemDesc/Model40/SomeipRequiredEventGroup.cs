/*
 * Links a SOME/IP required event group, which has a package and short name but no description, to
 * the event group it refers to; that reference is set once in the constructor and only read
 * afterwards.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>SOME/IP required event group</summary>
	internal class SomeipRequiredEventGroup : Referrable, ISomeipRequiredEventGroup
	{
		private ISomeipEventGroup eventGroup;

		public SomeipRequiredEventGroup(string package,
		                                string shortName, ISomeipEventGroup eventGroup) : 
		                                base(package, shortName)
		{
			this.eventGroup = eventGroup;
		}
		public ISomeipEventGroup EventGroup { get { return eventGroup; } }
	}
#pragma warning restore 1591
}
