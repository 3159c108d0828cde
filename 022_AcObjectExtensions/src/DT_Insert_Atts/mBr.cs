/*
 * Extends mBlockReference with a checked flag and a selected-item string, built only through the
 * empty constructor.
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows;
using System.Windows.Controls;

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
