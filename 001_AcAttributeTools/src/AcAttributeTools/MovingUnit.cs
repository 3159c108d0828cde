/*
 * Serializable pair of a block name and a list of attribute names, used as one entry in Config's
 * list. The parameterless constructor leaves an empty name and an empty list.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace AcAttributeTools
{
    [Serializable()]
    public class MovingUnit
    {
        private String _blockName = "";

        public String BlockName
        {
            get { return _blockName; }
            set { _blockName = value; }
        }
        private List<string> _attributes = new List<string>();

        public List<string> Attributes
        {
            get { return _attributes; }
            set { _attributes = value; }
        }
        

        public MovingUnit() { }

        public MovingUnit(String _bn, List<String> _atts) 
        {
            _blockName = _bn;
            // The given list is stored as is, so later changes through the caller's reference show
            // up here.
            _attributes = _atts;
        }
    }
}
