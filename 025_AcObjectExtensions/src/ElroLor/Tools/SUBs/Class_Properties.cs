/*
 * Keeps application settings as a list of upper-cased name/value pairs backed by values under a
 * current-user registry key. NeededProperties supplies the default entries with typed values. On
 * construction, clProperties opens or creates the key and reads every stored value as a string. It
 * converts each value that has a default to that default's type, writes defaults for names the key
 * lacks, and drops stored names that have no default. Callers change values in memory through
 * SetAppProperty and persist them with SaveAppPropertiesToRegistry; PropertieList is a struct
 * around a List reference, so copies returned by properties still modify the same entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;


namespace ElroLor.Tools.SUBs
{
    //Propertieverwaltung
    public struct NeededProperties
    {
        public PropertieList Properties;

        /// <summary>
        /// The bool argument is never read; the runtime type of each default value (string, int or
        /// double) later decides how the matching registry string is converted in ReadProperties.
        /// </summary>
        public NeededProperties(bool _xx)
        {
            this.Properties = new PropertieList();

            Propertie prop;
            //[VerbindungLayer]
            prop = new Propertie("VerbindungLayer", "0");
            this.Properties.Add(prop);
            //[VerbindungLayerFarbe]
            prop = new Propertie("VerbindungLayerFarbe", 1);
            this.Properties.Add(prop);
            //[TextLayer]
            prop = new Propertie("TextLayer", "0");
            this.Properties.Add(prop);
            //[TextLayerFarbe]
            prop = new Propertie("TextLayerFarbe", 1);
            this.Properties.Add(prop);
            //[SymbolGröße]
            prop = new Propertie("SymbolGröße", 6.0);
            this.Properties.Add(prop);
            //[SymbolAbstand]
            prop = new Propertie("SymbolAbstand", 10.0);
            this.Properties.Add(prop);
            //[SymbolAbstandVertikal]
            prop = new Propertie("SymbolAbstandVertikal", 15.0);
            this.Properties.Add(prop);
            //[SymbolAnzahlinReihe]
            prop = new Propertie("SymbolAnzahlinReihe", 5);
            this.Properties.Add(prop);
            //[SymbolVorlage]
            prop = new Propertie("SymbolVorlage", "D:\\#Jobs\\PELVAVEL\\05 ExcelRingleitung\\PELVAVEL-Ringleitung\\TestDaten\\BIBO_LAYOUT.dwg");
            this.Properties.Add(prop);
            //[AttributSatz]
            prop = new Propertie("AttributSatz", "D:\\#Jobs\\PELVAVEL\\05 ExcelRingleitung\\PELVAVEL-Ringleitung\\TestDaten\\RingLeitung_Attribute.dwg");
            this.Properties.Add(prop);
            //[DatenAbZeile]
            prop = new Propertie("DatenAbZeile", 3);
            this.Properties.Add(prop);

        }
    }

    public struct PropertieList
    {
        /// <summary>
        /// Stays null until the first Add; copying this struct copies the list reference, so once
        /// the list exists every copy sees the same entries.
        /// </summary>
        public List<Propertie> Properties;

        public void Add(Propertie _prop)
        {
            if (this.Properties == null)
                this.Properties = new List<Propertie>();

            this.Properties.Add(_prop);
        }

        public List<string> GetNames()
        {
            List<string> result = new List<string>();

            if (this.Properties != null)
            {
                foreach (Propertie prop in this.Properties)
                {
                    result.Add(prop.PropertieName);
                }
            }


            return result;
        }

        /// <summary>
        /// Names are compared exactly, so callers must pass the upper-cased form stored by the
        /// Propertie constructor: "TEXTLAYER" finds the entry, while "TextLayer" or any unknown
        /// name returns null.
        /// </summary>
        public Object GetValue(string _Name)
        {
            foreach (Propertie prop in this.Properties)
            {
                if (_Name == prop.PropertieName)
                {
                    return prop.PropertieValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false when no entry has the name; names are matched exactly, as in GetValue.
        /// </summary>
        public bool SetValue(string _Name, object _Value)
        {
            bool result = false;

            foreach (Propertie item in Properties)
            {
                if (item.PropertieName == _Name)
                {
                    // Returning straight after Remove and Add keeps the foreach valid, since
                    // changing a List while enumerating it makes the next step throw; the
                    // replacement goes to the end of the list, and its standard value becomes the
                    // new value.
                    this.Properties.Remove(item);
                    this.Properties.Add(new Propertie(_Name, _Value));
                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Matches by struct equality, so name, value and standard value must all equal those of a
        /// stored entry, and only the first such entry is removed; the result is false only when an
        /// exception is thrown, not when nothing matched.
        /// </summary>
        public bool Remove(Propertie _ToRemoveProperty)
        {
            bool result = true;

            try
            {
                this.Properties.Remove(_ToRemoveProperty);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }

    public struct Propertie
    {
        public string PropertieName;
        public object PropertieValue;
        public object PropertieStandardValue;

        public Propertie(string _Name, object _Value)
        {
            // Names are stored upper-cased so that default names and registry value names, which
            // are also upper-cased when read, compare equal.
            this.PropertieName = _Name.ToUpper();
            // The standard value keeps the initial value and its runtime type, which
            // ReadProperties uses as the conversion target.
            this.PropertieStandardValue = _Value;
            this.PropertieValue = _Value;
        }
    }
    public class clProperties
    {

        private string _ProperrtyRegPath = "";
        private string _ApplicationRegPath = "";
        private RegistryKey _HKLM = Registry.LocalMachine;
        private RegistryKey _HKCU = Registry.CurrentUser;
        private PropertieList _AppProperties;
        private PropertieList _AppSettings;

        /// <summary>
        /// Changing the path after construction only affects where SaveAppPropertiesToRegistry
        /// writes; values already read stay as they are.
        /// </summary>
        public string PropertyRegPath
        {
            set { _ProperrtyRegPath = value; }
        }

        public string ApplicationRegPath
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

        public clProperties(string _AppRegPath, string _PropRegPath)
        {
            this._ApplicationRegPath = _AppRegPath;
            this._ProperrtyRegPath = _PropRegPath;

            this._AppSettings = new PropertieList();
            NeededProperties AppNeededProps = new NeededProperties(true);
            this._AppProperties = AppNeededProps.Properties;

            // _AppProperties is both the defaults argument and the out target; the defaults arrive
            // as a struct copy that still holds the default list, so ReadProperties can replace
            // the field while it iterates the defaults.
            ReadProperties(_HKCU, _PropRegPath, _AppProperties, out _AppProperties);
        }

        private void ReadProperties(RegistryKey _Reg, string _Path, PropertieList _gprops, out PropertieList _props)
        {
            _props = new PropertieList();


            // CreateSubKey opens the key or creates it if missing, so a first run starts from an
            // empty key and receives all defaults.
            RegistryKey Key = _Reg.CreateSubKey(_Path);
            string[] PropNames = Key.GetValueNames();
            PropNames = Array.ConvertAll(PropNames, s => s.ToUpper());


            Propertie PropNeu;
            object PropValue;

            foreach (string name in PropNames)
            {
                // Built without the constructor, so its standard value stays null; its name is
                // already upper-cased above.
                PropNeu = new Propertie();

                PropNeu.PropertieName = name;
                PropValue = Key.GetValue(name);
                // Every stored value is kept in its string form here; typing happens in the check
                // below.
                PropNeu.PropertieValue = PropValue.ToString();
                _props.Add(PropNeu);
            }


            //Properties Prüfen
            List<string> Namen = _props.GetNames();
            if (_gprops.Properties != null)
                foreach (Propertie item in _gprops.Properties)
                {
                    string Name = item.PropertieName;
                    Type Typ = item.PropertieStandardValue.GetType();

                    // Example: a stored SYMBOLABSTAND of "12" becomes the double 12.0 because the
                    // default 10.0 is a double; Convert.ChangeType throws if the string cannot be
                    // parsed as that type.
                    if (Namen.Contains(Name))
                    {
                        //gleicht werte ab  _props.PropertieValue variiert von _gprops.PropertieValue    
                        object ConvertetValue = Convert.ChangeType(_props.GetValue(Name), Typ);
                        _props.SetValue(Name, ConvertetValue);

                    }
                    else
                    {
                        // A missing name is written to the registry with the default as a string
                        // and added to the list with its typed default, so every default name ends
                        // up present.
                        Key.SetValue(Name, item.PropertieStandardValue.ToString());
                        _props.Add(new Propertie(Name, item.PropertieStandardValue));
                        //aus Standart _gprops.Value holen

                    }
                }




            //Propertien weg nehmen, wenn nicht in Standard.
            if (_gprops.GetNames().Count > 0)
            {
                // Stored names without a default are dropped from the list only, and their
                // registry values remain.
                List<string> Names = _gprops.GetNames();

                List<Propertie> ToRemove = new List<Propertie>();

                // Removals are collected first because removing inside this foreach would
                // invalidate the enumerator.
                foreach (Propertie lalala in _props.Properties)
                {
                    if (!Names.Contains(lalala.PropertieName))
                    {
                        ToRemove.Add(lalala);
                    }
                }

                foreach (Propertie removing in ToRemove)
                {
                    string rem = removing.PropertieName;

                    if (!Names.Contains(rem))
                    {
                        _props.Remove(removing);
                    }
                }
            }



        }



        /// <summary>
        /// Changes the value in memory only; the AppProperties copy shares the list, so the change
        /// sticks. Returns false for unknown names, which must be given in upper case.
        /// </summary>
        public bool SetAppProperty(string _Name, object _Value)
        {
            return AppProperties.SetValue(_Name, _Value);
        }

        public void SaveAppPropertiesToRegistry()
        {

            if (AppProperties.Properties != null)
            {
                RegistryKey Key = _HKCU.CreateSubKey(_ProperrtyRegPath);
                string[] PropNames = Key.GetValueNames();
                PropNames = Array.ConvertAll(PropNames, s => s.ToUpper());

                List<string> LocalKeys = new List<string>();

                foreach (string item in PropNames)
                {
                    LocalKeys.Add(item);
                }

                // Each entry is written as a string under its upper-cased name whether or not the
                // key already had it; registry values not in the list are left untouched.
                foreach (Propertie LoopProp in AppProperties.Properties)
                {
                    if (LocalKeys.Contains(LoopProp.PropertieName))
                    {
                        Key.SetValue(LoopProp.PropertieName, LoopProp.PropertieValue.ToString());
                    }
                    else
                    {
                        Key.SetValue(LoopProp.PropertieName, LoopProp.PropertieValue.ToString());
                    }
                }
            }
        }

    }

    class clSettingsManagement
    {
        public clSettingsManagement()
        {
        }
    }
}
