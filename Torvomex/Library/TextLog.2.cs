namespace Torvomex.Library
{
    /// <summary>
    /// Text File handling for a log
    /// </summary>
    public class TextLog : Torvomex.Library.TxtFile
    {
        // CONSTRUCTOR
        public TextLog(string fullfilename)
        {
            m_FullPathName = fullfilename;
            DoOpenAction();
        }
        public override void Open(string filename)
        {
            throw new System.NotImplementedException();
        }
        public override string Read()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Null text throws instead of being skipped. Each line is flushed at once so it reaches
        /// the file stream before Write returns.
        /// </summary>
        public override void Write(string textline)
        {
            if (textline != null)
            {
                m_SW.WriteLine(textline);
                m_SW.Flush();
            }
            else throw new System.IO.InvalidDataException("No data supplied for output.");
        }
    }

    /// <summary>An Optional Log File</summary>
    /// <remarks>
    ///<para>This log only opens a file when an instance of the class is created and a valid
    /// filename is used otherwise the log is "closed".</para>
    ///<para>To add new paths or files to the log the Open method must be called.</para>
    ///</remarks>
    public class OptionalLog : Torvomex.Library.TxtFile
    {
        // CONSTRUCTOR
        public OptionalLog(string fullfilename)
        {
            m_FullPathName = fullfilename;
            DoOpenAction();
        }

        // Destructor Do the clearing-up work
        ~OptionalLog()
        {
            Close();
        }
        // Other OPEN
        public override void Open(string fullfilename)
        {
            // The current file is closed before the name is replaced, so only one file is held at
            // a time.
            Close();
            m_FullPathName = fullfilename;
            DoOpenAction();
        }

        public override string Read()
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Unlike TextLog, this drops the line silently when the log is closed or the text is null.
        /// </summary>
        public override void Write(string textline)
        {
            if (m_IsOpen && textline != null)
            {
                m_SW.WriteLine(textline);
                m_SW.Flush();
            }
        }
    }
}
