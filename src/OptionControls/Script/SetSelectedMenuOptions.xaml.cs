/*
 * Edits a single menu index byte and converts it to and from a two-byte block: 0x00 followed by
 * the index. Each change of the value raises OptionParameterChanged with the rebuilt block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;

namespace landeVel.CustomControls.OptionControls.Script
{
    public partial class SetSelectedMenuOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        public SetSelectedMenuOptions()
        {
            InitializeComponent();
        }

        public SetSelectedMenuOptions(byte[] _optionBytes)
            : this()
        {
            if (_optionBytes != null)
            {
                // A null array leaves the XAML default; an array shorter than two bytes is
                // rejected.
                if (_optionBytes.Length < 2)
                {
                    throw new Exception("Not enough bytes!");
                }

                // Only the second byte is read, and any bytes after it are ignored.
                byteUpDown_MenuIndex.Value = _optionBytes[1];
            }
        }

        private void byteUpDown_MenuIndex_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// Returns null when the index Value is null, since .Value then throws inside the try.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> optionBytes = new List<byte>();
            try
            {
                optionBytes.Add(0x00);
                optionBytes.Add(byteUpDown_MenuIndex.Value.Value);
            }
            catch
            {
                return null;
            }
            return optionBytes.ToArray();
        }
    }
}
