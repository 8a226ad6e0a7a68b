using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls
{
    // Delegates for communication between OptionParameter and its sub classes.
    public static class OptionParameter
    {
        /// <summary>
        /// The bool is true when input is in ASCII format and false otherwise.
        /// </summary>
        public delegate void InputFormatChangedEventHandler(Object sender, bool _inputASCII);
        /// <summary>
        /// Carries the option bytes as currently encoded by the sender.
        /// </summary>
        public delegate void OptionParameterChangedEventHandler(Object sender, Byte[] _optionBytes);
    }
}
