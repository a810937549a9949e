/*
 * Models one Intel HEX text record and converts it to and from its colon-prefixed hex form. Parse
 * reads the fields at fixed character offsets and passes the type, address and data through the
 * property setters, each of which recomputes the checksum from the current fields. It then
 * compares that checksum with the checksum digits in the text and throws IntelHexException on a
 * mismatch or a bad format. ToString writes the fields back in the same order with the stored
 * checksum, and TryParse wraps Parse so that any exception becomes a false result.
 */
using System;


namespace Torvomex.Library.FileIO
{
    public class IntelHexException : Exception
    {
        public enum Kind
        {
            EmptyDataRecord,
            InvalidLine,
            MissingDelimiter,
            RecordNotSupported,
            InvalidChecksum
        }

        private Kind m_cause;

        public Kind Cause { get { return m_cause; } }

        public IntelHexException(Kind cause)
            :base(KindMsg[(int)cause])
        {
            m_cause = cause;
        }
        /// <summary>
        /// Messages are looked up by the integer value of Kind, so these entries must stay in the
        /// same order as the enum.
        /// </summary>
        static private string[] KindMsg = new string[]
        {
            "@EmptyDataRecord",
            "@InvalidLine",
            "@MissingDelimiter",
            "@RecordNotSupported",
            "@InvalidChecksum",
        };
    }
    public class IntelHexRecord
    {
        /// <summary>
        /// Character offsets and widths of each field in a record line. MinimumLength 11 is the
        /// colon, two length digits, four address digits, two type digits and two checksum digits,
        /// with no data.
        /// </summary>
        private struct FieldDefn
        {
            internal const int DelimiterOffset = 0;
            internal const int DelimiterLength = 1; // : = 1
            internal const int LengthOffset = 1;
            internal const int LengthLength = 2;            // hex digits
            internal const int AddressOffset = 3;
            internal const int AddressLength = 4;            // hex digits
            internal const int RecordTypeOffset = 7;
            internal const int RecordTypeLength = 2;         // hex digits
            internal const int DataOffset = 9;
            internal const int ChecksumLength = 2;           // hex digits

            internal const int MinimumLength = 11;
        }

        /// <summary>
        /// Values 0 to 5 match the Intel HEX record type codes, and the casts between this enum and
        /// the parsed type byte rely on that order.
        /// </summary>
        public enum Types
        {
            Data,
            EndOfFile, 
            ExtendedSegmentAddress, 
            StartSegmentAddress, 
            ExtendedLinearAddress, 
            StartLinearAddress
        }

        private const int C_base16 = 16;
        private const string C_delimiter = ":";

        private Types m_type;
        private int m_length;
        private UInt16 m_address;
        private byte[] m_data;
        private byte m_checksum;

        bool m_valid;

        /// <summary>
        /// Setting the type clears Valid; only SetValidity, reached through Parse, sets it again.
        /// </summary>
        public Types Type { get { return m_type; } set { m_type = value; m_valid = false; m_checksum = CalcChecksum(); } }
        public int DataLength { get { return m_length; } }
        public UInt16 Address { get { return m_address; } set { m_address = value; m_checksum = CalcChecksum(); } }
        /// <summary>
        /// The setter copies the array, takes DataLength from it and recomputes the checksum.
        /// </summary>
        public byte[] Data { get { return m_data; } set { CopyInData(value); } }
        public byte Checksum { get { return m_checksum; } }
        public bool Valid { get { return m_valid; } }

        public override string ToString()
        {
            // Only a Data record must carry bytes; other types may have a byte count of zero.
            if (m_length <= 0 && m_type == Types.Data)
                throw new IntelHexException(IntelHexException.Kind.EmptyDataRecord);

            string record = string.Empty;

            // On little-endian hosts the address bytes are reversed so the high byte is written
            // first; for example, 0x0100 gives the digits 01 then 00.
            byte[] addrArray = BitConverter.GetBytes(m_address);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(addrArray);

            record = string.Format(
                "{0}{1:X2}{2:X2}{3:X2}{4:X2}",
                C_delimiter,	    //! header
                m_length,			//! byte count
                addrArray[0],	    //! data start address (high)
                addrArray[1],	    //! data start address (low)
                (int)m_type		    //! data/eof header
            );
            int i;	//! build up data section 
            for (i = 0; i < m_length; i++)
            {
                record += string.Format("{0:X2}", m_data[i]);
            }
            // The stored checksum is written as it is, not recomputed here. For example, length 2,
            // address 0x0100, type Data and data 12 34 give :020100001234B7.
            record += string.Format("{0:X2}", m_checksum); //! two-digit checksum

            return record;

        }

        public static bool TryParse(string text, out IntelHexRecord record)
        {
            bool parsed = false;
            record = null;
            // Any exception from Parse leaves record null and returns false. This includes
            // FormatException from non-hex digits and ArgumentOutOfRangeException when the line is
            // shorter than its byte count requires.
            try
            {
                record = Parse(text);
                parsed = true;
            }
            catch(Exception ex)
            {
                
            }
            return parsed;
        }
        public static IntelHexRecord Parse(string txtRec)
        {
            IntelHexRecord record = new IntelHexRecord();
            if (txtRec.Length < IntelHexRecord.FieldDefn.MinimumLength)
                throw new IntelHexException(IntelHexException.Kind.InvalidLine);

            if (!txtRec.StartsWith(IntelHexRecord.C_delimiter))
                throw new IntelHexException(IntelHexException.Kind.MissingDelimiter);

            int type = System.Convert.ToInt16(
                txtRec.Substring(
                    IntelHexRecord.FieldDefn.RecordTypeOffset,
                    IntelHexRecord.FieldDefn.RecordTypeLength
                ),
                IntelHexRecord.C_base16
            );

            // Only type codes 0 to 5 are accepted; ToInt16 of two hex digits cannot be negative.
            if (type < System.Enum.GetValues(typeof(Types)).Length)
                record.Type = (IntelHexRecord.Types)type;
            else
                throw new IntelHexException(IntelHexException.Kind.RecordNotSupported);

            record.Address = System.Convert.ToUInt16(
                txtRec.Substring(
                    IntelHexRecord.FieldDefn.AddressOffset,
                    IntelHexRecord.FieldDefn.AddressLength
                ),
                IntelHexRecord.C_base16
            );

            // The byte count sets how many two-digit data pairs are read from offset 9; any
            // characters after the checksum are ignored.
            int length = System.Convert.ToUInt16(
                txtRec.Substring(
                    IntelHexRecord.FieldDefn.LengthOffset,
                    IntelHexRecord.FieldDefn.LengthLength
                ),
                IntelHexRecord.C_base16
            );

            byte[] dataArray = new byte[length];
            int i;
            for (i = 0; i < length; i++)
            {
                dataArray[i] = System.Convert.ToByte(
                    txtRec.Substring(
                        IntelHexRecord.FieldDefn.DataOffset + 2 * i,
                        2
                    ),
                    IntelHexRecord.C_base16
                );
            }
            
            record.Data = dataArray;

            // For example, with 2 data bytes the checksum digits start at 9 + 4 = 13.
            int checksumOffset = IntelHexRecord.FieldDefn.DataOffset + 2 * length;

            byte checksum = System.Convert.ToByte(
                txtRec.Substring(
                    checksumOffset,
                    FieldDefn.ChecksumLength
                ),
                IntelHexRecord.C_base16
            );

            record.SetValidity(checksum);

            return record;
        }

        public IntelHexRecord()
        {

        }

        /// <summary>
        /// Returns the two's complement of the low byte of the sum of the count, type, both address
        /// bytes and the data, so all record bytes plus the checksum add up to zero modulo 256. For
        /// example, 02 + 00 + 01 + 00 + 12 + 34 = 0x49, which gives 0xB7.
        /// </summary>
        private byte CalcChecksum()
        {
            byte res = 0;

            res += (byte)m_length;

            res += (byte)m_type;
            res += (byte)(m_address & 0x00FF);
            res += (byte)((m_address & 0xFF00) >> 8);

            for (int i = 0; i < m_length; i++)
            {
                res += m_data[i];
            }

            return (byte)(~res + 1);
        }

        /// <summary>
        /// The data is copied element by element, so later changes to the caller's array do not
        /// alter the record. A null array throws on data.Length.
        /// </summary>
        private void CopyInData(byte[] data)
        {
            m_length = data.Length;
            m_data = new byte[m_length];
            for (int i = 0; i < m_length; i++)
            {
                m_data[i] = data[i];
            }
            m_checksum = CalcChecksum();
        }

        /// <summary>
        /// Valid is set before the throw, but because the exception propagates, Parse never returns
        /// a record whose checksum failed.
        /// </summary>
        private void SetValidity(byte checksum)
        {
            this.m_valid = checksum == m_checksum;
            if (!m_valid)
                throw new IntelHexException(IntelHexException.Kind.InvalidChecksum);
        }
    }
}
