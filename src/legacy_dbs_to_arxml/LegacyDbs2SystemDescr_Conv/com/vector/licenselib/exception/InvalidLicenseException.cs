/*
 * Thrown by LicenseModel for a bad signature, empty content, or reads before a valid license
 * loads.
 */
using System;

namespace com.vector.licenselib.exception
{
    public class InvalidLicenseException : ApplicationException
    {
        public InvalidLicenseException(string message) : base(message) { }
        public InvalidLicenseException(string message, Exception cause) : base(message, cause) { }
    }
}
