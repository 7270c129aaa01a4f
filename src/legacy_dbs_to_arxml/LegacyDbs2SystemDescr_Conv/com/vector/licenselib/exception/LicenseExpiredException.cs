/*
 * Thrown by LicenseModel when license params are read after expiry.
 */
using System;

namespace com.vector.licenselib.exception
{
    public class LicenseExpiredException : ApplicationException
    {
        public LicenseExpiredException(string message) : base(message) { }
    }
}
