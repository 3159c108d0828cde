/*
 * Keeps a list of named application settings with typed default values and syncs it with a key
 * under the current user's registry hive. NeededProperties builds the defaults, and clProperties
 * hands them to ReadProperties. ReadProperties loads what the registry holds, converts each value
 * to its default's type, writes missing defaults back, and drops names that have no default.
 * Callers change values through SetAppProperty and persist them with SaveAppPropertiesToRegistry.
 * All names are stored in upper case, so lookups only match upper-case names.
 */
using System;
using System.Collections.Generic;

using _ApplicationServices = Autodesk.AutoCAD.ApplicationServices.Application;
using acEditor = Autodesk.AutoCAD.EditorInput;
using ACAPP = Autodesk.AutoCAD.ApplicationServices;
using acDRAW = Autodesk.AutoCAD.DatabaseServices;
using ACGEOM = Autodesk.AutoCAD.Geometry;

using DynamicBlockReferenceProperty = Autodesk.AutoCAD.DatabaseServices.DynamicBlockReferenceProperty;
using System.Windows;
using Microsoft.Win32;


using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;



namespace DTInsertAttribute.Tools.SUBs
{
    #region PRIVATE STRUCTURES
    public struct NeededProperties
    {
        public PropertieList Properties;

        /// <summary>
        /// The Boolean argument is never read; it only gives the struct a constructor that fills
        /// the list. The CLR type of each value (String, Int32 or Double) is what ReadProperties
        /// later converts registry text back into.
        /// </summary>
        public NeededProperties(Boolean _xx)
        {
            Properties = new PropertieList();
            Propertie tmpPropertie;

            tmpPropertie = new Propertie("VerbindungLayer", "0");
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("VerbindungLayerFarbe", 1);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("TextLayer", "0");
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("TextLayerFarbe", 1);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("SymbolGröße", 6.0);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("SymbolAbstand", 10.0);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("SymbolAbstandVertikal", 15.0);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("SymbolAnzahlinReihe", 5);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("SymbolVorlage", "D:\\Jobs\\Projekt\\TestDaten\\BIBO_LAYOUT.dwg");
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("AttributSatz", "D:\\Jobs\\Projekt\\TestDaten\\RingLeitung_Attribute.dwg");
            Properties.Add(tmpPropertie);

            tmpPropertie = new Propertie("XLS-Gruppe", 1);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-Melder", 2);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-RingAdresse", 3);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-RingReihenfolge", 4);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-RaumNr", 5);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-Bezeichnung", 6);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-Haus", 7);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-Symbol", 8);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("XLS-SymbolName", 9);
            Properties.Add(tmpPropertie);

            tmpPropertie = new Propertie("ÜberschriftZeile", 1);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("ÜberschriftSpalte", 1);
            Properties.Add(tmpPropertie);
            tmpPropertie = new Propertie("DatenAbZeile", 3);
            Properties.Add(tmpPropertie);
        }
    }

    /// <summary>
    /// A struct around a reference-type List, so copies of one instance share the same list once it
    /// exists; that is why changes through a returned copy still reach the stored list.
    /// </summary>
    public struct PropertieList
    {
        public List<Propertie> Properties;

        /// <summary>
        /// The list is created lazily here, and only in the instance Add is called on.
        /// </summary>
        public void Add(Propertie _prop)
        {
            if (Properties == null)
            {
                Properties = new List<Propertie>();
            }
            Properties.Add(_prop);
        }

        public List<String> GetNames()
        {
            List<String> tmpList = new List<String>();
            if (Properties != null)
            {
                foreach (Propertie tmpProp in Properties)
                {
                    tmpList.Add(tmpProp.PropertieName);
                }
            }
            return tmpList;
        }

        /// <summary>
        /// Compares names exactly, so a caller must pass the upper-case form. Properties must
        /// already be non-null, because enumerating a null list throws. Returns the first match, or
        /// null when no name matches.
        /// </summary>
        public object GetValue(String _Name)
        {
            foreach (Propertie tmpProp in Properties)
            {
                if (_Name == tmpProp.PropertieName)
                {
                    return tmpProp.PropertieValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the entry instead of editing it, since the elements are struct copies. The new
        /// entry goes to the end of the list, and its standard value also becomes _Value. The
        /// method returns right after changing the list, before the foreach takes another step over
        /// the modified collection. It returns false when no stored name matches exactly.
        /// </summary>
        public Boolean SetValue(String _Name, object _Value)
        {
            Boolean _Success = false;
            foreach (Propertie tmpProp in Properties)
            {
                if (tmpProp.PropertieName == _Name)
                {
                    Properties.Remove(tmpProp);
                    Properties.Add(new Propertie(_Name, _Value));
                    return true;
                }
            }
            return _Success;
        }

        /// <summary>
        /// List.Remove matches by struct field equality and its result is ignored. So this returns
        /// true whether or not an element was found, and false only if the call throws, for example
        /// when Properties is null.
        /// </summary>
        public Boolean Remove(Propertie _ToRemoveProperty)
        {
            Boolean _Success = true;
            try
            {
                Properties.Remove(_ToRemoveProperty);
            }
            catch
            {
                _Success = false;
            }
            return _Success;
        }
    }

    public struct Propertie
    {
        public String PropertieName;
        public object PropertieValue;
        public object PropertieStandardValue;

        /// <summary>
        /// Upper-casing the name is what makes every stored name upper case. A null name throws
        /// here.
        /// </summary>
        public Propertie(String _Name, object _Value)
        {
            PropertieName = _Name.ToUpper();
            PropertieStandardValue = _Value;
            PropertieValue = _Value;
        }
    }

    #endregion
}


namespace DTInsertAttribute.Tools.SUBs
{
    public class clProperties
    {
        #region PRIVATE VARIABLES

        private PropertieList _AppProperties;

        private PropertieList _AppSettings;

        private String _ProperrtyRegPath = "";
        private String _ApplicationRegPath = "";
        private RegistryKey _HKLM = Registry.LocalMachine;
        private RegistryKey _HKCU = Registry.CurrentUser;

        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Write-only; the value is used only by SaveAppPropertiesToRegistry, since the constructor
        /// has already read the registry.
        /// </summary>
        public String PropertyRegPath
        {
            set { _ProperrtyRegPath = value; }
        }

        public String ApplicationRegPath
        {
            set { _ApplicationRegPath = value; }
        }

        public PropertieList AppProperties
        {
            get { return _AppProperties; }
            set { _AppProperties = value; }
        }

        public PropertieList AppSettings
        {
            get { return _AppSettings; }
            set { _AppSettings = value; }
        }
        #endregion

        #region  CONSTRUCTOR
        /// <summary>
        /// Passing _AppProperties as both the input and the out target works because the input is a
        /// struct copy that still references the default list. ReadProperties overwrites the field
        /// at its first line, while _gprops keeps the defaults.
        /// </summary>
        public clProperties(String _AppRegPath, String _PropRegPath)
        {
            _ApplicationRegPath = _AppRegPath;
            _ProperrtyRegPath = _PropRegPath;

            _AppSettings = new PropertieList();
            NeededProperties tmpNeededProperties = new NeededProperties(true);

            _AppProperties = tmpNeededProperties.Properties;


            ReadProperties(_HKCU, _PropRegPath, _AppProperties, out _AppProperties);
        }

        /// <summary>
        /// Example: the key holds TextLayer="A" and Old="x", and the defaults include TEXTLAYER.
        /// TEXTLAYER is kept as the String "A", and each default missing from the key is written
        /// there and added. OLD is dropped from the list but stays in the registry. Because every
        /// default is appended in default order, either after removal or as a new entry, and extras
        /// are removed, the result ends up in the same order as the defaults.
        /// </summary>
        private void ReadProperties(RegistryKey _Reg, String _Path, PropertieList _gprops, out PropertieList _props)
        {
            _props = new PropertieList();
            // CreateSubKey opens the key, or creates it if it does not exist, so a first run
            // starts with an empty key.
            RegistryKey rk = _Reg.CreateSubKey(_Path);
            String[] names = rk.GetValueNames();
            names = Array.ConvertAll(names, s => s.ToUpper());
            foreach (String tmpVal in names)
            {
                Propertie tmpPropertie = new Propertie();
                tmpPropertie.PropertieName = tmpVal;
                // The name was upper-cased above, but registry value names are case-insensitive,
                // so the lookup still finds the value.
                object _curValue = rk.GetValue(tmpVal);
                tmpPropertie.PropertieValue = _curValue.ToString();
                _props.Add(tmpPropertie);
            }

            List<String> _foundNames = _props.GetNames();

            if (_gprops.Properties != null)
            {
                foreach (Propertie tmpprop in _gprops.Properties)
                {
                    String _name = tmpprop.PropertieName;
                    Type _FormerValueType = tmpprop.PropertieStandardValue.GetType();
                    if (_foundNames.Contains(_name))
                    {
                        // Registry text is turned back into the default's type, for example "15"
                        // into 15.0 when the default is a Double. Text that does not parse makes
                        // Convert.ChangeType throw, and nothing here catches it.
                        object _tmpValue = Convert.ChangeType(_props.GetValue(_name), _FormerValueType);
                        _props.SetValue(_name, _tmpValue);
                    }
                    else
                    {
                        rk.SetValue(_name, tmpprop.PropertieStandardValue.ToString());
                        _props.Add(new Propertie(_name, tmpprop.PropertieStandardValue));
                    }
                }
            }
            if (_gprops.GetNames().Count > 0)
            {
                List<String> _gsNames = _gprops.GetNames();
                // Iterates over a copy because Remove changes _props.Properties during the loop.
                foreach (Propertie tmpprop in new List<Propertie>(_props.Properties))
                {
                    String _name = tmpprop.PropertieName;
                    if (!(_gsNames.Contains(_name)))
                    {
                        _props.Remove(tmpprop);
                    }
                }
            }
        }

        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Works through the AppProperties getter's copy, which shares the stored list; the name
        /// must be upper case to match.
        /// </summary>
        public Boolean SetAppProperty(String _Name, object _Value)
        {
            return (AppProperties.SetValue(_Name, _Value));
        }

        /// <summary>
        /// Writes every property as text under the property path. SetValue creates or overwrites
        /// each value. Registry values whose names are no longer in the list are left as they are.
        /// </summary>
        public void SaveAppPropertiesToRegistry()
        {
            if (AppProperties.Properties != null)
            {
                RegistryKey rk = _HKCU.CreateSubKey(_ProperrtyRegPath);
                String[] Rkeys = rk.GetValueNames();
                Rkeys = Array.ConvertAll(Rkeys, s => s.ToUpper());
                List<String> rkeyList = new List<String>();
                foreach (String s in Rkeys)
                {
                    rkeyList.Add(s);
                }
                foreach (Propertie tmpProp in AppProperties.Properties)
                {
                    if (rkeyList.Contains(tmpProp.PropertieName))
                    {
                        rk.SetValue(tmpProp.PropertieName, tmpProp.PropertieValue.ToString());
                    }
                    else
                    {
                        rk.SetValue(tmpProp.PropertieName, tmpProp.PropertieValue.ToString());
                    }
                }
            }
        }
        #endregion
    }
}

namespace DTInsertAttribute.Tools.SUBs
{
    /// <summary>
    /// Holds no state and has only an empty constructor.
    /// </summary>
    class clSettingsManagement
    {
        public clSettingsManagement()
        {

        }


    }
}
