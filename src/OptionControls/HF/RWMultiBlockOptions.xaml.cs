/*
 * Edits the parameters of a block read or write as a WPF user control and stores them as a flat
 * byte array. The byte-array constructor loads a saved array into the radio buttons, up-downs and
 * text boxes. GetOptionsBytes rebuilds the array from those controls in the same layout. Every
 * change handler calls GetOptionsBytes and raises OptionParameterChanged with the new array, so
 * subscribers always receive the whole set of options, not just the value that changed. The format
 * radios also raise InputFormatChanged, saying whether ASCII input is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using microsensys.DevTools.Converter;
using Xceed.Wpf.Toolkit;

namespace landeVel.CustomControls.OptionControls.HF
{
    /// <summary>
    /// Logique d'interaction pour RWMultiBlockOptions.xaml
    /// </summary>
    public partial class RWMultiBlockOptions : UserControl
    {
        /// <summary>
        /// ASCII is the default input format for the data to write.
        /// </summary>
        public RWMultiBlockOptions()
        {
            InitializeComponent();

            radio_ASCII.IsChecked = true;
        }

        /// <summary>
        /// Restores the controls from an array in the layout GetOptionsBytes produces;
        /// _inputTextASCII chooses whether the data bytes appear as ASCII text or as hex separated
        /// by spaces. A null array leaves the default state.
        /// </summary>
        public RWMultiBlockOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
        {
            // Any exception is swallowed, such as an index past the end of a short array or the
            // throw below when there are no data bytes. The controls then keep whatever was set
            // before it occurred.
            try
            {
                if (_optionBytes != null)
                {
                    // LIST CONTAINING BYTES FOR THE RWBLOCKS PARAMETERS
                    //
                    // [0] READ or WRITE
                    // [1] SINGLE or MULTIPLE
                    // [2] 4Bytes or 8Bytes
                    // [3] BLOCK NUMBER
                    // [4] SELECT UID ? LENGHT : NO
                    // [5] DATA LENGHT
                    // Xbytes DataToWrite
                    //
                    if (_optionBytes[0] == 0)
                    {
                        Radiobutton_read.IsChecked = true;
                    }
                    else
                    {
                        Radiobutton_write.IsChecked = true;
                    }

                    if (_optionBytes[1] == 0)
                    {
                        radiobutton_single.IsChecked = true;
                    }
                    else
                    {
                        radiobutton_multiple.IsChecked = true;
                    }

                    // Any value other than 4 in byte 2 selects the 8-byte block size.
                    if (_optionBytes[2] == 4)
                    {
                        radiobutton_4byte.IsChecked = true;
                    }
                    else
                    {
                        radiobutton_8byte.IsChecked = true;
                    }

                    this.byteUpDown_BlockNumber.Value = _optionBytes[3];

                    List<byte> DataToWriteList = new List<byte>();
                    // Byte 4 is the UID length. A non-zero value means that many UID bytes follow,
                    // which shifts every later field by that length.
                    if (_optionBytes[4] > 0)
                    {
                        this.CheckBox_SelectUID.IsChecked = true;
                        List<byte> TagIdList = new List<byte>();
                        int SelectUidValueLenght = _optionBytes[4];
                        for (int i = 0x05; i < 0x05 + SelectUidValueLenght; i++)
                        {
                            TagIdList.Add(_optionBytes[i]);
                        }

                        this.TextBox_TagIdSelect.Text = HEXString.FromByteArray(TagIdList.ToArray(), " ");
                        // With a UID of length L, the data length sits at index 5+L, the count of
                        // data bytes at 6+L and the data itself from 7+L; for example L = 2 puts
                        // the data length at 7, the count at 8 and the data from 9.
                        this.byteUpDown_Datalength.Value = _optionBytes[4 + SelectUidValueLenght + 0x01];

                        if (_optionBytes[4 + SelectUidValueLenght + 0x01] != 0)
                        {
                            int DataToWriteLenght = _optionBytes[5 + SelectUidValueLenght + 0x01];
                            for (int i = 6 + SelectUidValueLenght + 0x01; i < 6 + SelectUidValueLenght + 0x01 + DataToWriteLenght; i++)
                            {
                                DataToWriteList.Add(_optionBytes[i]);
                            }
                        }

                    }
                    else
                    {
                        // Without a UID the fields are fixed: data length at 5, count at 6 and
                        // data from 7, matching what GetOptionsBytes writes when the checkbox is
                        // off.
                        this.byteUpDown_Datalength.Value = _optionBytes[5];
                        if (_optionBytes[5] != 0)
                        {
                            int DataToWriteLenght = _optionBytes[6];
                            for (int i = 7; i < 7 + DataToWriteLenght; i++)
                            {
                                DataToWriteList.Add(_optionBytes[i]);
                            }

                        }
                    }



                    if (DataToWriteList.Count > 0)
                    {
                        if (_inputTextASCII)
                        {
                            radio_ASCII.IsChecked = true;
                            textBox_DataToWrite.Text = ASCII.FromByteArray(DataToWriteList.ToArray());
                        }
                        else
                        {
                            radio_HEX.IsChecked = true;
                            textBox_DataToWrite.Text = HEXString.FromByteArray(DataToWriteList.ToArray(), " ");
                        }
                    }
                    else
                    {
                        // The empty catch below takes this exception, so the text box and format
                        // radios keep their current state when no data bytes were loaded.
                        throw new Exception("No data to Add into TextBox");
                    }
                }
            }
            catch (Exception)
            {
            }
        }




        private void byteUpDown_BlockNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        private void textBox_DataToWrite_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// Applies the input limits for the chosen format, then notifies subscribers. Each control
        /// is checked for null, so the handler does nothing to a control that is not yet assigned.
        /// </summary>
        private void radio_Format_Checked(object sender, RoutedEventArgs e)
        {
            bool isHex = false;
            if (radio_HEX != null)
                if (radio_HEX.IsChecked.Value)
                    isHex = true;

            if (isHex)
            {
                if (textBox_DataToWrite != null)
                {
                    textBox_DataToWrite.CharacterCasing = CharacterCasing.Upper;
                    // 24 characters leave room for eight hex pairs with separating spaces, in line
                    // with the eight ASCII characters allowed below.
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

            // EVENT HERE
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());

            // InputFormatChanged passes true for ASCII and false otherwise. It is skipped while
            // the ASCII radio is indeterminate.
            if (radio_ASCII != null)
                if (radio_ASCII.IsChecked.HasValue)
                    if (InputFormatChanged != null)
                        InputFormatChanged(this, radio_ASCII.IsChecked.Value);
        }

        /// <summary>
        /// Builds the array in this order: the read/write flag, the single/multiple flag, the block
        /// size (4 or 8) and the block number. Next come the UID length followed by the UID bytes
        /// (or a single 0), and then the data-length value. Only when that value is above zero and
        /// the text box is not empty does it add a count of the encoded data bytes and then the
        /// bytes themselves. Returns null instead of a partial array if any step throws, for
        /// example casting an empty up-down value to byte.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> byteArray = new List<byte>();

            try
            {
                // byte 0 : 0 = read(default), 1 = write
                if (Radiobutton_write.IsChecked == true)
                {
                    byteArray.Add(0x01);
                }
                else
                {
                    byteArray.Add(0x00);
                }
                // byte 1 : 0 = single(default), 1 = multiple
                if (radiobutton_single.IsChecked == true)
                {
                    byteArray.Add(0x00);
                }
                else
                {
                    byteArray.Add(0x01);
                }

                // byte 2 : 4 = 4 bytes, 8 = 8 bytes
                if (radiobutton_4byte.IsChecked == true)
                {
                    byteArray.Add(0x04);
                }
                else
                {
                    byteArray.Add(0x08);
                }

                byteArray.Add((byte)this.byteUpDown_BlockNumber.Value);

                byte[] TagIdArray;
                if (CheckBox_SelectUID.IsChecked == true)
                {
                    TagIdArray = HEXString.ToByteArray(TextBox_TagIdSelect.Text);
                    // The UID length is stored in one byte, so a UID longer than 255 bytes would
                    // wrap this count.
                    byteArray.Add((byte)TagIdArray.Length);
                    byteArray.AddRange(TagIdArray);
                }
                else
                {
                    byteArray.Add(0x00);
                }



                // LENGHT OF DATA TO WRITE
                byteArray.Add((byte)this.byteUpDown_Datalength.Value);



                // The data-length byte has already been written in every case. Without a positive
                // length and some text, the array ends right after it.
                if (byteUpDown_Datalength.Value != null && byteUpDown_Datalength.Value > 0 && !string.IsNullOrEmpty(textBox_DataToWrite.Text))
                {
                    List<byte> DataToWriteBytes = new List<byte>();

                    if (radio_ASCII.IsChecked.Value)
                    {
                        DataToWriteBytes.AddRange(ASCII.ToByteArray(textBox_DataToWrite.Text));
                    }
                    else if (radio_HEX.IsChecked.Value)
                    {
                        DataToWriteBytes.AddRange(HEXString.ToByteArray(textBox_DataToWrite.Text));
                    }

                    // This counts the bytes actually encoded from the text, which can differ from
                    // the data-length value written above.
                    byteArray.Add((byte)DataToWriteBytes.Count());
                    byteArray.AddRange(DataToWriteBytes);

                }
            }
            catch
            {
                return null;
            }

            return byteArray.ToArray();
        }







        /// <summary>
        /// Reports the whole rebuilt array, which is null if it could not be built.
        /// </summary>
        private void radiobutton_clicked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }
        /// <summary>
        /// False when the ASCII radio is not yet assigned, is indeterminate or is unchecked.
        /// </summary>
        public bool InputASCII
        {
            get
            {
                if (radio_ASCII != null)
                    if (radio_ASCII.IsChecked.HasValue)
                        return radio_ASCII.IsChecked.Value;

                return false;
            }
        }

        /// <summary>
        /// Raised with the result of GetOptionsBytes, so a handler can receive null.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;

        private void CheckBox_SelectUID_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        private void byteUpDown_Datalength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }
    }

}
