/*
 * Works like the encrypted config wrapper but also opens a file that is not encrypted. Each
 * constructor tries to decrypt with its key kind; if SecureXmlData reports the file is not
 * encrypted, the document is kept as read and m_IsEncrypted is set to false. Commit still encrypts
 * before the base write and decrypts after, so a plain file is written back encrypted on its first
 * save. The auto-saving SetValue and the finalizer follow the same encrypt, write, decrypt order.
 */
using System;
using Torvomex.Library;
using Torvomex.Library.Crypto;

namespace Torvomex.Library.Crypto
{
	public class XmlCfgCryptEx : Torvomex.Library.XmlCfgFile
	{
		// May throw SecureXmlData.XmlVersionException,SecureXmlData.XmlTypeException.
		public XmlCfgCryptEx(string FileSpec, CategoryID catID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_AutoSave = false;
			m_method = SecureXmlData.CryptMethod.cat;
			m_catID = catID;
			// If Decrypt throws XmlNotEncryptedException, m_RootName is not set here and keeps the
			// value the base class gave it; DoEncrypt later passes that value to Encrypt.
			try
			{
				if (m_FileExists)
				{
					SecureXmlData.Decrypt(xDoc, m_catID);
					m_RootName = xDoc.DocumentElement.Name;
				}
			}
			catch (SecureXmlData.XmlNotEncryptedException e)
			{
				// Only a not-encrypted file is tolerated; any other exception from Decrypt, such
				// as a wrong password, still leaves the constructor.
				m_IsEncrypted = false;
			}
			// Reset so a just-loaded file, plain or encrypted, starts with no pending change.
			m_HasChanged = false;
		}

		public XmlCfgCryptEx(string FileSpec, int accessID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_AutoSave = false;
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
		public XmlCfgCryptEx(string FileSpec, string password) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_AutoSave = false;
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

		~XmlCfgCryptEx()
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
			// Encrypts xDoc for the write; the finally block restores plaintext in memory even if
			// the base write throws, so later reads and SetValue calls still see decrypted data.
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

		// May throw InvalidArgumentException, SecureXmlData.XmlPasswordException, UnmatchedAttribException.
		//  If auto save set then may also throw NotSupportedException, System.IO exceptions.
		public override void SetValue(string rId, string NewValue)
		{
			// Auto-save is held off during the base call so the save happens once, through the
			// encrypting Commit; if Commit throws, auto-save stays off.
			bool autoSave = m_AutoSave;
			m_AutoSave = false;
			base.SetValue(rId, NewValue);
			if (autoSave)
				Commit();
			m_AutoSave = autoSave;
		}

		// May throw InvalidArgumentException, SecureXmlData.XmlPasswordException, UnmatchedAttribException.
		//  If auto save set then may also throw NotSupportedException, System.IO exceptions.
		public override void SetValue(string rId, string AttribName, string NewValue)
		{
			bool autoSave = m_AutoSave;
			m_AutoSave = false;
			base.SetValue(rId, AttribName, NewValue);
			if (autoSave)
				Commit();
			m_AutoSave = autoSave;
		 }

		private void DoEncrypt()
		{
			// m_IsEncrypted is not consulted here, so an object opened on a plain file still
			// encrypts on save.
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
				throw new InvalidOperationException("XmlCfgCrypt DoEncrypt - bad method");
			}
		}

		private void DoDecrypt()
		{
			// Undoes DoEncrypt with the same key after each write.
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
				throw new InvalidOperationException("XmlCfgCrypt DoDecrypt - bad method");
			}
		}
	}
}
