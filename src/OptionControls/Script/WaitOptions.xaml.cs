/*
 * Edits a wait time in a numeric control and converts it to and from three option bytes: a leading
 * command byte of zero, then the time divided by ten as a big-endian 16-bit value. Each value
 * change re-encodes the bytes and passes them out through OptionParameterChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.Script
{

	/// <summary>
	/// Interaction logic for wait options.
	/// </summary>
	public partial class WaitOptions : UserControl
	{
		public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

		/// <summary>
		/// Constructor
		/// </summary>
		public WaitOptions()
		{
			this.InitializeComponent();

		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_optionBytes"></param>
		public WaitOptions(byte[] _optionBytes) : this()
		{
			if (_optionBytes != null)
			{
				if (_optionBytes.Length != 3)
				{
					throw new ArgumentException("Not enough bytes!");
				}
				
				if (_optionBytes[1] == 0x00 && _optionBytes[2] == 0x00)
				{
					throw new ArgumentException("Wait 0 not supported");
				}

				// Worked example: bytes 0x01 and 0x2C give (256 + 44) * 10 = 3000.
				integerUpDown_WaitTime.Value = (_optionBytes[1]*256 + _optionBytes[2]) * 10;
				
			}
		}

		private void integerUpDown_WaitTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (OptionParameterChanged != null)
			{
				// Subscribers get a fresh encoding, which is null when encoding fails.
				OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}
		
		public byte[] GetOptionsBytes()
		{
			List<byte> optionByte = new List<byte>();

				try
				{
				
				//Command byte
				optionByte.Add(0x00);

				//Time MSB
				int waitTime = integerUpDown_WaitTime.Value.Value / 10;
				// Integer division drops the units digit, so 3005 is encoded as 300.
				optionByte.Add(Convert.ToByte((waitTime & 0xFF00) >> 8));

				//Time LSB
				optionByte.Add(Convert.ToByte(waitTime & 0x00FF));
			}
				catch
				{
					// An empty control value makes the nullable .Value throw, so null is returned
					// instead of bytes.
					return null;
				}
			
			return optionByte.ToArray();
		}
	}
}
