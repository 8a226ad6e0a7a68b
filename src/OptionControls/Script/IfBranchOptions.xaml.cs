/*
 * Edits the option bytes of a conditional branch step. The constructor decodes a byte array into
 * the radio buttons, up-downs, combo box and text boxes, and GetOptionsBytes encodes the current
 * control state back into the same layout. That layout is a leading zero, a type byte, the
 * operands for that type, and then the true and false jump targets as the last two bytes. Every
 * edit handler re-encodes the controls and passes the result through OptionParameterChanged, so
 * listeners get null whenever the controls do not form a valid command. IncrementPointers and
 * DecrementPointers keep the two jump targets in step when other lines are inserted or deleted.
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
    /// Interaction logic for IfBranchOptions.xaml
    /// </summary>
    public partial class IfBranchOptions : UserControl
    {
        /// <summary>
        /// Raised after each edit with the newly encoded bytes, which can be null.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        /// <summary>
        /// Raised with true when ASCII input is selected and false otherwise.
        /// </summary>
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;

        /// <summary>
        /// Reads the format radio directly, so it is false both for HEX and before radio_ASCII has
        /// been assigned.
        /// </summary>
        public bool InputASCII
        { 
            get
            {
                if (this.radio_ASCII != null)
                    return (this.radio_ASCII.IsChecked == true);
                return false;
            } 
        }

        public IfBranchOptions()
        {
            InitializeComponent();
            // GroupName reaches across the whole window, so each instance gets its own group.
            radioButton_Status.GroupName = radioButton_W1Register.GroupName = radioButton_W2Register.GroupName = radioButton_BitMask.GroupName = radioButton_Data.GroupName = Guid.NewGuid().ToString();
            // These handlers are attached only after InitializeComponent, so no Checked event
            // raised while the XAML loads reaches radio_Format_Checked.
            radio_ASCII.Checked += new RoutedEventHandler(radio_Format_Checked);
            radio_HEX.Checked += new RoutedEventHandler(radio_Format_Checked);
        }
        
        /// <summary>
        /// Throws when the array is too short for its type. A null array leaves the control with
        /// its XAML defaults.
        /// </summary>
        public IfBranchOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
        {

            if (_optionBytes != null)
            {
                // Five bytes is the shortest valid layout: zero, type, compare byte and the two
                // targets, as used by types 0, 1 and 6.
                if(_optionBytes.Length < 5)
                    throw new Exception("Not enough bytes!");

                switch (_optionBytes[1])
                { 
                    case 2: // data
                    case 3:
                        // Seven bytes means the zero, type, pointer and length bytes, at least one
                        // data byte, and the two targets.
                        if (_optionBytes.Length < 7)
                            throw new Exception("Not enough bytes!");
                        break;

                    case 4: // bitmask
                    case 5:
                        // Six bytes means zero, type, pointer, mask byte and the two targets.
                        if(_optionBytes.Length < 6)
                            throw new Exception("Not enough bytes!");
                        break;

                    case 0: // status byte
                    case 1: // working register 1
                    case 6: // working register 2
                    // An unknown type passes with five bytes but matches no case in the next
                    // switch, so the controls keep their defaults.
                    default: // Not enough, but no knowledge of other parameters
                        break;
                }
                // Now Bytes are (hopefully) correct

                switch (_optionBytes[1])
                { 
                    case 0: // status byte
                        radioButton_Status.IsChecked = true;
                        byteUpDown_ByteCompare.Value = _optionBytes[2];
                        byteUpDown_PCTrue.Value = _optionBytes[3];
                        byteUpDown_PCFalse.Value = _optionBytes[4];
                        break;

                    case 1: // working register 1
                        radioButton_W1Register.IsChecked = true;
                        byteUpDown_ByteCompare.Value = _optionBytes[2];
                        byteUpDown_PCTrue.Value = _optionBytes[3];
                        byteUpDown_PCFalse.Value = _optionBytes[4];
                        break;

                    case 2: // data - local int data
                    case 3: // data - global int data
                        radioButton_Data.IsChecked = true;
                        switch (_optionBytes[1])
                        { 
                            case 2: // data - local int data
                                comboBox_CompareSource.SelectedIndex = 0;
                                break;

                            case 3: // data - global int data
                                comboBox_CompareSource.SelectedIndex = 1;
                                break;
                        }
                        // Byte 2 is the data pointer for both local and global sources.
                        byteUpDown_IntDataPointer.Value = _optionBytes[2];

                        List<byte> eData = new List<byte>();
                        eData.AddRange(_optionBytes);
                        // This drops the zero, type, pointer and length bytes. The length byte is
                        // never read: the compare data is whatever lies between this header and
                        // the two trailing targets.
                        eData.RemoveRange(0, 4);
                        // For example, {0,2,5,2,0x0A,0x0B,3,7} leaves {0x0A,0x0B,3,7} here.
                        // PCFalse becomes 7 and PCTrue becomes 3, and the data shown is 0A 0B.
                        byteUpDown_PCFalse.Value = eData[eData.Count() - 1];
                        eData.RemoveAt(eData.Count() - 1);
                        byteUpDown_PCTrue.Value = eData[eData.Count() - 1];
                        eData.RemoveAt(eData.Count() - 1);
                        
                        // Show data:
                        if (eData.Count > 0)
                        {
                            // _inputTextASCII only chooses how the bytes are displayed. Setting
                            // the radio also fires radio_Format_Checked, which adjusts the casing
                            // and raises both events.
                            if(_inputTextASCII)
                            {
                                radio_ASCII.IsChecked = true;
                                textBox_Data.Text = ASCII.FromByteArray(eData.ToArray());
                            }
                            else
                            {
                                radio_HEX.IsChecked = true;
                                textBox_Data.Text = HEXString.FromByteArray(eData.ToArray(), " ");
                            }
                        }
                        else
                            throw new Exception("No data to compare!");
                        break;

                    case 4: // bitmask - local int data
                    case 5: // bitmask - global int data
                        radioButton_BitMask.IsChecked = true;
                        switch (_optionBytes[1])
                        { 
                            case 4: // data - local int data
                                comboBox_CompareSource.SelectedIndex = 0;
                                break;

                            case 5: // data - global int data
                                comboBox_CompareSource.SelectedIndex = 1;
                                break;
                        }
                        byteUpDown_IntDataPointer.Value = _optionBytes[2];

                        List<byte> bitMask = new List<byte>();
                        bitMask.Add(_optionBytes[3]);
                        // The single mask byte is shown as hex text, and GetOptionsBytes reads it
                        // back with HEXString.ToByte.
                        textBox_BitMask.Text = HEXString.FromByteArray(bitMask.ToArray());

                        byteUpDown_PCTrue.Value = _optionBytes[4];
                        byteUpDown_PCFalse.Value = _optionBytes[5];
                        break;

                    case 6: // working register 2
                        radioButton_W2Register.IsChecked = true;
                        byteUpDown_ByteCompare.Value = _optionBytes[2];
                        byteUpDown_PCTrue.Value = _optionBytes[3];
                        byteUpDown_PCFalse.Value = _optionBytes[4];
                        break;
                }
            }
        }

        /// <summary>
        /// Every up-down change re-encodes the whole control rather than sending only the changed
        /// value.
        /// </summary>
        private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Enables the compare-byte up-down only for status and register tests, and enables the
        /// source and pointer only for data and bitmask tests. It then re-encodes the control.
        /// </summary>
        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Enable / Disable stuff
            try
            { 
                // The null checks and the empty catch let this run while some named elements are
                // still unassigned or a radio's IsChecked is null.
                if (byteUpDown_ByteCompare != null)
                    byteUpDown_ByteCompare.IsEnabled = radioButton_Status.IsChecked.Value || radioButton_W1Register.IsChecked.Value || radioButton_W2Register.IsChecked.Value;

                if (comboBox_CompareSource != null)
                    comboBox_CompareSource.IsEnabled = radioButton_Data.IsChecked.Value || radioButton_BitMask.IsChecked.Value;
                if (byteUpDown_IntDataPointer != null)
                    byteUpDown_IntDataPointer.IsEnabled = radioButton_Data.IsChecked.Value || radioButton_BitMask.IsChecked.Value;
            }
            catch { }

            if(OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Builds the command from the controls. For example, data from a local source with pointer
        /// 5, hex text "0A 0B" and targets 3 and 7 gives {0,2,5,2,0x0A,0x0B,3,7}, which the
        /// constructor decodes back to the same state.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> optionBytes = new List<byte>();

            try
            { 
                // The leading zero is written here and skipped by the constructor, which starts
                // reading at the type byte.
                optionBytes.Add((byte)0);

                // The five type radios share one group name, so at most one of these blocks adds
                // bytes. If none is checked, the result is just {0, PCTrue, PCFalse}.
                if (radioButton_Status.IsChecked.Value)
                {
                    optionBytes.Add((byte)0);
                    optionBytes.Add(byteUpDown_ByteCompare.Value.Value);
                }

                if (radioButton_W1Register.IsChecked.Value)
                {
                    optionBytes.Add((byte)1);
                    optionBytes.Add(byteUpDown_ByteCompare.Value.Value);
                }
                if (radioButton_W2Register.IsChecked.Value)
                {
                    optionBytes.Add((byte)6);
                    optionBytes.Add(byteUpDown_ByteCompare.Value.Value);
                }

                if (radioButton_Data.IsChecked.Value)
                {
                    // Compare Source
                    switch (comboBox_CompareSource.SelectedIndex)
                    { 
                        case 0: // Local Data
                            optionBytes.Add((byte)2);
                            break;
                        case 1: // Global Data
                            optionBytes.Add((byte)3);
                            break;

                        default:
                            // Returns null because without a source there is no type byte to
                            // write.
                            return null; // No source definied
                    }

                    // Add Data Pointer
                    optionBytes.Add(byteUpDown_IntDataPointer.Value.Value);
                    
                    // Get Compare Data as bytes
                    byte[] compData = null;

                    if (radio_HEX.IsChecked.Value)
                        compData = HEXString.ToByteArray(textBox_Data.Text);
                    if (radio_ASCII.IsChecked.Value)
                        compData = ASCII.ToByteArray(textBox_Data.Text);

                    if (compData != null && compData.Length > 0)
                    {
                        // The length byte comes before the data, and the constructor skips it when
                        // decoding.
                        optionBytes.Add((byte)compData.Length);
                        optionBytes.AddRange(compData);
                    }
                    else
                        return null; // No data to compare, which the constructor refuses
                }

                if (radioButton_BitMask.IsChecked.Value)
                {
                    // Compare Source
                    switch (comboBox_CompareSource.SelectedIndex)
                    {
                        case 0: // Local Data
                            optionBytes.Add((byte)4);
                            break;
                        case 1: // Global Data
                            optionBytes.Add((byte)5);
                            break;

                        default:
                            return null; // No source definied
                    }

                    // Data Pointer
                    optionBytes.Add(byteUpDown_IntDataPointer.Value.Value);

                    // BitMask
                    optionBytes.Add(HEXString.ToByte(textBox_BitMask.Text));
                }

                // Both targets are always appended last, and the constructor reads them from the
                // end of the array.
                optionBytes.Add(byteUpDown_PCTrue.Value.Value);

                optionBytes.Add(byteUpDown_PCFalse.Value.Value);
            }
            catch
            {
                // Any exception, such as Value.Value on an empty up-down or a parse failure, gives
                // null instead of a partial array.
                return null;
            }

            return optionBytes.ToArray();
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Called when a line is inserted at _currentInsertPoint. Targets at or after that point
        /// move down by one unless that would pass Maximum. For example, with an insert at 3, a
        /// target of 4 becomes 5 and a target of 2 stays 2. An empty up-down fails the comparison
        /// and stays unchanged.
        /// </summary>
        public void IncrementPointers(int _currentInsertPoint)
        {
            if (this.byteUpDown_PCTrue.Value >= _currentInsertPoint && this.byteUpDown_PCTrue.Value + 1 <= this.byteUpDown_PCTrue.Maximum)
                this.byteUpDown_PCTrue.Value += 1;
            if (this.byteUpDown_PCFalse.Value >= _currentInsertPoint && this.byteUpDown_PCFalse.Value + 1 <= this.byteUpDown_PCFalse.Maximum)
                this.byteUpDown_PCFalse.Value += 1;
        }

        /// <summary>
        /// For example, with _selfIndex 4 and a deleted line at 2, a target of 6 becomes 5. A
        /// target of 5 stays 5 because 4 would be this line, and a target of 1 is unchanged because
        /// it lies before the deleted line.
        /// </summary>
        public void DecrementPointers(int _currentDeletedPointer, int _selfIndex)
        {
            // Decrement pointers, but only if not set to 1 above self
            if (this.byteUpDown_PCTrue.Value >= _currentDeletedPointer && this.byteUpDown_PCTrue.Value - 1 != _selfIndex && this.byteUpDown_PCTrue.Value - 1 >= this.byteUpDown_PCTrue.Minimum)
                this.byteUpDown_PCTrue.Value -= 1;
            // Targets at or after the deleted line move up by one, except when that would make
            // them point at this line itself or go below the Minimum.
            if (this.byteUpDown_PCFalse.Value >= _currentDeletedPointer && this.byteUpDown_PCFalse.Value - 1 != _selfIndex && this.byteUpDown_PCFalse.Value - 1 >= this.byteUpDown_PCFalse.Minimum)
                this.byteUpDown_PCFalse.Value -= 1;
        }

        /// <summary>
        /// Handles both format radios, so it runs once for the radio that became checked.
        /// </summary>
        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            if (radio_HEX != null)
            {
                // Hex text is upper-cased as it is typed, while ASCII text keeps the case the user
                // enters.
                if (radio_HEX.IsChecked == true)
                { 
                    if(textBox_Data != null)
                        textBox_Data.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    if (textBox_Data != null)
                        textBox_Data.CharacterCasing = CharacterCasing.Normal;
                }
            }
            // The bytes are re-encoded with the new format first, and InputFormatChanged follows
            // with the ASCII state.
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());

            if (radio_ASCII != null)
            {
                if (radio_ASCII.IsChecked != null)
                { 
                    if (InputFormatChanged != null)
                        InputFormatChanged(this, radio_ASCII.IsChecked.Value);
                }
            }
        }
    }
}
