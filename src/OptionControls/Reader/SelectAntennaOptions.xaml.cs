/*
 * Maps up to eight antenna check boxes to and from a select-antenna option array. Byte 0 is
 * written as 0x00 and is not checked on input. Byte 1 holds antennas 0 to 6 in bits 0 to 6, and
 * its bit 7 announces a third byte whose bit 0 is antenna 7. The byte constructor sets the boxes
 * from an array, checkBox_Checked rebuilds the array with GetOptionsBytes and raises
 * OptionParameterChanged, and extraByte1Needed decides whether the third byte is emitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaktionslogik für SelectAntennaOptions.xaml
    /// </summary>
    public partial class SelectAntennaOptions : UserControl
    {
        /// <summary>
        /// Raised with the rebuilt bytes when a box is checked; the payload is null if any box's
        /// IsChecked is null.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public SelectAntennaOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the configurator filled with settings bytes
        /// </summary>
        /// <param name="_optionBytes">Bytes the controller needs for this commands</param>
        public SelectAntennaOptions(byte[] _optionBytes) : this()
        {
            // Only set bits turn boxes on; a clear bit leaves its box as InitializeComponent set
            // it.
            if (_optionBytes != null)
            {
                //Not enough Bytes
                if (_optionBytes.Length < 2)
                    throw new Exception("Not enough bytes!");

                //Antennas
                if ((_optionBytes[1] & 0x01) != 0)
                    this.checkBox_Ant0.IsChecked = true;
                if ((_optionBytes[1] & 0x02) != 0)
                    this.checkBox_Ant1.IsChecked = true;
                if ((_optionBytes[1] & 0x04) != 0)
                    this.checkBox_Ant2.IsChecked = true;
                if ((_optionBytes[1] & 0x08) != 0)
                    this.checkBox_Ant3.IsChecked = true;
                if ((_optionBytes[1] & 0x10) != 0)
                    this.checkBox_Ant4.IsChecked = true;
                if ((_optionBytes[1] & 0x20) != 0)
                    this.checkBox_Ant5.IsChecked = true;
                if ((_optionBytes[1] & 0x40) != 0)
                    this.checkBox_Ant6.IsChecked = true;
                // If bit 7 is set but the third byte is missing, antenna 7 is silently left as it
                // is instead of raising an error.
                if ((_optionBytes[1] & 0x80) != 0)  //Extra Byte
                    if (_optionBytes.Length >= 3)
                    {
                        if ((_optionBytes[2] & 0x01) != 0)
                            this.checkBox_Ant7.IsChecked = true;
                    }
            }
        }

        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            if (OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        public byte[] GetOptionsBytes()
        {
            List<byte> ret = new List<byte>();
            try
            {
                // The leading byte is always zero.
                ret.Add(0x00);
                byte antenna = 0x00;
                if (this.checkBox_Ant0.IsChecked.Value)
                    antenna |= 0x01;
                if (this.checkBox_Ant1.IsChecked.Value)
                    antenna |= 0x02;
                if (this.checkBox_Ant2.IsChecked.Value)
                    antenna |= 0x04;
                if (this.checkBox_Ant3.IsChecked.Value)
                    antenna |= 0x08;
                if (this.checkBox_Ant4.IsChecked.Value)
                    antenna |= 0x10;
                if (this.checkBox_Ant5.IsChecked.Value)
                    antenna |= 0x20;
                if (this.checkBox_Ant6.IsChecked.Value)
                    antenna |= 0x40;

                // For example, antennas 0 and 7 checked give 0x01 | 0x80 = 0x81 here and then a
                // third byte of 0x01, so the result is {0x00, 0x81, 0x01}. Without antenna 7 the
                // array stays two bytes long.
                if (extraByte1Needed)
                    antenna |= 0x80;
                ret.Add(antenna);

                if (extraByte1Needed)
                {
                    antenna = 0;
                    if (this.checkBox_Ant7.IsChecked.Value)
                        antenna |= 0x01;
                    ret.Add(antenna);
                }
            }
            catch
            {
                return null;
            }
            return ret.ToArray();
        }

        /// <summary>
        /// True only when antenna 7 is checked, since it is the only antenna in the extra byte.
        /// Reading it throws if IsChecked is null, and GetOptionsBytes catches that.
        /// </summary>
        private bool extraByte1Needed
        {
            get
            {
                return this.checkBox_Ant7.IsChecked.Value;
            }
        }
    
    }
}
