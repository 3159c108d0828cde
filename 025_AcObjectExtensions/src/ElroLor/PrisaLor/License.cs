/*
 * Runs the client side of tool licensing. It reads and writes an encrypted license file per tool
 * and version, calls a WCF service client to activate, check and release licenses, and shows the
 * WinForms dialogs that collect company data and the serial number. Results from the server or
 * from the file go into the static fields of LicenseInfo, which the other methods read back, so
 * what those fields hold depends on which method ran last. The machine identity is an MD5 hash of
 * WMI hardware values; it is sent to the server and is also the password for the AES file
 * encryption. serviceClient is one static connection that connectToServer opens and
 * disconnectFromServer clears, and methods that call the server rely on connectToServer having
 * returned true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.ServiceModel;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace ElroLor.PrisaLor
{
    public static class License
    {
        /// <summary>
        /// getLocalLicense returns OK while the stored re-license date lies in the future, INVALID
        /// once it has passed, and NOLicenseFile when no file exists.
        /// </summary>
        public enum LocalLicenseStatus
        {
            OK = 0,
            INVALID = 1,
            NOLicenseFile = 2
        }

        /// <summary>
        /// The number of hours a written file stays OK before the server must be asked again;
        /// storeLocalLicense never lets this go past validTo.
        /// </summary>
        private const double _LocalLicenseDuration = 72.0; //hours

        /// <summary>
        /// Salt for the key derivation, shared by encryption and decryption, so changing it makes
        /// every existing license file unreadable.
        /// </summary>
        static byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER_VALUE");

        /// <summary>
        /// The company fields are filled from the Register dialog and sent by addCompany when a new
        /// test license is granted.
        /// </summary>
        private static string _companyName = "";
        private static string _companyAnsprechpartner = "";
        private static string _companyOrt = "";
        private static string _companyEmail = "";
        private static bool _companyDoAdvertise = false;

        private static CyveLio.CyveLioClient serviceClient;
        /// <summary>
        /// Kept in a static field so that doLicenseProcess can read DialogResult, SN and
        /// IsTestLicense after showRegisterDialog returns.
        /// </summary>
        private static Register regDialog;

        #region Connection Methods

        public static bool connectToServer()
        {
            try
            {
                // Each call builds a new client from Connector's binding and address and
                // overwrites the field. Any failure, whether in construction or in Open, returns
                // false.
                serviceClient = new CyveLio.CyveLioClient(Connector.ConfigBinding(), Connector.Address());
                serviceClient.Open();
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static void disconnectFromServer()
        {
            // Errors from Close are swallowed and the field is set to null either way, so the next
            // call to the server needs connectToServer again.
            try
            {
                serviceClient.Close();
            }
            catch
            { }
            finally
            {
                serviceClient = null;
            }
        }

        #endregion

        #region Display Methods

        /// <summary>
        /// Takes validTo from LicenseInfo, so that must be loaded first; only a Yes answer starts
        /// doLicenseProcess.
        /// </summary>
        public static void showTestLicenseReminder(string _toolName, string _acadVersion)
        {
            //aktuelle Version anzeigen welche Lizenz läuft aus und fragen, ob lizenziert werden soll
            Reminder remindDialog = new Reminder(_toolName, LicenseInfo.validTo);
            DialogResult dialogResult = remindDialog.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                doLicenseProcess(_toolName, _acadVersion);
            }
        }

        /// <summary>
        /// The serial shown is the numeric value of the stored key's last 19 characters, with
        /// leading zeros dropped, or empty if the key fails Helper.isValidKey.
        /// </summary>
        public static void showLicenseInfo(string _toolName)
        {
            //Info anzeigen
            Info infoDialog = new Info(
                _toolName, 
                LicenseInfo.licenseType,
                Helper.isValidKey(LicenseInfo.key) ? Helper.getSerialnumber(Helper.getSerialnumberKey(LicenseInfo.key)).ToString() : "",
                LicenseInfo.validTo.ToString());
            infoDialog.ShowDialog();
        }

        /// <summary>
        /// Pre-fills the dialog with the company the server has registered for this machine id, if
        /// it can be reached. After the dialog closes, the entries are copied into the static
        /// company fields.
        /// </summary>
        public static void showRegisterDialog(bool _showBoughtLicenseOnly, string _toolName)
        {
            //zu Register gehen zum Kaufen
            regDialog = new Register(_showBoughtLicenseOnly,_toolName);


            //falls server erreichbar, ist das Tool nicht neu,
            //alle Daten der registrierten Firma ausgeben:
            if (connectToServer())
            {
                // A non-empty answer is read as company, location, consultant and email at
                // positions 0 to 3.
                List<String> result = serviceClient.requestCompany(generateMachineID()).ToList<String>();

                if (result.Count > 0)
                {
                    regDialog.company = result[0];
                    regDialog.location = result[1];
                    regDialog.consultant = result[2];
                    regDialog.email = result[3];
                }
            }

            // Register anzeigen
            regDialog.ShowDialog();

            //übernehme alle eingaben für weitere Verwendung
            _companyAnsprechpartner = regDialog.consultant;
            _companyName = regDialog.company;
            _companyEmail = regDialog.email;
            _companyOrt = regDialog.location;
        }

       

        #endregion

        #region License Methods


        //notwendig fur check bei tools in autocad-neustart
        public static void updateLicense(string _toolName, string _acadVersion)
        {
            // Refreshes LicenseInfo from the server by machine id without writing the local file;
            // if the connection fails, LicenseInfo stays unchanged.
            if (connectToServer())
                getLicenseInfo(generateMachineID(), _toolName, _acadVersion);
        }
        

        private static void getLicenseInfo(string _machineId, string _toolName, string _acadVersion)
        {
            Dictionary<string, string> mapLic = new Dictionary<string, string>();

            try
            {
                // A service error is swallowed and leaves the dictionary empty; the indexers below
                // then throw KeyNotFoundException.
                mapLic = serviceClient.getLicenseInfoByMachineId(_machineId, _toolName, _acadVersion);
            }
            catch
            { }

            LicenseInfo.licenseID = mapLic["LicenseID"];
            LicenseInfo.toolID = int.Parse(mapLic["ToolID"]);
            LicenseInfo.validTo = DateTime.Parse(mapLic["ValidTo"]);
            LicenseInfo.licenseType = mapLic["LicenseType"];
            LicenseInfo.key = mapLic["Key"];
        }

        /// <summary>
        /// Unlike the machine-id overload, this one leaves LicenseInfo.key as it is, and service
        /// exceptions are passed on to the caller.
        /// </summary>
        private static void getLicenseInfo(string _key)
        {
            Dictionary<string, string> mapLic = serviceClient.getLicenseInfo(_key);
            LicenseInfo.licenseID = mapLic["LicenseID"];
            LicenseInfo.toolID = int.Parse(mapLic["ToolID"]);
            LicenseInfo.validTo = DateTime.Parse(mapLic["ValidTo"]);
            LicenseInfo.licenseType = mapLic["LicenseType"];
        }

        // ruft das Infpo eines bestimmten Tools beim Server ab
        public static int getToolId(string _toolName, string _acadVersion)
        {
            // Returned when the local file is not OK and the server cannot be reached.
            int tool_id = -1;

            //go online via the internet and bring the existing toolID
            if (getLocalLicense(_toolName, _acadVersion) != LocalLicenseStatus.OK)
            {
                if (connectToServer())
                {
                    tool_id = serviceClient.registerTool(_toolName, _acadVersion);
                    disconnectFromServer();
                }
            }
            else
            {
                return LicenseInfo.toolID;
            }

            return tool_id;
        }

        public static void terminateLicenseUsage(long _toolID, string _toolName, string _acadVersion)
        {
            string machineId = generateMachineID();
            string toolID = _toolID.ToString();

            LocalLicenseStatus state = getLocalLicense(_toolName, _acadVersion);


            // Only a currently valid local file leads to a release, and the release uses the key
            // that getLocalLicense just loaded into LicenseInfo.
            if (state != LocalLicenseStatus.OK)
                return;

            //notify the server, that the license is not used anymore
            if (connectToServer())
            {
                serviceClient.killLicenseUsage(toolID, _toolName, _acadVersion, machineId, LicenseInfo.key);
            }

            disconnectFromServer();
        }

        /// <summary>
        /// There are three outcomes. An OK local file returns true without any network call. An
        /// INVALID file sends the key from that file to the server, and on success refreshes
        /// LicenseInfo and writes the file again, which allows another 72 hours at most. A missing
        /// file returns false even when the server is reachable.
        /// </summary>
        public static bool checkLicense(long _toolID, string _acadVersion, string _toolName)
        {
            string toolID = _toolID.ToString();
            bool isExecutable = false;

            LocalLicenseStatus state = getLocalLicense(_toolName, _acadVersion);

            if (state == LocalLicenseStatus.OK)
                return true;

            //machinid generieren
            string machineId = generateMachineID();

            //machine name
            string userName = Environment.MachineName;
            //users domain
            string userDomain = Environment.UserDomainName;
            //the version of the operating system string
            string osVersion = Environment.OSVersion.VersionString;


            if (connectToServer())
            {
                //nur bei Neustart der Tools soll der Server gefragt werden
                if (state == LocalLicenseStatus.INVALID)
                {
                    //ok=true heißt, das Tool darf bis zum Gültigkeitsende ausgefuehrt werden 
                    isExecutable = serviceClient.isExecutable(machineId, userName, userDomain, osVersion, LicenseInfo.key);
                    if (isExecutable)
                    {
                        // This overload keeps LicenseInfo.key, so the same key is written back to
                        // the file.
                        getLicenseInfo(LicenseInfo.key);
                        storeLocalLicense(LicenseInfo.key, toolID, _toolName, _acadVersion);
                        return isExecutable;
                    }
                }
                disconnectFromServer();
            }

            return isExecutable;
        }


        /// <summary>
        /// The dialog variant depends on the current license type. Cancel aborts with false.
        /// Otherwise the key is built from the version, the tool id and the serial number entered.
        /// A full license is activated online. A test license reuses the key the server already has
        /// for this machine, or is checked with isExecutable and the company is registered. On
        /// success the info is loaded and stored locally; if the server cannot be reached, false is
        /// returned without a message.
        /// </summary>
        public static bool doLicenseProcess(string _toolName, string _acadVersion)
        {
            bool isLicensed = false;

            string toolID = "";

            //machinid generieren
            string machineId = generateMachineID();

            //machine name
            string userName = Environment.MachineName;
            //users domain
            string userDomain = Environment.UserDomainName;
            //the version of the operating system string
            string osVersion = Environment.OSVersion.VersionString;

            //show user only test license
            if (LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
            {
                showRegisterDialog(true, _toolName);
            }
            else
            {
                showRegisterDialog(false, _toolName);
            }


            if (regDialog.DialogResult == DialogResult.Cancel)
                return false;

            _companyName = regDialog.company;
            _companyEmail = regDialog.email;
            _companyDoAdvertise = false;
            _companyAnsprechpartner = regDialog.consultant;
            _companyOrt = regDialog.location;

            // getToolId returns -1 when it cannot reach the server, which gives the tool key
            // "00000000-1".
            toolID = getToolId(_toolName, _acadVersion).ToString();
            // The argument order matches License.buildLicenseKey (version, tool id, serial), which
            // passes them to Helper in its tool-first order.
            LicenseInfo.key = buildLicenseKey(buildACADVersionKey(_acadVersion), getToolId(_toolName, _acadVersion), regDialog.SN);
            
            
            if (connectToServer())
            {
                

                if (!regDialog.IsTestLicense)
                {
                    try
                    {
                        //acticate license online
                        isLicensed = serviceClient.activateLicense(machineId, userName, userDomain, osVersion, LicenseInfo.key);
                    }
                    catch (Exception)
                    {
                        //in case of exception -> just take the else-part
                    }
                }
                else
                {
                    //check if request exists already
                    string activeTestLicense = "";

                    // A non-empty answer replaces the freshly built key, so a machine that already
                    // has a test license goes on using that key.
                    activeTestLicense = serviceClient.getActiveTestLicenseKey(machineId, LicenseInfo.key);

                    if (activeTestLicense != "" && activeTestLicense != null)
                    {
                        LicenseInfo.key = activeTestLicense;
                        //setting all license-infos into global var licensinfo
                        getLicenseInfo(LicenseInfo.key);
                        //store locally
                        storeLocalLicense(LicenseInfo.key, toolID, _toolName, _acadVersion);
                        isLicensed = true;
                    }
                    else
                    {
                        isLicensed = serviceClient.isExecutable(machineId, userName, userDomain, osVersion, LicenseInfo.key);


                       

                        if (isLicensed)
                        {
                            // Company data is sent only for a new test license; if saving it
                            // fails, the user is warned and isLicensed stays true.
                            if (!serviceClient.addCompany(_companyName, _companyOrt, _companyAnsprechpartner, _companyEmail, _companyDoAdvertise, LicenseInfo.key))
                            {
                                Helper.showMessage("Die Firmendaten konnten nicht gespeichert werden!");
                            }
                        }
                    }
                }

                if (isLicensed)
                {
                    // The branch that reused an existing test license reaches this point too, so
                    // it loads and stores the same data a second time.
                    getLicenseInfo(LicenseInfo.key);
                    storeLocalLicense(LicenseInfo.key, toolID, _toolName, _acadVersion);
                }
                else
                {
                    showLicenseError();
                }
                // Closes the client directly rather than through disconnectFromServer, so the
                // field keeps pointing at the closed client until the next connectToServer
                // replaces it.
                serviceClient.Close();
            }
            

            return isLicensed;
        }

        #endregion

        #region Key Methods

        public static string buildLicenseKey(string _autocadVersion, long _toolId, long _serialNumber)
        {
            // Reorders the arguments into Helper's order, with the tool id first.
            return Helper.buildLicenseKey(_toolId, _autocadVersion, _serialNumber);
        }

        public static string buildSerialNumberKey(long _sn)
        {
            return Helper.buildSerialNumberKey(_sn);
        }

        public static string buildToolIdKey(long _id)
        {
            return Helper.buildToolKey(_id);
        }


        private static string buildACADVersionKey(string _acadVersion)
        {
            // Returns null unless the version contains exactly one '.', which leads to a
            // 29-character license key.
            return Helper.buildAutocadKey(_acadVersion);
        }

        #endregion




        #region older generators

        

        //erzeugt machinenID
        //machine ID based on board sn, cpu id, bios sn, disk signature and video controller
        private static string generateMachineID()
        {
            // The values are joined in the order board, CPU, BIOS, disk, video, and a value WMI
            // cannot supply adds nothing. Each call runs five WMI queries again, and any change in
            // that order or in the hardware values changes the id and the file password.
            String machineId = GetBoardSnr() + GetCPUID() + GetSMBIOSSnr() + GetDiskID() + GetVideoControllerID();
            return GetMD5Hash(machineId);
        }



        #endregion

        #region license-file operations

        //saves the server response to disk
        public static void storeLocalLicense(string _key, string _toolID, string _toolName, string _acadVersion)
        {
            // The folder name is built from the tool name and version, so each pair gets its own
            // license.dat. The fields written come from LicenseInfo, which must hold the values to
            // store before this is called.
            String fileDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZENVEVEX\\" + _toolName + "_" + _acadVersion + "\\";
            String file = "license.dat";
            String data;
            String md5;
            // Takes the earlier of validTo and now plus 72 hours: validTo in 10 hours gives 10
            // hours, validTo a month away gives 72 hours.
            DateTime reLicenseDate = (LicenseInfo.validTo < DateTime.Now.AddHours(_LocalLicenseDuration)) ? LicenseInfo.validTo : DateTime.Now.AddHours(_LocalLicenseDuration);
            // getLocalLicense reads the fields back by index in this order. Dates use the current
            // culture's ToString and are read back with DateTime.Parse, and a '|' inside a value
            // would shift every field after it.
            data = LicenseInfo.toolID + "|" + LicenseInfo.licenseType + "|" + LicenseInfo.validTo.ToString() + "|" + LicenseInfo.licenseID + "|" + LicenseInfo.key + "|" + reLicenseDate;
            
            // The machine id is the encryption password. If encryption fails, an empty string is
            // written.
            md5 = EncryptStringAES(data, generateMachineID());
            System.IO.Directory.CreateDirectory(fileDir);
            System.IO.File.WriteAllText(fileDir + file, md5);
        }

        //returns the state of the local license file
        public static LocalLicenseStatus getLocalLicense(String _toolName, String _acadVersion)
        {
            // Fills LicenseInfo from the file even when it then returns INVALID. The status
            // depends only on the stored re-license date, which storeLocalLicense capped at
            // validTo.
            String fileDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZENVEVEX\\" + _toolName + "_" + _acadVersion + "\\";
            String file = "license.dat";
            String data;
            
            if (System.IO.File.Exists(fileDir + file))
            {
                data = System.IO.File.ReadAllText(fileDir + file);
                generateMachineID();
               

                // A damaged file, or one written on other hardware, typically decrypts to "", and
                // int.Parse below then throws instead of returning INVALID.
                data = DecryptStringAES(data, generateMachineID());

                LicenseInfo.toolID = int.Parse(data.Split('|')[0]);
                LicenseInfo.licenseType = data.Split('|')[1];
                LicenseInfo.validTo = DateTime.Parse(data.Split('|')[2]);
                LicenseInfo.licenseID = data.Split('|')[3];
                LicenseInfo.key = data.Split('|')[4];
                DateTime reLicenseDate = DateTime.Parse(data.Split('|')[5]);
                if (reLicenseDate < DateTime.Now)
                {
                    return LocalLicenseStatus.INVALID;
                }
                else
                {
                    return LocalLicenseStatus.OK;
                }
            }
            return LocalLicenseStatus.NOLicenseFile;
        }
        #endregion

        public static void showLicenseError()
        {
            MessageBox.Show("Diese Lizenz ist leider ungültig oder nicht aktivierbar.\n\n" +
                "Prüfen Sie Ihre Internetverbindung und die Schreibweise der Seriennummer,\n" +
                "oder wenden Sie sich an den Support.", "Produktaktivierung",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        
        /// <summary>
        /// Same text as the overload above, with the tool name in front.
        /// </summary>
        public static void showLicenseError(string _ToolName)
        {
            MessageBox.Show(_ToolName + ":\nDiese Lizenz ist leider ungültig oder nicht aktivierbar.\n\n" +
                "Prüfen Sie Ihre Internetverbindung und die Schreibweise der Seriennummer,\n" +
                "oder wenden Sie sich an den Support.", "Produktaktivierung",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #region Encryption

        /// <summary>
        /// The output is the Base64 of a 4-byte IV length in machine byte order, then the IV, then
        /// the ciphertext. The key comes from Rfc2898DeriveBytes with the shared salt, and
        /// RijndaelManaged makes a new random IV for each instance. Any exception gives "".
        /// </summary>
        private static string EncryptStringAES(string plainText, string sharedSecret) {
            string outStr = null;                       // Encrypted string to return
            RijndaelManaged aesAlg = null;              // RijndaelManaged object used to encrypt the data.

            try {
                // generate the key from the shared secret and the salt
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, salt);
                // Create a RijndaelManaged object
                aesAlg = new RijndaelManaged();
                // The default key size of 256 bits asks the derivation for 32 bytes, and
                // DecryptStringAES must ask for the same number.
                aesAlg.Key = key.GetBytes(aesAlg.KeySize / 8);
                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream()) {
                    // prepend the IV
                    msEncrypt.Write(BitConverter.GetBytes(aesAlg.IV.Length), 0, sizeof(int));
                    // The IV is stored unencrypted ahead of the ciphertext so that decryption can
                    // read it back with ReadByteArray.
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);
                    // Disposing the writer and the crypto stream writes the final padded block, so
                    // ToArray must run only after both using blocks end.
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt)) {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                    }
                    outStr = Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
            catch(Exception) 
            {
                outStr = "";
            }
            finally {
                // Clear the RijndaelManaged object.
                if (aesAlg != null)
                    aesAlg.Clear();
            }

            // Return the encrypted bytes from the memory stream. 
            return outStr;


        }

        /// <summary>
        /// Derives the same key from the same secret and salt, then reads the IV header from the
        /// stream before decrypting the rest. Bad Base64, a wrong key that breaks the padding, or a
        /// short header all give "".
        /// </summary>
        private static string DecryptStringAES(string cipherText, string sharedSecret) 
        {
            RijndaelManaged aesAlg = null;
            
            // Declare the string used to hold the decrypted text.
            string plaintext = null;

            try
            {
                
                // generate the key from the shared secret and the salt
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, salt);

                // Decode the base64 coded string to a byte array
                byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

                using (MemoryStream msDecrypt = new MemoryStream(cipherTextBytes))
                {

                    // Create a RijndaelManaged object
                    aesAlg = new RijndaelManaged();
                    aesAlg.Key = key.GetBytes(aesAlg.KeySize / 8);
                    // A truncated header makes ReadByteArray return null, and assigning null as
                    // the IV throws, which the catch turns into "".
                    aesAlg.IV = ReadByteArray(msDecrypt);

                    // Create a decryptor to perform the stream transform.
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for decryption.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {

                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            //Read the decrypted bytes from the decrypting stream and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception)
            {
                plaintext = "";
            }
            finally 
            {
                // Clear the RijndaelManaged object.
                if (aesAlg != null)
                    aesAlg.Clear();
            }

            return plaintext;


        }

        /// <summary>
        /// Reads a 4-byte length and then that many bytes, with one Read call each. On the
        /// MemoryStream used here, a short count only happens when the data runs out.
        /// </summary>
        private static byte[] ReadByteArray(Stream s)
        {
            byte[] rawLength = new byte[sizeof(int)];
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                return null;
            }

            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                return null;
            }
            return buffer;
        }

        #endregion

        #region Generators

           

        /// <summary>
        /// Encoding.Default is the system code page, so it also affects the result. The 16 hash
        /// bytes become 47 characters of uppercase hex pairs joined by '-'.
        /// </summary>
        private static string GetMD5Hash(string _text)
        {
            if (_text == null || _text.Length == 0)
                return string.Empty;
            MD5 md5Hasher = new MD5CryptoServiceProvider();
            byte[] encodedBytes = Encoding.Default.GetBytes(_text);
            byte[] hashedBytes = md5Hasher.ComputeHash(encodedBytes);
            return BitConverter.ToString(hashedBytes);
        }

        /// <summary>
        /// Each WMI getter returns the first non-empty property value among the instances, or ""
        /// when there is none; Convert.ToString turns a null property into "".
        /// </summary>
        private static string GetDiskID()
        {
            ManagementClass mbs = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection mb = mbs.GetInstances();
            string result = "";

            foreach (ManagementObject mo in mb)
            {
                if (mo != null)
                {
                    // Signature is numeric, so it contributes its decimal text.
                    result = Convert.ToString(mo.GetPropertyValue("Signature"));
                    if (result != "")
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private static string GetSMBIOSSnr()
        {
            // Uses the BIOS serial number from the first instance that reports one.
            ManagementClass mbs = new ManagementClass("Win32_BIOS");
            ManagementObjectCollection mb = mbs.GetInstances();
            String result = "";

            foreach (ManagementObject mo in mb)
            {
                if (mo != null)
                {
                    result = Convert.ToString(mo.GetPropertyValue("SerialNumber"));
                    if (result != "")
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private static string GetBoardSnr()
        {
            // Uses the baseboard serial number.
            ManagementClass mbs = new ManagementClass("Win32_BaseBoard");
            ManagementObjectCollection mb = mbs.GetInstances();
            String result = "";

            foreach (ManagementObject mo in mb)
            {
                if (mo != null)
                {
                    result = Convert.ToString(mo.GetPropertyValue("SerialNumber"));
                    if (result != "")
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private static String GetCPUID()
        {
            // ProcessorID is taken from the first processor that reports one, so extra CPUs do not
            // change the id.
            ManagementClass mbs = new ManagementClass("Win32_Processor");
            ManagementObjectCollection mb = mbs.GetInstances();
            String result = "";

            foreach (ManagementObject mo in mb)
            {
                if (mo != null)
                {
                    result = Convert.ToString(mo.GetPropertyValue("ProcessorID"));
                    if (result != "")
                    {
                        break;
                    }
                }
            }
            return result;
        }

        private static String GetVideoControllerID()
        {
            ManagementClass mbs = new ManagementClass("Win32_VideoController");
            ManagementObjectCollection mb = mbs.GetInstances();
            String result = "";

            foreach (ManagementObject mo in mb)
            {
                if (mo != null)
                {
                    // Uses the adapter's Name rather than a serial number.
                    result = Convert.ToString(mo.GetPropertyValue("Name"));
                    if (result != "")
                    {
                        break;
                    }
                }
            }
            return result;
        }

        #endregion KeyGenerators

    }
}
