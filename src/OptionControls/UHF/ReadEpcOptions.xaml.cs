using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.UHF
{
    /// <summary>
    /// Interaktionslogik für ReadEpcOptions.xaml
    /// </summary>
    public partial class ReadEpcOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public ReadEpcOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Layout as in the other UHF commands: the type byte 0x01, then any EPC bytes. Null leaves
        /// the defaults; an empty array throws.
        /// </summary>
        public ReadEpcOptions(byte[] _optionBytes) : this()
        {
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 1)
                    throw new Exception("Not enough bytes!");

                List<byte> EPCtag = new List<byte>();
                EPCtag.AddRange(_optionBytes);
                EPCtag.RemoveAt(0);
                if (EPCtag.Count > 0)
                {
                    this.textBox_EPC.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(EPCtag.ToArray(), " ");
                }
            }
        }

        private void textBox_EPC_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
        }

        public byte[] GetOptionsBytes()
        {
            List<byte> options = new List<byte>();
            options.Add(0x01);  //Options alway start with a "Type" byte

            string sTempEPCtagsHEX = textBox_EPC.Text.Replace(" ", "");
            // An odd-length EPC is left out while the user is typing, as in ReadWordsOptions.
            if (sTempEPCtagsHEX.Length % 2 == 0)
            {
                try
                {
                    options.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(sTempEPCtagsHEX));
                }
                catch
                {
                    // A malformed EPC gives no options, rather than options for any tag.
                    return null;
                }
            }
            return options.ToArray();
        }
    }
}
