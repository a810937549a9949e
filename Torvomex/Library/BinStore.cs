using System;
using System.IO;
using System.Text;

namespace Torvomex.Library
{
    /// <summary>
    /// This class will write data into a binary stream.
    /// It doesn't check the data format, which MUST match the data format being read later back in the BinLoad class
    /// 
    /// Usage pattern:
    /// 
    /// (1) Create the BinStore instance, passing in the file pathname to create/replace, and a ContentID identifier.
    ///     The ContentID is stored at the front of the stream. It can be loaded back in the BinLoad class to perform
    ///     a simple sanity check. To obtain the ContentID without instantiating a BinLoad class, the caller can call
    ///     BinLoad.ReadID() (a static method)
    /// 
    /// (2) Call one or more of the Write() methods in the right sequence for the file content I.e. content is free-form.
    ///
    /// (3) Call Close() when done. This will close and save the file immediately.
    /// </summary>
    public class BinStore
    {
        #region Member Variables

        /// <summary>
        /// Both fields stay set after Close, so later Write calls reach a closed writer and throw
        /// ObjectDisposedException. Repeated Close calls do no harm.
        /// </summary>
        private FileStream m_FS;
        private BinaryWriter m_BW;

        #endregion

        #region Constructors

        public BinStore(string Filename, ulong ContentID)
        {
            // FileMode.Create replaces any existing file, so its old content is gone as soon as
            // this constructor runs.
            m_FS = new FileStream(Filename, FileMode.Create, FileAccess.Write);
            // BinaryWriter writes numbers little-endian and chars and strings as UTF-8. The
            // ContentID fills bytes 0 to 7, so the first caller Write lands at offset 8.
            m_BW = new BinaryWriter(m_FS);

            // stream starts with 64-bit "ContentID" to identify the content of the file. Later readers can use this to validate
            // they are reading the correct file content.
            m_BW.Write(ContentID);
        }

        ~BinStore()
        {
            // we won't remember to close the file stream and binary writer reliably
            // so we add this.
            Close();
        }

        /// <summary>
        /// Closes the current C# FileHandle (if any)
        /// </summary>
        public void Close()
        {
            // Closing the writer first flushes it and also closes m_FS, so the m_FS calls below
            // only repeat a close.
            if(m_BW != null)
                m_BW.Close();

            if (m_FS != null)
            {
                m_FS.Close();
                m_FS.Dispose();
            }

        }

        #endregion

        #region Writing Required types

        // Implement the BinaryWriter Bool(), Int() and Float() API methods
        // With a 64-bit ContentID/Header

        // m_BW.Write( bool )
        //          Writes a one-byte Boolean value to the current stream and advances the stream position by one byte.
        public void Write(bool value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( byte )
        //          Writes an unsigned byte to the current stream and advances the stream position by one byte.
        public void Write(byte value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( byte[] )
        //          Writes a byte array to the underlying stream.
        public void Write(byte[] value)
        {
            // No length is stored, so the reader must already know the count to pass to ReadBytes.
            // A null array throws ArgumentNullException.
            m_BW.Write(value);
        }
        // m_BW.Write( byte, int, int )
        //          Writes a region of a byte array to the current stream.
        public void Write(byte[] value, int index, int count)
        {
            // Only bytes index to index+count-1 are written. For example, index 2 and count 3
            // write bytes 2, 3 and 4.
            m_BW.Write(value, index, count);
        }
        // m_BW.Write( char )
        //          Writes a Unicode character to the current stream and advances the current position of the stream in accordance with the Encoding used and the specific characters being written to the stream.
        public void Write(char value)
        {
            // In UTF-8 one char takes one to three bytes, so chars have no fixed size in the file.
            m_BW.Write(value);
        }
        // m_BW.Write( char[] )
        //          Writes a character array to the current stream and advances the current position of the stream in accordance with the Encoding used and the specific characters being written to the stream.
        public void Write(char[] value)
        {
            // As with byte arrays, no count is stored. ReadChars needs the char count, not the
            // byte count.
            m_BW.Write(value);
        }
        public void Write(char[] value, int index, int count)
        {
            m_BW.Write(value, index, count);
        }
        // m_BW.Write( decimal )
        //          Writes a decimal value to the current stream and advances the stream position by sixteen bytes.
        public void Write(decimal value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( float )
        //          Writes a four-byte floating-point value to the current stream and advances the stream position by four bytes.
        public void Write(float value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( double )
        //          Writes an eight-byte floating-point value to the current stream and advances the stream position by eight bytes.
        public void Write(double value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( short )
        //          Writes a two-byte signed integer to the current stream and advances the stream position by two bytes.
        public void Write(short value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( int )
        //          Writes a four-byte signed integer to the current stream and advances the stream position by four bytes.
        public void Write(int value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( long )
        //          Writes an eight-byte signed integer to the current stream and advances the stream position by eight bytes.
        public void Write(long value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( sbyte )
        //          Writes a signed byte to the current stream and advances the stream position by one byte.
        public void Write(sbyte value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( string )
        //          Writes a length-prefixed string to this stream in the current encoding of the BinaryWriter, and advances the current position of the stream in accordance with the encoding used and the specific characters being written to the stream.
        public void Write(string value)
        {
            // The prefix holds the UTF-8 byte length in 7-bit groups. For example, "héllo" is 6
            // bytes with a 1-byte prefix, 7 bytes in all, and ReadString reads it back. A null
            // string throws ArgumentNullException.
            m_BW.Write(value);
        }
        // m_BW.Write( ushort )
        //          Writes a two-byte unsigned integer to the current stream and advances the stream position by two bytes.
        public void Write(ushort value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( uint )
        //          Writes a four-byte unsigned integer to the current stream and advances the stream position by four bytes.
        public void Write(uint value)
        {
            m_BW.Write(value);
        }
        // m_BW.Write( ulong )
        //          Writes an eight-byte unsigned integer to the current stream and advances the stream position by eight bytes.
        public void Write(ulong value)
        {
            m_BW.Write(value);
        }

        // custom data type helpers
        public void Write(DateTime value)
        {
            // Only Ticks is stored, in 8 bytes, so Kind is not kept. ReadDateTime returns the same
            // ticks with Kind Unspecified.
            m_BW.Write(value.Ticks);
        }
        #endregion
    }
}
