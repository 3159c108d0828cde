/*
 * Shared constants for reading and naming AutoCAD data. An enum maps LISP and XRecord data kinds
 * to numeric type codes, and a struct holds the upper-case names of the drawing's symbol tables as
 * string constants. Both are plain values with no behaviour of their own.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.ToolPalette;
using acApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.Windows;

using System.Security.Cryptography;
using Autodesk.AutoCAD.GraphicsInterface;
using System.Linq.Expressions;
using AcRemoveApplications;

namespace AcObjectExtensions
{
    /// <summary>
    /// Backed by short, so a member can be cast straight to the short type codes used when building
    /// or reading typed values.
    /// </summary>
    public enum LispDataTypeXRecord : short
    {
        T_atom = 5021,
        Nil = 5019,
        ListBegin = 5016,
        ListEnd = 5017,
        /// <summary> Dotted Pair </summary>
        DottedPair = 5018,
        /// <summary>
        /// The names describe the kind of value at each code; ObjetcId is spelled as declared, so
        /// any reference to it must use that spelling.
        /// </summary>
        Int16 = 5003,
        Text = 1000,
        Double = 1040,
        Int32 = 1070,
        ObjetcId = 1005,
        /// <summary> X, Y Point </summary>
        Point2D = 1010,
        /// <summary> X, Y, Z Point </summary>
        Point3D = 1011,
        /// <summary> Layer Name in XRecord </summary>
        LayerName = 1003,
        String = 1
    }
    /// <summary>
    /// A struct holding only const strings, so callers use the names through the type and never
    /// need an instance.
    /// </summary>
    public struct AcTableNames
    {
        /// <summary> Die AutoCAD-Tabellen eine weitere Möglichkeit  </summary>
        public const string Layer = "LAYER";
        /// <summary>
        /// Each constant is the upper-case table name, kept in the same form as Layer so
        /// comparisons against upper-cased names line up.
        /// </summary>
        public const string Block = "BLOCK";
        public const string Style = "STYLE";
        public const string LTyp = "LTYP";
        public const string Appid = "APPID";
        public const string DimStyle = "DIMSTYLE";
        public const string ViewPort = "VIEWPORT";
        public const string View = "VIEW";
        public const string Ucs = "UCS";

    }
}
