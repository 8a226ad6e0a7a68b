/*
 * Lets the user pick a reader trigger source as a single byte and shows which input it corresponds
 * to. The bytes passed to the constructor seed the byteUpDown_Source control. Its ValueChanged
 * handler recolours the PW and Psolid labels, sets the IN1/IN2 radio buttons, and raises
 * OptionParameterChanged with the current option bytes. GetOptionsBytes packs the result as a
 * fixed 0x01 followed by the source byte, so a loaded array and a read-back array share the same
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls.Reader
{
    /// <summary>
    /// Interaction logic for GetTriggerOptions.xaml
    /// </summary>
    public partial class GetTriggerOptions : UserControl
    {
        #region Konstruktoren

        public GetTriggerOptions()
        {
            InitializeComponent();
            // Only the PW scan label starts highlighted and both Psolid labels start unlit, which
            // is the same state the ValueChanged switches produce for source 2.
            label_PW_Down.Background = System.Windows.Media.Brushes.Transparent;
            label_PW_Scan.Background = System.Windows.Media.Brushes.LightGreen;
            label_PW_Up.Background = System.Windows.Media.Brushes.Transparent;
            label_Psolid_OnOff.Background = System.Windows.Media.Brushes.Transparent;
            label_Psolid_Scan.Background = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Creates the options control and loads the trigger source from the given option bytes
        /// </summary>
        /// <param name="_optionBytes"></param>
        public GetTriggerOptions(byte[] _optionBytes) : this()
        {
            // A null array keeps the start source 2 from the XAML.
            if (_optionBytes != null)
            {
                // Only index 1 is read and index 0 is ignored, so {0x01, 0x00} selects source 0;
                // empty and one-byte arrays throw instead.
                if (_optionBytes.Length < 2)
                {
                    throw new Exception("Not enough bytes!");
                }
                else
                {
                    // When the value actually changes, this assignment runs
                    // byteUpDown_Source_ValueChanged, so the labels and radios update and
                    // OptionParameterChanged fires during construction.
                    this.byteUpDown_Source.Value = _optionBytes[1];
                }
            }
        }

        #endregion

        #region WPF-Events

        /// <summary>
        /// Keeps the label colours and radio buttons in step with the source byte, then reports the
        /// new option bytes to any subscriber.
        /// </summary>
        private void byteUpDown_Source_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Each block checks its controls for null because the handler can run while
            // InitializeComponent is still assigning the named elements.
            if (this.byteUpDown_Source != null && this.byteUpDown_Source.Value.HasValue)
            {
                #region Update of Buttons

                if (this.label_PW_Down != null && this.label_PW_Scan != null && this.label_PW_Up != null)
                {
                    // Source 0 lights PW Down, 1 lights PW Up, 2 lights PW Scan, and any other
                    // value clears all three.
                    switch (this.byteUpDown_Source.Value.Value)
                    {
                        case 0x00:
                            {
                                this.label_PW_Down.Background = System.Windows.Media.Brushes.LightGreen;
                                this.label_PW_Scan.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_PW_Up.Background = System.Windows.Media.Brushes.Transparent;
                                this.RadioButton_IN1.IsChecked = true;
                                break;
                            }
                        case 0x01:
                            {
                                this.label_PW_Down.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_PW_Scan.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_PW_Up.Background = System.Windows.Media.Brushes.LightGreen;
                                this.RadioButton_IN1.IsChecked = false;
                                break;
                            }
                        case 0x02:
                            {
                                this.label_PW_Down.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_PW_Scan.Background = System.Windows.Media.Brushes.LightGreen;
                                this.label_PW_Up.Background = System.Windows.Media.Brushes.Transparent;
                                break;
                            }
                        default:
                            {
                                this.label_PW_Down.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_PW_Scan.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_PW_Up.Background = System.Windows.Media.Brushes.Transparent;
                                break;
                            }
                    }
                }

                if (this.label_Psolid_OnOff != null && this.label_Psolid_Scan != null)
                {
                    // This is a separate mapping from the PW one: 0 lights Psolid On/Off, 1 lights
                    // Psolid Scan, and 2 or above lights neither.
                    switch (this.byteUpDown_Source.Value.Value)
                    {
                        case 0x00:
                            {
                                this.label_Psolid_OnOff.Background = System.Windows.Media.Brushes.LightGreen;
                                this.label_Psolid_Scan.Background = System.Windows.Media.Brushes.Transparent;
                                break;
                            }
                        case 0x01:
                            {
                                this.label_Psolid_OnOff.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_Psolid_Scan.Background = System.Windows.Media.Brushes.LightGreen;
                                break;
                            }
                        default:
                            {
                                this.label_Psolid_OnOff.Background = System.Windows.Media.Brushes.Transparent;
                                this.label_Psolid_Scan.Background = System.Windows.Media.Brushes.Transparent;
                                break;
                            }
                    }
                }

                // Checking one radio button unchecks the other only if they share a group, so the
                // default branch clears both explicitly; source 2 therefore leaves neither
                // checked.
                if (this.RadioButton_IN1 != null && this.RadioButton_IN2 != null)
                {
                    switch (this.byteUpDown_Source.Value.Value)
                    {
                        case 0x00:
                            {
                                this.RadioButton_IN1.IsChecked = true;
                                break;
                            }
                        case 0x01:
                            {
                                this.RadioButton_IN2.IsChecked = true;
                                break;
                            }
                        default:
                            {
                                this.RadioButton_IN1.IsChecked = false;
                                this.RadioButton_IN2.IsChecked = false;
                                break;
                            }
                    }
                }

                #endregion
            }

            // The event is raised even when the control has no value, in which case
            // GetOptionsBytes hands subscribers null.
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, this.GetOptionsBytes());
            }
        }

        #endregion

        #region Interactions

        /// <summary>
        /// Event for OptionParameterChanged. Fires when a ResultBytes change happens
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        /// <summary>
        /// Returns the Option Bytes that are set in the Option Window
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            // For example, source 1 yields {0x01, 0x01}, which the byte[] constructor can load
            // back.
            List<byte> results = new List<byte>();

            try
            {
                results.Add(0x01);
                results.Add(this.byteUpDown_Source.Value.Value);
            }
            catch
            {
                // Reading Value.Value on an empty control throws, so a missing source comes back
                // as null rather than a one-byte array.
                return null;
            }

            return results.ToArray();
        }

        #endregion
    }
}
