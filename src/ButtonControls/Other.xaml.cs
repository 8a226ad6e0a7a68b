/*
 * One button for entering an arbitrary reader command. Its click raises ButtonPressedEvent with
 * command ID 0 instead of a CommandList value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// Other.xaml
    /// </summary>
    public partial class Other : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public Other()
        {
            InitializeComponent();

            button_Free.ToolTip = "Allows free input of a Command to be executed in Reader";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button _button = sender as Button;
            if (ButtonPressedEvent != null)
            {
                // 0 is also the value the parameterless ButtonPressedEventArgs constructor sets,
                // so a subscriber sees the same ID either way.
                if (_button == button_Free) { ButtonPressedEvent(this, new ButtonPressedEventArgs(0)); }
            }
        }
    }
}
