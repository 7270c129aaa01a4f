/*
 * Fills a system signal group that the system manager creates at construction. The
 * SYSTEM-SIGNAL-REFS wrapper returns this populator, so each SYSTEM-SIGNAL-REF child gets a
 * SystemSignalRefPopulator bound to the group. Other elements go to IdentifierPopulator.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class SystemSignalGroupPopulator : IdentifierPopulator
	{
	    #region --- publics ---

        public SystemSignalGroupPopulator(ISystemManager systemManager)
		{
			this.currentSystemSignalGroup = systemManager.CreateSystemSignalGroup();
			this.systemManager = systemManager;
		}

        public override IIdentifiable CurrentIdentifiable
        {
            get { return this.currentSystemSignalGroup; }
            // The setter casts, so assigning an identifiable that is not a system signal group
            // throws InvalidCastException. ShortNamePopulator uses this setter when switching to
            // OriginalIdentifiable.
            set { this.currentSystemSignalGroup = (ISystemSignalGroup)value; }
        }

		public override DataPopulator GetDataPopulator(String element)
		{
		    if (element == SYSTEM_SIGNAL_REFS) 
		    { 
		        return this;
		    } 

		    if (element == SYSTEM_SIGNAL_REF) 
		    { 
		        // The group is captured now. References read after the current group is switched
		        // therefore go to the new group.
		        return new SystemSignalRefPopulator(this.currentSystemSignalGroup, this.systemManager);
		    } 

		    return base.GetDataPopulator(element);
		}

		#endregion

		#region --- privates ---

        private const String SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";
        private const String SYSTEM_SIGNAL_REFS = "SYSTEM-SIGNAL-REFS";

        private ISystemSignalGroup currentSystemSignalGroup;
        private readonly ISystemManager systemManager;

		#endregion
	}
}
