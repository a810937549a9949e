/*
 * Loads an XML data file that may or may not be encrypted and always saves it encrypted. Each
 * constructor tries to decrypt with its key kind; a not-encrypted file is kept as read and flagged
 * with m_IsEncrypted false. Commit encrypts xDoc, lets the base class write it and decrypts it
 * again, and DoEncrypt sets the flag back to true. The finalizer saves unsaved changes in the same
 * encrypt-then-write order.
 */
using System;

using Torvomex.Library;
using Torvomex.Library.Crypto;

namespace Torvomex.Library.Crypto
{
	public class XmlDatCryptEx : Torvomex.Library.XmlDatFile
	{
		// May throw SecureXmlData.XmlVersionException,SecureXmlData.XmlTypeException.
		public XmlDatCryptEx(string FileSpec, CategoryID catID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_method = SecureXmlData.CryptMethod.cat;
			m_catID = catID;
			try
			{
				// If Decrypt reports the file is not encrypted, m_RootName is left at the base
				// class's value and is used as the root name on the first encrypted save.
				if (m_FileExists)
				{
					SecureXmlData.Decrypt(xDoc, m_catID);
					m_RootName = xDoc.DocumentElement.Name;
				}
			}
			catch (SecureXmlData.XmlNotEncryptedException e)
			{
				// Only this exception is caught; any other exception from Decrypt, such as a wrong
				// password, still leaves the constructor.
				m_IsEncrypted = false;
			}
			// Reset so opening a file, plain or encrypted, leaves no pending change.
			m_HasChanged = false;
		}

		// May throw SecureXmlData.XmlVersionException,SecureXmlData.XmlTypeException.
		public XmlDatCryptEx(string FileSpec, int accessID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_method = SecureXmlData.CryptMethod.access;
			m_accessID = accessID;
			try
			{
				if (m_FileExists)
				{
					SecureXmlData.Decrypt(xDoc, m_accessID);
					m_RootName = xDoc.DocumentElement.Name;
				}
			}
			catch (SecureXmlData.XmlNotEncryptedException e)
			{
				m_IsEncrypted = false;
			}
			m_HasChanged = false;
		}


		// May throw SecureXmlData.XmlPasswordException,SecureXmlData.XmlVersionException,
		//	SecureXmlData.XmlTypeException.
		public XmlDatCryptEx(string FileSpec, string password) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_method = SecureXmlData.CryptMethod.password;
			m_password = password;
			try
			{
				if (m_FileExists)
				{
					SecureXmlData.Decrypt(xDoc, m_password);
					m_RootName = xDoc.DocumentElement.Name;
				}
			}
			catch (SecureXmlData.XmlNotEncryptedException e)
			{
				m_IsEncrypted = false;
			}
			m_HasChanged = false;
		}

		~XmlDatCryptEx()
		{
			if (m_HasChanged)
			{
				// Cleared before writing so this save is not repeated.
				m_HasChanged = false;
				DoEncrypt();
				base.Commit();
			}
		}

		// May throw NotSupportedException,SecureXmlData.XmlPasswordException,
		//	SecureXmlData.XmlVersionException, SecureXmlData.XmlTypeException.
		//	and any exceptions from System.IO.
		// NB. Any additional elements will be lost.
		public override void Commit()
		{
			// The finally block decrypts even if the write throws, so xDoc is plaintext again
			// whenever Commit returns or throws after a successful encrypt.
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
				throw new InvalidOperationException("XmlDatCryptEx DoEncrypt - bad method");
			}
			// Set only after Encrypt returns, so a file opened as plain reports encrypted from its
			// first save on; a throwing Encrypt leaves the flag unchanged.
			m_IsEncrypted = true;
		}

		private void DoDecrypt()
		{
			// Uses the same key kind as DoEncrypt to return xDoc to plaintext after Commit's
			// write.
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
