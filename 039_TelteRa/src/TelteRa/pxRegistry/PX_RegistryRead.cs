/*
 * Loads per-user program settings from a version-specific key under HKEY_CURRENT_USER, writes a
 * default for each expected value that is missing, and can write the settings back. The
 * constructor runs in a fixed order. It first seeds and reads the MKL subkeys into a Hashtable. It
 * then builds a default table whose paths hang off the folder above the assembly's folder, fills
 * in missing values, and copies every value into properties and into the numbered layer entries of
 * PX_RegLayers. SaveSettingsToRegistry writes properties and layers back and makes the MKL subkeys
 * match the Hashtable. GetAttributNameValue uses reflection to find the property carrying a given
 * UseForAttribut tag.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

// Microsoft
using Microsoft.Win32;

using JALMEFEN.Daten;

#endregion

namespace TelteRa.pxRegistry
{
    /// <summary>
    ///     Liest Einstellungen des "pxSetup.exe, aus der pipeXPRESS Registry Werden :
    ///         -  MKL-Einträge
    ///         -  Pfade für Cui, Mkl und Bauteile
    /// </summary>
    public class PX_RegistryRead
    {

        #region Private Fields

        /// <summary>
        /// Root for every key this class opens; the constructor assigns it before SetMKLStandards
        /// runs, because that call builds its subkeys from this field.
        /// </summary>
        private RegistryKey _HKCU;
        private string _pipeCurrentVersion;
        /// <summary>
        /// Opened once in the constructor and reused by SaveSettingsToRegistry; it stays null if
        /// the constructor's try block fails before the key is opened.
        /// </summary>
        private RegistryKey _pipeXpressReg;
        /// <summary>
        /// Reassigned by SetMKLStandards, ReadMKLSettings and SaveSettingsToRegistry, each of which
        /// reopens the MKL subkey before using it.
        /// </summary>
        private RegistryKey _pipeXpressRegMKL;
        /// <summary>
        /// Default text for each expected registry value, keyed by value name; an entry is written
        /// only where the registry lacks a value of that name, compared without regard to case.
        /// </summary>
        private Dictionary<string, string> _NeededRegValues;
        /// <summary>
        /// Outer keys are upper-cased MKL subkey names; each value is a Hashtable mapping that
        /// subkey's value names to their string data.
        /// </summary>
        private Hashtable _MKLausReg;
        private string _MKL_FILE;
        private string _MKL_LISP;
        private string _CUI_TYP;
        private string _CUI_NETWORK;
        private string _CUI_LOCAL;
        private string _PARTS_BAUTEILE;
        private string _PARTS_ATTSATZ;
        private string _PARTS_STLBLOCK;
        private string _PARTS_STLTITLE;
        private string _PARTS_STLXLSVORLAGE;
        private string _STARTSPALTE;
        private string _STARTZEILE;
        private string _BMPPLOTT;

        /// <summary>
        /// Defaults for the numbered layer colours. The constructor takes entry nr-1 for layer nr,
        /// with nr running from 1 to 15, so the list needs at least 15 entries or the indexer
        /// throws.
        /// </summary>
        private List<int> _Colors = new List<int>( new int[] {
            -14247680,
            -8388864,
            -16728065,
            -65536,
            -3368704,
            -33024,
            -8388609,
            -65345,
            -12648193,
            -8092540,
            -4259585,
            -16724839,
            -6716084,
            -8446208,
            -10518784
        });

        /// <summary>
        /// These initial texts double as defaults: the constructor copies them into the default
        /// table before the registry is read, and registry values then overwrite them through the
        /// properties.
        /// </summary>
        private string _BENENNUNG = "BENENNUNG";
        private string _LAENGE = "LAENGE1";
        private string _LTGNR = "LTGNR";
        private string _DN1 = "DN1";
        private string _DN2 = "DN2";
        private string _PN = "PN";
        private string _NORM = "NORM";
        private string _WERKSTOFF = "WERKSTOFF";
        private string _MKL = "MKL";
        private string _S1 = "S1";
        private string _S2 = "S2";
        private string _DA1 = "DA1";
        private string _DA2 = "DA2";
        private string _HERSTELLER = "HERSTELLER";
        private string _BESTELLNR = "BESTELLNR";
        private string _GEWICHT = "GEWICHT";
        private string _FREI1 = "FREI1";

        /// <summary>
        /// Layer-name defaults, written to the registry only when the matching value is absent and
        /// otherwise replaced by the stored text.
        /// </summary>
        private string _POINT_LAYER = "_HELPPOINT";
        private string _INSERT_LAYER = "LEITUNG";
        private string _MITTE_LAYER = "LEITUNG";
        private string _3d_LAYER = "0";
        private string _LINE_LAYER = "_ISOLINES";
        private string _CIRCLE_LAYER = "_ISOCIRCLE";
        /// <summary>
        /// Colour defaults go into the registry as decimal text; _col3D has no initializer, so its
        /// default is 0 and is written as "0".
        /// </summary>
        private int _colINSERT = 256;
        private int _colMITTE = 256;
        private int _colLINE = 256;
        private int _colCIRCLE = 256;
        private int _col3D;
        private int _colHelpPoint = -65536;
        /// <summary>
        /// The numbered layer defaults built in the constructor use the literal "L-" and do not
        /// read this field.
        /// </summary>
        private string _PREFIX = "L-";

        /// <summary>
        /// Filled by the constructor from the numbered Col, LtgLay and LtgDescr values;
        /// SaveSettingsToRegistry writes each entry back under its two-digit number.
        /// </summary>
        private PX_RegLayers _regLayers;

        #endregion


        #region Properties

        /// <summary>
        ///     Hashtable mit den MKL-Einträgen aus der Registry
        /// </summary>
        public Hashtable MKLausReg
        {
            // ReadMKLSettings replaces the whole table. SaveSettingsToRegistry treats its keys as
            // the set of MKL subkeys to keep, so a key removed here is deleted from the registry
            // on the next save.
            set { _MKLausReg = value; }
            get { return _MKLausReg; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\MKL_FILE'
        /// </summary>
        public string MKL_FILE
        {
            set { _MKL_FILE = value; }
            get { return _MKL_FILE; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\MKL_LISP'
        /// </summary>
        public string MKL_LISP
        {
            set { _MKL_LISP = value; }
            get { return _MKL_LISP; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\CUI_TYP'
        /// </summary>
        public string CUI_TYP
        {
            set { _CUI_TYP = value; }
            get { return _CUI_TYP; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\CUI_NETWORK'
        /// </summary>
        public string CUI_NETWORK
        {
            set { _CUI_NETWORK = value; }
            get { return _CUI_NETWORK; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\CUI_LOCAL'
        /// </summary>
        public string CUI_LOCAL
        {
            set { _CUI_LOCAL = value; }
            get { return _CUI_LOCAL; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\PARTS_BAUTEILE'
        /// </summary>
        public string PARTS_BAUTEILE
        {
            set { _PARTS_BAUTEILE = value; }
            get { return _PARTS_BAUTEILE; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\PARTS_ATTSATZ'
        /// </summary>
        public string PARTS_ATTSATZ
        {
            set { _PARTS_ATTSATZ = value; }
            get { return _PARTS_ATTSATZ; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\PARTS_STLBLOCK'
        /// </summary>
        public string PARTS_STLBLOCK
        {
            set { _PARTS_STLBLOCK = value; }
            get { return _PARTS_STLBLOCK; }
        }


        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\PARTS_STLTITLE'
        /// </summary>
        public string PARTS_STLTITLE
        {
            set { _PARTS_STLTITLE = value; }
            get { return _PARTS_STLTITLE; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\PARTS_STLXLSVORLAGE'
        /// </summary>
        public string PARTS_STLXLSVORLAGE
        {
            set { _PARTS_STLXLSVORLAGE = value; }
            get { return _PARTS_STLXLSVORLAGE; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\STARTSPALTE'
        /// </summary>
        public string STARTSPALTE
        {
            set { _STARTSPALTE = value; }
            get { return _STARTSPALTE; }
        }


        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\STARTZEILE'
        /// </summary>
        public string STARTZEILE
        {
            set { _STARTZEILE = value; }
            get { return _STARTZEILE; }
        }

        /// <summary>
        ///     'HKEY_CURRENT_USER\Software\FenveRen\pipeXPRESS_VERSION\BMPPLOTT'
        /// </summary>
        public string BMPPLOTT
        {
            set { _BMPPLOTT = value; }
            get { return _BMPPLOTT; }
        }

        /// <summary>
        /// GetAttributNameValue finds this property through the tag alone, not through the property
        /// name, so each tag value should sit on only one property for that lookup to have a single
        /// answer.
        /// </summary>
        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.BENENNUNG)]
        public string BENENNUNG
        {
            set { _BENENNUNG = value; }
            get { return _BENENNUNG; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.LAENGE)]
        public string LAENGE
        {
            set { _LAENGE = value; }
            get { return _LAENGE; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.LTGNR)]
        public string LTGNR
        {
            set { _LTGNR = value; }
            get { return _LTGNR; }
        }

        /// <summary>
        /// Stored under the registry name "DN", not "DN1", when defaults are written, when values
        /// are read and when settings are saved.
        /// </summary>
        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.DN)]
        public string DN1
        {
            set { _DN1 = value; }
            get { return _DN1; }
        }

        /// <summary>
        /// Registry name "DN2"; the tag value DN2 differs from the DN tag on DN1, so the two
        /// properties are found separately.
        /// </summary>
        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.DN2)]
        public string DN2
        {
            set { _DN2 = value; }
            get { return _DN2; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.PN)]
        public string PN
        {
            set { _PN = value; }
            get { return _PN; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.NORM)]
        public string NORM
        {
            set { _NORM = value; }
            get { return _NORM; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.WERKSTOFF)]
        public string WERKSTOFF
        {
            set { _WERKSTOFF = value; }
            get { return _WERKSTOFF; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.MKL)]
        public string MKL
        {
            set { _MKL = value; }
            get { return _MKL; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.S1)]
        public string S1
        {
            set { _S1 = value; }
            get { return _S1; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.S2)]
        public string S2
        {
            set { _S2 = value; }
            get { return _S2; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.DA1)]
        public string DA1
        {
            set { _DA1 = value; }
            get { return _DA1; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.DA2)]
        public string DA2
        {
            set { _DA2 = value; }
            get { return _DA2; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.HERSTELLER)]
        public string HERSTELLER
        {
            set { _HERSTELLER = value; }
            get { return _HERSTELLER; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.BESTELLNR)]
        public string BESTELLNR
        {
            set { _BESTELLNR = value; }
            get { return _BESTELLNR; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.GEWICHT)]
        public string GEWICHT
        {
            set { _GEWICHT = value; }
            get { return _GEWICHT; }
        }

        [UseForAttributAttribute(UseForAttributAttribute.UseForAttributName.FREI1)]
        public string FREI1
        {
            set { _FREI1 = value; }
            get { return _FREI1; }
        }

        public string POINT_LAYER
        {
            set { _POINT_LAYER = value; }
            get { return _POINT_LAYER; }
        }

        public string INSERT_LAYER
        {
            set { _INSERT_LAYER = value; }
            get { return _INSERT_LAYER; }
        }

        public string MITTE_LAYER
        {
            set { _MITTE_LAYER = value; }
            get { return _MITTE_LAYER; }
        }

        /// <summary>
        /// Backs the registry value "3D_LAYER"; the property name differs because a C# identifier
        /// cannot start with a digit.
        /// </summary>
        public string D3_LAYER
        {
            set { _3d_LAYER = value; }
            get { return _3d_LAYER; }
        }

        public string LINE_LAYER
        {
            set { _LINE_LAYER = value; }
            get { return _LINE_LAYER; }
        }

        public string CIRCLE_LAYER
        {
            set { _CIRCLE_LAYER = value; }
            get { return _CIRCLE_LAYER; }
        }

        public int ColINSERT
        {
            set { _colINSERT = value; }
            get { return _colINSERT; }
        }

        public int ColMITTE
        {
            set { _colMITTE = value; }
            get { return _colMITTE; }
        }

        public int ColLINE
        {
            set { _colLINE = value; }
            get { return _colLINE; }
        }

        public int ColCIRCLE
        {
            set { _colCIRCLE = value; }
            get { return _colCIRCLE; }
        }

        /// <summary>
        /// Registry value "Col3d". Its name starts with "Col" but carries no number, so the
        /// constructor's second pass skips it explicitly.
        /// </summary>
        public int Col3D
        {
            set { _col3D = value; }
            get { return _col3D; }
        }

        public int ColHelpPoint
        {
            set { _colHelpPoint = value; }
            get { return _colHelpPoint; }
        }

        public string PREFIX
        {
            set { _PREFIX = value; }
            get { return _PREFIX; }
        }


        /// <summary>
        /// The same instance is filled during construction and enumerated on save, so changes made
        /// through it are what SaveSettingsToRegistry writes.
        /// </summary>
        public PX_RegLayers RegLayers
        {
            get { return _regLayers; }
            set { _regLayers = value; }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// The MKL subkeys are seeded and read before anything else, outside the try block, so a
        /// registry failure there propagates to the caller instead of showing the error box.
        /// </summary>
        public PX_RegistryRead(string _pipeVersion)
        {

            // Must be assigned first, because SetMKLStandards, called a few lines below, opens its
            // keys through this field.
            _HKCU = Registry.CurrentUser;
            _pipeCurrentVersion = "";

            _NeededRegValues = new Dictionary<string, string>();
            _MKLausReg = new Hashtable();
            // Starting every path property at an empty string keeps them non-null even when the
            // try block below fails before copying registry values.
            _MKL_FILE = "";
            _MKL_LISP = "";
            _CUI_TYP = "";
            _CUI_NETWORK = "";
            _CUI_LOCAL = "";
            _PARTS_BAUTEILE = "";
            _PARTS_ATTSATZ = "";
            _PARTS_STLBLOCK = "";
            _PARTS_STLTITLE = "";
            _PARTS_STLXLSVORLAGE = "";
            _STARTSPALTE = "";
            _STARTZEILE = "";
            _BMPPLOTT = "";

            // Created before the loops below call SetLayerColor, SetLayerName and
            // SetLayerDescription on it.
            _regLayers = new PX_RegLayers();

            // Kept so SaveSettingsToRegistry can reopen the MKL subkey for the same version.
            _pipeCurrentVersion = _pipeVersion;

            //Zusätzliche settings für den MKl im Registry Anlegen
            SetMKLStandards(_pipeVersion);

            // Registry default
            string _xmlLocation = GetXmlLocation();

            // GetXmlLocation returns the assembly's folder, and this strips that folder's last
            // segment to get its parent. Example: "C:\Prog\px\bin" splits into C:, Prog, px and
            // bin; removing the three characters of "bin" leaves "C:\Prog\px\".
            string[] _strAssemblyLocation = _xmlLocation.Split(new char[] { '\\' },
                StringSplitOptions.RemoveEmptyEntries);

            string _assemblyDLL = _strAssemblyLocation[_strAssemblyLocation.Length - 1];
            string _installPath = _xmlLocation.Substring(0, _xmlLocation.Length - _assemblyDLL.Length);

            // Guarantees a trailing separator so the relative parts below can be appended
            // directly.
            if (!_installPath.EndsWith(@"\"))
            {
                _installPath += @"\";
            }

            // Dictionary.Add throws on a repeated key, so each value name may appear only once.
            // MKL_INI is written as a default but has no property and no case in the switch below.
            _NeededRegValues.Add("MKL_FILE", _installPath + @"BTLSP\MKLxls\MKL.xls");
            _NeededRegValues.Add("MKL_LISP", _installPath + @"BTLSP\");
            _NeededRegValues.Add("MKL_INI", _installPath + @"BTLSP\MKLxls\MKL.INI");

            // CUI_TYP defaults to the literal "LOCAL" rather than to a path; both CUI path
            // defaults point at the same file.
            _NeededRegValues.Add("CUI_TYP", "LOCAL");
            _NeededRegValues.Add("CUI_NETWORK", _installPath + @"MNU\pipexpress.cuix");
            _NeededRegValues.Add("CUI_LOCAL", _installPath + @"MNU\pipexpress.cuix");

            _NeededRegValues.Add("PARTS_BAUTEILE", _installPath + @"BlockBT\");
            _NeededRegValues.Add("PARTS_ATTSATZ", _installPath + @"pipeDWG\PIPE_ATTSATZ.dwg");
            _NeededRegValues.Add("PARTS_STLBLOCK", _installPath + @"pipeDWG\STUECKL-TEXT.dwg");
            _NeededRegValues.Add("PARTS_STLTITLE", _installPath + @"pipeDWG\STUECKL-TITEL.dwg");
            _NeededRegValues.Add("PARTS_STLXLSVORLAGE", _installPath + @"StkVorlage\-V-Stückl.xls");

            // Start column and row are kept as text, both in the registry and in the STARTSPALTE
            // and STARTZEILE properties.
            _NeededRegValues.Add("STARTSPALTE", "3");
            _NeededRegValues.Add("STARTZEILE", "10");
            _NeededRegValues.Add("BMPPLOTT", _installPath + @"Plotters");

            // Builds defaults for layers 1 to 15 with two-digit suffixes. For nr = 1 it adds
            // "Col01" = _Colors[0] as text, "LtgLay01" = "L-01" and "LtgDescr01" =
            // "Leitungslayer01".
            for (int nr = 1; nr < 15 + 1; nr++)
            {
                _NeededRegValues.Add("Col" + nr.ToString("00"), (this._Colors[nr - 1]).ToString());
                _NeededRegValues.Add("LtgLay" + nr.ToString("00"), "L-" + nr.ToString("00"));
                _NeededRegValues.Add("LtgDescr" + nr.ToString("00"), "Leitungslayer" + nr.ToString("00"));
            }

            // The properties still hold their field initializers at this point, so these defaults
            // are the initial texts, such as "LAENGE1" for LAENGE.
            _NeededRegValues.Add("BENENNUNG", this.BENENNUNG);
            _NeededRegValues.Add("LAENGE", this.LAENGE);
            _NeededRegValues.Add("LTGNR", this.LTGNR);
            _NeededRegValues.Add("DN", this.DN1);
            _NeededRegValues.Add("DN2", this.DN2);
            _NeededRegValues.Add("PN", this.PN);
            _NeededRegValues.Add("NORM", this.NORM);
            _NeededRegValues.Add("WERKSTOFF", this.WERKSTOFF);
            _NeededRegValues.Add("MKL", this.MKL);
            _NeededRegValues.Add("S1", this.S1);
            _NeededRegValues.Add("S2", this.S2);
            _NeededRegValues.Add("DA1", this.DA1);
            _NeededRegValues.Add("DA2", this.DA2);
            _NeededRegValues.Add("HERSTELLER", this.HERSTELLER);
            _NeededRegValues.Add("BESTELLNR", this.BESTELLNR);
            _NeededRegValues.Add("GEWICHT", this.GEWICHT);
            _NeededRegValues.Add("FREI1", this.FREI1);

            _NeededRegValues.Add("INSERT_LAYER", this.INSERT_LAYER);
            _NeededRegValues.Add("MITTE_LAYER", this.INSERT_LAYER);
            _NeededRegValues.Add("LINE_LAYER", this.LINE_LAYER);
            _NeededRegValues.Add("3D_LAYER", this.D3_LAYER);
            _NeededRegValues.Add("CIRCLE_LAYER", this.CIRCLE_LAYER);
            _NeededRegValues.Add("POINT_LAYER", this.POINT_LAYER);

            // Colour defaults come from the fields as decimal text; the switch below parses them
            // back with Convert.ToInt32.
            _NeededRegValues.Add("ColInsert", this._colINSERT.ToString());
            _NeededRegValues.Add("ColMitte", this._colMITTE.ToString());
            _NeededRegValues.Add("ColLine", this._colLINE.ToString());
            _NeededRegValues.Add("Col3d", this._col3D.ToString());
            _NeededRegValues.Add("ColCircle", this._colCIRCLE.ToString());
            _NeededRegValues.Add("ColHelpPoint", this._colHelpPoint.ToString());


            _NeededRegValues.Add("PREFIX", this.PREFIX);

            // Any exception from here on, whether from registry access, a cast or a number
            // conversion, ends the reading and shows the generic error box. Values not yet copied
            // keep their defaults.
            try
            {

                // CreateSubKey opens the key if it exists and creates it otherwise, returning it
                // writable, which the default writes below need.
                _pipeXpressReg = _HKCU.CreateSubKey(@"Software\FenveRen\" + _pipeVersion);

                string[] _regValueNames = _pipeXpressReg.GetValueNames();
                // Upper-casing the names lets the check below find an existing value whatever case
                // it was stored in.
                _regValueNames = Array.ConvertAll(_regValueNames, s => s.ToUpper());

                // Set to false once any default has to be written, which triggers the message
                // after both loops.
                bool _settingsOK = true;
                int n = 0;

                // Standard Registry rein schreiben 
                foreach (string keyName in _NeededRegValues.Keys)
                {
                    // Existing values are never overwritten here; only a missing name gets its
                    // default, and then it is read back like every other value.
                    if (!_regValueNames.Contains(keyName.ToUpper()))
                    {
                        _settingsOK = false;
                        _pipeXpressReg.SetValue(keyName, _NeededRegValues[keyName]);

                    }

                    // Registry HashTable aufbauen
                    string _value = (string)_pipeXpressReg.GetValue(keyName);

                    // Cases match the dictionary's exact key spelling. Each named setting goes to
                    // its property, and colour settings are parsed with Convert.ToInt32, so
                    // non-numeric text throws and ends the reading.
                    switch (keyName)
                    {
                        case "MKL_FILE": this.MKL_FILE = _value; break;
                        case "MKL_LISP": this.MKL_LISP = _value; break;

                        case "CUI_TYP": this.CUI_TYP = _value; break;
                        case "CUI_NETWORK": this.CUI_NETWORK = _value; break;
                        case "CUI_LOCAL": this.CUI_LOCAL = _value; break;

                        case "PARTS_BAUTEILE": this.PARTS_BAUTEILE = _value; break;
                        case "PARTS_ATTSATZ": this.PARTS_ATTSATZ = _value; break;
                        case "PARTS_STLBLOCK": this.PARTS_STLBLOCK = _value; break;
                        case "PARTS_STLTITLE": this.PARTS_STLTITLE = _value; break;
                        case "PARTS_STLXLSVORLAGE": this.PARTS_STLXLSVORLAGE = _value; break;

                        case "STARTSPALTE": this.STARTSPALTE = _value; break;
                        case "STARTZEILE": this.STARTZEILE = _value; break;
                        case "BMPPLOTT": this.BMPPLOTT = _value; break;

                        case "BENENNUNG": this.BENENNUNG = _value; break;
                        case "LAENGE": this.LAENGE = _value; break;
                        case "LTGNR": this.LTGNR = _value; break;
                        case "DN": this.DN1 = _value; break;
                        case "DN2": this.DN2 = _value; break;
                        case "PN": this.PN = _value; break;
                        case "NORM": this.NORM = _value; break;
                        case "WERKSTOFF": this.WERKSTOFF = _value; break;
                        case "MKL": this.MKL = _value; break;
                        case "S1": this.S1 = _value; break;
                        case "S2": this.S2 = _value; break;
                        case "DA1": this.DA1 = _value; break;
                        case "DA2": this.DA2 = _value; break;
                        case "HERSTELLER": this.HERSTELLER = _value; break;
                        case "BESTELLNR": this.BESTELLNR = _value; break;
                        case "GEWICHT": this.GEWICHT = _value; break;
                        case "FREI1": this.FREI1 = _value; break;

                        case "INSERT_LAYER": this.INSERT_LAYER = _value; break;
                        case "MITTE_LAYER": this.MITTE_LAYER = _value; break;
                        case "LINE_LAYER": this.LINE_LAYER = _value; break;
                        case "3D_LAYER": this.D3_LAYER = _value; break;
                        case "CIRCLE_LAYER": this.CIRCLE_LAYER = _value; break;
                        case "POINT_LAYER": this.POINT_LAYER = _value; break;

                        case "ColInsert": this.ColINSERT = Convert.ToInt32(_value); break;
                        case "ColMitte": this.ColMITTE = Convert.ToInt32(_value); break;
                        case "ColLine": this.ColLINE = Convert.ToInt32(_value); break;
                        case "Col3d": this.Col3D = Convert.ToInt32(_value); break;
                        case "ColCircle": this.ColCIRCLE = Convert.ToInt32(_value); break;
                        case "ColHelpPoint": this.ColHelpPoint = Convert.ToInt32(_value); break;

                        case "PREFIX": this.PREFIX = _value; break;

                        default:
                            // Numbered layer keys are decoded by stripping the fixed prefix:
                            // "Col07" gives Substring(3) "07", so 7; "LtgLay12" gives
                            // Substring(6); "LtgDescr12" gives Substring(8). Other names, such as
                            // MKL_INI, change nothing.
                            if (keyName.ToUpper().StartsWith("COL"))
                            {
                                int _nummer = Convert.ToInt16(keyName.Substring(3));
                                this._regLayers.SetLayerColor(_nummer, Convert.ToInt32(_value));
                            }
                            else if (keyName.ToUpper().StartsWith("LTGLAY"))
                            {
                                int _nummer = Convert.ToInt16(keyName.Substring(6));
                                this._regLayers.SetLayerName(_nummer, _value);
                            }
                            else if (keyName.ToUpper().StartsWith("LTGDESCR"))
                            {
                                int _nummer = Convert.ToInt16(keyName.Substring(8));
                                this._regLayers.SetLayerDescription(_nummer, _value);
                            }
                            break;
                    }

                    n++;
                }

                // Second pass over the names that existed before any default was written. It picks
                // up numbered layers beyond the 15 defaults, such as COL16, and sets layers 1 to
                // 15 again with the same stored values.
                foreach (string keyName in _regValueNames)
                {
                    // Names here are upper case; the value is read under its stored name, as a
                    // registry that compares names with case would not find it otherwise.
                    string _value = (string)_pipeXpressReg.GetValue(_pipeXpressReg.GetValueNames().First(s => s.ToUpper() == keyName));

                    // The names here are already upper case. The six unnumbered colour settings
                    // start with "COL" too, and without these continue statements Convert.ToInt16
                    // would get text such as "INSERT" and throw.
                    switch (keyName)
                    {
                        case "COLINSERT": continue;
                        case "COLMITTE": continue;
                        case "COLLINE": continue;
                        case "COL3D": continue;
                        case "COLCIRCLE": continue;
                        case "COLHELPPOINT": continue;
                        default:
                            // Any other name beginning with "COL" must have only a number after
                            // those three letters, or the conversion throws and the catch shows
                            // the error box; names without these prefixes are ignored.
                            if (keyName.ToUpper().StartsWith("COL"))
                            {
                                int _nummer = Convert.ToInt16(keyName.Substring(3));
                                this._regLayers.SetLayerColor(_nummer, Convert.ToInt32(_value));
                            }
                            else if (keyName.ToUpper().StartsWith("LTGLAY"))
                            {
                                int _nummer = Convert.ToInt16(keyName.Substring(6));
                                this._regLayers.SetLayerName(_nummer, _value);
                            }
                            else if (keyName.ToUpper().StartsWith("LTGDESCR"))
                            {
                                int _nummer = Convert.ToInt16(keyName.Substring(8));
                                this._regLayers.SetLayerDescription(_nummer, _value);
                            }
                            break;
                    }

                    n++;
                }


                // Messagebox, wenn Neue Registry erstellt werden muss
                if (!_settingsOK)
                {
                    // Shown once, after both passes, when at least one value was missing and
                    // received its default.
                    System.Windows.Forms.MessageBox.Show("Fehlerhafte Installation" + "\n\n" +
                       "Programmeinstellungen mit Standardwerten erstellt.", "pipeXPRESS",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            catch
            {
                // Reached on any failure in the block above, including a stored value of a
                // non-string type whose cast to string throws. The object is still constructed
                // with whatever values were assigned so far.
                System.Windows.Forms.MessageBox.Show("Fehlerhafte Installation",
                    "pipeXPRESS",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns true only if every write succeeds. An exception stops the writing and returns
        /// false, and values written before it stay in the registry.
        /// </summary>
        public bool SaveSettingsToRegistry()
        { 
            bool _saveOK = false;

            try
            {

                // Writes through the key opened by the constructor; if that key was never opened,
                // the first call throws and the method returns false.
                _pipeXpressReg.SetValue("MKL_FILE", this.MKL_FILE);
                _pipeXpressReg.SetValue("MKL_LISP", this.MKL_LISP);

                _pipeXpressReg.SetValue("CUI_TYP", this.CUI_TYP);
                _pipeXpressReg.SetValue("CUI_LOCAL", this.CUI_LOCAL);
                _pipeXpressReg.SetValue("CUI_NETWORK", this.CUI_NETWORK);

                _pipeXpressReg.SetValue("PARTS_BAUTEILE", this.PARTS_BAUTEILE);
                _pipeXpressReg.SetValue("PARTS_ATTSATZ", this.PARTS_ATTSATZ);
                _pipeXpressReg.SetValue("PARTS_STLBLOCK", this.PARTS_STLBLOCK);
                _pipeXpressReg.SetValue("PARTS_STLTITLE", this.PARTS_STLTITLE);
                _pipeXpressReg.SetValue("PARTS_STLXLSVORLAGE", this.PARTS_STLXLSVORLAGE);

                _pipeXpressReg.SetValue("STARTSPALTE", this.STARTSPALTE);
                _pipeXpressReg.SetValue("STARTZEILE", this.STARTZEILE);
                _pipeXpressReg.SetValue("BMPPLOTT", this.BMPPLOTT);

                // Each layer is written under its number formatted to at least two digits, so
                // layer 3 gives "Col03", "LtgLay03" and "LtgDescr03", matching the names the
                // constructor parses.
                foreach (PX_RegLayer _layer in this._regLayers)
                {
                    string _nummer = _layer.Nummer.ToString("00");
                    _pipeXpressReg.SetValue("Col" + _nummer, _layer.Color.ToString());
                    _pipeXpressReg.SetValue("LtgLay" + _nummer, _layer.Name.ToString());
                    _pipeXpressReg.SetValue("LtgDescr" + _nummer, _layer.Description.ToString());
                }

                _pipeXpressReg.SetValue("BENENNUNG", this.BENENNUNG);
                _pipeXpressReg.SetValue("LAENGE", this.LAENGE);
                _pipeXpressReg.SetValue("LTGNR", this.LTGNR);
                _pipeXpressReg.SetValue("DN", this.DN1);
                _pipeXpressReg.SetValue("DN2", this.DN2);
                _pipeXpressReg.SetValue("PN", this.PN);
                _pipeXpressReg.SetValue("NORM", this.NORM);
                _pipeXpressReg.SetValue("WERKSTOFF", this.WERKSTOFF);
                _pipeXpressReg.SetValue("MKL", this.MKL);
                _pipeXpressReg.SetValue("S1", this.S1);
                _pipeXpressReg.SetValue("S2", this.S2);
                _pipeXpressReg.SetValue("DA1", this.DA1);
                _pipeXpressReg.SetValue("DA2", this.DA2);
                _pipeXpressReg.SetValue("HERSTELLER", this.HERSTELLER);
                _pipeXpressReg.SetValue("BESTELLNR", this.BESTELLNR);
                _pipeXpressReg.SetValue("GEWICHT", this.GEWICHT);
                _pipeXpressReg.SetValue("FREI1", this.FREI1);

                _pipeXpressReg.SetValue("INSERT_LAYER", this.INSERT_LAYER);
                _pipeXpressReg.SetValue("MITTE_LAYER", this.MITTE_LAYER);
                _pipeXpressReg.SetValue("LINE_LAYER", this.LINE_LAYER);
                _pipeXpressReg.SetValue("3D_LAYER", this.D3_LAYER);
                _pipeXpressReg.SetValue("CIRCLE_LAYER", this.CIRCLE_LAYER);
                _pipeXpressReg.SetValue("POINT_LAYER", this.POINT_LAYER);

                // Colours are saved as decimal text, the same form the constructor reads with
                // Convert.ToInt32.
                _pipeXpressReg.SetValue("ColInsert", this._colINSERT.ToString());
                _pipeXpressReg.SetValue("ColMitte", this._colMITTE.ToString());
                _pipeXpressReg.SetValue("ColLine", this._colLINE.ToString());
                _pipeXpressReg.SetValue("Col3d", this._col3D.ToString());
                _pipeXpressReg.SetValue("ColCircle", this._colCIRCLE.ToString());
                _pipeXpressReg.SetValue("ColHelpPoint", this._colHelpPoint.ToString());

                _pipeXpressReg.SetValue("PREFIX", this.PREFIX);


                // Reopens the MKL subkey for the version given to the constructor.
                _pipeXpressRegMKL = _HKCU.CreateSubKey(@"Software\FenveRen\" + _pipeCurrentVersion + @"\MKL");


                // Alle vorhandenen Keys holen
                string[] _regValueNamesMKL = _pipeXpressRegMKL.GetSubKeyNames();
                // The snapshot is taken before any MKL writes, so subkeys created in the loop
                // below are never candidates for deletion.
                _regValueNamesMKL = Array.ConvertAll(_regValueNamesMKL, s => s.ToUpper());
                List<string> _mklRegMitDefaultWerten = new List<string>();
                _mklRegMitDefaultWerten.AddRange(_regValueNamesMKL);


                // Each table key becomes a subkey and each inner entry becomes a string value.
                // Inner values must be strings or the cast throws, and values already in a subkey
                // but missing from its table are left untouched.
                foreach (string txt in MKLausReg.Keys)
                {
                    RegistryKey _temp = _pipeXpressRegMKL.CreateSubKey(txt);

                    Hashtable _hash = (Hashtable)MKLausReg[txt];

                    foreach (string _key in _hash.Keys)
                    {
                        _temp.SetValue(_key, (string)_hash[_key]);
                    }
                }

                // Alle Werte loeschen die nicht im unveränderten Registry vorhanden waren
                foreach (string _mklRegValue in _mklRegMitDefaultWerten)
                {
                    // Deletes, with all their values, subkeys that existed before this save but
                    // are no longer keys of MKLausReg. Registry key names ignore case, so the
                    // upper-cased snapshot name still finds the subkey.
                    if (!_MKLausReg.Contains(_mklRegValue))
                        _pipeXpressRegMKL.DeleteSubKeyTree(_mklRegValue);
                }


                // Reached only when every setting, layer and MKL entry was written and every stale
                // subkey removed.
                _saveOK = true;
            }
            catch 
            {
            }

            return _saveOK;
        }


        /// <param name="_UseForAttribute"></param>
        public string GetAttributNameValue(UseForAttributAttribute _UseForAttribute)
        {
            // Scans public properties for a UseForAttribut tag whose _UseFor equals the argument's
            // and returns that property's current string. For the DN tag it returns DN1, which is
            // "DN1" unless the registry value "DN" changed it. It returns null when no property
            // matches.
            string result = null;
            foreach (PropertyInfo property in this.GetType().GetProperties())
            {
                Object[] _atts = property.GetCustomAttributes(true);
                if (_atts.Length > 0)
                {
                    foreach (object _att in _atts)
                    {
                        // The type comparison is exact, so an attribute derived from
                        // UseForAttributAttribute is not matched.
                        if ((_att.GetType() == typeof(UseForAttributAttribute)) &&
                            (((UseForAttributAttribute)_att)._UseFor == _UseForAttribute._UseFor))
                        {
                            result = (string)property.GetValue(this, null);
                            break;
                        }
                    }
                }
                // The inner break only leaves the attribute loop. A matching property whose value
                // is null leaves result null, so the scan moves on to the remaining properties.
                if (result != null)
                    break;
            }
            return result;
        }

    #endregion


    #region Private Methods

    private string GetXmlLocation()
    {
        // Returns the folder of the running assembly, not a file path. For "C:\Prog\px\bin\x.dll"
        // this gives "C:\Prog\px\bin", which the constructor then trims to its parent.
        string strAssemblyLocation = Assembly.GetExecutingAssembly().Location;
        FileInfo fileInfo = new FileInfo(strAssemblyLocation);
        return fileInfo.DirectoryName;
    }

        /// <summary>
        /// Creates every default MKL entry whose subkey is absent and then reloads MKLausReg from
        /// the registry. Existing entries are never overwritten, and a deleted default reappears at
        /// the next construction.
        /// </summary>
        private void SetMKLStandards(string _pipeVersion)
    {

        // Opens or creates the MKL subkey below the version key; it must exist before subkeys can
        // be listed or added.
        _pipeXpressRegMKL = _HKCU.CreateSubKey(@"Software\FenveRen\" + _pipeVersion + @"\MKL");


        // Alle vorhandenen Keys holen
        string[] _regValueNamesMKL = _pipeXpressRegMKL.GetSubKeyNames();
        _regValueNamesMKL = Array.ConvertAll(_regValueNamesMKL, s => s.ToUpper());
        List<string> _mklRegMitDefaultWerten = new List<string>();
        _mklRegMitDefaultWerten.AddRange(_regValueNamesMKL);

        // MKL standard - werte ------------------
        Hashtable _MKLreg = new Hashtable();

        // Every default entry carries the same three value names. Hashtable.Add throws on a
        // repeated MKL number, and because this runs outside the constructor's try block, such an
        // exception escapes the constructor.
        Hashtable _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Aluminium  PN10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "Alu Rilsan";
        _MKLreg.Add("110", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Edelstahl  PN10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "1.4571";
        _MKLreg.Add("210", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Duktiler Guss  PN10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("310", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Mannesmann Pressfitting VA PN10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "1.4571";
        _MKLreg.Add("410", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Allgemeine Armaturen";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("500", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "EBRO";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("501", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "ERHARD";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("502", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "VAG";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("503", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "NOREVA-MEER";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("504", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Belüfter allg";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("505", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "MANKENBERG";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("506", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "SOCLA-Danfoss";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("507", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Stahl  PN 10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "St 35.8I, 610-GESCHWEIßT";
        _MKLreg.Add("610", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Stahl  PN 10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "St 35.8I, 610-NAHTLOS";
        _MKLreg.Add("611", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Stahl  PN 10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "St 35.8I, 610-NAHTLOS ISOLIERT";
        _MKLreg.Add("612", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Meßgeräte";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("700", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PP PN6 Simona";
        _ht["DRUCKSTUFE"] = "6";
        _ht["MATERIAL"] = "PP";
        _MKLreg.Add("8006", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PVC  PN16";
        _ht["DRUCKSTUFE"] = "16";
        _ht["MATERIAL"] = "PVC";
        _MKLreg.Add("8016", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PE-HD  PN 3,2 FRANK";
        _ht["DRUCKSTUFE"] = "3,2";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8103", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PE-HD  PN 6 FRANK";
        _ht["DRUCKSTUFE"] = "6";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8106", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PP       PN10 FRANK";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8110", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PE-HD PN10 spez(DN150+250 FRANK";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8111", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PP       PN 6 spez(DN150+500 FRANK";
        _ht["DRUCKSTUFE"] = "6";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8206", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PE-HD PN6/10 FRANK spez";
        _ht["DRUCKSTUFE"] = "3,2";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8303", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PP PN6/10 KOPF-Riesa";
        _ht["DRUCKSTUFE"] = "6";
        _ht["MATERIAL"] = "PE-HD";
        _MKLreg.Add("8306", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PE-HD PN6/10 Georg Fischer (GF)";
        _ht["DRUCKSTUFE"] = "6";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("8906", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "PE-HD PN10 Georg Fischer";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("8910", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Stahlprofile";
        _ht["DRUCKSTUFE"] = "-";
        _ht["MATERIAL"] = "St";
        _MKLreg.Add("999", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "SML Grau Guss";
        _ht["DRUCKSTUFE"] = "-";
        _ht["MATERIAL"] = "GGG";
        _MKLreg.Add("311", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "GEMÜ";
        _ht["DRUCKSTUFE"] = "-";
        _ht["MATERIAL"] = "-";
        _MKLreg.Add("509", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "Lüftung";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "Stahl, verzinkt";
        _MKLreg.Add("620", _ht);

        _ht = new Hashtable();
        _ht["BEZEICHNUNG"] = "GFK PN10";
        _ht["DRUCKSTUFE"] = "10";
        _ht["MATERIAL"] = "GFK";
        _MKLreg.Add("8410", _ht);


        // Hashtable order is unspecified, so default subkeys are created in no particular order,
        // which has no effect on the result.
        foreach (string _keyMKLreg in _MKLreg.Keys)
        {
            // The existing names were upper-cased; the default keys contain only digits, so the
            // case-insensitive comparison still holds.
            if (!_mklRegMitDefaultWerten.Contains(_keyMKLreg))
            {
                RegistryKey _temp = _pipeXpressRegMKL.CreateSubKey(_keyMKLreg);

                Hashtable _hash = (Hashtable)_MKLreg[_keyMKLreg];

                foreach (string _key in _hash.Keys)
                {
                    _temp.SetValue(_key, (string)_hash[_key]);
                }
            }
        }

        // Reloads the table so it holds both the stored entries and any defaults just created.
        ReadMKLSettings(_pipeVersion);

    }

    private void ReadMKLSettings(string _pipeVersion)
    {

        // Lists every MKL subkey and builds a fresh table of their values, replacing MKLausReg
        // completely.
        _pipeXpressRegMKL = _HKCU.CreateSubKey(@"Software\FenveRen\" + _pipeVersion + @"\MKL");


        // Alle vorhandenen Keys holen
        string[] _regValueNamesMKL = _pipeXpressRegMKL.GetSubKeyNames();
        _regValueNamesMKL = Array.ConvertAll(_regValueNamesMKL, s => s.ToUpper());
        List<string> _mklRegMitDefaultWerten = new List<string>();
        _mklRegMitDefaultWerten.AddRange(_regValueNamesMKL);

        Hashtable _vergleichHash = new Hashtable();

        // automatisch alle Registry-Eintrage im MKL-Pfad in Hashtable speichern
        foreach (string _txt in _mklRegMitDefaultWerten)
        {
            Hashtable _temp = new Hashtable();

            // CreateSubKey is used here only to open a subkey that the listing just returned.
            RegistryKey _regMKl = _pipeXpressRegMKL.CreateSubKey(_txt);

            string[] txt1 = _regMKl.GetValueNames();

            foreach (string _txt1 in txt1)
            {
                // Value names keep their stored case while subkey names are upper-cased. A value
                // of a non-string type makes the cast throw, and since this runs from
                // SetMKLStandards, the exception escapes the constructor.
                _temp.Add(_txt1, (string)_regMKl.GetValue(_txt1));
            }

            _vergleichHash.Add(_txt, _temp);
        }

        // Replaces the old table outright, so entries added in memory before this call are
        // discarded.
        _MKLausReg = _vergleichHash;

    }

    #endregion

}
}
