/*
 * Checks that every script command can be reached from the first one. GetCheckList decodes each
 * command's successor positions from its bytes. CheckCommandList then walks those pointers
 * depth-first from index 0 and warns about each command that is left unvisited. Pointers and Index
 * values are used as list positions, so each command's Index must equal its array position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using landeVel.CustomControls;
using iIDsyntax.ScriptDecodeAndSyntaxChecker;
using microsensysDevTools;

namespace landeVel.Checking
{
    public static class CheckerFunctions
    {
        /// <summary>
        /// Returns false only for an empty list. A pointer past the end, or a Yes answer to a
        /// warning, throws instead of returning.
        /// </summary>
        public static bool CheckCommandList(CommandControl[] _cmdList)
        {
            List<CheckCMD> _linearCheckList = new List<CheckCMD>();
            _linearCheckList.AddRange(GetCheckList(_cmdList));

            //if list is empty
            if (_linearCheckList.Count <= 0)
                return false;

            // The stack holds the commands whose successors are still being explored. A pointer to
            // one of them is a loop back and is skipped, which keeps cyclic scripts from looping
            // forever.
            Stack<CheckCMD> _stack = new Stack<CheckCMD>();
            int _cindex = 0;
            while (_cindex < _linearCheckList.Count)
            {
                //If current is checked
                if (_linearCheckList[_cindex].Checked)
                {
                    //if nothing on the stack exit
                    if (_stack.Count <= 0)
                        break;
                    //restore from stack
                    _cindex = _stack.Peek().Index;
                    // Going back to the parent lets it try its remaining successors. Example: 0
                    // goes to 1 and 1 branches to 0. 1 is checked while 0 is on the stack, then 0
                    // is restored, finds 1 checked, and is checked itself.
                    _stack.Pop();
                }
                //else if current has nexts
                else if (_linearCheckList[_cindex].NextPointers.Count > 0)
                {
                    //Looking for unchecked nexts
                    bool _setChecked = true;
                    foreach (int _nextpointer in _linearCheckList[_cindex].NextPointers)
                    {
                        // Only reachable commands are tested. The last command's default pointer
                        // Index + 1 equals Count, so it ends up here.
                        if (_nextpointer >= _linearCheckList.Count)
                            throw new Exception(string.Format("ERROR Addr: {0}\nPointer to invalid address!\n[Script must stay in loop (Need a Branch(0)?) or be stopped (Need StopScript?)]", _nextpointer));

                        //If a next command is not checked or on the stack
                        if (!_linearCheckList[_nextpointer].Checked && !_stack.Contains(_linearCheckList[_nextpointer]))
                        {
                            //Put current command on the stack
                            _stack.Push(_linearCheckList[_cindex]);
                            //Move to the next command to be checked
                            _cindex = _nextpointer;
                            //keep Checked state
                            _setChecked = false;

                            break;
                        }
                    }

                    // If a successor was chosen, _cindex already points at it and it is unchecked,
                    // so writing false changes nothing. Otherwise every successor is done or on
                    // the stack, and the current command is finished.
                    _linearCheckList[_cindex].Checked = _setChecked;
                }
                else
                    _linearCheckList[_cindex].Checked = true;
            }

            // An unchecked command was never reached. Yes throws, No moves on to the next warning,
            // and Cancel silences every later warning.
            bool _showwarn = true;
            for (int i = 0; i < _linearCheckList.Count; i++)
            {
                if (!_linearCheckList[i].Checked)
                {
                    if (_showwarn)
                    {
                        switch (System.Windows.MessageBox.Show(string.Format("Command: {0} is never executed\nAbort Saving?\n\n(\"Cancel\" will suppress following Warnings!)", i), "Checking failed", MessageBoxButton.YesNoCancel, MessageBoxImage.Error, MessageBoxResult.Yes))
                        {
                            case MessageBoxResult.Yes:
                                throw new Exception(string.Format("Command: {0} is never executed", i));
                            case MessageBoxResult.Cancel:
                                _showwarn = false;
                                break;
                        }
                    }
                }
            }

            return true;
        }

        public static CheckCMD[] GetCheckList(CommandControl[] _cmdList)
        {
            List<CheckCMD> _cmdChecklist = new List<CheckCMD>();

            foreach (CommandControl _cmd in _cmdList)
            {
                _cmdChecklist.Add(new CheckCMD(_cmd.Index, _cmd.Label));
                _cmdChecklist[_cmdChecklist.Count - 1].Type = _cmd.CMDType;

                switch (_cmd.CMDType)
                {
                    case (uint)sydaRel_SCRIPT.scrCode.SoftwareReset:
                    case (uint)sydaRel_SCRIPT.scrCode.StopScript:
                        //Stop Script command
                        continue;
                    case (uint)sydaRel_SCRIPT.scrCode.Branch:
                        int _pointer = GetBranchNext(_cmd.CommandBytes);
                        // A branch on W1 or W2 has no fixed successor: its target is only known
                        // at run time, so it is treated the same way a stop is.
                        if (_pointer == (int)ScriptEnumVarsNames.W1Register || _pointer == (int)ScriptEnumVarsNames.W2Register)
                            continue;
                        _cmdChecklist[_cmdChecklist.Count - 1].NextPointers.Add(_pointer);
                        break;
                    // Both targets are added even if they are equal; the duplicate is simply found
                    // checked.
                    case (uint)sydaRel_SCRIPT.scrCode.IFBranch:
                        _cmdChecklist[_cmdChecklist.Count - 1].NextPointers.AddRange(GetIfBranchNexts(_cmd.CommandBytes));
                        break;
                    case (uint)sydaRel_SCRIPT.scrCode.Menu:
                        _cmdChecklist[_cmdChecklist.Count - 1].NextPointers.AddRange(GetMenuNexts(_cmd.CommandBytes));
                        break;
                    default:
                        _cmdChecklist[_cmdChecklist.Count - 1].NextPointers.Add(_cmd.Index + 1);
                        break;
                }
            }

            return _cmdChecklist.ToArray();
        }

        private static int GetBranchNext(byte[] _cmdBytes)
        {
            return _cmdBytes[8];
        }

        private static int[] GetIfBranchNexts(byte[] _cmdBytes)
        {
            // The two targets are the fourth- and third-from-last bytes, so at least four bytes
            // are required.
            List<int> _nexts = new List<int>() { _cmdBytes[_cmdBytes.Length - 4], _cmdBytes[_cmdBytes.Length - 3] };
            return _nexts.ToArray();
        }

        private static int[] GetMenuNexts(byte[] _cmdBytes)
        {
            List<int> _nexts = new List<int>();

            List<byte> _list = new List<byte>();
            _list.AddRange(_cmdBytes);
            // Bytes 0 to 7 are dropped. Byte 8 holds the entry count, and each entry is a target
            // byte followed by bytes up to a 0x00.
            _list.RemoveRange(0, 8);

            var _nmbentries = _list[0]; //_cmdBytes[8]
            _list.RemoveAt(0);

            if (_nmbentries <= 0)
                return _nexts.ToArray();

            int _pointerpos = 0;
            while (_list.Count > 0)
            {
                _nexts.Add(_list[0]);
                _list.RemoveAt(0);

                if (_nexts.Count >= _nmbentries)
                    break;

                // Example, after the count byte 2: [5, t, 0, 7, t, 0]. 5 is taken, then t and 0
                // are dropped, and 7 is taken, giving {5, 7}. If no 0x00 is found, IndexOf is -1
                // and nothing is dropped.
                _pointerpos = _list.IndexOf(0x00);
                _list.RemoveRange(0, _pointerpos + 1);
            }

            return _nexts.ToArray();
        }
    }
}
