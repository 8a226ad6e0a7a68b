/*
 * Edits up to four menu entries, each a text name paired with a byte target, and converts them to
 * and from a byte block. The block is 0x00, then the entry count, then for each entry its target
 * byte, its name bytes and a 0x00 terminator. The byte constructor fills the controls from such a
 * block, and every edit of a target or name raises OptionParameterChanged with the block rebuilt
 * by GetOptionsBytes. Entries unlock in order, each only once the one before has text.
 * IncrementPointers and DecrementPointers shift the targets when lines are inserted or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;
using microsensys.DevTools.Converter;

namespace landeVel.CustomControls.OptionControls.Script
{
    /// <summary>
    /// Interaction logic for MenuOptions.xaml
    /// </summary>
    public partial class MenuOptions : UserControl
    {
        /// <summary>
        /// Raised with the current block, or with null if the block could not be built.
        /// </summary>
        public event OptionParameter.OptionParameterChangedEventHandler OptionParameterChanged;

        public MenuOptions()
        {
            InitializeComponent();
        }

        public MenuOptions(byte[] _optionBytes)
            : this()
        {
            // A null array leaves the controls at their XAML defaults, and an array shorter than
            // two bytes is rejected.
            if (_optionBytes != null)
            {
                if (_optionBytes.Length < 2)
                {
                    throw new Exception("Not enough bytes!");
                }

                // Works on a copy so entries can be consumed from the front: each block below
                // removes what it read, so optionBytes[0] is always the next unread byte.
                List<byte> optionBytes = new List<byte>();
                optionBytes.AddRange(_optionBytes);
                optionBytes.RemoveAt(0); // delete 0x00
                byte numberOfBranches = optionBytes[0];
                optionBytes.RemoveAt(0); // delete number of branches
                int index = 0;
                // Entries are read while bytes remain, up to four, rather than by the count byte.
                // Example: 0x00, 1, 7, name bytes, 0x00 sets target 7 and the first name, then
                // leaves the list empty, so entries 2 to 4 are untouched.
                if (optionBytes.Count > 0)
                {
                    byteUpDown_EntryBranch1.Value = optionBytes[0];
                    optionBytes.RemoveAt(0); // delete branch1 value
                    // The name runs up to the next 0x00, and removing index + 1 bytes also drops
                    // that terminator.
                    index = optionBytes.IndexOf(0);
                    textBox_Entry1.Text = ASCII.FromByteArray(optionBytes.GetRange(0, index).ToArray());
                    optionBytes.RemoveRange(0, index + 1); // delete branch1 name
                }
                if (optionBytes.Count > 0)
                {
                    byteUpDown_EntryBranch2.Value = optionBytes[0];
                    optionBytes.RemoveAt(0); // delete branch2 value
                    index = optionBytes.IndexOf(0);
                    textBox_Entry2.Text = ASCII.FromByteArray(optionBytes.GetRange(0, index).ToArray());
                    optionBytes.RemoveRange(0, index + 1); // delete branch2 name
                }
                if (optionBytes.Count > 0)
                {
                    byteUpDown_EntryBranch3.Value = optionBytes[0];
                    optionBytes.RemoveAt(0); // delete branch3 value
                    index = optionBytes.IndexOf(0);
                    textBox_Entry3.Text = ASCII.FromByteArray(optionBytes.GetRange(0, index).ToArray());
                    optionBytes.RemoveRange(0, index + 1); // delete branch3 name
                }
                if (optionBytes.Count > 0)
                {
                    byteUpDown_EntryBranch4.Value = optionBytes[0];
                    optionBytes.RemoveAt(0); // delete branch4 value
                    index = optionBytes.IndexOf(0);
                    // The fourth entry's bytes are not removed, since nothing is read after it.
                    textBox_Entry4.Text = ASCII.FromByteArray(optionBytes.GetRange(0, index).ToArray());
                }
            }
        }

        private void byteUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while the XAML is still loading, before all four boxes are
            // assigned.
            if (textBox_Entry1 == null || textBox_Entry2 == null || textBox_Entry3 == null || textBox_Entry4 == null)
                return;

            // activate next level
            if (textBox_Entry1.Text.Length > 0)
            {
                label_Entry2.IsEnabled = true;
                textBox_Entry2.IsEnabled = true;
                label_Operation2.IsEnabled = true;
                byteUpDown_EntryBranch2.IsEnabled = true;
            }
            else
            {
                // Clearing later boxes keeps the entries contiguous. Because the checks below run
                // in order within this call, emptying entry 1 clears entry 2, then entries 3 and
                // 4, in the same pass.
                textBox_Entry2.Text = "";
                label_Entry2.IsEnabled = false;
                textBox_Entry2.IsEnabled = false;
                label_Operation2.IsEnabled = false;
                byteUpDown_EntryBranch2.IsEnabled = false;
            }
            if (textBox_Entry2.Text.Length > 0)
            {
                label_Entry3.IsEnabled = true;
                textBox_Entry3.IsEnabled = true;
                label_Operation3.IsEnabled = true;
                byteUpDown_EntryBranch3.IsEnabled = true;
            }
            else
            {
                textBox_Entry3.Text = "";
                label_Entry3.IsEnabled = false;
                textBox_Entry3.IsEnabled = false;
                label_Operation3.IsEnabled = false;
                byteUpDown_EntryBranch3.IsEnabled = false;
            }
            if (textBox_Entry3.Text.Length > 0)
            {
                label_Entry4.IsEnabled = true;
                textBox_Entry4.IsEnabled = true;
                label_Operation4.IsEnabled = true;
                byteUpDown_EntryBranch4.IsEnabled = true;
            }
            else
            {
                textBox_Entry4.Text = "";
                label_Entry4.IsEnabled = false;
                textBox_Entry4.IsEnabled = false;
                label_Operation4.IsEnabled = false;
                byteUpDown_EntryBranch4.IsEnabled = false;
            }

            // Sent after the enable state is updated, so the block reflects any boxes just
            // cleared.
            if (OptionParameterChanged != null)
            {
                OptionParameterChanged(this, GetOptionsBytes());
            }
        }

        /// <summary>
        /// Builds the block from non-empty entries only. Example: entry 1 with target 5 and entry 2
        /// with target 9, both named, gives 0x00, 2, 5, name bytes, 0x00, 9, name bytes, 0x00. A
        /// null target Value makes .Value throw, and the catch turns that into a null result.
        /// </summary>
        public byte[] GetOptionsBytes()
        {
            List<byte> optionBytes = new List<byte>();
            try
            {
                optionBytes.Add(0x00);
                byte numberOfBranches = 0;
                if (textBox_Entry1.Text.Length > 0)
                {
                    ++numberOfBranches;
                    optionBytes.Add(byteUpDown_EntryBranch1.Value.Value);
                    optionBytes.AddRange(ASCII.ToByteArray(textBox_Entry1.Text));
                    optionBytes.Add(0x00);
                }
                if (textBox_Entry2.Text.Length > 0)
                {
                    ++numberOfBranches;
                    optionBytes.Add(byteUpDown_EntryBranch2.Value.Value);
                    optionBytes.AddRange(ASCII.ToByteArray(textBox_Entry2.Text));
                    optionBytes.Add(0x00);
                }
                if (textBox_Entry3.Text.Length > 0)
                {
                    ++numberOfBranches;
                    optionBytes.Add(byteUpDown_EntryBranch3.Value.Value);
                    optionBytes.AddRange(ASCII.ToByteArray(textBox_Entry3.Text));
                    optionBytes.Add(0x00);
                }
                if (textBox_Entry4.Text.Length > 0)
                {
                    ++numberOfBranches;
                    optionBytes.Add(byteUpDown_EntryBranch4.Value.Value);
                    optionBytes.AddRange(ASCII.ToByteArray(textBox_Entry4.Text));
                    optionBytes.Add(0x00);
                }
                // The count is known only after all four entries are checked, so it is inserted
                // after the leading 0x00 at the end.
                optionBytes.Insert(1, numberOfBranches);
            }
            catch
            {
                return null;
            }
            return optionBytes.ToArray();
        }

        /// <summary>
        /// Moves each target at or after the insert point up by one, unless that would pass
        /// Maximum. Example: insert point 3 with targets 2 and 5 leaves 2 unchanged and turns 5
        /// into 6. A null Value compares false, so that target is left unchanged.
        /// </summary>
        public void IncrementPointers(int _currentInsertPoint)
        {
            if (byteUpDown_EntryBranch1.Value >= _currentInsertPoint && byteUpDown_EntryBranch1.Value + 1 <= byteUpDown_EntryBranch1.Maximum)
                byteUpDown_EntryBranch1.Value++;
            if (byteUpDown_EntryBranch2.Value >= _currentInsertPoint && byteUpDown_EntryBranch2.Value + 1 <= byteUpDown_EntryBranch2.Maximum)
                byteUpDown_EntryBranch2.Value++;
            if (byteUpDown_EntryBranch3.Value >= _currentInsertPoint && byteUpDown_EntryBranch3.Value + 1 <= byteUpDown_EntryBranch3.Maximum)
                byteUpDown_EntryBranch3.Value++;
            if (byteUpDown_EntryBranch4.Value >= _currentInsertPoint && byteUpDown_EntryBranch4.Value + 1 <= byteUpDown_EntryBranch4.Maximum)
                byteUpDown_EntryBranch4.Value++;
        }

        /// <summary>
        /// After a script line is removed, targets at or after it move up by one. A target is left
        /// unchanged if the move would make it point at _selfIndex, or if value - 1 would be
        /// below Minimum. With Minimum 0, a target of 1 becomes 0.
        /// </summary>
        public void DecrementPointers(int _currentDeletedPointer, int _selfIndex)
        {
            // A null Value makes every lifted comparison false, so that target is skipped.
            if (byteUpDown_EntryBranch1.Value >= _currentDeletedPointer && byteUpDown_EntryBranch1.Value - 1 != _selfIndex && byteUpDown_EntryBranch1.Value - 1 >= byteUpDown_EntryBranch1.Minimum)
                byteUpDown_EntryBranch1.Value--;
            if (byteUpDown_EntryBranch2.Value >= _currentDeletedPointer && byteUpDown_EntryBranch2.Value - 1 != _selfIndex && byteUpDown_EntryBranch2.Value - 1 >= byteUpDown_EntryBranch2.Minimum)
                byteUpDown_EntryBranch2.Value--;
            if (byteUpDown_EntryBranch3.Value >= _currentDeletedPointer && byteUpDown_EntryBranch3.Value - 1 != _selfIndex && byteUpDown_EntryBranch3.Value - 1 >= byteUpDown_EntryBranch3.Minimum)
                byteUpDown_EntryBranch3.Value--;
            if (byteUpDown_EntryBranch4.Value >= _currentDeletedPointer && byteUpDown_EntryBranch4.Value - 1 != _selfIndex && byteUpDown_EntryBranch4.Value - 1 >= byteUpDown_EntryBranch4.Minimum)
                byteUpDown_EntryBranch4.Value--;
        }
    }
}
