/*
 * A single shared instance turns a source file path and a SystemManager into a FIBEX import
 * command.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    public sealed class ImportManager
    {
        private ImportManager()
        {
        }

        public IImportCommand GetFibexImportCommand(String sourceFile, SystemManager systemManager)
        {
            // Each call builds its own DataPopulatorManager over the given SystemManager, so
            // separate commands do not share a manager.
            DataPopulatorManager dpm = new DataPopulatorManager(systemManager);
            return new FibexImportCommand(sourceFile, dpm);
        }

        /// <summary>
        /// The instance is created by the static field initializer, and the private constructor
        /// keeps other code from making more.
        /// </summary>
        private static readonly ImportManager instance = new ImportManager();

        public static ImportManager Instance
        {
            get { return ImportManager.instance; }
        }

    }
}
