/*
 * Runs one import of a version info file through the XML reader. Only XmlException is caught: it
 * prints an error line and returns false, and other exceptions propagate. Values read before the
 * failure stay in the data object.
 */
using System;
using System.Xml;

namespace Vector.VersionInfoLib
{
  class VersionInfoImportCommand : IImportCommand
  {
    readonly string versionInfoFile;
    readonly DataPopulatorManager dataPopulatorManager;

    #region (Ctor)

    public VersionInfoImportCommand(string versionInfoFile, DataPopulatorManager dataPopulatorManager)
    {
      this.versionInfoFile = versionInfoFile;
      this.dataPopulatorManager = dataPopulatorManager;
    }

    #endregion

    #region IImportCommand Members

    public bool Execute()
    {
      XmlVersionInfoReader vir = new XmlVersionInfoReader(this.versionInfoFile);
      try
      {
        vir.ReadElements(this.dataPopulatorManager);
        return true;
      }
      catch (XmlException)
      {
        Console.WriteLine("[error] Cannot import {0} file", this.versionInfoFile);
        return false;
      }
    }

    #endregion
  }
}
