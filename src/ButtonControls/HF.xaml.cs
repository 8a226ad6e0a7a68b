/*
 * A panel of high-frequency transponder command buttons that turns a click into a
 * ButtonPressedEvent carrying the command code for the clicked button. The constructor sets the
 * hover text after InitializeComponent, which has to run first because it creates the named
 * buttons. The click handler compares the sender against each named button and raises the event
 * with the matching CommandList value, so a subscriber maps command codes rather than buttons.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// HF.xaml
    /// </summary>
    public partial class HF : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public HF()
        {
            InitializeComponent();

            button_HF_ISO15693_UID.ToolTip = "Reads the UID of an ISO 15693 Transponder";
            button_HF_ISO15693_SetOptionFlag.ToolTip = "Sets the Option Flag to Read/Write a Memory Block of an ISO 15693 Transponder";
            button_HF_ISO15693_ReadBlock.ToolTip = "Reads a Memory Block of an ISO 15693 Transponder";
            button_HF_ISO15693_WriteBlock.ToolTip = "Writes a Memory Block of an ISO 15693 Transponder";
            button_HF_iIDL_ROC.ToolTip = "Reads the RO Code of an sydaRel-L Transponder";
            button_HF_iIDL_GetSensor.ToolTip = "Reads sensor data from a TELID® 2xx Transponder";
            button_HF_iIDG_ROC.ToolTip = "Reads the RO Code of an sydaRel-G Transponder";
            button_HF_iIDG_UID.ToolTip = "Reads the UID of an sydaRel-G Transponder";
            button_HF_iIDG_ReadBlock16.ToolTip = "Reads a 16 Bytes Memory Block of an sydaRel-G Transponder";
            button_HF_iIDG_WriteBlock16.ToolTip = "Writes a 16 Bytes Memory Block of an sydaRel-G Transponder";
            button_HF_ISO14443A_UID.ToolTip = "Reads the UID of an ISO 14443A Transponder";
            button_HF_ISO14443B_UID.ToolTip = "Reads the UID of an ISO 14443B Transponder";
        }

        /// <summary>
        /// Matches the sender by reference against each button in turn. The checks are separate
        /// ifs, but each button is a distinct object, so at most one matches and one click raises
        /// the event at most once.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            // A sender that is not a Button becomes null here, matches none of the checks, and
            // raises nothing.
            Button _button = sender as Button;
            // With no subscribers, nothing is raised and no event arguments are created.
            if (ButtonPressedEvent != null)
            {
                if (_button == button_HF_ISO15693_UID) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO15693_UID)); }

                // The option-flag button is reported with the SetReaderOption command code.
                if (_button == button_HF_ISO15693_SetOptionFlag) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO15693_SetReaderOption)); }

                if (_button == button_HF_ISO15693_ReadBlock) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO15693_ReadBlock)); }

                if (_button == button_HF_ISO15693_WriteBlock) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO15693_WriteBlock)); }

                if (_button == button_HF_ISO15693_RWMultiBlock) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO15693_RWMultiBlocks)); }

                if (_button == button_HF_iIDL_ROC) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_iIDL_ROC)); }

                // The tooltip names a different transponder family than the button's sydaRel-L name,
                // while the code is its own distinct value.
                if (_button == button_HF_iIDL_GetSensor) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_iIDL_GetSensor)); }

                if (_button == button_HF_iIDG_ROC) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_iIDG_ROC)); }

                if (_button == button_HF_iIDG_UID) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_iIDG_UID)); }

                if (_button == button_HF_iIDG_ReadBlock16) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_iIDG_ReadBlock16)); }

                if (_button == button_HF_iIDG_WriteBlock16) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_iIDG_WriteBlock16)); }

                // The type A and type B buttons send separate codes.
                if (_button == button_HF_ISO14443A_UID) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO14443A_UID)); }

                if (_button == button_HF_ISO14443B_UID) { ButtonPressedEvent(this, new ButtonPressedEventArgs(CommandList.HF_ISO14443B_UID)); }
            }
        }
    }
}
