/*
 * Tests the version info reader by running its import command directly on test files next to the
 * test binaries, then reading the fields it fills in a data object. The last test goes through the
 * static loader instead and checks the licence and contact text it sets.
 */
using System;
using System.IO;
using Vector.VersionInfoLib;
using Xunit;

public class VersionInfoTests
{
  // VersionInfo.LoadFile looks for the file beside the executable and runs this command on it.
  static bool Import(string file, VersionInfoData data)
  {
    // The path is built from the test binary folder, so the result does not depend on the working
    // directory.
    IImportCommand command = ImportManager.Instance.GetVersionInfoImportCommand(Path.Combine(AppContext.BaseDirectory, file), data);
    return command.Execute();
  }

  [Fact]
  public void VersionInfoFileIsReadIntoCbdReleaseSlpAndRestrictions()
  {
    VersionInfoData data = new VersionInfoData();
    Assert.True(Import("version.info", data));
    Assert.Equal("CBD0900001", data.CBD);
    Assert.Equal("D01", data.Release);
    Assert.Equal("SLP4", data.SLP);
    Assert.Equal(new[] { "Project A only", "No series production" }, data.LicenseRestriction);
  }

  [Fact]
  public void ElementsOutsideTheVersionInfoRootAreIgnored()
  {
    VersionInfoData data = new VersionInfoData();
    Assert.True(Import("foreign.info", data));
    // The import still reports success but fills nothing, so CBD keeps the value a new data object
    // starts with.
    Assert.Equal("", data.CBD);
  }

  [Fact]
  public void MalformedVersionInfoFileFailsTheImport()
  {
    Assert.False(Import("broken.info", new VersionInfoData()));
  }

  // The licence text goes to the console through Console.WriteLine(format): no braces.
  [Fact]
  public void MissingVersionInfoFileGivesTheMissingLicenceText()
  {
    // LoadFile sets static properties, so these asserts read shared state that any other LoadFile
    // call would also change.
    VersionInfo.LoadFile();
    Assert.False(string.IsNullOrEmpty(VersionInfo.LicenseInfo));
    Assert.DoesNotContain("{", VersionInfo.LicenseInfo);
    Assert.False(string.IsNullOrEmpty(VersionInfo.ContactInfo));
  }
}
