using System;
using System.Linq;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace calteRia
{
    public struct AcadVersion
    {
        private string _enumRelease;

        public string Release;

        public string Version;
        public string VersionKennung;

        public string Language;
        public string AppKennung;
        public AcadVersion(string _R, string _sprache, string _application)
        {
            _enumRelease = "ac" + _R;
            Release = _R;

            System.Reflection.FieldInfo info = typeof(AutoCAD_Versionen).GetField(_enumRelease);
            Version = (string)info.GetValue(null);

            info = typeof(AutoCAD_VersionenKennung).GetField(_enumRelease);
            VersionKennung = (string)info.GetValue(null);

            Language = _sprache;
            AppKennung = _application;
        }
        public bool Exist()
        {
            bool _BProgrammInReg = false;

            RegistryKey key = Environment.Is64BitOperatingSystem ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64) : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            //ACAD-8001:409
            //ACAD-5001:409
            try
            {
                key = key.OpenSubKey("SOFTWARE");
                key = key.OpenSubKey("Autodesk");
                key = key.OpenSubKey("AutoCAD");
                if (Register_DalmeRix.GetSubKeyNamesToUpper(key).Contains(Version.ToString()))
                {
                    key = key.OpenSubKey(Version.ToString());
                    string _str= "ACAD-" + VersionKennung.ToString() + AppKennung.ToString() + ":" + Language.ToString();
                    if (Register_DalmeRix.GetSubKeyNamesToUpper(key).Contains(_str))
                    {
                        
                        _BProgrammInReg= true;
                    }
                }
            }
            catch
            {
            }
            return _BProgrammInReg;
        }
        public void RegisterApplication(string _dllName, string _ProgrammName)
        {
            RegistryKey key = Environment.Is64BitOperatingSystem ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64) : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            //ACAD-8001:409
            //ACAD-5001:409
            try
            {
                key = key.OpenSubKey("SOFTWARE", true);
                key = key.OpenSubKey("Autodesk", true);
                key = key.OpenSubKey("AutoCAD", true);
                if (Register_DalmeRix.GetSubKeyNamesToUpper(key).Contains(Version.ToString()))
                {
                    key = key.OpenSubKey(Version.ToString(), true);
                    string _str = "ACAD-" + VersionKennung.ToString() + AppKennung.ToString() + ":" + Language.ToString();
                    if (Register_DalmeRix.GetSubKeyNamesToUpper(key).Contains(_str))
                    {
                       
                        key = key.OpenSubKey(_str, true);
                        key = key.OpenSubKey("Applications", true);
                        key = key.CreateSubKey(_ProgrammName);

                        Register_DalmeRix.SetRegistryKeyPermissions(key);
                                            
                        key.SetValue("Description", _ProgrammName, RegistryValueKind.String);
                        key.SetValue("LOADER", _dllName, RegistryValueKind.String);
                        key.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
                        key.SetValue("MANAGED", 1, RegistryValueKind.DWord);
                       
                    }
                }
            }
            catch
            {
            }           
        }
    }
}
