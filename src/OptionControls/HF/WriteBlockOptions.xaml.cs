/*
 * Edits the parameters of a block-write command: a block number and the data to write, typed
 * either as ASCII text or as hexadecimal. Every edit to the number, the text or the format
 * rebuilds the whole parameter array through GetOptionsBytes and passes it to
 * OptionParameterChanged. A format change also reports through InputFormatChanged whether ASCII is
 * now selected. The second constructor restores an earlier array, so its layout must match what
 * GetOptionsBytes builds.
 */
using microsensys.DevTools.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Xceed.Wpf.Toolkit;
using CCPrimitives = Xceed.Wpf.Toolkit.Primitives;

namespace landeVel.CustomControls.OptionControls.HF
{
    /// <summary>
    /// Interaction logic for WriteBlockOptions.xaml
    /// </summary>
    public partial class WriteBlockOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;

        /// <summary>
        /// False while the ASCII radio button is missing or its state is undetermined; otherwise it
        /// returns its checked state.
        /// </summary>
        public bool InputASCII
        {
            get
            {
                if (radio_ASCII != null)
                {
                    return radio_ASCII.IsChecked.HasValue ? radio_ASCII.IsChecked.Value : false;
                }
                return false;
            }
        }
        #region Constructor
        public WriteBlockOptions()
        {
            InitializeComponent();
            // ASCII is the default format. The array constructor switches to hex only when data
            // bytes follow the block number and hex is requested.
            radio_ASCII.IsChecked = true;
        }

        /// <summary>
        /// Byte 0 is the block number and the remaining bytes are the data. A block number alone,
        /// as GetOptionsBytes writes it for an empty data field, leaves the text box empty.
        /// </summary>
        public WriteBlockOptions(byte[] _optionBytes, bool _inputTextASCII = false)
            : this()
        {
            if (_optionBytes != null)
            {
                // Needs at least one byte, since index 0 is read before any length check.
                this.byteUpDown_BlockNumber.Value = _optionBytes[0];
                List<byte> _tempList = new List<byte>();
                _tempList.AddRange(_optionBytes);
                _tempList.RemoveAt(0);

                // For example, {3, 0x41, 0x42} sets block 3 and places the two data bytes in the
                // text box in the requested format.
                if (_tempList.Count > 0)
                {
                    if (_inputTextASCII)
                    {
                        radio_ASCII.IsChecked = true;
                        textBox_DataToWrite.Text = ASCII.FromByteArray(_tempList.ToArray());
                    }
                    else
                    {
                        radio_HEX.IsChecked = true;
                        textBox_DataToWrite.Text = HEXString.FromByteArray(_tempList.ToArray(), " ");
                    }
                }
            }
        }
        #endregion
        #region Events
        private void byteUpDown_BlockNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        private void textBox_DataToWrite_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// Runs for either radio button. The null checks keep it from touching controls that are
        /// not created yet.
        /// </summary>
        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            bool _isHex = false;
            if (radio_HEX != null)
            {
                if (radio_HEX.IsChecked.Value)
                {
                    _isHex = true;
                }
            }

            if (_isHex)
            {
                if (textBox_DataToWrite != null)
                {
                    textBox_DataToWrite.CharacterCasing = CharacterCasing.Upper;
                    // 24 characters fit eight bytes written as space-separated hex pairs (8 × 2 +
                    // 7 = 23), while ASCII input is held to 8 characters.
                    textBox_DataToWrite.MaxLength = 24;
                }
            }
            else
            {
                if (textBox_DataToWrite != null)
                {
                    textBox_DataToWrite.CharacterCasing = CharacterCasing.Normal;
                    textBox_DataToWrite.MaxLength = 8;
                }
            }

            // The parameters are sent before the format notice, so subscribers receive bytes
            // already encoded in the new format.
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }

            if (radio_ASCII != null)
            {
                if (radio_ASCII.IsChecked.HasValue)
                {
                    if (InputFormatChanged != null)
                    {
                        InputFormatChanged(this, radio_ASCII.IsChecked.Value);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the block number followed by the data bytes in the selected format. Any exception
        /// while reading the controls or converting the text returns null instead of an array, so
        /// OptionParameterChanged subscribers can receive null.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> _tempList = new List<byte>();
            try
            {
                _tempList.Add(this.byteUpDown_BlockNumber.Value.Value);
                if (radio_ASCII.IsChecked.Value)
                {
                    _tempList.AddRange(ASCII.ToByteArray(textBox_DataToWrite.Text));
                }

                if (radio_HEX.IsChecked.Value)
                {
                    _tempList.AddRange(HEXString.ToByteArray(textBox_DataToWrite.Text));
                }
            }
            catch
            {
                return null;
            }
            return _tempList.ToArray();
        }
    }
}
