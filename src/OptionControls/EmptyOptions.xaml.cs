using System.Windows.Controls;

namespace landeVel.CustomControls.OptionControls
{
    /// <summary>
    /// Shown for commands with a fixed payload: there is nothing to edit.
    /// </summary>
    public partial class EmptyOptions : UserControl
    {
        public EmptyOptions()
        {
            InitializeComponent();
        }
    }
}
