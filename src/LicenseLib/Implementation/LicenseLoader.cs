using System;
using com.vector.licenselib.model;

namespace com.vector.licenselib.implementation
{
	///<summary>
	///<para>Loads and parses a license file.</para>
	///</summary>
	public interface ILicenseLoader
	{
		/// <summary>
		/// Loads the content of a license file.
		/// </summary>
		/// <param name="licenseUri">Location of the license file to be loaded.</param>
		void LoadFile(Uri licenseUri);

		/// <summary>
		/// Deserialized license model object.
		/// </summary>
		license LicenseModel { get; }

		/// <summary>
		/// Content of the loaded license file as a string.
		/// </summary>
		string LicenseFileContent { get; }
	}
}
