/*
 * Holds a block name together with its own ordered list of attribute names. The constructor copies
 * the given entries one by one, so later changes to the caller's list do not reach this object.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using AcAttributeTools.Resources;
using acMain = AcAttributeTools.Properties.Settings;

namespace AcAttributeTools.AttributesOrder
{
    class BlockWithAttrributOrder
    {
        string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        List<string> _AttributesWithOrder;
        public List<string> AttributesWithOrder
        {
            get { return _AttributesWithOrder; }
            set { _AttributesWithOrder = value; }
        }

        public BlockWithAttrributOrder(string _BlockName, List<string> _AttribsOrder)
        {
            _AttributesWithOrder = new List<string>();
            _Name = _BlockName;

            // A null list throws here, because it is enumerated without a check.
            foreach (string s in _AttribsOrder)
            {
                _AttributesWithOrder.Add(s);
            }

        }
    }
}
