using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Torvomex.Library
{
    /// <summary>
    /// Static, process-wide translation state: one active language, its table, the default-language
    /// fallback table, and the original captions of translated controls.
    /// </summary>
    public static class Localise
    {
        private static Dictionary<string, string> stringTableLocal = new Dictionary<string, string>();      // Contains the ID/string pairs of the currently selected language
        private static Dictionary<string, string> stringTableDefault = new Dictionary<string, string>();    // Contains the ID/string pairs of the default (English) language
        private static string m_LangID = null;
        private static string m_LangName = null;
        private static string m_langEnglishName = null;
        private static string m_CultureID = null;
        private static string m_LangFilePath = null;
        /// <summary>
        /// Maps each translated control to its original "@" caption, so it can be re-translated
        /// after a language change or restored later.
        /// </summary>
        private static Dictionary<Control, string>  m_FixedIdSet=new Dictionary<Control,string>();
        private static Dictionary<string, string> LanguageNameSet=null;
        private const string m_DefaultLanguage = "EN";
        private const string m_DefaultLangName = "English";
        private const string m_DefaultCulture = "en-GB";
        private const string m_LangFileType = ".xml";
        private const string m_TextSection = "__Main__";
        private const string m_IdItem = "LangID";

        // Language ID (E.G. EN, FR etc)
        public static string LangID
        {
            get { return m_LangID; }
        }

        // Language Human readable language name (NOT surface text)
        public static string LanguageName
        {
            get { return m_LangName; }
        }
        public static string LanguageEnglishName
        {
            get { return m_langEnglishName; }
        }

        public static string CultureID
        {
            get { return m_CultureID; }
        }

        public static void Initialise(string LangPath, string LangID)
        {
            m_LangFilePath = LangPath;
            m_LangID = LangID;
            stringTableLocal = new Dictionary<string, string>();      
            // When the chosen language is the default, both tables are the same dictionary, so
            // fallback lookups cost nothing extra.
            stringTableDefault = stringTableLocal;
            m_FixedIdSet = new Dictionary<Control, string>();

            string langFile;
            // Either the short code or the culture name counts as the default language; e.g.
            // "en-GB" skips loading a separate fallback.
            if ((m_LangID!=m_DefaultLanguage) &&(m_LangID!=m_DefaultCulture))
            {
                 // Get the English or Default file
                 stringTableDefault = new Dictionary<string, string>();      
                 langFile = Path.ChangeExtension(Path.Combine(m_LangFilePath, m_DefaultLanguage), m_LangFileType);
                 // Tries the short-code file first, then the culture-named file; if neither exists
                 // the fallback table stays empty.
                 if (File.Exists(langFile))
                 {
                    LoadTable(langFile, stringTableDefault);
                }
                 else
                 {
                    langFile = Path.ChangeExtension(Path.Combine(m_LangFilePath, m_DefaultCulture), m_LangFileType);
                    if (File.Exists(langFile))
                    {
                        LoadTable(langFile, stringTableDefault);
                    }
                }
            }
            langFile = Path.ChangeExtension(Path.Combine(m_LangFilePath, m_LangID), m_LangFileType);
            // Unlike the fallback, the chosen language file is loaded without an existence check,
            // so a missing file surfaces as an IOException from LoadTable.
            LoadTable(langFile, stringTableLocal);
            m_LangName = GetLanguageName(m_LangID);
            m_CultureID = GetCultureName(m_LangID);
            m_langEnglishName = GetLanguageEnglishName(m_LangID);
        }

        public static string Translate(string ItemID)   // Translate a language ID into a string
        {
            string itemText = ItemID;
            if ((stringTableLocal != null) && ItemID.StartsWith("@"))
            {
                string id = m_TextSection + "::" + ItemID;
                if (stringTableLocal.ContainsKey(id))       // If the language string exists
                    itemText = stringTableLocal[id].Trim();    // return the corresponding string for the local language
                else
                    if (stringTableDefault.ContainsKey(id))    // or the default language
                        itemText = stringTableDefault[id].Trim();
            }
            return itemText;
        }

        public static string TranslateToDefault(string ItemID)   // Translate a language ID into a string in the default language
        {
            string itemText = ItemID;
            if ((stringTableDefault != null)  && ItemID.StartsWith("@"))
            {
                string id = m_TextSection + "::" + ItemID;
                if (stringTableDefault.ContainsKey(id))    // or the default language
                    itemText = stringTableDefault[id].Trim();
            }
            return itemText;
        }

        // Localises text in a Page (form, dialog, etc)
        // This is done by scanning the control tree for those control with a Text property starting with the Language section @
        // This ID is used to translate the text into the new language
        // Any control which loses its text because of the translation is added to a list so that the text may be restored
        public static void Translate(Control parent)
        {
            
            if (stringTableLocal != null)
            {
                foreach (Control c in GetChildControls(parent, null))
                {

                    try
                    {
                        if (c.Text.StartsWith("@"))
                        {
                            // The first "@" caption seen is kept; later passes find translated
                            // text (no "@") and re-translate from this stored ID.
                            if (!m_FixedIdSet.ContainsKey(c))
                                m_FixedIdSet.Add(c, c.Text);
                            c.Text = Translate(c.Text);
                        }
                        else
                        {
                            if (m_FixedIdSet.ContainsKey(c))
                            {
                                string tx = m_FixedIdSet[c].Trim();
                                c.Text = Translate(tx);
                            }
                        }
                    }
                    catch (NotSupportedException)
                    { }
                }

                try
                {
                    // The parent's own caption is translated every time but not recorded, so after
                    // the first pass its "@" ID is lost and later passes leave it unchanged.
                    parent.Text = Translate(parent.Text);
                }
                catch (NotSupportedException)
                { }
           }
        }

        public static void Restore(Control parent)  // Restore any translated text on a Page to its default state
        {
            if (m_FixedIdSet!=null)
                foreach (Control c in GetChildControls(parent, null))
                {
                    if (m_FixedIdSet.ContainsKey(c))
                    {
                        c.Text = m_FixedIdSet[c].Trim();
                        // Removing the entry means a later Translate treats the restored "@"
                        // caption as new again.
                        m_FixedIdSet.Remove(c);
                    }
                }
        }

        // Given a file path, load its ID/string pairs into its language Hash table
        private static void LoadTable(string LanguageFile, Dictionary<string, string> table)
        {
            try
            {
                // Expected layout: section elements with a name attribute, each holding string
                // elements with an id attribute, a text child and an optional comment child. Keys
                // become "section::id".
                using (XmlReader reader = XmlReader.Create(LanguageFile))
                {

                    reader.ReadToDescendant("section");         // Locate the Text section
                    do
                    {
                        reader.MoveToAttribute("name");         // Get its name property and store it
                        string section = reader.ReadContentAsString();
                        reader.MoveToElement();                      
                        reader.ReadToDescendant("string");            // For each string stored
                        do
                        {
                            reader.MoveToAttribute("id");       // Get its ID  and store it
                            string id = reader.ReadContentAsString();
                            reader.MoveToElement();
                            reader.ReadToDescendant("text");  // Get its text and store it
                            string text = reader.ReadElementContentAsString();

                            if (reader.ReadToNextSibling("comment"))
                            {
                                reader.ReadElementContentAsString();            // Move onto comment (if present)
                            }

                            // Consumes the string end tag so the next sibling read starts at the
                            // following string element.
                            reader.ReadEndElement();
                            id = section + "::" + id;              // Join section and id for entry in hash table
                            // Indexer assignment lets a repeated id overwrite the earlier entry
                            // instead of throwing.
                            table[id] = text;                               // Store a string in the appropriate hash table under its ID
                        }
                        while (reader.ReadToNextSibling("string"));
                        reader.ReadEndElement();

                    }
                    while (reader.ReadToNextSibling("section"));

                }
            }
            catch (XmlException e)
            {
                // Malformed XML is reported as an ApplicationException; every other failure,
                // including a missing file, becomes an IOException and the original message is
                // discarded.
                throw new System.ApplicationException(String.Format("The file {0} is invalid.\n {1}", LanguageFile, e.Message));
            }
            catch
            {
                throw new System.IO.IOException(String.Format("Cannot open file {0}.", LanguageFile));
            }
        }

        /// <summary>
        /// Depth-first flattening of the whole control tree; a null type returns every descendant.
        /// The root itself is not included.
        /// </summary>
        private static Control[] GetChildControls(Control ctrl, Type ctrlType)
        {

            ArrayList ctrls = new ArrayList();
            foreach (Control ctr in ctrl.Controls)
            {
                if ((ctrlType == null) || ctrlType.IsAssignableFrom(ctr.GetType()))
                    ctrls.Add(ctr);
                ctrls.AddRange(GetChildControls(ctr, ctrlType));
            }
            return (Control[])ctrls.ToArray(typeof(Control));
        }


        // Given a language code acquire the human readable version form the xml file
        private static string GetLanguageName(string ID)
        {
            // Any failure to open or read the file silently yields the default name, so a missing
            // file reads as "English".
            string sLangName = m_DefaultLangName;
            string langFile = Path.ChangeExtension(Path.Combine(m_LangFilePath, ID), m_LangFileType);
            try
            {
                using (XmlReader reader = XmlReader.Create(langFile))
                {

                    reader.ReadToDescendant("StringTable");      
                    reader.MoveToAttribute("Language");       
                    sLangName = reader.ReadContentAsString();
                    reader.Close();
                }
            }
            catch
            {
               
            }
            return sLangName;
        }
        private static string GetLanguageEnglishName(string ID)
        {
            string sLangName = m_DefaultLangName;
            string langFile = Path.ChangeExtension(Path.Combine(m_LangFilePath, ID), m_LangFileType);
            try
            {
                using (XmlReader reader = XmlReader.Create(langFile))
                {

                    reader.ReadToDescendant("StringTable");
                    reader.MoveToAttribute("EnglishName");
                    sLangName = reader.ReadContentAsString();
                    reader.Close();
                }
            }
            catch
            {

            }
            return sLangName;
        }
       private static string GetCultureName(string ID)
        {
            // As with the names, an unreadable file yields the default culture rather than an
            // error.
            string sCultureID = m_DefaultCulture;
            string langFile = Path.ChangeExtension(Path.Combine(m_LangFilePath, ID), m_LangFileType);
            try
            {
                using (XmlReader reader = XmlReader.Create(langFile))
                {

                    reader.ReadToDescendant("StringTable");
                    reader.MoveToAttribute("Culture");
                    sCultureID = reader.ReadContentAsString();
                    reader.Close();
                }
            }
            catch
            {

            }
            return sCultureID;
        }

        // List of all the languages by their human readable language name
        public static string[] LanguageList()
        {
            LanguageNameSet = new Dictionary<string, string>();
            DirectoryInfo dir = new DirectoryInfo(m_LangFilePath);
            FileInfo[] files = dir.GetFiles("*.xml");
            foreach (FileInfo f in files)
            {
                try
                {
                    // Strips the four-character ".xml" extension to recover the language ID from
                    // the file name.
                    string id = f.Name.Substring(0, f.Name.Length - 4);
                    string langname = GetLanguageName(id);
                    // Languages sharing a display name collapse to one entry; the last file
                    // enumerated wins.
                    if (langname.Length > 0)
                        LanguageNameSet[langname] = id;
                }
                catch
                { }
            }
            string[] names = new string[LanguageNameSet.Count];
            {
                int i = 0;
                foreach (string nm in LanguageNameSet.Keys)
                {
                    names[i++] = nm;
                }
            }
            return names;
        }

        // Given a human readable language name, return its language code
        public static string IDforLanguage(string name)
        {
            string ID = m_DefaultLanguage;
            // Builds the name-to-ID map on first use; it is only refreshed by calling LanguageList
            // again.
            if (LanguageNameSet == null)
                LanguageList();
            if (LanguageNameSet.Count > 0)
            {
                // A name not in the map throws KeyNotFoundException; the default ID is returned
                // only when no languages were found.
                ID = LanguageNameSet[name];
            }
            return ID;
        }
    }
}
