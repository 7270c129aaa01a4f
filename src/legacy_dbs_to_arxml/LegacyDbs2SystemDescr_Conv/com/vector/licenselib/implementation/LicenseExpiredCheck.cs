using System;
using System.Globalization;

namespace com.vector.licenselib.implementation
{
    public class LicenseExpiredCheck : ILicenseExpiredCheck
    {
        private DateTime referenceDate;

        /// <summary>
        /// constructs a check for license expiration
        /// </summary>
        /// <param name="refDate">reference date for "today"</param>
        public LicenseExpiredCheck(DateTime refDate)
        {
            referenceDate = refDate;
        }

        /// <summary>
        /// is license expired at today?
        /// </summary>
        public bool Expired { get; private set; }

        /// <summary>
        /// check license for expiration
        /// </summary>
        /// <param name="licenseInfo">license info containing expiration date</param>
        public void Check(ILicenseInfo licenseInfo)
        {
            try
            {
                DateTime expiryDate = DateTime.ParseExact(licenseInfo.ExpiryDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                Expired = (expiryDate < referenceDate);
            } 
            catch (Exception)
            {
                Expired = false;  
            }
        }
    }
}
