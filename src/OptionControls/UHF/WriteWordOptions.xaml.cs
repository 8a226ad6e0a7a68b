/*
 * Edits the options for writing a word to a UHF tag and packs them into a byte array: type byte
 * 0x00, page number, a three-byte big-endian address, the data bytes typed as ASCII or hex, then
 * optional EPC bytes. The byte-array constructor fills the controls and picks the input format,
 * taking two data bytes after the header. Each edit raises OptionParameterChanged with the array
 * from GetOptionsBytes, which is null if it cannot be packed. Switching format also raises
 * InputFormatChanged with whether ASCII is now selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.UHF
{
    /// <summary>
    /// Interaktionslogik für WriteWordOptions.xaml
    /// </summary>
    public partial class WriteWordOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;

        /// <summary>
        /// False when the ASCII radio button is missing or its state is indeterminate.
        /// </summary>
        public bool InputASCII
        {
            get
            {
                if ((radio_ASCII != null) && radio_ASCII.IsChecked.HasValue) { return radio_ASCII.IsChecked.Value; }
                return false;
            }
        }

        public WriteWordOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs at least seven bytes, five header bytes plus two data bytes; a shorter non-null
        /// array throws, and null leaves the defaults.
        /// </summary>
        public WriteWordOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
        {
            if ((_optionBytes != null) && (_optionBytes.Length >= 7))
            {
                byteUpDown_PageNumber.Value = _optionBytes[1];

                integerUpDown_Address.Value = (_optionBytes[2] << 16) + (_optionBytes[3] << 8) + (_optionBytes[4]);

                List<byte> EPCtag = new List<byte>();
                EPCtag.AddRange(_optionBytes);
                // Drops the five header bytes, leaving the two data bytes followed by any EPC.
                EPCtag.RemoveRange(0, 5);

                if (_inputTextASCII)
                {
                    radio_ASCII.IsChecked = true;
                    // The same two data bytes are shown either as text or as spaced hex, matching
                    // the chosen format.
                    this.textBox_Data.Text = microsensys.DevTools.Converter.ASCII.FromByteArray(EPCtag.GetRange(0, 2).ToArray());
                }
                else
                {
                    radio_HEX.IsChecked = true;
                    this.textBox_Data.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(EPCtag.GetRange(0, 2).ToArray(), " ");
                }

                // Whatever follows the two data bytes is the EPC.
                EPCtag.RemoveRange(0, 2);

                if (EPCtag.Count > 0)
                {
                    this.textBox_EPC.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(EPCtag.ToArray(), " ");
                }
            }
            else if (_optionBytes != null)
            {
                throw new Exception("Not enough bytes!");
            }
        }

        private void upDowns_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// The null checks guard against controls that do not exist yet when this runs.
        /// </summary>
        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            if (radio_HEX != null)
            {
                if (radio_HEX.IsChecked.Value)
                {
                    if (textBox_Data != null)
                    {
                        textBox_Data.CharacterCasing = CharacterCasing.Upper;
                        // Five characters fit two hex bytes with a separating space, e.g. "AB CD",
                        // while ASCII mode allows two characters.
                        textBox_Data.MaxLength = 5;
                    }
                }
                else
                {
                    if (textBox_Data != null)
                    {
                        textBox_Data.CharacterCasing = CharacterCasing.Normal;
                        textBox_Data.MaxLength = 2;
                    }
                }
            }

            // Re-packs the options because the same text now converts under a different format.
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());

            if (radio_ASCII != null && radio_ASCII.IsChecked.HasValue)
            {
                if (InputFormatChanged != null)
                {
                    InputFormatChanged(this, radio_ASCII.IsChecked.Value);
                }
            }
        }

        public byte[] GetOptionsBytes()
        {
            List<byte> options = new List<byte>();

            try
            {
                options.Add(0x00);  //Options alway start with a "Type" byte
                options.Add((byte)byteUpDown_PageNumber.Value);

                Int32 uiTempAddress = (Int32)integerUpDown_Address.Value;
                options.Add((byte)((uiTempAddress & 0xFF0000) >> 16));
                options.Add((byte)((uiTempAddress & 0x00FF00) >> 8));
                options.Add((byte)(uiTempAddress & 0x0000FF));

                // Data bytes go between the address and the EPC, so the EPC starts at offset 5
                // plus the data length.
                if (radio_ASCII.IsChecked.Value) options.AddRange(microsensys.DevTools.Converter.ASCII.ToByteArray(textBox_Data.Text));
                if (radio_HEX.IsChecked.Value) options.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(textBox_Data.Text));

                string sTempEPCtagsHEX = textBox_EPC.Text;
                sTempEPCtagsHEX = sTempEPCtagsHEX.Replace(" ", "");
                sTempEPCtagsHEX = sTempEPCtagsHEX.Replace("-", "");

                // An odd count of hex digits adds no EPC bytes, so the array ends after the data.
                if (sTempEPCtagsHEX.Length % 2 == 0)
                {
                    try
                    {
                        options.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(sTempEPCtagsHEX));
                    }
                    catch
                    {
                        // A malformed EPC gives no options, rather than options for any tag.
                        return null;
                    }
                }
            }
            catch
            {
                // Any failure reading a control or converting the data gives null instead of a
                // partial array.
                return null;
            }

            return options.ToArray();
        }
    }
}
