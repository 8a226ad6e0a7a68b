using System;

namespace landeVel.CustomControls.ButtonControls
{
    // Delegate for communication between Buttons.
    public static class ButtonPressed
    {
        /// <summary>
        /// The int identifies the command linked to the pressed button.
        /// </summary>
        public delegate void ButtonPressedEventHandler(Object sender, int _cmdID);
    }
}
