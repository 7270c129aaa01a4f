using com.vector.licenselib;

namespace com.vector.licenselib.implementation
{
    /// <summary>
    /// Checks if the license is expired.
    /// </summary>
    public interface ILicenseExpiredCheck
    {
        bool Expired { get; }
        void Check(ILicenseInfo licenseInfo);
    }
}
