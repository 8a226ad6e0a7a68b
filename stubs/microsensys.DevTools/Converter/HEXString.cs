// Stand-in for the reader maker's DevTools library: bytes to and from hex text.
using System;
using System.Linq;

namespace microsensys.DevTools.Converter
{
    public static class HEXString
    {
        /// <summary>
        /// "0A1B", or "0A 1B" with " " as separator.
        /// </summary>
        public static string FromByteArray(byte[] data, string separator = "")
        {
            return string.Join(separator, data.Select(FromByte));
        }

        public static string FromByte(byte value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// Reads hex text with or without white space; throws on anything else.
        /// </summary>
        public static byte[] ToByteArray(string text)
        {
            string hex = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
            return System.Convert.FromHexString(hex);
        }

        public static byte ToByte(string text)
        {
            byte[] bytes = ToByteArray(text);
            if (bytes.Length != 1)
                throw new FormatException("One hex byte expected: " + text);
            return bytes[0];
        }
    }
}
