/*
 * Edits a write-block option array made of a parameter byte, a block number byte and then the data
 * bytes, which are entered as ASCII or hex text chosen by two radio buttons. The byte-array
 * constructor splits the array into the two up-downs and the text box, decoding the data in the
 * format the caller names. GetOptionsBytes reverses this by re-encoding the text in whichever
 * format is checked at that moment. Every edit, including a format switch, raises
 * OptionParameterChanged with the rebuilt array, and a format switch also raises
 * InputFormatChanged with true for ASCII.
 */
using microsensys.DevTools.Converter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.HF
{
    /// <summary>
    /// Interaction logic for iIDG_WriteBlockOptions.xaml
    /// </summary>
    public partial class iIDG_WriteBlockOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;

        /// <summary>
        /// Returns if input is ASCII
        /// </summary>
        public bool InputASCII
        {
            get
            {
                // Reports false both before the radio button exists and when its state is
                // indeterminate, so callers always get a plain bool.
                if (radio_ASCII != null)
                {
                    if (radio_ASCII.IsChecked.HasValue)
                        return radio_ASCII.IsChecked.Value;
                }
                return false;
            }
        }

        /// <summary>
        /// Create new iIDG_WriteBlockOptions Object
        /// </summary>
        public iIDG_WriteBlockOptions()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Create new iIDG_WriteBlockOptions Object - using the given Options-Bytes
        /// </summary>
        /// <param name="_optionBytes">Options-Bytes to add in this User Control</param>
        /// <param name="_inputTextASCII">Defines if the input String shoulb interpreted as ASCII or HEX</param>
        public iIDG_WriteBlockOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
        {
            // Example: { 0x00, 0x05, 0x41, 0x42 } with _inputTextASCII true gives parameter 0,
            // block 5 and the data bytes 0x41 0x42 shown through ASCII.FromByteArray. With false,
            // the same data goes through HEXString.FromByteArray with a space separator.
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 2)
                    throw new Exception("Not enough bytes!");
                else
                {
                    byteUpDown_Param.Value = _optionBytes[0];
                    byteUpDown_BlockNumber.Value = _optionBytes[1];

                    List<byte> dataBytes = new List<byte>();
                    // The two header bytes are dropped from a copy, leaving only the data for
                    // decoding.
                    dataBytes.AddRange(_optionBytes);
                    dataBytes.RemoveAt(0);
                    dataBytes.RemoveAt(0);

                    // A header with no data bytes, as GetOptionsBytes writes it for an empty data
                    // field, leaves the text box empty.
                    if (dataBytes.Count > 0)
                    {
                        if (_inputTextASCII) //input format ASCII - convert input bytearray into ASCII-String
                        {
                            radio_ASCII.IsChecked = true;
                            textBox_DataToWrite.Text = ASCII.FromByteArray(dataBytes.ToArray());
                        }
                        else //input format HEX - convert input bytearray into HEX-String
                        {
                            radio_HEX.IsChecked = true;
                            textBox_DataToWrite.Text = HEXString.FromByteArray(dataBytes.ToArray(), " ");
                        }
                    }
                }
            }
        }

        private void byteUpDown_BlockNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            bool isHEX = false;
            // The null checks let this handler run while some named elements are still unassigned,
            // as can happen when a Checked event fires during InitializeComponent.
            if (radio_HEX != null)
            {
                if (radio_HEX.IsChecked.Value)
                    isHEX = true;
            }
            if (isHEX)
            {
                if (textBox_DataToWrite != null)
                {
                    textBox_DataToWrite.CharacterCasing = CharacterCasing.Upper;
                    // Hex entry is forced to upper case and allowed 48 characters, while ASCII
                    // keeps its casing and is limited to 16 characters.
                    textBox_DataToWrite.MaxLength = 48;
                }
            }
            else
            {
                if (textBox_DataToWrite != null)
                {
                    textBox_DataToWrite.CharacterCasing = CharacterCasing.Normal;
                    textBox_DataToWrite.MaxLength = 16;
                }
            }

            // Existing text is not converted on a switch, so the same text is re-parsed under the
            // new format and may yield null if it does not fit that format.
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());

            if (radio_ASCII != null)
            {
                if (radio_ASCII.IsChecked.HasValue)
                {
                    // This fires after OptionParameterChanged and passes true when ASCII is the
                    // chosen format.
                    if (InputFormatChanged != null)
                        InputFormatChanged(this, radio_ASCII.IsChecked.Value);
                }
            }
        }

        private void textBox_DataToWrite_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void byteUpDown_Param_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// returns the Options-Bytes from User Control
        /// </summary>
        /// <returns>Bytearray</returns>
        public byte[] GetOptionsBytes()
        {
            List<byte> optionBytes = new List<byte>();

            try
            {
                optionBytes.Add(byteUpDown_Param.Value.Value);
                optionBytes.Add(byteUpDown_BlockNumber.Value.Value);
                // If neither radio button is checked, no data bytes follow the header. An
                // indeterminate state makes IsChecked.Value throw, and the catch turns that into
                // null, just as it does for an empty up-down or for text that fails conversion.
                if (radio_ASCII.IsChecked.Value)
                {
                    optionBytes.AddRange(ASCII.ToByteArray(textBox_DataToWrite.Text));
                }
                if (radio_HEX.IsChecked.Value)
                {
                    optionBytes.AddRange(HEXString.ToByteArray(textBox_DataToWrite.Text));
                }
            }
            catch
            {
                return null;
            }
            return optionBytes.ToArray();
        }
    }
}
