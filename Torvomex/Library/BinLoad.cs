using System;
using System.IO;

namespace Torvomex.Library
{
    /// <summary>
    /// This class will read data from a binary stream.
    /// It doesn't check the data format, which MUST match the data format being written earlier by the BinStore class
    /// </summary>
    public class BinLoad
    {
        #region Member Variables

        private FileStream m_FS;
        private BinaryReader m_BR;
        /// <summary>
        /// This is read from the first 8 bytes. Once the constructor returns, it always equals the
        /// contentID argument.
        /// </summary>
        private ulong m_fileContentID;

        #endregion

        #region Public Properties

        /// <summary>
        /// Read only 64-bit content Id/checksum
        /// It gets written into the file by the BinStore class and we read and verify in this class automatically for you!
        /// </summary>
        public ulong ContentID
        {
            get { return m_fileContentID; }
        }

        #endregion

        #region Constructors

        public BinLoad(string Filename, ulong contentID)
        {
            m_FS = new FileStream(Filename, FileMode.Open, FileAccess.Read);
            m_BR = new BinaryReader(m_FS);

            // A file shorter than 8 bytes throws EndOfStreamException here.
            m_fileContentID = ReadUInt64();
            if (m_fileContentID != contentID)
            {
                // When the constructor throws, the caller gets no instance to close, so the file
                // is closed before the throw.
                Close();
                // The message shows the expected ID in hex. For example, 255 appears as 0xFF.
                throw new InvalidDataException("Mismatch ContentID: 0x" + contentID.ToString("X") + " in File: " + Filename);
            }
        }

        ~BinLoad()
        {
            // we won't remember to close the file stream and binary reader reliably
            // so we add this.
            Close();
        }

        /// <summary>
        /// Closes the current C# FileHandle (if any)
        /// </summary>
        public void Close()
        {
            // Closing the reader also closes m_FS. The fields are not cleared, so reads after
            // Close throw ObjectDisposedException.
            if (m_BR != null)
            {
                m_BR.Close();
            }

            if (m_FS != null)
            {
                m_FS.Close();
                m_FS.Dispose();
            }

        }
        #endregion

        #region Reading Required types

        // Implement the boolean, integers, float and string read APIs
        // With a 64-bit ContentID/Header

        // m_BR.ReadBoolean()
        public bool ReadBoolean()
        {
            return m_BR.ReadBoolean();
        }

        // m_BR.ReadByte()
        public byte ReadByte()
        {
            return m_BR.ReadByte();
        }

        // m_BR.ReadBytes()
        public byte[] ReadBytes(int count)
        {
            // Returns fewer than count bytes, without throwing, when the file ends first.
            return m_BR.ReadBytes(count);
        }

        // m_BR.ReadChar();
        public char ReadChar()
        {
            return m_BR.ReadChar();
        }

        // m_BR.ReadChars()
        public char[] ReadChars(int count)
        {
            // count is in chars. The bytes consumed depend on the UTF-8 length of each char.
            return m_BR.ReadChars(count);
        }

        // m_BR.ReadDecimal()
        public decimal ReadDecimal()
        {
            return m_BR.ReadDecimal();
        }

        // m_BR.ReadSingle
        public float ReadFloat()
        {
            return m_BR.ReadSingle();
        }
        // m_BR.ReadDouble()
        public double ReadDouble()
        {
            return m_BR.ReadDouble();
        }

        // m_BR.ReadSByte()
        public sbyte ReadSByte()
        {
            return m_BR.ReadSByte();
        }

        // m_BR.ReadInt16()
        public Int16 ReadInt16()
        {
            return m_BR.ReadInt16();
        }
        // m_BR.ReadInt32()
        public Int32 ReadInt32()
        {
            return m_BR.ReadInt32();
        }
        public Int64 ReadInt64()
        {
            return m_BR.ReadInt64();
        }
        /// <summary>
        /// Same as ReadInt16. The Short, Int, Long, UShort, UInt and ULong names are aliases of the
        /// sized reads.
        /// </summary>
        public Int16 ReadShort()
        {
            return m_BR.ReadInt16();
        }
        public Int32 ReadInt()
        {
            return m_BR.ReadInt32();
        }
        public Int64 ReadLong()
        {
            return m_BR.ReadInt64();
        }

        // m_BR.ReadString()
        public string ReadString()
        {
            return m_BR.ReadString();
        }

        // m_BR.ReadUInt16()
        public UInt16 ReadUInt16()
        {
            return m_BR.ReadUInt16();
        }
        // m_BR.ReadUInt32()
        public UInt32 ReadUInt32()
        {
            return m_BR.ReadUInt32();
        }
        // m_BR.ReadUInt64()
        public UInt64 ReadUInt64()
        {
            return m_BR.ReadUInt64();
        }
        public UInt16 ReadUShort()
        {
            return m_BR.ReadUInt16();
        }
        public UInt32 ReadUInt()
        {
            return m_BR.ReadUInt32();
        }
        public UInt64 ReadULong()
        {
            return m_BR.ReadUInt64();
        }

        // custom data type helpers

        public DateTime ReadDateTime()
        {
            // Stored ticks never exceed 3,155,378,975,999,999,999, which is below 2^62. So the top
            // two bits that FromBinary reads as Kind are zero, and the ticks come back unchanged
            // with Kind Unspecified.
            return DateTime.FromBinary(m_BR.ReadInt64());
        }

        #endregion

        // static helper(s)!

        /// <summary>
        /// Reads and returns the 64-bit content-id from the file header without creating a BinLoad instance.
        /// Throws FileNotFoundException if the file does not exist.
        /// </summary>
        /// <returns>64-bit content-id from file header</returns>
        public static UInt64 ReadID(string Filename)
        {
            UInt64 result = 0;
            // Only the header is read and no ID is compared. A file under 8 bytes throws
            // EndOfStreamException.
            if (File.Exists(Filename))
            {
                using (FileStream streamer = new FileStream(Filename, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader (streamer))
                    {
                        result = reader.ReadUInt64();
                        reader.Close();
                    }
                    streamer.Close();
                    streamer.Dispose();
                }
            }
            else
            {
                throw new FileNotFoundException(Filename);
            }
            return result;
        }

    }
}
