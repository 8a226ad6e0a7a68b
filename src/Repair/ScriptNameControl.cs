using System.Windows.Controls;

namespace landeVel.CustomControls.Repair
{
    public partial class ScriptNameControl : UserControl
    {
        /// <summary>
        /// Only lays out the name, its hex bytes and the conversion error field.
        /// </summary>
        public ScriptNameControl()
        {
            this.InitializeComponent();
        }
    }
}
