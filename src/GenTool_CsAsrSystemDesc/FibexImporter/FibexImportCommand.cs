/*
 * Runs one FIBEX file import: Execute reads the file through an XmlFibexReader, which passes its
 * elements to the given DataPopulatorManager, and reports success as a bool.
 */
using System.Xml;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class FibexImportCommand : IImportCommand
   {
      #region Fields

      private readonly string sourceFile;
      private readonly DataPopulatorManager dataPopulatorManager;
      #endregion

      #region Constructors

      public FibexImportCommand(string sourceFile, DataPopulatorManager dataPopulatorManager)
      {
         this.sourceFile = sourceFile;
         this.dataPopulatorManager = dataPopulatorManager;
      }

      #endregion

      #region Public methods

      public bool Execute()
      {
         XmlFibexReader fibexReader = new XmlFibexReader(sourceFile);
         // Only XmlException is caught; it is logged with the file name and turned into false, and
         // any other exception reaches the caller.
         try
         {
            fibexReader.ReadElements(dataPopulatorManager);
            return true;
         }
         catch (XmlException)
         {
            VConsole.WriteError("Cannot import Fibex file {0}", sourceFile);
            return false;
         }
      }
      #endregion
   }
}
