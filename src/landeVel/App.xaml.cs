/*
 * Builds and shows the main window at startup, handing it the command-line argument when exactly
 * one is given.
 */
using System.Windows;

namespace landeVel
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MainWindow window;
            if (e.Args.Length == 1)
            {
                window = new MainWindow(e.Args[0]);
            }
            else
            {
                 // Zero arguments, or more than one, both give null, so extra arguments are
                 // ignored.
                 window = new MainWindow(null);
            }
            window.Show();
           
        }
    }
}
