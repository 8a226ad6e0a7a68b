using System;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using landeVel.Checking;
using landeVel.CustomControls;
using landeVel.CustomControls.ButtonControls;
using landeVel.CustomControls.Repair;
using landeVel.XML;
using HEXString = microsensys.DevTools.Converter.HEXString;
using Serializer = microsensys.DevTools.Serializer.XML;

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
            label_Counter.Text = commandPanel.CounterString;
            if (_filename != null)
                OpenFile(_filename);
        }

        /// <summary>
        /// Replaces the command list with the commands of the .script file, in their order. A
        /// command whose frame is refused is told and left out.
        /// </summary>
        private void OpenFile(string _filename)
        {
            ScriptSave ss;
            if (!Serializer.LoadFromXML(_filename, out ss))
            {
                MessageBox.Show("Error loading " + _filename, "Open", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            commandPanel.SetInsertMode(false);
            commandPanel.Clear();
            foreach (CommandInfo cinf in ss.Commands.CommandList)
            {
                try
                {
                    CommandControl cmd = new CommandControl(HEXString.ToByteArray(cinf.BytesHEX), cinf.InputTextASCII);
                    cmd.Label = cinf.Label;
                    commandPanel.AddControl(cmd);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Command {0} ({1}): {2}", cinf.Index, cinf.BytesHEX, ex.Message), "Open", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            textBox_Name.Text = ss.Name;
            m_filename = _filename;
        }

        /// <summary>
        /// Checks the flow first: nothing is written when the check fails or the script is empty.
        /// A null file name asks for one.
        /// </summary>
        private void SaveFile(string _filename)
        {
            CommandControl[] controls = commandPanel.GetControls();
            try
            {
                if (!CheckerFunctions.CheckCommandList(controls))
                {
                    MessageBox.Show("The script is empty.", "Save", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Checking failed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (_filename == null)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Script files (*.script)|*.script";
                if (dlg.ShowDialog(this) != true)
                    return;
                _filename = dlg.FileName;
            }

            ScriptSave ss = ScriptSave.Create(textBox_Name.Text, controls.Select(c => (c.CommandBytes, c.CMDType, c.Label, c.InputTextASCII)));
            if (!Serializer.SaveToXML(_filename, ss))
            {
                MessageBox.Show("Error saving " + _filename, "Save", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            m_filename = _filename;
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

        private void button_Open_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Script files (*.script)|*.script";
            if (dlg.ShowDialog(this) == true)
                OpenFile(dlg.FileName);
        }

        private void button_Save_Click(object sender, RoutedEventArgs e)
        {
            SaveFile(m_filename);
        }

        private void button_SaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveFile(null);
        }

        /// <summary>
        /// Tells the result of the flow check, then shows the commands with their jumps.
        /// </summary>
        private void button_Check_Click(object sender, RoutedEventArgs e)
        {
            CommandControl[] controls = commandPanel.GetControls();
            try
            {
                if (CheckerFunctions.CheckCommandList(controls))
                    MessageBox.Show("No errors found.", "Check", MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    MessageBox.Show("The script is empty.", "Check", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Checking failed", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            try
            {
                new CheckWindow(CheckerFunctions.GetCheckList(controls)).Show();
            }
            catch (Exception ex)
            {
                // A jump command without a frame (its options not set yet) can't be drawn.
                MessageBox.Show(ex.Message, "Check", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens a damaged file in the repair window; after "Save and reload" a .script file is
        /// opened here.
        /// </summary>
        private void button_Repair_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Script files (*.script;*.xml;*.ini)|*.script;*.xml;*.ini";
            if (dlg.ShowDialog(this) != true)
                return;
            if (new RepairWindow(dlg.FileName).ShowDialog() == true && dlg.FileName.EndsWith(".script"))
                OpenFile(dlg.FileName);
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
            // A negative index would remove the commands without inserting them again.
            if (Int32.TryParse(textBox_MoveIndex.Text, out index) && index >= 0)
                commandPanel.MoveSelectedTo(index);
        }

        private void button_DeselectAll_Click(object sender, RoutedEventArgs e)
        {
            commandPanel.DeselectControls();
        }
    }
}
