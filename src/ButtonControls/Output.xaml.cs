/*
 * Buttons for the reader's output devices and menu: display, buzzer, vibrator, host output, menu,
 * menu index, outputs and LEDs. Each click is matched against the named buttons. When a subscriber
 * is attached, the click raises ButtonPressedEvent with the CommandList code for that button, so
 * the owner receives a code rather than a button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// Output.xaml
    /// </summary>
    public partial class Output : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public Output()
        {
            InitializeComponent();

            button_Display.ToolTip = "Shows data in the device Display";
            button_Buzzer.ToolTip = "Sets the Reader internal Buzzer";
            button_HostOutput.ToolTip = "Sends some bytes to a Host using a communication connection";
            button_Menu.ToolTip = "Shows a menu and allows to jump to up to 4 different commands";
            button_SetMenuIndex.ToolTip = "Selects the selected Menu option";
            button_SetOutput.ToolTip = "Sets the Outputs";
            button_SetLED.ToolTip = "Sets the LEDs";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // A sender that is not a Button turns into null and matches none of the comparisons.
            Button _button = sender as Button;
            // Checking for subscribers first avoids building arguments nobody receives. A click
            // raises at most one event, since every comparison is against a different button.
            if (ButtonPressedEvent != null)
            {
                if (_button == button_Display) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.Display)); }

                if (_button == button_Buzzer) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.SetBuzzer)); }

                if (_button == button_Vibrator) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.SetVibrator)); }

                if (_button == button_HostOutput) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HostOutput)); }

                if (_button == button_Menu) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.ShowMenu)); }

                if (_button == button_SetMenuIndex) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.SetSelectedMenuIndex)); }

                if (_button == button_SetOutput) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.SetOutput)); }

                if (_button == button_SetLED) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.SetLED)); }
            }
        }
    }
}
