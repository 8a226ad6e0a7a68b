/*
 * Edits a device's display setting and keeps a text preview of it in step. The byte-array
 * constructor parses an option array into the controls. It sets the type index first, so the
 * matching settings panel is visible before the sub-options are checked and their handlers redraw
 * the preview. After that, every control change goes to a handler. The handler calls
 * SetExampleDisplay, which picks its layout from whichever settings grid is visible and from the
 * Classic/PRO choice. It then raises OptionParameterChanged with the array rebuilt by
 * GetOptionsBytes. The controls themselves hold all state: no separate fields mirror them, so
 * reading and writing always go through the UI elements.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaktionslogik für DisplayOptions.xaml
    /// </summary>
    public partial class DisplayOptions : UserControl
    {
        /// <summary>
        /// Preview characters per line on Classic hardware: 16 in the small font, 8 in the big
        /// font. SetExampleDisplay uses them to wrap and truncate the sample text.
        /// </summary>
        internal const Int32 SmallLineLength_Classic   = 16;
        internal const Int32 BigLineLength_Classic     = 8;
        /// <summary>
        /// Preview line widths for PRO hardware: 21 small, 10 big. The stacking-level preview
        /// always uses these two values, whichever hardware button is checked.
        /// </summary>
        internal const Int32 SmallLineLength_PRO        = 21;
        internal const Int32 BigLineLength_PRO          = 10;

        /// <summary>
        /// Raised after each change to the type, a sub-option or the sample text, with the array
        /// from GetOptionsBytes; that argument is null when building the array threw.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        /// <summary>
        /// This Constructor creates the Options Control with default values
        /// </summary>
        public DisplayOptions()
        {
            // Must run before the handlers below are attached, because it is what assigns the
            // named control fields they reference.
            InitializeComponent();

            //Init Eventhandler
            comboBox_Type.SelectionChanged                          += comboBox_Type_SelectionChanged;
            // The three icon buttons share one handler, which reads all three to find the checked
            // one, so the sender itself is not needed.
            radioButton_Icon_Fail.Checked                           += radioButton_Icon_Checked;
            radioButton_Icon_OK.Checked                             += radioButton_Icon_Checked;
            radioButton_Icon_Working.Checked                        += radioButton_Icon_Checked;
            // Format (ASCII/HEX) and size (Small/Big) changes only redraw and notify, so one
            // handler per kind covers each pair of buttons.
            radioButton_IntData_ASCII.Checked                       += radioButton_IntData_Format_Checked;
            radioButton_IntData_Big.Checked                         += radioButton_IntData_Size_Checked;
            radioButton_IntData_HEX.Checked                         += radioButton_IntData_Format_Checked;
            radioButton_IntData_Small.Checked                       += radioButton_IntData_Size_Checked;
            radioButton_Switch_EM.Checked                           += radioButton_Switch_Checked;
            radioButton_Switch_NXP.Checked                          += radioButton_Switch_Checked;
            radioButton_Temp_EM.Checked                             += radioButton_Temp_Checked;
            radioButton_Temp_IDS.Checked                            += radioButton_Temp_Checked;
            radioButton_Temp_TMP.Checked                            += radioButton_Temp_Checked;
            radioButton_Text_ASCII.Checked                          += radioButton_Text_Format_Checked;
            radioButton_Text_Big.Checked                            += radioButton_Text_Size_Checked;
            radioButton_Text_HEX.Checked                            += radioButton_Text_Format_Checked;
            radioButton_Text_Small.Checked                          += radioButton_Text_Size_Checked;
            textBox_Text.TextChanged                                += textBox_Text_TextChanged;
            byteUpDown_IntData_From.ValueChanged                    += byteUpDown_IntData_From_ValueChanged;
            byteUpDown_IntData_Length.ValueChanged                  += byteUpDown_IntData_Length_ValueChanged;
            // The stacking-level controls reuse the integer-data handlers. This works because
            // those handlers only redraw and notify, and SetExampleDisplay chooses its layout from
            // the visible grid, not from the sender.
            radioButton_Stack_ASCII.Checked                         += radioButton_IntData_Format_Checked;
            radioButton_Stack_Big.Checked                           += radioButton_IntData_Size_Checked;
            radioButton_Stack_HEX.Checked                           += radioButton_IntData_Format_Checked;
            radioButton_Stack_Small.Checked                         += radioButton_IntData_Size_Checked;
            byteUpDown_Stack_From.ValueChanged                      += byteUpDown_IntData_From_ValueChanged;
            byteUpDown_Stack_Length.ValueChanged                    += byteUpDown_IntData_Length_ValueChanged;
            // Switching hardware redraws the preview of the selected type with the other line
            // lengths and tells listeners, as a type change does.
            RadioButton_Classic.Checked                             += (s, e) => comboBox_Type_SelectionChanged(comboBox_Type, null);
            RadioButton_PRO.Checked                                 += (s, e) => comboBox_Type_SelectionChanged(comboBox_Type, null);
        }

        /// <summary>
        /// This Constructor creates the Options Control if you have parameter bytes of the Device
        /// </summary>
        public DisplayOptions(Byte[] _optionBytes) : this()
        {
            // A null array leaves the defaults from the parameterless constructor untouched.
            if(_optionBytes != null)
            {
                // Three bytes is the shortest array GetOptionsBytes produces: a leading zero, the
                // type and the options byte.
                if(_optionBytes.Length < 3)
                {
                    throw new Exception("Not enough bytes!");
                }

                List<Byte> optionBytes = new List<byte>();
                optionBytes.AddRange(_optionBytes);
                // Drops the leading byte so that index 0 is the display type, index 1 the options
                // bits and index 2 onward the type-specific data, matching the layout
                // GetOptionsBytes writes after its first zero.
                optionBytes.RemoveAt(0);
                // Only types 0x00 to 0x07 map to combo box entries; a larger value would be an
                // invalid SelectedIndex.
                if(optionBytes[0] > 0x07)
                {
                    throw new Exception("Display Type not supported");
                }
                // Setting the index runs comboBox_Type_SelectionChanged, which shows the matching
                // grid. This must come before the radio buttons below, so that their Checked
                // handlers see the right grid when they rebuild the preview.
                comboBox_Type.SelectedIndex = optionBytes[0];
                switch (optionBytes[0])
                {
                    // Types 0x00 and 0x02 carry no settings beyond the type, so nothing else is
                    // read for them.
                    case 0x00:
                        //HW dependented
                        break;
                    case 0x01:
                        // Integer data needs type, options, start and length, i.e. four bytes
                        // after the leading one was removed (five in the raw array).
                        if (optionBytes.Count < 4)
                        {
                            throw new Exception("Not enough bytes!");
                        }
                        // Bit 0x01 of the options byte selects ASCII; when it is clear the data is
                        // shown as HEX.
                        if ((optionBytes[1] & 0x01) != 0)
                        {
                            radioButton_IntData_ASCII.IsChecked = true;
                        }
                        else
                        {
                            radioButton_IntData_HEX.IsChecked = true;
                        }
                        // Bit 0x10 of the options byte selects the small font; clear means big.
                        if ((optionBytes[1] & 0x10) != 0)
                        {
                            radioButton_IntData_Small.IsChecked = true;
                        }
                        else
                        {
                            radioButton_IntData_Big.IsChecked = true;
                        }
                        // Bytes 2 and 3 are the start position and the length of the data to show.
                        // For example, raw {0x00,0x01,0x11,0x05,0x0A} gives ASCII, small, from 5,
                        // length 10.
                        byteUpDown_IntData_From.Value = optionBytes[2];
                        byteUpDown_IntData_Length.Value = optionBytes[3];
                        break;
                    case 0x02:
                        //Battery-Level
                        break;
                    case 0x03:
                        // Byte 2 picks the icon: 0 OK, 1 Fail, 2 Working. Any other value leaves
                        // the icon buttons as they were.
                        switch (optionBytes[2])
                        {
                            case 0x00:  //OK
                                radioButton_Icon_OK.IsChecked = true;
                                break;
                            case 0x01:  //Fail
                                radioButton_Icon_Fail.IsChecked = true;
                                break;
                            case 0x02:  //Working
                                radioButton_Icon_Working.IsChecked = true;
                                break;
                        }
                        break;
                    case 0x04:
                        // String type reads format and size from the same bits as integer data:
                        // 0x01 for ASCII, 0x10 for small.
                        if ((optionBytes[1] & 0x01) != 0)
                        {
                            radioButton_Text_ASCII.IsChecked = true;
                        }
                        else
                        {
                            radioButton_Text_HEX.IsChecked = true;
                        }
                        if ((optionBytes[1] & 0x10) != 0)
                        {
                            radioButton_Text_Small.IsChecked = true;
                        }
                        else
                        {
                            radioButton_Text_Big.IsChecked = true;
                        }
                        // After type, options and the length byte written by GetOptionsBytes, the
                        // rest is the text itself. The length byte is skipped, not checked, so the
                        // text runs to the end of the array.
                        optionBytes.RemoveRange(0, 3);  //Remove first three elements, following bytes is the text
                        if(optionBytes.Count > 0)
                        {
                            // Assigning the text runs textBox_Text_TextChanged, which redraws the
                            // preview for the string type set just above.
                            textBox_Text.Text = microsensys.DevTools.Converter.ASCII.FromByteArray(optionBytes.ToArray());
                        }
                        break;
                    case 0x05:
                        // Byte 2 selects the temperature sensor: 1, 2 or 3. Zero or any other
                        // value checks none of the three buttons here.
                        switch (optionBytes[2])
                        {
                            case 0x01:  //EM4319
                                radioButton_Temp_EM.IsChecked = true;
                                break;
                            case 0x02:  //IDS12000
                                radioButton_Temp_IDS.IsChecked = true;
                                break;
                            case 0x03:  //TMP13x
                                radioButton_Temp_TMP.IsChecked = true;
                                break;
                        }
                        break;
                    case 0x06:
                        // Byte 2 selects the switch chip: 0 or 1. Other values leave the buttons
                        // unchanged.
                        switch (optionBytes[2])
                        {
                            case 0x00:  //EM4319
                                radioButton_Switch_EM.IsChecked = true;
                                break;
                            case 0x01:  //NXPU
                                radioButton_Switch_NXP.IsChecked = true;
                                break;
                        }
                        break;
                    case 0x07:
                        // Stacking level uses the same four-byte layout and option bits as integer
                        // data, but fills the stack controls.
                        if (optionBytes.Count < 4)
                        {
                            throw new Exception("Not enough bytes!");
                        }
                        if ((optionBytes[1] & 0x01) != 0)
                        {
                            radioButton_Stack_ASCII.IsChecked = true;
                        }
                        else
                        {
                            radioButton_Stack_HEX.IsChecked = true;
                        }
                        if ((optionBytes[1] & 0x10) != 0)
                        {
                            radioButton_Stack_Small.IsChecked = true;
                        }
                        else
                        {
                            radioButton_Stack_Big.IsChecked = true;
                        }
                        // From and length for the stack view, stored like the integer-data fields
                        // at indexes 2 and 3.
                        byteUpDown_Stack_From.Value = optionBytes[2];
                        byteUpDown_Stack_Length.Value = optionBytes[3];
                        break;
                }
            }
        }

        #region Display Type Events
        /// <summary>
        /// Shows only the settings grid for the chosen type, rebuilds the preview and notifies
        /// listeners. The hardware radio buttons also call it directly with a null event argument,
        /// which is never read.
        /// </summary>
        private void comboBox_Type_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // The index equals the display type byte, so cases 0x00 to 0x07 mirror those in the
            // constructor and GetOptionsBytes.
            switch((sender as ComboBox).SelectedIndex)
            {
                // The hardware-dependent type has no preview, so the sample is cleared rather than
                // passed to SetExampleDisplay.
                case 0x00:  //HW dependented
                    //Don't show anything
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    textBox_Example.Text = "";
                    break;
                case 0x01:  //Integer Data
                    grid_IntData.Visibility = Visibility.Visible;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    SetExampleDisplay("This is an Example");
                    break;
                case 0x02:  //Battery-Level
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    // Fixed samples such as this use the forced big-font path, which skips the
                    // grid-based formatting because no grid with format buttons is visible.
                    SetExampleDisplay("   ✓", true);
                    break;
                case 0x03:  //Failure, OK, Working Icon
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Visible;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    // The checks skip a button whose field is not set. Only the one checked icon
                    // draws its symbol, and if none is checked the preview keeps its previous
                    // text.
                    if (radioButton_Icon_OK != null)
                    {
                        if (radioButton_Icon_OK.IsChecked.Value)
                        {
                            SetExampleDisplay("   ✓", true);
                        }
                    }
                    if (radioButton_Icon_Fail != null)
                    {
                        if (radioButton_Icon_Fail.IsChecked.Value)
                        {
                            SetExampleDisplay("   ✗", true);
                        }
                    }
                    if (radioButton_Icon_Working != null)
                    {
                        if (radioButton_Icon_Working.IsChecked.Value)
                        {
                            SetExampleDisplay("   ...  ", true);
                        }
                    }
                    break;
                case 0x04:  //String
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Visible;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    // The string preview shows the user's own text, formatted by the Text grid
                    // settings, which is visible from the line above.
                    if (textBox_Text != null)
                    {
                        SetExampleDisplay(textBox_Text.Text);
                    }
                    break;
                case 0x05:  //Temperature
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Visible;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    SetExampleDisplay("   22°C", true);
                    break;
                case 0x06:  //Switch
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Visible;
                    grid_Stack.Visibility = Visibility.Collapsed;
                    SetExampleDisplay("   ./ .", true);
                    break;
                case 0x07:  //Stacking Level
                    grid_IntData.Visibility = Visibility.Collapsed;
                    grid_Icon.Visibility = Visibility.Collapsed;
                    grid_Text.Visibility = Visibility.Collapsed;
                    grid_Temp.Visibility = Visibility.Collapsed;
                    grid_Switch.Visibility = Visibility.Collapsed;
                    grid_Stack.Visibility = Visibility.Visible;
                    // The stack grid is now visible, so SetExampleDisplay formats this sample with
                    // the stack options and PRO line widths.
                    SetExampleDisplay("This is an Example");
                    break;
            }
            //Raise Event
            if (OptionParameterChanged != null)
            {
                // Notifies after the grid and preview are updated, with the array built from the
                // new type.
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }
        #endregion

        /// <summary>
        /// Builds the option array from the controls: a leading 0x00, the type, an options byte
        /// (0x01 ASCII, 0x10 small) and then type-specific data. Example: string "Hi" in HEX big
        /// gives {0x00,0x04,0x00,0x02,'H','i'}, with the text as ASCII bytes.
        /// </summary>
        public Byte[] GetOptionsBytes()
        {
            // The options byte starts at zero, so types without format or size choices send 0x00
            // in that position.
            List<Byte> optionBytes = new List<byte>();
            Byte displayOptions = 0x00;
            // IsChecked.Value throws on an indeterminate button, and the up-down Value.Value
            // throws when a value is empty. Any such failure makes the whole method return null
            // instead of a partial array.
            try
            {
                //Display Option // Type
                optionBytes.Add(0x00);
                // An unset index (-1) falls to the default branch and is written the same as the
                // hardware-dependent type, 0x00.
                switch (comboBox_Type.SelectedIndex)
                {
                    case 0x00: //HW dependented
                    // The hardware-dependent and unknown cases send a zero data byte, so the array
                    // stays four bytes long like battery level.
                    default:
                        optionBytes.Add(0x00);
                        optionBytes.Add(displayOptions);
                        optionBytes.Add(0x00);
                        break;

                    case 0x01: //Integer Data
                        optionBytes.Add(0x01);  //Display Type
                        // Both bits are added independently; ASCII and small together give 0x11.
                        if (radioButton_IntData_ASCII.IsChecked.Value)
                            displayOptions |= 0x01;
                        if (radioButton_IntData_Small.IsChecked.Value)
                            displayOptions |= 0x10;
                        optionBytes.Add(displayOptions);
                        // The up-down values are taken as bytes as they stand; there is no check
                        // that start plus length fits anywhere.
                        optionBytes.Add(byteUpDown_IntData_From.Value.Value);
                        optionBytes.Add(byteUpDown_IntData_Length.Value.Value);
                        break;
                
                    case 0x02: //Battery-Level
                        // Battery level carries no settings: {0x00,0x02,0x00,0x00}.
                        optionBytes.Add(0x02);
                    optionBytes.Add(displayOptions);
                        optionBytes.Add(0x00);
                        break;

                    case 0x03: //Failure, OK, Working Icon
                        optionBytes.Add(0x03);
                        optionBytes.Add(displayOptions);
                        // Each checked icon appends its code. With none checked, no code byte is
                        // added and the array is only {0x00,0x03,0x00}.
                        if (radioButton_Icon_OK.IsChecked.Value)
                            optionBytes.Add(0x00);
                        if (radioButton_Icon_Fail.IsChecked.Value)
                            optionBytes.Add(0x01);
                        if (radioButton_Icon_Working.IsChecked.Value)
                            optionBytes.Add(0x02);
                        break;

                    case 0x04: //String
                        optionBytes.Add(0x04);
                        if (radioButton_Text_ASCII.IsChecked.Value)
                            displayOptions |= 0x01;
                        if (radioButton_Text_Small.IsChecked.Value)
                            displayOptions |= 0x10;
                            // This runs for both sizes; only the line above is governed by the
                            // small-font check.
                            optionBytes.Add(displayOptions);
                        // One length byte precedes the text. The constructor skips it and reads
                        // the text up to the end of the array.
                        optionBytes.Add((Byte)textBox_Text.Text.Length);
                        // The text is appended as the bytes the library's ASCII converter returns;
                        // no terminator is added after it.
                        optionBytes.AddRange(microsensys.DevTools.Converter.ASCII.ToByteArray(textBox_Text.Text));
                        break;

                    case 0x05: //Temperature
                        optionBytes.Add(0x05);
                        optionBytes.Add(displayOptions);
                        // Sensor codes start at 1 here, while switch codes start at 0, matching
                        // the values the constructor expects.
                        if (radioButton_Temp_EM.IsChecked.Value)
                            optionBytes.Add(0x01);
                        if (radioButton_Temp_IDS.IsChecked.Value)
                            optionBytes.Add(0x02);
                        if (radioButton_Temp_TMP.IsChecked.Value)
                            optionBytes.Add(0x03);
                        break;

                    case 0x06: //Switch
                        optionBytes.Add(0x06);
                        optionBytes.Add(displayOptions);
                        // Switch chip code 0 or 1, appended after the zero options byte.
                        if (radioButton_Switch_EM.IsChecked.Value)
                            optionBytes.Add(0x00);
                        if (radioButton_Switch_NXP.IsChecked.Value)
                            optionBytes.Add(0x01);
                        break;

                    case 0x07: //Stacking Level
                        optionBytes.Add(0x07);  //Display Type
                        // Stacking level writes the same format and size bits and from/length
                        // bytes as integer data, read from the stack controls.
                        if (radioButton_Stack_ASCII.IsChecked.Value)
                            displayOptions |= 0x01;
                        if (radioButton_Stack_Small.IsChecked.Value)
                            displayOptions |= 0x10;
                        optionBytes.Add(displayOptions);
                        optionBytes.Add(byteUpDown_Stack_From.Value.Value);
                        optionBytes.Add(byteUpDown_Stack_Length.Value.Value);
                        break;
                }
            }
            catch
            {
                // Listeners receive null in this case, because every handler passes this result
                // straight to the event.
                return null;
            }

            // Guarantees an array of at least three zero bytes, the minimum the byte-array
            // constructor accepts.
            if(optionBytes.Count < 3)
            {
                optionBytes.Clear();
                optionBytes.Add(0x00);
                optionBytes.Add(0x00);
                optionBytes.Add(0x00);
            }
            // Returns a new array each call, so callers get a snapshot that later control changes
            // do not alter.
            return optionBytes.ToArray();
        }

        /// <summary>
        /// Redraws textBox_Example by wrapping the text into preview lines. The layout comes from
        /// the visible grid, the format and size buttons and the hardware line widths. When
        /// _forceASCIIBig is set, the grids are skipped and the big font is used. Any exception
        /// leaves the preview as it was.
        /// </summary>
        private void SetExampleDisplay(String _text, Boolean _forceASCIIBig = false)
        {
            try
            {
                // Determine small and big line length based on hardware
                Int32 smallLineLength = RadioButton_Classic.IsChecked.Value ? SmallLineLength_Classic : SmallLineLength_PRO;
                Int32 bigLineLength = RadioButton_Classic.IsChecked.Value ? BigLineLength_Classic : BigLineLength_PRO;

                // Newlines are removed so the wrapping below controls every line break. A null
                // argument reformats the text already shown in the preview.
                if (_text != null)
                {
                    _text = _text.Replace("\n", "");
                }
                else
                {
                    _text = textBox_Example.Text.Replace("\n", "");
                }

                // Force ASCII big display
                if (_forceASCIIBig)
                {
                    // The font size is only assigned when it differs, which avoids setting the
                    // same value again on every redraw.
                    if (textBox_Example.FontSize != 22)
                    {
                        textBox_Example.FontSize = 22;
                    }
                    // Texts over one line are split into two. Beyond two lines' worth, the text is
                    // cut to one line plus "..". On Classic, a 20-character text becomes its first
                    // 8 characters, then a new line, then "..".
                    if (_text.Length > bigLineLength)
                    {
                        if (_text.Length > (bigLineLength * 2))
                            _text = _text.Substring(0, bigLineLength) + "..";
                        String firstLine = _text.Substring(0, bigLineLength);
                        textBox_Example.Text = firstLine + "\n" + _text.Substring(bigLineLength);
                    }
                    else
                    {
                        textBox_Example.Text = _text;
                    }
                    return;
                }
                
                // Only one grid is expected to be visible, so at most one of the three branches
                // formats the text. With no such grid visible, the preview keeps its text.
                if (grid_IntData.Visibility == Visibility.Visible)
                {
                    if (radioButton_IntData_HEX.IsChecked.Value)
                    {
                        // In HEX mode the sample is converted to ASCII bytes and then to a hex
                        // string, and that string is what gets wrapped.
                        _text = microsensys.DevTools.Converter.HEXString.FromByteArray(microsensys.DevTools.Converter.ASCII.ToByteArray(_text));
                    }
                    // The big and small checks are separate ifs rather than else, so whichever
                    // size button is checked formats last.
                    if (radioButton_IntData_Big.IsChecked.Value)
                    {
                        // Big
                        if (textBox_Example.FontSize != 22)
                        {
                            textBox_Example.FontSize = 22;
                        }
                        if (_text.Length > bigLineLength)
                        {
                            // Caps the text at two full lines, the last two characters replaced by
                            // "..". On Classic, "This is an Example" (18) becomes "This is an
                            // Exa..", shown as "This is " and "an Exa..".
                            if (_text.Length > (bigLineLength * 2))
                                _text = _text.Substring(0, (bigLineLength * 2) - 2) + "..";
                            String firstLine = _text.Substring(0, bigLineLength);
                            textBox_Example.Text = firstLine + "\n" + _text.Substring(bigLineLength);
                        }
                        else
                        {
                            textBox_Example.Text = _text;
                        }
                    }
                    if (radioButton_IntData_Small.IsChecked.Value)
                    {
                        // Small
                        if (textBox_Example.FontSize != 14)
                        {
                            textBox_Example.FontSize = 14;
                        }
                        // Small font on Classic wraps at 16: "This is an Example" becomes "This is
                        // an Examp" on the first line and "le" on the second.
                        if (_text.Length > smallLineLength)
                        {
                            if (_text.Length > (smallLineLength * 2))
                                _text = _text.Substring(0, (smallLineLength * 2) - 2) + "..";
                            String firstLine = _text.Substring(0, smallLineLength);
                            textBox_Example.Text = firstLine + "\n" + _text.Substring(smallLineLength);
                        }
                        else
                        {
                            textBox_Example.Text = _text;
                        }
                    }
                }
                else if (grid_Text.Visibility == Visibility.Visible)
                {
                    if (radioButton_Text_HEX.IsChecked.Value)
                    {
                        _text = microsensys.DevTools.Converter.HEXString.FromByteArray(microsensys.DevTools.Converter.ASCII.ToByteArray(_text));
                    }
                    if (radioButton_Text_Big.IsChecked.Value)
                    {
                        // Big
                        if (textBox_Example.FontSize != 22)
                        {
                            textBox_Example.FontSize = 22;
                        }
                        if (_text.Length > bigLineLength)
                        {
                            if (_text.Length > (bigLineLength * 2))
                                _text = _text.Substring(0, (bigLineLength * 2) - 2) + "..";
                            String firstLine = _text.Substring(0, bigLineLength);
                            textBox_Example.Text = firstLine + "\n" + _text.Substring(bigLineLength);
                        }
                        else
                        {
                            textBox_Example.Text = _text;
                        }
                    }
                    if (radioButton_Text_Small.IsChecked.Value)
                    {
                        // Small
                        if (textBox_Example.FontSize != 14)
                        {
                            textBox_Example.FontSize = 14;
                        }
                        if (_text.Length > smallLineLength)
                        {
                            // Small string text may fill four lines. On Classic, more than 64
                            // characters are cut to 62 plus "..", then the loop emits 16-character
                            // lines.
                            if (_text.Length > (smallLineLength * 4))
                                _text = _text.Substring(0, (smallLineLength * 4) - 2) + "..";
                            textBox_Example.Text = "";
                            // Each pass appends one full line and a newline. The final shorter
                            // remainder is appended without a newline, so a 40-character Classic
                            // text gives lines of 16, 16 and 8.
                            while (_text.Length > 0)
                            {
                                if (_text.Length > smallLineLength)
                                {
                                    textBox_Example.Text += _text.Substring(0, smallLineLength) + "\n";
                                    _text = _text.Substring(smallLineLength);

                                }
                                else
                                {
                                    textBox_Example.Text += _text;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            textBox_Example.Text = _text;
                        }
                    }
                }
                else if (grid_Stack.Visibility == Visibility.Visible)
                {
                    if (radioButton_Stack_HEX.IsChecked.Value)
                    {
                        _text = microsensys.DevTools.Converter.HEXString.FromByteArray(microsensys.DevTools.Converter.ASCII.ToByteArray(_text));
                    }
                    if (radioButton_Stack_Big.IsChecked.Value)
                    {
                        // Big
                        if (textBox_Example.FontSize != 22)
                        {
                            textBox_Example.FontSize = 22;
                        }
                        // Stack big wraps at 10 regardless of hardware. More than 21 characters
                        // are cut to 19 plus "..", so the second line holds at most 11. "This is
                        // an Example" shows as "This is an" and " Example".
                        if (_text.Length > BigLineLength_PRO)
                        {
                            if (_text.Length > SmallLineLength_PRO)
                                _text = _text.Substring(0, 19) + "..";
                            String firstLine = _text.Substring(0, BigLineLength_PRO);
                            textBox_Example.Text = firstLine + "\n" + _text.Substring(BigLineLength_PRO);
                        }
                        else
                        {
                            textBox_Example.Text = _text;
                        }
                    }
                    if (radioButton_Stack_Small.IsChecked.Value)
                    {
                        // Small
                        if (textBox_Example.FontSize != 14)
                        {
                            textBox_Example.FontSize = 14;
                        }
                        // Stack small splits only once, after 21 characters. A longer text is
                        // capped at 82 characters plus "..", and everything past the first 21 goes
                        // on the second line.
                        if (_text.Length > SmallLineLength_PRO)
                        {
                            if (_text.Length > (SmallLineLength_PRO * 4) - 2)
                                _text = _text.Substring(0, (SmallLineLength_PRO * 4) - 2) + "..";
                            String firstLine = _text.Substring(0, SmallLineLength_PRO);
                            textBox_Example.Text = firstLine + "\n" + _text.Substring(SmallLineLength_PRO);
                        }
                        else
                        {
                            textBox_Example.Text = _text;
                        }
                    }
                }
            }
            catch { }
        }

        #region Display Options Events
        /// <summary>
        /// The fixed sample is redrawn for whichever of the integer-data or stack grids is visible,
        /// since both sets of buttons call this.
        /// </summary>
        private void radioButton_IntData_Format_Checked(Object sender, RoutedEventArgs e)
        {
            SetExampleDisplay("This is an Example");
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// Same as the format handler: a size change needs only a redraw with the new font and line
        /// width, then a notification.
        /// </summary>
        private void radioButton_IntData_Size_Checked(Object sender, RoutedEventArgs e)
        {
            SetExampleDisplay("This is an Example");
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// The start and length values do not affect the preview, so only listeners are notified.
        /// The stack up-downs use this handler too.
        /// </summary>
        private void byteUpDown_IntData_From_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        private void byteUpDown_IntData_Length_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// Only the checked icon's symbol is drawn. It runs for each button that becomes checked,
        /// but not when a button is unchecked.
        /// </summary>
        private void radioButton_Icon_Checked(Object sender, RoutedEventArgs e)
        {
            if (radioButton_Icon_OK != null)
            {
                if (radioButton_Icon_OK.IsChecked.Value)
                {
                    SetExampleDisplay("   ✓", true);
                }
            }
            if (radioButton_Icon_Fail != null)
            {
                if (radioButton_Icon_Fail.IsChecked.Value)
                {
                    SetExampleDisplay("   ✗", true);
                }
            }
            if (radioButton_Icon_Working != null)
            {
                if (radioButton_Icon_Working.IsChecked.Value)
                {
                    SetExampleDisplay("   ...  ", true);
                }
            }
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// Redraws the user's text, as a HEX switch changes both the content and the length that
        /// the wrapping sees.
        /// </summary>
        private void radioButton_Text_Format_Checked(Object sender, RoutedEventArgs e)
        {
            if (textBox_Text != null)
            {
                SetExampleDisplay(textBox_Text.Text);
            }
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        private void radioButton_Text_Size_Checked(Object sender, RoutedEventArgs e)
        {
            if (textBox_Text != null)
            {
                SetExampleDisplay(textBox_Text.Text);
            }
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }
        
        /// <summary>
        /// Each keystroke redraws the preview and sends a new array with the updated length byte
        /// and text bytes.
        /// </summary>
        private void textBox_Text_TextChanged(Object sender, TextChangedEventArgs e)
        {
            SetExampleDisplay((sender as TextBox).Text);
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }
        
        /// <summary>
        /// The temperature preview is a fixed sample, so a sensor change only notifies listeners.
        /// </summary>
        private void radioButton_Temp_Checked(Object sender, RoutedEventArgs e)
        {
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// The switch chip choice does not alter the fixed switch preview, so listeners are only
        /// sent the new array.
        /// </summary>
        private void radioButton_Switch_Checked(Object sender, RoutedEventArgs e)
        {
            //Raise Event
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }
        #endregion
    }
}
