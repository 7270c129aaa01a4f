namespace com.vector.licenselib.implementation
{
	///<summary>
	///<para>Verifies that the license data is not corrupted and comes from a signatory.</para>
	///</summary>
	public interface ILicenseSignatureCheck
	{
		/// <summary>
		/// Message that should be checked against the signature.
		/// </summary>
		string SignedMessage { get; set; }

		/// <summary>
		/// Verify
		/// </summary>
		/// <returns>
		/// Gets true if the verification succeeded, else false.
		/// </returns>
		bool IsSignatureValid { get; }
	}
}
