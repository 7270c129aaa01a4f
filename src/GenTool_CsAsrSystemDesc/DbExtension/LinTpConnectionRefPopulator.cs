/*
 * Resolves a LIN TP connection name through the system manager. It stores the result as the source
 * or target connection of one TP high-level routing, depending on the flag given at construction.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class LinTpConnectionRefPopulator : DataPopulator
	{
		#region --- publics ---

        public LinTpConnectionRefPopulator(ITpHighLevelRouting currentTpHighLevelRouting, bool isSourceTpConnectionRef, ISystemManager systemManager)
		{
            this.currentTpHighLevelRouting = currentTpHighLevelRouting;
			this.isSourceTpConnectionRef = isSourceTpConnectionRef;
            this.systemManager = systemManager;
		}

		public override String ElementValue
		{
		    set 
		    { 
		        // Nothing is assigned when the routing is null. With a routing and the flag false,
		        // only TargetLinTpConnection is set, replacing any earlier value.
		        if (this.currentTpHighLevelRouting != null && this.isSourceTpConnectionRef) 
		        { 
		            this.currentTpHighLevelRouting.SourceLinTpConnection = this.systemManager.GetLinTpConnection(value);
		        } 

		        if (this.currentTpHighLevelRouting != null && !this.isSourceTpConnectionRef) 
		        { 
		            this.currentTpHighLevelRouting.TargetLinTpConnection = this.systemManager.GetLinTpConnection(value);
		        } 
		    }
		}

		#endregion

		#region __ privates __

        private readonly ITpHighLevelRouting currentTpHighLevelRouting;
        private readonly ISystemManager systemManager;
		/// <summary>
		/// The constructor always overwrites this default.
		/// </summary>
		private readonly bool isSourceTpConnectionRef = true;

		#endregion

    }
}
