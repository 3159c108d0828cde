using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Management;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using System.IO;
using System.Reflection;



namespace calteRia
{
#if !CALTERIA_INSTALLER
    /// <summary>
    ///Verwaltung der installierten AutoCAD-Versionen
    /// </summary>
    public struct  AcadVersion 
    {
        
        private string _enumRelease;
        public string Release ;
        public string Version ;
        public string VersionKennung;
        public string Language;
        public string AppKennung;        

        public AcadVersion (string _R, string _sprache,string _application  )
        {
             _enumRelease="ac"+_R;
             Release =_R;

            //- z.B.: AutoCAD_Versionen.???;
            FieldInfo _i = typeof(AutoCAD_Versionen).GetField(_enumRelease);
             Version = (string)_i.GetValue(null);
            // -z.B.:AutoCAD_VersionenKennung.??? ;
            _i= typeof(AutoCAD_VersionenKennung).GetField(_enumRelease);
             VersionKennung = (string)_i.GetValue(null);

             Language =_sprache;
             AppKennung =_application ;
            
        }

        /// <summary>
        /// Prüft, ob die Version "ac2xxx" auf dem Rechner installiert ist
        /// </summary>
        public bool Exist()
        {
            bool _b = false;

            RegistryKey _rootKey = Registry.LocalMachine;
            try
            {
                //---prüfen ob es die AutoCAD-Version zum Registrieren gibt
                RegistryKey _currAutoCADRegPath = _rootKey.OpenSubKey(@"SOFTWARE");
                _currAutoCADRegPath = _currAutoCADRegPath.OpenSubKey(@"Autodesk");
                _currAutoCADRegPath = _currAutoCADRegPath.OpenSubKey(@"AutoCAD");

                //---prüft ob AutoCAD-Version existiert--------------------
                if (Register_DalmeRix.GetSubKeyNamesToUpper(_currAutoCADRegPath).Contains(Version.ToString()))
                {
                   _currAutoCADRegPath =_currAutoCADRegPath.OpenSubKey(Version.ToString());
                   string _acad = "ACAD-" + VersionKennung.ToString() + AppKennung.ToString() + ":"+ Language.ToString(); 
                   
                    //---prüft AppID der AutoCAD-Version-------------------
                    if (Register_DalmeRix.GetSubKeyNamesToUpper(_currAutoCADRegPath).Contains(_acad))
                    {
                        _b = true;
                    }
                }
            }              
            
            catch { }
                return _b;    
        }

        public void RegisterApplication(string _dllName, string _ProgrammName) 
        {
            RegistryKey _rootKey = Registry.LocalMachine;
          try  
            {
                      
                //---prüfen ob es die AutoCAD-Version zum Registrieren gibt
                RegistryKey _currAutoCADRegPath = _rootKey.OpenSubKey(@"SOFTWARE", true);
                _currAutoCADRegPath = _currAutoCADRegPath.OpenSubKey(@"Autodesk", true);
                _currAutoCADRegPath = _currAutoCADRegPath.OpenSubKey(@"AutoCAD", true);

              //---prüft ob AutoCAD-Version existiert--------------------
                if (Register_DalmeRix.GetSubKeyNamesToUpper(_currAutoCADRegPath).Contains(Version.ToString()))
                {
                    _currAutoCADRegPath = _currAutoCADRegPath.OpenSubKey(Version.ToString(), true);
                    string _acad = "ACAD-" + VersionKennung.ToString() + AppKennung.ToString() + ":" + Language.ToString();
                   
                  //---prüft AppID der AutoCAD-Version------------------
                    if (Register_DalmeRix.GetSubKeyNamesToUpper(_currAutoCADRegPath).Contains(_acad))
                    {
                        
                        _currAutoCADRegPath =_currAutoCADRegPath.OpenSubKey(_acad,true);
                        _currAutoCADRegPath = _currAutoCADRegPath.OpenSubKey("Applications", true);

                        //---Öffnet den Applikations Key
                        _currAutoCADRegPath = _currAutoCADRegPath.CreateSubKey(_ProgrammName);

                        //---ändert die Berechtigungen
                        Register_DalmeRix.SetRegistryKeyPermissions(_currAutoCADRegPath);
                        _currAutoCADRegPath.SetValue("Description", _ProgrammName, RegistryValueKind.String);
                        _currAutoCADRegPath.SetValue("LOADER", _dllName, RegistryValueKind.String);
                        _currAutoCADRegPath.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
                        _currAutoCADRegPath.SetValue("MANAGED", 1, RegistryValueKind.DWord);
                    }
                }
          }
          catch { }
        }
    }
#endif


    /// <summary>
    /// Liste der installierten Autocad versionen
    /// </summary>
    public class AutoCAD_Releases : List<AcadVersion> 
    {
      /*
        AutoCAD_Releases=[Rel_Version][Language][AppKennung]
      
      * R 
        // 2013-    R19.0
        // 2012-    R18.2
        // 2011-    R18.1
        // 2010-    R18.0
        // 2009-    R17.2
        // 2008-    R17.1
        */
        public AutoCAD_Releases(string _vNo)
        {

            //---Sprache der installierten acad-dlls-------------------
            FieldInfo[] _fsprache = typeof (AutoCAD_Sprachen).GetFields();
            List<string> _SprachKL = new List<string>(); 
            foreach (FieldInfo _item in _fsprache)
            {
                _SprachKL.Add((string)_item.GetValue(null));
            }

            //---Applikationscode---
            

                List<string> _ApllicationKL = new List<string>(); 
                FieldInfo[] _fAppl = typeof (AutoCAD_Applications).GetFields();                

                foreach (FieldInfo _item in _fAppl)
                {
                    _ApllicationKL.Add((string)_item.GetValue(null));
                }

                 foreach (var _sp in _SprachKL)
                {
                    //---nach vorkommen der Autocad-Versionen suchen-------
                    foreach (var _ap in _ApllicationKL)
                    {
                        AcadVersion _tempACADRls = new AcadVersion( _vNo,_sp,_ap);
                        if (_tempACADRls.Exist())
                        {
                            this.Add(_tempACADRls);
                        }
                    }
                }
            
            
        }        
    
        
        /// <summary>
        /// registriert die dll in alle marierten Versionen des Autocad
        /// </summary>
        /// <param name="_dllName">Name der DLL hier NOSYSTEM</param>
        /// <param name="_ProgrammName">Eintrag in der Ini</param>
        public void RegisterApplication(string _dllName, string _ProgrammName)
        {
            foreach (AcadVersion _currRls in this)
            {
                _currRls.RegisterApplication(_dllName, _ProgrammName);                
            }
        }
    }

#if !CALTERIA_INSTALLER
    public static class Register_DalmeRix
    {
        private const string _crypt = "LICENSE_SALT_PLACEHOLDER";
        private static int _ks = 256;
        private static int _pi = 2;
        private static string _iv = "IV_PLACEHOLDER16";
        private static string _sv = "SALT_PLACEHOLDER";
        private static string _pp = "PASSPHRASE_PLACEHOLDER";
        private static string _ha = "SHA1";
        
/// <summary>
/// registriert eineTool in der Windows-Registry
/// </summary>
        /// <param name="_dtName">es wird ein Reg-Eintrag mit diesem Namen unter SOFTWARE/D-Tools/ingesetzt</param>
        /// <param name="_InstallPath">Installationspfad des Tools</param>
        public static void Register(string _dtName, string _InstallPath)
        {
            RegistryKey _rootKey = Registry.LocalMachine;
            try
            {                
                //---Prüft DalmeRix-Registry existiert
                RegistryKey _currDalmeRixRegPath = _rootKey.OpenSubKey(@"SOFTWARE",true);
                _currDalmeRixRegPath = _currDalmeRixRegPath.CreateSubKey("D-Tools");
                Register_DalmeRix.SetRegistryKeyPermissions(_currDalmeRixRegPath);
                //---suchen ob Key vorhanden
                if (!GetSubKeyNamesToUpper(_currDalmeRixRegPath).Contains(_dtName.ToUpper()))
                {
                    //Crypter
                    LicenseHasher _cMD5 = new LicenseHasher();
                    //--Erstellt und öffnet reg-Obj für das DalmeRix
                    _currDalmeRixRegPath = _currDalmeRixRegPath.CreateSubKey(_dtName);
                    _currDalmeRixRegPath.SetValue("InstallPath", _InstallPath, RegistryValueKind.String);
                    _currDalmeRixRegPath.SetValue("Licencetype", "TEST", RegistryValueKind.String);


                    //--setzt LIcenceKey1
                    string _sLicenceKey1 = _crypt + _dtName + "TEST";
                    string _LicenceKey1 = _cMD5.HashLic(_sLicenceKey1, true);
                    _currDalmeRixRegPath.SetValue("LicenceKey1", _LicenceKey1, RegistryValueKind.String);
                
                     
                    //--setzt Licencedate

                    string _sInstalldate = DateTime.Now.Year.ToString() + "-" +
                                                DateTime.Now.Month.ToString("00") + "-" +
                                                DateTime.Now.Day.ToString("00");

                    _currDalmeRixRegPath.SetValue("Installdate", _sInstalldate, RegistryValueKind.String);

                    //--Setzt LicenceKey2
                    string _sLicenceKey2 = _crypt + _dtName + _sInstalldate;
                    string _LicenceKey2 = _cMD5.HashLic(_sLicenceKey2, false);
                    _currDalmeRixRegPath.SetValue("LicenceKey2", _LicenceKey2, RegistryValueKind.String);

                    //--Setzt LicenceKey3
                    string _SerNo = getUniqueID("c").ToUpper();
                    string _sLicenceKey3 = _cMD5.HashLic(_crypt + _SerNo, true);
                    string _LicenceKey3 = _cMD5.HashLic(_crypt + _dtName + _sLicenceKey3, false);
                    _currDalmeRixRegPath.SetValue("LicenceKey3", _LicenceKey3, RegistryValueKind.String);

                    //---Setzt den LicenceKey1 in den uninstallEint. von Autocad
                    _currDalmeRixRegPath = _rootKey.OpenSubKey(@"SOFTWARE", true);
                    _currDalmeRixRegPath = _currDalmeRixRegPath.OpenSubKey(@"Autodesk", true);
                    if (!_currDalmeRixRegPath.GetValueNames().Contains(_LicenceKey1))
                    {
                        _currDalmeRixRegPath.SetValue(_LicenceKey1, _LicenceKey2, RegistryValueKind.String);
                    }
                }
            }
            catch { }
        }
        
       
        /// <summary>
        /// Licence-File erstellen
        /// </summary>
        /// <param name="_DllProgrammnameName">Programmname</param>
        /// <param name="_LicFileFullname">Pfad und FileName</param>
        public static void CreateLifetimeLicenseFile(string  _DllProgrammnameName , string _LicFileFullname)
        {
            DateTime _date = DateTime.Now.AddDays(30);
            string _sDate = _date.ToShortDateString();

            StreamWriter _ws = new StreamWriter(_LicFileFullname);
            string _zeile = encrypt(_DllProgrammnameName + "|" + _sDate);
           
            _ws.WriteLine(_zeile);
            _ws.Close();
            _ws.Dispose();
        }

        private static string encrypt(string text)
        {
            try
            {
                byte[] iv = Encoding.ASCII.GetBytes(_iv);
                byte[] sv = Encoding.ASCII.GetBytes(_sv);
                byte[] vals = Encoding.UTF8.GetBytes(text);

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(_pp,sv, _ha, _pi);
                byte[] rgb = pdb.GetBytes(_ks /8);

                RijndaelManaged r = new RijndaelManaged();

                r.Mode = CipherMode.CBC;
                ICryptoTransform ict = r.CreateEncryptor(rgb, iv);

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, ict, CryptoStreamMode.Write);

                cs.Write(vals, 0, vals.Length);
                cs.FlushFinalBlock();

                byte[] encryptedData = ms.ToArray();

                ms.Close();
                cs.Close();

                string _return = Convert.ToBase64String(encryptedData);
                return _return;
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
        /***********************************************
         *  HILFSFUNKTIONEN 
         * ********************************************/


        /// <summary>
        /// liest die vorhandenen SUb-Keys eines RegKeys aus
        /// </summary>
        /// <param name="_cRegPath">Reg-Pfad nach PostActionen</param>
        public static List<string> GetSubKeyNamesToUpper(RegistryKey _cRegPath)
        {
            List<string> _names=new List<string>();

            foreach ( string _name in _cRegPath .GetSubKeyNames ())
            {
              _names.Add(_name.ToUpper ());            
            }
            return _names;            
        }


        /// <summary>
        /// ändert die Rechte an einem RegistryKey
        /// </summary>
        public static void SetRegistryKeyPermissions(RegistryKey key)
        {
            try
            {
            RegistrySecurity sec = key.GetAccessControl();
            AuthorizationRuleCollection rules =
                sec.GetAccessRules(true, true, typeof(NTAccount));
            string user;

            foreach (RegistryAccessRule rule in rules)
            {
                user = rule.IdentityReference.Value;
                sec.AddAccessRule(new RegistryAccessRule(user,
                    RegistryRights.FullControl,
                    InheritanceFlags.ContainerInherit,
                    PropagationFlags.InheritOnly,
                    AccessControlType.Allow));
                sec.AddAccessRule(new RegistryAccessRule(user,
                    RegistryRights.FullControl,
                    InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                sec.AddAccessRule(new RegistryAccessRule(user,
                     RegistryRights.FullControl,
                    InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                if (key != null)
                  key.SetAccessControl(sec);
            }
  
                RegistrySecurity security = key.GetAccessControl(AccessControlSections.Access);

                security.SetAccessRuleProtection(false, true);
                key.SetAccessControl(security);

         }
            catch(Exception) { }

        }

        /// <summary>
        /// ermittelt eine eindeutige ID des Pc's
        /// </summary>
        /// <param name="drive">Platten-Kennung</param>
        private static string getUniqueID(string drive)
        {
            if (drive == string.Empty)
            {
                foreach (DriveInfo _drive in DriveInfo.GetDrives())
                {
                    if (_drive.IsReady)
                    {
                        drive = _drive.RootDirectory.ToString();
                        break;
                    }
                }
            }
            if (drive.EndsWith(":\\"))
            {
                drive = drive.Substring(0, drive.Length - 2);
            }

            string volumeSerial = getVolumeSerial(drive);
            return volumeSerial + "DT2009" + volumeSerial ;
        }
 
        /// <summary>
        /// volumeID 
        /// Solid State/Magnetische Platte 
        /// </summary>
        private static string getVolumeSerial(string drive)
        {
            ManagementObject disk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");
            disk.Get();
            string volumeSerial = disk["VolumeSerialNumber"].ToString();
            disk.Dispose();
            return volumeSerial;
        }
    }// Ende classe Register_DalmeRix
#endif

    //==========================NEU================================
    
    /// <summary>
    /// MD5-Chrypt der NO System-Lizenzen
    /// </summary>
    public class LicenseHasher
    {
        public string HashLic(string _val, bool GrossKlein)
        {
            if (!GrossKlein)
            {
                _val = _val.ToUpper();
            }

            System.Security.Cryptography.MD5CryptoServiceProvider _MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            byte[] data = new ASCIIEncoding().GetBytes(_val);

            // encrypt
            byte[] encrypted = _MD5.ComputeHash(data);

            // Output to string.
            _val = "";
            for (int i = 0; i < encrypted.Length; i++)
            {
                _val = _val + System.Convert.ToString(encrypted[i], 16).PadLeft(2, '0');
            }
            _val = _val.ToUpper();
            return _val;
        }

        public string GenPass()
        {
            int PasswdLength = 7;
            //static
            string AccessableCharacters = "axfthnkolsxdfvbhjnztwdse";
            //random
            AccessableCharacters += "0123456789";
            AccessableCharacters += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";


            string pass = "";
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i <= PasswdLength; i++)
                {
                    random.GetBytes(buffer);
                    int num = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)AccessableCharacters.Length);
                    pass = pass + AccessableCharacters.Substring(num, 1);
                }
            }

            return pass;
        }


    }

    /// <summary>
    /// statische AutoCAD-Versionen
    /// AutoCAD_Versionen
    /// </summary>
    static public class AutoCAD_Versionen
    {
        public const string ac2013 = "R19.0";
        public const string ac2012 = "R18.2";
        public const string ac2011 = "R18.1";
        public const string ac2010 = "R18.0";
        public const string ac2009 = "R17.2";
        public const string ac2008 = "R17.1";
    }
    /// <summary>
    /// statische Autocad-Versionen Kennung 
    /// AutoCAD_VersionenKennung
    /// </summary>
    static public class AutoCAD_VersionenKennung
    {
        public const string ac2013 = "B";
        public const string ac2012 = "A";
        public const string ac2011 = "9";
        public const string ac2010 = "8";
        public const string ac2009 = "7";
        public const string ac2008 = "6";

    }
    /// <summary>
    /// statische Autocad-Applikation Kennung 
    /// Applications
    /// </summary>
    static public class AutoCAD_Applications
    {
        public const string Civil_3D = "000";
        public const string AutoCAD = "001";
        public const string Map = "002";
        public const string Architecture = "004";
        public const string Mechanical = "005";
        public const string MEP = "006";
        public const string Electrical = "007";
        public const string LandDesktop = "008";
        public const string RasterDesign = "012";
        public const string PIuID = "016";
    }
    /// <summary>
    /// statische Autocad-SprachenKennung 
    /// Sprachen
    /// </summary>
    static public class AutoCAD_Sprachen
    {
        public const string english = "409";
        public const string deutsch = "407";
        public const string french = "040C";
        public const string Ital = "410";
        public const string SPAIN = "040A";
        public const string PLK = "415";
        public const string HUN = "040E";
        public const string CSY = "405";
        public const string RUS = "419";
        public const string PTB = "416";
        public const string CHS = "804";
        public const string CHT = "404";
        public const string KOR = "412";
        public const string JPN = "411";
    }
}
