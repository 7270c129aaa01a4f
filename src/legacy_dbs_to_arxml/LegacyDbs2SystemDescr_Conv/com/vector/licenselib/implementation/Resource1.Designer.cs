using System.Resources;

namespace com.vector.licenselib.implementation
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resource1
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (null == resourceMan)
                {
                    resourceMan = new ResourceManager("com.vector.licenselib.implementation.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   The signatory's RSA public key as &lt;RSAKeyValue&gt; XML.
        /// </summary>
        internal static string PublicKey
        {
            get { return ResourceManager.GetString("PublicKey"); }
        }
    }
}
