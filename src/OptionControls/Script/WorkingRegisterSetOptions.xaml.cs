/*
 * Edits a working-register set option as a byte array and keeps it in step with the controls. The
 * byte constructor validates an array by its length, then moves its fields into the radio buttons,
 * up-down boxes and combo box; GetOptionsBytes reads them back into a new array. Each handled
 * control change rebuilds the array and passes it to OptionParameterChanged subscribers. The array
 * holds either a direct value or a load from a source index at a pointer, followed by a
 * destination of W1 or W2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace landeVel.CustomControls.OptionControls.Script
{
  /// <summary>
  /// Interaktionslogik für WorkingRegisterSetOptions.xaml
  /// </summary>
  public partial class WorkingRegisterSetOptions : UserControl
  {
    /// <summary>
    /// Raised with the rebuilt array, which is null when GetOptionsBytes fails; loading in the byte
    /// constructor raises nothing because no handler can be attached before construction ends.
    /// </summary>
    public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

    public WorkingRegisterSetOptions() : base()
    {
      InitializeComponent();
      
      this.radioButton_Load.Checked += new RoutedEventHandler(radioButton_Checked);
      this.radioButton_Value.Checked += new RoutedEventHandler(radioButton_Checked);
    }

    /// <summary>
    /// Null gives the default control state. Byte 0 is never checked, and only the length picks the
    /// form: 2 or 3 bytes are a value form with byte 1 as the value, 4 or 5 bytes a load form, any
    /// other length throws.
    /// </summary>
    public WorkingRegisterSetOptions(byte[] _optionBytes) : this()
    {
      if (_optionBytes != null)
      {
        if (_optionBytes.Length < 2)
        {
          throw (new ArgumentException("Not enough bytes!"));
        }

        switch (_optionBytes.Length)
        {
          case 2:
            break;
          case 3:
            {
              if (_optionBytes[2] > 1)
              {
                throw (new ArgumentException("Destination not supported"));
              }
            }
            break;
          // Load form: byte 1 must be zero, byte 2 is the source index (0 or 1), byte 3 the
          // pointer and byte 4, when present, the destination.
          case 4:
            {
              if (_optionBytes[1] != 0x00)
              {
                throw (new ArgumentException("Type not supported"));
              }
              if (_optionBytes[2] > 1)
              {
                throw (new ArgumentException("Source not supported"));
              }
            }
            break;
          case 5: 
            {
              if (_optionBytes[1] != 0x00)
              {
                throw (new ArgumentException("Type not supported"));
              }
              if (_optionBytes[2] > 1)
              {
                throw (new ArgumentException("Source not supported"));
              }
              if(_optionBytes[4] > 1)
              {
                throw (new ArgumentException("Destination not supported"));
              }
            }
            break;
          default:
            {
              throw (new ArgumentException("Not enough bytes!"));
            }
        }

        // Validation has already passed here. Example: {0x00, 0x00, 0x01, 0x10, 0x01} selects
        // Load, source index 1, pointer 0x10 and W2.
        switch (_optionBytes.Length)
        {
          case 2:
            {
              this.radioButton_Value.IsChecked = true;
              this.byteUpDown_Value.Value = _optionBytes[1];
              this.radioButton_W1.IsChecked = true;
            }
            break;
          case 3:
            {
              this.radioButton_Value.IsChecked = true;
              this.byteUpDown_Value.Value = _optionBytes[1];
              switch (_optionBytes[2])
              {
                case 0x00: this.radioButton_W1.IsChecked = true; break;
                case 0x01: this.radioButton_W2.IsChecked = true; break;
              }
            }
            break;
          // Four bytes carry no destination, so the W1/W2 choice is left as it is.
          case 4:
            {
              if(_optionBytes[1] == 0x00)
              { 
                this.radioButton_Load.IsChecked = true;
                this.comboBox_LoadSource.SelectedIndex = _optionBytes[2];
                this.byteUpDown_Pointer.Value = _optionBytes[3];
              }
            }
            break;
          case 5:
            {
              if (_optionBytes[1] == 0x00)
              {
                this.radioButton_Load.IsChecked = true;
                this.comboBox_LoadSource.SelectedIndex = _optionBytes[2];
                this.byteUpDown_Pointer.Value = _optionBytes[3];
                switch (_optionBytes[4])
                {
                  case 0x00: this.radioButton_W1.IsChecked = true; break;
                  case 0x01: this.radioButton_W2.IsChecked = true; break;
                }
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// All three handlers do the same: rebuild the array and notify subscribers, if any.
    /// </summary>
    private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    private void radioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    private void comboBox_LoadSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.OptionParameterChanged != null)
      {
        this.OptionParameterChanged(this, this.GetOptionsBytes());
      }
    }

    /// <summary>
    /// With one form and one destination checked, a value form yields 3 bytes and a load form 5, so
    /// the 2- and 4-byte inputs the constructor accepts come back one byte longer.
    /// </summary>
    public byte[] GetOptionsBytes()
    {
      List<byte> ret = new List<byte>();

      try
      {
        ret.Add(0x00);

        if (this.radioButton_Value.IsChecked.Value)
        {
          ret.Add(this.byteUpDown_Value.Value.Value);
        }

        if (this.radioButton_Load.IsChecked.Value)
        {
          ret.Add(0x00);
          // In the default unchecked context a missing selection, index -1, becomes 0xFF.
          ret.Add((byte)this.comboBox_LoadSource.SelectedIndex);
          ret.Add(this.byteUpDown_Pointer.Value.Value);
        }

        if (this.radioButton_W1.IsChecked.Value)
        {
          ret.Add(0x00);
        }
        if (this.radioButton_W2.IsChecked.Value)
        {
          ret.Add(0x01);
        }

      }
      catch
      {
        // Any exception while reading, such as an up-down box with no value, gives null instead of
        // a partial array.
        return null;
      }

      return ret.ToArray();
    }

  }
}
