using System.Windows;
using landeVel.CustomControls.ButtonControls;

namespace landeVel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The script file the window works on; null until one is opened or saved.
        /// </summary>
        private string m_filename;

        public MainWindow(string _filename)
        {
            InitializeComponent();
            m_filename = _filename;
        }

        /// <summary>
        /// Shared handler of the eight button panels; e.CommandID is the code of the pressed
        /// command, 0 for the free command.
        /// </summary>
        private void buttons_ButtonPressedEvent(object sender, ButtonPressedEventArgs e)
        {
        }
    }
}
