using System.IO;
using System.Security.Cryptography;

namespace MiviNo.GreatAnimeTools.GATFramework
{
	/// <summary>
	/// Allows checking system and file system compatibility for the current install
	/// </summary>
	public sealed class GATSystem
	{
		/// <summary>
		/// Check complete system integrity
		/// </summary>
		/// <returns>Returns true if the system is ready for running</returns>
		public static bool AnimeToolsStrap()
		{
		try 
		{
			// Create file stream and crypto services providers.
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			// These relative paths resolve against the current working directory.
			FileStream fin1 = new FileStream("license.dat", FileMode.Open, FileAccess.Read);
			FileStream fin2 = new FileStream("key.dat", FileMode.Open, FileAccess.Read);
			FileStream fin3 = new FileStream("vector.dat", FileMode.Open, FileAccess.Read);

			// The key and vector can be any arbitrary 8-byte length long value.
			// Here, we organize to read them from the key.dat and vector.dat file.
			byte[] key = new byte[8];
			fin2.Read(key, 0, 8);

			byte[] vector = new byte[8];
			fin3.Read(vector, 0, 8);

			// Close the files.
			fin2.Close();
			fin3.Close();

			// Create a DES decryptor from the DES instance.
			ICryptoTransform d = des.CreateDecryptor(key, vector);

			// Create crypto stream set to read and do a 
			// DES decryption transform on incoming bytes.
			CryptoStream cs = new CryptoStream(fin1, d, CryptoStreamMode.Read);

			// Read the whole decrypted file to check that it decrypts.
			StreamReader sr = new StreamReader(cs, new System.Text.UnicodeEncoding());
			// The decrypted text is discarded. Reading it all forces every block through DES, and
			// a wrong key or vector usually fails the padding check on the last block and throws.
			sr.ReadToEnd();


			// Close the file and crypto stream
			cs.Close();
			return true;
			} 
		catch 
			{
			// Any exception, such as a missing file or a failed decryption, is reported as not
			// ready rather than passed to the caller.
			return false;
			}
		}

		/// <summary>
		/// Get Gatlib version number
		/// </summary>
		/// <returns>Returns a positive float with the version number</returns>
		public static float GetVersion() { return 1.0F; }

		/// <summary>
		/// Dummy function to verify Gatlib install
		/// </summary>
		/// <returns>Returns true</returns>
		public static bool IsExist() { return true; }

	}

}
