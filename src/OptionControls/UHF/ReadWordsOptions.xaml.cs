/*
 * Edits the options for reading words from a UHF tag and packs them into a byte array: type byte
 * 0x01, page number, a three-byte big-endian address, word count, then optional EPC bytes. The
 * byte-array constructor fills the controls from such an array. Every control change raises
 * OptionParameterChanged with a freshly packed array from GetOptionsBytes, which is null when the
 * input cannot be packed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.UHF
{
    /// <summary>
    /// Interaktionslogik für ReadWordsOptions.xaml
    /// </summary>
    public partial class ReadWordsOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public ReadWordsOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null array leaves the control defaults, a non-null array shorter than the six header
        /// bytes throws, and any bytes past the header are shown as the EPC.
        /// </summary>
        public ReadWordsOptions(byte[] _optionBytes) : this()
        {
            if ((_optionBytes != null) && (_optionBytes.Length >= 6))
            {
                byteUpDown_PageNumber.Value = _optionBytes[1];

                // Rebuilds the 24-bit address from three bytes, e.g. 0x01, 0x23, 0x45 gives
                // 0x012345.
                integerUpDown_Address.Value = (_optionBytes[2] << 16) + (_optionBytes[3] << 8) + (_optionBytes[4]);

                byteUpDown_NumOfWords.Value = _optionBytes[5];

                List<byte> EPCtag = new List<byte>();
                EPCtag.AddRange(_optionBytes);
                // Drops the six header bytes so only the EPC remains.
                EPCtag.RemoveRange(0, 6);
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

        private void textBox_EPC_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// Returns null rather than a partial array if reading a control or converting the EPC
        /// fails.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> options = new List<byte>();

            try
            {
                options.Add(0x01);  //Options alway start with a "Type" byte
                options.Add((byte)byteUpDown_PageNumber.Value);

                Int32 uiTempAddress = (Int32)integerUpDown_Address.Value;
                options.Add((byte)((uiTempAddress & 0xFF0000) >> 16));
                options.Add((byte)((uiTempAddress & 0x00FF00) >> 8));
                options.Add((byte)(uiTempAddress & 0x0000FF));

                options.Add((byte)byteUpDown_NumOfWords.Value);

                string sTempEPCtagsHEX = textBox_EPC.Text;
                // Spaces and dashes serve only as separators, and an odd number of hex digits left
                // over adds no EPC bytes.
                sTempEPCtagsHEX = sTempEPCtagsHEX.Replace(" ", "");
                sTempEPCtagsHEX = sTempEPCtagsHEX.Replace("-", "");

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
                return null;
            }

            return options.ToArray();
        }
    }
}
