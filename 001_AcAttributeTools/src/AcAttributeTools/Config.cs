/*
 * Serializable settings holding a file name and a list of MovingUnit entries, each pairing a block
 * name with attribute names. getAttributeList searches the list in order and returns the attribute
 * list of the first entry whose block name matches exactly, case included. It returns null when no
 * entry matches.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using AcAttributeTools.Resources;
using acMain;

namespace AcAttributeTools
{
    [Serializable()]
    public class Config
    {
        private List<MovingUnit> _movingUnits = new List<MovingUnit>();

        public List<MovingUnit> MovingUnits
        {
            get { return _movingUnits; }
            set { _movingUnits = value; }
        }

        private string _fileName = "";

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }


        public Config() { }

        public void changeConfigFile(string _newFileName)
        {
            _fileName = _newFileName;
        }

        /// <summary>
        /// gibt die jeweilige Namelist zu einem entsprechenden Block zurück.
        /// </summary>
        /// <param name="_blockName">key, der Blockname</param>
        /// <returns></returns>
        public List<string> getAttributeList(string _blockName)
        {
            foreach (MovingUnit moving in _movingUnits)
            {
                if (moving.BlockName == _blockName)
                {
                    // The entry's own list instance is returned, so changes made by the caller
                    // alter the stored configuration.
                    return moving.Attributes;
                }
            }
            return null;
        }
    }
}
