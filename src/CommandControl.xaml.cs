/*
 * A WPF user control that holds one reader command as a raw byte frame, shows that frame as spaced
 * hex, and hosts an option editor that rewrites the frame whenever its parameters change. A
 * command is built either from a numeric command type or from existing frame bytes, and both paths
 * reach AddOptionsControl, which picks the editor, name, description and colour and falls back to
 * a free byte editor when no editor could be added. Two framings are handled, chosen by the top
 * byte of the command type: 0x01 selects the 0x3000 layout and 0x02 the v4 layout. The frame
 * changes only through the CommandBytes setter, which OptionBytes and the change handlers call.
 * Removal and reordering are only announced through events that carry this control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using landeVel.CustomControls.OptionControls;
using landeVel.CustomControls.OptionControls.HF;
using landeVel.CustomControls.OptionControls.Reader;
using landeVel.CustomControls.OptionControls.Script;
using landeVel.CustomControls.OptionControls.UHF;
using microsensys.DevTools;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls
{
    /// <summary>
    /// Interaction logic for CommandControl.xaml
    /// </summary>
    public partial class CommandControl : UserControl
    {
        #region Members

        /// <summary>
        /// Each event passes the control that raised it; the control itself only raises these
        /// events and changes neither its position in any list nor its Index, leaving that to the
        /// subscriber.
        /// </summary>
        public delegate void RemoveCommandEventHandler(CommandControl sender);
        public delegate void MoveUpEventHandler(CommandControl sender);
        public delegate void MoveDownEventHandler(CommandControl sender);

        public event RemoveCommandEventHandler RemoveCommandEvent;
        public event MoveUpEventHandler MoveUpCommandEvent;
        public event MoveDownEventHandler MoveDownCommandEvent;

        public Boolean IsReplaceCMD;
        /// <summary>
        /// Mirrors whether the hosted editor takes its text input as ASCII. It is copied from the
        /// editor when the editor is created and kept current by options_InputFormatChanged;
        /// editors without a text field leave it at its previous value, which is false on a new
        /// control.
        /// </summary>
        public Boolean InputTextASCII;

        /// <summary>
        /// Returns or sets the index label of the current command control
        /// </summary>
        public Int32 Index
        {
            // The index lives only in the label text and is parsed on every read, so a label that
            // does not hold an integer makes the getter throw a FormatException.
            get { return Convert.ToInt32(label_CMDNumber.Text); }
            set { label_CMDNumber.Text = value.ToString(); }
        }
        /// <summary>
        /// Returns or sets the command name label of the current command control
        /// </summary>
        public String CMDName
        {
            get { return label_CMDName.Text; }
            set { label_CMDName.Text = value; }
        }
        /// <summary>
        /// Returns or sets the description label of the current command control
        /// </summary>
        public String Description
        {
            get { return label_CMDInfo.Text; }
            set { label_CMDInfo.Text = value; }
        }
        public string Label
        {
            get { return textBox_CMDLabel.Text; }
            set { textBox_CMDLabel.Text = value; }
        }
        /// <summary>
        /// Retuns or sets the command 
        /// </summary>
        public String RawString
        {
            // Writing RawString only changes the displayed text; the frame in m_commandBytes is
            // untouched and is never parsed back from the box.
            get { return textBox_Raw.Text; }
            set { textBox_Raw.Text = value; }
        }

        /// <summary>
        /// Retuns or sets the status of the command control
        /// </summary>
        public Boolean IsSelected
        {
            // IsChecked is a nullable Boolean; the cast needs it to hold a value and throws
            // InvalidOperationException when it is null.
            get { return (Boolean)checkBox_Selected.IsChecked; }
            set
            { checkBox_Selected.IsChecked = value; }
        }
        /// <summary>
        /// Retuns or sets the UFI command
        /// </summary>
        public UInt32 CMDType
        {
            // Setting CMDType does not rebuild the frame; the new value reaches the bytes only on
            // the next OptionBytes assignment, which encodes the header from m_cmdType.
            get { return m_cmdType; }
            set { m_cmdType = value; }
        }
        /// <summary>
        /// Retuns or sets the option controls command bytes
        /// </summary>
        public Byte[] CommandBytes
        {
            // List.ToArray returns a new array, so callers can change the result without touching
            // the stored frame.
            get { return m_commandBytes.ToArray(); }
            set 
            { 
                // The old frame is cleared first, so a null value leaves an empty frame behind and
                // the raw box shows ERROR! instead of hex.
                m_commandBytes.Clear();
                if (value != null)
                {
                    m_commandBytes.AddRange(value);
                    // The hex text uses a space between bytes, two digits and a space per byte, so
                    // {0x01, 0x10} shows as 01 10; AddBytesIndex computes its selection from this
                    // spacing.
                    textBox_Raw.Text = HEXString.FromByteArray(m_commandBytes.ToArray(), " ");
                }
                else
                {
                    textBox_Raw.Text = "ERROR!";
                }
            }
        }
        /// <summary>
        /// Retuns or sets the option controls option bytes
        /// </summary>
        public Byte[] OptionBytes
        {
            get
            {   
                List<Byte> temp = new List<byte>();
                // The payload is cut according to m_protocol, not according to the marker byte
                // inside the frame, so m_protocol must already match the stored frame before this
                // getter is read.
                if (m_protocol == 0x3000)
                {
                    // A 0x3000 frame is 3 header bytes (marker, command, length), the payload and
                    // 2 checksum bytes, so only more than 5 bytes carry a payload; shorter frames
                    // yield an empty array. Example: 01 10 01 05 c1 c2 loses 3 front and 2 back
                    // bytes and returns {05}.
                    if (CommandBytes.Length > 5)
                    {
                        temp.AddRange(CommandBytes);
                        temp.RemoveRange(0, 3);
                        temp.RemoveAt(temp.Count - 1);
                        // The second removal takes off the other checksum byte; together the two
                        // calls drop the 2-byte trailer.
                        temp.RemoveAt(temp.Count - 1);
                    }
                    return temp.ToArray();
                }
                else
                {
                    // The v4 header is 7 bytes (marker, free byte, 2 length bytes, 3 command
                    // bytes). Together with the checksum, only frames longer than 9 bytes carry a
                    // payload.
                    if (CommandBytes.Length > 9)
                    {
                        temp.AddRange(CommandBytes);
                        // Example: 02 r 00 06 01 02 03 AA c1 c2, ten bytes, loses 7 front and 2
                        // back bytes and returns {AA}.
                        temp.RemoveRange(0, 7);
                        temp.RemoveAt(temp.Count - 1);
                        temp.RemoveAt(temp.Count - 1);
                    }
                    return temp.ToArray();
                }
            }
            set 
            {
                // Setting a payload rebuilds the whole frame around it from m_cmdType and the
                // current protocol, replacing header, length and checksum; a null value empties
                // the frame through CommandBytes.
                if (value != null)
                {
                    List<Byte> temp = new List<byte>();
                    if (m_protocol == 0x3000)
                    {
                        // The 0x3000 header takes the marker and the command code from the top two
                        // bytes of m_cmdType; its low 16 bits are never written into the frame.
                        temp.Add((Byte)((m_cmdType & 0xFF000000) >> 24));
                        temp.Add((Byte)((m_cmdType & 0x00FF0000) >> 16));
                        // A single length byte: the (Byte) cast keeps only the low 8 bits of the
                        // count, so a payload of 256 bytes would be recorded as 0.
                        temp.Add((Byte)(value.Length));
                        temp.AddRange(value);
                        // The returned array becomes the entire frame, and both accessors treat
                        // its last two bytes as the checksum. Example: type 0x01100000 with
                        // payload {05} gives 01 10 01 05 plus two checksum bytes, 6 in all, which
                        // passes the byte constructor's check 6 == 1 + 5.
                        CommandBytes = Checksum.GetCRC16(temp.ToArray(), true);
                    }
                    else
                    {
                        // The v4 body starts with the three low bytes of m_cmdType; the marker
                        // byte comes from the literal 0x02 inserted below, not from m_cmdType.
                        temp.Add((Byte)((m_cmdType & 0x00FF0000) >> 16));
                        temp.Add((Byte)((m_cmdType & 0x0000FF00) >> 8));
                        temp.Add((Byte)(m_cmdType & 0x000000FF));
                        temp.AddRange(value);
                        // The length counts the 3 command bytes, the payload and the 2 checksum
                        // bytes but not the 4 leading header bytes, matching the byte
                        // constructor's check that a v4 frame is this value plus 4 long. Example:
                        // payload {AA} gives 3 + 1 + 2 = 6.
                        Int32 length = temp.Count + 2;
                        // Each Insert at position 0 pushes earlier inserts right, so the four
                        // writes, done in reverse, end up as marker, random byte, length high,
                        // length low. With a length of 6 the header reads 02 r 00 06.
                        temp.Insert(0, (Byte)((length & 0x00FF) >> 0));
                        temp.Insert(0, (Byte)((length & 0xFF00) >> 8));
                        // A new Random is created on every set and Next(0xFF) returns 0 to 254, so
                        // re-encoding the same payload can give a different byte here and
                        // therefore a different checksum.
                        temp.Insert(0, (Byte)(new Random().Next(0xFF) & 0xFF));
                        temp.Insert(0, 0x02);
                        CommandBytes = Checksum.GetCRC16(temp.ToArray(), true);
                    }
                }
                else
                {
                    CommandBytes = null;
                }
            }
        }

        /// <summary>
        /// Holds the protocol marker in the top byte and the command code below it. A 0x3000 type
        /// keeps its code in bits 16 to 23, and the byte constructor leaves the low 16 bits zero; a
        /// v4 type uses bits 0 to 23 for its three command bytes. A free command built from raw
        /// bytes leaves it at 0.
        /// </summary>
        private UInt32 m_cmdType;
        /// <summary>
        /// The complete frame including its two trailing checksum bytes; it is changed only inside
        /// the CommandBytes setter, which also refreshes textBox_Raw.
        /// </summary>
        private List<Byte> m_commandBytes = new List<Byte>();
        /// <summary>
        /// Either 0x3000 or 0x4000 in practice; it selects the framing used by both OptionBytes
        /// accessors. It starts at 0x3000 and is set from the type's top byte by the byte
        /// constructor and by AddOptionsControl.
        /// </summary>
        private Int32 m_protocol = 0x3000;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <b>CommandControl</b> class.
        /// A <b>CommandControl</b> contains option parameters for a specific command type.
        /// </summary>
        public CommandControl()
        {
            InitializeComponent();
            // Starts the raw box empty, matching the empty frame held in m_commandBytes at this
            // point.
            this.textBox_Raw.Clear();
        }
        /// <summary>
        /// Initializes a new instance of the <b>CommandControl</b> class with the given
        /// command type. (Referencing the non-existing bytes)
        /// </summary>
        /// <param name="_cmdType">The command type of the command</param>
        public CommandControl(UInt32 _cmdType)
            :this()
        {
            // No payload is passed, so each option editor receives null and the first frame is
            // built from what the editor reports; a type that matches no case ends as an empty
            // free command.
            AddOptionsControl(_cmdType);
        }
        /// <summary>
        /// Initializes a new instance of the <b>CommandControl</b> class with the given
        /// bytes. (Referencing the non-existing other bytes)
        /// </summary>
        /// <param name="_cmdBytes">The raw command bytes</param>
        public CommandControl(Byte[] _cmdBytes, Boolean _inputTextASCII = false)
            :this()
        {
            // The first byte decides the layout: 0x01 is a 0x3000 frame, 0x02 a v4 frame and any
            // other value a free command. Fewer than 2 bytes are rejected before that byte is
            // looked at.
            if (_cmdBytes.Length <= 1) { throw new Exception("SOH error"); }
            switch (_cmdBytes[0])
            {
                // The total must equal the length byte at index 2 plus 5 header and checksum
                // bytes. Example: a length byte of 3 requires exactly 8 bytes.
                case 0x01:  if (_cmdBytes.Length < 5) { throw new Exception("Not enough Bytes (3000 prot)"); }
                            if (_cmdBytes.Length != (_cmdBytes[2] + 5)) { throw new Exception("CMD Length error (3000 prot)"); }
                            // Bytes 0 and 1 become the top two bytes of the type, so a frame
                            // starting 01 10 gives 0x01100000.
                            m_cmdType = (UInt32)((_cmdBytes[0] * 0x1000000) + (_cmdBytes[1] * 0x10000));
                            break;
                // The v4 length is big-endian at indexes 2 and 3 and excludes the 4 leading bytes,
                // and at least 10 bytes are required in any case. Example: a frame starting 02 r
                // 00 06 must be exactly 10 bytes long.
                case 0x02:  if (_cmdBytes.Length < 10) { throw new Exception("Not enough Bytes (v4 prot)"); }
                            if (_cmdBytes.Length != ((_cmdBytes[2] * 0x100) + _cmdBytes[3] + 4)) { throw new Exception("CMD Length error (v4 prot)"); }
                            // The marker and the three command bytes at indexes 4 to 6 form the
                            // type, skipping the free byte and the two length bytes. Example: 02 r
                            // 00 06 01 02 03 ... gives 0x02010203.
                            m_cmdType = (UInt32)((_cmdBytes[0] * 0x1000000) + (_cmdBytes[4] * 0x10000) + (_cmdBytes[5] * 0x100) + (_cmdBytes[6]));
                            break;
                // Any other first byte is kept verbatim as a free command: no type is decoded,
                // m_cmdType stays 0 and AddOptionsControl is never called.
                default :   CMDName = "Free Command";
                            this.Background = Brushes.PaleGreen;
                            Description = "";
                            CommandBytes = _cmdBytes;
                            // The free editor shows the frame without its checksum and appends it again.
                            FreeCommandOptions foptions = new FreeCommandOptions(m_commandBytes.GetRange(0, m_commandBytes.Count - 2).ToArray());
                            // Writes the editor's bytes to the console as hex; the stored frame is
                            // still the one assigned above.
                            Console.WriteLine(HEXString.FromByteArray(foptions.GetOptionsBytes()));
                            foptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                            // The constructor returns here, before the type-based path below, so
                            // the frame stays exactly as passed in until the free editor reports a
                            // change.
                            grid_Options.Children.Add(foptions); return;
            }
            // The frame must be stored before OptionBytes is read on the last step, because that
            // getter cuts the payload out of the stored bytes.
            CommandBytes = _cmdBytes;
            // m_protocol has to match the frame before OptionBytes is read; left at its 0x3000
            // default, a v4 frame would be sliced as if it had a 3-byte header. AddOptionsControl
            // sets it again from the same top byte.
            switch (m_cmdType & 0xFF000000)
            {
                case 0x01000000:    m_protocol = 0x3000; break;
                case 0x02000000:    m_protocol = 0x4000; break;
                default:            m_protocol = 0xFF; break;
            }
            // The extracted payload and the ASCII flag seed the option editor, which then
            // re-encodes the frame; for v4 this draws a new random header byte, so the stored
            // frame can differ from the bytes passed in.
            AddOptionsControl(m_cmdType, OptionBytes, _inputTextASCII);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Highlights the bytes on the raw command by setting the text box selection start and length.
        /// </summary>
        /// <param name="_dBytes">Command bytes</param>
        public void AddBytesIndex(Byte[] _dBytes)
        {
            // The start offset is read from byte 5 of the given data and converted to a character
            // position: each byte of the raw text is two hex digits and a space. Exactly two
            // characters of the raw text are highlighted.
            textBox_Raw.SelectionBrush = Brushes.Tomato;
            // Example: a value of 4 at index 5 gives SelectionStart 12, the first digit of the
            // fifth byte in 01 10 01 05 AA. The array must hold at least 6 bytes.
            textBox_Raw.SelectionStart = _dBytes[5] * 3;
            textBox_Raw.SelectionLength = 2;
        }

        /// <summary>
        /// Creates the command controls for the given command. If the command is not yet
        /// implemented a free command control is added instead.
        /// </summary>
        /// <param name="_cmdType">The command type of the command</param>
        /// <param name="_optionBytes">The options bytes of the command</param>
        private void AddOptionsControl(UInt32 _cmdType, Byte[] _optionBytes = null, Boolean _inputTextASCII = false)
        {
            // Every type whose top byte is not 0x01 is treated as v4.
            if ((_cmdType & 0xFF000000) == 0x01000000)
            { m_protocol = 0x3000; }
            else
            { m_protocol = 0x4000; }

            // Must be assigned before any case sets OptionBytes, since that setter encodes the
            // header from m_cmdType.
            m_cmdType = _cmdType;
            // One placeholder editor for the fixed-payload cases; nothing subscribes to it, so
            // those payloads are constants the user cannot change from the view.
            EmptyOptions options = new EmptyOptions();
            try
            {
                // Each case sets name, description and colour, rebuilds the frame through
                // OptionBytes from its editor, wires the change events and adds the editor to
                // grid_Options as its last step. Because the Add comes last, an exception inside a
                // case leaves the grid empty, as does a type that matches no case, and both then
                // reach the free-command fallback below.
                switch (_cmdType)
                {
                    //HF
                    case CommandList.HF_ISO15693_UID: CMDName = "ISO 15693 UID"; 
                                     Description = "Reads the UID of an ISO 15693 Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     OptionBytes = new Byte[] {};
                                     grid_Options.Children.Add(options); break;
                    case CommandList.HF_ISO15693_ReadBlock: CMDName = "ISO 15693 ReadBlock"; 
                                     Description = "Reads a Memory Block of an ISO 15693 Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     // The editor is seeded with the parsed payload, or with null
                                     // from the type-only constructor, and the frame is then
                                     // rebuilt from what the editor reports, so a loaded frame is
                                     // re-encoded rather than kept as given.
                                     ReadBlockOptions readOptions = new ReadBlockOptions(_optionBytes);
                                     OptionBytes = readOptions.GetOptionsBytes();
                                     // From here on every change in the editor re-encodes the
                                     // frame through cmd_OptionParameterChanged.
                                     readOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(readOptions); break;
                    case CommandList.HF_ISO15693_WriteBlock: CMDName = "ISO 15693 WriteBlock"; 
                                     Description = "Writes a Memory Block of an ISO 15693 Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     WriteBlockOptions writeOptions = new WriteBlockOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = writeOptions.GetOptionsBytes();
                                     writeOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     // Editors with a text field also report switches between
                                     // ASCII and hex input, and their current choice is copied
                                     // into InputTextASCII right away.
                                     writeOptions.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     InputTextASCII = writeOptions.InputASCII;
                                     grid_Options.Children.Add(writeOptions); break;
                    case CommandList.HF_ISO15693_RWMultiBlocks: CMDName = "ISO 15693 R/W MultiBlock";
                                     Description = "Read/Write with single/multiple option of an ISO15693 Transponder";
                                     this.Background = Brushes.LightSalmon;
                                     RWMultiBlockOptions rwMultiOptions = new RWMultiBlockOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = rwMultiOptions.GetOptionsBytes();
                                     rwMultiOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     rwMultiOptions.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     InputTextASCII = rwMultiOptions.InputASCII;
                                     grid_Options.Children.Add(rwMultiOptions); break;
                    case CommandList.HF_ISO15693_SetReaderOption: CMDName = "ISO 15693 SetOption";
                                     Description = "Sets the Option Flag to Read/Write a Memory Block of an ISO 15693 Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     // If the editor's constructor throws, the frame keeps this
                                     // empty payload under the new type when the fallback takes
                                     // over; otherwise the next assignment replaces it.
                                     OptionBytes = new Byte[] { };
                                     ISO15693_SetOptionFlagOptions ioptions = new ISO15693_SetOptionFlagOptions(_optionBytes);
                                     OptionBytes = ioptions.GetOptionsBytes();
                                     ioptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(ioptions); break;
                    //HF sydaRel-G
                    case CommandList.HF_iIDG_UID: CMDName = "sydaRel-G UID";
                                     Description = "Reads the UID of an sydaRel-G Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     OptionBytes = new Byte[] { };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.HF_iIDG_ROC: CMDName = "sydaRel-G RO Code";
                                     Description = "Reads the RO Code of an sydaRel-G Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     OptionBytes = new Byte[] { };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.HF_iIDG_ReadBlock16: CMDName = "sydaRel-G ReadBlock 16";
                                     Description = "Reads a 16 Bytes Memory Block of an sydaRel-G Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     iIDG_ReadBlockOptions iIDGReadOptions = new iIDG_ReadBlockOptions(_optionBytes);
                                     OptionBytes = iIDGReadOptions.GetOptionsBytes();
                                     iIDGReadOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(iIDGReadOptions); break;
                    case CommandList.HF_iIDG_WriteBlock16: CMDName = "sydaRel-G WriteBlock 16";
                                     Description = "Writes a 16 Bytes Memory Block of an sydaRel-G Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     iIDG_WriteBlockOptions iIDGWriteOptions = new iIDG_WriteBlockOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = iIDGWriteOptions.GetOptionsBytes();
                                     iIDGWriteOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     iIDGWriteOptions.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     InputTextASCII = iIDGWriteOptions.InputASCII;
                                     grid_Options.Children.Add(iIDGWriteOptions); break;
                    //HF sydaRel (ISO14443)
                    case CommandList.HF_iIDL_ROC: CMDName = "sydaRel-L RO Code";
                                     Description = "Reads the RO Code of an sydaRel-L Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     OptionBytes = new Byte[] { };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.HF_iIDL_GetSensor: CMDName = "sydaRel-L GetSensor";
                                     Description = "Reads sensor data from a TELID® 2xx Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     iIDL_GetSensorOptions sensorOptions = new iIDL_GetSensorOptions(_optionBytes);
                                     OptionBytes = sensorOptions.GetOptionsBytes();
                                     sensorOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(sensorOptions); break;
                    //HF sydaRel (ISO14443) A
                    case CommandList.HF_ISO14443A_UID: CMDName = "ISO 14443A UID";
                                     Description = "Reads the UID of an ISO 14443A Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     OptionBytes = new Byte[] { };
                                     grid_Options.Children.Add(options); break;
                    //HF sydaRel (ISO14443) B
                    case CommandList.HF_ISO14443B_UID: CMDName = "ISO 14443B UID";
                                     Description = "Reads the UID of an ISO 14443B Transponder";
                                     this.Background = Brushes.DarkSalmon;
                                     OptionBytes = new Byte[] { 0x00 };
                                     grid_Options.Children.Add(options); break;
                    //UHF
                    case CommandList.UHF_ReadEPCs: CMDName = "UHF Read EPCs";
                                     Description = "Reads the EPC Code of an UHF Transponder";
                                     this.Background = Brushes.LightCoral;
                                     ReadEpcOptions epcOptions = new ReadEpcOptions(_optionBytes);
                                     OptionBytes = epcOptions.GetOptionsBytes();
                                     epcOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(epcOptions); break;
                    case CommandList.UHF_ReadWords: CMDName = "UHF ReadWords";
                                     Description = "Reads Memory Words of an UHF Transponder";
                                     this.Background = Brushes.LightCoral;
                                     ReadWordsOptions wordsOptions = new ReadWordsOptions(_optionBytes);
                                     OptionBytes = wordsOptions.GetOptionsBytes();
                                     wordsOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(wordsOptions); break;
                    case CommandList.UHF_WriteWord: CMDName = "UHF WriteWord";
                                     Description = "Writes a Word into the Memory of an UHF Transponder";
                                     this.Background = Brushes.LightCoral;
                                     WriteWordOptions writeWordOptions = new WriteWordOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = writeWordOptions.GetOptionsBytes();
                                     writeWordOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     writeWordOptions.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     InputTextASCII = writeWordOptions.InputASCII;
                                     grid_Options.Children.Add(writeWordOptions); break;
                    case CommandList.UHF_ReadTemp: CMDName = "UHF ReadTemperature";
                                     Description = "Reads a temperature value from a TELID® 41x Transponder";
                                     this.Background = Brushes.LightCoral;
                                     ReadTempOptions readTempOptions = new ReadTempOptions(_optionBytes);
                                     OptionBytes = readTempOptions.GetOptionsBytes();
                                     readTempOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(readTempOptions); break;
                    case CommandList.UHF_GetSensorUhf: CMDName = "UHF GetSensor";
                                     Description = "Reads sensor data from a TELID® 4xx Transponder";
                                     this.Background = Brushes.LightCoral;
                                     GetSensorUhfOptions getSensorOptions = new GetSensorUhfOptions(_optionBytes);
                                     OptionBytes = getSensorOptions.GetOptionsBytes();
                                     getSensorOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(getSensorOptions); break;
                    //READER
                    case CommandList.ReadReaderID: CMDName = "Read ReaderID";
                                     Description = "Reads the Reader ID information";
                                     this.Background = Brushes.Silver;
                                     OptionBytes = new Byte[] { 0x01 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.SelectAntenna: CMDName = "Select Antenna";
                                     Description = "Selects the Antenna used to perform the RFID communication";
                                     this.Background = Brushes.Silver;     
                                     SelectAntennaOptions selectOptions = new SelectAntennaOptions(_optionBytes);
                                     OptionBytes = selectOptions.GetOptionsBytes();
                                     selectOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(selectOptions); break;
                    case CommandList.Config_EEPROM: CMDName = "Config EEPROM";
                                     Description = "Reads or writes in internal EEPROM";
                                     this.Background = Brushes.Silver;
                                     ConfigEEPromOptions eepromOptions = new ConfigEEPromOptions(_optionBytes);
                                     OptionBytes = eepromOptions.GetOptionsBytes();
                                     eepromOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(eepromOptions); break;
                    case CommandList.SoftReset: CMDName = "Soft Reset";
                                     Description = "Resets the Device";
                                     this.Background = Brushes.Silver;
                                     OptionBytes = new Byte[] { 0x00 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.GetHardwareInfo: CMDName = "Get HW Info";
                                     Description = "Reads the Hardware Information";
                                     this.Background = Brushes.Silver;
                                     OptionBytes = new Byte[] { 0x01, 0x00 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.SetOutput: CMDName = "Set Output";
                                     Description = "Sets the Outputs";
                                     this.Background = Brushes.LightSkyBlue;
                                     SetOutputOptions outputOptions = new SetOutputOptions(_optionBytes);
                                     OptionBytes = outputOptions.GetOptionsBytes();
                                     outputOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(outputOptions); break;
                    case CommandList.SetBuzzer: CMDName = "Set Buzzer";
                                     Description = "Sets the Reader internal Buzzer";
                                     this.Background = Brushes.LightSkyBlue;
                                     SetBuzzerOptions buzzerOptions = new SetBuzzerOptions(_optionBytes);
                                     OptionBytes = buzzerOptions.GetOptionsBytes();
                                     buzzerOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(buzzerOptions); break;
                    case CommandList.SetVibrator: CMDName = "Set Vibrator";
                                     Description = "Set the Reder internal Vibrator";
                                     this.Background = Brushes.LightSkyBlue;
                                     SetVibratorOptions vibratorOptions = new SetVibratorOptions(_optionBytes);
                                     OptionBytes = vibratorOptions.GetOptionsBytes();
                                     vibratorOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(vibratorOptions); break;
                    case CommandList.SetLED: CMDName = "Set LED";
                                     Description = "Sets the LEDs";
                                     this.Background = Brushes.LightSkyBlue;
                                     SetLedOptions ledOptions = new SetLedOptions(_optionBytes);
                                     OptionBytes = ledOptions.GetOptionsBytes();
                                     ledOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(ledOptions); break;
                    case CommandList.Display: CMDName = "Display";
                                     Description = "Shows data in the device Display";
                                     this.Background = Brushes.LightSkyBlue;
                                     DisplayOptions displayOptions = new DisplayOptions(_optionBytes);
                                     OptionBytes = displayOptions.GetOptionsBytes();
                                     displayOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(displayOptions); break;
                    case CommandList.TimeDate: CMDName = "Get Time Date";
                                     Description = "Reads the current internal device Date Time";
                                     this.Background = Brushes.Silver;
                                     OptionBytes = new Byte[] { 0x01 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.StopScript: CMDName = "Stop Script";
                                     Description = "Stops the Script and sets the device in DOC mode";
                                     this.Background = Brushes.Tomato;
                                     OptionBytes = new Byte[] { 0x00 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.Bluetooth: CMDName = "Bluetooth";
                                     Description = "Enables/Disables Bluetooth";
                                     this.Background = Brushes.Silver;
                                     BluetoothOptions bluetoothOptions = new BluetoothOptions(_optionBytes);
                                     OptionBytes = bluetoothOptions.GetOptionsBytes();
                                     bluetoothOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(bluetoothOptions); break;
                    case CommandList.GetTrigger: CMDName = "Get Trigger";
                                     Description = "Gets the Trigger status";
                                     this.Background = Brushes.Silver;
                                     GetTriggerOptions triggerOptions = new GetTriggerOptions(_optionBytes);
                                     OptionBytes = triggerOptions.GetOptionsBytes();
                                     triggerOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(triggerOptions); break;
                    case CommandList.SpcTrigger: CMDName = "SPC Trigger";
                                     Description = "Sends data to be recived by GetTrigger(Data)?";
                                     this.Background = Brushes.Silver;
                                     OptionBytes = new Byte[] { 0x01 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.I2cSendReceive: CMDName = "I2C Send/Receive";
                                     Description = "Sends data over I2C interface (only for PBC)";
                                     this.Background = Brushes.Silver;
                                     I2CSendReceiveOptions i2cOptions = new I2CSendReceiveOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = i2cOptions.GetOptionsBytes();
                                     i2cOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     i2cOptions.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     // This case reads the editor's radio button directly;
                                     // comparing IsChecked with true maps an unset state to false.
                                     InputTextASCII = i2cOptions.radio_ASCII.IsChecked == true;
                                     grid_Options.Children.Add(i2cOptions); break;
                    //SCRIPTGENERATOR
                    case CommandList.Wait: CMDName = "Wait";
                                     Description = "Waits some delay time";
                                     this.Background = Brushes.LightYellow;
                                     WaitOptions waitOptions = new WaitOptions(_optionBytes);
                                     OptionBytes = waitOptions.GetOptionsBytes();
                                     waitOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(waitOptions); break;
                    case CommandList.Branch: CMDName = "Branch";
                                     Description = "Jumps to the selected command";
                                     this.Background = Brushes.LightYellow;
                                     BranchOptions branchOption = new BranchOptions(_optionBytes);
                                     OptionBytes = branchOption.GetOptionsBytes();
                                     branchOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(branchOption); break;
                    case CommandList.IfBranch: CMDName = "If Branch";
                                     Description = "Jumps to two different commands depending of condition";
                                     this.Background = Brushes.LightYellow;
                                     IfBranchOptions ifBranchOption = new IfBranchOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = ifBranchOption.GetOptionsBytes();
                                     InputTextASCII = ifBranchOption.InputASCII;
                                     ifBranchOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     ifBranchOption.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     grid_Options.Children.Add(ifBranchOption); break;
                    case CommandList.SetWorkingRegister: CMDName = "Set Working Register";
                                     Description = "Sets the value of the Working Register";
                                     this.Background = Brushes.LightYellow;
                                     WorkingRegisterSetOptions setOption = new WorkingRegisterSetOptions(_optionBytes);
                                     OptionBytes = setOption.GetOptionsBytes();
                                     setOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(setOption); break;
                    case CommandList.ModifyWorkingRegister: CMDName = "Modify Working Register";
                                     Description = "Increments/Decrements the value of the Working Register";
                                     this.Background = Brushes.LightYellow;
                                     WorkingRegisterModifyOptions modifyOption = new WorkingRegisterModifyOptions(_optionBytes);
                                     OptionBytes = modifyOption.GetOptionsBytes();
                                     modifyOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(modifyOption); break;
                    case CommandList.HostOutput: CMDName = "Host Output";
                                     Description = "Sends some bytes to a Host using a communication connection";
                                     this.Background = Brushes.LightSkyBlue;
                                     HostOutputOptions hostOption = new HostOutputOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = hostOption.GetOptionsBytes();
                                     hostOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     hostOption.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     InputTextASCII = hostOption.InputASCII;
                                     grid_Options.Children.Add(hostOption); break;
                    case CommandList.ShowMenu: CMDName = "Show Menu";
                                     Description = "Shows a menu and allows to jump to up to 4 different commands";
                                     this.Background = Brushes.LightSkyBlue;
                                     MenuOptions menuOption = new MenuOptions(_optionBytes);
                                     OptionBytes = menuOption.GetOptionsBytes();
                                     menuOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(menuOption); break;
                    case CommandList.SetSelectedMenuIndex: CMDName = "Set Selected Menu";
                                     Description = "Selects the selected Menu option";
                                     this.Background = Brushes.LightSkyBlue;
                                     SetSelectedMenuOptions selectedMenuOption = new SetSelectedMenuOptions(_optionBytes);
                                     OptionBytes = selectedMenuOption.GetOptionsBytes();
                                     selectedMenuOption.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(selectedMenuOption); break;
                    case CommandList.WriteMPC: CMDName = "Write MPC";
                                     Description = "Writes data into MPC Memory.\nType 16. Format:\n   0x10 -> HEX\n   0x11 -> ASCII";
                                     this.Background = Brushes.SteelBlue;
                                     WriteMPCOptions writeMPCOptions = new WriteMPCOptions(_optionBytes);
                                     OptionBytes = writeMPCOptions.GetOptionsBytes();
                                     writeMPCOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(writeMPCOptions); break;
                    case CommandList.StackBuffer: CMDName = "Stack Buffer";
                                     Description = "Stores (or retreives) data into(/from) the internal StackBuffer (256Bytes max)";
                                     this.Background = Brushes.LightYellow;
                                     StackBufferOptions stackBufferOptions = new StackBufferOptions(_optionBytes, _inputTextASCII);
                                     OptionBytes = stackBufferOptions.GetOptionsBytes();
                                     stackBufferOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     stackBufferOptions.InputFormatChanged += new OptionParameter.InputFormatChangedEventHandler(options_InputFormatChanged);
                                     InputTextASCII = stackBufferOptions.InputASCII;
                                     grid_Options.Children.Add(stackBufferOptions); break;
                    case CommandList.Convert: CMDName = "Convert";
                                     Description = "Converts sensor measurements raw data into ASCII ";
                                     this.Background = Brushes.LightYellow;
                                     ConvertOptions convertOptions = new ConvertOptions(_optionBytes);
                                     OptionBytes = convertOptions.GetOptionsBytes();
                                     convertOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(convertOptions); break;
                    case CommandList.Replace: CMDName = "Replace";
                                     Description = "Replaces a series of bytes from the next command in the view";
                                     this.Background = Brushes.LightYellow;
                                     ReplaceOptions replaceOptions = new ReplaceOptions(_optionBytes);
                                     OptionBytes = replaceOptions.GetOptionsBytes();
                                     replaceOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(replaceOptions); break;
                    case CommandList.Separator: CMDName = "Separator";
                                     Description = "Inserts text at defined intervals";
                                     this.Background = Brushes.LightYellow;
                                     SeparatorOptions separatorOptions = new SeparatorOptions(_optionBytes);
                                     OptionBytes = separatorOptions.GetOptionsBytes();
                                     separatorOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(separatorOptions); break;
                    case CommandList.BtEject: CMDName = "BT iOS Eject";
                                     Description = "Toggles iOS Keyboard using a BT device connected in HID-Modus";
                                     this.Background = Brushes.LightYellow;
                                     this.OptionBytes = new Byte[] { 0x00, 0x00 };
                                     grid_Options.Children.Add(options); break;
                    case CommandList.FindAndReplace: CMDName = "Find and Replace";
                                     Description = "Finds the given byte in the selected buffer and replaces it with another";
                                     this.Background = Brushes.LightYellow;
                                     FindAndReplaceOptions findAndReplOptions = new FindAndReplaceOptions(_optionBytes);
                                     OptionBytes = findAndReplOptions.GetOptionsBytes();
                                     findAndReplOptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                                     grid_Options.Children.Add(findAndReplOptions); break;
                }
            }
            catch (Exception ex)
            {
                // The trace records the full exception and then its message; the command is not
                // dropped, because the check below installs a free editor instead.
                Tracer.WriteLine(ex.ToString());
                Tracer.WriteLine(ex.Message);
                Tracer.WriteLine("Error loading parameters into OptionControl -> Free Command control loaded instead");
            }
            // An empty grid means no case matched or a case threw before adding its editor.
            if (grid_Options.Children.Count <= 0)
            {
                CMDName = "Free Command";
                this.Background = Brushes.PaleGreen;
                Description = "";
                // The free editor gets the frame without its last two checksum bytes, so a 6-byte
                // frame shows as 4 bytes; an empty frame, as from the type-only constructor with
                // an unknown type, is passed on empty.
                if (CommandBytes.Length > 0)
                {
                    List<Byte> temp = new List<byte>();
                    temp.AddRange(CommandBytes);
                    CommandBytes = temp.GetRange(0, temp.Count - 2).ToArray();
                }
                FreeCommandOptions foptions = new FreeCommandOptions(CommandBytes);
                // From now on the frame holds exactly what the free editor produces: the shown
                // bytes and their checksum, with no protocol framing applied.
                CommandBytes = foptions.GetOptionsBytes();
                // Later edits in the free editor arrive as whole frames and replace CommandBytes
                // directly, bypassing the protocol framing.
                foptions.OptionParameterChanged += new OptionParameter.OptionParameterChangedEventHandler(cmd_OptionParameterChanged);
                grid_Options.Children.Add(foptions);                                     
            }
        }

        /// <summary>
        /// Sets the up and down arrow buttons status.
        /// </summary>
        /// <param name="_upButton">Status for the up button</param>
        /// <param name="_downButton">Status for the down button</param>
        public void SetUpDownButtonsEnabled(Boolean _upButton, Boolean _downButton)
        {
            // Only the button state changes here; the move events are raised solely from the click
            // handlers.
            this.buttonUp.IsEnabled = _upButton;
            this.buttonDown.IsEnabled = _downButton;
        }

        /// <summary>
        /// If the command contains pointers to other commands the pointers are incremented by one
        /// </summary>
        /// <param name="_currentInsertPoint">Defines the number of the current super command</param>
        public void IncrementPointers(Int32 _currentInsertPoint)
        {
            // Only Branch, IfBranch and ShowMenu carry pointers to other commands; for every other
            // type the switch does nothing. The empty catch swallows any exception, so a
            // mismatched editor leaves the pointers unchanged without notice.
            try
            {
                switch (CMDType)
                {
                    // The editor is taken as the first child of grid_Options; if that child has
                    // another type, as yields null and the resulting exception ends in the catch.
                    case CommandList.Branch: (grid_Options.Children[0] as BranchOptions).IncrementPointer(_currentInsertPoint); break;
                    case CommandList.IfBranch: (grid_Options.Children[0] as IfBranchOptions).IncrementPointers(_currentInsertPoint); break;
                    case CommandList.ShowMenu: (grid_Options.Children[0] as MenuOptions).IncrementPointers(_currentInsertPoint); break;
                }
            }
            catch { }
        }
        /// <summary>
        /// If the command contains pointers to other commands the pointers are decremented by one
        /// </summary>
        /// <param name="_currentDeletedPointer">Defines the number of the current super command</param>
        public void DecrementPointers(Int32 _currentDeletedPointer)
        {
            try
            {
                switch (CMDType)
                {
                    // Unlike the increment path, this also passes the control's own Index, read
                    // from its label; a non-numeric label throws there and that exception is
                    // swallowed too.
                    case CommandList.Branch: (grid_Options.Children[0] as BranchOptions).DecrementPointer(_currentDeletedPointer, Index); break;
                    case CommandList.IfBranch: (grid_Options.Children[0] as IfBranchOptions).DecrementPointers(_currentDeletedPointer, Index); break;
                    case CommandList.ShowMenu: (grid_Options.Children[0] as MenuOptions).DecrementPointers(_currentDeletedPointer, Index); break;
                }
            }
            catch { }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Keeps InputTextASCII in line with the ASCII or hex choice made in the hosted editor.
        /// </summary>
        private void options_InputFormatChanged(object sender, Boolean _inputASCII)
        {
            InputTextASCII = _inputASCII;
        }

        /// <summary>
        /// A free editor reports a complete frame including its checksum, so it replaces
        /// CommandBytes as is; every other editor reports only the payload, which OptionBytes wraps
        /// in header, length and checksum for the current protocol.
        /// </summary>
        private void cmd_OptionParameterChanged(object sender, Byte[] _optionBytes)
        {
            if (sender is FreeCommandOptions)
            {
                CommandBytes = _optionBytes;
            }
            else
            {
                OptionBytes = _optionBytes;
            }
        }

        /// <summary>
        /// The event is raised only when a handler is attached; the control does not remove itself
        /// from any container.
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveCommandEvent != null)
            {
                RemoveCommandEvent(this);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Raises MoveUpCommandEvent only when a handler is attached; whether the button can be
        /// clicked at all is set through SetUpDownButtonsEnabled.
        /// </summary>
        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            if (MoveUpCommandEvent != null)
            {
                MoveUpCommandEvent(this);
            }
        }

        /// <summary>
        /// Mirrors the up handler for MoveDownCommandEvent; nothing happens when no handler is
        /// attached.
        /// </summary>
        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            if (MoveDownCommandEvent != null)
            {
                MoveDownCommandEvent(this);
            }
        }
        #endregion
    }
}
