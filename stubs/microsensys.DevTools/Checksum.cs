// Stand-in for the reader maker's DevTools library: the CRC of the script frames and headers.
// Variant: CRC-16/MCRF4XX: polynomial 0x1021 reflected (0x8408), initial value 0xFFFF, no final
// XOR; the low byte comes first (01 10 05 11 22 33 44 55 gives B8 18, as in ReplaceOptions).
using System;

namespace microsensys.DevTools
{
    public static class Checksum
    {
        /// <summary>
        /// Returns the 2 CRC bytes of data, or, with append, data followed by them.
        /// </summary>
        public static byte[] GetCRC16(byte[] data, bool append = false)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            byte[] crcBytes = { (byte)crc, (byte)(crc >> 8) };
            if (!append)
                return crcBytes;
            byte[] result = new byte[data.Length + 2];
            Array.Copy(data, result, data.Length);
            Array.Copy(crcBytes, 0, result, data.Length, 2);
            return result;
        }
    }
}
