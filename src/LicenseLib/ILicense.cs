using System;

namespace com.vector.licenselib
{
    public interface ILicenseInfo
    {
        string SubProjectNumber { get; }
        string DeliveryNumber { get; }
        string SipNumber { get; }
        string CustomerName { get; }
        string CustomerProgramName { get; }
        string OrderedDerivative { get; }
        string SupportEmail { get; }
        string RestrictionInformation { get; }
        string ExpiryDate { get; }
        bool ShowBetaDisclaimer { get; }
    }

    public interface ILicenseModel
    {
        ILicenseParams LicenseParams { get; }
        ILicenseInfo LicenseInfo { get; }
        void InitLicense(Uri licenseFileUri);
        Boolean Expired { get; }
    }

    public interface ILicenseParams
    {
        /// <summary>
        /// Checks if a license contains a license param tag, which 
        /// specifies a certain custom value for a tool consumer.
        /// </summary>
        /// <param name="consumer">The tool ID/internal license name.</param>
        /// <param name="key">license param name.</param>
        /// <param name="value">license param value.</param>
        bool testValue(string consumer, string key, string value);
    }    
}
