/*
 * Shows the UHF transponder buttons and reports a click as a ButtonPressedEvent that carries the
 * chosen UHF script command. The constructor loads the controls and sets the tooltips, and
 * button_Click maps the clicked button to its command.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// Interaction logic for UHF.xaml
    /// </summary>
    public partial class UHF : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public UHF()
        {
            // The tooltip lines below rely on this call having assigned the button fields.
            InitializeComponent();
            button_UHF_ReadEPC.ToolTip = "Reads the EPC Code of an UHF Transponder";
            button_UHF_ReadWords.ToolTip = "Reads Memory Words of an UHF Transponder";
            button_UHF_WriteWord.ToolTip = "Writes a Word into the Memory of an UHF Transponder";
            button_UHF_ReadTemp.ToolTip = "Reads a temperature value from a TELID® 41x Transponder";
            button_UHF_GetSensor.ToolTip = "Reads sensor data from a TELID® 4xx Transponder";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // A non-Button sender gives null and matches no check.
            Button _btn = sender as Button;
            if(ButtonPressedEvent != null)
            {
                // At most one of these separate checks matches a click. When no handler is
                // attached, none of them runs.
                if (_btn == button_UHF_ReadEPC)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.UHF_EPC));
                if (_btn == button_UHF_ReadWords)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.UHF_ReadWords));
                if (_btn == button_UHF_WriteWord)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.UHF_WriteWord));
                if (_btn == button_UHF_ReadTemp)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.UHF_Temperature));
                if (_btn == button_UHF_GetSensor)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.UHF_GetSensor));
            }

        }
    }
}
