using System;
using System.IO;
using com.vector.licenselib;
using com.vector.licenselib.exception;
using com.vector.licenselib.implementation;
using com.vector.licenselib.model;
using Xunit;

public class LicenseTests
{
  const string Consumer = "LegacyDbConverter";
  const string Key = "MDTYPE-A3E21F07-8120-4CAD-8A80-1E3112EB14E4";
  const string Value = "MDVALUE-A974D46A-800F-4D16-92FD-F973C60D8321";

  static Uri Data(string file)
  {
    return new Uri(Path.Combine(AppContext.BaseDirectory, file));
  }

  class AcceptedSignature : ILicenseSignatureCheck
  {
    public string SignedMessage { get; set; }
    public bool IsSignatureValid { get { return true; } }
  }

  // No public key is shipped, so a signed licence fails verification like an unsigned one.
  [Theory]
  [InlineData("licence.lic")]
  [InlineData("unsigned.lic")]
  public void LicenceWhoseSignatureDoesNotVerifyIsRefused(string file)
  {
    ILicenseModel model = LicenseFactory.Instance;
    Assert.ThrowsAny<Exception>(() => model.InitLicense(Data(file)));
    Assert.Throws<InvalidLicenseException>(() => model.LicenseInfo);
  }

  [Fact]
  public void VerifiedLicenceGivesItsParams()
  {
    LicenseModel model = new LicenseModel(new LicenseLoader(), new LicenseExpiredCheck(new DateTime(2020, 6, 1)), new AcceptedSignature());
    model.InitLicense(Data("licence.lic"));
    Assert.False(model.Expired);
    Assert.True(model.LicenseParams.testValue(Consumer, Key, Value));
    Assert.False(model.LicenseParams.testValue(Consumer, Key, "MDVALUE-OTHER"));
  }

  [Fact]
  public void ExpiredLicenceRefusesItsParams()
  {
    LicenseModel model = new LicenseModel(new LicenseLoader(), new LicenseExpiredCheck(new DateTime(2020, 7, 1)), new AcceptedSignature());
    model.InitLicense(Data("licence.lic"));
    Assert.True(model.Expired);
    Assert.Throws<LicenseExpiredException>(() => model.LicenseParams);
  }

  [Theory]
  [InlineData("2020-06-29", true)]
  [InlineData("2020-06-30", false)]
  [InlineData("30.06.2019", false)]
  public void ExpiryDateBeforeTodayCountsAsExpired(string expiryDate, bool expired)
  {
    license licence = new license { deliveries = new[] { new delivery { expirydate = expiryDate } } };
    LicenseExpiredCheck check = new LicenseExpiredCheck(new DateTime(2020, 6, 30));
    check.Check(new LicenseInfo(licence));
    Assert.Equal(expired, check.Expired);
  }
}
