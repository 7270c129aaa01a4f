using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace com.vector.licenselib.implementation
{
    /// <summary>
    /// Checks signature of message, assuming signature is at the end of file,
    /// embeded in sgnature tags
    /// </summary>
    /// <seealso cref="LicenseParams"/>
    public class LicenseSignatureCheck : ILicenseSignatureCheck
    {
        private string signedMessage;
        private string xmlKey;

        /// <summary>
        /// constructs a license signature checker
        /// </summary>
        public LicenseSignatureCheck()
        {
            xmlKey = Resource1.PublicKey;
        }

        /// <summary>
        /// Get extracted signature of the message
        /// </summary>
        public string Signature
        {
            get;
            private set;
        }
        /// <summary>
        /// Get extracted message of the signed message without signature
        /// </summary>
        public string Message
        {
            get;
            private set;
        }

        /// <summary>
        /// is signature of signed message is vaild?
        /// </summary>
        public bool IsSignatureValid
        {
            get;
            private set;
        }

        /// <summary>
        /// signed message including signature, signature must be located at the end
        /// of message, encoded within signature tags
        /// </summary>
        public string SignedMessage 
        {
            get 
            {
                return signedMessage;
            }
            set 
            {
                signedMessage = value;                
                Verify(signedMessage);
            }
        }

        /// <summary>
        /// verifies the given message
        /// </summary>
        /// <param name="signedMessage">message, expected </param>
        private void Verify(string signedMessage)
        {
            IsSignatureValid = false;

            if (FindSignature())
            {
                IsSignatureValid = VerifySignature();
            }
        }
       
        /// <summary>
        /// Converts a byte array to its hex string representation
        /// </summary>
        /// <param name="data">bytes</param>
        /// <returns>hex string representation of bytes</returns>
        public static string ConvertByteArrayToHexString(byte[] data)
        {
            StringBuilder hex = new StringBuilder(data.Length * 2);

            for (int i = 0; i < data.Length; i++)
            {
                hex.Append(data[i].ToString("X2"));
            }

            return hex.ToString();
        }

        /// <summary>
        /// Converts a hex string representation to byte array
        /// </summary>
        /// <param name="hexString">hex string representation of bytes</param>
        /// <returns>bytes, or empty byte array if the given string is an invalid hex string</returns>
        public static byte[] ConvertHexStringToByteArray(String hexString)
        {
            try
            {
                int NumberChars = hexString.Length;
                byte[] bytes = new byte[NumberChars / 2];
                for (int i = 0; i < NumberChars; i += 2)
                {
                    string byteString = hexString.Substring(i, 2);
                    bytes[i / 2] = Convert.ToByte(byteString, 16);

                }
                return bytes;
            }
            catch (Exception)
            {
                return new Byte[0];
            }
        }
        
        private bool FindSignature()
        {
            Regex rgx = new Regex(@"(?<message>.*?)\n*<!--\s*(?<signature>[a-fA-F0-9]*)\s*-->", RegexOptions.Singleline);
            MatchCollection matches = rgx.Matches(signedMessage);
            if (matches.Count == 1)
            {
                foreach (Match match in matches)
                {
                    Message = match.Groups["message"].Value;
                    Signature = match.Groups["signature"].Value;
                }
                return true;
            } else {
                return false;
            }
        }

        private bool VerifySignature()
        {
            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            csp.FromXmlString(xmlKey);

            byte[] text = Encoding.UTF8.GetBytes(Message);
            byte[] signature = ConvertHexStringToByteArray(Signature);

            return csp.VerifyData(text, "SHA512", signature);
        }
    }
}
