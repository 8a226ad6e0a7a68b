/*
 * Edits a UHF sensor option block held as a byte array. The constructor decodes an existing block
 * into the radio buttons, check box and EPC text box, and GetOptionsBytes encodes the current UI
 * state back into the same layout. That layout is a 0x01 lead byte, a three-character ASCII
 * command ("000", "ZZZ" or "MD0"), a zero byte and an activate flag byte, followed for "MD0" by
 * optional EPC bytes. Every watched control change re-encodes the block and raises
 * OptionParameterChanged with the result, which is null when encoding fails.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using microsensys.DevTools.Converter;

#endregion

namespace landeVel.CustomControls.OptionControls.UHF
{
    /// <summary>
    /// Interaction logic for GetSensorUhfOptions.xaml
    /// </summary>
    public partial class GetSensorUhfOptions : UserControl
    {
        #region LOCAL MEMBERS

        /// <summary>
        /// Raised with freshly encoded bytes after a watched control changes; the payload is null
        /// whenever GetOptionsBytes cannot encode the current state.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        #endregion

        #region CTOR

        public GetSensorUhfOptions()
        {
            InitializeComponent();

            this.radioButton_Finden.Checked += new RoutedEventHandler(radioButton_Checked);
            this.radioButton_Lesen.Checked += new RoutedEventHandler(radioButton_Checked);
            this.radioButton_Close.Checked += new RoutedEventHandler(radioButton_Checked);
            this.comboBox_Telid.SelectionChanged += new SelectionChangedEventHandler(comboBox_Telid_SelectionChanged);
            // The check box wires both Checked and Unchecked, so clearing the activate flag also
            // re-encodes; the radio buttons wire only Checked.
            this.checkBox_ActivateEnable.Checked += new RoutedEventHandler(checkBox_ActivateEnable_Checked);
            this.checkBox_ActivateEnable.Unchecked += new RoutedEventHandler(checkBox_ActivateEnable_Checked);
            this.textBox_SelectedEpc.TextChanged += new TextChangedEventHandler(textBox_SelectedEpc_TextChanged);

        }

        /// <summary>
        /// A null array leaves the default UI. All validation runs before any control is set, so a
        /// rejected block throws with the controls untouched. No event fires while the controls are
        /// set here, because nothing can have subscribed yet during construction.
        /// </summary>
        public GetSensorUhfOptions(byte[] _optionBytes)
            : this()
        {
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 6)
                    throw new ArgumentException("Not enough bytes!");

                if (_optionBytes[0] != 0x01)
                    throw new ArgumentException("Std Param not supported");

                if (_optionBytes[4] != 0)
                    throw new ArgumentException("First Parameter byte should be 0x00");

                switch (_optionBytes[5])
                {
                    case 0x00:
                    case 0x01:
                        break;

                    default:
                        throw new ArgumentException("Second Parameter byte value not supported");
                }

                List<byte> opts = new List<byte>();
                opts.AddRange(_optionBytes);
                // Dropping the lead byte shifts the indices: opts[0..2] is the command, opts[3] is
                // the zero byte, and opts[4] is the activate flag already checked to be 0x00 or
                // 0x01.
                opts.RemoveAt(0);

                string command = ASCII.FromByteArray(opts.GetRange(0, 3).ToArray());

                switch (command)
                {
                    case "000":
                        this.radioButton_Finden.IsChecked = true;
                        break;

                    case "ZZZ":
                        this.radioButton_Close.IsChecked = true;
                        break;

                    case "MD0":
                        this.radioButton_Lesen.IsChecked = true;
                        this.checkBox_ActivateEnable.IsChecked = opts[4] == 0x01;
                        // Example: 01 4D 44 30 00 01 AA BB gives command "MD0" and a checked box,
                        // and the two trailing bytes AA BB become hex text in the EPC box.
                        if (opts.Count > 5)
                        {
                            opts.RemoveRange(0, 5);
                            this.textBox_SelectedEpc.Text = HEXString.FromByteArray(opts.ToArray(), " ");
                        }
                        break;

                    default:
                        // "000" and "ZZZ" ignore any trailing bytes; any other command is
                        // rejected.
                        throw new ArgumentException("Type not supported");

                }
            }
        }

        #endregion

        #region Event Handler
        void textBox_SelectedEpc_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        void comboBox_Telid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        void checkBox_ActivateEnable_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OptionParameterChanged != null)
                this.OptionParameterChanged(this, this.GetOptionsBytes());
        }

        /// <summary>
        /// Returns null when Lesen is chosen with a Telid index other than 0 (including -1 for no
        /// selection), or when anything inside throws, such as EPC text that HEXString cannot
        /// parse.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> opts = new List<byte>();
            try
            {
                opts.Add(0x01);
                if (this.radioButton_Finden.IsChecked.Value)
                {
                    opts.AddRange(ASCII.ToByteArray("000"));
                    // Find and Close add a zero byte and a zero flag so their block has the
                    // six-byte header that the constructor requires.
                    opts.AddRange(new byte[] { 0x00, 0x00 });
                }

                if (this.radioButton_Close.IsChecked.Value)
                {
                    opts.AddRange(ASCII.ToByteArray("ZZZ"));
                    opts.AddRange(new byte[] { 0x00, 0x00 });
                }

                if (this.radioButton_Lesen.IsChecked.Value)
                {
                    if (this.comboBox_Telid.SelectedIndex == 0)
                    {
                        opts.AddRange(ASCII.ToByteArray("MD0"));
                    }
                    else
                    {
                        return null;   
                    }
                    opts.Add(0x00);
                    if (this.checkBox_ActivateEnable.IsChecked.Value)
                        opts.Add(0x01);
                    else
                        opts.Add(0x00);


                    // The EPC bytes are appended raw after the header, matching the constructor,
                    // which reads every byte past the sixth as EPC.
                    if (this.textBox_SelectedEpc.Text.Length > 0)
                    {
                        opts.AddRange(HEXString.ToByteArray(this.textBox_SelectedEpc.Text));
                    }
                }

                return opts.ToArray();
            }
            catch
            {
            }

            return null;
        }

        #endregion
    }
}
