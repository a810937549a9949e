using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Torvomex.Library.Crypto
{
	/// <summary>
	/// Encrypts a whole XML document (AES, key and IV derived from a password with a fresh salt) and
	/// decrypts it back. An encrypted document keeps only its root element, holding one
	/// CipherData element with the salt and the base64 cipher text. A category or access ID is
	/// turned into a password of its own.
	/// </summary>
	public static class SecureXmlData
	{
		public enum CryptMethod { cat, access, password }

		/// <summary>
		/// Thrown by Decrypt when the document holds no encrypted data, i.e. is a plain XML file.
		/// </summary>
		public class XmlNotEncryptedException : Exception
		{
			public XmlNotEncryptedException() : base("The XML document is not encrypted.") { }
		}

		private const string C_CipherData = "CipherData";

		public static void Encrypt(XmlDocument doc, string rootName, CategoryID catID)
		{
			Encrypt(doc, rootName, "Torvomex.Category." + catID);
		}

		public static void Encrypt(XmlDocument doc, string rootName, int accessID)
		{
			Encrypt(doc, rootName, "Torvomex.Access." + accessID);
		}

		/// <summary>
		/// Replaces the content of doc by the root element rootName holding the encrypted document.
		/// </summary>
		public static void Encrypt(XmlDocument doc, string rootName, string password)
		{
			byte[] salt = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(salt);
			byte[] plain = Encoding.UTF8.GetBytes(doc.OuterXml);
			byte[] cipher;
			using (Aes aes = MakeAes(password, salt))
			using (ICryptoTransform enc = aes.CreateEncryptor())
				cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
			doc.LoadXml("<?xml version='1.0' encoding='utf-8'?><" + rootName + "><" + C_CipherData + " Salt='"
				+ Convert.ToBase64String(salt) + "'>" + Convert.ToBase64String(cipher) + "</" + C_CipherData + "></" + rootName + ">");
		}

		public static void Decrypt(XmlDocument doc, CategoryID catID)
		{
			Decrypt(doc, "Torvomex.Category." + catID);
		}

		public static void Decrypt(XmlDocument doc, int accessID)
		{
			Decrypt(doc, "Torvomex.Access." + accessID);
		}

		/// <summary>
		/// Restores the plain document. A wrong password throws CryptographicException; a plain
		/// document throws XmlNotEncryptedException.
		/// </summary>
		public static void Decrypt(XmlDocument doc, string password)
		{
			XmlElement data = (doc.DocumentElement == null) ? null : doc.DocumentElement[C_CipherData];
			if (data == null)
				throw new XmlNotEncryptedException();
			byte[] cipher = Convert.FromBase64String(data.InnerText);
			string plain;
			using (Aes aes = MakeAes(password, Convert.FromBase64String(data.GetAttribute("Salt"))))
			using (ICryptoTransform dec = aes.CreateDecryptor())
				plain = Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
			// A wrong key that happens to give valid padding still yields no XML.
			try { doc.LoadXml(plain); }
			catch (XmlException e) { throw new CryptographicException("Wrong key for the encrypted XML document.", e); }
		}

		private static Aes MakeAes(string password, byte[] salt)
		{
			Aes aes = Aes.Create();
			using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, 10000))
			{
				aes.Key = kdf.GetBytes(32);
				aes.IV = kdf.GetBytes(16);
			}
			return aes;
		}
	}
}
