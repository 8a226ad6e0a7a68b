/*
 * Holds one command's state for the reachability walk: its position, label, type, visited flag,
 * and the positions it can continue to.
 */
using System;
using System.Collections.Generic;
using microsensysDevTools;

namespace landeVel.Checking
{
    public class CheckCMD
    {
        public int Index;
        public string LabelText;
        public bool Checked;
        public uint Type;

        /// <summary>
        /// List positions of the possible successors; empty means execution stops here.
        /// </summary>
        public List<int> NextPointers;

        public CheckCMD()
        {
            Index = 0;
            LabelText = "";
            Checked = false;
            NextPointers = new List<int>();
        }
        public CheckCMD(int _index, string _label) : this()
        {
            Index = _index;
            LabelText = _label;
        }
    }
}
