/*
 * Provides text-file helpers: two timestamped logs built on TxtFile, a plain line writer and
 * reader over a FileStream, and a folder search that filters file names. The logs set
 * m_FullPathName before calling DoOpenAction, and they write each line as a TimeStamp string, a
 * comma and the text, flushing at once. Lines written while a log is not open are dropped.
 * DailyTimeStampLog adds a yyyyMMdd suffix to its base name and, through a handler registered with
 * AppControl, closes and reopens under a new name when the day changes. FileMatch keeps its result
 * lists in step with its settings by clearing or rebuilding them in the property setters.
 */
namespace Torvomex.Library
{
    /// <summary>
    /// Time-stamped log, optionally with separators in the time-stamp.
    /// </summary>
    public class TimeStampLog : Torvomex.Library.TxtFile
    {
        // FIELDS
        private TimeStamp ts;

        // CONSTRUCTOR
        public TimeStampLog(string fullfilename)
        {
            // The TimeStamp must exist before the formatting properties are used, since each of
            // them forwards straight to it.
            ts = new TimeStamp();
            // The path is assigned before DoOpenAction so that the open acts on this file name.
            m_FullPathName = fullfilename;
            DoOpenAction();
        }

        // *****
        // PROPS // The time stamp formatting properties
        // *****
        public bool Delimited
        {
            // Each formatting property passes through to the TimeStamp, so a change applies from
            // the next line written.
            get { return ts.Delimited; }
            set { ts.Delimited = value; }
        }
        public string DateDelim
        {
            get { return ts.DateDelim; }
            set { ts.DateDelim = value; }
        }
        public string mSecDelim
        {
            get { return ts.mSecDelim; }
            set { ts.mSecDelim = value; }
        }
        public string TimeDelim
        {
            get { return ts.TimeDelim; }
            set { ts.TimeDelim = value; }
        }
        public bool UseDate
        {
            get { return ts.UseDate; }
            set { ts.UseDate = value; }
        }
        public bool UseMilliseconds
        {
            get { return ts.UseMilliseconds; }
            set { ts.UseMilliseconds = value; }
        }
        public bool UseUTC
        {
            get { return ts.UseUTC; }
            set { ts.UseUTC = value; }
        }
        
        // ****************
        // PUBLIC FUNCTIONS
        // ****************
        public override void Open(string filename)
        {
            throw new System.NotImplementedException();
        }
        public override string Read()
        {
            throw new System.NotImplementedException();
        }
        public override void Write(string textline)
        {
            // A closed log silently discards lines; the null check runs only once the log is open.
            if (this.m_IsOpen)
            {
            if (textline == null)
                throw new System.IO.InvalidDataException("Null data supplied for time-stamped log output.");
                // For example, a TimeStamp string T and the text abc give the line T,abc. Flushing
                // after every line keeps the file current if the process stops.
                m_SW.WriteLine(ts.ToString() + "," + textline);  // use comma delimiters
                m_SW.Flush();
            }
        }
     }

    /// <summary>
    /// A thin line writer that owns a FileStream and a StreamWriter from construction until Close
    /// or Dispose. Nothing is flushed except by Close, so written text may stay buffered until
    /// then.
    /// </summary>
    public class PlainTextWriter : ITextFileWriter, System.IDisposable
    {
        // FIELDS
        private System.IO.FileStream m_FS;
        private System.IO.StreamWriter m_SW;
        private string m_filename;
        private bool m_isOpen;

        // *************
        // Public methods
        // *************
        public string Filename
        {
            get { return m_filename;   }
        }

        public bool IsOpen
        {
            get { return m_isOpen; }
        }
        
        // CONSTRUCTOR
        public PlainTextWriter(string Filename)
        {
            if (string.IsNullOrEmpty(Filename))
            {
                throw new System.ArgumentException("Filename must not be blank");
            }
            m_filename = Filename;
            // FileMode.Create creates the file or truncates an existing one to zero length, so
            // earlier content is lost.
            m_FS = new System.IO.FileStream(m_filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            m_SW = new System.IO.StreamWriter(m_FS);
            m_isOpen = true;
        }

        public void Dispose()
        {
            Close();
        }

        public void Close()
        {
            // m_isOpen guards the release, so Close and Dispose may be called repeatedly and only
            // the first call does the work.
            if (m_isOpen)
                {
                m_isOpen = false;
                if (m_SW != null)
                {
                    // Closing the StreamWriter flushes its buffer before the stream is released.
                    m_SW.Close();
                    m_SW = null;
                }
                if (m_FS != null)
                {

                    m_FS.Close();
                    m_FS.Dispose();
                    m_FS = null;
                }
            }
        }

        public void Write(string text)
        {
            {
                // Valid only while the writer is open, because Close sets m_SW to null.
                m_SW.Write(text);
            }
        }

        public void WriteLine(string line)
        {
            {
                m_SW.WriteLine(line);
            }
        }

        /// <summary>
        /// Writes each element as its own line; a null element writes an empty line.
        /// </summary>
        public void WriteAllLines(string[] lines)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                m_SW.WriteLine(lines[i]);
            }
        }
    }

    /// <summary>
    /// A line reader over an existing file; like the writer, it holds its streams open until Close
    /// or Dispose.
    /// </summary>
    public class PlainTextReader : ITextFileReader, System.IDisposable
    {
        // FIELDS
        private System.IO.FileStream m_FS;
        private System.IO.StreamReader m_SR;
        private string m_filename;
        private bool m_isOpen;

        // *************
        // Public methods
        // *************
        public string Filename
        {
            get { return m_filename; }
        }

        public bool IsOpen
        {
            get { return m_isOpen; }
        }

        // CONSTRUCTOR
        public PlainTextReader(string Filename)
        {
            if (string.IsNullOrEmpty(Filename))
            {
                throw new System.ArgumentException("Filename must not be blank");
            }
            // Existence is checked up front, so a missing file gives an ArgumentException with
            // this message instead of a FileStream exception.
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.ArgumentException("File must exist to be read.");
            }
            m_filename = Filename;
            // FileMode.Open with read access never creates or changes the file.
            m_FS = new System.IO.FileStream(m_filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            m_SR = new System.IO.StreamReader(m_FS);
            m_isOpen = true;
        }

        public void Dispose()
        {
            Close();
        }

        public void Close()
        {
            if (m_isOpen)
            {
                m_isOpen = false;
                if (m_SR != null)
                {
                    // Errors from closing the reader are swallowed so that the FileStream below is
                    // still released.
                    try {m_SR.Close(); } catch { }
                    m_SR = null;
                }
                if (m_FS != null)
                {

                    m_FS.Close();
                    m_FS.Dispose();
                    m_FS = null;
                }
            }
        }

        public string ReadLine()
        {
            // Returns null once the end of the stream is reached.
            return m_SR.ReadLine();
        }

        /// <summary>
        /// Reads from the current position rather than the start of the file, so lines already
        /// taken by ReadLine are not returned again. At the end of the stream the result is an
        /// empty array.
        /// </summary>
        public string[] ReadAllLines()
        {
            System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
            while (!m_SR.EndOfStream)
            {
                lines.Add(m_SR.ReadLine());
            }
            return lines.ToArray();
        }

        public bool EndOfStream
        {
            get { return m_SR.EndOfStream; }
        }
    }

    /// <summary>
    /// Lists the files in one folder whose names fit a prefix and extension wildcard and contain a
    /// pattern, along with the names of that folder's subfolders.
    /// </summary>
    public class FileMatch
    {
        // FIELDS
        private string m_folderName;
        private string m_prefix;
        private string m_fileExt;
        private string m_pattern;
        private string[] m_folderList;
        private string[] m_filenameList;


        // CONSTRUCTOR
        public FileMatch()
        {
            m_folderName = string.Empty;
            m_prefix = string.Empty;
            m_pattern = string.Empty;
            // The extension defaults to * so that any extension matches.
            m_fileExt = "*";
            m_folderList = new string[0];
            m_filenameList = new string[0];
        }

        // Properties
        [System.ComponentModel.Description("Gets, sets the folder in which the searching is done.")]
        public string FolderName
        {
            get { return m_folderName; }
            set 
            { 
                m_folderName = value;
                // Changing the folder empties the match results and rebuilds the subfolder list at
                // once. The other setters only empty the results, so Match must be called again to
                // refill them.
                ClearFilenameList();
                RebuildFolderList();
            }
        }
        [System.ComponentModel.Description("Gets, sets the file prefix used in selecting files.")]
        public string Prefix
        {
            get { return m_prefix; }
            set 
            { 
                m_prefix = value;
                ClearFilenameList();
            }
        }
        [System.ComponentModel.Description("Gets, sets the file extension used in selecting files.")]
        public string FileExt
        {
            get { return m_fileExt; }
            set 
            { 
                m_fileExt = value;
                ClearFilenameList();
            }
        }
        [System.ComponentModel.Description("Gets, sets character sequence used to select filenames.")]
        public string Pattern
        {
            get { return m_pattern; }
            set
            {
                m_pattern = value;
                ClearFilenameList();
            }
        }
        [System.ComponentModel.Description("Gets the list of folders found in the main folder.")]
        public string[] FolderList
        {
            get { return m_folderList; }
        }
        [System.ComponentModel.Description("Gets the list of files which match the pattern and file-extension.")]
        public string[] FilenameList
        {
            get { return m_filenameList; }
        }

        /// <summary>
        /// The file system applies the prefix and extension wildcard, then the pattern is applied
        /// as a case-insensitive substring test. For example, prefix log, extension txt and pattern
        /// 2020 search log*.txt, keeping log_2020.txt and dropping log_a.txt. An empty pattern
        /// keeps every file.
        /// </summary>
        public int Match()
        {
            string searchPattern = SetSearchPattern();
            ClearFilenameList();
            // A blank or missing folder leaves the list empty and returns 0.
            if (m_folderName.Length > 0 && System.IO.Directory.Exists(m_folderName))
            {
                string[] rawNames;
                string[] selected;
                rawNames = System.IO.Directory.GetFiles(m_folderName, searchPattern, System.IO.SearchOption.TopDirectoryOnly);
                // selected is sized for the case where every file matches; the first count entries
                // are then copied into an array of exactly that size.
                selected = new string[rawNames.Length];
                string filename;
                int count = 0;
                for (int i = 0; i < rawNames.Length; i++)
                {
                    // Only the file name is kept, without its folder path.
                    filename = System.IO.Path.GetFileName(rawNames[i]);
                    if (filename.ToLower().Contains(m_pattern.ToLower()))
                    {
                        selected[count++] = filename;
                    }
                }
                m_filenameList = new string[count];
                for(int i=0; i<count; i++)
                {
                    m_filenameList[i] = selected[i];
                }
            }
            return m_filenameList.Length;
        }

        // *******
        // PRIVATE
        // *******
        private void RebuildFolderList()
        {
            // The list is reset first, so a blank or missing folder yields an empty list rather
            // than the previous folder's names.
            m_folderList = new string[0];
            if (m_folderName.Length > 0 && System.IO.Directory.Exists(m_folderName))
            {
                string[] folders;
                folders = System.IO.Directory.GetDirectories(m_folderName, "*", System.IO.SearchOption.TopDirectoryOnly);
                m_folderList = new string[folders.Length];
                for (int i = 0; i < folders.Length; i++)
                {
                    m_folderList[i] = System.IO.Path.GetFileName(folders[i]);
                }
            }
        }

        private void ClearFilenameList()
        {
            m_filenameList = new string[0];
        }

        private string SetSearchPattern()
        {
            string extn = m_fileExt;
            // An empty extension falls back to *, so prefix abc gives the search pattern abc*.*.
            if (extn.Length == 0) extn = "*";
            return m_prefix + "*." + extn;
        }
    }

    //0443-2020-07-07-G12
    /// <summary>
    /// Time-stamped log, optionally with separators in the time-stamp.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>The name of the file changes depending on the day the system is run on and
    /// the constructor's filename parameter is adjusted to accommodate the new part of
    /// the filename.</item>
    /// </list>
    /// </remarks>
    public class DailyTimeStampLog : Torvomex.Library.TxtFile
    {
        // FIELDS
        private TimeStamp ts;
        /// <summary>
        /// The name from which the dated file names are derived; the open file has _yyyyMMdd
        /// inserted before this name's extension.
        /// </summary>
        private string m_BaseFileName;
        /// <summary>
        /// Day of year of the currently open file, which CheckForNewDay compares with the current
        /// day to detect a rollover.
        /// </summary>
        private int m_dayNumber;
        /// <summary>
        /// Static, so one lock is shared by every DailyTimeStampLog instance, and the writes and
        /// rollovers of all such logs are serialized against each other.
        /// </summary>
        private static object syncFile = new object();

        // CONSTRUCTOR
        public DailyTimeStampLog(string fullbasefilename)
        {
            ts = new TimeStamp();
            m_BaseFileName = fullbasefilename;
            m_FullPathName = MakeDatedFilename();
            m_dayNumber = System.DateTime.Now.DayOfYear;
            DoOpenAction();

            // Registers CheckForNewDay with AppControl. The finalizer removes it with
            // NotOneSecond, passing a new delegate to the same method on the same instance.
            Torvomex.Library.AppControl.AtOneSecond(new Torvomex.Library.AppControl.OnOneSecond(CheckForNewDay));
        }

        ~DailyTimeStampLog()
        {
            Torvomex.Library.AppControl.NotOneSecond(new Torvomex.Library.AppControl.OnOneSecond(CheckForNewDay));
        }

        // *****
        // PROPS // The time stamp formatting properties
        // *****
        public bool Delimited
        {
            get { return ts.Delimited; }
            set { ts.Delimited = value; }
        }
        public string DateDelim
        {
            get { return ts.DateDelim; }
            set { ts.DateDelim = value; }
        }
        public string mSecDelim
        {
            get { return ts.mSecDelim; }
            set { ts.mSecDelim = value; }
        }
        public string TimeDelim
        {
            get { return ts.TimeDelim; }
            set { ts.TimeDelim = value; }
        }
        public bool UseDate
        {
            get { return ts.UseDate; }
            set { ts.UseDate = value; }
        }
        public bool UseMilliseconds
        {
            get { return ts.UseMilliseconds; }
            set { ts.UseMilliseconds = value; }
        }
        public bool UseUTC
        {
            get { return ts.UseUTC; }
            set { ts.UseUTC = value; }
        }

        // ****************
        // PUBLIC FUNCTIONS
        // ****************
        public override void Open(string filename)
        {
            throw new System.NotImplementedException();
        }
        public override string Read()
        {
            throw new System.NotImplementedException();
        }
        public override void Write(string textline)
        {
            if (m_IsOpen)
            {
                if (textline != null)
                {
                    // Holding the lock stops CheckForNewDay from closing and swapping the file
                    // between WriteLine and Flush.
                    lock (syncFile)
                    {
                        m_SW.WriteLine(ts.ToString() + "," + textline);  // use comma delimiters
                        m_SW.Flush();
                    }
                }
                else
                    throw new System.IO.InvalidDataException("Null data supplied for time-stamped log output.");
            }
        }

        // *******
        // PRIVATE
        // *******
        private string MakeDatedFilename()
        {
            string folder;
            string fileonly;
            string fileExt;
            string modonly;
            string result;
            folder = System.IO.Path.GetDirectoryName(m_BaseFileName);
            fileonly = System.IO.Path.GetFileNameWithoutExtension(m_BaseFileName);
            fileExt = System.IO.Path.GetExtension(m_BaseFileName);
            // For example, a base name run.csv becomes run_ plus the current yyyyMMdd date, keeps
            // .csv and stays in the same folder.
            modonly = fileonly + "_" + System.DateTime.Now.ToString("yyyyMMdd");
            result = System.IO.Path.ChangeExtension(System.IO.Path.Combine(folder, modonly), fileExt);
            return result;
        }
      
        private void CheckForNewDay()
        {
            int dayNo = System.DateTime.Now.DayOfYear;
            // Any change in the day of year triggers the switch, including at year end, where 365
            // or 366 differs from 1.
            if (this.m_dayNumber != dayNo)
            {
                lock(syncFile)
                {
                    // Close, rename and reopen all happen under the lock, so no write reaches a
                    // stream that is being replaced.
                    Close();
                    m_FullPathName = MakeDatedFilename();
                    DoOpenAction();
                }
                m_dayNumber = dayNo;
            }
        }
    }
}
