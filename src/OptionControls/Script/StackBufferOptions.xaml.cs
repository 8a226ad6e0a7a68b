/*
 * A WPF editor for one stack-buffer script option, stored as a byte array of the form 00 TYPE
 * followed by operands. The parsing constructor checks an existing array, then sets the radio
 * buttons, check box, combo boxes and numeric fields from it. Every UI change handler adjusts
 * which controls are enabled and then raises OptionParameterChanged with the array rebuilt by
 * GetOptionsBytes. GetOptionsBytes turns the current UI state back into the same layout, so the
 * parsing constructor and GetOptionsBytes must agree on every TYPE code and operand position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Script
{
    /// <summary>
    /// Interaktionslogik für StackBufferOptions.xaml
    /// </summary>
    public partial class StackBufferOptions : UserControl
    {
        /// <summary>
        /// Raised after each UI change with the result of GetOptionsBytes, which may be null when
        /// the current combination cannot be encoded.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        /// <summary>
        /// Raised from the format radio handler with true when ASCII input is selected and false
        /// when HEX is selected.
        /// </summary>
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;
        
        /// <summary>
        /// Reads false when the ASCII radio button does not exist yet or its IsChecked is null.
        /// </summary>
        public bool InputASCII
        {
            get
            {
                if (radio_ASCII != null && radio_ASCII.IsChecked.HasValue) return radio_ASCII.IsChecked.Value;
                else return false;
            }
        }
        
        /// <summary>
        /// The handlers are attached after InitializeComponent, so these controls exist by the time
        /// they are subscribed.
        /// </summary>
        public StackBufferOptions()
        {
            InitializeComponent();
            
            radio_ASCII.Checked += new RoutedEventHandler(radio_Format_Checked);
            radio_HEX.Checked += new RoutedEventHandler(radio_Format_Checked);
            
            radioButton_AddData.Checked += new RoutedEventHandler(radioButton_Checked);
            radioButton_Remove.Checked += new RoutedEventHandler(radioButton_Checked);

            checkBox_StackPointerEnd.Checked += new RoutedEventHandler(checkBox_StackPointerEnd_Checked);
            checkBox_StackPointerEnd.Unchecked += new RoutedEventHandler(checkBox_StackPointerEnd_Checked);

            comboBox_Source.SelectionChanged += new SelectionChangedEventHandler(comboBox_Source_SelectionChanged);
            comboBox_RemoveLengthSource.SelectionChanged += new SelectionChangedEventHandler(comboBox_RemoveLengthSource_SelectionChanged);
        }
        
        /// <summary>
        /// Runs this() first, so every handler is already attached. Each assignment below therefore
        /// fires its handler, and those handlers also change enable states and other selections. No
        /// one can subscribe to OptionParameterChanged before construction ends, so the rebuilt
        /// bytes are not sent anywhere yet. A null array leaves the default UI.
        /// </summary>
        public StackBufferOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
        {
            if (_optionBytes != null)
            {
                // Every option needs at least the lead byte, TYPE and one operand. Index 0 is
                // never inspected; GetOptionsBytes always writes 0x00 there.
                if (_optionBytes.Length < 3) throw new Exception("Not enough bytes!");
                // This first pass only checks the input. TYPE 0 accepts source 0 (three bytes) or
                // source 1 (at least four). TYPEs 2 and 3 need four bytes. TYPEs 1 and 4 to 7 need
                // three. Any other TYPE throws.
                switch (_optionBytes[1])
                {
                    case 0:
                        switch (_optionBytes[2])
                        {
                            case 0:
                                break;

                            case 1:
                                if (_optionBytes.Length < 4) throw new ArgumentException("Not enough bytes!");
                                break;

                            default:
                                throw new ArgumentException("Push Source not supported!");
                        }
                        break;
                        // 00 02 PO                           Push DATA to Stackpointer
                        // 00 03 PO LEN                       Remove LEN Bytes from Stackpointer
                    case 2:
                    case 3:
                        if (_optionBytes.Length < 4) throw new ArgumentException("Not enough bytes!");
                        break;

                    default:
                        throw new ArgumentException("Type not supported");
                    case 1:
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        break;
                }

                // TYPEs 0, 2, 6 and 7 are push variants and select Add mode; TYPEs 1, 3, 4 and 5
                // select Remove mode.
                switch (_optionBytes[1])
                {
                    case 0:
                    case 2:
                    case 6:
                    case 7:
                        radioButton_AddData.IsChecked = true;
                        break;

                    case 1:
                    case 3:
                    case 4:
                    case 5:
                        radioButton_Remove.IsChecked = true;
                        break;
                }

                // Copies the operands into the fields. The byte position of each operand mirrors
                // what GetOptionsBytes writes for the same TYPE.
                switch(_optionBytes[1])
                {
                    // Push Data to End-Pointer
                    case 0:
                        checkBox_StackPointerEnd.IsChecked = true;
                        // The source byte can only be 0 or 1 at this point, and it is used
                        // directly as the combo index. Index 0 makes the source handler force the
                        // end check box on and disable it.
                        comboBox_Source.SelectedIndex = _optionBytes[2];
                        if (_optionBytes[2] == 1)                       // Only if source = Input-Parameter
                        {
                            List<byte> dataList = new List<byte>();
                            dataList.AddRange(_optionBytes);
                            // Drops the lead byte, TYPE, source byte and length byte. Every
                            // remaining byte is taken as data, whatever the length byte says.
                            dataList.RemoveRange(0, 4);
                            if (dataList.Count > 0)
                            {
                                if (_inputTextASCII)
                                {
                                    radio_ASCII.IsChecked = true;
                                    textBox_ExtData.Text = microsensys.DevTools.Converter.ASCII.FromByteArray(dataList.ToArray());
                                }
                                else
                                {
                                    radio_HEX.IsChecked = true;
                                    textBox_ExtData.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(dataList.ToArray(), " ");
                                }
                            }
                        }
                        break;

                    // Remove Data from End
                    case 1:
                        // Checking the box makes its handler set the length-source combo to 0 and
                        // disable it. The next line then changes nothing, and the length comes
                        // from index 2.
                        checkBox_StackPointerEnd.IsChecked = true;
                        comboBox_RemoveLengthSource.SelectedIndex = 0;
                        byteUpDown_Length.Value = _optionBytes[2];
                        break;

                    // Push Data to Pointer
                    case 2:
                        checkBox_StackPointerEnd.IsChecked = false;
                        // The box is unchecked first, and source 1 then re-enables it. The data
                        // layout matches TYPE 0 from index 4 on. Example: 00 02 05 02 xx yy gives
                        // pointer 5 and two data bytes.
                        comboBox_Source.SelectedIndex = 1;
                        byteUpDown_StackPointer.Value = _optionBytes[2];
                        {
                            List<byte> dataList = new List<byte>();
                            dataList.AddRange(_optionBytes);
                            dataList.RemoveRange(0, 4);
                            if (dataList.Count > 0)
                            {
                                if (_inputTextASCII)
                                {
                                    radio_ASCII.IsChecked = true;
                                    textBox_ExtData.Text = microsensys.DevTools.Converter.ASCII.FromByteArray(dataList.ToArray()); ;
                                }
                                else
                                {
                                    radio_HEX.IsChecked = true;
                                    textBox_ExtData.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(dataList.ToArray(), " "); ;
                                }
                            }
                        }
                        break;

                    // Remove Data from End To Pointer
                    case 3:
                        // TYPE 3 carries the pointer at index 2 and the length at index 3. Length
                        // source 0 re-enables the length field and the end check box.
                        byteUpDown_StackPointer.Value = _optionBytes[2];
                        comboBox_RemoveLengthSource.SelectedIndex = 0;
                        byteUpDown_Length.Value = _optionBytes[3];
                        break;

                    // Remove Data from End To Pointer
                    case 4:
                        byteUpDown_StackPointer.Value = _optionBytes[2];
                        // Length source 1 makes its handler disable the length field and uncheck
                        // the end box. The uncheck in turn re-enables the pointer field and the
                        // length-source combo.
                        comboBox_RemoveLengthSource.SelectedIndex = 1;
                        break;
                    
                    // Remove Data from Pointer To End
                    case 5:
                        byteUpDown_StackPointer.Value = _optionBytes[2];
                        comboBox_RemoveLengthSource.SelectedIndex = 2;
                        break;

                    // Push Sysvar 'Analog to Digital Pin'
                    case 6:
                        byteUpDown_StackPointer.Value = _optionBytes[2];
                        // Sources 2 and 3 make the source handler uncheck and disable the end box,
                        // so the pointer field stays in use.
                        comboBox_Source.SelectedIndex = 2;
                        break;

                    // Push Sysvar 'Analog to Immediate'
                    case 7:
                        byteUpDown_StackPointer.Value = _optionBytes[2];
                        comboBox_Source.SelectedIndex = 3;
                        break;
                }
            }
        }

        // EventHandlers

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Subscribed only to Checked. Switching between the two mode buttons raises Checked on
            // the newly selected one, so one rebuild happens per switch.
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            // In HEX mode the byte-count label is cleared and input is forced to upper case; in
            // ASCII mode casing is left alone. The null checks let this run even when a control is
            // missing.
            if (radio_HEX != null && (radio_HEX.IsChecked.Value))
            {
                textBox_LenghtData.Text = String.Empty;
            }

            if (radio_HEX != null)
            {
                if (radio_HEX.IsChecked.Value)
                {
                    if (textBox_ExtData != null)
                        textBox_ExtData.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    if (textBox_ExtData != null)
                        textBox_ExtData.CharacterCasing = CharacterCasing.Normal;
                }
            }

            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());

            // Reports the new format so the owner can keep it and pass it back as the
            // constructor's _inputTextASCII.
            if (radio_ASCII != null && radio_ASCII.IsChecked.HasValue && InputFormatChanged != null) InputFormatChanged(this, radio_ASCII.IsChecked.Value);
        }

        private void textBox_ExtData_TextChanged(object sender, TextChangedEventArgs e)
        {
            // In ASCII mode the label shows the character count of the text as its byte length; in
            // HEX mode the label is hidden by emptying it.
            if (this.InputASCII) textBox_LenghtData.Text = String.Format("(Length = {0} Bytes)", (sender as TextBox).Text.Length);
            else textBox_LenghtData.Text = String.Empty;

            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void comboBox_Source_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Source 0 and sources 2 and 3 disable the data grid. Source 0 forces the end
                // pointer, because GetOptionsBytes returns null for source 0 without it. Sources 2
                // and 3 force a pointer instead, since TYPEs 6 and 7 carry one.
                switch ((sender as ComboBox).SelectedIndex)
                {
                    case 0: // IO-BOARD
                        if (grid_Input.IsEnabled) grid_Input.IsEnabled = false;
                        checkBox_StackPointerEnd.IsChecked = true;
                        checkBox_StackPointerEnd.IsEnabled = false;
                        break;

                    case 1: // USER INPUT
                        // Only user input (source 1) lets the user choose between the end and an
                        // explicit pointer.
                        if (grid_Input != null && !grid_Input.IsEnabled) grid_Input.IsEnabled = true;
                        checkBox_StackPointerEnd.IsEnabled = true;
                        break;

                    case 2: // SYS VAR Digital Input
                        if (grid_Input.IsEnabled) grid_Input.IsEnabled = false;
                        checkBox_StackPointerEnd.IsChecked = false;
                        checkBox_StackPointerEnd.IsEnabled = false;
                        break;

                    case 3: // SYS VAR Int16 Input
                        if (grid_Input.IsEnabled) grid_Input.IsEnabled = false;
                        checkBox_StackPointerEnd.IsChecked = false;
                        checkBox_StackPointerEnd.IsEnabled = false;
                        break;

                    default: 
                        if (grid_Input.IsEnabled) grid_Input.IsEnabled = false;
                        checkBox_StackPointerEnd.IsChecked = false;
                        checkBox_StackPointerEnd.IsEnabled = false;
                        break;
                }
            }
            catch
            { }
            finally
            {
                // Runs even if the switch threw, and the exception itself is swallowed, so
                // listeners still get the current bytes.
                if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        private void comboBox_RemoveLengthSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Index 0 is an explicit length, encoded as TYPE 1 or 3. Indexes 1 and 2 become
                // TYPEs 4 and 5, which carry only a pointer. That is why they disable the length
                // field and force the end box off.
                switch ((sender as ComboBox).SelectedIndex)
                {
                    case 0:
                        if(byteUpDown_Length != null && !byteUpDown_Length.IsEnabled) byteUpDown_Length.IsEnabled = true;
                        if(!checkBox_StackPointerEnd.IsEnabled) checkBox_StackPointerEnd.IsEnabled = true;
                        break;

                    case 1:
                    case 2:
                        if(byteUpDown_Length.IsEnabled) byteUpDown_Length.IsEnabled = false;
                        checkBox_StackPointerEnd.IsChecked = false;
                        if (checkBox_StackPointerEnd.IsEnabled) checkBox_StackPointerEnd.IsEnabled = false;
                        break;

                    default:
                        if(byteUpDown_Length.IsEnabled) byteUpDown_Length.IsEnabled = false;
                        break;
                }
            }
            catch
            {}
            finally
            {
                if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void checkBox_StackPointerEnd_Checked(object sender, RoutedEventArgs e)
        {
            // Handles both Checked and Unchecked. Using the end makes the pointer field
            // meaningless, so it is disabled.
            byteUpDown_StackPointer.IsEnabled = !((CheckBox)sender).IsChecked.Value;
            if(((CheckBox)sender).IsChecked.Value) 
            { 
                // Removing from the end is encoded only as 00 01 LEN, so the length source is
                // pinned to an explicit length.
                comboBox_RemoveLengthSource.SelectedIndex = 0; 
                comboBox_RemoveLengthSource.IsEnabled = false;
            }
            else
            {
                comboBox_RemoveLengthSource.IsEnabled = true;
            }

            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        // Methoden
        
        /// <summary>
        /// Generate Byteopcodes for Output
        /// </summary>
        /// <returns>List</returns>
        public byte[] GetOptionsBytes()
        {
            // Reading any nullable control value that is null throws inside the try and makes the
            // method return null instead of a partial array.
            List<byte> outList = new List<byte>();

            try
            {
                // START COMMAND 
                outList.Add(0x00);

                // PUSH TO BUFFER MODE
                if ((radioButton_AddData.IsChecked.Value))
                {
                    // Source 0 gives 00 00 00. Source 1 gives 00 00 01 LEN DATA at the end or 00
                    // 02 PO LEN DATA at a pointer. Sources 2 and 3 give 00 06 PO and 00 07 PO.
                    switch (comboBox_Source.SelectedIndex)
                    {                                                                           // OPTIONS
                        case 0:                                                                     // 00 00 00      ....
                            // Source 0 can only push to the end; without the end box the option
                            // has no encoding, and null is returned.
                            if (checkBox_StackPointerEnd.IsChecked.Value)
                            {
                                outList.Add(0x00);
                                outList.Add(0x00);
                                break;
                            }
                            else
                                return null;

                        // USER INPUT DATA
                        case 1:                                                                     // 00 00 01      ....
                                                                                                    // 00 02 PO      ....
                            if (checkBox_StackPointerEnd.IsChecked.Value)
                            {
                                outList.Add(0x00);
                                outList.Add(0x01);
                            }
                            else
                            {
                                outList.Add(0x02);
                                outList.Add(byteUpDown_StackPointer.Value.Value);
                            }

                            byte[] byteData = null;
                            // Example: if the HEX converter yields {0x0A, 0x1B} with the end
                            // checked, the result is 00 00 01 02 0A 1B. The length is cast to a
                            // byte, so a count of 300 is written as 44.
                            if (radio_HEX.IsChecked.Value)
                            {
                                byteData = microsensys.DevTools.Converter.HEXString.ToByteArray(textBox_ExtData.Text);
                                if (byteData != null)
                                    outList.Add((byte)byteData.Length);          
                            }

                            if (radio_ASCII.IsChecked.Value)
                            {
                                byteData = microsensys.DevTools.Converter.ASCII.ToByteArray(textBox_ExtData.Text);
                                if (byteData != null)
                                    outList.Add((byte)byteData.Length);
                            }

                            // If the selected converter returned null, a single 0x00 fills the
                            // length position and no data follows. That is the same shape as an
                            // empty input.
                            if (byteData != null)
                            {
                                outList.AddRange(byteData);
                            }
                            else
                                outList.Add(0x00);

                            break;

                        case 2:
                            outList.Add(0x06);
                            outList.Add(byteUpDown_StackPointer.Value.Value);
                            break;

                        case 3:
                            outList.Add(0x07);
                            outList.Add(byteUpDown_StackPointer.Value.Value);
                            break;

                        // An unrecognised source index leaves only the lead byte.
                        default:
                            break;
                    }
                }

                // REMOVE DATA FROM BUFFER FROM END POINTER
                if ((radioButton_Remove.IsChecked.Value))
                {
                    // Add and Remove are separate ifs, but only one of the two grouped mode radios
                    // can be checked. So at most one of them appends.
                    if (checkBox_StackPointerEnd.IsChecked.Value)                               // 00 01 LEN
                    {
                        outList.Add(0x01);
                        outList.Add(byteUpDown_Length.Value.Value);
                    }
                    else
                    {
                        // A length-source index outside 0 to 2 appends nothing, leaving just the
                        // lead byte.
                        switch (comboBox_RemoveLengthSource.SelectedIndex)
                        {
                            case 0:
                                outList.Add(0x03);                                              // 00 03 PO LEN
                                outList.Add(byteUpDown_StackPointer.Value.Value);
                                outList.Add(byteUpDown_Length.Value.Value);
                                break;

                            case 1:
                                outList.Add(0x04);                                              // 00 04 PO
                                outList.Add(byteUpDown_StackPointer.Value.Value);
                                break;

                            case 2:
                                outList.Add(0x05);                                              // 00 05 PO
                                outList.Add(byteUpDown_StackPointer.Value.Value);
                                break;
                        }
                    }
                }
            }
            catch
            {
                // Covers null Values on the numeric fields and null IsChecked states; callers must
                // accept null as "not encodable".
                return null;
            }
            return outList.ToArray();
        }
    }
}
