/*
 * Edits a write-MPC option as a byte array whose byte 1 selects the type: Open (0), Data (1),
 * Close (2) or Data2 (3). The byte constructor validates the array for its type, then fills the
 * matching controls; GetOptionsBytes builds the array back in the same layout. Checking a type
 * radio button enables or disables the data fields that type uses, and each handled change
 * rebuilds the array and passes it, or null on failure, to OptionParameterChanged subscribers. Hex
 * text boxes hold single bytes, and the command name is ASCII after a length byte.
 */
using microsensys.DevTools.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace landeVel.CustomControls.OptionControls.Script
{
  /// <summary>
  /// Interaktionslogik für WriteMPCOptions.xaml
  /// </summary>
  public partial class WriteMPCOptions : UserControl
  {
    public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

    public WriteMPCOptions() : base()
    {
      InitializeComponent();

      // The data fields start disabled because the start type, Open, uses none of them;
      // radioButton_Checked enables them only for the two data types.
      this.border_Data.IsEnabled = false;

      this.radioButton_Open.Checked += new RoutedEventHandler(radioButton_Checked);
      this.radioButton_Data.Checked += new RoutedEventHandler(radioButton_Checked);
      this.radioButton_Data2.Checked += new RoutedEventHandler(radioButton_Checked);
      this.radioButton_Close.Checked += new RoutedEventHandler(radioButton_Checked);
    }

    /// <summary>
    /// Null leaves the default state. Byte 0 is never checked; the first switch only validates, so
    /// controls change only once the whole array passes.
    /// </summary>
    public WriteMPCOptions(byte[] _optionBytes) : this()
    {
      if (_optionBytes != null)
      {
        if(_optionBytes.Length < 2)
        {
          throw (new ArgumentException("Not enough bytes!"));
        }
        switch (_optionBytes[1])
        {
          // Open needs byte 2, the dataset type; Close needs nothing beyond byte 1.
          case 0x00: if (_optionBytes.Length < 3) { throw (new ArgumentException("Not enough bytes!")); } break;
          // Data layout: byte 2 format, byte 3 source index (0 or 1), byte 4 status, byte 5 name
          // length, name from byte 6 on.
          case 0x01:
            {
              if (_optionBytes.Length < 6) { throw (new ArgumentException("Not enough bytes!")); }
              if (_optionBytes[3] > 1)
              {
                throw (new ArgumentException("Source not supported"));
              }
            }
            break;
          case 0x02: break;
          // Data2 layout: byte 2 format, byte 3 source, byte 4 From, byte 5 Length, byte 6 status,
          // byte 7 name length, name from byte 8 on.
          case 0x03:
            {
              if (_optionBytes.Length < 8) { throw (new ArgumentException("Not enough bytes!")); }
              if (_optionBytes[3] > 1)
              {
                throw (new ArgumentException("Source not supported"));
              }
            }
            break;
          default: throw (new ArgumentException("Type not supported"));
        }

        // Checking a radio button here fires radioButton_Checked, which sets the enabled state of
        // the data fields before they are filled.
        switch (_optionBytes[1])
        {
          case 0x00:
            {
              this.radioButton_Open.IsChecked = true;
              this.byteUpDown_DatasetType.Value = _optionBytes[2];
            }
            break;
          case 0x01:
            {
              this.radioButton_Data.IsChecked = true;
              this.radioButton_Data.IsEnabled = true;
              this.textBox_Format.Text = HEXString.FromByteArray(new byte[] { _optionBytes[2] });
              this.comboBox_Source.SelectedIndex = _optionBytes[3];
              this.textBox_Status.Text = HEXString.FromByteArray(new byte[] { _optionBytes[4] });
              List<byte> temp = new List<byte>();
              temp.AddRange(_optionBytes);
              // The name is every byte after the six-byte header; the stored length at index 5 is
              // not read, so trailing bytes become part of the name. Data2 below does the same
              // after eight bytes.
              temp.RemoveRange(0, 6);
              this.textBox_CMDName.Text = ASCII.FromByteArray(temp.ToArray());
            }
            break;
          case 0x02:
            {
              this.radioButton_Close.IsChecked = true;
            }
            break;
          case 0x03:
            {
              this.radioButton_Data2.IsChecked = true;
              this.textBox_Format.Text = HEXString.FromByteArray(new byte[] { _optionBytes[2] });
              this.comboBox_Source.SelectedIndex = _optionBytes[3];
              this.byteUpDown_From.Value = _optionBytes[4];
              this.byteUpDown_Length.Value = _optionBytes[5];
              this.textBox_Status.Text = HEXString.FromByteArray(new byte[] { _optionBytes[6] });
              List<byte> temp = new List<byte>();
              temp.AddRange(_optionBytes);
              temp.RemoveRange(0, 8);
              this.textBox_CMDName.Text = ASCII.FromByteArray(temp.ToArray());
            }
            break;
        }
      }
    }

    /// <summary>
    /// Appends a zero byte 0, then the block of each checked type in the order Open, Data, Data2,
    /// Close. Example: Data with a three-character name gives 6 header bytes plus 3 name bytes, 9
    /// in all; Close gives {0x00, 0x02}.
    /// </summary>
    public byte[] GetOptionsBytes()
    {
      List<byte> ret = new List<byte>();

      try
      {
        ret.Add(0x00);

        if (this.radioButton_Open.IsChecked.Value)
        {
          ret.Add(0x00);
          ret.Add(this.byteUpDown_DatasetType.Value.Value);
        }
        if (this.radioButton_Data.IsChecked.Value)
        {
          ret.Add(0x01);
          ret.Add(HEXString.ToByte(this.textBox_Format.Text));
          ret.Add((byte)this.comboBox_Source.SelectedIndex);
          ret.Add(HEXString.ToByte(this.textBox_Status.Text));
          var cmdName = ASCII.ToByteArray(this.textBox_CMDName.Text);
          // The cast keeps only the low byte in the default unchecked context, so a 300-byte name
          // is recorded as 44.
          ret.Add((byte)cmdName.Length);
          ret.AddRange(cmdName);
        }
        if (this.radioButton_Data2.IsChecked.Value)
        {
          ret.Add(0x03);
          ret.Add(HEXString.ToByte(this.textBox_Format.Text));
          ret.Add((byte)this.comboBox_Source.SelectedIndex);
          ret.Add(this.byteUpDown_From.Value.Value);
          ret.Add(this.byteUpDown_Length.Value.Value);
          ret.Add(HEXString.ToByte(this.textBox_Status.Text));
          var cmdName = ASCII.ToByteArray(this.textBox_CMDName.Text);
          ret.Add((byte)cmdName.Length);
          ret.AddRange(cmdName);
        }
        if (this.radioButton_Close.IsChecked.Value)
        {
          ret.Add(0x02);
        }
      }
      catch
      {
        // An exception from a conversion or an empty nullable value yields null rather than a
        // partial array.
        return null;
      }

      return ret.ToArray();
    }

    /// <summary>
    /// Data and Data2 enable the data border, but only Data2 enables From and Length, which Data
    /// does not encode; Open and Close disable the border. Each property is set only when it
    /// differs.
    /// </summary>
    private void radioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (sender as RadioButton == this.radioButton_Data || sender as RadioButton == this.radioButton_Data2)
      {
        if (!this.border_Data.IsEnabled)
        {
          this.border_Data.IsEnabled = true;
        }

        if (sender as RadioButton == this.radioButton_Data)
        {
          if (this.byteUpDown_From.IsEnabled)
          {
            this.byteUpDown_From.IsEnabled = false;
          }
          if (this.byteUpDown_Length.IsEnabled)
          {
            this.byteUpDown_Length.IsEnabled = false;
          }
        }
        else
        {
          if (!this.byteUpDown_From.IsEnabled)
          {
            this.byteUpDown_From.IsEnabled = true;
          }
          if (!this.byteUpDown_Length.IsEnabled)
          {
            this.byteUpDown_Length.IsEnabled = true;
          }
        }
      }
      else
      {
        if (this.border_Data.IsEnabled)
        {
          this.border_Data.IsEnabled = false;
        }
      }

      // Notifying after the enabled states change gives subscribers the array for the newly
      // checked type.
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    /// <summary>
    /// The remaining handlers only rebuild the array and notify subscribers, if any.
    /// </summary>
    private void byteUpDown_DatasetType_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    private void textBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    private void comboBox_Source_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

  }
}
