/*
 * Extends mBlockReference with a checked flag and selected-item text, adding no logic.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace DT_Insert_Atts
{
    class mBr : mBlockReference
    {
        public bool Checked;
        public string SelectedItem = "";
        public mBr()
        {
        }
    }
}
