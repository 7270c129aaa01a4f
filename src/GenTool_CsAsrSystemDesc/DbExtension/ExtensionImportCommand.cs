/*
 * Imports one extension file by having an XmlExtensionReader read it and pass its elements to the
 * given DataPopulatorManager. Execute returns true when reading completes, and returns false after
 * logging an error with the file name when an XmlException occurs.
 */
using System.Xml;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.DbExtension {

    internal class ExtensionImportCommand : IImportCommand {
        private readonly string extensionFile;
        private readonly DataPopulatorManager dataPopulatorManager;

        public ExtensionImportCommand(string extensionFile, DataPopulatorManager dataPopulatorManager) {
            this.extensionFile = extensionFile;
            this.dataPopulatorManager = dataPopulatorManager;
        }

        public bool Execute() {
            var xmlReader = new XmlExtensionReader(extensionFile);
            try {
                xmlReader.ReadElements(dataPopulatorManager);
                return true;
            } catch (XmlException) {
                VConsole.WriteError("Cannot import Extension file {0}", extensionFile);
                return false;
            }
        }
    }
}
