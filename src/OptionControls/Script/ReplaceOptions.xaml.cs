/*
 * Edits the option bytes of a replace step. Radio buttons pick delete or one of five add sources
 * (internal, external, stack, W1, W2), and up-down boxes give count, source offset, destination
 * offset and length. GetOptionsBytes packs the controls into bytes, and the byte-array constructor
 * unpacks the same layout back into them. Each handler adjusts dependent controls, redraws a
 * preview that copies bytes from a sample or the entered external data into a fixed sample
 * destination, and raises OptionParameterChanged with freshly packed bytes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace landeVel.CustomControls.OptionControls.Script
{
	/// <summary>
	/// Interaction logic for ReplaceOptions.xaml
	/// </summary>
	public partial class ReplaceOptions
	{
		/// <summary>
		/// Raised with the result of GetOptionsBytes after an edit; the argument is null when
		/// packing fails.
		/// </summary>
		public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

		#region Constructor :

		public ReplaceOptions()
		{
			this.InitializeComponent();

			radioButton_Add.Checked += this.radioButton_Checked;
			radioButton_Delete.Checked += this.radioButton_Checked;
			radioButton_ExtData.Checked += this.radioButton_Checked;
			radioButton_IntData.Checked += this.radioButton_Checked;
			radioButton_Stack.Checked += this.radioButton_Checked;
			radioButton_W1.Checked += this.radioButton_Checked;
			radioButton_W2.Checked += this.radioButton_Checked;

			// Fills the preview once so it shows the sample before anything is edited.
			this.UpdateExampleTextBox();
		}

		/// <summary>
		/// Reads [1] count, [2] mode, [3] source offset, [4] source length, [5] destination offset
		/// and [6] destination length, then, for mode 1, the external data. A null array keeps the
		/// defaults of the parameterless constructor.
		/// </summary>
		public ReplaceOptions(byte[] _optionBytes)
			: this()
		{
			if (_optionBytes != null)
			{
				if (_optionBytes.Length < 3)
					throw new Exception("Not enough bytes!");

				// Modes that carry offsets need the full seven-byte header. Mode 3 (delete) and
				// unknown modes pass with three bytes, and unknown modes then leave the mode
				// radios at their defaults.
				switch (_optionBytes[2])
				{
					//Internal data.
					case 0:
					//External data, within the Action.
					case 1:
					//Stack data.
					case 2:
					//W1.
					case 4:
					//W2.
					case 5:
						if (_optionBytes.Length < 7)
							throw new Exception("Not enough bytes!");
						break;
					default:
						break;
				}

				// Setting controls here fires the same handlers as user edits, but no subscriber
				// can be attached while the constructor is still running.
				this.byteUpDown_Count.Value = _optionBytes[1];

				switch (_optionBytes[2])
				{
					case 0:
						this.radioButton_Add.IsChecked = true;
						this.radioButton_IntData.IsChecked = true;
						this.byteUpDown_sOffset.Value = _optionBytes[3];
						this.byteUpDown_dOffset.Value = _optionBytes[5];
						// The format stores the length twice, while this control has a single
						// length box, so differing values are rejected.
						if (_optionBytes[4] != _optionBytes[6])
						{
							throw new Exception("Source & Dest length are not the same!!. Try V < 1.1.5");
						}
						this.byteUpDown_Length.Value = _optionBytes[4];
						break;
					case 1:
						this.radioButton_Add.IsChecked = true;
						this.radioButton_ExtData.IsChecked = true;
						this.byteUpDown_sOffset.Value = _optionBytes[3];
						this.byteUpDown_dOffset.Value = _optionBytes[5];
						if (_optionBytes[4] != _optionBytes[6])
						{
							throw new Exception("Source & Dest length are not the same!!. Try V < 1.1.5");
						}
						this.byteUpDown_Length.Value = _optionBytes[4];
						List<byte> datas = new List<byte>();
						datas.AddRange(_optionBytes);
						// Drops the seven header bytes; for example, a 10-byte array leaves 3
						// external bytes, which are shown as hex separated by spaces.
						datas.RemoveRange(0, 7);
						this.textBox_ExtData.Text = microsensys.DevTools.Converter.HEXString.FromByteArray(datas.ToArray(), " ");
						break;
					case 2:
						this.radioButton_Add.IsChecked = true;
						this.radioButton_Stack.IsChecked = true;
						this.byteUpDown_sOffset.Value = _optionBytes[3];
						this.byteUpDown_dOffset.Value = _optionBytes[5];

						if (_optionBytes[4] != _optionBytes[6])
						{
							throw new Exception("Source & Dest length are not the same!!. Try V < 1.1.5");
						}
						this.byteUpDown_Length.Value = _optionBytes[4];
						break;
					case 3:
						this.radioButton_Delete.IsChecked = true;
						break;
					case 4:
						this.radioButton_Add.IsChecked = true;
						this.radioButton_W1.IsChecked = true;
						this.byteUpDown_sOffset.Value = _optionBytes[3];
						this.byteUpDown_dOffset.Value = _optionBytes[5];

						if (_optionBytes[4] != _optionBytes[6])
						{
							throw new Exception("Source & Dest length are not the same!!. Try V < 1.1.5");
						}
						// W1 and W2 always load a length of 1, whatever byte 4 holds, matching the
						// locked length box in radioButton_Checked.
						this.byteUpDown_Length.Value = 1;
						break;
					case 5:
						this.radioButton_Add.IsChecked = true;
						this.radioButton_W2.IsChecked = true;
						this.byteUpDown_sOffset.Value = _optionBytes[3];
						this.byteUpDown_dOffset.Value = _optionBytes[5];

						if (_optionBytes[4] != _optionBytes[6])
						{
							throw new Exception("Source & Dest length are not the same!!. Try V < 1.1.5");
						}
						this.byteUpDown_Length.Value = 1;
						break;
					default:
						break;
				}
			}
		}

		#endregion Constructor.
		#region Methods :

		/// <summary>
		/// W1 and W2 lock the length at 1, and they count as external. So ExtData, W1 and W2 all
		/// lock the source offset at 0. A value is reset only when its box goes from enabled to
		/// disabled, so switching between W1 and W2 leaves the boxes untouched.
		/// </summary>
		private void radioButton_Checked(object _sender, RoutedEventArgs _e)
		{
			bool isWx = false;
			isWx = this.radioButton_W1.IsChecked.Value || this.radioButton_W2.IsChecked.Value;
			bool isExt = false;
			isExt = (this.radioButton_ExtData.IsChecked.Value) | isWx;

			if (isWx == true)
			{
				if (this.byteUpDown_Length.IsEnabled == true)
				{
					this.byteUpDown_Length.IsEnabled = false;
					this.byteUpDown_Length.Value = 1;
				}
			}
			else
			{
				if (this.byteUpDown_Length.IsEnabled == false)
					this.byteUpDown_Length.IsEnabled = true;
			}

			if (isExt == true)
			{
				if (this.byteUpDown_sOffset.IsEnabled == true)
				{
					this.byteUpDown_sOffset.IsEnabled = false;
					this.byteUpDown_sOffset.Value = 0;
				}
			}
			else
			{
				if (this.byteUpDown_sOffset.IsEnabled == false)
					this.byteUpDown_sOffset.IsEnabled = true;
			}

			this.UpdateExampleTextBox();

			if (this.OptionParameterChanged != null)
			{
				this.OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}

		private void byteUpDown_ValueChanged(object _sender, RoutedPropertyChangedEventArgs<object> _e)
		{
			this.UpdateExampleTextBox();
			if (this.OptionParameterChanged != null)
			{
				this.OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}

		private void textBox_ExtData_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			try
			{
				// Keeps the length box equal to the number of parsed external bytes; for example,
				// three parsed bytes set the length to 3. Text that fails to parse leaves the
				// boxes unchanged, but the preview and the event still run.
				byte[] b = microsensys.DevTools.Converter.HEXString.ToByteArray(textBox_ExtData.Text);
				if (this.byteUpDown_Length.Value.Value != b.Length)
				{
					this.byteUpDown_Length.Value = (byte)b.Length;
				}

				if (this.byteUpDown_sOffset.Value.Value != 0)
				{
					//We chose external data so it should be 0 automatically.
					this.byteUpDown_sOffset.Value = 0;
				}
			}
			catch (Exception)
			{

			}
			this.UpdateExampleTextBox();
			if (this.OptionParameterChanged != null)
			{
				this.OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}

		/// <summary>
		/// Packs [0] 0x00, [1] count and [2] mode. Delete stops there with three bytes. Other modes
		/// add source offset, length, destination offset and length again, and ExtData then appends
		/// the parsed hex bytes. Any exception, such as an empty up-down Value or unparsable hex,
		/// returns null instead of a partial array.
		/// </summary>
		public byte[] GetOptionsBytes()
		{
			List<byte> returnBytes = new List<byte>();
			try
			{
				returnBytes.Add(0x00);
				returnBytes.Add(this.byteUpDown_Count.Value.Value);
				if (this.radioButton_Delete.IsChecked.Value == true)
				{
					returnBytes.Add(0x03);
				}
				else
				{
					if (this.radioButton_IntData.IsChecked.Value == true)
					{
						returnBytes.Add(0x00);
					}
					if (this.radioButton_ExtData.IsChecked.Value == true)
					{
						returnBytes.Add(0x01);
					}
					if (this.radioButton_Stack.IsChecked.Value == true)
					{
						returnBytes.Add(0x02);
					}
					if (this.radioButton_W1.IsChecked.Value == true)
					{
						returnBytes.Add(0x04);
					}
					if (this.radioButton_W2.IsChecked.Value == true)
					{
						returnBytes.Add(0x05);
					}

					returnBytes.Add(this.byteUpDown_sOffset.Value.Value);
					returnBytes.Add(this.byteUpDown_Length.Value.Value);
					returnBytes.Add(this.byteUpDown_dOffset.Value.Value);
					// Length is written into both the source-length and destination-length slots,
					// which the constructor requires to be equal.
					returnBytes.Add(this.byteUpDown_Length.Value.Value);
					if (this.radioButton_ExtData.IsChecked.Value == true)
					{
						returnBytes.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(this.textBox_ExtData.Text));
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
			return returnBytes.ToArray();
		}

		/// <summary>
		/// Fixed sample source and destination used only by the preview. The destination text is
		/// both printed and parsed as the buffer being overwritten.
		/// </summary>
		private const string mExampleSource = "AABBCCDDEEFF010203";
		private const string mExampleDest = "01 10 05 11 22 33 44 55 B8 18";
		private void UpdateExampleTextBox()
		{
			try
			{
				List<byte> sourceBytes = new List<byte>();
				// The null checks cover handlers that fire before every named control is assigned.
				// With ExtData checked, the entered text replaces the sample as the preview
				// source.
				if (this.radioButton_ExtData != null && this.radioButton_ExtData.IsChecked.Value == true)
				{
					this.textBox_Example.Text = "Ex. Source = 0x" + this.textBox_ExtData.Text + "\n   Dest = 01 10 05 11 22 33 44 55 B8 18\n";
					sourceBytes.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(this.textBox_ExtData.Text));
				}
				else
				{
					if (this.textBox_Example != null)
						this.textBox_Example.Text = "Ex. Source = 0x" + mExampleSource + "\n   Dest = 01 10 05 11 22 33 44 55 B8 18\n";
					sourceBytes.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(mExampleSource));
				}

				List<byte> destBytes = new List<byte>();
				destBytes.AddRange(microsensys.DevTools.Converter.HEXString.ToByteArray(mExampleDest));

				int sourceOffset = this.byteUpDown_sOffset.Value.Value;
				int destOffset = this.byteUpDown_dOffset.Value.Value;
				// Copies Length bytes from the source offset to the destination offset; for
				// example, offsets 2 and 0 with length 3 overwrite destination bytes 0–2 with
				// source bytes 2–4. Once either index runs past its buffer, the remaining
				// iterations do nothing, because the offsets stop advancing.
				for (int i = 0; i < this.byteUpDown_Length.Value.Value; i++)
				{
					if (destOffset >= destBytes.Count || sourceOffset >= sourceBytes.Count)
						continue;
					destBytes[destOffset] = sourceBytes[sourceOffset];
					sourceOffset++;
					destOffset++;
				}
				// Appends the modified destination below the unmodified one, so the text shows
				// before and after.
				if (this.textBox_Example != null)
					this.textBox_Example.Text += "\n" + microsensys.DevTools.Converter.HEXString.FromByteArray(destBytes.ToArray(), " ");
			}
			catch (Exception)
			{
			}
		}

		#endregion Methods.
	}
}
