/*
 * A user control whose content is defined entirely in its markup, which InitializeComponent loads.
 */
using System.Windows;
using System.Windows.Controls;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.Repair
{
    public partial class HeaderCmdControl : UserControl
    {
        public HeaderCmdControl()
        {
            this.InitializeComponent();
        }
    }
}
