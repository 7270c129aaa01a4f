/*
 * Lazily builds one shared license model from a file loader, a signature check and an expiry
 * check; callers must still call InitLicense on it before its getters stop throwing.
 */
using System;
using com.vector.licenselib.implementation;

namespace com.vector.licenselib
{
    /// <summary>
    /// Singleton Pattern implementation for getting a license model
    /// </summary>
    public sealed class LicenseFactory
    {
        private static volatile ILicenseModel instance;
        private static object syncRoot = new Object();

        private LicenseFactory() { }

        /// <summary>
        /// get instance of model
        /// </summary>
        public static ILicenseModel Instance
        {
            get 
            {
                if (instance == null)
                {
                    lock (syncRoot) 
                    {
                        // Rechecked under the lock so threads that passed the first test create
                        // only one model.
                        if (instance == null)
                        { 
                            // DateTime.Today is read once here, fixing the expiry reference date
                            // to the first access.
                            instance = new LicenseModel(
                                new LicenseLoader(),
                                new LicenseExpiredCheck(DateTime.Today),
                                new LicenseSignatureCheck());
                        }
                    }
                }

                return instance;
            }            
        }        
    }
}
