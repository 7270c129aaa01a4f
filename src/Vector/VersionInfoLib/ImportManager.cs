/*
 * Single shared instance that builds import commands. Each call gets a fresh populator manager, so
 * nesting state never carries over between imports, while the passed data object is filled in
 * place.
 */
namespace Vector.VersionInfoLib
{
  sealed class ImportManager
  {
    private ImportManager()
    {
    }

    public IImportCommand GetVersionInfoImportCommand(string versionInfoFile, VersionInfoData versionInfoData)
    {
      DataPopulatorManager dataPopulatorManager = new DataPopulatorManager(versionInfoData);
      return (new VersionInfoImportCommand(versionInfoFile, dataPopulatorManager));
    }

    #region Singleton Members

    private static readonly ImportManager instance = new ImportManager();

    public static ImportManager Instance
    {
      get
      {
        return instance;
      }
    }

    #endregion Singleton Members
  }
}
