/*
 * Edits a two-byte option block through two byte up-down controls and converts it both ways. The
 * byte-array constructor fills the controls, and GetOptionsBytes reads them back in the same
 * order. Each value change raises OptionParameterChanged with a fresh GetOptionsBytes result,
 * which may be null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.HF
{
    /// <summary>
    /// Interaction logic for iIDG_ReadBlockOptions.xaml
    /// </summary>
    public partial class iIDG_ReadBlockOptions : UserControl
    {
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        /// <summary>
        /// Create new iIDG_ReadBlockOptions Object
        /// </summary>
        public iIDG_ReadBlockOptions()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Create new iIDG_ReadBlockOptions Object - using the given Options-Bytes
        /// </summary>
        /// <param name="_optionBytes">Options-Bytes to add in this User Control</param>
        public iIDG_ReadBlockOptions(byte[] _optionBytes) : this()
        {
            // A null array keeps the control defaults. Only the first two bytes are read, and any
            // further bytes are ignored.
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 2)
                    throw new Exception("Not enough bytes!");
                else
                {
                    byteUpDown_Param.Value = _optionBytes[0];
                    byteUpDown_BlockNumber.Value = _optionBytes[1];
                }
            }
        }

        private void byteUpDown_Param_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Subscribers receive the whole rebuilt array, not just the value that changed.
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        private void byteUpDown_BlockNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
                OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// returns the Options-Bytes from User Control
        /// </summary>
        /// <returns>Bytearray</returns>
        public byte[] GetOptionsBytes()
        {
            List<byte> optionBytes = new List<byte>();

            try
            {
                // Value.Value throws when an up-down is empty, so the catch turns a blank field
                // into a null result instead of a partial array.
                optionBytes.Add(byteUpDown_Param.Value.Value);
                optionBytes.Add(byteUpDown_BlockNumber.Value.Value);
            }
            catch
            {
                return null;
            }
            return optionBytes.ToArray();
        }
    }
}
