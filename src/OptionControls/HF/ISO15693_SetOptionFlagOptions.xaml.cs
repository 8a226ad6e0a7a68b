using System.Collections.Generic;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.HF
{
    public partial class ISO15693_SetOptionFlagOptions : UserControl
    {
        /// <summary>
        /// Event that gets triggered when the option parameter changed
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        /// <summary>
        /// Get all configurable options for ISO15693 SetOptionFlag
        /// </summary>
        public ISO15693_SetOptionFlagOptions()
        {
            InitializeComponent();
        }

        public ISO15693_SetOptionFlagOptions(byte[] _optionBytes) : this()
        {
            if (_optionBytes != null)
            {
                // Only the first byte is read, and it must match one of the values listed here
                // exactly. Any other value leaves the selection unchanged, and an empty array
                // throws.
                switch (_optionBytes[0])
                {
                    // The list order differs from the byte order, so index 1 maps to 2 and index 2
                    // maps to 1. This mapping must stay in step with GetOptionsBytes.
                    case 0://NO UPPER Nibble
                        comboBox_TagType.SelectedIndex = 0; //MultiFlag by EPC
                        break;
                    case 2: //NO UPPER Nibble
                        comboBox_TagType.SelectedIndex = 1; //SingleFlag UID
                        break;
                    case 1: //NO UPPER Nibble
                        comboBox_TagType.SelectedIndex = 2; //SingleFlag SN
                        break;
                    case 0x81:
                        comboBox_TagType.SelectedIndex = 3; //InitalGen1 UID
                        break;
                    case 0x10:
                        comboBox_TagType.SelectedIndex = 4; //Gen1 UID
                        break;
                    case 0x41:
                        comboBox_TagType.SelectedIndex = 5; //Gen1 SN
                        break;
                }
            }
        }

        private void comboBox_TagType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        /// <summary>
        /// Get all configured option flag parameters for ISO15693 SetOptionFlag
        /// <para>If not able to cast param type byte[] </para>
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            var b = new List<byte>();

            try
            {
                // With nothing selected (index -1) or an index above 5, no byte is added and an
                // empty array is returned.
                switch (comboBox_TagType.SelectedIndex)
                {
                    case 0:
                        b.Add(0x0);
                        break;
                    case 1:
                        // These are the inverse of the constructor's mapping; a change to one
                        // needs the same change in the other.
                        b.Add(0x2);
                        break;
                    case 2:
                        b.Add(0x1);
                        break;
                    case 3:
                        b.Add(0x81);
                        break;
                    case 4:
                        b.Add(0x10);
                        break;
                    case 5:
                        b.Add(0x41);
                        break;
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
