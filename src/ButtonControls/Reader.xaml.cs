/*
 * Shows the reader-command buttons and reports each click as a ButtonPressedEvent that carries the
 * matching script command. The constructor loads the XAML controls and sets a tooltip on each
 * button. button_Click then finds the clicked button by reference and raises the event for it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// Interaction logic for Reader.xaml
    /// </summary>
    public partial class Reader : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public Reader()
        {
            // InitializeComponent has to run before the tooltip lines, because it is what assigns
            // the button fields they use.
            InitializeComponent();

            button_ReadReaderID.ToolTip = "Reads the Reader ID information";
            button_GetHWInfo.ToolTip = "Reads the Hardware Information";
            button_GetTrigger.ToolTip = "Gets the Trigger status";
            button_SpcTrigger.ToolTip = "Sends data to be recived by GetTrigger(Data)?";
            button_SelAntenna.ToolTip = "Selects the Antenna used to perform the RFID communication";
            button_Bluetooth.ToolTip = "Enables/Disables Bluetooth";
            button_SoftReset.ToolTip = "Resets the Device";
            button_DateTime.ToolTip = "Reads the current internal device Date Time";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // `as` yields null for a sender that is not a Button, and null matches none of the
            // checks below, so nothing is raised.
            Button _btn = sender as Button;
            // With no subscribers the click is ignored.
            if(ButtonPressedEvent != null)
            {
                // The checks are separate ifs against different buttons, so at most one fires per
                // click. A button added to the XAML needs its own check here, or its clicks raise
                // nothing.
                if (_btn == button_ReadReaderID)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.ReadReaderID));
                if (_btn == button_GetHWInfo)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.GetHardwareInfo));
                if (_btn == button_GetTrigger)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.GetTrigger));
                if (_btn == button_SpcTrigger)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.SpecialTrigger));
                if (_btn == button_SelAntenna)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.SelectantenA));
                if (_btn == button_Bluetooth)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.Bluetooth));
                if (_btn == button_SoftReset)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.SoftwareReset));
                if (_btn == button_DateTime)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.GetDateTime));
            }

        }
    }
}
