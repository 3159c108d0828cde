/*
 * Small helpers for AutoCAD tools: a file-open dialog with a German filter description per
 * extension, array copies that grow by one slot, and a cleaner that makes a string usable as a
 * name. FileOpenDialog builds its filter through GetFileDescription. The other classes are
 * independent of each other.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Windows.Media.Effects;
using PropertyChanged;


namespace LansaRio {
    public class FileHandling {
        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog yields no file name, for
        /// example after cancel; the ShowDialog result itself is not checked. With _OnlyExistFile
        /// true, the dialog refuses names of files that do not exist.
        /// </summary>
        public string FileOpenDialog(string _Extension, bool _OnlyExistFile) {
            System.Windows.Forms.OpenFileDialog _FileDialog = new System.Windows.Forms.OpenFileDialog();

            _FileDialog.CheckFileExists = _OnlyExistFile;
            _FileDialog.Filter = GetFileDescription(_Extension); ;
            _FileDialog.DefaultExt = "*." + _Extension;
            _FileDialog.ShowDialog();

            string _FileResult = _FileDialog.FileName;

            if (!string.IsNullOrEmpty(_FileResult))
                return _FileResult;

            return "";
        }
        /// <summary>
        /// Builds a filter string of the form description|pattern. For "txt" it returns
        /// "Textdatei|*.txt". An extension not in the table leaves the default "Datei|*." with no
        /// extension appended. Matching is case-sensitive, so "TXT" falls through to the default.
        /// </summary>
        private string GetFileDescription(string _extension) {
            const string _FILTER_DESC = "Datei";
            const string _FILTER_EXT = "*.";

            string[][] _dateitypen = new string[][] {
              new string[] {"xls", "Exceldatei"},
              new string[] {"txt", "Textdatei"},
              new string[] {"dxf", "AutoCAD-Austauschformat"},
              new string[] {"dwg", "AutoCAD-Zeichnung"}                  
            };

            string _result = _FILTER_DESC + "|" + _FILTER_EXT;

            // The loop does not stop at the first match; a later row with the same extension would
            // overwrite the result.
            for (int i = 0; i < _dateitypen.GetLength(0); i++) {
                if (_dateitypen[i][0] == _extension)
                    _result = _dateitypen[i][1] + "|*." + _extension;
            }

            return _result;
        }
    }
    public class ReDim {
        /// <summary>
        /// Each ReDim method returns a new array one longer than the input, with the elements
        /// copied in order and the extra last slot left at its default (null or zero). The input
        /// array is not changed; each call allocates a new array and copies.
        /// </summary>
        public string[] ReDimToString(string[] InputArray) {
            string[] _Out = new string[InputArray.Length + 1];
            Array.Copy(InputArray, _Out, InputArray.Length);

            return _Out;
        }
        public ObjectId[] ReDimToObjectId(ObjectId[] InputArray) {
            ObjectId[] _Out = new ObjectId[InputArray.Length + 1];
            Array.Copy(InputArray, _Out, InputArray.Length);

            return _Out;
        }
        public int[] ReDimToInt32(int[] InputArray) {
            int[] _Out = new int[InputArray.Length + 1];
            Array.Copy(InputArray, _Out, InputArray.Length);

            return _Out;
        }
        /// <summary>
        /// Only the outer array is copied; the inner arrays are shared with the input, and the new
        /// last row is null.
        /// </summary>
        public string[][] ReDimJaggedString(string[][] InputArray) {
            string[][] _Out = new string[InputArray.Length + 1][];
            Array.Copy(InputArray, _Out, InputArray.Length);

            return _Out;
        }

        public Document[] ReDimAcadDocument(Document[] InputArray)
        {
            Document[] _Out = new Document[InputArray.Length + 1];
            Array.Copy(InputArray, _Out, InputArray.Length);

            return _Out;
        }

        public PaletteSet[] ReDimPaletteSet(PaletteSet[] InputArray)
        {
            PaletteSet[] _Out = new PaletteSet[InputArray.Length + 1];
            Array.Copy(InputArray, _Out, InputArray.Length);

            return _Out;
        }
    }
    public class StringFunctions {
        /// <summary>
        /// Replaces every listed character with _ReplaceWith, then cuts the result to at most
        /// _TrimTo characters. For example, ToName("a.b#c", "_", 3) gives "a_b_c" and then "a_b". A
        /// negative _TrimTo makes Remove throw.
        /// </summary>
        public string ToName(string _Val, string _ReplaceWith, int _TrimTo) {
            string[] _InvSigns = new string[] {"#", "\\", "(", ")",
                                                "[", "]",
                                                "{", "}", "&",
                                                "%", "/", "$",
                                                "!", "<", ">",
                                                "|", ";", ":",
                                                ",", ".", ",",
                                                "\"", "°", "^",
                                                "´", "`", "+",
                                                "~", "?", "*", "'"};
            // Replacements run in array order, so a _ReplaceWith that itself contains a listed
            // character can be replaced again by a later entry.
            for (int i = 0; i < _InvSigns.GetLength(0); i++) {
                _Val = _Val.Replace(_InvSigns[i], _ReplaceWith);
            }

            if (_TrimTo < _Val.Length)
                _Val = _Val.Remove(_TrimTo);

            return _Val;
        }
    }
}
