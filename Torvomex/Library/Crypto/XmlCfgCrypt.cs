/*
 * Keeps an XML configuration file encrypted on disk while the loaded document stays decrypted in
 * memory. A constructor picks one of three key kinds (category ID, access ID or password), records
 * it in m_method and decrypts the file if it exists. Commit encrypts the document in place, lets
 * the base class write it and then decrypts it again. SetValue can save at once when auto-save is
 * on, and the finalizer writes any unsaved change when the object is collected.
 */
using System;
using Torvomex.Library;
using Torvomex.Library.Crypto;

namespace Torvomex.Library.Crypto
{
	public class XmlCfgCrypt : Torvomex.Library.XmlCfgFile
	{
		// May throw SecureXmlData.XmlVersionException,SecureXmlData.XmlTypeException.
		public XmlCfgCrypt(string FileSpec, CategoryID catID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			// Auto-save starts off, so SetValue does not write to disk until a caller switches it
			// on.
			m_AutoSave = false;
			m_method = SecureXmlData.CryptMethod.cat;
			m_catID = catID;
			if (m_FileExists)
			{
				SecureXmlData.Decrypt(xDoc, m_catID);
				// The root name is read only after decrypting, because DoEncrypt passes it to
				// Encrypt on every save.
				m_RootName = xDoc.DocumentElement.Name;
			}
			// Cleared after loading so a just-opened file has no pending change for the finalizer
			// to write, whatever the decrypt step did to xDoc.
			m_HasChanged = false;
		}

		public XmlCfgCrypt(string FileSpec, int accessID) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_AutoSave = false;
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
		public XmlCfgCrypt(string FileSpec, string password) : base (FileSpec)
		{
			m_IsEncrypted = true;
			m_AutoSave = false;
			m_method = SecureXmlData.CryptMethod.password;
			m_password = password;
			if (m_FileExists)
			{
				SecureXmlData.Decrypt(xDoc, m_password);
				m_RootName = xDoc.DocumentElement.Name;
			}
			m_HasChanged = false;
		}

		~XmlCfgCrypt()
		{
			if (m_HasChanged)
			{
				// Cleared before the write so this save is tried only once.
				m_HasChanged = false;
				// A failed write is dropped here: a throw on the finalizer thread ends the process.
				try { DoEncrypt(); base.Commit(); } catch (Exception) { }
			}
		}

		// May throw NotSupportedException,SecureXmlData.XmlPasswordException,SecureXmlData.XmlTypeException.
		//	and any exceptions from System.IO. (SecureXmlData.XmlVersionException cannot be thrown)
		public override void Commit()
		{
			// Encrypts xDoc in place so the base class writes ciphertext; the finally block
			// decrypts it again, so the object stays usable in plaintext even when the write
			// throws.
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
		//  If auto save set then may also throw NotSupportedException, System.IO exceptions,
		public override void SetValue(string rId, string NewValue)
		{
			// Auto-save is held off while the base stores the value, so the only save is the
			// encrypted Commit below. If that Commit throws, the flag is not restored and
			// auto-save stays off.
			bool autoSave = m_AutoSave;
			m_AutoSave = false;
			base.SetValue(rId, NewValue);
			if (autoSave)
				Commit();
			m_AutoSave = autoSave;
		}

		// May throw InvalidArgumentException, SecureXmlData.XmlPasswordException, UnmatchedAttribException.
		//  If auto save set then may also throw NotSupportedException, System.IO exceptions,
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
			// Uses the same key kind and key the constructor used, so the next load can decrypt
			// the file; an unknown m_method throws before xDoc is touched.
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
			// Undoes DoEncrypt with the same key; Commit relies on it to return xDoc to plaintext
			// after each write.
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
