/*
 * Loads a script from one of three formats and shows it for inspection and editing: a serialized
 * ScriptSave (.script), a serialized ScriptInfo (.xml), or hex-dump lines (.ini). Window_Loaded
 * picks the loader from the extension of m_filename, so the one-argument constructor must run
 * first. Each loader fills the header, pointer, name and command panels. It then rebuilds the byte
 * image the stored CRC16 was computed over and compares the two, and it checks that every pointer
 * starts where the previous one ended. Mismatches are marked with Tomato labels rather than
 * stopping the load. Commands can be removed from cmdsPanel, and SaveFile rebuilds pointers and
 * CRC from the command controls that remain.
 */
using landeVel.XML;
using landeVel.XML.InterfaceConfig;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ASCII = microsensys.DevTools.Converter.ASCII;
using Checksum = microsensys.DevTools.Checksum;
using HEXString = microsensys.DevTools.Converter.HEXString;
using Serializer = microsensys.DevTools.Serializer.XML;
using HeaderInfo = landeVel.XML.InterfaceConfig.HeaderInfo;
using Binding = System.Windows.Data.Binding;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace landeVel.CustomControls.Repair
{
    /// <summary>
    /// Interaction logic for RepairWindow.xaml
    /// </summary>
    public partial class RepairWindow : Window
    {
        /// <summary>
        /// Source path and, in SaveFile, the target path; its extension selects both the loader and
        /// the save format, so it must be set before the window loads.
        /// </summary>
        private string m_filename;
        /// <summary>
        /// Non-null only after a .script file deserialized successfully; SaveFile then takes the
        /// ScriptSave path whatever the extension.
        /// </summary>
        private ScriptSave m_scriptSave;
        /// <summary>
        /// Carried from an XML load into the XML and INI saves; it stays empty otherwise, and an
        /// empty description still yields one empty description line in the INI output.
        /// </summary>
        private string m_xmlDescription = "";

        #region Constructor
        public RepairWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML controls exist before the path is
        /// stored.
        /// </summary>
        public RepairWindow(string _filename) : this()
        {
            m_filename = _filename;

        }
        #endregion

        /// <summary>
        /// The text after the last '.' is matched exactly and case-sensitively; any other extension
        /// leaves every panel empty with no message.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int lastindex = m_filename.LastIndexOf('.');
            string ext = m_filename.Substring(lastindex);
            switch (ext)
            {
                case ".xml":
                    if(!LoadXMLScriptFile(m_filename))
                    {
                        MessageBox.Show("Error loading");
                    }
                    break;
                case ".ini":
                    if(!LoadINIScriptFile(m_filename))
                    {
                        MessageBox.Show("Error loading");
                    }
                    break;
                case ".script":
                    if(!LoadScriptSaveFile(m_filename))
                    {
                        MessageBox.Show("Error loading");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Deserializes a ScriptSave and keeps it in m_scriptSave for SaveFile, shows its stored
        /// header fields, and re-derives the CRC from the header hex, the pointer entries and the
        /// name. Commands are not part of this CRC, unlike the .xml format. Returns false when
        /// deserialization fails or anything throws; controls added before the throw stay in the
        /// panels.
        /// </summary>
        private bool LoadScriptSaveFile(string _filename)
        {
            try
            {
                ScriptSave _ss = null;
                if(Serializer.LoadFromXML(_filename, out _ss))
                {
                    m_scriptSave = _ss;
                    List<int> lengthheaders = new List<int>();
                    List<int> lengthcmds = new List<int>();

                    scriptName.label_Name.Text = _ss.Name;
                    scriptName.label_NameHex.Text = "";
                    headerInfo.label_CRC.Text = _ss.Header.HeaderInfo.CRC;
                    // Hex without padding, e.g. NumCMDs 10 is shown as "A".
                    headerInfo.label_Quantity.Text = string.Format("{0:X}", _ss.Header.HeaderInfo.NumCMDs);
                    headerInfo.label_Version.Text = string.Format("{0:X}", _ss.Header.HeaderInfo.Version);
                    headerInfo.label_PCStart.Text = string.Format("{0:X}", _ss.Header.HeaderInfo.FirstPC);

                    List<byte> bytes = new List<byte>();
                    bytes.AddRange(HEXString.ToByteArray(_ss.Header.HeaderInfo.BytesHEX));
                    // The first two header bytes are the stored CRC; they are split off because
                    // the checksum is not computed over itself.
                    byte[] crc = bytes.GetRange(0, 2).ToArray();
                    bytes.RemoveRange(0, 2);

                    int i = 0;
                    // Expected start of the next pointer: each command must begin where the
                    // previous one ended, so lengths 5 and 3 expect addresses 0, 5, 8.
                    int currentaddr = 0;
                    foreach (var item in _ss.Header.PointerList)
                    {
                        bytes.AddRange(HEXString.ToByteArray(item.BytesHEX));

                        HeaderCmdControl cmdPanel = new HeaderCmdControl();
                        cmdPanel.label_Counter.Text = string.Format("{0}", item.Index);
                        cmdPanel.label_Addr.Text = item.AddressHEX;

                        // The first two address bytes are read big-endian, e.g. "00 05" gives 5;
                        // an address with fewer than two bytes throws and the load returns false.
                        byte[] addr = HEXString.ToByteArray(item.AddressHEX);
                        if (addr[0] * 256 + addr[1] != currentaddr)
                        {
                            cmdPanel.label_AddrError.Text = string.Format("Next addr should be: {0:X}", currentaddr);
                            cmdPanel.label_AddrError.Background = Brushes.Tomato;
                        }

                        cmdPanel.label_Length.Text = string.Format("{0:X4}", item.Length);
                        lengthheaders.Add(item.Length);
                        headerPanel.Children.Add(cmdPanel);
                        // Advances by the declared length even after a mismatch, so one misplaced
                        // pointer does not flag all the pointers that follow it.
                        currentaddr += item.Length;
                    }

                    // Pads header plus pointers to 622 bytes (39 rows of 16 less the 2 CRC bytes);
                    // if they are already longer, nothing is added and the name follows directly.
                    while (bytes.Count < (16 * 39 - 2))
                    {
                        bytes.Add(0x00);
                    }
                    bytes.AddRange(ASCII.ToByteArray(_ss.Name));
                    // The name is not truncated; spaces fill it up to 638 bytes (40 rows less 2),
                    // so a name longer than 16 bytes pushes the total past that.
                    while (bytes.Count < (16 * 40 - 2))
                    {
                        bytes.Add(0x20);
                    }

                    byte[] realCrc = Checksum.GetCRC16(bytes.ToArray());
                    bool blCRC = false;
                    // Either byte differing counts as a mismatch; the error label shows the
                    // computed value so it can be compared with the stored one.
                    if (realCrc[0] != crc[0])
                        blCRC = true;
                    if (realCrc[1] != crc[1])
                        blCRC = true;

                    if (blCRC)
                    {
                        headerInfo.label_CRCError.Text = "CRC Error! " + HEXString.FromByteArray(realCrc, " ");
                        headerInfo.label_CRCError.Background = Brushes.Tomato;
                    }

                    CmdControl cmdc = new CmdControl();
                    List<byte> cmdlist = new List<byte>();
                    i = 0;
                    foreach (var cmd in _ss.Commands.CommandList)
                    {
                        cmdc = new CmdControl();
                        cmdc.RemoveCommandEvent += new CmdControl.RemoveCommandEventHandler(cmdc_RemoveCommandEvent);
                        // The counter is the position in CommandList, not the stored Index.
                        cmdc.label_Counter.Text = string.Format("{0}", i);
                        cmdc.label_CmdName.Text = cmd.Label;
                        // TypeHEX is parsed as base-16; text that is not hex throws and the whole
                        // load reports failure.
                        cmdc.CmdType = Convert.ToUInt32(cmd.TypeHEX, 16);

                        cmdlist.Clear();
                        cmdlist.AddRange(HEXString.ToByteArray(cmd.BytesHEX));
                        cmdc.textBox_CmdHex.Text = HEXString.FromByteArray(cmdlist.ToArray(), " ");
                        // Byte count per command in list order, compared below with the pointer
                        // length at the same position.
                        lengthcmds.Add(cmdlist.Count);

                        cmdsPanel.Children.Add(cmdc);
                        i++;
                    }

                    // Pointer j is paired with command j by position only; surplus pointers or
                    // commands on either side are not checked. headerPanel.Children[j] lines up
                    // with pointer j only because this loader added one child per pointer to an
                    // empty panel.
                    for (int j = 0; j < lengthheaders.Count; j++)
                    {
                        if (j < lengthcmds.Count)
                        {
                            if (lengthheaders[j] != lengthcmds[j])
                            {
                                (headerPanel.Children[j] as HeaderCmdControl).label_LengthError.Text = string.Format("Error length. CMD: {0}", lengthcmds[j]);
                                (headerPanel.Children[j] as HeaderCmdControl).label_LengthError.Background = Brushes.Tomato;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deserializes a ScriptInfo where Headers[0].Data holds the file header: bytes 0-1 CRC,
        /// 2-3 command count, 4 version, 5 PC start. Headers with CMDPointer &gt;= 0 are pointer
        /// entries holding a big-endian address in bytes 0-1 and a length in 2-3. The CRC check
        /// covers header, name and command bytes, the same layout SaveFile builds for .xml.
        /// </summary>
        private bool LoadXMLScriptFile(string _filename)
        {
            try
            {
                ScriptInfo _si = null;
                if (Serializer.LoadFromXML(_filename, out _si))
                {
                    List<int> lengthheaders = new List<int>();
                    List<int> lengthcmds = new List<int>();

                    scriptName.label_Name.Text = _si.Name;
                    scriptName.label_NameHex.Text = "";
                    m_xmlDescription = _si.Description;
                    // Headers[0] must exist with at least 6 data bytes; otherwise the indexers
                    // throw and the load returns false.
                    headerInfo.label_CRC.Text = HEXString.FromByteArray(_si.Headers[0].Data.GetRange(0, 2).ToArray(), " ");
                    headerInfo.label_Quantity.Text = HEXString.FromByteArray(_si.Headers[0].Data.GetRange(2, 2).ToArray(), " ");
                    headerInfo.label_Version.Text = HEXString.FromByteArray(new byte[] { _si.Headers[0].Data[4] });
                    headerInfo.label_PCStart.Text = HEXString.FromByteArray(new byte[] { _si.Headers[0].Data[5] });

                    List<byte> bytes = new List<byte>();
                    int i = 0;
                    int currentaddr = 0;
                    foreach (var item in _si.Headers)
                    {
                        // Every header's data goes into the CRC buffer, the file header included,
                        // before the pointer filter below.
                        bytes.AddRange(item.Data);
                        if (item.CMDPointer >= 0)
                        {
                            HeaderCmdControl cmdPanel = new HeaderCmdControl();
                            cmdPanel.label_Counter.Text = string.Format("{0}", i);
                            cmdPanel.label_Addr.Text = HEXString.FromByteArray(item.Data.GetRange(0, 2).ToArray(), " ");

                            // Address from the first two data bytes, big-endian; e.g. after
                            // pointers of lengths 4 and 6 the third must read 00 0A.
                            if (item.Data[0]*256+item.Data[1] != currentaddr)
                            {
                                cmdPanel.label_AddrError.Text = string.Format("Next addr should be: {0:X}",currentaddr);
                                cmdPanel.label_AddrError.Background = Brushes.Tomato;
                            }

                            cmdPanel.label_Length.Text = HEXString.FromByteArray(item.Data.GetRange(2, 2).ToArray(), " ");
                            // The same big-endian length feeds both the later length check and the
                            // running address.
                            lengthheaders.Add(item.Data[2]*256+item.Data[3]);
                            currentaddr += item.Data[2] * 256 + item.Data[3];

                            headerPanel.Children.Add(cmdPanel);
                            i++;
                        }
                    }
                    // Drops the CRC bytes of the file header, which come first because Headers[0]
                    // was appended first.
                    bytes.RemoveRange(0, 2);

                    // Pads to 302 bytes (19 rows of 16 less 2), then the name is space-filled to
                    // 318; this layout is shorter than the 622/638 used for .script and .ini.
                    while (bytes.Count < (16 * 19 - 2))
                    {
                        bytes.Add(0x00);
                    }
                    bytes.AddRange(ASCII.ToByteArray(_si.Name));
                    while (bytes.Count < (16 * 20 - 2))
                    {
                        bytes.Add(0x20);
                    }

                    // Command bytes are appended after the name, so editing any command changes
                    // this CRC.
                    foreach (var item in _si.CMDs)
                    {
                        bytes.AddRange(item.Data);
                    }

                    byte[] realCrc = Checksum.GetCRC16(bytes.ToArray());
                    bool blCRC = false;
                    // Compared against the first two bytes of Headers[0], the stored CRC.
                    if (realCrc[0] != _si.Headers[0].Data[0])
                        blCRC = true;
                    if (realCrc[1] != _si.Headers[0].Data[1])
                        blCRC = true;

                    if (blCRC)
                    {
                        headerInfo.label_CRCError.Text = "CRC Error! " + HEXString.FromByteArray(realCrc, " ");
                        headerInfo.label_CRCError.Background = Brushes.Tomato;
                    }

                    CmdControl cmdc = new CmdControl();
                    i = 0;
                    foreach (var cmd in _si.CMDs)
                    {
                        cmdc = new CmdControl();
                        cmdc.RemoveCommandEvent += new CmdControl.RemoveCommandEventHandler(cmdc_RemoveCommandEvent);
                        // The counter is the position in CMDs, and SaveFile later parses it back
                        // as the command index.
                        cmdc.label_Counter.Text = string.Format("{0}", i);
                        cmdc.label_CmdName.Text = cmd.Name;
                        cmdc.CmdType = (uint)cmd.Type;
                        cmdc.textBox_CmdHex.Text = HEXString.FromByteArray(cmd.Data.ToArray(), " ");
                        lengthcmds.Add(cmd.Data.Count);

                        cmdsPanel.Children.Add(cmdc);
                        i++;
                    }

                    for (int j = 0; j < lengthheaders.Count; j++)
                    {
                        if (j < lengthcmds.Count)
                        {
                            if (lengthheaders[j] != lengthcmds[j])
                            {
                                (headerPanel.Children[j] as HeaderCmdControl).label_LengthError.Text = string.Format("Error length. CMD: {0}", lengthcmds[j]);
                                (headerPanel.Children[j] as HeaderCmdControl).label_LengthError.Background = Brushes.Tomato;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads hex text lines and skips lines that start with "//". Each data line needs at least
        /// 8 bytes, and its byte count must equal byte 2 plus 3. Bytes 3-5 form a big-endian 24-bit
        /// address, and the remaining bytes are data. The data is split into header, name and
        /// command blocks by comparing that address with Constants.NameFirstByte and
        /// Constants.CMDsFirstByte. Lines written by SaveFile carry 0x13 in byte 2 and 16 data
        /// bytes, so 19 + 3 = 22 = 6 + 16 passes. Any malformed line ends the load with false.
        /// </summary>
        private bool LoadINIScriptFile(string _filename)
        {
            try
            {
                List<byte> bytesheader = new List<byte>();
                List<byte> bytesname = new List<byte>();
                List<byte> bytescmds = new List<byte>();

                using (StreamReader sr = new StreamReader(_filename))
                {
                    string readline;
                    List<byte> readbuffer = new List<byte>();
                    int addr = 0x00000000;
                    while (!sr.EndOfStream)
                    {
                        readline = sr.ReadLine();
                        // Only a "//" at the very start marks a comment; indented "//" text is
                        // parsed as hex.
                        if (readline.IndexOf("//") != 0)
                        {
                            readbuffer.Clear();
                            readbuffer.AddRange(HEXString.ToByteArray(readline));

                            if (readbuffer.Count < 8)
                                return false;
                            if (readbuffer.Count != (readbuffer[2] + 3))
                                return false;
                            // Example: bytes 3-5 of 00 12 80 give address 0x1280.
                            addr = readbuffer[3] * 256 * 256 + readbuffer[4] * 256 + readbuffer[5];
                            readbuffer.RemoveRange(0, 6);


                            // Data is appended in file order within each block; addresses are only
                            // used to pick the block, so gaps or reordered lines are not detected.
                            if (addr < Constants.NameFirstByte)
                            {
                                bytesheader.AddRange(readbuffer.ToArray());
                            }
                            else if (addr < Constants.CMDsFirstByte)
                            {
                                bytesname.AddRange(readbuffer.ToArray());
                            }
                            else
                            {
                                bytescmds.AddRange(readbuffer.ToArray());
                            }
                        }
                    }
                    sr.Close();
                }

                #region HEADER
                List<byte> bufferforCRC = new List<byte>();
                // A header block shorter than 2 bytes makes GetRange throw and the load return
                // false.
                byte[] crc = bytesheader.GetRange(0, 2).ToArray();
                headerInfo.label_CRC.Text = HEXString.FromByteArray(crc, " ");
                bytesheader.RemoveRange(0, 2);
                // Pointer entries after the quantity word's count are still shown, but marked as
                // not included.
                int numTriggerCMDS = bytesheader[0] * 256 + bytesheader[1];
                headerInfo.label_Quantity.Text = HEXString.FromByteArray(bytesheader.GetRange(0, 2).ToArray(), " ");
                headerInfo.label_Version.Text = HEXString.FromByteArray(new byte[] { bytesheader[2] });
                headerInfo.label_PCStart.Text = HEXString.FromByteArray(new byte[] { bytesheader[3] });
                // Copied before the next RemoveRange so the count, version and PC-start bytes stay
                // in the CRC input.
                bufferforCRC.AddRange(bytesheader);
                bytesheader.RemoveRange(0, 4);


                int i = 0;
                List<int[]> pointer = new List<int[]>();
                // Consumes the rest of the header in 4-byte entries, address then length, so the
                // zero padding also turns into entries with address 0 and length 0.
                while (bytesheader.Count > 0)
                {
                    int[] p = new int[2];
                    HeaderCmdControl cmdPanel = new HeaderCmdControl();
                    cmdPanel.label_Counter.Text = string.Format("{0}", i);

                    // Entries past the declared command count are still parsed and their pointers
                    // kept.
                    if (i >= numTriggerCMDS)
                        cmdPanel.label_Counter.Text += " -> Not included in script!";

                    if (bytesheader.Count < 2)
                    {
                        cmdPanel.label_AddrError.Text = "Not enough bytes!";
                        cmdPanel.label_AddrError.Background = Brushes.Tomato;
                        bytesheader.Clear();
                    }
                    else
                    {
                        cmdPanel.label_Addr.Text = HEXString.FromByteArray(bytesheader.GetRange(0, 2).ToArray(), " ");
                        // p[0] is the offset into the command bytes and p[1] the length, both
                        // big-endian.
                        p[0] = bytesheader[0] * 256 + bytesheader[1];

                        if (bytesheader.Count < 4)
                        {
                            cmdPanel.label_AddrError.Text = "Not enough bytes!";
                            cmdPanel.label_AddrError.Background = Brushes.Tomato;
                            bytesheader.Clear();
                        }
                        else
                        {
                            cmdPanel.label_Length.Text = HEXString.FromByteArray(bytesheader.GetRange(2, 2).ToArray(), " ");
                            p[1] = bytesheader[2] * 256 + bytesheader[3];
                            pointer.Add(p);
                            bytesheader.RemoveRange(0, 4);

                            headerPanel.Children.Add(cmdPanel);
                            i++;
                        }
                    }
                }

                // As in the .script format (and the INI saver), the CRC covers the header block
                // after its two CRC bytes, padding included, then the name line; not the commands.
                bufferforCRC.AddRange(bytesname);
                // The computed CRC's byte order matches the stored one, the same order SaveFile
                // inserts.
                byte[] realcrc = Checksum.GetCRC16(bufferforCRC.ToArray());
                if ((realcrc[0] != crc[0]) || (realcrc[1] != crc[1]))
                {
                    headerInfo.label_CRCError.Text = "Error!: " + HEXString.FromByteArray(realcrc, " ");
                    headerInfo.label_CRCError.Background = Brushes.Tomato;
                }

                #endregion

                #region NAME
                // The raw name bytes, trailing space padding included, are shown in hex next to
                // the decoded text.
                scriptName.label_NameHex.Text = HEXString.FromByteArray(bytesname.ToArray(), " ");
                try
                {
                    scriptName.label_Name.Text = ASCII.FromByteArray(bytesname.ToArray());
                }
                catch
                {
                    scriptName.label_NameError.Text = "Could not convert!";
                    scriptName.label_NameError.Background = Brushes.Tomato;
                }
                #endregion

                i = 0;
                CmdControl cmdc;
                foreach (var item in pointer)
                {
                    // Skips all-zero entries, which the header padding produces; i numbers only
                    // the commands actually added.
                    if ((item[0] != 0x00) || (item[1] != 0x00))
                    {
                        cmdc = new CmdControl();
                        cmdc.RemoveCommandEvent += new CmdControl.RemoveCommandEventHandler(cmdc_RemoveCommandEvent);
                        cmdc.label_Counter.Text = string.Format("{0}", i);
                        // The pointer is an offset into the command block, not an absolute
                        // address. Example: with 20 command bytes, pointer (16, 8) ends at 24 > 20
                        // and is flagged. The last data row is zero-padded, so the command block
                        // can be longer than the sum of the lengths.
                        if ((item[0] > bytescmds.Count) || ((item[0] + item[1]) > bytescmds.Count))
                        {
                            cmdc.label_CmdHexError.Text = "Not enough bytes!";
                            cmdc.label_CmdHexError.Background = Brushes.Tomato;
                        }
                        else
                        {
                            // INI data carries no command name or type, so those stay at their
                            // control defaults.
                            cmdc.textBox_CmdHex.Text = HEXString.FromByteArray(bytescmds.GetRange(item[0], item[1]).ToArray(), " ");
                            cmdsPanel.Children.Add(cmdc);
                            i++;
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only the command panel changes here; the pointer panel keeps its old entries until
        /// SaveFile rebuilds pointers from cmdsPanel.
        /// </summary>
        private void cmdc_RemoveCommandEvent(CmdControl sender)
        {
            cmdsPanel.Children.Remove(sender);
        }

        /// <summary>
        /// Writes the current command list back with freshly computed pointers and CRC. A loaded
        /// ScriptSave is updated and reserialized to the same path. Otherwise the format follows
        /// the extension, with any extension other than .xml and .ini written as XML to path +
        /// ".xml". Returns true only when the write succeeded.
        /// </summary>
        private bool SaveFile()
        {
            if (m_scriptSave != null)
            {
                m_scriptSave.Header.PointerList.Clear();
                m_scriptSave.Commands.CommandList.Clear();

                int i = 0;
                int cmdPointer = 0;
                // Pointers are laid out back to back in panel order; e.g. commands of 5 and 3
                // bytes give pointers (0,5) and (5,3) with indexes 0 and 1.
                foreach (CmdControl item in cmdsPanel.Children)
                {
                    CommandInfo cinf = new CommandInfo();
                    cinf.Index = i;
                    cinf.TypeHEX = string.Format("{0:X8}", item.CmdType);
                    cinf.Label = item.label_CmdName.Text;
                    cinf.BytesHEX = item.textBox_CmdHex.Text;
                    m_scriptSave.Commands.CommandList.Add(cinf);

                    CMDPointer point = new CMDPointer(cinf.Index, cmdPointer, HEXString.ToByteArray(cinf.BytesHEX).Length);
                    m_scriptSave.Header.PointerList.Add(point);
                    cmdPointer += point.Length;
                    i++;
                }
                // Updated before the CRC buffer is built from Header.GetBytes() below.
                m_scriptSave.Header.HeaderInfo.NumCMDs = m_scriptSave.Header.PointerList.Count;

                List<byte> buffer = new List<byte>();
                buffer.AddRange(m_scriptSave.Header.GetBytes());
                // Builds the same buffer LoadScriptSaveFile rebuilds: header minus its CRC, zero
                // padding to 622 and the name space-filled to 638.
                buffer.RemoveRange(0, 2);
                while (buffer.Count < (16 * 39 - 2))
                {
                    buffer.Add(0x00);
                }
                buffer.AddRange(ASCII.ToByteArray(m_scriptSave.ScrName.Name));
                while (buffer.Count < (16 * 40 - 2))
                {
                    buffer.Add(0x20);
                }

                byte[] crc = Checksum.GetCRC16(buffer.ToArray());
                m_scriptSave.Header.HeaderInfo.CRC = HEXString.FromByteArray(crc, " ");
                // The new CRC text, e.g. "AB CD", replaces the first five characters of BytesHEX,
                // so BytesHEX must begin with the old CRC in that "XX XX" form.
                m_scriptSave.Header.HeaderInfo.BytesHEX = m_scriptSave.Header.HeaderInfo.CRC + m_scriptSave.Header.HeaderInfo.BytesHEX.Substring(5, m_scriptSave.Header.HeaderInfo.BytesHEX.Length - 5);

                if (!Serializer.SaveToXML(m_filename, m_scriptSave))
                {
                    MessageBox.Show("Error saving");
                    return false;
                }
                return true;
            }
            else
            {
                // The cmdPointer, length and buffer variables declared here are reused by every
                // case below.
                int lastindex = m_filename.LastIndexOf('.');
                string ext = m_filename.Substring(lastindex);
                int cmdPointer = 0;
                int length = 0;
                List<byte> buffer = new List<byte>();
                switch (ext)
                {
                    case ".xml":
                        ScriptInfo _si = new ScriptInfo();
                        _si.Name = scriptName.label_Name.Text;
                        _si.Description = m_xmlDescription;
                        cmdPointer = 0;
                        length = 0;
                        buffer.Clear();
                        foreach (CmdControl item in cmdsPanel.Children)
                        {
                            buffer.Clear();
                            // The command index is parsed from the counter label, so the counter
                            // text must be a plain integer.
                            _si.CMDs.Add(new CMDInfo(item.label_CmdName.Text, Convert.ToInt32(item.label_Counter.Text), (int)item.CmdType, HEXString.ToByteArray(item.textBox_CmdHex.Text)));

                            // Address and length are stored as 16-bit big-endian values; bits
                            // above 0xFFFF are masked away, e.g. 0x1234 is written as 12 34.
                            buffer.Add(Convert.ToByte((cmdPointer & 0xFF00) >> 8));
                            buffer.Add(Convert.ToByte(cmdPointer & 0x00FF));
                            length = _si.CMDs[_si.CMDs.Count - 1].Data.Count;
                            buffer.Add(Convert.ToByte((length & 0xFF00) >> 8));
                            buffer.Add(Convert.ToByte(length & 0x00FF));
                            _si.Headers.Add(new HeaderInfo(item.label_CmdName.Text, Convert.ToInt32(item.label_Counter.Text), buffer.ToArray()));
                            cmdPointer += length;
                        }

                        buffer.Clear();
                        foreach (HeaderInfo item in _si.Headers)
                        {
                            buffer.AddRange(item.Data.ToArray());
                        }
                        // Inserting at index 0 in reverse order leaves count high, count low,
                        // 0x01, 0x00 at the front, i.e. the quantity word, version and PC start in
                        // the order LoadXMLScriptFile reads them.
                        buffer.Insert(0, 0x00);
                        buffer.Insert(0, 0x01);
                        buffer.Insert(0, Convert.ToByte(_si.Headers.Count & 0xFF));
                        buffer.Insert(0, Convert.ToByte((_si.Headers.Count & 0xFF00) >> 8));
                        // Same 302/318 layout with appended command bytes that LoadXMLScriptFile
                        // rebuilds for its check.
                        while (buffer.Count < (19 * 16 - 2))
                        {
                            buffer.Add(0x00);
                        }
                        buffer.AddRange(ASCII.ToByteArray(scriptName.label_Name.Text));
                        while (buffer.Count < (20 * 16 - 2))
                        {
                            buffer.Add(0x20);
                        }
                        foreach (CMDInfo item in _si.CMDs)
                        {
                            buffer.AddRange(item.Data);
                        }
                        byte[] crc = Checksum.GetCRC16(buffer.ToArray(), false);

                        // Keeps only the first four bytes (count, version, PC start); with the two
                        // CRC bytes inserted before them the file header is 6 bytes, matching the
                        // loader's Data[0..5] reads.
                        buffer.RemoveRange(4, buffer.Count - 4);
                        buffer.Insert(0, crc[1]);
                        buffer.Insert(0, crc[0]);
                        // Inserted first so it becomes Headers[0], which the loader reads as the
                        // file header.
                        _si.Headers.Insert(0, new HeaderInfo("", -1, buffer.ToArray()));
                        if (!Serializer.SaveToXML(m_filename, _si))
                        {
                            return false;
                        }
                        return true;

                    case ".ini":
                        try
                        {
                            List<byte> bytesheader = new List<byte>();
                            // The INI header starts with the command count, 0x01 and 0x00; the CRC
                            // is prepended only after the whole block is built.
                            bytesheader.Add(Convert.ToByte((cmdsPanel.Children.Count & 0xFF00) >> 8));
                            bytesheader.Add(Convert.ToByte(cmdsPanel.Children.Count & 0x00FF));
                            bytesheader.Add(0x01);
                            bytesheader.Add(0x00);
                            List<byte> bytescmds = new List<byte>();
                            cmdPointer = 0;
                            length = 0;
                            buffer.Clear();
                            foreach (CmdControl item in cmdsPanel.Children)
                            {
                                bytescmds.AddRange(HEXString.ToByteArray(item.textBox_CmdHex.Text));
                                bytesheader.Add(Convert.ToByte((cmdPointer & 0xFF00) >> 8));
                                bytesheader.Add(Convert.ToByte(cmdPointer & 0x00FF));
                                length = HEXString.ToByteArray(item.textBox_CmdHex.Text).Length;
                                bytesheader.Add(Convert.ToByte((length & 0xFF00) >> 8));
                                bytesheader.Add(Convert.ToByte(length & 0x00FF));
                                cmdPointer += length;
                            }

                            // Pads to 622, adds the name, space-fills to 638, and the two CRC
                            // bytes then make exactly 640 bytes, i.e. 40 rows of 16.
                            while (bytesheader.Count < (16 * 39 - 2))
                            {
                                bytesheader.Add(0x00);
                            }
                            bytesheader.AddRange(ASCII.ToByteArray(scriptName.label_Name.Text));
                            while (bytesheader.Count < (16 * 40 - 2))
                            {
                                bytesheader.Add(0x20);
                            }

                            byte[] crcini = Checksum.GetCRC16(bytesheader.ToArray());
                            bytesheader.Insert(0, crcini[1]);
                            bytesheader.Insert(0, crcini[0]);

                            List<byte> linebytes = new List<byte>();
                            List<string> lines = new List<string>();
                            lines.Add("//auto-generated Serial Comm script");
                            lines.Add("//Script: " + scriptName.label_Name.Text);
                            lines.Add("//Description:");
                            // "\r\n" is replaced first so a Windows line break becomes one
                            // separator rather than two; a '|' in the description also starts a
                            // new comment line.
                            foreach (string descr in m_xmlDescription.Replace(Environment.NewLine, "|").Replace("\n", "|").Replace("\r", "|").Split('|'))
                            {
                                lines.Add("//\t" + descr);
                            }
                            lines.Add("//Header data");
                            lines.Add("//base address 0x1000");

                            // Rows are numbered from Constants.ScriptMemoryStart and advance 16
                            // bytes each; command rows continue from wherever the header rows
                            // stopped.
                            int lineaddr = Constants.ScriptMemoryStart;
                            while (bytesheader.Count > 0)
                            {
                                linebytes.Clear();
                                // More than 16 bytes left yields a full row; the final row is
                                // zero-filled to 16, so every data line has 22 bytes after the
                                // 6-byte prefix.
                                if (bytesheader.Count > 16)
                                {
                                    linebytes.AddRange(bytesheader.GetRange(0, 16).ToArray());
                                    bytesheader.RemoveRange(0, 16);
                                }
                                else
                                {
                                    linebytes.AddRange(bytesheader.ToArray());
                                    bytesheader.Clear();
                                    while (linebytes.Count < 16)
                                    {
                                        linebytes.Add(0x00);
                                    }
                                }
                                // The prefix is three fixed bytes followed by the 24-bit
                                // big-endian row address; the loader checks byte 2 against the
                                // line length and reads bytes 3-5 as the address.
                                linebytes.InsertRange(0, new byte[] { 0x01, 0xE2, 0x13, Convert.ToByte((lineaddr & 0xFF0000) >> 16), Convert.ToByte((lineaddr & 0xFF00) >> 8), Convert.ToByte(lineaddr & 0x00FF) });
                                lines.Add(HEXString.FromByteArray(linebytes.ToArray(), " "));
                                lineaddr += 16;
                                // The name comment is written when the row address reaches exactly
                                // Constants.NameFirstByte; the loader skips such "//" lines.
                                if (lineaddr == Constants.NameFirstByte)
                                {
                                    lines.Add("//Version name data");
                                    lines.Add("//address 0x1270");
                                }
                            }

                            lines.Add("//Command data");
                            lines.Add("//base address 0x1280");
                            // The command rows have no pointer data of their own; the header's
                            // pointers are offsets from the first command byte, and the zero fill
                            // of the last row adds trailing bytes that the loader's range check
                            // accepts.
                            while (bytescmds.Count > 0)
                            {
                                linebytes.Clear();
                                if (bytescmds.Count > 16)
                                {
                                    linebytes.AddRange(bytescmds.GetRange(0, 16).ToArray());
                                    bytescmds.RemoveRange(0, 16);
                                }
                                else
                                {
                                    linebytes.AddRange(bytescmds.ToArray());
                                    bytescmds.Clear();
                                    while (linebytes.Count < 16)
                                    {
                                        linebytes.Add(0x00);
                                    }
                                }
                                linebytes.InsertRange(0, new byte[] { 0x01, 0xE2, 0x13, Convert.ToByte((lineaddr & 0xFF0000) >> 16), Convert.ToByte((lineaddr & 0xFF00) >> 8), Convert.ToByte(lineaddr & 0x00FF) });
                                lines.Add(HEXString.FromByteArray(linebytes.ToArray(), " "));
                                lineaddr += 16;
                            }

                            // StreamWriter replaces any existing file at m_filename.
                            using (StreamWriter sw = new StreamWriter(m_filename))
                            {
                                foreach (string line in lines)
                                {
                                    sw.WriteLine(line);
                                }
                                sw.Flush();
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }

                    default:
                        // Same ScriptInfo layout as the .xml case, but saved beside the source,
                        // e.g. "a.script" becomes "a.script.xml".
                        ScriptInfo si = new ScriptInfo();
                        si.Name = scriptName.label_Name.Text;
                        si.Description = m_xmlDescription;
                        cmdPointer = 0;
                        length = 0;
                        buffer.Clear();
                        foreach (CmdControl item in cmdsPanel.Children)
                        {
                            buffer.Clear();
                            si.CMDs.Add(new CMDInfo(item.label_CmdName.Text, Convert.ToInt32(item.label_Counter.Text), (int)item.CmdType, HEXString.ToByteArray(item.textBox_CmdHex.Text)));

                            buffer.Add(Convert.ToByte((cmdPointer & 0xFF00) >> 8));
                            buffer.Add(Convert.ToByte(cmdPointer & 0x00FF));
                            length = si.CMDs[si.CMDs.Count - 1].Data.Count;
                            buffer.Add(Convert.ToByte((length & 0xFF00) >> 8));
                            buffer.Add(Convert.ToByte(length & 0x00FF));
                            si.Headers.Add(new HeaderInfo(item.label_CmdName.Text, Convert.ToInt32(item.label_Counter.Text), buffer.ToArray()));
                            cmdPointer += length;
                        }

                        buffer.Clear();
                        foreach (HeaderInfo item in si.Headers)
                        {
                            buffer.AddRange(item.Data.ToArray());
                        }
                        buffer.Insert(0, 0x00);
                        buffer.Insert(0, 0x01);
                        buffer.Insert(0, Convert.ToByte(si.Headers.Count & 0xFF));
                        buffer.Insert(0, Convert.ToByte((si.Headers.Count & 0xFF00) >> 8));
                        while (buffer.Count < (19 * 16 - 2))
                        {
                            buffer.Add(0x00);
                        }
                        buffer.AddRange(ASCII.ToByteArray(scriptName.label_Name.Text));
                        while (buffer.Count < (20 * 16 - 2))
                        {
                            buffer.Add(0x20);
                        }
                        foreach (CMDInfo item in si.CMDs)
                        {
                            buffer.AddRange(item.Data);
                        }
                        byte[] crc1 = Checksum.GetCRC16(buffer.ToArray(), false);
                        buffer.RemoveRange(4, buffer.Count - 4);
                        buffer.Insert(0, crc1[1]);
                        buffer.Insert(0, crc1[0]);
                        si.Headers.Insert(0, new HeaderInfo("", -1, buffer.ToArray()));

                        if (Serializer.SaveToXML(m_filename + ".xml", si))
                            return true;
                        // A failed XML write falls through to the final return false.
                        break;
                }

            }
            return false;
        }

        /// <summary>
        /// DialogResult can only be set on a window opened with ShowDialog; false tells the caller
        /// the file was saved without asking for a reload.
        /// </summary>
        private void button_SaveOnly_Click(object sender, RoutedEventArgs e)
        {
            if (SaveFile())
            {
                DialogResult = false;
                this.Close();
            }
            else
            {
                MessageBox.Show("Error saving");
            }
        }
        /// <summary>
        /// True tells the caller that the saved file should be reloaded.
        /// </summary>
        private void button_SaveAndReload_Click(object sender, RoutedEventArgs e)
        {
            if (SaveFile())
            {
                DialogResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Error saving");
            }
        }
    }
}
