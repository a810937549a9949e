namespace Torvomex.Library
{
    /// <summary>
    /// 16 bit CRC (CCITT polynomial 0x1021, initial value 0xFFFF) of the board frames and logs.
    /// </summary>
    public static class CRC16
    {
        private const ushort _Polynomial = 0x1021;
        private const ushort _Initial = 0xFFFF;

        public static ushort Calculate(byte[] data)
        {
            return Calculate(data, data.Length);
        }

        /// <summary>
        /// CRC of the first length bytes of data.
        /// </summary>
        public static ushort Calculate(byte[] data, int length)
        {
            ushort crc = _Initial;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)((crc << 1) ^ _Polynomial);
                    else
                        crc = (ushort)(crc << 1);
                }
            }
            return crc;
        }

        public static bool Verify(ushort crc, byte[] data)
        {
            return Calculate(data) == crc;
        }

        public static bool Verify(ushort crc, byte[] data, int length)
        {
            return Calculate(data, length) == crc;
        }
    }
}
