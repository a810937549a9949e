namespace VELMERA.Library.FileIO
{
    /// <summary>
    /// Holds one FileStream for derived log classes. Derived classes read and write through m_FS
    /// directly.
    /// </summary>
    public abstract class aTxtLogFile
    {
        // FIELDS
        private string m_FullPathName;
        private bool m_IsOpen;
        private bool m_newAtOpen;
        private bool m_useExceptions;
        protected System.IO.FileStream m_FS;
        // CONSTRUCTOR
        public aTxtLogFile()
        {
            m_FullPathName = string.Empty;
            m_FS = null;
            m_IsOpen = false;
        }
        ~aTxtLogFile()
        {
            // Calls the virtual Close, so a derived Close also runs at finalisation.
            Close();
        }
        // ********
        // abstract
        // ********
        /// <summary>Reads the next text line from the log.</summary>
        public abstract string Read();

        /// <summary>Returns success of the operation.</summary>
        public abstract bool Write(string textline);


        // *****
        // PROPS
        // *****
        /// <summary>Gets the full name of the opened file.</summary>
        public string FileName
        {
            get { return m_FullPathName; }
        }
        /// <summary>Gets the current open status of the file.</summary>
        public bool IsOpen
        {
            get { return m_IsOpen; }
        }
        /// <summary>Gets the status of the file after opening : new file, = True; else false</summary>
        public bool NewAtOpen
        {
            get { return m_newAtOpen; }
        }
        /// <summary>Gets, sets whether exceptions should be used instead of returning status output.</summary>
        public bool UseExceptions
        {
            get { return m_useExceptions; }
            set { m_useExceptions = value; }
        }
        /// <summary>Opens the file with the given mode and access.</summary>
        public virtual bool Open(string filename, System.IO.FileMode mode, System.IO.FileAccess access)
        {
            m_FullPathName = filename;
            // Existence is tested before the stream is created, so OpenOrCreate on a missing file
            // reports NewAtOpen as true.
            m_newAtOpen = !System.IO.File.Exists(m_FullPathName);
            m_FS = new System.IO.FileStream(m_FullPathName, mode, access);
            // The FileStream constructor throws on failure rather than returning null, so open
            // errors surface as exceptions.
            m_IsOpen = m_FS != null;
            return m_IsOpen;
        }
        public virtual void Close()
        {
            m_IsOpen = false;
            // FileName is empty after Close. Repeated calls are harmless, because m_FS is nulled.
            m_FullPathName = "";
            if (m_FS != null)
            {
                m_FS.Close();
                m_FS.Dispose();
                m_FS = null;
            }
            m_IsOpen = false;
        }
     }   // class
}   // namespace
