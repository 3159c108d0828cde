using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    /// <summary>
    /// Type codes for values stored in XRecords. The values are fixed by the stored data format, so
    /// none may be renumbered, even where two members look alike.
    /// </summary>
    public enum LispDataTypeXRecord : short
    {
        T_atom = 5021,      //T oder nil
        Nil = 5019,         //Dotted Nil
        ListBegin = 5016,   //List Start '('
        ListEnd = 5017,     //List End ')' 
        DottedPair = 5018,  //Dotted Pair '.'
        Int16 = 5003,       //short
        Text = 1000,        //String
        Double = 1040,      //double
        Int32 = 1070,       //int
        ObjetcId = 1005,    //objid
        Point2D = 1010,     //2-Koodinaten
        Point3D = 1011,     //3-Koordinaten,
        LayerName = 1003,   //LayerName
        String = 1,
    }
}
