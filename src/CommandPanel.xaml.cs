/*
 * Keeps an ordered list of CommandControl rows in rootPanel, capped at Constants.MaxCommands, and
 * a parallel column of LabelControl entries in stackPanel_Labels whose text is bound to each
 * command's label box. Adding, inserting and removing renumber every Index and call
 * IncrementPointers or DecrementPointers on each command so their targets follow the shift; moves
 * are a removal followed by an insert. Insert mode puts an InsertButton before each command and
 * one at the end, and pressing a button leaves that mode and inserts a new command with NextCmdID
 * at that position, optionally followed by an IfBranch. CommandListChangedEvent reports the new
 * count after add, insert, remove and clear, and the scroll helpers restore the view after insert
 * mode is toggled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.IO;
using System.Media;
using System.Windows.Threading;
using microsensys;
using microsensys.DevTools;

namespace landeVel.CustomControls
{
    /// <summary>
    /// Interaktionslogik für CommandPanel.xaml
    /// </summary>
    public partial class CommandPanel : UserControl
    {
        /// <summary>
        /// Row heights are read from throwaway instances; Scroll assumes every command row and
        /// every InsertButton has exactly these heights.
        /// </summary>
        double CommandControlHeight = new CommandControl().Height;
        double InsertButtonHeight = new InsertButton().Height;

        /// <summary>
        /// While true, rootPanel holds InsertButtons between the commands, so a child index no
        /// longer equals a command position; the remove, move and selection operations return early
        /// in that state.
        /// </summary>
        public bool IsInsertModeEnabled;
        /// <summary>
        /// Command id for the control created when an InsertButton is pressed; it is also what the
        /// automatic If Branch check tests.
        /// </summary>
        public uint NextCmdID;
        public bool AutoAddIfBr;

        /// <summary>
        /// Counts every child of rootPanel, so in insert mode the InsertButtons are counted too.
        /// </summary>
        public int Count
        {
            get {return this.rootPanel.Children.Count; }
        }

        public string CounterString
        {
            // For example, 5 children with a MaxCommands of 50 give "5/50".
            get { return string.Format("{0}/{1}", Count, Constants.MaxCommands); }
        }

        public int Remaining
        {
            get { return Constants.MaxCommands-Count; }
        }

        /// <summary>
        /// Handlers receive the count and CounterString as they are after the change.
        /// </summary>
        public delegate void CommandListChangedEventHandler(object sender, int _count, string _counterString);
        public event CommandListChangedEventHandler CommandListChangedEvent;

        public CommandPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends at the end, so Index is the child count before adding and equals the new
        /// position; a full list makes the call do nothing, with no event raised.
        /// </summary>
        public void AddControl(CommandControl _control)
        {
            if (this.Count + 1 > Constants.MaxCommands)
                return;

            _control.Index = this.rootPanel.Children.Count;

           // Subscribed on every add or insert; RemoveControlAt unsubscribes, so a control that is
           // moved (removed and re-inserted) keeps exactly one handler per event.
           _control.RemoveCommandEvent += new CommandControl.RemoveCommandEventHandler(control_RemoveCommandEvent);
            _control.MoveUpCommandEvent += new CommandControl.MoveUpEventHandler(control_MoveUpCommandEvent);
            _control.MoveDownCommandEvent += new CommandControl.MoveDownEventHandler(control_MoveDownCommandEvent);

            this.rootPanel.Children.Add(_control);

            _control.BringIntoView();

            // The label is appended too, so label i stays next to command i.
            this.AddLabelControl(_control);

            if (CommandListChangedEvent != null)
                CommandListChangedEvent(this, this.Count, this.CounterString);
        }

        void control_RemoveCommandEvent(CommandControl sender)
        {
            // Ignored in insert mode, as the moves are: child indices then count the InsertButtons.
            if (this.IsInsertModeEnabled)
                return;

            this.RemoveControl(sender);
        }

        /// <summary>
        /// A control that is no longer a child is ignored, and the last one cannot move down.
        /// Example: B in A B C is at 1; removal gives A C, and inserting at 2 equals the count, so
        /// AddControl appends it: A C B.
        /// </summary>
        void control_MoveDownCommandEvent(CommandControl sender)
        {
            if (this.IsInsertModeEnabled)
                return;

            if (rootPanel.Children.IndexOf(sender) < 0)
                return;
            if (rootPanel.Children.IndexOf(sender) < rootPanel.Children.Count - 1)
            {
                int tmp = rootPanel.Children.IndexOf(sender);
                this.RemoveControl(sender);
                this.InsertControl(tmp + 1, sender);
            }
        }

        /// <summary>
        /// The first control cannot move up. Example: B in A B C is at 1; removal gives A C, and
        /// inserting at 0 gives B A C.
        /// </summary>
        void control_MoveUpCommandEvent(CommandControl sender)
        {
            if (this.IsInsertModeEnabled)
                return;

            if (rootPanel.Children.IndexOf(sender) < 0)
                return;
            if (rootPanel.Children.IndexOf(sender) > 0)
            {
                int tmp = rootPanel.Children.IndexOf(sender);
                this.RemoveControl(sender);
                this.InsertControl(tmp - 1, sender);
            }
        }

        /// <summary>
        /// A negative index is ignored, and an index at or past the end is handed to AddControl,
        /// which applies the capacity check itself; only an index inside the list runs the branch
        /// below.
        /// </summary>
        public void InsertControl(int _index, CommandControl _control)
        {
            if (_index < 0)
                return;

            if (_index < rootPanel.Children.Count)
            {
                if (this.Count + 1 > Constants.MaxCommands)
                    return;

                _control.Index = _index;
                // delegate propagating
                _control.RemoveCommandEvent += new CommandControl.RemoveCommandEventHandler(control_RemoveCommandEvent);
                _control.MoveUpCommandEvent += new CommandControl.MoveUpEventHandler(control_MoveUpCommandEvent);
                _control.MoveDownCommandEvent += new CommandControl.MoveDownEventHandler(control_MoveDownCommandEvent);

                // add stac command panel at index
                rootPanel.Children.Insert(_index, _control);
                _control.BringIntoView();

                //add labelControlPanel at index
                this.InsertLabelControl(_index, _control);

                // Commands after the insertion point move down by one, so their Index is reset to
                // their new position.
                for (int i = _index + 1; i < rootPanel.Children.Count; i++)
                    if (rootPanel.Children[i] is CommandControl)
                        (rootPanel.Children[i] as CommandControl).Index = i;
                // Every command, including the one just inserted, is told the insertion position
                // so that its targets can follow the shift.
                for (int i = 0; i < rootPanel.Children.Count; i++)
                    if (rootPanel.Children[i] is CommandControl)
                        (rootPanel.Children[i] as CommandControl).IncrementPointers(_index);

                if (CommandListChangedEvent != null)
                    CommandListChangedEvent(this, this.Count, this.CounterString);
            }
            else
                AddControl(_control);
        }

        /// <summary>
        /// Only the upper bound is checked; the child at the index is treated as a CommandControl.
        /// </summary>
        public void RemoveControlAt(int _index)
        {
            if (_index >= rootPanel.Children.Count)
                return;

            (rootPanel.Children[_index] as CommandControl).RemoveCommandEvent -= new CommandControl.RemoveCommandEventHandler(control_RemoveCommandEvent);
            (rootPanel.Children[_index] as CommandControl).MoveUpCommandEvent -= new CommandControl.MoveUpEventHandler(control_MoveUpCommandEvent);
            (rootPanel.Children[_index] as CommandControl).MoveDownCommandEvent -= new CommandControl.MoveDownEventHandler(control_MoveDownCommandEvent);
            // Kept before the removal, because afterwards the index refers to the next command.
            CommandControl removed = rootPanel.Children[_index] as CommandControl;
            
            rootPanel.Children.RemoveAt(_index);
            // The label at the same position goes too, which keeps both panels aligned.
            this.RemoveLabelControlAt(_index);

            // Commands after the gap move up by one, so their Index is reset from the removed
            // position onward.
            for (int i = _index; i < rootPanel.Children.Count; i++)
                if (rootPanel.Children[i] is CommandControl)
                    (rootPanel.Children[i] as CommandControl).Index = i;

            for (int i = 0; i < rootPanel.Children.Count; i++)
                if (rootPanel.Children[i] is CommandControl)
                    (rootPanel.Children[i] as CommandControl).DecrementPointers(_index);
            // The removed command's own targets shift too, so that a move (this removal, then an
            // insert that increments every command's targets) keeps them. Out of the list it has
            // no index that the self guard of DecrementPointers could match.
            removed.Index = -1;
            removed.DecrementPointers(_index);

            if (CommandListChangedEvent != null)
                CommandListChangedEvent(this, this.Count, this.CounterString);
        }

        /// <summary>
        /// A control that is not a child makes this a no-op.
        /// </summary>
        public void RemoveControl(CommandControl _control)
        {
            int ind = rootPanel.Children.IndexOf(_control);
            if (ind >= 0)
                RemoveControlAt(ind);
        }

        /// <summary>
        /// The destination is a position in the list after the control has been removed, as with
        /// the move handlers.
        /// </summary>
        public void MoveControlTo(CommandControl _control, int _destIndex)
        {
            RemoveControl(_control);
            InsertControl(_destIndex, _control);
        }

        /// <summary>
        /// Both panels are emptied without unsubscribing handlers or updating pointers;
        /// IsInsertModeEnabled is left as it was.
        /// </summary>
        public void Clear()
        {
            this.rootPanel.Children.Clear();
            this.stackPanel_Labels.Children.Clear();

            if (CommandListChangedEvent != null)
                CommandListChangedEvent(this, this.Count, this.CounterString); 
        }

        /// <summary>
        /// The selected controls are collected first and removed afterwards, because removing
        /// inside the first loop would change the collection being enumerated.
        /// </summary>
        public void DeleteSelected()
        {
            if (this.IsInsertModeEnabled)
                return;

            List<CommandControl> ctrlList = new List<CommandControl>();

            foreach (CommandControl _ctrl in rootPanel.Children)
                if (_ctrl.IsSelected)
                    ctrlList.Add(_ctrl);

            foreach (CommandControl _ctrl in ctrlList)
                RemoveControl(_ctrl);
        }

        public void MoveSelectedTo(int _destIndex)
        {
            // Blocked in insert mode, as DeleteSelected is: the loop below casts every child to
            // CommandControl and would fail on an InsertButton.
            if (this.IsInsertModeEnabled)
                return;

            // Unselected commands in their current order; _destIndex is a position among these.
            List<CommandControl> ctrlList = new List<CommandControl>();
            List<CommandControl> others = new List<CommandControl>();

            foreach (CommandControl _ctrl in rootPanel.Children)
                if (_ctrl.IsSelected)
                    ctrlList.Add(_ctrl);
                else
                    others.Add(_ctrl);

            // Each selected control in turn is put in front of the command that is to follow them
            // (or at the end), which keeps their relative order: the first lands at _destIndex,
            // e.g. A, B of A B C D E moved to 3 give C D E A B.
            CommandControl next = _destIndex < others.Count ? others[_destIndex] : null;
            foreach (CommandControl _ctrl in ctrlList)
            {
                RemoveControl(_ctrl);
                // The position of next is looked up again for each control, because every removal
                // and insert shifts it.
                InsertControl(next == null ? rootPanel.Children.Count : rootPanel.Children.IndexOf(next), _ctrl);
            }
        }

        /// <summary>
        /// InsertButtons are filtered out, so array index k is command position k even in insert
        /// mode.
        /// </summary>
        public CommandControl[] GetControls()
        {
            List<CommandControl> ctrlList = new List<CommandControl>();
            foreach (UIElement ctrl in this.rootPanel.Children)
                if (ctrl is CommandControl)
                    ctrlList.Add(ctrl as CommandControl);
            return ctrlList.ToArray();
        }

        /// <param name="_nextCmdId">Use this to set next command id if inserting before first </param>
        public void SetInsertMode(bool _isInsertMode, uint _nextCmdId=0)
        {
            if (this.IsInsertModeEnabled == _isInsertMode)
                return;

            // The first visible command and its top are captured before the children change, so
            // that Scroll can put that command back at the same height afterwards.
            CommandControl ctrl = GetFirstCompleteVisibleControl();
            double boundTop = GetFirstElementScroll();

            if (_isInsertMode)
            {
                if (_nextCmdId != 0)
                    this.NextCmdID = _nextCmdId;

                // Buttons are inserted from the last command to the first, so that inserting at i
                // does not shift positions below i. With 3 commands: inserting at 2, 1 and 0 gives
                // IB A IB B IB C, and one more button at the end makes 2N+1 children.
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    InsertButton ib1 = new InsertButton();
                    ib1.InsertButtonPressed += new InsertButton.InsertButtonPressedEventHandler(ib_InsertButtonPressed);
                    this.rootPanel.Children.Insert(i, ib1);
                }

                InsertButton ib2 = new InsertButton();
                ib2.InsertButtonPressed += new InsertButton.InsertButtonPressedEventHandler(ib_InsertButtonPressed);
                this.rootPanel.Children.Add(ib2);
            }
            else
            {
                // The buttons are collected first, then removed outside the enumeration.
                List<InsertButton> ibList = new List<InsertButton>();

                foreach (UIElement e in this.rootPanel.Children)
                    if (e is InsertButton)
                        ibList.Add(e as InsertButton);

                foreach (InsertButton ib in ibList)
                    this.rootPanel.Children.Remove(ib);
            }

            // Set before Scroll, which chooses its offset formula from this flag.
            this.IsInsertModeEnabled = _isInsertMode;


            Scroll(ctrl, boundTop);
        }

        /// <summary>
        /// Button k sits directly before command k, and the last one sits at N, so the pressed
        /// button's position among the buttons is the command position to insert at. Example: with
        /// A B, pressing the second button gives A, new, B; pressing the last gives an append
        /// through AddControl.
        /// </summary>
        void ib_InsertButtonPressed(object sender)
        {
            List<InsertButton> ibList = new List<InsertButton>();

            foreach (UIElement c in this.rootPanel.Children)
                if (c is InsertButton)
                    ibList.Add(c as InsertButton);

            int index = ibList.IndexOf(sender as InsertButton);

            // The buttons are removed and the mode cleared before InsertControl, whose indices
            // must be command positions.
            foreach (InsertButton ib in ibList)
                this.rootPanel.Children.Remove(ib);

            this.IsInsertModeEnabled = false;

            this.InsertControl(index, new CommandControl(this.NextCmdID));

            if (AutoAddIfBr)
            {
                // For these command ids, when AutoAddIfBr is set, an If Branch is inserted right
                // after the new one.
                if (
                    this.NextCmdID == CommandList.HF_ISO15693_UID ||
                    this.NextCmdID == CommandList.HF_ISO15693_ReadBlock ||
                    this.NextCmdID == CommandList.HF_ISO15693_WriteBlock ||
                    this.NextCmdID == CommandList.HF_iIDG_ROC ||
                    this.NextCmdID == CommandList.HF_iIDG_WriteBlock16 ||
                    this.NextCmdID == CommandList.HF_iIDG_ReadBlock16 ||
                    this.NextCmdID == CommandList.HF_iIDL_ROC ||
                    this.NextCmdID == CommandList.HF_iIDG_UID ||
                    this.NextCmdID == CommandList.HF_iIDL_GetSensor ||
                    this.NextCmdID == CommandList.HF_ISO14443A_UID ||
                    this.NextCmdID == CommandList.HF_ISO14443B_UID ||
                    this.NextCmdID == CommandList.Config_EEPROM ||
                    this.NextCmdID == CommandList.TimeDate ||
                    this.NextCmdID == CommandList.GetTrigger ||
                    this.NextCmdID == CommandList.UHF_ReadEPCs ||
                    this.NextCmdID == CommandList.UHF_ReadWords ||
                    this.NextCmdID == CommandList.UHF_WriteWord ||
                    this.NextCmdID == CommandList.UHF_ReadTemp ||
                    this.NextCmdID == CommandList.WriteMPC
                    )
                {
                    // index + 1 places the If Branch directly after the command just inserted.
                    this.InsertControl(
                        index + 1,
                        new CommandControl(CommandList.IfBranch)
                        );
                    microsensys.DevTools.Tracer.WriteLine("Added new IfBranch automatically");
                }
            }



        }

        /// <summary>
        /// GetControls skips InsertButtons, so this also works in insert mode.
        /// </summary>
        public void DeselectControls()
        {
            foreach (CommandControl ctrl in this.GetControls())
                ctrl.IsSelected = false;
        }

        /// <summary>
        /// Nothing happens for a null control, such as when no command was visible when the mode
        /// changed.
        /// </summary>
        public void Scroll(CommandControl _control, double _boundTop)
        {
            CommandControl cc = new CommandControl();
            InsertButton ib = new InsertButton();

            if (_control == null)
                return;

            double newoffset;

            if (this.IsInsertModeEnabled)
            {
                // In insert mode command k has k+1 buttons and k commands above it. Example with
                // heights 40 and 10: Index 3 gives 3 * 50 + 10 = 160.
                newoffset = _control.Index * (CommandControlHeight + (InsertButtonHeight)) + InsertButtonHeight;
            }
            else
            {
                newoffset = _control.Index * CommandControlHeight;
            }

            // The saved top is subtracted so the control sits at the same distance from the
            // viewport top as before; with a top of 15 the example above scrolls to 145.
            newoffset -= _boundTop;
            Console.WriteLine(newoffset);
            scrollViewerCMDs.ScrollToVerticalOffset(newoffset);
        }

        /// <summary>
        /// Each visible command's bounds are mapped into scroll viewer coordinates, and the first
        /// whose top edge is not above the viewport gives the result; 0 is returned when none
        /// qualifies. The test matches GetFirstCompleteVisibleControl, so both refer to the same
        /// control.
        /// </summary>
        public double GetFirstElementScroll()
        {

            Rect rect;

            foreach (CommandControl control in this.GetControls())
                if (control.IsVisible)
                {
                    rect = control.TransformToAncestor(this.scrollViewerCMDs).TransformBounds(
                        new Rect(0.0, 0.0, control.ActualWidth, control.ActualHeight));
                    if (rect.Top >= 0.0f)
                        return rect.Top;
                }
            return 0.0;
        }

        /// <summary>
        /// Returns the first visible command whose top edge is not above the viewport (its bottom
        /// may still be cut off), or null.
        /// </summary>
        public CommandControl GetFirstCompleteVisibleControl()
        {
            Rect rect;

            foreach (CommandControl control in this.GetControls())
                if (control.IsVisible)
                {
                    rect = control.TransformToAncestor(this.scrollViewerCMDs).TransformBounds(
                        new Rect(0.0, 0.0, control.ActualWidth, control.ActualHeight));
                    if (rect.Top >= 0.0f)
                        return control;
                }

            return null;
        }


        // Label Stuff

        public void AddLabelControl(CommandControl _control)
        {
            LabelControl labelctrl = new LabelControl();
            labelctrl.Index = _control.Index;

            Binding textBinding = new Binding();
            textBinding.Path = new PropertyPath("Text");
            textBinding.Source = _control.textBox_CMDLabel;

            BindingOperations.SetBinding(labelctrl.label_LabelText, TextBlock.TextProperty, textBinding);

            labelctrl.LabelDoubleClicked += new LabelControl.LabelDoubleClickedEventHandler(lc_LabelDoubleClicked);

            this.stackPanel_Labels.Children.Add(labelctrl);

            labelctrl.BringIntoView();

        }

        /// <summary>
        /// _index is the label's Index and is looked up among the commands only, so InsertButtons
        /// do not shift it; an index past the end is ignored, and any exception is swallowed.
        /// </summary>
        void lc_LabelDoubleClicked(object sender, int _index)
        {
            try
            {
                CommandControl[] ccs = this.GetControls();
                if (_index >= ccs.Length)
                    return;
                ccs[_index].BringIntoView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The label is inserted at the same position as its command, and the labels after it are
        /// renumbered to their new positions.
        /// </summary>
        public void InsertLabelControl(int _index, CommandControl _control)
        {
            LabelControl labelctrl = new LabelControl();
            labelctrl.Index = _control.Index;

             Binding textBinding = new Binding();
             textBinding.Path = new PropertyPath("Text");
             textBinding.Source = _control.textBox_CMDLabel;


            BindingOperations.SetBinding(labelctrl.label_LabelText, TextBlock.TextProperty, textBinding);
            this.stackPanel_Labels.Children.Insert(_index, labelctrl);

            labelctrl.LabelDoubleClicked += new LabelControl.LabelDoubleClickedEventHandler(lc_LabelDoubleClicked);

            labelctrl.BringIntoView();

            for (int i = _index + 1; i < stackPanel_Labels.Children.Count; i++)
                if (stackPanel_Labels.Children[i] is LabelControl)
                    (stackPanel_Labels.Children[i] as LabelControl).Index = i;
        }

        /// <summary>
        /// The unsubscribe sits in a try because a child that is not a LabelControl would make the
        /// cast null and throw; the child is removed anyway, and the labels after the gap are
        /// renumbered.
        /// </summary>
        public void RemoveLabelControlAt(int _index)
        {
            if (_index >= stackPanel_Labels.Children.Count)
                return;

            try
            {
                (stackPanel_Labels.Children[_index] as LabelControl).LabelDoubleClicked -= new LabelControl.LabelDoubleClickedEventHandler(lc_LabelDoubleClicked);
            }
            catch
            {

            }
            this.stackPanel_Labels.Children.RemoveAt(_index);

            for (int i = _index; i < stackPanel_Labels.Children.Count; i++)
                if (stackPanel_Labels.Children[i] is LabelControl)
                    (stackPanel_Labels.Children[i] as LabelControl).Index = i;
        }

        // drag branch
        private void rootPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
           
        }

        /// <summary>
        /// This handler and those below it have empty bodies, so mouse and drag events routed to
        /// them change nothing.
        /// </summary>
        private void rootPanel_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void rootPanel_PreviewMouseMove(object sender, MouseEventArgs e)
        {

        }

        private void rootPanel_DragEnter(object sender, DragEventArgs e)
        {
            
        }

        private void rootPanel_Drop(object sender, DragEventArgs e)
        {

        }


        private void rootPanel_DragOver(object sender, DragEventArgs e)
        {
            
        }
    }
}
