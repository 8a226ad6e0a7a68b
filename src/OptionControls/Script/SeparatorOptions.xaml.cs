/*
 * Edits the option bytes of a separator step: source and destination radio pairs, an interval and
 * an ASCII separator string. GetOptionsBytes packs these as [0] 0, [1] 0, [2] source, [3]
 * destination, [4] interval and [5] separator length, followed by the separator bytes, and the
 * byte-array constructor reads the same layout back. Interval and separator edits redraw a preview
 * that inserts the separator into the example text every interval characters. Every edit raises
 * OptionParameterChanged with freshly packed bytes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace landeVel.CustomControls.OptionControls.Script
{
	/// <summary>
	/// Interaction logic for SeparatorOptions.xaml
	/// </summary>
	public partial class SeparatorOptions
	{
		public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

		#region Constructor :

		public SeparatorOptions()
		{
			this.InitializeComponent();

			// Starts the preview equal to the example, the same result UpdateSimulateSeparator
			// gives for an empty separator.
			this.textBox_Result.Text = this.textBox_Example.Text;

			this.radioButton_Dest_Int.Checked += this.radioButton_Checked;
			this.radioButton_Dest_Stack.Checked += this.radioButton_Checked;
			this.radioButton_Source_Int.Checked += this.radioButton_Checked;
			this.radioButton_Source_Stack.Checked += this.radioButton_Checked;
		}

		public SeparatorOptions(byte[] _optionBytes)
			: this()
		{
			if (_optionBytes != null)
			{
				if (_optionBytes.Length < 6)
					throw new Exception("Not enough bytes!");

				// Only a byte 1 of 0 is accepted, and source and destination must each be 0
				// (internal) or 1 (stack). Other values throw before any control is changed.
				if (_optionBytes[1] != 0)
					throw new Exception("Not implemented!");

				if (_optionBytes[2] > 1)
					throw new ArgumentException("Source not implemented");

				if (_optionBytes[3] > 1)
					throw new ArgumentException("Destination not implemented");

				switch (_optionBytes[2])
				{
					case 0:
						this.radioButton_Source_Int.IsChecked = true;
						this.radioButton_Source_Stack.IsChecked = !this.radioButton_Source_Int.IsChecked.Value;
						break;
					case 1:
						this.radioButton_Source_Int.IsChecked = false;
						this.radioButton_Source_Stack.IsChecked = !this.radioButton_Source_Int.IsChecked.Value;
						break;
					default:
						throw new ArgumentException("Source not implemented");
				}

				switch (_optionBytes[3])
				{
					case 0:
						this.radioButton_Dest_Int.IsChecked = true;
						this.radioButton_Dest_Stack.IsChecked = !this.radioButton_Dest_Int.IsChecked.Value;
						break;
					case 1:
						this.radioButton_Dest_Int.IsChecked = false;
						this.radioButton_Dest_Stack.IsChecked = !this.radioButton_Dest_Int.IsChecked.Value;
						break;
					default:
						throw new ArgumentException("Destination not implemented");
				}
				this.byteUpDown_Interval.Value = _optionBytes[4];

				// Byte 5, the stored separator length, is not read; every byte after the sixth
				// becomes the separator text.
				List<byte> datas = new List<byte>();
				datas.AddRange(_optionBytes);
				datas.RemoveRange(0, 6); //to remove from the list (byte array) first 6 bytes
				this.textBox_Separator.Text = microsensys.DevTools.Converter.ASCII.FromByteArray(datas.ToArray());
			}
		}

		#endregion Constructor.

		#region Methods :

		private void byteUpDown_ValueChanged(object _sender, RoutedPropertyChangedEventArgs<object> _e)
		{
			this.UpdateSimulateSeparator();

			if (this.OptionParameterChanged != null)
			{
				this.OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}

		/// <summary>
		/// Source and destination do not affect the preview, so only the event is raised.
		/// </summary>
		private void radioButton_Checked(object _sender, RoutedEventArgs _e)
		{
			if (this.OptionParameterChanged != null)
			{
				this.OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}


		private void textBox_Separator_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			this.UpdateSimulateSeparator();

			if (this.OptionParameterChanged != null)
			{
				this.OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}

		public byte[] GetOptionsBytes()
		{
			List<byte> returnBytes = new List<byte>();
			try
			{
				returnBytes.Add(0x00);
				returnBytes.Add(0x00);
				if (this.radioButton_Source_Int.IsChecked.Value == true)
				{
					returnBytes.Add(0x00);
				}
				else
				{
					returnBytes.Add(0x01);
				}
				if (this.radioButton_Dest_Int.IsChecked.Value == true)
				{
					returnBytes.Add(0x00);
				}
				else
				{
					returnBytes.Add(0x01);
				}
				returnBytes.Add(this.byteUpDown_Interval.Value.Value);
				// The length byte holds the count of converted bytes. A null conversion is written
				// as length 0 with no separator bytes.
				byte[] tmp = microsensys.DevTools.Converter.ASCII.ToByteArray(this.textBox_Separator.Text);
				if (tmp != null)
				{
					returnBytes.Add((byte)tmp.Length);
					returnBytes.AddRange(tmp);
				}
				else
				{
					//no separator value => size == 0
					returnBytes.Add(0x00);
				}
			}
			catch (Exception)
			{
				return null;
			}

			//There was a bug with only use of this separator option.
			if (returnBytes.Count < 6)
			{
				returnBytes.Clear();
				returnBytes.Add(0x00);
				returnBytes.Add(0x00);
				returnBytes.Add(0x00);
				returnBytes.Add(0x00);
				returnBytes.Add(0x00);
				returnBytes.Add(0x00);
			}

			return returnBytes.ToArray();
		}

		/// <summary>
		/// These checks cover calls made before the named controls are assigned.
		/// </summary>
		private void UpdateSimulateSeparator()
		{
			if (this.textBox_Example == null)
				return;
			if (this.textBox_Result == null)
				return;

			// An empty separator or an interval of 0 or none shows the example unchanged; interval
			// 0 would otherwise divide by zero.
			if (this.textBox_Separator.Text.Length > 0 && this.byteUpDown_Interval.Value > 0)
			{
				string workingString = this.textBox_Example.Text;

				int stringLength = workingString.Length;
				List<int> indexes = new List<int>();
				// Collects every multiple of the interval below the text length, so no separator
				// is added at the start or end; for example, "ABCDEF" with interval 2 gives
				// positions 2 and 4.
				for (int i = 1; i < stringLength; i++)
				{
					if (i % this.byteUpDown_Interval.Value.Value == 0)
					{
						indexes.Add(i);
					}
				}

				// Inserts from the last position backwards, so earlier insertions don't shift
				// positions still to come; "ABCDEF" with "-" becomes "AB-CD-EF".
				for (int i = indexes.Count - 1; i >= 0; i--)
				{
					workingString = workingString.Insert(indexes[i], this.textBox_Separator.Text);
				}
				this.textBox_Result.Text = workingString;
			}
			else
			{
				this.textBox_Result.Text = this.textBox_Example.Text;
			}
		}

		#endregion Methods.
	}
}
