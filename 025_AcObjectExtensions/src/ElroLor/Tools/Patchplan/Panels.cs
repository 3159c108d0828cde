/*
 * Keeps Panel items in a serializable list that also carries one Blockfile string.
 */
using System;
using System.Collections.Generic;

namespace ElroLor.Tools.Patchplan
{
    [Serializable()]
    public class Panels:List<Panel>
    {
        /// <summary>
        /// Stays null until a caller assigns Blockfile.
        /// </summary>
        private string _Blockfile;
        public string Blockfile
        {
            get { return _Blockfile; }
            set { _Blockfile = value; }
        }

        public Panels() { }
    }
}
