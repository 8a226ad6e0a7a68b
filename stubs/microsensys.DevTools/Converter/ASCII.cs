// Stand-in for the reader maker's DevTools library: bytes to and from ASCII text.
using System;
using System.Linq;
using System.Text;

namespace microsensys.DevTools.Converter
{
    public static class ASCII
    {
        public static byte[] ToByteArray(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        /// <summary>
        /// Throws on bytes that are not ASCII text (printable, tab or line breaks).
        /// </summary>
        public static string FromByteArray(byte[] data)
        {
            if (data.Any(b => (b < 0x20 || b > 0x7E) && b != '\t' && b != '\r' && b != '\n'))
                throw new ArgumentException("The bytes are not ASCII text.");
            return Encoding.ASCII.GetString(data);
        }
    }
}
