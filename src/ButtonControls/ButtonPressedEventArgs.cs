/*
 * Carries the command identifier that a button control reports when one of its buttons is clicked,
 * or 0 by default.
 */
using System;

namespace landeVel.CustomControls.ButtonControls
{
    public class ButtonPressedEventArgs : EventArgs
    {
        public uint CommandID;

        public ButtonPressedEventArgs()
        {
            CommandID = 0;
        }

        public ButtonPressedEventArgs(uint _value)
        {
            CommandID = _value;
        }
    }
}
