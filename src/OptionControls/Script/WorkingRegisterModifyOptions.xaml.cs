using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.Script
{
	/// <summary>
	/// Interaction logic for working register modify options.
	/// </summary>
	public partial class WorkingRegisterModifyOptions : UserControl
	{
		public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

		/// <summary>
		/// Constructor
		/// </summary>
		public WorkingRegisterModifyOptions()
		{
			this.InitializeComponent();

		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_optionBytes"></param>
		public WorkingRegisterModifyOptions(byte[] _optionBytes) : this()
		{
			if (_optionBytes != null)
			{
				//Wrong number of parameters
				if (_optionBytes.Length < 2)
				{
					throw new System.Exception("Not enough bytes!");
				}

				switch (_optionBytes.Length)
				{
					//4 bytes -> 2 parameter + initial value
					case 4:
						if (_optionBytes[1] > 0x01)
						{
							throw new ArgumentException("Operation not supported");
						}

						if (_optionBytes[2] > 0x01)
						{
							throw new ArgumentException("Source not supported");
						}
						break;
					
					//3 bytes -> 2 parameter, no initial value
					case 3:
						if (_optionBytes[1] > 0x01)
						{
							throw new ArgumentException("Operation not supported");
						}

						if (_optionBytes[2] > 0x01)
						{
							throw new ArgumentException("Source not supported");
						}
						break;

					//2 bytes -> only operation is defined, register is always w1
					case 2:
						if (_optionBytes[1] > 0x01)
						{
							throw new ArgumentException("Operation not supported");
						}
						break;

					// More than 4 bytes also lands here and is rejected, despite the message.
					default:
						throw new ArgumentException("Not enough bytes!");
				}

				switch (_optionBytes[1])
				{
					//Increment
					case 0x00:
						radioButton_Increment.IsChecked = true;
						break;

					//Decrement
					case 0x01:
						radioButton_Decrement.IsChecked = true;
						break;
				}

				switch (_optionBytes.Length)
				{
					// The 3-byte form has no value byte, so the step is shown as 1.
					case 3:
						switch (_optionBytes[2])
						{
							//W1
							case 0x00:
								radioButton_W1.IsChecked = true;
								break;

							//W2
							case 0x01:
								radioButton_W2.IsChecked = true;
								break;
						}

						byteUpDown_ModifyValue.Value = 0x01;
						break;

					case 4:
						switch (_optionBytes[2])
						{
							//W1
							case 0x00:
								radioButton_W1.IsChecked = true;
								break;

							//W2
							case 0x01:
								radioButton_W2.IsChecked = true;
								break;
						}

						byteUpDown_ModifyValue.Value = _optionBytes[3];
						break;

					// With 2 bytes the register is always W1 and the value keeps its XAML
					// default of 1.
					default:
						radioButton_W1.IsChecked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Writes the 4-byte form (command, operation, register, value) when one button in each
		/// group is checked. If a group has none checked, that byte is left out and the array is
		/// shorter. Returns null when the value box is empty, because Value.Value then throws.
		/// </summary>
		public byte[] GetOptionsBytes()
		{
			List<byte> optionByte = new List<byte>();

				try
				{
				
				//Command byte
				optionByte.Add(0x00);

				//Operation: Increment
				if (radioButton_Increment.IsChecked.Value)
				{
					optionByte.Add(0x00);
				}

				//Operation: Decrement
				if (radioButton_Decrement.IsChecked.Value)
				{
					optionByte.Add(0x01);
				}
				
				//Source: Working register w1
				if (radioButton_W1.IsChecked.Value)
				{
					optionByte.Add(0x00);
				}

				//Source: Working register w2
				if (radioButton_W2.IsChecked.Value)
				{
					optionByte.Add(0x01);
				}

				//Initialisation value
				optionByte.Add(byteUpDown_ModifyValue.Value.Value);
			}
				catch
				{
					return null;
				}
			
			return optionByte.ToArray();
		}

		private void radioButton_Checked(object sender, RoutedEventArgs e)
		{
			// Setting buttons inside the constructor raises Checked before anyone can subscribe,
			// so loading bytes reports no change.
			if (OptionParameterChanged != null)
			{
				// Listeners can receive null when the value box is empty.
				OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}

		private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (OptionParameterChanged != null)
			{
				OptionParameterChanged(this, this.GetOptionsBytes());
			}
		}
	}
}
