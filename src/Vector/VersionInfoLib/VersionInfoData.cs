/*
 * Holds imported values; empty strings and an empty list mark elements the file did not supply.
 */
using System.Collections.Generic;

namespace Vector.VersionInfoLib
{
  class VersionInfoData
  {
    public string CBD = "";
    public string Release = "";
    public string SLP = "";
    public List<string> LicenseRestriction = new List<string>();
  }
}
