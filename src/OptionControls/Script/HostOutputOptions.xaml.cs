/*
 * Edits and serializes the option bytes of a host output step in a WPF user control. The
 * option-bytes constructor validates an array and then fills the source radio buttons, the length
 * and start values or external data text, the destination, the format and the EOF controls from
 * it. GetOptionsBytes rebuilds the same layout from the controls: effect type, source,
 * destination, format and EOF, then two CAN-ID bytes only for CAN command output, then either
 * Length and From for internal sources or a count byte followed by the data for external data.
 * Every change handler re-serializes through GetOptionsBytes and passes the result, which may be
 * null, to OptionParameterChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using landeVel.Data.iIDscriptV5.iIDv3.Enums;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Script
{
    // Usercontrol to configure the output of message content
    /// <summary>
    /// Interaktionslogik für HostOutputOptions.xaml
    /// </summary>
    public partial class HostOutputOptions : UserControl
    {

        /// <summary>
        /// Raised by each change handler with freshly built option bytes; subscribers receive null
        /// when a control is not yet created or the CAN-ID does not parse to two bytes.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        /// <summary>
        /// Raised after a format radio button change and carries true when ASCII input is selected,
        /// the same flag the option-bytes constructor takes to decide how external data is shown.
        /// </summary>
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;

        /// <summary>
        /// Reports false both when the ASCII radio button does not exist yet and when its checked
        /// state is indeterminate, so callers never see a null.
        /// </summary>
        public bool InputASCII
        {
            get
            {
                if (radio_ASCII != null)
                    if (radio_ASCII.IsChecked.HasValue)
                        return (bool)radio_ASCII.IsChecked;

                return false;
            }
        }

        /// <summary>
        /// Internal register is preselected so that GetOptionsBytes has a source byte to write
        /// before the user picks one.
        /// </summary>
        public HostOutputOptions()
        {
            InitializeComponent();
            // init option window and set default options
            this.radioButton_IntData.IsChecked = true;
        }

        /// <summary>
        /// Null leaves the defaults from the parameterless constructor. The validation region runs
        /// before any control is changed, so an unsupported source, destination, format or EOF byte
        /// throws before the control is filled. _inputTextASCII decides only whether external data
        /// bytes are shown as ASCII text or as a hex string.
        /// </summary>
        public HostOutputOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
        {

            if (_optionBytes != null)
            {// if there were no valid options --> leave defaults
                #region check if options bytes are valid
                // check if there are enough bytes
                if (_optionBytes.Length < 6)
                    throw new Exception("Not enough bytes!");
                // check if source is supported
                switch (_optionBytes[1])
                {
                    // Index 1 is the source; only these three values are accepted, matching the
                    // three source radio buttons read back in GetOptionsBytes.
                    case (byte)_Source.Internal_Register:
                    case (byte)_Source.External_Data_Hex:
                    case (byte)_Source.Internal_Register_RingBuffer:
                        break;
                    default:
                        throw new Exception("Source not supported");
                }
                // check if destination is supported
                switch (_optionBytes[2])
                {
                    // Index 2 is the destination; CAN command is the only destination whose option
                    // set carries the extra CAN-ID bytes at indexes 5 and 6, which moves every
                    // later field two places on.
                    case (byte)DestinationType._UART:
                    case (byte)DestinationType._SPI:
                    case (byte)DestinationType._I2C:
                    case (byte)DestinationType._Filesystem:
                    case (byte)DestinationType._USB:
                    case (byte)DestinationType._CAN_Datalink:
                    case (byte)DestinationType._Parallel:
                    case (byte)DestinationType._Bitbang:
                    case (byte)DestinationType._DATA:
                        break;
                    case (byte)DestinationType._CAN_Command:
                        // CAN command mode needs the two CAN-ID bytes plus the Length and From
                        // bytes that follow them, so at least 9 bytes; external data needs only
                        // its length byte after the CAN-ID, so at least 8.
                        if (_optionBytes.Length < (_optionBytes[1] == (byte)_Source.External_Data_Hex ? 8 : 9))
                            throw new Exception("Not enough bytes!");
                        break;
                    default:
                        throw new Exception("Destination not supported");
                }
                // check if format is supported
                switch (_optionBytes[3])
                {
                    // Index 3 is the format byte; 0x00 to 0x03 plus 0x12 and 0x13 are accepted,
                    // the six values the Format region below maps to combo indexes 0 to 5.
                    case 0x00:
                    case 0x01:
                    case 0x02:
                    case 0x03:
                    case 0x12:  // x04
                    case 0x13:  // 0x04
                        break;
                    default:
                        throw new Exception("Format not supported");

                }
                // check if eof is supported
                switch (_optionBytes[4])
                {
                    // Index 4 is the EOF byte; the EOF combo box index is used as this byte
                    // directly, both here and in GetOptionsBytes.
                    case (byte)_byteEOF.None:
                    case (byte)_byteEOF.Adhoc:
                    case (byte)_byteEOF.Request:
                        break;
                    default:
                        throw new Exception("EOF not supported");
                }
                #endregion

                #region Source
                switch (_optionBytes[1])
                {
                    case (byte)_Source.Internal_Register:
                        this.radioButton_IntData.IsChecked = true;
                        // Length and From come after the CAN-ID when it is present, at indexes 7
                        // and 8 for CAN command output and at 5 and 6 otherwise. Example: a UART
                        // option set ending in 0x10, 0x00 gives Length 16 and From 0.
                        byteUpDown_Length.Value = _optionBytes[2] == (byte)DestinationType._CAN_Command ? _optionBytes[7] : _optionBytes[5];
                        byteUpDown_From.Value = _optionBytes[2] == (byte)DestinationType._CAN_Command ? _optionBytes[8] : _optionBytes[6];
                        break;
                    case (byte)_Source.External_Data_Hex:
                        this.radioButton_ExtData.IsChecked = true;
                        // The list copy lets the fixed header be dropped so that only the external
                        // data bytes remain to be shown.
                        List<byte> tmp_byteList = new List<byte>();
                        tmp_byteList.AddRange(_optionBytes);
                        // Removes the five header bytes plus the count byte at index 5. For CAN
                        // command output, index 5 is the first CAN-ID byte instead, so two more
                        // bytes are removed to skip the second CAN-ID byte and the count at index
                        // 7. Example: header, 0x12, 0x34, 0x02, 0xAB, 0xCD leaves 0xAB, 0xCD.
                        tmp_byteList.RemoveRange(0, 6);
                        if (_optionBytes[2] == (byte)DestinationType._CAN_Command)
                            tmp_byteList.RemoveRange(0, 2);

                        // With no data bytes, the text box and the HEX/ASCII radio buttons keep
                        // their current state.
                        if (tmp_byteList.Count > 0)
                        {
                            if (_inputTextASCII)
                            {
                                this.radio_ASCII.IsChecked = true;
                                this.textBox_ExtData.Text = ASCII.FromByteArray(tmp_byteList.ToArray());
                            }
                            else
                            {
                                this.radio_HEX.IsChecked = true;
                                this.textBox_ExtData.Text = HEXString.FromByteArray(tmp_byteList.ToArray());
                            }
                        }
                        break;
                    // The ring buffer source uses the same Length and From positions as the
                    // internal register.
                    case (byte)_Source.Internal_Register_RingBuffer:
                        this.radioButton_Stack.IsChecked = true;
                        if (_optionBytes[2] == (byte)DestinationType._CAN_Command)
                        {
                            byteUpDown_Length.Value = _optionBytes[7];
                            byteUpDown_From.Value = _optionBytes[8];
                        }
                        else
                        {
                            byteUpDown_Length.Value = _optionBytes[5];
                            byteUpDown_From.Value = _optionBytes[6];
                        }
                        break;
                    default:
                        throw new Exception("Source not supported");
                }
                #endregion
                #region Destination
                // These destination-to-index pairs are the reverse of the switch in
                // GetOptionsBytes and must match the item order of the destination combo box, or a
                // loaded option set would be saved back as a different destination.
                switch (_optionBytes[2])
                {
                    case (byte)DestinationType._DATA:
                        comboBox_Destination.SelectedIndex = 0;
                        break;
                    case (byte)DestinationType._UART:
                        comboBox_Destination.SelectedIndex = 1;
                        break;
                    case (byte)DestinationType._SPI:
                        comboBox_Destination.SelectedIndex = 2;
                        break;
                    case (byte)DestinationType._USB:
                        comboBox_Destination.SelectedIndex = 3;
                        break;
                    case (byte)DestinationType._I2C:
                        comboBox_Destination.SelectedIndex = 4;
                        break;
                    case (byte)DestinationType._Parallel:
                        comboBox_Destination.SelectedIndex = 5;
                        break;
                    case (byte)DestinationType._CAN_Command:
                        comboBox_Destination.SelectedIndex = 6;
                        // Indexes 5 and 6 are shown as one hex string, which GetOptionsBytes
                        // parses back and accepts only when it yields exactly two bytes.
                        textBox_CanId.Text = HEXString.FromByteArray(new byte[] { _optionBytes[5], _optionBytes[6] });
                        break;
                    case (byte)DestinationType._Filesystem:
                        comboBox_Destination.SelectedIndex = 7;
                        break;
                    case (byte)DestinationType._CAN_Datalink:
                        comboBox_Destination.SelectedIndex = 8;
                        break;
                    case (byte)DestinationType._Bitbang:
                        comboBox_Destination.SelectedIndex = 9;
                        break;
                    default:
                        comboBox_Destination.SelectedIndex = 0;
                        break;
                }
                #endregion
                #region Format
                // Format bytes below 0x12, of which only 0x00 to 0x03 pass validation, are used as
                // the combo index directly; 0x12 selects index 4 and 0x13 selects index 5.
                // GetOptionsBytes writes the format back from the selected item's Tag parsed as
                // hex, so those tags must hold the same bytes.
                if (_optionBytes[3] < 0x12) // Hex, Bins oder Ascii chars
                    comboBox_Format.SelectedIndex = _optionBytes[3];
                else if (_optionBytes[3] == 0x12) // x04
                    comboBox_Format.SelectedIndex = 4;
                else
                    comboBox_Format.SelectedIndex = 5;                // 0x04
                // Relies on the EOF byte values matching the item order of the EOF combo box,
                // since GetOptionsBytes writes the index back unchanged.
                comboBox_EOF.SelectedIndex = _optionBytes[4];
                #endregion

            }
        }


        /// <summary>
        /// Raises the event only when something is subscribed; the new Length or From value is
        /// included because GetOptionsBytes reads the up-down controls again.
        /// </summary>
        private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// HEX input forces typed characters to upper case in the external data box, while ASCII
        /// leaves them as typed. The null checks cover calls made while InitializeComponent is
        /// still creating the controls.
        /// </summary>
        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            if (this.radio_HEX != null)
                if ((bool)(this.radio_HEX.IsChecked))
                {
                    if (this.textBox_ExtData != null)
                        this.textBox_ExtData.CharacterCasing = CharacterCasing.Upper;
                }
                else
                    if (this.textBox_ExtData != null)
                    this.textBox_ExtData.CharacterCasing = CharacterCasing.Normal;

            // The external data text is encoded again with the newly checked format, so the same
            // text can give different option bytes after this change.
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());

            // InputFormatChanged is skipped while the ASCII button is missing or indeterminate;
            // otherwise it carries true for ASCII and false for HEX.
            if (this.radio_ASCII != null)
                if (this.radio_ASCII.IsChecked.HasValue)
                    if (this.InputFormatChanged != null)
                        this.InputFormatChanged(this, (bool)this.radio_ASCII.IsChecked);
        }

        /// <summary>
        /// Each edit re-serializes the whole option set, so a CAN-ID that is still being typed
        /// gives null until it parses to exactly two bytes.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Index 6 is CAN command output, the only destination that uses the CAN-ID text box; the
        /// box is disabled for other destinations, and GetOptionsBytes ignores it then. The empty
        /// catch covers selection events raised before all controls exist.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.textBox_CanId != null)
                    if (comboBox_Destination.SelectedIndex == 6) //CAN-CMD Mode
                        this.textBox_CanId.IsEnabled = true;
                    else
                        this.textBox_CanId.IsEnabled = false;
            }
            catch { }
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// From and Length are enabled only for the internal register and ring buffer sources, the
        /// two that serialize them. IsChecked.Value throws when a radio button is missing or
        /// indeterminate; the empty catch absorbs that, and the options are still re-sent.
        /// </summary>
        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            // on checked source change --> enable or disable numberinput for from and length
            try
            {
                if (radioButton_IntData.IsChecked.Value || radioButton_Stack.IsChecked.Value) // Internal Data --> enable
                {
                    this.byteUpDown_From.IsEnabled = true;
                    this.byteUpDown_Length.IsEnabled = true;
                }
                else // Others --> disable
                {
                    this.byteUpDown_From.IsEnabled = false;
                    this.byteUpDown_Length.IsEnabled = false;
                }
            }
            catch { }

            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Builds the option set in the order the option-bytes constructor reads it: effect type,
        /// source, destination, format, EOF, the CAN-ID for CAN command output, then Length and
        /// From or a count and the external data. Any exception, such as a control not yet created,
        /// makes it return null, and so does a CAN-ID that is not two bytes. Example: internal
        /// register to UART gives seven bytes ending in Length and From.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> opts = new List<byte>();

            try
            { // make sure UI is already initialized --> else just skip

                // The first byte is always the host output effect type; the option-bytes
                // constructor never reads it.
                opts.Add((byte)_effectType.Host_Output);

                // One source byte is added for each checked source radio button.
                if (radioButton_IntData.IsChecked.Value)
                    opts.Add((byte)_Source.Internal_Register);
                if (radioButton_ExtData.IsChecked.Value)
                    opts.Add((byte)_Source.External_Data_Hex);
                if (radioButton_Stack.IsChecked.Value)
                    opts.Add((byte)_Source.Internal_Register_RingBuffer);

                // Reverse of the constructor's destination switch; an unknown index falls back to
                // _DATA, the same as index 0.
                switch (comboBox_Destination.SelectedIndex)
                {
                    case 0: //Debug Console
                        opts.Add((byte)DestinationType._DATA);
                        break;
                    case 1: //UART
                        opts.Add((byte)DestinationType._UART);
                        break;
                    case 2: //SPI
                        opts.Add((byte)DestinationType._SPI);
                        break;
                    case 3: //USB
                        opts.Add((byte)DestinationType._USB);
                        break;
                    case 4: //I2C
                        opts.Add((byte)DestinationType._I2C);
                        break;
                    case 5: //Parallel
                        opts.Add((byte)DestinationType._Parallel);
                        break;
                    case 6: //CAN-CMD Mode
                        opts.Add((byte)DestinationType._CAN_Command);
                        break;
                    case 7: //FILESYSTEM
                        opts.Add((byte)DestinationType._Filesystem);
                        break;
                    case 8: //CAN-DataLink
                        opts.Add((byte)DestinationType._CAN_Datalink);
                        break;
                    case 9: //Bitbang
                        opts.Add((byte)DestinationType._Bitbang);
                        break;
                    default:
                        opts.Add((byte)DestinationType._DATA);
                        break;
                }

                // Format
                if (comboBox_Format.SelectedIndex >= 0 && !string.IsNullOrEmpty((comboBox_Format.SelectedItem as ComboBoxItem).Tag.ToString()))
                    opts.Add(byte.Parse((comboBox_Format.SelectedItem as ComboBoxItem).Tag.ToString(), System.Globalization.NumberStyles.HexNumber));
                else
                    opts.Add((byte)0x02);
                //EOF
                if (comboBox_EOF.SelectedIndex >= 0)
                    opts.Add((byte)comboBox_EOF.SelectedIndex);
                else
                    opts.Add((byte)_byteEOF.None);

                //CAN-ID
                if (comboBox_Destination.SelectedIndex == 6) //CAN-CMD Mode
                {
                    // The reader and the constructor take exactly two CAN-ID bytes; any other
                    // count would shift the fields after it.
                    byte[] canId = HEXString.ToByteArray(this.textBox_CanId.Text);
                    if (canId.Length != 2)
                        return null;
                    opts.AddRange(canId);
                }

                //From & Length
                if (radioButton_IntData.IsChecked.Value || radioButton_Stack.IsChecked.Value)// Internal Data
                {
                    // Length is written before From, the order in which the constructor reads them
                    // back.
                    opts.Add((byte)byteUpDown_Length.Value);
                    opts.Add((byte)byteUpDown_From.Value);
                }

                // External Hex String
                if (radioButton_ExtData.IsChecked.Value)
                {
                    // Stays null when neither HEX nor ASCII is checked, which then writes a count
                    // of zero with no data.
                    Byte[] tmp_ExtDataBytes = null;
                    if (this.radio_HEX.IsChecked.Value)
                        tmp_ExtDataBytes = HEXString.ToByteArray(this.textBox_ExtData.Text);
                    if (this.radio_ASCII.IsChecked.Value)
                        tmp_ExtDataBytes = ASCII.ToByteArray(this.textBox_ExtData.Text);

                    if (tmp_ExtDataBytes != null)
                    {
                        // The constructor skips this count byte by position and takes every
                        // remaining byte as data. Example: HEX text for 0xAB 0xCD writes 0x02,
                        // 0xAB, 0xCD.
                        opts.Add((byte)tmp_ExtDataBytes.Length);
                        opts.AddRange(tmp_ExtDataBytes);
                    }
                    else
                        opts.Add((byte)0x00);
                }
            }
            catch { return null; }
            return opts.ToArray();
        }
    }
}
