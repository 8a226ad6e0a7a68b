using System.Collections.Generic;

namespace landeVel.XML.InterfaceConfig
{
    /// <summary>
    /// A script in the interface's .xml layout (see RepairWindow): the header entries, the first
    /// holding CRC, count, version and start, then one pointer per command; and the commands.
    /// </summary>
    public class ScriptInfo
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public List<HeaderInfo> Headers { get; set; } = new List<HeaderInfo>();
        public List<CMDInfo> CMDs { get; set; } = new List<CMDInfo>();
    }

    public class HeaderInfo
    {
        /// <summary>
        /// The index of the command the entry points to; -1 for the leading entry.
        /// </summary>
        public int CMDPointer { get; set; }
        public List<byte> Data { get; set; } = new List<byte>();

        public HeaderInfo() { }

        /// <summary>
        /// The name is not kept: nothing reads it back.
        /// </summary>
        public HeaderInfo(string _name, int _cmdPointer, byte[] _data)
        {
            CMDPointer = _cmdPointer;
            Data.AddRange(_data);
        }
    }

    public class CMDInfo
    {
        public string Name { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// The whole frame, CRC included.
        /// </summary>
        public List<byte> Data { get; set; } = new List<byte>();

        public CMDInfo() { }

        /// <summary>
        /// The index is not kept: the commands are numbered by their place in the list.
        /// </summary>
        public CMDInfo(string _name, int _index, int _type, byte[] _data)
        {
            Name = _name;
            Type = _type;
            Data.AddRange(_data);
        }
    }
}
