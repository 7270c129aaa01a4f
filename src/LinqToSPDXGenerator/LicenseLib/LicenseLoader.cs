/*
 * Reads license XML text from a file URI and turns it into a license model. LoadFile only stores
 * the raw text. The model is built lazily the first time LicenseModel is read, which calls
 * Deserialize, so the text must be loaded or assigned first. Failures in either step are rethrown
 * as InvalidLicenseException.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using com.vector.licenselib.exception;
using com.vector.licenselib.model;

namespace com.vector.licenselib.implementation
{
  public class LicenseLoader
    : ILicenseLoader
  {
    private license licenseModel;

    /// <see cref="com.vector.licenselib.ILicenseLoader.LicenseModel"/>
    public license LicenseModel
    {
      get
      {
        // A null model triggers parsing, so assigning null forces a re-parse of the current text
        // on the next read.
        if (null == this.licenseModel)
        {
          this.Deserialize();
        }
        return (this.licenseModel);
      }

      set
      {
        this.licenseModel = value;
      }
    }

    public string LicenseFileContent
    {
      get;
      set;
    }

    /// <see cref="com.vector.licenselib.ILicenseLoader.LoadFile"/>
    public void LoadFile(Uri licenseUri
    )
    {
      if (licenseUri == null)
      {
        throw new InvalidLicenseException("Missing license URI.");
      }

      try
      {
        // The URI's LocalPath is opened as a file path, and any open or read failure is wrapped by
        // the catch below.
        FileInfo file = new FileInfo(licenseUri.LocalPath);
        using (FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          using (StreamReader reader = new StreamReader(stream))
          {
            this.LicenseFileContent = reader.ReadToEnd();
            reader.Close();
          }
        }
      }
      catch (Exception ex)
      {
        throw new InvalidLicenseException(string.Format("Loading license file {0} failed.", licenseUri), ex);
      }
    }

    /// <see cref="com.vector.licenselib.ILicenseLoader.Deserialize"/>
    public void Deserialize()
    {
      // Cleared first so that a failed parse leaves the model null instead of keeping an older
      // result.
      this.LicenseModel = null;

      try
      {
        // Null content makes StringReader throw, and that is reported below as invalid XML as
        // well.
        TextReader txtReader = new StringReader(this.LicenseFileContent);
        XmlSerializer deserializer = new XmlSerializer(typeof(license));
        this.LicenseModel = (license)(deserializer.Deserialize(txtReader));
      }
      catch
      {
        // The caught exception is not attached here, unlike in LoadFile, where it is passed as the
        // inner exception.
        throw new InvalidLicenseException(string.Concat("Invalid license XML content."));
      }
    }
  }
}
