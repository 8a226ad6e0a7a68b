/*
 * Edits the option bytes of an EEPROM read or write command for controller 0 or 1, and keeps them
 * in step with the form. The byte constructor unpacks an existing array into the controls. Each
 * control's change handler rebuilds the array with GetOptionsBytes and raises
 * OptionParameterChanged. GetOptionsBytes packs the controls back in the same layout: the mode,
 * the controller, a three-byte big-endian address, and then either a read length or the write
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaction logic for ConfigEEPromOptions.xaml
    /// </summary>
    public partial class ConfigEEPromOptions : UserControl
    {
        /// <summary>
        /// Raised with the rebuilt option bytes after a control changes; the payload is null when
        /// the controls cannot be packed.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        
        public ConfigEEPromOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the configurator filled with settings bytes
        /// </summary>
        /// <param name="_optionBytes">Bytes the controller needs for this commands</param>
        public ConfigEEPromOptions(byte[] _optionBytes) : this()
        {
            // A null array leaves every control as InitializeComponent set it.
            if(_optionBytes != null)
            {
                //Nicht genügend Bytes vorhanden
                if (_optionBytes.Length < 6)
                    throw new Exception("Not enough bytes!");

                //Controller
                if (_optionBytes[1] > 1)
                    throw new Exception("Controller > 1 not implemented");
                this.comboBox_Controller.SelectedIndex = _optionBytes[1];

                //Adresse
                int address = (_optionBytes[2] << 16) + (_optionBytes[3] << 8) + (_optionBytes[4]);
                // The address is assembled big-endian from bytes 2 to 4, so 0x01, 0x02, 0x03 gives
                // 0x010203 = 66051.
                this.integerUpDown_Address.Value = address;

                // Byte 0 selects the mode. The length check above means a write always has at
                // least one data byte, and a read always finds its count at index 5.
                switch(_optionBytes[0])
                {
                    case 0: //Write
                        this.radioButton_Write.IsChecked = true;
                        List<byte> data = new List<byte>();
                        data.AddRange(_optionBytes);
                        // Dropping the five header bytes leaves everything from index 5 onward as
                        // the write data, shown as space-separated hex.
                        data.RemoveRange(0, 5);
                        this.textBox_Data.Text = HEXString.FromByteArray(data.ToArray(), " ");
                        break;
                    case 1: //Read
                        this.radioButton_Read.IsChecked = true;
                        this.byteUpDown_NumOfBytes.Value = _optionBytes[5];
                        break;
                    default:
                        throw new Exception("Standard Param error");
                }
            }
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            // No subscriber can exist while a constructor runs, so control changes made there
            // raise nothing.
            if (OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void UpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }
        
        private void textBox_Data_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        private void comboBox_Controller_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, GetOptionsBytes());
        }

        public byte[] GetOptionsBytes()
        {
            List<byte> ret = new List<byte>();
            // Any failure becomes a null result instead of an exception. This includes a null
            // IsChecked, an empty up-down value, or an exception from the hex conversion.
            try
            {
                if (this.radioButton_Read.IsChecked.Value)
                {
                    ret.Add(0x01);  //Read
                    ret.Add((byte)this.comboBox_Controller.SelectedIndex);
                    int addr = this.integerUpDown_Address.Value.Value;
                    // Only the low 24 bits of the address are kept, so 0x012345 yields 0x01, 0x23,
                    // 0x45 and any higher bits are dropped.
                    ret.Add((byte)((addr & 0x00ff0000) >> 16));
                    ret.Add((byte)((addr & 0x0000ff00) >> 8));
                    ret.Add((byte)((addr & 0x000000ff)));
                    ret.Add(this.byteUpDown_NumOfBytes.Value.Value);
                }
                else
                {
                    ret.Add(0x00);  //Write
                    ret.Add((byte)this.comboBox_Controller.SelectedIndex);
                    int addr = this.integerUpDown_Address.Value.Value;
                    ret.Add((byte)((addr & 0x00ff0000) >> 16));
                    ret.Add((byte)((addr & 0x0000ff00) >> 8));
                    ret.Add((byte)((addr & 0x000000ff)));
                    ret.AddRange(HEXString.ToByteArray(this.textBox_Data.Text));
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
