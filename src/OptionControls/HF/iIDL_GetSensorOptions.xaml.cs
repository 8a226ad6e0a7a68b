/*
 * Shows the option bytes of an iIDL GetSensor command as WPF controls and turns the controls back
 * into bytes. The byte constructor picks a mode from the first byte: 0xFF gets data, 0xFE gets
 * info only, 0xFC starts a measurement with the last sensor entry, and 0 to 8 start a measurement
 * with that sensor index plus hex start parameters. Each of the five change handlers raises
 * OptionParameterChanged with bytes rebuilt by GetOptionsBytes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.HF
{
    public partial class iIDL_GetSensorOptions : UserControl
    {
        /// <summary>
        /// Event that gets triggered when the option parameter changed
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        /// <summary>
        /// Get all configurable ISO15693 Sensor options for iIDL_GetSensor
        /// </summary>
        public iIDL_GetSensorOptions()
        {

            InitializeComponent();
        }
        /// <summary>
        /// Load ISO15693 Sensor options from given option parameter bytes
        /// </summary>
        public iIDL_GetSensorOptions(byte[] _optionBytes) : this()
        {
            if (_optionBytes != null)
            {
                switch (_optionBytes[0])
                {
                    case 0xFF: //Do not start Measurement
                        radioButton_GetData.IsChecked = true;
                        // Byte 1 is skipped because GetOptionsBytes always writes 0x00 there, so a
                        // third byte holds the T281_3D parameter. For example, {0xFF, 0x00, 0x05}
                        // checks the box and sets the parameter to 5.
                        if (_optionBytes.Length >= 3)
                        {
                            checkBox_T281_3D.IsChecked = true;
                            byteUpDown_T281_3D_Param.Value = _optionBytes[2];
                        }
                        break;
                    case 0xFE: //Get Info only
                        radioButton_GetInfoOnly.IsChecked = true;
                        break;
                    case 0xFC:
                        radioButton_StartMeas.IsChecked = true;
                        // 0xFC maps to the last combo entry, which GetOptionsBytes writes back as
                        // FC 00.
                        comboBox_SensorType.SelectedIndex = comboBox_SensorType.Items.Count - 1;
                        break;
                    default:
                        // Any first byte above 8 other than 0xFC, 0xFE and 0xFF throws here, so
                        // the control is never built for it.
                        if (_optionBytes[0] > 8)
                            throw new Exception("Ph. Gr. Still not implemented!");
                        radioButton_StartMeas.IsChecked = true;
                        // The first byte is used directly as the combo index, and the remaining
                        // bytes become space-separated hex text. For example, {0x02, 0x0A, 0x0B}
                        // selects index 2 and shows the bytes 0A and 0B.
                        comboBox_SensorType.SelectedIndex = _optionBytes[0];
                        var B = new List<byte>();
                        B.AddRange(_optionBytes);
                        B.RemoveAt(0);

                        textBox_StartParams.Text = HEXString.FromByteArray(B.ToArray(), " ");
                        break;
                }
            }
        }

        private void comboBox_SensorType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The last sensor entry takes no start parameters, so the text is fixed to "00" and
            // locked. The null checks cover the text box not yet being created when the selection
            // first changes.
            if ((sender as ComboBox).SelectedIndex == (sender as ComboBox).Items.Count - 1)
            {
                if (textBox_StartParams != null)
                {
                    textBox_StartParams.Text = "00";
                    textBox_StartParams.IsEnabled = false;
                }
            }
            else if (textBox_StartParams != null && textBox_StartParams.IsEnabled == false) textBox_StartParams.IsEnabled = true;

            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void textBox_StartParams_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void checkBox_T281_3D_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void radioButton_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        private void byteUpDown_T281_3D_Param_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        public byte[] GetOptionsBytes()
        {
            var b = new List<byte>();

            try
            {
                // The radio buttons are tested one after another, so the bytes come from whichever
                // one is checked. If reading any control throws, such as a null IsChecked or
                // Value, the catch returns null instead of partial bytes.
                if (radioButton_GetData.IsChecked.Value)
                {
                    b.Add(0xFF);
                    b.Add(0x00);
                    if (checkBox_T281_3D.IsChecked.Value)
                    {
                        b.Add(byteUpDown_T281_3D_Param.Value.Value);
                    }
                }

                if (radioButton_GetInfoOnly.IsChecked.Value)
                {
                    b.AddRange(new byte[] { 0xFE, 0x00 });
                }

                if (radioButton_StartMeas.IsChecked.Value)
                {
                    // The last entry always gives FC 00 and ignores the text box.
                    if (comboBox_SensorType.SelectedIndex == comboBox_SensorType.Items.Count - 1)
                    {
                        b.Add(0xFC);
                        b.Add(0);
                    }
                    else
                    {
                        // The sensor byte is the combo index itself, matching how the byte
                        // constructor reads it back.
                        b.Add((byte)(comboBox_SensorType.SelectedIndex));
                        b.AddRange(HEXString.ToByteArray(textBox_StartParams.Text));
                    }
                }
            }
            catch
            {
                return null;
            }
            return b.ToArray();
        }
    }
}
