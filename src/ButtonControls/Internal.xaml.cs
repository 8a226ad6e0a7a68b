/*
 * Two buttons for device-internal functions, EEPROM access and I2C send/receive, each reported
 * through ButtonPressedEvent with its CommandList code. A click from any other sender, or a click
 * with no subscriber attached, raises nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// Internal.xaml
    /// </summary>
    public partial class Internal : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public Internal()
        {
            InitializeComponent();

            button_EEPROM.ToolTip = "Reads or writes in internal EEPROM";
            button_I2cSendReceive.ToolTip = "Sends data over I2C interface (only for PBC)";
        }

        /// <summary>
        /// Each click creates a new argument object, so a subscriber may keep it and this control
        /// will not change it later.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button _button = sender as Button;
            if (ButtonPressedEvent != null)
            {
                if (_button == button_EEPROM) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.Config_EEPROM)); }

                if (_button == button_I2cSendReceive) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.I2cSendReceive)); }
            }
        }
    }
}
