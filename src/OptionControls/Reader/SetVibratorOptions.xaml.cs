using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaction logic for SetVibratorOptions.xaml
    /// </summary>
    public partial class SetVibratorOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public SetVibratorOptions()
        {
            InitializeComponent();
            // GroupName reaches across the whole window, so each instance gets its own group.
            radioButton_ON.GroupName = radioButton_Delay.GroupName = radioButton_OFF.GroupName = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Opens the configurator filled with settings bytes
        /// </summary>
        /// <param name="_optionBytes">Bytes the controller needs for this commands</param>
        public SetVibratorOptions(byte[] _optionBytes) : this()
        {
            // Layout: byte 1 bit 0 is on/off; when on, byte 2 is the delay in 10 ms units, and
            // values below 10 mean on at once.
            if (_optionBytes != null)
            {
                //Not enough bytes
                if (_optionBytes.Length < 2)
                    throw new Exception("Not enough bytes!");

                //Turn on or off
                if((_optionBytes[1] & 0x01) != 0)
                {
                    if (_optionBytes.Length < 3)
                        throw new Exception("Not enough bytes!");

                    //ON or delayed
                    if(_optionBytes[2] >= 10)
                    {
                        this.radioButton_Delay.IsChecked = true;
                        // Example: byte 2 = 25 gives 250 ms. Byte 2 >= 10 keeps the value at or
                        // above the 100 ms minimum of the up-down.
                        this.integerUpDown_Delay.Value = _optionBytes[2] * 10;
                    }
                    else
                        this.radioButton_ON.IsChecked = true;
                }
                else
                    this.radioButton_OFF.IsChecked = true;
            }
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void integerUpDown_Delay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Output is 00 01 01 for ON, 00 00 for OFF, and 00 01 nn for delayed, with nn = delay /
        /// 10. ON sends 1 so that it reads back as immediate on (below 10).
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> ret = new List<byte>();
            try
            {
                ret.Add(0x00);

                //Turn on
                if(this.radioButton_ON.IsChecked.Value)
                {
                    ret.Add(0x01);
                    ret.Add(0x01);
                }

                //Trun off
                if (this.radioButton_OFF.IsChecked.Value)
                    ret.Add(0x00);

                //Turn on after delay
                if(this.radioButton_Delay.IsChecked.Value)
                {
                    ret.Add(0x01);  //on after delay

                    try
                    {
                        // Integer division drops the last digit: 255 ms gives 25, which reads back
                        // as 250 ms. 2550 ms maps to 255, the largest value that fits in a byte.
                        ret.Add(Convert.ToByte(this.integerUpDown_Delay.Value.Value / 10));
                    }
                    catch //wrong number of delay time
                    {
                        // Any failure here is caught inside so that the outer catch does not turn
                        // the whole result into null; 0x10 reads back as a 160 ms delay.
                        ret.Add(0x10);  //= wrong value
                    }
                }
            }
            catch
            {
                return null;
            }

            return ret.ToArray();
        }
    }
}
