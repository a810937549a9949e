using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Torvomex.Library
{
	/// <summary>
	/// Class XmlFile: Base class for XML file read and write.
	/// </summary>

	#region Helpers

	#region XmlFns: static XML utility functions
	public class XmlFns
	{
        #region PrettyXML (ident and prettify a string containing XML)
        /// <summary>
        /// Wraps the fragment in an element named CONTENT, so the result always has a single top
        /// element around the caller's XML.
        /// </summary>
        public static string PrettyXML(string rawXML)
        {
            return (PrettyXML("CONTENT", rawXML));
        }
        /// <summary>
        /// rawXML must be a well-formed fragment and blockName a valid element name, otherwise the
        /// XmlDocument calls throw. The returned text includes the wrapper element and is indented
        /// by four spaces per level.
        /// </summary>
        public static string PrettyXML(string blockName, string rawXML)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement topElement = doc.CreateElement(blockName);
            topElement.InnerXml = rawXML;
            doc.AppendChild(topElement);

            System.IO.StringWriter sw = new System.IO.StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);
            xtw.Formatting = Formatting.Indented;
            xtw.Indentation = 4;
            // The document has no XML declaration, so WriteContentTo emits only the wrapper
            // element and its content.
            doc.WriteContentTo(xtw);
            return sw.ToString();
        }
        #endregion
	}
	#endregion

	#region XmlFile: base functionality for XML file I/O

	/// <summary>
	/// Base for the file classes. A subclass constructor must set xDoc, m_FileName and m_RootName
	/// before any path call, because PrefixRoot reads m_RootName.Length.
	/// </summary>
	public class XmlFile 
	{
		protected string m_FileName;
		protected XmlDocument xDoc;
		protected bool m_HasChanged;
		protected bool m_AutoSave;
		protected bool m_FileExists;
		protected string m_RootName;
		protected bool m_IsEncrypted;
		protected bool m_DefaultUsed;
		// key of the encrypted variants (Torvomex.Library.Crypto.XmlCfgCrypt etc.)
		protected Crypto.SecureXmlData.CryptMethod m_method;
		protected CategoryID m_catID;
		protected int m_accessID;
		protected string m_password;

		/// <summary>
		/// Index 0 ("//") is the absolute prefix that marks a path as already rooted; index 1 ("/")
		/// separates the steps.
		/// </summary>
		protected string[] xDelim;

		// protected constructor - make a properly defined sub-class
		protected XmlFile(string FileSpec)
		{
			throw new Exception("Do not instantiate XmlFile directly.");
		}

		/// <summary>
		/// Subclass constructors chain to this one, so it only prepares the path delimiters.
		/// </summary>
		public XmlFile()
		{
			xDelim = new string[] {"//", "/"};
		}	// this variant allows base of subclass constructor

		#region Properties

		public string Filename
		{
			get { return m_FileName; }
		}

		public bool Changed
		{
			get { return m_HasChanged; }
		}

		public bool FileExists
		{
			get { return m_FileExists; }
		}

		public string RootName
		{
			get { return m_RootName; }
		}

		public bool HasEncryption
		{
			get { return m_IsEncrypted; }
		}

		public bool DefaultUsed
		{
			get
			{
				return m_DefaultUsed;
			}
		}

		public bool AutoSave
		{
			get
			{
				return m_AutoSave;
			}
			set
			{
				m_AutoSave = value;
			}
		}

		#endregion
		#region Set:

		/// <summary>
		/// Sets the text of the element at rId, creating it when it is missing. Any failure is
		/// rethrown with the rooted path in the message.
		/// </summary>
		public virtual void SetValue(string rId, string NewValue) 
		{
			XmlNode xNode;
			// ------------------------------
			string xPath = PrefixRoot(rId);
			try 
			{
				// Turns bool.ToString() output ("True"/"False") into the lowercase XML form.
				NewValue = FixBoolean(NewValue);

				xNode = xDoc.SelectSingleNode(xPath);
				// Paths with attribute steps or predicates go to WriteValue. CreateXMLElement
				// would otherwise turn the predicate text into element names.
				if (xNode == null) 
				{
					// See if we have a weird XPath construct (=> nasty!)
					if (rId.IndexOfAny ("@[]".ToCharArray()) >= 0)
						WriteValue(xPath, NewValue);
					else
						CreateXMLElement(xPath, NewValue);
					m_HasChanged = true;
				}
				else 
				{
					xNode.InnerText = NewValue;
					m_HasChanged = true;
				}
				// all done: 
				if (m_AutoSave)
					Commit();
			}
			catch(Exception e) 
			{
				throw new Exception("Failed to write element: " + xPath, e);
			}
		}


		/// <summary>
		/// Sets one attribute of the element at rId. A missing element is created empty first and
		/// then selected again, so xNode is the node now in the tree.
		/// </summary>
		public virtual void SetValue(string rId, string AttribName, string NewValue) 
		{
			XmlNode xNode, xSub;
			// ------------------------------
			string xPath = PrefixRoot(rId);
			try 
			{
				NewValue = FixBoolean(NewValue);

				xNode = xDoc.SelectSingleNode(xPath);
				if (xNode == null)
				{
					CreateXMLElement(xPath, "");
					m_HasChanged = true;
					xNode = xDoc.SelectSingleNode(xPath);
				}

				XmlAttributeCollection xAll = xNode.Attributes;
				xSub = xAll.GetNamedItem(AttribName);
				if (xSub == null)
				{
					// A new attribute starts empty. The value is written through the common
					// InnerText assignment below.
					XmlAttribute newAttrib = xDoc.CreateAttribute(AttribName);
					xAll.Append(newAttrib);
					xSub = xAll.GetNamedItem(AttribName);
				}
				xSub.InnerText = NewValue;
				m_HasChanged = true;
				// all done: 
				if (m_AutoSave)
					Commit();
			}
			catch(Exception e) 
			{
				throw new Exception("Cannot write element: " + xPath + " or attribute (" + AttribName + ")", e);
			}
		}

		// write data back to disk:
		public virtual void Commit()
		{
			try
			{
				// Commit clears the Changed flag. FileExists becomes true only once Save has
				// returned without error.
				m_HasChanged = false;
				xDoc.Save(m_FileName);
				m_FileExists = true;
			}
			catch (Exception e)
			{
				throw new Exception("Failed to write: " + m_FileName + ", " + e.Message, e);
			}
		}

		// create a new document
		public void CreateNewDocument(string RootId)
		{
			// RootId goes straight into the markup, so it must be a valid element name. The whole
			// existing document is replaced.
			xDoc.LoadXml("<?xml version='1.0' encoding='utf-8'?><" + RootId + "></" + RootId + ">");
			m_RootName = RootId;
			// all done: 
			if (m_AutoSave)
				Commit();
		}

		// create a new XmlElement at RootId:
		protected void CreateXMLElement(string Id, string NewValue)
		{
			int loopstart = 0;

			// convert to file-relative path:
			if (Id.StartsWith(xDelim[0]))
			{
				if (m_RootName.Length > 0)
					Id.Replace(xDelim[0], xDelim[0] + m_RootName + xDelim[1]);
			}

			// RemoveEmptyEntries drops the empty pieces left by the leading "//".
			string[] names = Id.Split(xDelim, StringSplitOptions.RemoveEmptyEntries);
			XmlElement[] newElt = new XmlElement[names.Length];

			for (int jj = 0; jj < names.Length; ++jj)
				newElt[jj] = xDoc.CreateElement(names[jj]);

			newElt[names.Length - 1].InnerText = NewValue;

			// empty document - add a root
			if (xDoc.DocumentElement == null)
			{
				CreateNewDocument(newElt[0].Name);
				loopstart = 1;
			}
			else
			{
				// has a root, so don't add
				if (newElt[0].Name.CompareTo(xDoc.DocumentElement.Name) == 0)
					loopstart = 1;
			}

			// the new branch starts below the deepest element of the path that already stands
			XmlNode parent = xDoc.DocumentElement;
			for (; loopstart < names.Length - 1 && parent.SelectSingleNode(names[loopstart]) != null; ++loopstart)
				parent = parent.SelectSingleNode(names[loopstart]);

			for (int jj = loopstart; jj < names.Length - 1; ++jj)
				newElt[jj].AppendChild(newElt[jj + 1]);

			// a one-step path on an empty document names the root itself
			if (loopstart < names.Length)
				parent.AppendChild(newElt[loopstart]);
			else
				parent.InnerText = NewValue;
		}

		#endregion

		#region Helpers:

		// make sure the path starts from the root element
		protected string PrefixRoot(string rId)
		{
			// Create BlockInfo XPath string for this file
			// <Root><BlockInfo/></Root>
			// "//Root/BlockInfo" is XPath from document root to BlockInfo (NOT //BlockInfo)

			// Create XPath string for this file
			string aPath = rId;

			if (m_RootName.Length > 0 && !aPath.StartsWith(xDelim[0])) 
			{
				if (aPath.StartsWith(xDelim[1]))
					aPath = xDelim[0] + m_RootName + aPath;
				else
					aPath = xDelim[0] + m_RootName + xDelim[1] + aPath;
			}

			return aPath;
		}

		// ensure is a valid xml boolean value
		private string FixBoolean(string textValue)
		{
			string r = textValue;
			if (r == "True") r = "true";
			if (r == "False") r = "false";
			return r;
		}

        public void WriteValue(string xpath, string NodeValue)
        {
			// Only element names, numeric indexes, single-quoted attribute predicates and /@name
			// steps are recognised. Any other syntax is not matched by the regex.
			Regex xPathS2 = new Regex (@"/+([\w]+)(\[([\d]+)\])?((\[@([\w]+)='([^']*)'\])\s*)*|/@([\w]+)");
			Regex xPathS3 = new Regex (@"((\[@([\w]+)='([^']*)'\])\s*)?");

			Match xpathSeg = xPathS2.Match(xpath);
			XmlNode xCurrNode = xDoc.FirstChild;
			StringBuilder s = new StringBuilder();

			while(xpathSeg.Success)
			{
				string xType = xpathSeg.Groups[0].Value;
				string xNIdent = xpathSeg.Groups[1].Value;
				string xSIdent = xpathSeg.Groups[6].Value;
				string xSValue = xpathSeg.Groups[7].Value;
				string xAIdent = xpathSeg.Groups[8].Value;

				// The prefix of the path matched so far is tested as a whole to see whether this
				// step already exists.
				s.Append(xType);
				string xPartPath = s.ToString();
				XmlNode xNode = xDoc.SelectSingleNode(xPartPath);
				// if the branch doesn't exist, make it.
				if (xNode == null)
				{
					// Get how to construct the element
					Match xpathSeg2 = xPathS3.Match(xType);
					while (xpathSeg2.Success)
					{
						xSIdent = xpathSeg2.Groups[3].Value;
						xSValue = xpathSeg2.Groups[4].Value;
						xAIdent = xpathSeg.Groups[8].Value;

						if (!String.IsNullOrEmpty(xAIdent))
						{
							((XmlElement)xCurrNode).SetAttribute(xAIdent,"");
							xNode = xDoc.SelectSingleNode(xPartPath);
						}
						else if (!String.IsNullOrEmpty(xNIdent))
						{
							XmlElement newNode = xDoc.CreateElement(xNIdent);
							xCurrNode.AppendChild(newNode);
							xNode = newNode;
							// Cleared so that further predicates of this step add attributes to
							// the same element instead of creating more elements.
							xNIdent = "";
						}
						if (!String.IsNullOrEmpty(xSIdent))
							((XmlElement)xNode).SetAttribute(xSIdent,xSValue);

						xpathSeg2 = xpathSeg2.NextMatch ();
					}
				}
				xCurrNode = xNode;

				xpathSeg = xpathSeg.NextMatch();
			}

			// The value is written only if the full path resolves after the walk. An empty
			// NodeValue leaves the text unchanged.
			if (xDoc.SelectSingleNode(xpath) == null)
				return;

			if (NodeValue != "")
				xCurrNode.InnerText = NodeValue;
		}

		#endregion

		#region Process Instructions:

		/// <summary>
		/// Add a simple process instruction for xslt operation
		/// </summary>
		/// <param name="ProcessInst">Type of process instruction, e.g. xml, xml-stylesheet, interpret_as</param>
		/// <param name="ProcessInstText">Text to be used for this PI</param>
		public void AddProcessInstruction(string ProcessInst, string ProcessInstText)
		{
			string piType = ProcessInst.ToString();
			string piVal = ProcessInstText.ToString();
			XmlProcessingInstruction PI = xDoc.CreateProcessingInstruction(piType, piVal);
			// The processing instruction is placed before the root element. With no root,
			// InsertBefore with a null reference appends it at the end.
			xDoc.InsertBefore(PI, xDoc.DocumentElement);
		}

		/// <summary>
		/// Gets the content of the specified process instruction
		/// </summary>
		/// <param name="ProcessInst">Name of the PI, e.g. xml, interpret_as</param>
		/// <returns>String containing the value of the PI, or empty string</returns>
		public string GetProcessInstruction(string ProcessInst)
		{
			string strValue = string.Empty;
			// The absolute path matches only processing instructions at document level, and the
			// first one of that name wins.
			string strXPathName = "/processing-instruction(\"" + ProcessInst + "\")";

			XmlProcessingInstruction xProcIns = (XmlProcessingInstruction)xDoc.SelectSingleNode(strXPathName);
			if (xProcIns != null)
				strValue = xProcIns.Value;

			return strValue;
		}

		#endregion

		#region Delete node element or node attributes

		/// <summary>
		/// Deletes any (0,*) of the named attributes from the document.
		/// </summary>
		/// <param name="AttributeName">Name of the attribute.</param>
		/// <returns>True if successful.</returns>
		public bool DeleteAllNamedAttributes(string AttributeName)
		{
			return DeleteNodeAttribute("//*", AttributeName, "", 0);
		}

		/// <summary>
		/// Removes AttributeName from matching elements. index is 1-based over the matches, and 0
		/// means all of them. AttributeValue is inserted without quotes, so a string literal must
		/// arrive already quoted, e.g. "'x'". XPathName is used as given, without PrefixRoot. The
		/// method always returns true or throws.
		/// </summary>
		public bool DeleteNodeAttribute(string XPathName, string AttributeName, string AttributeValue, int index)
		{
			bool lb_ok = true;
			int found = 0;
			string attribFilter;

			// build an XPath expression to isolate the desired attribute/value pair
			XPathName += "[@" + AttributeName + "]";
			if (AttributeValue != "")
				attribFilter = "[@" + AttributeName + "=" + AttributeValue + "]";
			else
				attribFilter = "[@" + AttributeName + "]";
			XPathName += attribFilter;

			found = 0;

			try
			{
				foreach (XmlNode node in xDoc.SelectNodes(XPathName))
				{
					XmlElement element = (XmlElement)node;
					if (++found == index || index == 0)
					{
						// we have found a match, delete the attribute
						element.RemoveAttribute(AttributeName);
						m_HasChanged = true;
					}
				}
			}
			catch (XmlException mlErr)
			{
				throw new Exception(XPathName + ": {Index = " + index + "}  " + mlErr.Message, mlErr);
			}
			return lb_ok;
		}

		/// <summary>
		/// Delete nodes from the XmlFile.
		/// </summary>
		/// <param name="XPathName">Name of the desired element, e.g. "MasterList/JobInfo/Job".</param>
		/// <param name="AttributeName">Name of the attribute for this element.</param>
		/// <param name="AttributeValue">Value of the attribute for the element, or "".</param>
		/// <param name="NodeNumber">Number of the node with matching values to be affected, or 0 for ALL.</param>
		/// <returns>True when the element was been deleted.</returns>
		private bool NodeDelete(string XPathName, string AttributeName, string AttributeValue, int NodeNumber)
		{
			if (!XPathName.StartsWith("//"))
			{
				if (!XPathName.StartsWith("/"))
					XPathName = @"/" + XPathName;
				XPathName = @"//" + m_RootName + XPathName;
			}

			if (AttributeName != "")
			{
				if (AttributeValue != "")
					XPathName = XPathName + "[@" + AttributeName + "=" + AttributeValue + "]";
				else
					XPathName = XPathName + "[@" + AttributeName + "]";
			}

			try
			{
				XmlNode test;
				int found = 0;

				xDoc.SelectNodes(XPathName);
				found = 0;
				foreach (XmlNode node in xDoc.SelectNodes(XPathName))
				{
					++found;

					if (NodeNumber == found || NodeNumber <= 0)
					{
						if (node != null)
						{
							test = node.ParentNode;
							if (test != null)
							{
								test.RemoveChild(node);
								m_HasChanged = true;
							}
							else
								// the node was RootElement, stop
								return false;
						}
					}
				}
			}
			catch (XmlException mlErr)
			{
				throw new Exception(XPathName + ": " + mlErr.Message, mlErr);
			}
			return true;
		}

		/// <summary>
		/// Delete the first occurrence of an element.
		/// </summary>
		/// <param name="XPathName">Name of the desired element, e.g. "MasterList/JobInfo/Job".</param>
		/// <returns>True when the element was been deleted.</returns>
		public bool DeleteNode(string XPathName)
		{
			return NodeDelete(XPathName, "", "", 1);
		}

		/// <summary>
		/// Delete a particular occurrence of an element.
		/// </summary>
		/// <param name="XPathName">Name of the desired element, e.g. "MasterList/JobInfo/Job".</param>
		/// <param name="NodeNumber">Number of the node to be affected, ">1" only.</param>
		/// <returns>True when the element was been deleted.</returns>
		public bool DeleteNode(string XPathName, int NodeNumber)
		{
			if (NodeNumber < 1)
				return false;

			return NodeDelete(XPathName, "", "", NodeNumber);
		}

		/// <summary>
		/// Delete the first occurrence of an element attribute.
		/// </summary>
		/// <param name="XPathName">Name of the desired element, e.g. "MasterList/JobInfo/Job".</param>
		/// <param name="AttributeName">Name of the attribute for the element to be deleted.</param>
		/// <returns>True when the element was been deleted.</returns>
		public bool DeleteNode(string XPathName, string AttributeName)
		{
			return NodeDelete(XPathName, AttributeName, "", 1);
		}
		public bool DeleteNode(string XPathName, string AttributeName, int NodeNumber)
		{
			if (NodeNumber < 1)
				return false;

			return NodeDelete(XPathName, AttributeName, "", NodeNumber);
		}

		public bool DeleteNode(string XPathName, string AttributeName, string AttributeValue)
		{
			return NodeDelete(XPathName, AttributeName, AttributeValue, 1);
		}
		public bool DeleteNode(string XPathName, string AttributeName, string AttributeValue, int NodeNumber)
		{
			if (NodeNumber < 1)
				return false;

			return NodeDelete(XPathName, AttributeName, AttributeValue, NodeNumber);
		}

		public bool DeleteAllNodes(string XPathName)
		{
			return NodeDelete(XPathName, "", "", 0);
		}
		public bool DeleteAllNodes(string XPathName, string AttributeName)
		{
			return NodeDelete(XPathName, AttributeName, "", 0);
		}
		public bool DeleteAllNodes(string XPathName, string AttributeName, string AttributeValue)
		{
			return NodeDelete(XPathName, AttributeName, AttributeValue, 0);
		}

		#endregion

		#region Count Nodes

		/// <summary>
		/// Counts descendants of the root element with this tag. The root itself is never counted.
		/// </summary>
		public int NumberOfNodes(string NodeTag)
		{
			XmlElement root = xDoc.DocumentElement;
			XmlNodeList nodeList = root.GetElementsByTagName(NodeTag);
			return nodeList.Count;
		}

		/// <summary>
		/// The path is evaluated relative to the root element, not the document.
		/// </summary>
		public int NumberOfNodesByPath(string Path)
		{
			XmlElement root = xDoc.DocumentElement;
			XmlNodeList nodeList = root.SelectNodes(Path);
			return nodeList.Count;
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// Class XmlDatFile:  XML file for "persistent" parameters for calculation, etc.
	/// </summary>
	#region XmlDatFile

	public class XmlDatFile : XmlFile 
	{
		#region Constructor/Destructor

		/// <summary>
		/// A missing file is not an error. The document stays empty with an empty root name, and
		/// the first CreateXMLElement call builds the root from its first path step.
		/// </summary>
		public XmlDatFile(string FileSpec)
		{
			try
			{
				m_AutoSave = false;
				m_DefaultUsed = false;
				m_FileName = FileSpec;
				m_RootName = string.Empty;       // reset
				xDoc = new XmlDocument();

				FileInfo fi = new FileInfo(m_FileName);
				m_FileExists = fi.Exists;

				if (m_FileExists)
				{
					xDoc.Load (m_FileName);
					m_RootName = xDoc.DocumentElement.Name; // fixup
				}
			}
			catch (XmlException mlErr)
			{
				throw new Exception("Structure error in: " + FileSpec + ": " + mlErr.Message, mlErr);
			}
			catch (System.Exception MlErr)
			{
				throw new Exception("Failed to load " + FileSpec + ": " + MlErr.Message, MlErr);
			}
			finally
			{
				// Loading never counts as a change.
				m_HasChanged = false;
			}
		}

		/// <summary>
		/// Pending changes are saved when the object is finalized.
		/// </summary>
		~XmlDatFile()
		{
			// A failed write is dropped here: a throw on the finalizer thread ends the process.
			if (m_HasChanged)
				try { Commit(); } catch (Exception) { }
		}

		#endregion

		#region Get:

		/// <summary>
		/// Read an XML element parameter from the specified XmlDatFile object.
		/// </summary>
		/// <typeparam name="T">Expected type for returned value.</typeparam>
		/// <param name="rId">ID string for the parameter.</param>
		/// <returns>Default for the expected type, or a valid value.</returns>
		public T GetValue<T>(string rId)
		{
			T rValue;
			rValue = default(T);
			m_DefaultUsed = true;

			string sValue;
			string xPath = PrefixRoot(rId);
			try 
			{
				XmlNode xNode = xDoc.SelectSingleNode(xPath);
				sValue = xNode.InnerText;
				rValue = SIGeneric.ParseType<T>(sValue, rValue);
				m_DefaultUsed = false;
			}
			catch (XmlException mlErr)
			{
				throw new XmlException("Structure error in: " + m_FileName + " at: " + xPath, mlErr);
			}
			catch (System.NullReferenceException mlErr)
			{
				throw new NullReferenceException("Missing value at: " + xPath, mlErr);
			}
			catch (System.Exception MlErr)
			{
				throw new Exception("Failed to read: " + xPath + ": " + MlErr.Message, MlErr);
			}
			return rValue;
		}


		/// <summary>
		/// Read an XML element parameter from the specified XmlDatFile object.
		/// </summary>
		/// <typeparam name="T">Expected type for returned value (e.g. int, ushort).</param>
		/// <param name="rId">ID string for the parameter (matching the XML element).</param>
		/// <param name="AttribName">The attribute name to be returned.</param>
		/// <returns>Specified default value, or the type.</returns>
		public T GetValue<T>(string rId, string AttribName)
		{
			T rValue;
			rValue = default(T);
			m_DefaultUsed = true;
			// ------------------------------
			XmlNode xNode, xSub;
			string xPath;
			xPath = PrefixRoot(rId);
			try 
			{
				xNode = xDoc.SelectSingleNode(xPath);

				XmlAttributeCollection xAll = xNode.Attributes;
				xSub = xAll.GetNamedItem(AttribName);

				rValue = SIGeneric.ParseType<T>(xSub.InnerText, rValue);
				m_DefaultUsed = false;
			}
			catch (XmlException mlErr)
			{
				throw new XmlException("Structure error in: " + m_FileName + " at: " + xPath + " (" + AttribName + ")", mlErr);
			}
			catch (System.NullReferenceException mlErr)
			{
				throw new NullReferenceException("Missing  (" + AttribName + ") at: " + xPath, mlErr);
			}
			catch (System.Exception MlErr)
			{
				throw new Exception("Failed to read: " + xPath + " (" + AttribName + "): ", MlErr);
			}
			return rValue;
		}

		/// <summary>
		/// Read an optional XML element parameter from the specified XmlDatFile object.
		/// </summary>
		/// <typeparam name="T">Expected type for returned value.</typeparam>
		/// <param name="rId">ID string for the parameter.</param>
		/// <param name="Default">Default to used if the element does not exist.</param>
		/// <returns>Default for the expected type, or a valid value.</returns>
		/// <remarks>An optional parameter value is typically used for compatibility with future software revisions</remarks>
		public T GetOptionalValue<T>(string rId, T Default)
		{
			T rValue = Default;
			m_DefaultUsed = true;

			// see if we can return a value:
			string sValue;
 			string xPath = PrefixRoot(rId);
			try 
			{
				XmlNode xNode = xDoc.SelectSingleNode(xPath);
				if (xNode != null)
				{
					sValue = xNode.InnerText;
					if (sValue != null)
					{
						rValue = SIGeneric.ParseType<T>(sValue, Default);
						m_DefaultUsed = false;
					}
				}
			}
			catch {}
			return rValue;
		}

		#endregion
	}
	#endregion

	/// <summary>
	/// Class XmlCfgFile: Derived from XmlFile, for read-only settings held in XML file.
	/// </summary>
	#region XmlCfgFile

	public class XmlCfgFile : XmlFile
	{
		/// <summary>
		/// When set, parse and lookup errors in GetValue are rethrown; otherwise they are swallowed
		/// and the default is returned.
		/// </summary>
		private bool m_ParseException;

		#region properties

		public bool ParseException
		{
			get { return m_ParseException; }
			set { m_ParseException = value; }
		}
		#endregion

		// constructor:
		public XmlCfgFile(string FileSpec)
		{
			try
			{
				m_ParseException = false;
				m_AutoSave = true;
				m_DefaultUsed = false;
				m_FileName = FileSpec;
				xDoc = new XmlDocument();
				xDoc.Load(m_FileName);
				m_FileExists = true;
				m_RootName = xDoc.DocumentElement.Name; // fixup
			}
			catch (IOException e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
			{
				m_FileExists = false;
				m_RootName = Path.GetFileNameWithoutExtension(FileSpec);
			}
			catch (System.Exception MlErr)
			{
				throw new Exception("Failed to load " + FileSpec + ": " + MlErr.Message, MlErr);
			}
			finally
			{
				m_HasChanged = false;
			}
		}

		// destructor
		~XmlCfgFile()
		{
			// A failed write is dropped here: a throw on the finalizer thread ends the process.
			if (m_HasChanged)
				try { Commit(); } catch (Exception) { }
		}

		#region Get:

		/// <summary>
		/// Read an optional XML element parameter from the specified XmlCfgFile object.
		/// </summary>
		/// <typeparam name="T">Expected type for returned value.</typeparam>
		/// <param name="rId">ID string for the parameter.</param>
		/// <param name="Default">Default to used if the element does not exist.</param>
		/// <returns>Default for the expected type, or a valid value.</returns>
		public T GetValue<T>(string rId, T Default)
		{
			T rValue = Default;
			m_DefaultUsed = true;

			// see if we can return a value:
			string sValue;

 			string xPath = PrefixRoot(rId);
			try 
			{
				XmlNode xNode = xDoc.SelectSingleNode(xPath);
				if (xNode != null)
				{
					sValue = xNode.InnerText;
					if (sValue != null)
					{
						rValue = SIGeneric.ParseType<T>(sValue, Default);
						m_DefaultUsed = false;
					}
				}
			}
			catch (System.Exception MlErr)
			{
				if (m_ParseException)
					throw new Exception("Syntax error for: " + xPath + ": " + MlErr.Message, MlErr);
			}
			return rValue;
		}


		/// <summary>
		/// Read an XML element parameter from the specified XmlCfgFile object.
		/// </summary>
		/// <typeparam name="T">Expected type for returned value (e.g. int, ushort).</typeparam>
		/// <param name="rId">ID string for the parameter (matching the XML element).</param>
		/// <param name="AttribName">The attribute name to be returned.</param>
		/// <param name="Default">Default value if the element or attribute is missing.</param>
		/// <returns>Specified default value, or the expected type.</returns>
		public T GetValue<T>(string rId, string AttribName, T Default)
		{
			T rValue = Default;
			m_DefaultUsed = true;
			// ------------------------------
			XmlNode xNode, xSub;
			string xPath = PrefixRoot(rId);
			try 
			{
				xNode = xDoc.SelectSingleNode(xPath);
				if (xNode != null)
				{
					XmlAttributeCollection xAll = xNode.Attributes;
					xSub = xAll.GetNamedItem(AttribName);
					if (xSub != null)
					{
						rValue = SIGeneric.ParseType<T>(xSub.InnerText, Default);
						m_DefaultUsed = false;
					}
				}
			}
			catch (System.Exception MlErr)
			{
				if (m_ParseException)
					throw new Exception(xPath + " (" + AttribName + "): " + MlErr.Message, MlErr);
			}
			return rValue;
		}

		#endregion
	}
	#endregion

	#endregion
}
