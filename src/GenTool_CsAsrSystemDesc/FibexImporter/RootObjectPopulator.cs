/*
 * Base for top-level object populators, holding the SystemManager through which subclasses fetch
 * the object named by an ID.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal abstract class RootObjectPopulator : ObjectPopulator
    {
        protected readonly SystemManager systemManager;

        public RootObjectPopulator(SystemManager systemManager)
        {
            this.systemManager = systemManager;
        }
    }
}
