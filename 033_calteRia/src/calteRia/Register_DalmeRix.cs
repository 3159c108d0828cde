using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Security.AccessControl;
using System.Management;
using System.Security.Cryptography;
using md5 = calteRia.LicenseHasher;

namespace calteRia
{    
    public static class Register_DalmeRix
    {
        private static int _ks = 256; //keysize
        private static int _pi = 2;
        private static string _iv = "IV_PLACEHOLDER16";// 16 Zeichen 
        private static string _sv = "SALT_PLACEHOLDER";
        private static string _pp = "PASSPHRASE_PLACEHOLDER";// Phrase
        private static string _ha = "SHA1";// Hashalgo
        

        #region DTREG
        /// <summary>
        /// Fügt den DLL Programmen Licenseinträge in die Registry hinzu. 
        /// </summary>        
        public static void Register(string _dtName, string _InstallPath, string _crypt)
        {
            RegistryKey baseKey = Environment.Is64BitOperatingSystem ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64) : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.OpenSubKey("SOFTWARE", true);
                key = key.CreateSubKey("D-Tools");
                SetRegistryKeyPermissions(key);
                if (!GetSubKeyNamesToUpper(key).Contains(_dtName.ToUpper()))
                {
                    md5 md5 = new md5();

                    key = key.CreateSubKey(_dtName);//Programmname
                    key.SetValue("InstallPath", _InstallPath, RegistryValueKind.String);
                    key.SetValue("Licencetype", "TEST", RegistryValueKind.String); //brauch man nicht mehr                

                    string key1 = md5.HashLic(_crypt + _dtName + "TEST", true);
                    key.SetValue("LicenceKey1", key1, RegistryValueKind.String);

                    string installdate = DateTime.Now.Year + "-" + DateTime.Now.Month.ToString("00") + "-" + DateTime.Now.Day.ToString("00");
                    key.SetValue("Installdate", installdate, RegistryValueKind.String);

                    string key2 = md5.HashLic(_crypt + _dtName + installdate, false);
                    key.SetValue("LicenceKey2", key2, RegistryValueKind.String);

                    string hashstr = getUniqueID("c").ToUpper();
                    hashstr = md5.HashLic(_crypt + hashstr, true);
                    key.SetValue("LicenceKey3", md5.HashLic(_crypt + _dtName + hashstr, false), RegistryValueKind.String);

                    key = baseKey.OpenSubKey("SOFTWARE", true);
                    key = key.OpenSubKey("Autodesk", true);
                    if (!key.GetValueNames().Contains(key1))
                        key.SetValue(key1, key2, RegistryValueKind.String);                                       
                }
            }
            catch (Exception)
            {}
        }
       
        public static void CreateLifetimeLicenseFile(string _DllProgrammnameName, string _LicFileFullname)
        {
            DateTime date = DateTime.Now.AddDays(30);
            string txtdate = date.ToShortDateString();
            System.IO.StreamWriter sw = new System.IO.StreamWriter(_LicFileFullname);
            string licfile = encrypt(_DllProgrammnameName + "|" + txtdate);
            sw.WriteLine(licfile);
            sw.Close();
            sw.Dispose();
        }
        private static string encrypt(string text)
        {
            try
            {
                byte[] iv = System.Text.Encoding.ASCII.GetBytes(_iv);
                byte[] salt = System.Text.Encoding.ASCII.GetBytes(_sv);
                byte[] inp_txt = System.Text.Encoding.UTF8.GetBytes(text);

                PasswordDeriveBytes pwd = new PasswordDeriveBytes(_pp, salt, _ha, _pi);
                byte[] key = pwd.GetBytes(_ks / 8);

                RijndaelManaged aes = new RijndaelManaged();
                aes.Mode = CipherMode.CBC;
                ICryptoTransform encrypt = aes.CreateEncryptor(key, iv);

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);
                cs.Write(inp_txt, 0, inp_txt.Length);
                cs.FlushFinalBlock();

                byte[] cipher_text = ms.ToArray();
                ms.Close();
                cs.Close();
                string output = Convert.ToBase64String(cipher_text);
                return output;
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
        #endregion
 
        /// <summary>
        /// Erstellt eine Liste mit unter-Keynamen.
        /// </summary>
        /// <param name="_cRegPath"></param>
        public static List<string> GetSubKeyNamesToUpper(Microsoft.Win32.RegistryKey _cRegPath)
        {
            List<string> _tmpStringList = new List<string>();
            foreach (string _subKeyName in _cRegPath.GetSubKeyNames())
            {
                _tmpStringList.Add(_subKeyName.ToUpper());
            }

            return _tmpStringList;
        }
        public static void SetRegistryKeyPermissions(RegistryKey key)
        {
            try
            {
                RegistrySecurity sec = key.GetAccessControl();
                AuthorizationRuleCollection rules = sec.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
                foreach (RegistryAccessRule rule in rules)
                {
                    string who = rule.IdentityReference.Value;
                    sec.AddAccessRule(new RegistryAccessRule(who, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                    sec.AddAccessRule(new RegistryAccessRule(who, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                    sec.AddAccessRule(new RegistryAccessRule(who, RegistryRights.FullControl, InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));

                  
                    if (key != null)
                        key.SetAccessControl(sec);
                }

                {
                    var ctrl = key.GetAccessControl(AccessControlSections.Access);
                    ctrl.SetAccessRuleProtection(false, true);
                    key.SetAccessControl(ctrl);
                }
            }
            catch (Exception)
            {

            }
        }
       
        
        static string getUniqueID(string drive)
        {
            if (drive == string.Empty)
            {
                //find first local drive
                foreach (DriveInfo allDrive in System.IO.DriveInfo.GetDrives())
                {
                    if (allDrive.IsReady == true)
                    {
                        drive = allDrive.RootDirectory.ToString();
                        break;
                    }
                }
            }
            if (drive.EndsWith(":\\"))
            {
                //C:\ -> C
                drive = drive.Substring(0, drive.Length - 2);
            }
            string volumeSerial = getVolumeSerial(drive);
            return volumeSerial + "DT2009" + volumeSerial;
        }
        static string getVolumeSerial(string drive)
        {
            ManagementObject disk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");
            disk.Get();
            string volumeSerial = disk["VolumeSerialNumber"].ToString();
            disk.Dispose();
            return volumeSerial;
        }
    }
}
