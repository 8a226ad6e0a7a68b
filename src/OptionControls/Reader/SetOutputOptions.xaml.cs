/*
 * Translates between a three-byte option array and a set of four output checkboxes, an
 * OFF/ON/Delay level choice and a delay value. The byte constructor decodes an array into the
 * controls, and GetOptionsBytes encodes the controls back into an array. Each change handler
 * re-encodes the whole current state and passes it to OptionParameterChanged subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.Reader
{
    public partial class SetOutputOptions : UserControl
    {
        /// <summary>
        /// Subscribers receive the full array from GetOptionsBytes on every change, which can be
        /// null if encoding failed.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public SetOutputOptions()
        {
            InitializeComponent();
            // Defaults
            checkBox_Out0.IsChecked = checkBox_Out1.IsChecked = checkBox_Out2.IsChecked = checkBox_Out3.IsChecked = false;
        }

        /// <summary>
        /// A null array keeps the defaults, and fewer than three bytes throws. Byte 0 is not read,
        /// byte 1 selects outputs and byte 2 sets the level.
        /// </summary>
        public SetOutputOptions(byte[] _optionBytes) : this()
        {
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 3)
                    throw new Exception("Not enough bytes!");

                // Only the low four bits of byte 1 are read, bit n checking Out n; for example
                // 0x05 checks Out0 and Out2.
                if ((_optionBytes[1] & 0x01) != 0x0000)
                    checkBox_Out0.IsChecked = true;
                if ((_optionBytes[1] & 0x02) != 0x0000)
                    checkBox_Out1.IsChecked = true;
                if ((_optionBytes[1] & 0x04) != 0x0000)
                    checkBox_Out2.IsChecked = true;
                if ((_optionBytes[1] & 0x08) != 0x0000)
                    checkBox_Out3.IsChecked = true;

                // Values 0 and 1 select OFF and ON, and any other value selects Delay in units of
                // ten; for example 0x05 gives a delay of 50.
                switch (_optionBytes[2])
                {
                    case 0x00:
                        radioButton_OFF.IsChecked = true;
                        break;
                    case 0x01:
                        radioButton_ON.IsChecked = true;
                        break;
                    default:
                        radioButton_Delay.IsChecked = true;
                        integerUpDown_Delay.Value = _optionBytes[2] * 10;
                        break;
                }
            }
        }

        /// <summary>
        /// Notify the main control about changed options
        /// </summary>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            // Subscribers get a freshly built array rather than just the changed item.
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// Notify the main control about changed options
        /// </summary>
        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// Notify the main control about changed options
        /// </summary>
        private void integerUpDown_Delay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }


        /// <summary>
        /// Generate the byte-array specified by the GUI elements.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            // An unset nullable (a null IsChecked cast to bool, or a null delay Value) throws, and
            // the catch turns that into a null result.
            List<Byte> _options = new List<Byte>();
            try
            {
                // Command Byte 
                _options.Add(0x00);

                // Mask Byte
                byte mask = 0x00;
                if ((bool)checkBox_Out0.IsChecked)
                    mask |= 0x01;
                if ((bool)checkBox_Out1.IsChecked)
                    mask |= 0x02;
                if ((bool)checkBox_Out2.IsChecked)
                    mask |= 0x04;
                if ((bool)checkBox_Out3.IsChecked)
                    mask |= 0x08;

                _options.Add(mask);

                // Output Level Byte
                if (radioButton_OFF.IsChecked == true)
                    _options.Add(0x00);
                if (radioButton_ON.IsChecked == true)
                    _options.Add(0x01);
                if (radioButton_Delay.IsChecked == true)
                    _options.Add((byte)(integerUpDown_Delay.Value / 10).Value);
            }
            catch
            {
                return null;
            }

            return _options.ToArray();
        }
	}
}
