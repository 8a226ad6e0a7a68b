/*
 * A WPF control that edits an I2C send/receive option: a 0x01 lead byte, a bit-mask byte typed as
 * hex, then a payload typed as ASCII or hex text. The byte-array constructor fills the text boxes
 * from existing bytes. Text edits and format switches rebuild the bytes through GetOptionsBytes
 * and raise OptionParameterChanged, and a format switch also raises InputFormatChanged with
 * whether ASCII is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Reader
{
	public partial class I2CSendReceiveOptions : UserControl
	{
		#region Constructors
		public I2CSendReceiveOptions()
		{
			InitializeComponent();

			// Both format radios share one handler, so switching in either direction updates the
			// casing and raises the events.
			radio_ASCII.Checked += new RoutedEventHandler(radio_Format_Checked);
			radio_HEX.Checked += new RoutedEventHandler(radio_Format_Checked);
		}

		public I2CSendReceiveOptions(byte[] _optionBytes, bool _inputTextASCII = false) : this()
		{
			// When reading, the first byte is ignored, the second becomes the mask text, and the
			// payload is shown as ASCII or as space-separated hex, depending on _inputTextASCII.
			if (_optionBytes != null)
			{
				if (_optionBytes.Length < 2) throw new Exception("Not enough bytes!");

				textBox_BitMask.Text = HEXString.FromByte(_optionBytes[1]);

				List<byte> dataList = new List<byte>();
				dataList.AddRange(_optionBytes);
				// Removes the two header bytes so that only the payload remains.
				dataList.RemoveRange(0, 2);

				// With only the two header bytes the format radio keeps its start state.
				if (dataList.Count > 0)
				{
					if (_inputTextASCII)
					{
						radio_ASCII.IsChecked = true;
						textBox_Data.Text = ASCII.FromByteArray(dataList.ToArray());
					}
					else
					{
						radio_HEX.IsChecked = true;
						textBox_Data.Text = HEXString.FromByteArray(dataList.ToArray(), " ");
					}
				}
			}
		}
		#endregion

		#region Events
		public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
		#endregion

		#region Event handling
		private void textBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (OptionParameterChanged != null)
			{
				OptionParameterChanged(this, GetOptionsBytes());
			}
		}

		private void radio_Format_Checked(object sender, RoutedEventArgs e)
		{
			if (radio_HEX != null)
			{
				// Hex input is forced to uppercase, and ASCII input keeps normal casing.
				if (radio_HEX.IsChecked.Value)
				{
					if (textBox_Data != null) textBox_Data.CharacterCasing = CharacterCasing.Upper;
				}
				else
				{
					if (textBox_Data != null) textBox_Data.CharacterCasing = CharacterCasing.Normal;
				}
			}

			// OptionParameterChanged is always raised before InputFormatChanged.
			if (OptionParameterChanged != null) OptionParameterChanged(this, GetOptionsBytes());
			if (radio_ASCII != null)
			{
				if (radio_ASCII.IsChecked.HasValue && InputFormatChanged != null)
				{
					InputFormatChanged(this, radio_ASCII.IsChecked.Value);
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The result is {0x01, mask, payload...}. A mask or payload that fails to parse returns
		/// null, and a payload left unset adds nothing after the mask.
		/// </summary>
		public byte[] GetOptionsBytes()
		{
			List<byte> byteList = new List<byte>();
			try
			{
				byteList.Add(0x01);

				byteList.Add(HEXString.ToByte(textBox_BitMask.Text));

				byte[] dataBytes = null;
				if (radio_HEX.IsChecked.Value)
				{
					dataBytes = HEXString.ToByteArray(textBox_Data.Text);
				}
				if (radio_ASCII.IsChecked.Value)
				{
					dataBytes = ASCII.ToByteArray(textBox_Data.Text);
				}

				if (dataBytes != null) byteList.AddRange(dataBytes);
			}
			catch
			{
				return null;
			}

			return byteList.ToArray();
		}
		#endregion

		#region Events
		public event OptionParameter.InputFormatChangedEventHandler InputFormatChanged;
		#endregion

	}
}
