/*
 * Edits buzzer options as a byte array through three radio buttons (off, on, and on with a delay)
 * plus a delay value. The constructor decodes an array into these controls, and GetOptionsBytes
 * builds the array from whichever button is checked. Each button or delay change raises
 * OptionParameterChanged with that rebuilt array.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaction logic for SetBuzzerOptions.xaml
    /// </summary>
    public partial class SetBuzzerOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        /// <summary>
        /// Create new SetBuzzerOptions Object
        /// </summary>
        public SetBuzzerOptions()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Create new SetBuzzerOptions Object - using the given Options-Bytes
        /// </summary>
        /// <param name="_optionBytes">Options-Bytes to add in this User Control</param>
        public SetBuzzerOptions(byte[] _optionBytes) : this()
        {
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 2)
                    throw new Exception("Not enough bytes!");
                else 
                {
                    // Bit 0 of the second byte decides between the off button and the other two,
                    // and only then is a third byte needed. A third byte of 10 or more selects the
                    // delay button, and anything below 10 selects plain on.
                    if ((_optionBytes[1] & 0x01) != 0) //beep after scanning
                    {
                        if (_optionBytes.Length < 3)
                            throw new Exception("Not enough bytes!");
                        else
                        {
                            if (_optionBytes[2] >= 0x0a)//beep with delay
                            {
                                radioButton_Delay.IsChecked = true;
                                // The stored byte counts in tens: 0x14 (20) becomes a delay of
                                // 200, and GetOptionsBytes divides by 10 to restore it.
                                integerUpDown_Delay.Value = _optionBytes[2] * 10;
                            }
                            else //normal beep
                            {
                                radioButton_ON.IsChecked = true;
                            }
                        }
                    }
                    else //beep OFF
                    {
                        radioButton_OFF.IsChecked = true;
                    }
                }
            }
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void integerUpDown_Delay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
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
                // Every result starts with 0x00. On gives 00 01 01, and off gives the two bytes 00
                // 00.
                optionBytes.Add(0x00);
                if (radioButton_ON.IsChecked.Value)
                {
                    optionBytes.Add(0x01);
                    optionBytes.Add(0x01);
                }
                if (radioButton_OFF.IsChecked.Value)
                {
                    optionBytes.Add(0x00);
                }
                if (radioButton_Delay.IsChecked.Value)
                {
                    optionBytes.Add(0x01);
                    try
                    {
                        // Integer division drops the units, so a delay of 205 is stored as 20. A
                        // quotient above 255 makes Convert.ToByte throw, and 0x10 is written
                        // instead.
                        optionBytes.Add(Convert.ToByte((integerUpDown_Delay.Value.Value / 10)));
                    }
                    catch
                    {
                        optionBytes.Add(0x10);
                    }
                }
            }
            catch
            {
                // A radio button with an indeterminate state makes IsChecked.Value throw, and the
                // whole result becomes null.
                return null;
            }
            return optionBytes.ToArray();
        }
    }
}
