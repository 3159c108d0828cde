/*
 * Holds a block name together with its own copy of an ordered list of attribute names.
 */
using System.Collections.Generic;

namespace AcAttributeTools.AttributesOrder
{
    class BlockWithAttrributOrder
    {
        private string _Name;
        private List<string> _AttributesWithOrder;
        public string Name { get => _Name; set => _Name = value; }
        public List<string> AttributesWithOrder { get => _AttributesWithOrder; set => _AttributesWithOrder = value; }

        public BlockWithAttrributOrder(string _BlockName,List<string> _AttribsOrder)
        {
            // The passed list is copied item by item, so later changes to the caller's list do not
            // change this object.
            _AttributesWithOrder = new List<string>();
            _Name = _BlockName;
            foreach (string _s in _AttribsOrder)
            {
                _AttributesWithOrder.Add(_s);
            }
        }

    }
}
