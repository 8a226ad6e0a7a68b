/*
 * Edits a fixed six-byte find-and-replace option record. Byte 0 is 0x00, byte 1 is the type from
 * the combo index, and bytes 2 and 3 are the source and destination flags. Bytes 4 and 5 are the
 * single find and replace bytes, entered as hex text. The byte constructor validates a record and
 * loads the controls. Each control change serializes them again through GetOptionsBytes and raises
 * OptionParameterChanged with the bytes or null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Script
{
    /// <summary>
    /// Interaktionslogik für FindAndReplaceOptions.xaml
    /// </summary>
    public partial class FindAndReplaceOptions : System.Windows.Controls.UserControl
    {
        #region Events

        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        #endregion

        #region Construstors

        public FindAndReplaceOptions()
        {
            this.InitializeComponent();

            this.comboBox_Type.SelectionChanged += comboBox_Type_SelectionChanged;

            this.radioButton_Dest_Int.Checked += radioButton_Checked;
            this.radioButton_Dest_Stack.Checked += radioButton_Checked;
            this.radioButton_Source_Int.Checked += radioButton_Checked;
            this.radioButton_Source_Stack.Checked += radioButton_Checked;
        }

        /// <summary>
        /// Any length other than exactly six throws, and only type 0 is accepted when loading. A
        /// null array leaves the control at its defaults.
        /// </summary>
        public FindAndReplaceOptions(byte[] _optionBytes)
            : this()
        {
            if (_optionBytes != null)
            {
                if (_optionBytes.Length != 6)
                {
                    throw new Exception("Not enough bytes!");
                }


                if (_optionBytes[1] != 0)
                {
                    throw new Exception("Not implemented Type!");
                }

                // Source and destination flags must be 0 or 1; 0 checks the internal option and 1
                // the stack option.
                if (_optionBytes[2] > 1)
                {
                    throw new Exception("Not implemented source!");
                }

                if (_optionBytes[3] > 1)
                {
                    throw new Exception("Not implemented destination!");
                }

                this.radioButton_Source_Int.IsChecked = (_optionBytes[2] == 0x00);
                this.radioButton_Source_Stack.IsChecked = !this.radioButton_Source_Int.IsChecked;
                this.radioButton_Dest_Int.IsChecked = (_optionBytes[3] == 0x00);
                this.radioButton_Dest_Stack.IsChecked = !this.radioButton_Dest_Int.IsChecked;

                // Each stored byte is shown as hex text, and GetOptionsBytes parses it back with
                // HEXString.ToByte.
                this.textBox_FindHex.Text = HEXString.FromByteArray(new byte[] { _optionBytes[4] });
                this.textBox_ReplaceHex.Text = HEXString.FromByteArray(new byte[] { _optionBytes[5] });

            }
        }

        #endregion

        #region Events

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void comboBox_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void textBox_FindHex_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void textBox_ReplaceHex_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        #endregion

        #region Functions

        public byte[] GetOptionsBytes()
        {
            List<byte> resendOptions = new List<byte>();

            try
            {
                resendOptions.Add((byte)0x00);
                // The combo's selected index is written directly as the type byte, while the byte
                // constructor accepts only 0 for this position.
                resendOptions.Add((byte)this.comboBox_Type.SelectedIndex);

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

                // If either hex text fails to parse and throws, the catch returns null instead of
                // a partial record.
                resendOptions.Add(HEXString.ToByte(this.textBox_FindHex.Text));
                resendOptions.Add(HEXString.ToByte(this.textBox_ReplaceHex.Text));
            }
            catch
            {
                return null;
            }

            return resendOptions.ToArray();
        }

        #endregion
    }
}
