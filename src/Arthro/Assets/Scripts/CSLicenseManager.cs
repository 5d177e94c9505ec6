/*
 * Decrypts a license file in the global application data folder with a pass and keeps its expiry
 * date, which IsLicenseValid checks against the local clock.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

public class CSLicenseManager
{
	public class LicenseInfo
	{
		public DateTime expireDate;
	}

	public static LicenseInfo licenseInfo;

	// csLicense.lic: 16 bytes salt, 16 bytes IV, then the LicenseInfo XML encrypted with AES-256-CBC,
	// its key derived from the pass with PBKDF2-SHA256 (100000 rounds).
	public static bool ReadLicenseData(string pass)
	{
		// Cleared first, so a failed or refused read leaves no earlier license counting as valid.
		licenseInfo = null;
		if (string.IsNullOrEmpty(pass))
			return false;
		try
		{
			byte[] file = File.ReadAllBytes(PathManager.globalApplicationData + PathManager.pathSlash + "csLicense.lic");
			byte[] salt = new byte[16], iv = new byte[16];
			Array.Copy(file, 0, salt, 0, 16);
			Array.Copy(file, 16, iv, 0, 16);
			byte[] key = Rfc2898DeriveBytes.Pbkdf2(pass, salt, 100000, HashAlgorithmName.SHA256, 32);
			using (Aes aes = Aes.Create())
			{
				// The ciphertext starts at byte 32, after salt and IV; any failure here or above,
				// such as a missing or short file or a wrong pass, is caught below and returns
				// false.
				byte[] xml = aes.CreateDecryptor(key, iv).TransformFinalBlock(file, 32, file.Length - 32);
				licenseInfo = new XmlSerializer(typeof(LicenseInfo)).Deserialize(new MemoryStream(xml)) as LicenseInfo;
			}
		}
		catch (Exception e)
		{
			LogManager.AddWarning("License refused: " + e.Message, "CSLicenseManager/ReadLicenseData");
			return false;
		}
		return true;
	}

	public static bool IsLicenseValid()
	{
		// Must be strictly later than now: a license expiring this very instant is already
		// invalid.
		return licenseInfo != null && licenseInfo.expireDate > DateTime.Now;
	}
}
