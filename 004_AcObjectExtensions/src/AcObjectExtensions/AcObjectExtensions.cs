using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;   //für Bilder

//AutoCAD
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

//csExtensions
using csExtensions;

namespace AcObjectExtensions
{
    #region Objektverarbeitung
    //Erweiterungsmethoden, allgemeine Funktionen für Datenbankobjekte
    #region Helperlibrarys und Hilfsmethoden
    internal static class Helper
    {
        #region ObjectPopulation
        /// <summary>
        /// Null entries are skipped, and integers are stored with DXF code 90 because _asXData is
        /// false.
        /// </summary>
        internal static Xrecord MakeXRecord(Object[] _datas)
        {
            //Erstellt einen XRecord in dem Objekte übergeben werden als DXF Code 90
            //Beispiw. diges = { 5200, 8400, "Zahl", 5500.95 }
            
            Xrecord _xrec = new Xrecord();

            //-------------------------------------------------------
            ResultBuffer _rbuffer = new ResultBuffer();
            foreach (Object _data in _datas)
            {
                // Skipping nulls means positions in the buffer may not line up with positions in
                // the input array.
                if (_data != null)
                {
                    _rbuffer.Add(GetTypedValue(_data, false, 90));
                }
            }
            _xrec.Data = _rbuffer;
            //-------------------------------------------------------

            return _xrec;
        }

        internal static Xrecord MakeXRecord(ResultBuffer _rb)
        {
            //Erstellt einen XRecord mit dem übergebenen ResultBuffer als Daten

            return new Xrecord()
            {
                Data = _rb
            };
        }

        internal static Xrecord MakeXRecord(TypedValue[] _datas)
        {
            //Erstellt einen XRecord aus den übergebenen TypedValues

            Xrecord _xrec = new Xrecord();

            //-------------------------------------------------------
            ResultBuffer _rbuffer = new ResultBuffer();
            foreach (TypedValue _data in _datas)
            {
                _rbuffer.Add(_data);
            }
            _xrec.Data = _rbuffer;
            //-------------------------------------------------------

            return _xrec;
        }

        /// <summary>
        /// Nulls are not filtered here; a null entry throws in GetTypedValue when GetType is
        /// called.
        /// </summary>
        internal static Xrecord MakeXRecord(Object[] _datas, int _IntAsDxfCode)
        {
            //Erstellt einen XRecord in dem Objekte übergeben werden
            //Beispiw. datas = { 1000, 40, "Zahl", 8400.95 }

            Xrecord _xrec = new Xrecord();

            //-------------------------------------------------------
            ResultBuffer _rbuffer = new ResultBuffer();
            foreach (Object _data in _datas)
            {
                _rbuffer.Add(GetTypedValue(_data, false, _IntAsDxfCode));
            }
            _xrec.Data = _rbuffer;
            //-------------------------------------------------------

            return _xrec;
        }

        ///<summary>
        /// Gibt die TypedValue aus der entsprechend aus dem Data-Telif des Objektinformationen entnommen werden fester Standard DXF-Code 1000 (XData)
        ///</summary>
        internal static TypedValue GetTypedValue(Object _obj)
        {
            //Dxf-Codes für XData werden verwendet

            System.Type _objectType = _obj.GetType();

            //text
            if (_objectType == typeof(string)) { return new TypedValue((int)DxfCode.XTextString, (string)_obj); }
            //real
            if (_objectType == typeof(double)) { return new TypedValue((int)DxfCode.XReal, (double)_obj); }
            //int
            if (_objectType == typeof(int)) { return new TypedValue(1070, (int)_obj); }
            //handle
            if (_objectType == typeof(ObjectId)) { return new TypedValue(1005, ((ObjectId)_obj).dtToHandleString()); }
            //Point2
            if (_objectType == typeof(Point2d)) { return new TypedValue((int)DxfCode.XCoordinate, (Point2d)_obj); }
            //Point3
            if (_objectType == typeof(Point3d)) { return new TypedValue((int)DxfCode.XCoordinate, (Point3d)_obj); }
            //Layer
            if (_objectType == typeof(LayerTableRecord)) { return new TypedValue(1003, ((LayerTableRecord)_obj).Name); }

            // Fallback for unsupported types; callers get a default TypedValue and no error.
            return new TypedValue();
        }

        ///<summary>
        /// Gibt die TypedValue aus der entsprechend aus dem Data-Telif des Objektinformationen entnommen werden.
        /// Flag bestimmt ob der DxfCode entnommen wird oder 1000=String in AutoCAD bestimmt werden soll!
        ///</summary>
        internal static TypedValue GetTypedValue(Object _obj, Boolean _asXData, int _IntegerAsDxfCode)
        {
            //Dxf-Code 1000 für XData wird verwendet
            //_asXData = true setzt die entsprechenden Dxf-code um
            //Int wird dann auf 1000 gesetzt !

            System.Type _objectType = _obj.GetType();

            // With _asXData, an int's code becomes _IntegerAsDxfCode + 1000. Example: 70 becomes
            // 1070.
            int _addValue = 0;
            if (_asXData)
            {//Wird es in den XData geschrieben, dann Dxf Code 1000 aufschlagen
                _addValue = 1000;
            }

            //text
            if (_objectType == typeof(string))
            {
                // Only strings and ints depend on _asXData; the other types always use fixed
                // codes.
                if (_asXData) { return new TypedValue((int)DxfCode.XTextString, (string)_obj); }
                return new TypedValue((int)DxfCode.Text, (string)_obj);
            }

            //real
            if (_objectType == typeof(double)) { return new TypedValue(1040, (double)_obj); }
            //int
            if (_objectType == typeof(int)) { return new TypedValue(_IntegerAsDxfCode + _addValue, (int)_obj); }
            //short
            if (_objectType == typeof(short)) { return new TypedValue(5003, (short)_obj); }
            //handle
            if (_objectType == typeof(ObjectId)) { return new TypedValue(1005, ((ObjectId)_obj).dtToHandleString()); }
            //Point2
            if (_objectType == typeof(Point2d)) { return new TypedValue(1010, (Point2d)_obj); }
            //Point3
            if (_objectType == typeof(Point3d)) { return new TypedValue(1011, (Point3d)_obj); }
            //bool
            if (_objectType == typeof(bool)) { if ((bool)_obj == true) { return new TypedValue(5021, -1); } else { return new TypedValue(5019, -1); } }
            //Layer
            if (_objectType == typeof(LayerTableRecord)) { return new TypedValue(1003, ((LayerTableRecord)_obj).Name); }

            // Unknown types, such as float or long, fall through to an empty TypedValue.
            return new TypedValue();
        }
        #endregion
        //---------------------------------------------------------------------
        #region PlotConfig
        //------------------------------------------
        //Gibt eine Liste der installierten Plotter
        internal static List<String> GetPrinters()
        {
            //Gibt eine Werteliste der installierten Plotter wieder
            //Zugriff auf den Plotter Pool
            PlotSettingsValidator _itemplotsettingsvalidator = PlotSettingsValidator.Current;
            //Sammlung der Plotter
            System.Collections.Specialized.StringCollection _plottersCol = _itemplotsettingsvalidator.GetPlotDeviceList();

            //In List übertragen
            List<String> _plotteritems = new List<String>();
            for (int i = 0; i < _plottersCol.Count; i++)
            {
                _plotteritems.Add(_plottersCol[i]);
            }

            //Rückgabe
            return _plotteritems;
        }

        internal static List<String> GetPlotStyleSheets()
        {
            //Zugriff auf den Plotter Pool
            PlotSettingsValidator _itemplotsettingsvalidator = PlotSettingsValidator.Current;
            //Sammlung der Plotstile
            System.Collections.Specialized.StringCollection _sheetCol = _itemplotsettingsvalidator.GetPlotStyleSheetList();

            //In List übertragen
            List<String> _plotteritems = new List<String>();
            for (int i = 0; i < _sheetCol.Count; i++)
            {
                _plotteritems.Add(_sheetCol[i]);
            }

            //Rückgabe
            return _plotteritems;
        }

        internal static List<String> GetCaononicalMediaNames(PlotSettings _ps)
        {
            //Dieses IPlotSettingsValidator-Objekt arbeitet in Verbindung mit Plotter- und Stiftformatierungsdateien (PC3- bzw. STB/CTB-Dateien), die den Plot-Geräte- und Plotformat-Pools von AutoCAD entnommen wird.
            PlotSettingsValidator _itemplotsettingsvalidator = PlotSettingsValidator.Current;
            // Media names depend on the plot device already set in _ps, so the device must be
            // chosen first.
            System.Collections.Specialized.StringCollection _sheetCol = _itemplotsettingsvalidator.GetCanonicalMediaNameList(_ps);
            
            //In List übertragen
            List<String> _roher = new List<String>();
            for (int i = 0; i < _sheetCol.Count; i++)
            {
                _roher.Add(_sheetCol[i]);
            }

            //Rückgabe
            return _roher;
        }
        #endregion
    }
    #endregion
    #endregion

    #region Ressources
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AcObjectExtensions
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AcObjectExtensions()
        {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The ResourceManager is created on first use and cached for later calls.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AcObjectExtensions", typeof(AcObjectExtensions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen
        ///   Threads für alle Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap cmdIcon
        {
            get
            {
                // Resolves with resourceCulture; if Culture is null, the thread's current UI
                // culture is used.
                object obj = ResourceManager.GetObject("cmdIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
    #endregion
}
