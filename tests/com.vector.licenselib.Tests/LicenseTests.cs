/*
 * Tests the licence library in two parts. Licence files loaded through the factory's shared model
 * must be refused, and afterwards the model must refuse to give licence information. The expiry
 * check is tested on a licence built in code, with the current date fixed.
 */
using System;
using System.IO;
using com.vector.licenselib;
using com.vector.licenselib.exception;
using com.vector.licenselib.implementation;
using com.vector.licenselib.model;
using Xunit;

public class LicenseTests
{
  static Uri Data(string file)
  {
    return new Uri(Path.Combine(AppContext.BaseDirectory, file));
  }

  // No public key is shipped, so a signed licence fails verification like an unsigned one.
  [Theory]
  [InlineData("licence.lic")]
  [InlineData("unsigned.lic")]
  public void LicenceWhoseSignatureDoesNotVerifyIsRefused(string file)
  {
    ILicenseModel model = LicenseFactory.Instance;
    // Any exception type from InitLicense is accepted. Reading LicenseInfo afterwards must then
    // throw InvalidLicenseException, showing that no licence was kept.
    Assert.ThrowsAny<Exception>(() => model.InitLicense(Data(file)));
    Assert.Throws<InvalidLicenseException>(() => model.LicenseInfo);
  }

  [Theory]
  [InlineData("2020-06-29", true)]
  [InlineData("2020-06-30", false)]
  public void ExpiryDateBeforeTodayCountsAsExpired(string expiryDate, bool expired)
  {
    license licence = new license { deliveries = new[] { new delivery { expirydate = expiryDate } } };
    // Today is passed to the constructor, so the result does not depend on the clock. An expiry on
    // the day before counts as expired, and an expiry on the same day does not.
    LicenseExpiredCheck check = new LicenseExpiredCheck(new DateTime(2020, 6, 30));
    check.Check(new LicenseInfo(licence));
    Assert.Equal(expired, check.Expired);
  }
}
