/*
 * A single-button panel that reports the MPC write command through ButtonPressedEvent when the
 * button is clicked and a subscriber is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// MPC.xaml
    /// </summary>
    public partial class MPC : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public MPC()
        {
            InitializeComponent();

            // The \n breaks make the tooltip show on several lines, listing the two format bytes.
            button_WriteMPC.ToolTip = "Writes data into MPC Memory.\nType 16. Format:\n   0x10 -> HEX\n   0x11 -> ASCII";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button _button = sender as Button;
            if (ButtonPressedEvent != null)
            {
                if (_button == button_WriteMPC) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.WriteMPC)); }
            }
        }
    }
}
