using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaction logic for SetLedOptions.xaml
    /// </summary>

    public partial class SetLedOptions : UserControl
    {
        // create a new event handler
        // This is needed to create an event bubble
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public SetLedOptions()
        {
            InitializeComponent();
            // GroupName reaches across the whole window, so each instance gets its own group.
            radioButton_ON.GroupName = radioButton_Delay.GroupName = radioButton_OFF.GroupName = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A null array keeps the XAML defaults. Fewer than three bytes throws, and byte 0 is never
        /// read.
        /// </summary>
        public SetLedOptions(byte[] _optionBytes) : this()
        {
            if(_optionBytes != null)
            {
                if(_optionBytes.Length > 2)
                {
                    // Setting the controls here raises their change handlers, but nothing can have
                    // subscribed yet, so loading reports nothing.
                    if ((_optionBytes[1] & 0x01) > 0)
                        checkBox_LED0.IsChecked = true;
                    else
                        checkBox_LED0.IsChecked = false;
                    if ((_optionBytes[1] & 0x02) > 0)
                        checkBox_LED1.IsChecked = true;
                    else
                        checkBox_LED1.IsChecked = false;
                    if ((_optionBytes[1] & 0x04) > 0)
                        checkBox_LED2.IsChecked = true;
                    else
                        checkBox_LED2.IsChecked = false;
                    if ((_optionBytes[1] & 0x08) > 0)
                        checkBox_LED3.IsChecked = true;
                    else
                        checkBox_LED3.IsChecked = false;

                    switch (_optionBytes[2])
                    {
                        // LED OFF
                        case 0:
                            radioButton_OFF.IsChecked = true;
                            break;
                        // LED ON
                        case 1:
                            radioButton_ON.IsChecked = true;
                            break;
                        // LED flash
                        default:
                            radioButton_Delay.IsChecked = true;
                            // The flash period is stored in tens of milliseconds, so a byte of 25
                            // loads as 250 ms. Bytes 0 and 1 mean OFF and ON, so a stored period
                            // is always 20 ms or more.
                            integerUpDown_Delay.Value = (_optionBytes[2] * 10);
                            break;
                    }
                }
                else
                {
                    throw new Exception("Not enough bytes!");
                }       
            }     
        }

        /// <summary>
        /// Unchecked is wired here too, so clearing a light is also reported.
        /// </summary>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            // check if bubble has any subcribers
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, this.GetOptionsBytes());
            }
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, this.GetOptionsBytes());
            }
        }

        private void integerUpDown_Delay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, this.GetOptionsBytes());
            }
        }

        /// <summary>
        /// Return the options bytes
        /// </summary>
        /// <returns></returns>
        public byte[] GetOptionsBytes()
        {
            // Byte 0 is left at zero for the caller to fill. Byte 1 is the light mask and byte 2
            // is the mode.
            List<byte> options = new List<byte>();

            // A null up/down value throws here, so the caller gets null instead of bytes. The
            // division truncates, so 255 ms is sent as 25.
            try
            {
                // add placeholder for options lenght
                options.Add(0x00);
                // create byte with LED options
                byte ledOptions = 0;
                if(checkBox_LED0.IsChecked == true)
                    ledOptions |= 0x01;
                if (checkBox_LED1.IsChecked == true)
                    ledOptions |= 0x02;
                if (checkBox_LED2.IsChecked == true)
                    ledOptions |= 0x04;
                if (checkBox_LED3.IsChecked == true)
                    ledOptions |= 0x08;
                // LED bytes
                options.Add(ledOptions);

                // LED OFF
                if (radioButton_OFF.IsChecked == true)
                    options.Add(0x00);
                // LED ON
                if (radioButton_ON.IsChecked == true)
                    options.Add(0x01);
                // LED flash duration
                if (radioButton_Delay.IsChecked == true)
                    options.Add((byte)(integerUpDown_Delay.Value.Value / 10));
            }
            catch
            {
                return null;
            }
            return options.ToArray();
        }


    }
}
