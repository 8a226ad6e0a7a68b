using System;
using System.Windows;
using System.Windows.Controls;

namespace landeVel.CustomControls
{
    /// <summary>
    /// Interaktionslogik für InsertButton.xaml
    /// </summary>
    public partial class InsertButton : UserControl
    {
        /// <summary>
        /// The owning CommandPanel inserts its next command at the place of the pressed button.
        /// </summary>
        public delegate void InsertButtonPressedEventHandler(Object sender);
        public event InsertButtonPressedEventHandler InsertButtonPressed;

        public InsertButton()
        {
            InitializeComponent();
        }

        private void button_Insert_Click(object sender, RoutedEventArgs e)
        {
            if (InsertButtonPressed != null)
                InsertButtonPressed(this);
        }
    }
}
