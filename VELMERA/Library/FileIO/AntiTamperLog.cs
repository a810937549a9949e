/*
 * Keeps an append-only text log in which each line carries a running checksum, so that edits to
 * the file can be detected. Every Write opens the file and appends a line of the form
 * chain;length;timestamp,text. The chain value is the CRC16 of everything after the first four
 * characters, added to the previous line's chain value. Write then rewrites the header's first
 * four hex digits with the bitwise inverse of the new chain, closes the file and marks it
 * read-only. CheckIntegrity replays the chain from the top and accepts the file only if every
 * line's CRC and length agree and the final chain equals the inverted header.
 */
using Torvomex.Library;

namespace VELMERA.Library.FileIO
{
    public class AntiTamperLog : aTxtLogFile
    {
        // FIELDS
        private const string m_pattern = @"^[0-9A-F]{4};[0-9A-F]{4};.*";
        private byte[] m_endbytes;
        private string m_lineEnd;
        private object _fileWrite = new object();   //0212-2020-07-20-G12
        private System.IO.StreamReader m_SR;
        private System.IO.BinaryWriter m_BW;
        /// <summary>
        /// The chain value of the last line written; it is only meaningful while the file is open,
        /// because Close resets it.
        /// </summary>
        private ushort m_LastChecksum;
        /// <summary>
        /// The 1-based line of the first integrity failure, or 0 when none has been found.
        /// </summary>
        private uint m_ErrorLineNo;
        private string m_fullFileName;
        private Torvomex.Library.TimeStamp m_ts;
        private System.IO.FileInfo m_fileInfo;

        // CONSTRUCTOR
        public AntiTamperLog(string fullfilename)
        {
            InitialiseClass();
            m_fullFileName = fullfilename;
            this.Open(fullfilename);
        }
        public AntiTamperLog()
        {
            InitialiseClass();
        }
        private void InitialiseClass()
        {
            m_ts = new Torvomex.Library.TimeStamp();
            m_ErrorLineNo = 0;
            m_LastChecksum = 0;
            // The CR LF line ending is written as raw bytes, so every line ends the same way
            // whatever the platform.
            m_endbytes = new byte[] { 13, 10 };
            m_lineEnd = System.Text.Encoding.ASCII.GetString(m_endbytes);
        }

        // *****
        // PROPS
        // *****
        public string DateDelim
        {
            get { return m_ts.DateDelim; }
            set { m_ts.DateDelim = value; }
        }
        public bool Delimited
        {
            get { return m_ts.Delimited; }
            set { m_ts.Delimited = value; }
        }
        public string mSecDelim
        {
            get { return m_ts.mSecDelim; }
            set { m_ts.mSecDelim = value; }
        }
        public string TimeDelim
        {
            get { return m_ts.TimeDelim; }
            set { m_ts.TimeDelim = value; }
        }
        public bool UseDate
        {
            get { return m_ts.UseDate; }
            set { m_ts.UseDate = value; }
        }
        public bool UseMilliseconds
        {
            get { return m_ts.UseMilliseconds; }
            set { m_ts.UseMilliseconds = value; }
        }
        public bool UseUTC
        {
            get { return m_ts.UseUTC; }
            set { m_ts.UseUTC = value; }
        }
        public uint ErrorLine
        {
            get { return m_ErrorLineNo; }
        }


        // Open and Close the log file
        public bool Open(string filename)
        {
            // An already open log is left as it is and reported as opened; only the stored file
            // name changes.
            bool ok = this.IsOpen;
            m_fullFileName = filename;
            if (!ok)
            {
                //  0213-2020-07-20-G12	03333	Crash occurred here when reading system log during start up of HMIT.
                //                           Next paragraph checks for a read-only log file and makes the log writeable so that the open works...
                if (System.IO.File.Exists(m_fullFileName))
                {
                    m_fileInfo = new System.IO.FileInfo(m_fullFileName);
                    // Read-only is cleared before opening, because Close sets it after every write
                    // and a read-write open would otherwise fail.
                    m_fileInfo.Attributes &= ~System.IO.FileAttributes.ReadOnly;
                } 

                ok = base.Open(m_fullFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                m_BW = new System.IO.BinaryWriter(m_FS);
                ok = ok && m_BW != null;
                // A new file gets a header for chain value 0, which is FFFF;0001; followed by CR
                // LF. An existing file reloads the chain from its header, since Close resets
                // m_LastChecksum to 0.
                if (this.NewAtOpen)
                {
                    m_LastChecksum = 0;
                    WriteHeader();
                }
                else
                {
                    m_LastChecksum = this.ReadLastChecksum();
                }
            }
            return ok;
        }

        // Reads the next text line in the log.
        public override string Read()
        {
            string text = string.Empty;
            string output = string.Empty;
            if (this.IsOpen && m_FS.CanRead && m_SR != null)
            {
                output = string.Empty;
                if(!m_SR.EndOfStream)
                {
                    text = m_SR.ReadLine();
                    // Requires SetStart first, which creates the reader. The first 10 characters
                    // are the four chain digits, a semicolon, the four length digits and a
                    // semicolon, and the rest is timestamp,text. A line of 10 characters or fewer
                    // returns an empty string.
                    if(text.Length > 10)                  // must be at least large enough for timestamp data
                        output = text.Substring(10, text.Length - 10);
                }
            }
            else if (this.UseExceptions) throw new System.IO.IOException("File not open.");
            return output;
        }
        // Sets the start of the file for reading.
        public bool SetStart()
        {
            bool ok = false;
            if (this.IsOpen && m_FS.CanRead)
            {
                // A new reader is made over the shared FileStream, rewound, and moved past the
                // header so that Read starts at the first entry.
                m_SR = new System.IO.StreamReader(m_FS);
                if (m_SR != null)
                {
                    m_SR.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    ReadHeader(m_SR);
                    ok = true;
                }
            }
            else if (this.UseExceptions) throw new System.IO.IOException("File not open.");
            return ok;
        }
        // Are we at the end of the log file?
        public bool EOF()
        {
            bool res=true;
            if(this.IsOpen && m_SR != null)
            {
                res = m_SR.EndOfStream;
            }
            else if (this.UseExceptions) throw new System.IO.IOException("File not open.");
            return res;
        }
        // Write data to the log file with timestamp, chained CRC-16 checksum and length
        public override bool Write(string textline)
        {
            bool written = false;
            if (textline != null)
            {
                lock (_fileWrite)   //0212-2020-07-20-G12
                {
                    if (this.Open(m_fullFileName))  //0212-2020-07-20-G12
                    {
                        // CR and LF become | so that an entry stays on one physical line, which
                        // CheckIntegrity and Read both depend on.
                        textline = textline.Replace('\n', '|');
                        textline = textline.Replace('\r', '|');
                        string newtext = m_ts.ToString() + "," + textline;
                        // The length counts the timestamp, the comma and the text, written as four
                        // uppercase hex digits.
                        string len = newtext.Length.ToString("X04");
                        string local = ";" + len + ";" + newtext;
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(local);
                        ushort chk = CRC16.Calculate(bytes);
                        // For example, a previous chain of 0x1234 and a line CRC of 0xF000 give
                        // 0x0234, because the sum wraps at 16 bits; the header then holds FDCB,
                        // the inverse.
                        ushort newcheck = (ushort)(chk + m_LastChecksum);

                        // move to the end of the file
                        m_BW.Seek(0, System.IO.SeekOrigin.End);
                        // The seek above puts the line at the end of the file; the line is written
                        // as ASCII bytes followed by CR LF.
                        string outstr = newcheck.ToString("X04") + local + m_lineEnd;
                        m_BW.Write(System.Text.Encoding.ASCII.GetBytes(outstr));

                        // change the last checksum value
                        m_LastChecksum = newcheck;
                        // The header is updated before Close resets m_LastChecksum, so the next
                        // Write can read the chain back from the header.
                        this.UpdateHeader();
                        this.Close();   //0212-2020-07-20-G12
                        written = true;
                    }
                }
            }
            else if (this.UseExceptions) throw new System.IO.InvalidDataException("No data supplied for output.");
            return written;
        }
        // Closes the log file
        public override void Close()
        {
            m_LastChecksum = 0;
            m_ErrorLineNo = 0;
            if(m_SR != null) m_SR.Close();
            if (m_BW != null) m_BW.Close();
            if (m_fileInfo == null && !string.IsNullOrEmpty(m_fullFileName)) m_fileInfo = new System.IO.FileInfo(m_fullFileName);
            base.Close();
            // Read-only is set after the stream is released, and Open clears it again before the
            // next write.
            if (m_fileInfo != null) m_fileInfo.Attributes |= System.IO.FileAttributes.ReadOnly;
        }
        public bool CheckIntegrity()
        {
            uint linecount = 0;             //count the file lines for the error message
            ushort lastcheck = 0;
            ushort storedcheck = 0;
            bool ok = false;
            m_ErrorLineNo = 0;
            if (this.IsOpen && m_FS.CanRead)
            {
                m_SR = new System.IO.StreamReader(m_FS);
                if (m_SR != null)
                {
                    m_SR.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    storedcheck = this.ReadHeader(m_SR);
                    ok = true;
                    linecount++;
                    while (!m_SR.EndOfStream)
                    {
                        string text = m_SR.ReadLine();
                        linecount++;
                        // m_pattern requires four hex digits, a semicolon, four hex digits and a
                        // semicolon; the header line fits it too.
                        if (System.Text.RegularExpressions.Regex.IsMatch(text, m_pattern))
                        {
                            string checkStr = text.Substring(0, 4);
                            string lenStr = text.Substring(5, 4);
                            // checkData is everything after the chain digits, which is the same
                            // text whose CRC Write added to the chain.
                            string checkData = text.Substring(4, text.Length - 4);
                            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(checkData);
                            ushort storedchk = System.UInt16.Parse(checkStr, System.Globalization.NumberStyles.HexNumber);
                            int length = System.Int32.Parse(lenStr, System.Globalization.NumberStyles.HexNumber);
                            // The stored length must equal the number of characters after the
                            // first 10, which is the part Write measured.
                            int lineLen = System.Math.Max(0, text.Length-10);

                            // Subtracting the previous chain value recovers this line's own CRC;
                            // for example, 0x0234 - 0x1234 wraps to 0xF000.
                            bool verdict = CRC16.Verify((ushort)(storedchk - lastcheck), bytes);
                            if (verdict && length == lineLen)
                            {
                                lastcheck = storedchk;
                            }
                            else
                            {
                                // A CRC or length failure stops the scan and returns false even
                                // when UseExceptions is set; only a line that does not fit the
                                // pattern throws.
                                m_ErrorLineNo = linecount;
                                ok = false;
                                break;
                            }
                        }
                        else
                        {
                            ok = false;
                            m_ErrorLineNo = linecount;
                            if (!this.UseExceptions) break;
                            throw new System.Exception("File integrity broken at line " + linecount.ToString());
                        }
                    }
                    // The stream is rewound afterwards, leaving the position at the start of the
                    // file.
                    m_SR.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                }
            }
            else if (this.UseExceptions)
            {
                m_ErrorLineNo = linecount;
                throw new System.FieldAccessException("File content not available for read.");
            }

            // The chain after the last line must equal the inverted header, so a log with no
            // entries must have the header FFFF.
            return ok && lastcheck == (ushort)(~storedcheck);
        }

        // *******
        // PRIVATE
        // *******
        private void WriteHeader()
        {
            string inv = ((ushort)(~m_LastChecksum)).ToString("X04");
            // The header has the same shape as a data line, so it matches m_pattern; 0001 is a
            // fixed field.
            string txt = inv + ";0001;" + m_lineEnd;
            m_BW.Seek(0, System.IO.SeekOrigin.Begin);
            m_BW.Write(System.Text.Encoding.ASCII.GetBytes(txt));
        }
        private void UpdateHeader()
        {
            string inv = ((ushort)(~m_LastChecksum)).ToString("X04");
            m_BW.Seek(0, System.IO.SeekOrigin.Begin);
            // Only the four chain digits are overwritten, and the rest of the header line stays as
            // first written.
            m_BW.Write(System.Text.Encoding.ASCII.GetBytes(inv));
        }
        private ushort ReadLastChecksum()
        {
            ushort read = 0;
            // Reads four bytes from the position of the freshly opened stream, which is the start
            // of the header. The value is inverted back, so FDCB yields 0x0234.
            System.IO.BinaryReader br = new System.IO.BinaryReader(m_FS);
            byte[] bytes = br.ReadBytes(4);
            string res = System.Text.Encoding.ASCII.GetString(bytes);
            read = System.UInt16.Parse(res, System.Globalization.NumberStyles.HexNumber);
            return (ushort)(~read);
        }
        private ushort ReadHeader(System.IO.StreamReader sr)
        {
            ushort saved = 0;
            string line = sr.ReadLine();
            // A first line that does not fit the pattern yields 0.
            if (System.Text.RegularExpressions.Regex.IsMatch(line, m_pattern))
            {
                string checkStr = line.Substring(0, 4);
                saved = System.UInt16.Parse(checkStr, System.Globalization.NumberStyles.HexNumber);
            }

            return saved;
        }
     }
}
