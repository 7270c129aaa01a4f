/*
 * Flattens a deserialized license model into read-only strings plus a beta-disclaimer flag. The
 * constructor sets every string to empty, then walks the deliveries in order, and any non-null
 * value overwrites an earlier one, so the last delivery that has a value wins. Usage restrictions
 * are joined with newlines, and a later delivery's restrictions replace earlier ones rather than
 * adding to them. With a null model or null deliveries, every string stays empty and the flag
 * stays false.
 */
using System.Text;

using com.vector.licenselib.model;

namespace com.vector.licenselib.implementation
{
  public class LicenseInfo
    : ILicenseInfo
  {
    #region Const|Readonly

    /// <summary>
    /// Placed only between restriction entries, never after the last one.
    /// </summary>
    private const string RESTRICTION_INFO_DELIMITER = "\n";

    #endregion

    #region (Ctor)

    public LicenseInfo(license licenseModel
    )
    {
      // Empty defaults mean callers never see null, even when the model or its deliveries are
      // null.
      SubProjectNumber = "";
      DeliveryNumber = "";
      SipNumber = "";
      CustomerName = "";
      CustomerProgramName = "";
      OrderedDerivative = "";
      RestrictionInformation = "";
      ExpiryDate = "";
      SupportEmail = "";

      if (null != licenseModel && null != licenseModel.deliveries)
      {
        foreach (delivery item in licenseModel.deliveries)
        {
          if (null != item.subprojectnumber)
            SubProjectNumber = item.subprojectnumber;
          if (null != item.deliverynumber)
            DeliveryNumber = item.deliverynumber;
          if (null != item.sipnumber)
            SipNumber = item.sipnumber;
          if (null != item.customername)
            CustomerName = item.customername;
          if (null != item.customerprogramname)
            CustomerProgramName = item.customerprogramname;
          if (null != item.orderedderivative)
            OrderedDerivative = item.orderedderivative;
          if (null != item.expirydate)
            ExpiryDate = item.expirydate;
          if (null != item.supportemail)
            SupportEmail = item.supportemail;
          // Unlike the strings, this is assigned on every iteration without a null check, so the
          // last delivery alone decides the flag.
          ShowBetaDisclaimer = item.showbetadisclaimer;
          if (null != item.usagerestriction)
          {
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < item.usagerestriction.Length; i++)
            {
              strBuilder.Append(item.usagerestriction[i]);
              // Skips the delimiter after the final entry: entries "a" and "b" give "a\nb", a
              // single entry comes back unchanged, and an empty array gives "".
              if (i < (item.usagerestriction.Length - 1))
              {
                strBuilder.Append(RESTRICTION_INFO_DELIMITER);
              }
            }
            // Overwrites any restriction text built from an earlier delivery instead of appending
            // to it.
            RestrictionInformation = strBuilder.ToString();
          }
        }
      }
    }

    #endregion

    #region Implementation of ILicenseInfo

    /// <see cref="ILicenseInfo.SubProjectNumber"/>
    public string SubProjectNumber
    {
      get;
      private set;
    }
    /// <see cref="ILicenseInfo.DeliveryNumber"/>
    public string DeliveryNumber
    {
      get;
      private set;
    }
    /// <see cref="ILicenseInfo.SipNumber"/>
    public string SipNumber
    {
      get;
      private set;
    }

    /// <see cref="ILicenseInfo.CustomerName"/>
    public string CustomerName
    {
      get;
      private set;
    }
    /// <see cref="ILicenseInfo.CustomerProgramName"/>
    public string CustomerProgramName
    {
      get;
      private set;
    }

    /// <see cref="ILicenseInfo.OrderedDerivative"/>
    public string OrderedDerivative
    {
      get;
      private set;
    }

    /// <see cref="ILicenseInfo.SupportEmail"/>
    public string SupportEmail
    {
      get;
      private set;
    }

    /// <see cref="ILicenseInfo.RestrictionInformation"/>
    public string RestrictionInformation
    {
      get;
      private set;
    }

    /// <see cref="ILicenseInfo.ExpiryDate"/>
    public string ExpiryDate
    {
      get;
      private set;
    }
    /// <see cref="ILicenseInfo.ShowBetaDisclaimer"/>
    public bool ShowBetaDisclaimer
    {
      get;
      private set;
    }

    #endregion Implementation of ILicenseInfo    
  }
}
