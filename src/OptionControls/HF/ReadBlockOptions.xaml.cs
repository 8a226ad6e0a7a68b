/*
 * Edits a single block-number byte through an up-down control and encodes it as a one-byte option
 * array. Each change of the up-down re-encodes the value and passes it to OptionParameterChanged
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace landeVel.CustomControls.OptionControls.HF
{
    /// <summary>
    /// Interaction logic for ReadBlockOptions.xaml
    /// </summary>
    public partial class ReadBlockOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
        public ReadBlockOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the first byte is read; a null array leaves the up-down at its default.
        /// </summary>
        public ReadBlockOptions(byte[] _optionBytes)
            : this()
        {
            if (_optionBytes != null)
            {
                byteUpDown_BlockNumber.Value = _optionBytes[0];
            }
        }

        private void byteUpDown_BlockNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Handlers get the freshly encoded bytes, which are null when the up-down is empty.
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        public Byte[] GetOptionsBytes()
        {
            List<Byte> Bytes = new List<byte>();

            try
            {
                // Value is nullable; reading .Value when it holds nothing throws, and the catch
                // turns that into a null result.
                Bytes.Add(byteUpDown_BlockNumber.Value.Value);
            }
            catch
            {
                return null;
            }

            return Bytes.ToArray();
        }
    }
}
