using System;
using System.Windows.Controls;
using microsensys.DevTools;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls
{
    /// <summary>
    /// Interaction logic for FreeCommandOptions.xaml
    /// </summary>
    public partial class FreeCommandOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public FreeCommandOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the given frame, which comes without its CRC, as hex.
        /// </summary>
        public FreeCommandOptions(byte[] _commandBytes) : this()
        {
            if (_commandBytes != null)
            {
                textBox_Command.Text = HEXString.FromByteArray(_commandBytes, " ");
            }
        }

        private void textBox_Command_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// The shown bytes with their CRC16 appended, so the free command stays a whole frame;
        /// empty when nothing is shown, null when the text is no hex.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            try
            {
                byte[] command = HEXString.ToByteArray(textBox_Command.Text);
                if (command.Length == 0)
                    return command;
                return Checksum.GetCRC16(command, true);
            }
            catch
            {
                return null;
            }
        }
    }
}
