/*
 * Locates and imports the version.info file relative to the entry assembly, fills a static data
 * object, and turns it into license and contact text for display. Until LoadFile has run, the
 * properties give only empty strings and an empty list. Each failure path sets both texts from
 * resources and returns, so the later checks are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Vector.VersionInfoLib.Properties;

namespace Vector.VersionInfoLib
{
  public static class VersionInfo
  {
    #region API

    public static void LoadFile()
    {
      Assembly asm = Assembly.GetEntryAssembly();
      FileInfo fInfo = new FileInfo(asm.Location);
      string binaryPath = fInfo.DirectoryName;
      // The file is expected in a Components folder one directory above the executable's folder;
      // if it is absent there, the path three levels up is tried.
      string vinfoFile = Path.Combine(binaryPath, "..", "Components", "version.info");
      if (!File.Exists(vinfoFile))
      {
        // Testing Purpose
        vinfoFile = Path.Combine(binaryPath, "..", "..", "..", "Components", "version.info");
        if (!File.Exists(vinfoFile))
        {
          licenseInfo = Resources.LicenseInfoMissing;
          contactInfo = Resources.ContactInfoInvalid;
          return;
        }
      }

      ImportManager iManager = ImportManager.Instance;
      IImportCommand iCommand = iManager.GetVersionInfoImportCommand(vinfoFile, versionInfoData);
      if (!iCommand.Execute())
      {
        licenseInfo = Resources.LicenseInfoCorrupt;
        contactInfo = Resources.ContactInfoInvalid;
        return;
      }
      iCommand = null;

      // Checks run in the order CBD, Release, then license kind, and the first empty value names
      // itself in the invalid message; e.g. an empty Release formats LicenseInfoInvalid with
      // "Release".
      if (versionInfoData.CBD == "")
      {
        licenseInfo = String.Format(Resources.LicenseInfoInvalid, "CBD");
        contactInfo = Resources.ContactInfoInvalid;
        return;
      }

      if (versionInfoData.Release == "")
      {
        licenseInfo = String.Format(Resources.LicenseInfoInvalid, "Release");
        contactInfo = Resources.ContactInfoInvalid;
        return;
      }

      // With no restriction entries, the SLP text is chosen, which also requires SLP to be set;
      // otherwise the SAP text is used and SLP is not checked.
      if (versionInfoData.LicenseRestriction.Count == 0)
      {
        if (versionInfoData.SLP == "")
        {
          licenseInfo = String.Format(Resources.LicenseInfoInvalid, "SLP");
          contactInfo = Resources.ContactInfoInvalid;
          return;
        }

        // SLP license
        licenseInfo = String.Format(Resources.LicenseInfoSLP, versionInfoData.CBD, versionInfoData.Release, versionInfoData.SLP);
        contactInfo = Resources.ContactInfoValid;
        return;
      }

      // SAP license
      licenseInfo = String.Format(Resources.LicenseInfoSAP, versionInfoData.CBD, versionInfoData.Release);
      // Each restriction becomes its own line; e.g. entries a and b append "\r\n- a" and then
      // "\r\n- b".
      foreach (var item in versionInfoData.LicenseRestriction)
      {
        licenseInfo += "\r\n- " + item;
      }
      contactInfo = Resources.ContactInfoValid;
    }

    public static string CBD
    {
      get
      {
        return versionInfoData.CBD;
      }
    }

    public static string Release
    {
      get
      {
        return versionInfoData.Release;
      }
    }

    public static string SLP
    {
      get
      {
        return versionInfoData.SLP;
      }
    }

    public static List<string> LicenseRestriction
    {
      get
      {
        return versionInfoData.LicenseRestriction;
      }
    }

    public static string LicenseInfo
    {
      get
      {
        return licenseInfo;
      }
    }

    public static string ContactInfo
    {
      get
      {
        return contactInfo;
      }
    }

    #endregion

    #region Member

    private static readonly VersionInfoData versionInfoData = new VersionInfoData();

    private static string licenseInfo = "";
    private static string contactInfo = "";

    #endregion
  }
}
