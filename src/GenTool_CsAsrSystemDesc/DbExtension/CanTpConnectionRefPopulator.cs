/*
 * Resolves the text of a CAN TP connection reference into a connection object and stores it on a
 * TP high-level routing. The flag given at construction decides whether it becomes the routing's
 * source or its target.
 */
using GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class CanTpConnectionRefPopulator : DataPopulator
    {
        private readonly ITpHighLevelRouting currentTpHighLevelRouting;

        private readonly ISystemManager systemManager;

        private readonly bool isSourceTpConnectionRef = true;

        public CanTpConnectionRefPopulator(ITpHighLevelRouting currentTpHighLevelRouting, bool isSourceTpConnectionRef,
            ISystemManager systemManager)
        {
            this.currentTpHighLevelRouting = currentTpHighLevelRouting;
            this.isSourceTpConnectionRef = isSourceTpConnectionRef;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // The two conditions exclude each other, so each value causes one lookup. With the
                // flag true the result goes to SourceCanTpConnection, with false to
                // TargetCanTpConnection; a null routing makes the setter do nothing.
                if (currentTpHighLevelRouting != null && isSourceTpConnectionRef)
                {
                    currentTpHighLevelRouting.SourceCanTpConnection =
                        systemManager.GetCanTpConnection(value);
                }

                if (currentTpHighLevelRouting != null && !isSourceTpConnectionRef)
                {
                    currentTpHighLevelRouting.TargetCanTpConnection =
                        systemManager.GetCanTpConnection(value);
                }
            }
        }
    }
}
