/*
 * Keeps the attribute tag and block name list used to update elevation markers, loaded from an XML
 * file beside the assembly, and rewrites the marker attribute of matching block references. Load
 * writes a default configuration when the file is absent and then reads it back.
 * SetKotenBlockrefAttValues finds blocks that carry the tag. For each matching attribute it takes
 * the field-evaluated text if a nested field is found, otherwise the plain text, reduces it to
 * digits and dots, and prefixes a sign taken from the reference's Y position. FindObjectId and
 * GetDllArchitecture support the field step by turning the nested field id in a field code into an
 * ObjectId.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

// Autodesk
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

//elrevexTools
using AcElreVexTools.ToolMain;
using AcObjectExtensions;
using csExtensions;
using Interop;

namespace AcElreVexTools
{
    /// <summary>
    /// Einstellungen für das Aktualisieren der Höhenkoten
    /// </summary>
    public class Koten
    {
        #region Declaration
        /// <summary>
        /// File name of the configuration, resolved against the directory of the executing assembly
        /// in Load.
        /// </summary>
        private const String _CfgFileName = "ElreVex_KotenCFG.xml";
        #endregion

        #region Properties
        private List<String> _Blocks;
        public List<String> Blocks { get { return _Blocks; } set { _Blocks = value; } }

        private String _Attribut;
        public String Attribut { get { return _Attribut; } set { _Attribut = value; } }
        #endregion

        #region Constructors
        public Koten() { }

        /// <summary>
        /// Fills the default configuration. The flag's value is never read; it only selects this
        /// overload over the parameterless one, which leaves both fields null.
        /// </summary>
        public Koten(bool _new)
        {
            _Blocks = new List<string>{
                    "A-AL-KOTE_#-G",
                    "A-AL-KOTE_##-G",
                    "A-AL-KOTE_###-G",
                    "A-AL-KOTE_####-G",
                    "A-AL-KOTE_#####-G",
                    "`*U*"};
            _Attribut = "KOTE";
        }
        #endregion

        #region Load
        public static Koten Load()
        {
            String tDllPath = String.Format(@"{0}",
                new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName);

            // A trailing backslash is appended only if the directory lacks one, so the file name
            // can be concatenated directly.
            tDllPath += tDllPath.EndsWith(@"\") ? "" : @"\";

            // Defaults are written only when the file is missing, so an existing file is never
            // overwritten and edits to it persist between loads.
            if (!System.IO.File.Exists(tDllPath + _CfgFileName))
            {
                Koten tSettings = new Koten(_new: true);
                Serialize.ToXMLfile(tSettings, tDllPath + _CfgFileName);
            }

            return (Koten)Deserialize.FromXMLfile(typeof(Koten), tDllPath + _CfgFileName);
        }
        #endregion
        /// <summary>
        /// Returns 64 when the MSBuild-reported process architecture string ends in "64" (such as
        /// AMD64), otherwise 32. FindObjectId uses this to choose the integer width for the id.
        /// </summary>
        private static int GetDllArchitecture()
        {
            String tDllArch = Microsoft.Build.Utilities.ProcessorArchitecture.CurrentProcessArchitecture;

            if (tDllArch.EndsWith("64")) return 64;
            return 32;
        }

        /// <summary>
        /// Parses the first "%&lt;\_FldId n&gt;%" in a field code into an ObjectId and returns the
        /// text after its closing "&gt;%". Returns "" with ObjectId.Null when the marker is absent.
        /// </summary>
        public static string FindObjectId( string text, out ObjectId objId )
        {
            int pos = text.IndexOf( "%<\\_FldId " );
            if ( pos >= 0 )
            {
                // Example: "%<\_FldId 12345>%tail" gives strObj "12345", an ObjectId built from
                // pointer value 12345, and the return value "tail".
                int objPos = pos + "%<\\_FldId ".Length;
                string tmpText = text.Substring( objPos );
                int tmpPos = tmpText.IndexOf( ">%" );
                string strObj = tmpText.Remove( tmpPos );
                long id = 0;
                IntPtr i = new IntPtr( 0 );
                if ( 64 == GetDllArchitecture() )
                {
                    id = Convert.ToInt64( strObj );
                    i = new IntPtr( id );
                }
                else
                {
                    // On 32 bit, a value outside the Int32 range makes Convert.ToInt32 throw an
                    // OverflowException.
                    id = Convert.ToInt32( strObj );
                    i = new IntPtr( id );
                }
                objId = new ObjectId( i );
                return tmpText.Substring( tmpPos + ">%".Length );

            }
            objId = ObjectId.Null;
            return "";
        }



        /// <summary>
        /// Collects the ids of all references first and then processes each one. Every change takes
        /// effect only when the single transaction commits at the end.
        /// </summary>
        public void SetKotenBlockrefAttValues(Database _db)
        {
            ObjectIdCollection _objIds = new ObjectIdCollection();

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                #region collect BlockTableRecords
                // Block names are looked up by the upper-cased attribute tag.
                List<String> tBlocks = AcObjectExtensions._Database.dtGetBlocksWithAttribute(_db, _Attribut.ToUpper());

                BlockTableRecord tBTR;
                foreach (string s in tBlocks)
                {
                    tBTR = AcObjectExtensions._Database.dtGetBlockTableRecord(_db, tr, s);

                    // The two true arguments request direct references only and force id validity.
                    foreach (ObjectId id in tBTR.GetBlockReferenceIds(true, true))
                    {
                        _objIds.Add(id);
                    }
                    tBTR.Close();
                }
                #endregion
                AttributeReference _Att;
                String _TextValue;


                foreach (ObjectId _id in _objIds)
                {
                    BlockReference _br = (BlockReference)tr.GetObject(_id, OpenMode.ForRead);
                    foreach (ObjectId oid in _br.AttributeCollection)
                    {
                        _Att = (AttributeReference)tr.GetObject(oid, OpenMode.ForRead);
                        // The tag match ignores case because both sides are upper-cased.
                        if (_Att.Tag.ToUpper() == _Attribut.ToUpper())
                        {
                            // The plain attribute text is kept as the fallback when there is no
                            // field or no nested field id.
                            _TextValue = _Att.TextString;

                            _Att.getTextWithFieldCodes();
                            ObjectId _FieldID = _Att.dtGetField();
                            string _Format = "";

                            if (_FieldID != ObjectId.Null)
                            {
                                //Den Feldnamen auslesen
                                Field _FieldAttrib = (Field)tr.GetObject(_FieldID, OpenMode.ForWrite);

                                ObjectId _FieldID2 = ObjectId.Null;
                                FieldCodeWithChildren _FC = _FieldAttrib.GetFieldCodeWithChildren();
                                // The parent field's code embeds the child field's id.
                                // FindObjectId extracts it and leaves ObjectId.Null when the
                                // marker is absent.
                                FindObjectId(_FC.FieldCode, out _FieldID2);
                                if (_FieldID2 != ObjectId.Null)
                                {
                                    Field _Field = (Field)tr.GetObject(_FieldID2, OpenMode.ForWrite);
                                    _Format = _Field.Format;

                                    //Format für 2 oder 3 Nachkommastellen
                                    double d = Math.Round(_br.Position.Y, 3);
                                    // Precision follows the third decimal of Y rounded to 3
                                    // places. For 12.345 the fraction "345" has a non-zero third
                                    // digit, so %pr2 becomes %pr3. For 12.34 or 12.340 the format
                                    // falls back to %pr2.
                                    if (d.ToString(CultureInfo.InvariantCulture).Split('.').Length > 1 && d.ToString(CultureInfo.InvariantCulture).Split('.')[1].Length > 2 && d.ToString(CultureInfo.InvariantCulture).Split('.')[1].Substring(2, 1) != "0") _Format = _Format.Replace("%pr2", "%pr3");
                                    else _Format = _Format.Replace("%pr3", "%pr2");
                                    _Field.Format = _Format;

                                    // The child is evaluated before the parent, so the parent's
                                    // Value reflects the changed format.
                                    _Field.Evaluate();
                                    _Field.GetFieldCode(FieldCodeFlags.EvaluatedText);
                                    _Field.Close();
                                    _FieldAttrib.Evaluate();
                                    _TextValue = _FieldAttrib.Value.ToString();
                                }


                                _FieldAttrib.Close();


                            }

                            // Example: "-1,25 m" becomes "1.25m" after these replacements, and the
                            // loop below keeps only the characters that dtIsInteger accepts plus
                            // dots, giving "1.25".
                            _TextValue = _TextValue.Replace(",", ".");
                            _TextValue = _TextValue.Replace("-", "");
                            _TextValue = _TextValue.Replace(" ", "");
                            string _Value = "";

                            for (int i = 0; i < _TextValue.Length; i++)
                            {
                                if (_String.dtIsInteger(_TextValue.Substring(i, 1)) || _TextValue.Substring(i, 1) == ".")
                                    _Value += _TextValue.Substring(i, 1);
                            }

                            if (_Value != "")
                            {
                                // A value below 10 gets one leading space, so 1.25 becomes "
                                // 1.25".
                                if (Convert.ToDouble(_Value, CultureInfo.InvariantCulture) < 10)
                                    _Value = " " + _Value;

                                // Within a 0.002 tolerance of zero, the %%p plus/minus code is
                                // prefixed. Otherwise the sign follows Y, so Y = -1.25 yields "-
                                // 1.25".
                                if (_Double.dtEqual(_br.Position.Y, 0, 0.002))
                                {
                                    _Value = "%%p" + _Value;
                                }
                                else
                                {
                                    if (_br.Position.Y < 0)
                                        _Value = "-" + _Value;
                                    else if (_br.Position.Y > 0)
                                        _Value = "+" + _Value;
                                }
                                // The attribute was opened for read and is upgraded only when a
                                // non-empty value is written.
                                _Att.UpgradeOpen();
                                _Att.TextString = _Value;
                            }
                        }
                        _Att.Close();
                    }
                    _br.Close();
                }
                tr.Commit();
            }
        }


    }
}
