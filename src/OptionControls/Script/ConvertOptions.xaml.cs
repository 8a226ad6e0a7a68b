/*
 * Edits an option record held as a byte array. Its second byte is a command ID picked from a combo
 * box, followed by a pointer and source and destination flags. IDs from 0xE0 up add a length byte,
 * and 0xF4 adds a separator byte. The parameterless constructor finds where each command block
 * starts in the combo list by display text. The byte constructor validates a record, maps its ID
 * to a combo index through those positions, and loads the controls. Every control change
 * re-serializes through GetOptionsBytes and raises OptionParameterChanged with the result, which
 * may be null. Both directions assume the list orders the blocks as HF, TELID200, custom, extra.
 */
#pragma warning disable 105
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Script
{
    /// <summary>
    /// Interaktionslogik für ConvertOptions.xaml
    /// </summary>
    public partial class ConvertOptions : System.Windows.Controls.UserControl
    {
        #region Variables

        /// <summary>
        /// Command IDs come in four blocks: HF types start at 0x80, TELID200 types at 0xC0, custom
        /// types at 0xE0 and extra types at 0xF0. IDs 0x00 to 0x07 map one to one onto the combo box
        /// entries before the first HF item; the list holds none, so they are not written.
        /// </summary>
        private const byte cmdHfStartIndex = (byte)0x80;
        private const byte cmdCustomStartIndex = (byte)0xE0;
        private const byte cmdExtraStartIndex = (byte)0xF0;
        private const byte cmdTELID200StartIndex = (byte)0xC0;

        /// <summary>
        /// Display texts that mark the first item of each command block; they must match the combo
        /// box item content exactly, or the matching index below stays -1.
        /// </summary>
        private const string firstHfItem = "TELID® 203";
        private const string firstT200Item = "TELID200.m/c";
        private const string firstCustomItem = "ToHEX";
        private const string firstExtraItem = "Rotate ASCII";

        /// <summary>
        /// Combo indices of the block starts, filled by the constructor's scan and used in both
        /// ID-to-index and index-to-ID mapping.
        /// </summary>
        private int firstHfIndex = -1;
        private int firstCustomIndex = -1;
        private int firstT200Index = -1;
        private int firstExtraIndex = -1;

        #endregion

        #region Events

        /// <summary>
        /// Raised after any control change with the freshly serialized option bytes, or null if
        /// serialization threw.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        #endregion

        #region Construstors

        public ConvertOptions()
        {
            

            this.InitializeComponent();

            this.comboBox_Type.SelectionChanged += comboBox_Type_SelectionChanged;

            this.radioButton_Dest_Int.Checked += radioButton_Checked;
            this.radioButton_Dest_Stack.Checked += radioButton_Checked;
            this.radioButton_Source_Int.Checked += radioButton_Checked;
            this.radioButton_Source_Stack.Checked += radioButton_Checked;

            this.radioButton_LengthAuto.Checked += radioButton_Checked;
            this.radioButton_LengthValue.Checked += radioButton_Checked;
            this.radioButton_LengthW1.Checked += radioButton_Checked;
            this.radioButton_LengthW2.Checked += radioButton_Checked;

            // The length and separator inputs start disabled; comboBox_Type_SelectionChanged
            // enables them only for the command types that carry those bytes.
            this.grid_Length.IsEnabled = false;

            // Scans the items by text so the block offsets follow the XAML list instead of fixed
            // numbers; the scan stops early once the custom, HF and extra starts are known.
            foreach (ComboBoxItem item in comboBox_Type.Items)
            {
                if (ConvertOptions.firstHfItem.CompareTo(item.Content.ToString()) == 0)
                {
                    this.firstHfIndex = this.comboBox_Type.Items.IndexOf(item);
                }

                if (ConvertOptions.firstCustomItem.CompareTo(item.Content.ToString()) == 0)
                {
                    this.firstCustomIndex = this.comboBox_Type.Items.IndexOf(item);
                }

                if (ConvertOptions.firstT200Item.CompareTo(item.Content.ToString()) == 0)
                {
                    this.firstT200Index = this.comboBox_Type.Items.IndexOf(item);
                }

                if (ConvertOptions.firstExtraItem.CompareTo(item.Content.ToString()) == 0)
                {
                    this.firstExtraIndex = this.comboBox_Type.Items.IndexOf(item);
                }

                if (this.firstCustomIndex >= 0 && this.firstHfIndex >= 0 && this.firstExtraIndex >= 0)
                {
                    break;
                }
            }

            this.textBox_Separator.IsEnabled = false;
            
        }

        /// <summary>
        /// Record layout read here: byte 0 is ignored, byte 1 is the command ID, byte 2 the
        /// pointer, byte 3 the source flag, byte 4 the destination flag, byte 5 the length code for
        /// IDs from 0xE0, and byte 6 the separator for 0xF4. A null array leaves the defaults from
        /// the parameterless constructor.
        /// </summary>
        public ConvertOptions(byte[] _optionBytes) : this()
        {
            if (_optionBytes != null)
            {
                //length check
                if (_optionBytes.Length < 5)
                {
                    throw new Exception("Not enough bytes!");
                }

                // Custom and extra IDs need a sixth byte for the length code, and 0xF4 needs a
                // seventh for the separator; other IDs only need the five checked above.
                switch (_optionBytes[1])
                {
                    case 0xE0:
                    case 0xE1:
                    case 0xE2:
                    case 0xE3:
                    case 0xE4:
                    case 0xE5:

                    case 0xF0:
                    case 0xF1:
                    case 0xF2:
                    case 0xF3:
                        if (_optionBytes.Length < 6)
                        {
                            throw new Exception("Not enough bytes!");
                        }
                        break;
                    case 0xF4:
                        if (_optionBytes.Length < 7)
                        {
                            throw new Exception("Not enough bytes!");
                        }
                        break;
                }

                //type check
                int convertType = _optionBytes[1];

                if (convertType < 0)
                {
                    throw new Exception("Wrong or not supported index");
                }
                // Together these checks accept only 0x00–0x07, 0x80–0x97, 0xC0–0xC1, 0xE0–0xE9 and
                // 0xF0–0xF4; for example 0x98 or 0xC2 throws.
                if (convertType > 0x07 && convertType < 0x80)
                {
                    throw new Exception("Wrong or not supported index");
                }
                if (convertType > (0x80 + 0x17) && convertType < 0xC0)
                {
                    throw new Exception("Wrong or not supported index");
                }
                if (convertType > (0xC0 + 0x01) && convertType < 0xE0)
                {
                    throw new Exception("Wrong or not supported index");
                }
                if (convertType > (0xE0 + 0x09) && convertType < 0xF0)
                {
                    throw new Exception("Wrong or not supported index");
                }
                if (convertType > (0xF0 + 0x04))
                {
                    throw new Exception("Wrong or not supported index");
                }

                //command id to index
                if (convertType >= cmdHfStartIndex)
                {
                    if ((convertType >= cmdTELID200StartIndex) & (convertType < cmdCustomStartIndex))
                    {
                        convertType -= cmdTELID200StartIndex;
                        convertType += this.firstT200Index;
                    }
                    else if (convertType < cmdCustomStartIndex)
                    {
                        convertType -= cmdHfStartIndex;
                        convertType += this.firstHfIndex;
                    }
                    else if (convertType < cmdExtraStartIndex)
                    {
                        convertType -= cmdCustomStartIndex;
                        convertType += this.firstCustomIndex;
                    }
                    else
                    {
                        convertType -= cmdExtraStartIndex;
                        convertType += this.firstExtraIndex;
                    }
                }

                //to select item index check
                if (convertType < this.comboBox_Type.Items.Count)
                {
                    this.comboBox_Type.SelectedIndex = convertType;
                }
                else
                {
                    throw new Exception("Wrong or not supported index");
                }



                this.byteUpDown_Pointer.Value = _optionBytes[2];
                // A flag of 0x00 means internal; any other value selects the stack option,
                // matching the 0x00/0x01 that GetOptionsBytes writes.
                this.radioButton_Source_Int.IsChecked = (_optionBytes[3] == 0x00);
                this.radioButton_Source_Stack.IsChecked = !this.radioButton_Source_Int.IsChecked;
                this.radioButton_Dest_Int.IsChecked = (_optionBytes[4] == 0x00);
                this.radioButton_Dest_Stack.IsChecked = !this.radioButton_Dest_Int.IsChecked;

                // override parameters 
                if (_optionBytes[1] >= cmdCustomStartIndex)
                {
                    // Byte 5 holds either a literal length or one of three reserved codes: 0xFF
                    // selects auto, 0xFE selects W1 and 0xFD selects W2.
                    switch (_optionBytes[5])
                    {
                        case 0xFF:
                            this.radioButton_LengthAuto.IsChecked = true;        
                            break;
                        case 0xFE:
                            this.radioButton_LengthW1.IsChecked = true;
                            break;
                        case 0xFD:
                            this.radioButton_LengthW2.IsChecked = true;
                            break;
                        default:
                            this.radioButton_LengthValue.IsChecked = true;
                            this.byteUpDown_Length.Value = _optionBytes[5];
                            break;
                    }

                    if (_optionBytes[1] == (byte)0xF4) // Split with separator
                    {
                        this.textBox_Separator.Text = HEXString.FromByte(_optionBytes[6]);
                    }
                }              


            }

        }

        #endregion

        #region Events

        private void comboBox_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           try
            {
                

                // Selected indices 14 through 23 force the source to the stack option and lock the
                // source panel; every other index re-enables it.
                if ((sender as ComboBox).SelectedIndex > 13 && (sender as ComboBox).SelectedIndex < 24)
                {
                    this.radioButton_Source_Stack.IsChecked = true;
                    this.panel_Source.IsEnabled = false;
                }
                else //enable source selection    
                {
                    this.panel_Source.IsEnabled = true;
                }

                // Command types matched here by display text decide which extra inputs apply. The
                // listed custom and extra types use the length grid, and "PC-EPC Auto Convert"
                // also uses the separator. Everything else disables both.
                switch (((sender as ComboBox).SelectedItem as ComboBoxItem).Content.ToString())
                {
                    case firstCustomItem:
                    case "ToASCII":
                    case firstExtraItem:
                    case "Rotate HEX":
                    case "Rotate Byte":
                    case "Convert 6bit to ASCII":
                        if (!this.grid_Length.IsEnabled)
                            this.grid_Length.IsEnabled = true;
                        if (this.textBox_Separator.IsEnabled)
                            this.textBox_Separator.IsEnabled = false;
                        break;
                    case "PC-EPC Auto Convert":
                        if (!this.grid_Length.IsEnabled)
                            this.grid_Length.IsEnabled = true;
                        if (!this.textBox_Separator.IsEnabled)
                            this.textBox_Separator.IsEnabled = true;
                        break;
                    default:
                        if (this.grid_Length.IsEnabled)
                            this.grid_Length.IsEnabled = false;
                        if (this.textBox_Separator.IsEnabled)
                            this.textBox_Separator.IsEnabled = false;
                        break;
                }
            }
             catch
            {

            }

            // The event fires even if the block above threw, because the catch swallows the
            // exception.
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        #endregion

        #region Functions

        /// <summary>
        /// Serializes the controls into the layout the byte constructor reads, so a record read in
        /// and written back keeps the same ID. Returns null if any step throws, for example when a
        /// radio button's IsChecked is null.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> resendOptions = new List<byte>();

            try
            {
                resendOptions.Add((byte)0x00);

                int commandId = 0;


                // Entries before the first HF item are sent as their own ID. The rest are mapped back
                // to their block ID, the reverse of the constructor's mapping.
                if (this.comboBox_Type.SelectedIndex < this.firstHfIndex)
                {
                    // For example, if the first HF item sits at index 8, index 10 maps to 10 - 8 +
                    // 0x80 = 0x82, which the constructor maps back to 10.
                    commandId = (byte)this.comboBox_Type.SelectedIndex;
                }
                else if (this.comboBox_Type.SelectedIndex >= this.firstT200Index && this.comboBox_Type.SelectedIndex < this.firstCustomIndex)
                {
                    commandId = this.comboBox_Type.SelectedIndex - this.firstT200Index;
                    commandId += ConvertOptions.cmdTELID200StartIndex;
                }
                else if (this.comboBox_Type.SelectedIndex < this.firstCustomIndex)
                {
                    commandId = this.comboBox_Type.SelectedIndex - this.firstHfIndex;
                    commandId += ConvertOptions.cmdHfStartIndex;
                }
                else if (this.comboBox_Type.SelectedIndex < this.firstExtraIndex)
                {
                    commandId = this.comboBox_Type.SelectedIndex - this.firstCustomIndex;
                    commandId += ConvertOptions.cmdCustomStartIndex;
                }
                else // extra commands
                {
                    commandId = this.comboBox_Type.SelectedIndex - this.firstExtraIndex;
                    commandId += ConvertOptions.cmdExtraStartIndex;
                }

                resendOptions.Add((byte)commandId);



                resendOptions.Add((byte)this.byteUpDown_Pointer.Value);

                if (this.radioButton_Source_Int.IsChecked.Value)
                {
                    resendOptions.Add((byte)0x00);
                }
                else
                {
                    resendOptions.Add((byte)0x01);
                }

                if (this.radioButton_Dest_Int.IsChecked.Value)
                {
                    resendOptions.Add((byte)0x00);
                }
                else
                {
                    resendOptions.Add((byte)0x01);
                }

                // length options

                if (commandId >= cmdCustomStartIndex)
                {
                    if (this.radioButton_LengthAuto.IsChecked.Value)
                        resendOptions.Add((byte)0xFF);

                    if (this.radioButton_LengthW2.IsChecked.Value)
                        resendOptions.Add((byte)0xFD);

                    if (this.radioButton_LengthW1.IsChecked.Value)
                        resendOptions.Add((byte)0xFE);


                    if (this.radioButton_LengthValue.IsChecked.Value)
                        resendOptions.Add((byte)this.byteUpDown_Length.Value);

                    if (commandId == 0xF4) // Split with separator
                    {
                        // An empty separator text writes 0x09; otherwise the text is parsed as
                        // hex, and a parse exception makes the method return null.
                        if (this.textBox_Separator.Text.Length>0) resendOptions.Add(HEXString.ToByte(this.textBox_Separator.Text));
                        else resendOptions.Add(0x09); // default to Tab
                    }
                }

                

            }
            catch
            {
                return null;
            }
            // Any result shorter than five bytes is replaced with five zero bytes, so callers
            // always receive at least the fixed header.
            if (resendOptions.Count < 5)
            {
                resendOptions.Clear();
                resendOptions.Add(0x00);
                resendOptions.Add(0x00);
                resendOptions.Add(0x00);
                resendOptions.Add(0x00);
                resendOptions.Add(0x00);
            }

            return resendOptions.ToArray();
        }

        #endregion

    }


}
