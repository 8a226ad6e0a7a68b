using System;
using System.Windows;
using landeVel.CustomControls;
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
            label_Counter.Text = commandPanel.CounterString;
        }

        /// <summary>
        /// Shared handler of the eight button panels; e.CommandID is the code of the pressed
        /// command, 0 for the free command.
        /// </summary>
        private void buttons_ButtonPressedEvent(object sender, ButtonPressedEventArgs e)
        {
            if (checkBox_InsertMode.IsChecked == true)
            {
                // The user picks the place with an insert button. NextCmdID is set here, because
                // SetInsertMode keeps the previous command for a code of 0 (the free command).
                commandPanel.NextCmdID = e.CommandID;
                commandPanel.SetInsertMode(true);
            }
            else
            {
                commandPanel.AddControl(new CommandControl(e.CommandID));
            }
        }

        private void commandPanel_CommandListChangedEvent(object sender, int _count, string _counterString)
        {
            label_Counter.Text = _counterString;
        }

        private void button_New_Click(object sender, RoutedEventArgs e)
        {
            commandPanel.SetInsertMode(false);
            commandPanel.Clear();
            textBox_Name.Clear();
            m_filename = null;
        }

        private void checkBox_InsertMode_Unchecked(object sender, RoutedEventArgs e)
        {
            commandPanel.SetInsertMode(false);
        }

        private void checkBox_AutoAddIfBr_Changed(object sender, RoutedEventArgs e)
        {
            commandPanel.AutoAddIfBr = checkBox_AutoAddIfBr.IsChecked == true;
        }

        private void button_DeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            commandPanel.DeleteSelected();
        }

        private void button_MoveSelected_Click(object sender, RoutedEventArgs e)
        {
            int index;
            // Like DeleteSelected, moving is left out while insert buttons stand in the list.
            if (!commandPanel.IsInsertModeEnabled && Int32.TryParse(textBox_MoveIndex.Text, out index))
                commandPanel.MoveSelectedTo(index);
        }

        private void button_DeselectAll_Click(object sender, RoutedEventArgs e)
        {
            commandPanel.DeselectControls();
        }
    }
}
