using System.Resources;

namespace Vector.VersionInfoLib.Properties
{
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  internal class Resources
  {
    private static ResourceManager resourceMan;

    internal static ResourceManager ResourceManager
    {
      get
      {
        if (null == resourceMan)
        {
          resourceMan = new ResourceManager("Vector.VersionInfoLib.Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    internal static string LicenseInfoMissing
    {
      get { return ResourceManager.GetString("LicenseInfoMissing"); }
    }

    internal static string LicenseInfoCorrupt
    {
      get { return ResourceManager.GetString("LicenseInfoCorrupt"); }
    }

    internal static string LicenseInfoInvalid
    {
      get { return ResourceManager.GetString("LicenseInfoInvalid"); }
    }

    internal static string LicenseInfoSLP
    {
      get { return ResourceManager.GetString("LicenseInfoSLP"); }
    }

    internal static string LicenseInfoSAP
    {
      get { return ResourceManager.GetString("LicenseInfoSAP"); }
    }

    internal static string ContactInfoValid
    {
      get { return ResourceManager.GetString("ContactInfoValid"); }
    }

    internal static string ContactInfoInvalid
    {
      get { return ResourceManager.GetString("ContactInfoInvalid"); }
    }
  }
}
