/*
 * Keeps an XML data file encrypted on disk and decrypted in memory, with a category ID, an access
 * ID or a password as the key. The constructor decrypts an existing file and records its root
 * name. Commit encrypts xDoc, lets the base class write it and decrypts it again, and the
 * finalizer writes any change still unsaved when the object is collected. There is no SetValue
 * override or auto-save setting here.
 */
using System;

using Torvomex.Library;
using Torvomex.Library.Crypto;

namespace Torvomex.Library.Crypto
{
	public class XmlDatCrypt : Torvomex.Library.XmlDatFile
	{
		// May throw SecureXmlData.XmlNotEncryptedException,SecureXmlData.XmlVersionException,
		//	SecureXmlData.XmlTypeException.
		public XmlDatCrypt(string FileSpec, CategoryID catID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_method = SecureXmlData.CryptMethod.cat;
			m_catID = catID;
			// A new file skips decryption, so m_RootName keeps the base class's value for the
			// first save.
			if (m_FileExists)
			{
				SecureXmlData.Decrypt(xDoc, m_catID);
				m_RootName = xDoc.DocumentElement.Name;
			}
			// Reset so a freshly loaded file has no pending change for the finalizer.
			m_HasChanged = false;
		}

		// May throw SecureXmlData.XmlNotEncryptedException,SecureXmlData.XmlVersionException,
		//	SecureXmlData.XmlTypeException.
		public XmlDatCrypt(string FileSpec, int accessID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_method = SecureXmlData.CryptMethod.access;
			m_accessID = accessID;
			if (m_FileExists)
			{
				SecureXmlData.Decrypt(xDoc, m_accessID);
				m_RootName = xDoc.DocumentElement.Name;
			}
			m_HasChanged = false;
		}


		// May throw SecureXmlData.XmlPasswordException,SecureXmlData.XmlVersionException,
		//	SecureXmlData.XmlTypeException.
		public XmlDatCrypt(string FileSpec, string password) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_method = SecureXmlData.CryptMethod.password;
			m_password = password;
			if (m_FileExists)
			{
				SecureXmlData.Decrypt(xDoc, m_password);
				m_RootName = xDoc.DocumentElement.Name;
			}
			m_HasChanged = false;
		}

		~XmlDatCrypt()
		{
			if (m_HasChanged)
			{
				// Cleared before the write so the save is tried only once.
				m_HasChanged = false;
				// A failed write is dropped here: a throw on the finalizer thread ends the process.
				try { DoEncrypt(); base.Commit(); } catch (Exception) { }
			}
		}

		// May throw NotSupportedException,SecureXmlData.XmlPasswordException,
		//	SecureXmlData.XmlVersionException, SecureXmlData.XmlTypeException.
		//	and any exceptions from System.IO.
		// NB. Any additional elements will be lost.
		public override void Commit()
		{
			// Encrypts in place for the base write, then the finally block decrypts so the
			// in-memory data stays plaintext even when writing fails.
			DoEncrypt();
			try
			{
				base.Commit();
			}
			finally
			{
				DoDecrypt();
			}
		}

		private void DoEncrypt()
		{
			// Must use the key the constructor decrypted with, or the next load cannot read the
			// file.
			switch (m_method)
			{
			case SecureXmlData.CryptMethod.cat:
				SecureXmlData.Encrypt(xDoc, m_RootName, m_catID);
				break;
			case SecureXmlData.CryptMethod.access:
				SecureXmlData.Encrypt(xDoc, m_RootName, m_accessID);
				break;
			case SecureXmlData.CryptMethod.password:
				SecureXmlData.Encrypt(xDoc, m_RootName, m_password);
				break;
			default:
				throw new InvalidOperationException("XmlDatCrypt DoEncrypt - bad method");
			}
		}

		private void DoDecrypt()
		{
			// Restores plaintext after Commit's write, with the same key as DoEncrypt.
			switch (m_method)
			{
			case SecureXmlData.CryptMethod.cat:
				SecureXmlData.Decrypt(xDoc, m_catID);
				break;
			case SecureXmlData.CryptMethod.access:
				SecureXmlData.Decrypt(xDoc, m_accessID);
				break;
			case SecureXmlData.CryptMethod.password:
				SecureXmlData.Decrypt(xDoc, m_password);
				break;
			default:
				throw new InvalidOperationException("XmlDatCrypt DoDecrypt - bad method");
			}
		}
	}
}
