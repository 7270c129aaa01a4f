/*
 * Locates a .lic file next to the entry assembly or in two fixed relative folders, loads it
 * through the license library and exposes the result as static flags, messages and numbers.
 * LoadFile is the only method that fills the numbers and the error state; until it runs, every
 * property returns its field's default. LoadFile's checks write a warning only while none is set
 * yet, so its first warning is kept. An expired license sets Error and stops further evaluation.
 */
using System;
using System.IO;
using System.Reflection;
using com.vector.licenselib;
using com.vector.licenselib.exception;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	/// <summary>
	/// SIP license information of the converter
	/// </summary>
	static class LicenseInfo
	{
		/// <summary>
		/// Searches the SIP license file and reads its information
		/// </summary>
		public static void LoadFile()
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			FileInfo assemblyFile = new FileInfo(entryAssembly.Location);
			string converterPath = assemblyFile.DirectoryName;
			string licenseFileName = getValidSipLicenseFileName(converterPath);
			// When no file is found, a warning is recorded and loading stops, leaving all numbers
			// at 0.
			if (licenseFileName.Length < 1)
			{
				if (!warning)
				{
					warning = true;
					warningMessage = "No SIP License found! Unlicensed usage of GenTool_CsAsrLegacyDb2SystemDescr.";
				}
				return;
			}

			ILicenseModel licenseModel = LicenseFactory.Instance;
			Uri licenseUri = new Uri(licenseFileName);
			// If the library rejects the file or fails on it, LoadFile returns with no error flag
			// set and the numbers left at 0.
			try
			{
				licenseModel.InitLicense(licenseUri);
			}
			catch (InvalidLicenseException)
			{
				return;
			}
			catch (Exception)
			{
				return;
			}

			ILicenseInfo licenseInfo = licenseModel.LicenseInfo;
			ILicenseParams licenseParams = licenseModel.LicenseParams;

			// Dots are removed before parsing, so SIP number "12.34" becomes 1234; a non-numeric
			// value adds a warning only if no warning exists yet.
			if (licenseInfo.SipNumber.Length > 0 && !long.TryParse(licenseInfo.SipNumber.Replace(".", ""), out sipNumber) && !warning)
			{
				warning = true;
				warningMessage = string.Format("{0} (D{1}) license for {2} has invalid SIP number {3}",
					licenseInfo.SubProjectNumber, licenseInfo.DeliveryNumber.PadLeft(2, '0'), licenseInfo.CustomerName, licenseInfo.SipNumber);
			}

			if (licenseInfo.SubProjectNumber.Length > 0)
			{
				// The subproject number must be "CBD" followed by digits, so "CBD1234" gives 1234.
				// The messages show the delivery number padded to two digits, for example "3" as
				// "D03".
				if (!licenseInfo.SubProjectNumber.StartsWith("CBD") || !long.TryParse(licenseInfo.SubProjectNumber.Substring(3), out subProjectNumber))
				{
					if (!warning)
					{
						warning = true;
						warningMessage = string.Format("{0} (D{1}) license for {2} has invalid subproject number",
							licenseInfo.SubProjectNumber, licenseInfo.DeliveryNumber.PadLeft(2, '0'), licenseInfo.CustomerName);
					}
				}
			}

			if (licenseInfo.DeliveryNumber.Length > 0 && !long.TryParse(licenseInfo.DeliveryNumber, out deliveryNumber) && !warning)
			{
				warning = true;
				warningMessage = string.Format("{0} (D{1}) license for {2} has invalid delivery number",
					licenseInfo.SubProjectNumber, licenseInfo.DeliveryNumber.PadLeft(2, '0'), licenseInfo.CustomerName);
			}

			// An expired license is an error, and returning here leaves
			// LinPduGroupsScheduleTableSpecific false.
			if (licenseModel.Expired)
			{
				error = true;
				errorMessage = string.Format("{0} (D{1}) license for {2} has expired",
					licenseInfo.SubProjectNumber, licenseInfo.DeliveryNumber.PadLeft(2, '0'), licenseInfo.CustomerName);
				return;
			}

			try
			{
				// Any exception from the parameter test also leaves the flag false.
				linPduGroupsScheduleTableSpecific = licenseParams.testValue("LegacyDbConverter", "MDTYPE-A3E21F07-8120-4CAD-8A80-1E3112EB14E4", "MDVALUE-A974D46A-800F-4D16-92FD-F973C60D8321");
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Searches the SIP license file in the converter folder and its parent folders
		/// </summary>
		/// <param name="converterPath"></param>
		/// <returns></returns>
		public static string getValidSipLicenseFileName(string converterPath)
		{
			string licenseFileName = "";
			// The folders are searched in this order and the first hit wins: the converter folder,
			// the folder two levels up, then a SIP folder three levels up.
			string[] searchPaths = new string[]
			{
				converterPath,
				Path.Combine(converterPath, "..", ".."),
				Path.Combine(converterPath, "..", "..", "..", "SIP")
			};

			foreach (string searchPath in searchPaths)
			{
				licenseFileName = getSipLicenseFileFromPath(searchPath);
				if (licenseFileName.Length > 0)
				{
					break;
				}
			}

			return licenseFileName;
		}

		/// <summary>
		/// Gets the first license file of a folder
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string getSipLicenseFileFromPath(string path)
		{
			string licenseFileName = "";
			DirectoryInfo directory = new DirectoryInfo(path);
			if (directory.Exists)
			{
				if (directory.GetFiles("*.lic").Length > 1)
				{
					warningMessage = string.Format("{0} relevant license files found in {1}, considering only the first one.", directory.GetFiles("*.lic").Length, path);
				}

				foreach (FileInfo file in directory.GetFiles("*.lic"))
				{
					// The exact extension test drops names that the "*.lic" pattern can also
					// match, such as files whose extension only starts with .lic.
					if (file.Extension.Equals(".lic"))
					{
						licenseFileName = file.FullName;
						break;
					}
				}
			}

			// File.Exists is false for the empty name, so a folder without a license returns ""
			// and the caller tries the next path.
			if (File.Exists(licenseFileName))
			{
				if (!info)
				{
					info = true;
					infoMessage = string.Format("SIP License found as {0}", licenseFileName);
				}
				return licenseFileName;
			}

			return "";
		}

		public static bool Info
		{
			get { return info; }
		}

		public static string InfoMessage
		{
			get { return infoMessage; }
		}

		public static bool Warning
		{
			get { return warning; }
		}

		public static string WarningMessage
		{
			get { return warningMessage; }
		}

		public static bool Error
		{
			get { return error; }
		}

		public static string ErrorMessage
		{
			get { return errorMessage; }
		}

		public static long SipNumber
		{
			get { return sipNumber; }
		}

		public static long SubProjectNumber
		{
			get { return subProjectNumber; }
		}

		public static long DeliveryNumber
		{
			get { return deliveryNumber; }
		}

		public static bool LinPduGroupsScheduleTableSpecific
		{
			get { return linPduGroupsScheduleTableSpecific; }
		}

		private static bool info = false;
		private static string infoMessage = "";
		private static bool warning = false;
		private static string warningMessage = "";
		private static bool error = false;
		private static string errorMessage = "";
		private static long sipNumber = 0L;
		private static long subProjectNumber = 0L;
		private static long deliveryNumber = 0L;
		private static bool linPduGroupsScheduleTableSpecific = false;
	}
}
