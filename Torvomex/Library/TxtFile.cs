using System.IO;

namespace Torvomex.Library
{
    /// <summary>
    /// Basic text file read and write using Create, Write, Flush and Close
    /// This class is usable, but needs wrapping to allow extra functions
    /// </summary>
    public abstract class TxtFile
    {
        protected string m_FullPathName;
        protected FileStream m_FS;
        protected StreamWriter m_SW;
        protected bool m_IsOpen;

        public abstract void Open(string filename);
        public abstract string Read();

        /// <summary>
        /// extra method to write a specific type of string
        /// </summary>
        public abstract void Write(string textline);

        /// <summary>
        /// class constructor
        /// </summary>
        public TxtFile()
        {
            m_FullPathName = string.Empty;
            m_FS = null;
            m_SW = null;
            m_IsOpen = false;
        }

		/// <summary>
		/// class destructor - ensures clean close
		/// </summary>
		~TxtFile()
        {
            Close();
        }

        /// <summary>
        /// must be called in parent Open
        /// </summary>
        protected void DoOpenAction()
        {
            // m_FullPathName must already hold the path set by the derived Open; Append creates a
            // missing file and writes after any existing text.
            m_FS = new FileStream(m_FullPathName, FileMode.Append); 
            m_SW = new StreamWriter(m_FS);
            m_IsOpen = (m_FS != null) && (m_SW != null);
        }

        /// <summary>
        /// close open links
        /// </summary>
        public void Close()
        {
            m_IsOpen = false;
            m_FullPathName = (""); // so cannot reopen in a new file

            // Each handle is nulled after release, so a second Close, including the one from the
            // destructor, does nothing further.
            if (m_SW != null)
            {
                // Closing the writer first flushes its buffered text into the file stream before
                // that stream is closed.
                try {m_SW.Close();} catch {;}
                m_SW.Dispose();
                m_SW = null;
            }

            if (m_FS != null)
            {
                m_FS.Close();
                m_FS.Dispose();
                m_FS = null;
            }
        }

        #region properties

        public bool IsOpen 
        {
            get {return m_IsOpen;}
        }

        public string FileName
        {
            get{ return m_FullPathName;}
        }

        #endregion properties
    }
}
