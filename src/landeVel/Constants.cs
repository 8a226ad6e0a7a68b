namespace landeVel
{
    // Contains constants referering to the structure of the script.
    public struct Constants
    {
        /// <summary>
        /// Addresses are absolute within reader memory. The name starts right after the header ends
        /// (0x126F + 1 = 0x1270), and commands start 16 bytes later (0x1280 − 0x1270 = 0x10).
        /// </summary>
        public const int ScriptMemoryStart = 0x1000;
        public const int FirstPointerByte = 0x1006;
        public const int LastHeaderByte = 0x126F;
        public const int NameFirstByte = 0x1270;
        public const int CMDsFirstByte = 0x1280;
        /// <summary>
        /// Upper bound on the number of commands a script may hold.
        /// </summary>
        public const int MaxCommands = 154;
    }
}
