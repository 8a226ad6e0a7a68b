using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ASCII = microsensys.DevTools.Converter.ASCII;
using Checksum = microsensys.DevTools.Checksum;
using HEXString = microsensys.DevTools.Converter.HEXString;

namespace landeVel.XML
{
    /// <summary>
    /// A .script file: the header as it lies in the reader (0x1000..0x126F), the name
    /// (0x1270..0x127F) and the command frames.
    /// </summary>
    public class ScriptSave
    {
        public Header Header { get; set; } = new Header();
        public ScrName ScrName { get; set; } = new ScrName();
        public Commands Commands { get; set; } = new Commands();

        /// <summary>
        /// The same value as ScrName.Name, so it is not written twice.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get { return ScrName.Name; }
            set { ScrName.Name = value; }
        }

        /// <summary>
        /// Builds the script from its commands in order: frame bytes, command type, label and
        /// ASCII input flag. Pointers are contiguous, version 0x01, first PC 0x00.
        /// </summary>
        public static ScriptSave Create(string _name, IEnumerable<(byte[] Bytes, uint Type, string Label, bool InputTextASCII)> _commands)
        {
            ScriptSave ss = new ScriptSave();
            ss.Name = _name;
            int cmdPointer = 0;
            foreach (var cmd in _commands)
            {
                CommandInfo cinf = new CommandInfo();
                cinf.Index = ss.Commands.CommandList.Count;
                cinf.TypeHEX = string.Format("{0:X8}", cmd.Type);
                cinf.Label = cmd.Label;
                cinf.BytesHEX = HEXString.FromByteArray(cmd.Bytes, " ");
                cinf.InputTextASCII = cmd.InputTextASCII;
                ss.Commands.CommandList.Add(cinf);

                ss.Header.PointerList.Add(new CMDPointer(cinf.Index, cmdPointer, cmd.Bytes.Length));
                cmdPointer += cmd.Bytes.Length;
            }
            ss.Header.HeaderInfo = new HeaderInfo { NumCMDs = ss.Header.PointerList.Count, Version = 0x01, FirstPC = 0x00 };

            // The CRC covers the header block after its own two bytes, zero-padded to 39 lines of
            // 16 bytes, then the name line padded with spaces (see RepairWindow).
            List<byte> buffer = new List<byte>(ss.Header.GetBytes());
            buffer.RemoveRange(0, 2);
            while (buffer.Count < (16 * 39 - 2))
            {
                buffer.Add(0x00);
            }
            buffer.AddRange(ASCII.ToByteArray(_name));
            while (buffer.Count < (16 * 40 - 2))
            {
                buffer.Add(0x20);
            }
            ss.Header.HeaderInfo.CRC = HEXString.FromByteArray(Checksum.GetCRC16(buffer.ToArray()), " ");
            return ss;
        }
    }

    public class ScrName
    {
        public string Name { get; set; } = "";
    }

    public class Header
    {
        public HeaderInfo HeaderInfo { get; set; } = new HeaderInfo();
        public List<CMDPointer> PointerList { get; set; } = new List<CMDPointer>();

        /// <summary>
        /// The six header bytes, then every pointer's four.
        /// </summary>
        public byte[] GetBytes()
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(HEXString.ToByteArray(HeaderInfo.BytesHEX));
            foreach (CMDPointer item in PointerList)
            {
                bytes.AddRange(HEXString.ToByteArray(item.BytesHEX));
            }
            return bytes.ToArray();
        }
    }

    public class HeaderInfo
    {
        /// <summary>
        /// The two CRC bytes as "XX XX".
        /// </summary>
        public string CRC { get; set; } = "00 00";
        public int NumCMDs { get; set; }
        public byte Version { get; set; }
        public byte FirstPC { get; set; }

        /// <summary>
        /// The six header bytes: CRC, count high and low, version, first PC. Made from the fields
        /// above and setting them, so the two never differ.
        /// </summary>
        [XmlIgnore]
        public string BytesHEX
        {
            get
            {
                byte[] bytes = new byte[6];
                HEXString.ToByteArray(CRC).CopyTo(bytes, 0);
                bytes[2] = Convert.ToByte((NumCMDs & 0xFF00) >> 8);
                bytes[3] = Convert.ToByte(NumCMDs & 0x00FF);
                bytes[4] = Version;
                bytes[5] = FirstPC;
                return HEXString.FromByteArray(bytes, " ");
            }
            set
            {
                byte[] bytes = HEXString.ToByteArray(value);
                CRC = HEXString.FromByteArray(new byte[] { bytes[0], bytes[1] }, " ");
                NumCMDs = bytes[2] * 256 + bytes[3];
                Version = bytes[4];
                FirstPC = bytes[5];
            }
        }
    }

    public class CMDPointer
    {
        public int Index { get; set; }
        /// <summary>
        /// The offset of the command in the command data, two bytes big-endian as "XX XX".
        /// </summary>
        public string AddressHEX { get; set; }
        public int Length { get; set; }

        /// <summary>
        /// Address and length, two bytes each, big-endian.
        /// </summary>
        public string BytesHEX
        {
            get
            {
                byte[] addr = HEXString.ToByteArray(AddressHEX);
                return HEXString.FromByteArray(new byte[] { addr[0], addr[1], Convert.ToByte((Length & 0xFF00) >> 8), Convert.ToByte(Length & 0x00FF) }, " ");
            }
        }

        public CMDPointer() { }

        public CMDPointer(int _index, int _address, int _length)
        {
            Index = _index;
            AddressHEX = HEXString.FromByteArray(new byte[] { Convert.ToByte((_address & 0xFF00) >> 8), Convert.ToByte(_address & 0x00FF) }, " ");
            Length = _length;
        }
    }

    public class Commands
    {
        public List<CommandInfo> CommandList { get; set; } = new List<CommandInfo>();
    }

    public class CommandInfo
    {
        public int Index { get; set; }
        /// <summary>
        /// The command type as "{0:X8}".
        /// </summary>
        public string TypeHEX { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// The whole frame, CRC included, as "XX XX ...".
        /// </summary>
        public string BytesHEX { get; set; }
        /// <summary>
        /// CommandControl.InputTextASCII, so the command reopens in the same input format.
        /// </summary>
        public bool InputTextASCII { get; set; }
    }
}
