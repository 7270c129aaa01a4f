/*
 * Maps element names of the version info file onto writes into a shared data object. For container
 * elements the root populator returns itself, so their children are resolved with the same
 * mapping, and for each value element it returns a new leaf populator. Any other name yields null,
 * and the manager then ignores that whole subtree. Leaf populators keep the base GetDataPopulator,
 * so elements nested inside a value element are ignored. Names are compared exactly, case
 * included.
 */
namespace Vector.VersionInfoLib
{
  class VersionInfoPopulator : DataPopulator
  {
    private const string CBD = "CBD";
    private const string LICENSE_OVERVIEW = "LicenseOverview";
    private const string LICENSE_RESTRICTION = "LicenseRestriction";
    private const string PES_SAP_LICENSE_INFO = "PES_SAP_LicenseInfo";
    private const string PROPERTIES = "Properties";
    private const string RELEASE = "Release";
    private const string RESTRICTION_TEXT = "RestrictionText";
    private const string SLP = "SLP";

    private readonly VersionInfoData versionInfoData;

    #region (Ctor)

    public VersionInfoPopulator(VersionInfoData versionInfoData)
    {
      this.versionInfoData = versionInfoData;
    }

    #endregion

    #region DataPopulator Members

    public override DataPopulator GetDataPopulator(string element)
    {
      // Properties, PES_SAP_LicenseInfo, LicenseOverview and LicenseRestriction are only
      // containers; text directly inside them reaches this populator's ElementValue, which the
      // base discards.
      if (element == PROPERTIES)
      {
        return this;
      }
      if (element == CBD)
      {
        return new CBDPopulator(this.versionInfoData);
      }
      if (element == RELEASE)
      {
        return new ReleasePopulator(this.versionInfoData);
      }
      if (element == SLP)
      {
        return new SLPPopulator(this.versionInfoData);
      }
      if (element == PES_SAP_LICENSE_INFO)
      {
        return this;
      }
      if (element == LICENSE_OVERVIEW)
      {
        return this;
      }
      if (element == LICENSE_RESTRICTION)
      {
        return this;
      }
      // A new populator is created for each RestrictionText element, and each one adds its text to
      // the list.
      if (element == RESTRICTION_TEXT)
      {
        return new LicenseRestrictionPopulator(this.versionInfoData);
      }

      return base.GetDataPopulator(element);
    }

    /// <summary>
    /// Attribute values on any element handled by this populator are discarded.
    /// </summary>
    public override string AttributeValue
    {
      set
      {
      }
    }

    #endregion

    #region (Additional) DataPopulators

    #region CBDPopulator

    class CBDPopulator : DataPopulator
    {
      readonly VersionInfoData versionInfoData;

      #region (Ctor)

      public CBDPopulator(VersionInfoData versionInfoData)
      {
        this.versionInfoData = versionInfoData;
      }

      #endregion

      #region DataPopulator Members

      public override string ElementValue
      {
        set
        {
          // The reader calls this setter for every text node, so text split by a comment or a
          // child element leaves only the last piece.
          versionInfoData.CBD = value;
        }
      }

      #endregion
    }

    #endregion

    #region ReleasePopulator

    class ReleasePopulator : DataPopulator
    {
      readonly VersionInfoData versionInfoData;

      #region (Ctor)

      public ReleasePopulator(VersionInfoData versionInfoData)
      {
        this.versionInfoData = versionInfoData;
      }

      #endregion

      #region DataPopulator Members

      public override string ElementValue
      {
        set
        {
          versionInfoData.Release = value;
        }
      }

      #endregion
    }

    #endregion

    #region SLPPopulator

    class SLPPopulator : DataPopulator
    {
      readonly VersionInfoData versionInfoData;

      #region (Ctor)

      public SLPPopulator(VersionInfoData versionInfoData)
      {
        this.versionInfoData = versionInfoData;
      }

      #endregion

      #region DataPopulator Members

      public override string ElementValue
      {
        set
        {
          versionInfoData.SLP = value;
        }
      }

      #endregion
    }

    #endregion

    #region LicenseRestrictionPopulator

    class LicenseRestrictionPopulator : DataPopulator
    {
      readonly VersionInfoData versionInfoData;

      #region (Ctor)

      public LicenseRestrictionPopulator(VersionInfoData versionInfoData)
      {
        this.versionInfoData = versionInfoData;
      }

      #endregion

      #region DataPopulator Members

      public override string ElementValue
      {
        set
        {
          // Appends rather than replaces, so each text node inside RestrictionText, and each
          // RestrictionText element, adds one entry.
          versionInfoData.LicenseRestriction.Add(value);
        }
      }

      #endregion
    }

    #endregion
    #endregion
  }
}
