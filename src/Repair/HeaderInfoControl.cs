/*
 * A user control whose markup, loaded in its constructor, defines all of it.
 */
using System.Windows.Controls;

namespace landeVel.CustomControls.Repair
{
    public partial class HeaderInfoControl : UserControl
    {
        public HeaderInfoControl()
        {
            this.InitializeComponent();
        }
    }
}
