/*
 * Checks a hex command typed into a text box and lets the user ask for this control to be removed.
 * On each text change, the hex is parsed and its last two bytes are compared with a CRC16 of the
 * bytes before them. Then the first byte picks a length rule, and the result is shown in an error
 * label. The update button replaces the last two bytes with the computed CRC, and writing the new
 * text runs the check again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using microsensys.DevTools.Converter;
using System;
using System.Collections.Generic;

namespace landeVel.CustomControls.Repair
{
    public partial class CmdControl : UserControl
    {
        /// <summary>
        /// The close button raises this event with the control as its argument, and the subscriber
        /// does the actual removal.
        /// </summary>
        public delegate void RemoveCommandEventHandler(CmdControl sender);
        public event RemoveCommandEventHandler RemoveCommandEvent;

        public uint CmdType = 0;

        public CmdControl()
        {
            this.InitializeComponent();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveCommandEvent != null)
            { RemoveCommandEvent(this); }
        }

        private void textBox_CmdHex_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // TextChanged can fire while InitializeComponent is still loading the markup, before
            // the label field has been assigned.
            if (label_CmdHexError == null)
                return;

            try
            {
                List<byte> _CmdListByte = new List<byte>();

                _CmdListByte.AddRange(HEXString.ToByteArray((sender as TextBox).Text));
                // If the input is shorter than two bytes, GetRange throws and control passes to
                // the catch block.
                byte[] _cmdCrc = _CmdListByte.GetRange(_CmdListByte.Count - 2, 2).ToArray();
                byte[] _calculatedCRC = microsensys.DevTools.Checksum.GetCRC16(_CmdListByte.GetRange(0, _CmdListByte.Count - 2).ToArray());
                bool _crcIsWrong = false;

                if (_cmdCrc[0] != _calculatedCRC[0])
                    _crcIsWrong = true;

                if (_cmdCrc[1] != _calculatedCRC[1])
                    _crcIsWrong = true;

                // The CRC is checked before the length, so a mismatch hides any length error and
                // shows the expected CRC and the update button.
                if (_crcIsWrong)
                {
                    label_CmdHexError.Text = "CRC ERROR!: " + HEXString.FromByteArray(_calculatedCRC, " ");
                    label_CmdHexError.Background = Brushes.Tomato;
                    button_UpdateCRC.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    button_UpdateCRC.Visibility = Visibility.Hidden;
                }

                if (_CmdListByte.Count < 4)
                {
                    label_CmdHexError.Text = "Not enough bytes!";
                    label_CmdHexError.Background = Brushes.Tomato;
                    return;
                }

                switch (_CmdListByte[0])
                {
                    case 1:

                        // Byte 2 holds the length, so 03 there requires 8 bytes in total; the
                        // message shows Count - 5, the value byte 2 would need.
                        if (_CmdListByte.Count != _CmdListByte[2] + 5)
                        {
                            label_CmdHexError.Text = string.Format("Prot 3000: Length error! Should be {0:X2}", _CmdListByte.Count - 5);
                            label_CmdHexError.Background = Brushes.Tomato;
                            return;
                        }
                        break;

                    case 2:

                        // Bytes 2 and 3 form a big-endian length, so 00 05 requires 9 bytes in
                        // total.
                        if (_CmdListByte.Count != (_CmdListByte[2] * 256) + _CmdListByte[3] + 4)
                        {
                            label_CmdHexError.Text = string.Format("Prot v4: Length error! Should be {0:X4}", _CmdListByte.Count - 4);
                            label_CmdHexError.Background = Brushes.Tomato;
                            return;
                        }
                        break;

                    default:
                        label_CmdHexError.Text = "Protocol unknown";
                        label_CmdHexError.Background = Brushes.Tomato;
                        return;
                }

                label_CmdHexError.Text = "";
                label_CmdHexError.Background = Brushes.Transparent;
            }
            catch
            {
                // The background keeps the colour that the last completed check set.
                label_CmdHexError.Text = "Could not convert & check!";
            }
        }

        private void button_UpdateCRC_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<byte> _CmdListByte = new List<byte>();
                _CmdListByte.AddRange(HEXString.ToByteArray(this.textBox_CmdHex.Text));
                // Drops the old last two bytes and appends the recomputed CRC; setting Text raises
                // TextChanged, which checks the command again. Errors are ignored and leave the
                // text unchanged.
                _CmdListByte.RemoveRange(_CmdListByte.Count - 2, 2);
                byte[] _crc = microsensys.DevTools.Checksum.GetCRC16(_CmdListByte.ToArray());
                _CmdListByte.AddRange(_crc);
                this.textBox_CmdHex.Text = HEXString.FromByteArray(_CmdListByte.ToArray(), " ");
            }
            catch { }
        }
    }
}
