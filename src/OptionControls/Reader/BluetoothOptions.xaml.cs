/*
 * A WPF control that reads and writes a two-byte Bluetooth option, where the first byte selects
 * status mode (0x00) or information mode (0x01) and the second byte holds the chosen value. The
 * byte-array constructor sets the radio buttons and combo boxes from existing bytes. When the user
 * changes a selection, the handlers rebuild the bytes through GetOptionsBytes and pass them to
 * OptionParameterChanged.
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
	public partial class BluetoothOptions : UserControl
	{
		#region Constructors
		public BluetoothOptions()
		{
			// Until bytes choose information mode, the information combo starts disabled and the
			// hint text starts hidden.
			InitializeComponent();

			ComboBox_Information.IsEnabled = false;
			TextBlock_Info.Visibility = System.Windows.Visibility.Collapsed;
		}

		public BluetoothOptions(byte[] _optionBytes) : this()
		{
			// A null array keeps the defaults, and bytes after the second are ignored.
			if (_optionBytes != null)
			{
				if (_optionBytes.Length < 2) throw new Exception("Not enough bytes!");

				// A first byte other than 0x00 or 0x01 leaves the control in its default state.
				switch (_optionBytes[0])
				{
					case 0x00:
						ComboBox_State.IsEnabled = true;
						RadioButton_Status.IsChecked = true;
						// Any non-zero second byte becomes index 1, so 0x05 is written back out as
						// 0x01.
						if (_optionBytes[1] == 0x00) ComboBox_State.SelectedIndex = 0;
						else ComboBox_State.SelectedIndex = 1;
						break;
					case 0x01:
						RadioButton_Info.IsChecked = true;
						ComboBox_Information.IsEnabled = true;
						if (_optionBytes[1] == 0x00) ComboBox_Information.SelectedIndex = 0;
						else if (_optionBytes[1] == 0x01) ComboBox_Information.SelectedIndex = 1;
						else if (_optionBytes[1] == 0x02) ComboBox_Information.SelectedIndex = 2;
						else if (_optionBytes[1] == 0x10)
						{
							// Index 3 stands for the value 0x10, and only that choice shows the
							// hint text.
							ComboBox_Information.SelectedIndex = 3;

							if (TextBlock_Info.Visibility != System.Windows.Visibility.Visible)
								TextBlock_Info.Visibility = System.Windows.Visibility.Visible;
						}
						else
						{
							// Unknown information values fall back to index 0, which encodes as
							// 0x00.
							ComboBox_Information.SelectedIndex = 0;
						}
						break;
				}
			}
		}
		#endregion

		#region Events
		public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;
		#endregion

		#region Event handling
		private void radioButton_Checked(object sender, RoutedEventArgs e)
		{
			// The combo boxes are enabled or disabled only when a subscriber is attached.
			if (OptionParameterChanged != null)
			{
				if ((e.Source as RadioButton).Name == RadioButton_Info.Name)
				{
					if (ComboBox_Information != null) ComboBox_Information.IsEnabled = true;
					if (ComboBox_State != null) ComboBox_State.IsEnabled = false;
				}
				else if ((e.Source as RadioButton).Name == RadioButton_Status.Name)
				{
					if (ComboBox_State != null) ComboBox_State.IsEnabled = true;
					if (ComboBox_Information != null) ComboBox_Information.IsEnabled = false;
				}

				OptionParameterChanged(this, GetOptionsBytes());
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Status mode gives {0x00, index}, and information mode gives {0x01, code}, where index 3
		/// becomes 0x10, so index 3 yields {0x01, 0x10}. An information index outside 0 to 3 adds
		/// no second byte.
		/// </summary>
		public byte[] GetOptionsBytes()
		{
			List<byte> list = new List<byte>();
			try
			{
				if (RadioButton_Status.IsChecked.GetValueOrDefault())
				{
					list.Add(0x00);
					list.Add((byte)ComboBox_State.SelectedIndex);
				}
				else
				{
					list.Add(0x01);
					switch (ComboBox_Information.SelectedIndex)
					{
						case 0:
						case 1:
						case 2:
							list.Add((byte)ComboBox_Information.SelectedIndex);
							break;
						case 3:
							list.Add(0x10);
							break;
					}
				}				
			}
			catch
			{
				// An exception returns null rather than a partly built array.
				return null;
			}

			return list.ToArray();
		}
		#endregion

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (OptionParameterChanged != null)
			{
				// The event fires before the hint visibility is updated, and the visibility
				// changes only when a subscriber exists.
				OptionParameterChanged(this, GetOptionsBytes());

				if ((e.Source as ComboBox).Name == ComboBox_Information.Name)
				{
					if ((e.Source as ComboBox).SelectedIndex == 3)
					{
						TextBlock_Info.Visibility = System.Windows.Visibility.Visible;
					}
					else TextBlock_Info.Visibility = System.Windows.Visibility.Collapsed;
				}
			}
		}
	}
}
