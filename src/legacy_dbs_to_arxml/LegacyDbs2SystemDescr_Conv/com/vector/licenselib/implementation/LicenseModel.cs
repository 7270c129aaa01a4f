using System;
using System.Collections.Generic;
using System.Linq;
using com.vector.licenselib.exception;
using com.vector.licenselib.model;

namespace com.vector.licenselib.implementation
{
    /// <summary>
    /// Represenation of license content
    /// - consitst of license itself
    /// - LicenseInfo : contains general license information
    /// - License Params : contains all params of the license
    /// </summary>
    public class LicenseModel : ILicenseModel
    {
        private ILicenseLoader licenseLoader;
        private ILicenseExpiredCheck licenseExpiredCheck;
        private ILicenseSignatureCheck licenseSignatureCheck;

        private ILicenseParams  licenseParams;
        private ILicenseInfo licenseInfo;
        
        private bool valid = false;

        /// <summary>
        /// Constructs license models
        /// </summary>
        /// <param name="licLoader">Loader for license file</param>
        /// <param name="licExpChk">Check for license expire</param>
        /// <param name="licSigChk">Check for license signature</param>
        public LicenseModel(ILicenseLoader licLoader, ILicenseExpiredCheck licExpChk, ILicenseSignatureCheck licSigChk) 
        {
            licenseLoader = licLoader;
            licenseExpiredCheck = licExpChk;
            licenseSignatureCheck = licSigChk;
        }

        /// <summary>
        /// Get params of the license
        /// </summary>
        public ILicenseParams LicenseParams
        {
            get
            {
                if (!valid)
                    throw new InvalidLicenseException("No valid license loaded.");
                if (licenseExpiredCheck.Expired)
                    throw new LicenseExpiredException("License has expired.");

                return licenseParams;
            }
        }

        /// <summary>
        /// get information of license file header
        /// </summary>
        public ILicenseInfo LicenseInfo
        {
            get
            {
                if (!valid)
                    throw new InvalidLicenseException("No valid license loaded.");

                return licenseInfo;
            }
        }

        /// <summary>
        /// inits license model with the given license file
        /// </summary>
        /// <param name="licenseFileUri">URI of license file</param>
        /// <exception cref="InvalidLicenseException">Invalid license content</exception>
        public void InitLicense(Uri licenseFileUri)
        {                        
            license licenseModel = null;

            licenseInfo = null;
            licenseParams = null;
            valid = false;            

            //load license file
            licenseLoader.LoadFile(licenseFileUri);

            //check license for validity
            licenseSignatureCheck.SignedMessage = licenseLoader.LicenseFileContent;

            if (!licenseSignatureCheck.IsSignatureValid)
            {
                throw new InvalidLicenseException("License signature is invalid.");
            }

            //check license for expired
            licenseModel = licenseLoader.LicenseModel;

            if (licenseModel == null)
            {
                throw new InvalidLicenseException("License content is empty.");
            }
           
            licenseInfo = new LicenseInfo(licenseModel);
            licenseParams = new LicenseParams(licenseModel);
           
            licenseExpiredCheck.Check(licenseInfo);

            valid = true;
        }

        /// <summary>
        /// Check whether license is expire
        /// </summary>
        public bool Expired
        {
            get
            {
                if (!valid)
                    throw new InvalidLicenseException("No valid license loaded.");
                return licenseExpiredCheck.Expired;
            }
        }                
    }    

    /// <summary>
    /// Container for all params of a license
    /// </summary>
    /// <remarks>
    /// models the following structure:
    /// 
    ///  <paramset consumer="AependGenerator">
    ///     <param key="NumberOfUsers">
    ///         <value>1</value>
    ///     </param>
    ///  </ paramset >
    /// </remarks>
    public class LicenseParams : ILicenseParams
    {
        private Dictionary<string, List<string>> licParams;

        /// <summary>
        /// constructs license params from license content
        /// </summary>
        /// <param name="licenseModel">
        /// </param>
        /// <exception cref="InvalidLicenseException">if some reqired information is missing</exception>
        public LicenseParams(license licenseModel)
        {
            licParams = new Dictionary<string, List<string>>();

            if (licenseModel.paramset != null) {

                foreach (paramset set in licenseModel.paramset)
                {
                    foreach (param parm in set.param)
                    {
                        string key = createKey(set.consumer, parm.key);

                        List<string> values;

                        if (licParams.TryGetValue(key, out values))
                        {
                            values.AddRange(parm.value);
                        }
                        else
                        {
                            values = new List<string>(parm.value);
                            licParams.Add(key, values);
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Test if license parameters have the given key and value
        /// </summary>
        /// <param name="consumer">name of license consumer</param>
        /// <param name="key">name of license parameter</param>
        /// <param name="value">value of the license parameter</param>
        /// <returns>true if a value of license parameter equals the parameter value</returns>
        public bool testValue(string consumer, string key, string value)
        {
            string k = createKey(consumer, key);
            List<string> values;
            if (licParams.TryGetValue(k, out values))
            {
                return values.Contains(value);
            }
            else
            {
                return false;
            }
        }

        private string createKey(string consumer, string key)
        {
            return consumer + "%" + key;
        }
    }

}
