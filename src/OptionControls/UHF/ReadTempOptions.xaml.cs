/*
 * Builds and parses the byte-encoded options for a UHF temperature read: a parameter ID byte, a
 * sensor-type code, optional type-specific bytes and an optional EPC. The byte-array constructor
 * sets the radio buttons, sensor-type box and EPC text from such an array. Every UI change handler
 * re-encodes the whole state through GetOptionsBytes and raises OptionParameterChanged with the
 * result.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.UHF
{
    /// <summary>
    /// Interaction logic for ReadTempOptions.xaml
    /// </summary>
    public partial class ReadTempOptions : UserControl
    {

        /// <summary>
        /// Receives the complete encoded array on every change, or null when encoding failed, never
        /// a partial update.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

   
        #region Konstruktoren

        /// <summary>
        /// GetOptionsBytes appends EPC bytes only while this is true.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return CheckBox_Select.IsChecked.Value;
            }
        }


        public ReadTempOptions()
        {
            InitializeComponent();
            // GroupName reaches across the whole window, so each instance gets its own group.
            radioButton_EM.GroupName = radioButton_IDS.GroupName = radioButton_TEGO.GroupName = radioButton_TEGO_HT.GroupName = Guid.NewGuid().ToString();

            textBox_SelectedEpc.TextChanged += new TextChangedEventHandler(textBox_SelectedEpc_TextChanged);
        }

        /// <summary>
        /// Expects bytes shaped like GetOptionsBytes output; byte 0 is never read, and a null array
        /// leaves the default UI state.
        /// </summary>
        public ReadTempOptions(byte[] _optionBytes)
            : this()
        {
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 2)
                {
                    throw new Exception("Not enough bytes!");
                }

                // Header length before the EPC: two bytes, or three for types that carry an extra
                // byte.
                int epcOffset = 2;
                // An unknown type code checks no radio button and keeps the offset at 2, so
                // everything after byte 1 is shown as EPC.
                switch (_optionBytes[1])
                {
                    case 0x01:
                        radioButton_EM.IsChecked = true;
                        break;
                    case 0x02:
                        if (_optionBytes.Length < 3)
                        {
                            throw new Exception("Not enough bytes!");
                        }
                        radioButton_IDS.IsChecked = true;
                        byteUpDown_IDS_SensorType.Value = _optionBytes[2];
                        epcOffset = 3;
                        break;
                    case 0x03:
                        radioButton_TEGO.IsChecked = true;
                        break;
                    case 0x04:
                        radioButton_TEGO_HT.IsChecked = true;
                        // The TEGO_HT option byte is skipped unread, matching the 0x00 that
                        // GetOptionsBytes writes for that type.
                        epcOffset = 3;
                        break;
                }

                // Example: {0x01, 0x02, 0x05, 0xAA, 0xBB} checks IDS, sets sensor type 5, ticks
                // Select EPC and shows "AA BB".
                if (_optionBytes.Length > epcOffset)
                {
                    CheckBox_Select.IsChecked = true;
                    textBox_SelectedEpc.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(_optionBytes.ToList().GetRange(epcOffset, _optionBytes.Count() - epcOffset).ToArray(), " ");
                }
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// As in the handlers below, any edit re-encodes all options rather than only the changed
        /// field.
        /// </summary>
        void textBox_SelectedEpc_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        private void byteUpDown_IDS_SensorType_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the EPC box editable only while selection is on.
            textBox_SelectedEpc.IsEnabled = (sender as CheckBox).IsChecked.Value;
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// Example: TEGO_HT with EPC "AA BB" selected gives {0x01, 0x04, 0x00, 0xAA, 0xBB}. The
        /// radio buttons share one group, so at most one type block is written.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            var retVal = new List<byte>();
            try
            {
                retVal.Add(0x01);               // ParameterID

                if (radioButton_EM.IsChecked.Value)
                {
                    retVal.Add(0x01);           // EM
                }

                if (radioButton_IDS.IsChecked.Value)
                {
                    retVal.Add(0x02);           // IDS
                    // Throws if the sensor type is unset, which the catch below turns into a null
                    // result.
                    retVal.Add(byteUpDown_IDS_SensorType.Value.Value);
                }

                if (radioButton_TEGO.IsChecked.Value)
                {
                    retVal.Add(0x03);           // TEGO
                }

                if (radioButton_TEGO_HT.IsChecked.Value)
                {
                    retVal.Add(0x04);           // TEGO_HT
                    retVal.Add(0x00);// OPT_BYTE
                }

                // EPC bytes are appended when Select EPC is ticked and the text box is non-empty.
                // This call also refreshes the byte-count label as a side effect.
                if (IsSelected && textBox_SelectedEpc.Text.Length > 0)
                {
                    var data = microsensys.DevTools.Converter.HEXString.ToByteArray(textBox_SelectedEpc.Text);
                    retVal.AddRange(data);

                    if (data != null) textBox_LenghtData.Text = string.Format("({0} Bytes)", data.Length);
                }
                else
                {
                    textBox_LenghtData.Text = string.Empty;
                }
            }
            catch
            {
                // Any exception, such as from hex conversion, yields null instead of a partly
                // built array.
                return null;
            }
            return retVal.ToArray();
        }
        #endregion
    }
}
