/*
 * Declares an empty internal class whose only member is a parameterless constructor that does
 * nothing.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using _rtws = Autodesk.AutoCAD.Runtime.Workstation;
using _aws = Autodesk.AutoCAD.ApplicationServices.Workstation;
namespace acObjectExtensions.acObjectExtensions
{
    class LineWeigth
    {
        public LineWeigth()
        {
        }

    }
}
