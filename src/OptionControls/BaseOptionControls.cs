/*
 * Base user control that declares a delegate for notifying option byte changes.
 */
namespace landeVel.CustomControls.OptionControls
{
    public class BaseOptionControls : System.Windows.Controls.UserControl
    {
        public delegate void OptionParameterChangedEventHandler(object sender, byte[] _optionBytes);
    }

}
