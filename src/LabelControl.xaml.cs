using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace landeVel.CustomControls
{
    /// <summary>
    /// Interaktionslogik für LabelControl.xaml
    /// </summary>
    public partial class LabelControl : UserControl
    {
        /// <summary>
        /// Carries the index of the command whose label was double-clicked.
        /// </summary>
        public delegate void LabelDoubleClickedEventHandler(Object sender, Int32 _index);
        public event LabelDoubleClickedEventHandler LabelDoubleClicked;

        /// <summary>
        /// Returns or sets the index of the command shown
        /// </summary>
        public Int32 Index
        {
            get { return Convert.ToInt32(label_Index.Text); }
            set { label_Index.Text = value.ToString(); }
        }
        /// <summary>
        /// Returns or sets the label of the command shown
        /// </summary>
        public String LabelText
        {
            get { return label_LabelText.Text; }
            set { label_LabelText.Text = value; }
        }

        public LabelControl()
        {
            InitializeComponent();
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LabelDoubleClicked != null)
                LabelDoubleClicked(this, Index);
        }
    }
}
