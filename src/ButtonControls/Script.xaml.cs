/*
 * Shows the script flow-control and data-handling buttons and turns each click into a
 * ButtonPressedEvent that carries the matching script command. The constructor builds the XAML
 * controls and gives every button its tooltip. Each button's Click is routed to button_Click,
 * which identifies the button by reference. Subscribers only ever see the command value, never the
 * button.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace landeVel.CustomControls.ButtonControls
{
    /// <summary>
    /// Interaction logic for Script.xaml
    /// </summary>
    public partial class Script : UserControl
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonPressedEvent;

        public Script()
        {
            // The button fields are assigned during InitializeComponent, so it must come before
            // the tooltip assignments or they would dereference null fields.
            InitializeComponent();

            button_Branch.ToolTip = "Jumps to the selected command";
            button_IfBranch.ToolTip = "Jumps to two different commands depending of condition";
            button_Wait.ToolTip = "Waits some delay time";
            button_SetWorkingRegister.ToolTip = "Sets the value of the Working Register";
            button_ModifyWorkingRegister.ToolTip = "Increments/Decrements the value of the Working Register";
            button_StackBuffer.ToolTip = "Stores (or retreives) data into(/from) the internal StackBuffer (256Bytes max)";
            button_Convert.ToolTip = "Converts sensor measurements raw data into ASCII ";
            button_Replace.ToolTip = "Replaces a series of bytes from the next command in the view";
            button_Separator.ToolTip = "Inserts text at defined intervals";
            button_StopScript.ToolTip = "Stops the Script and sets the device in DOC mode";
            button_BtEject.ToolTip = "Toggles iOS Keyboard using a BT device connected in HID-Modus";
            button_FindAndReplace.ToolTip = "Finds the given byte in the selected buffer and replaces it with another";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // A sender that is not a Button becomes null here and falls through every comparison
            // without raising anything.
            Button _btn = sender as Button;
            // Nothing happens unless a handler is attached. A click made while the event has no
            // subscribers is lost, not queued.
            if(ButtonPressedEvent != null)
            {
                // Each comparison is an independent if, not an else-if chain. Because every button
                // appears only once, a click still raises at most one event.
                if (_btn == button_Branch)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.Branch));
                if (_btn == button_IfBranch)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.IFBranch));
                if (_btn == button_Wait)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.Wait));
                if (_btn == button_SetWorkingRegister)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.SetWorkingRegister));
                if (_btn == button_ModifyWorkingRegister)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.ModifyWorkingRegister));
                // The button and command names differ here (StackBuffer becomes DataStackBuffer),
                // so this mapping cannot be derived from the button name and must be edited by
                // hand.
                if (_btn == button_StackBuffer)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.DataStackBuffer));
                if (_btn == button_Convert)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.Convert));
                if (_btn == button_Replace)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.Replace));
                if (_btn == button_Separator)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.Separator));
                if (_btn == button_StopScript)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.StopScript));
                if (_btn == button_BtEject)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.BTEject));
                // A new button in the XAML needs a matching comparison like these; without one its
                // clicks raise no event.
                if (_btn == button_FindAndReplace)
                    ButtonPressedEvent(this, new ButtonPressedEventArgs(microsensysDevTools.ScriptCommands.FInd_and_Replace));

            }
        }
    }
}
