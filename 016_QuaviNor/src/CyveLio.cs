/*
 * Implements the service operations over the DBModel entities. Every operation first refreshes the
 * DB model, and most log entry and exit through Logger under the method's full name. Key-based
 * calls trim the incoming key, check its shape with Helper.isValidKey, and ask License.isUsedKey
 * whether a license already holds it. Only then do they load that License and delegate to its
 * LicenseType or Company. requestCompany and getUpdateLocation query a fresh DBContainer directly;
 * the rest go through static helpers on License, Tool, Company and AcadVersion. Failures come back
 * as false, -1, empty values or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;
namespace QuaviNor
{
    /// <summary>
    /// Has no fields, so no data carries over from one request to the next; each method builds its
    /// own lookups.
    /// </summary>
    public class CyveLio : ICyveLio
    {
        public List<String> requestCompany(String _machineid)
        {
            // Every operation in this class opens with this refresh before touching any entity.
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _machineid);

            DBContainer db = new DBContainer();
            List<String> returnList = new List<String>();
            // FirstOrDefault yields null for an unknown machine id, which leaves the result list
            // empty.
            var machine = db.Machines.Where(m => m.MachineID == _machineid).FirstOrDefault();
            if (machine != null)
            {
                // The company is reached through the machine's license type and then that type's
                // license, so a license without a company also gives an empty list.
                var company = machine.LicenseType.License.Company;
                if (company != null)
                {
                    // Callers read the five entries by position: name, Ort, Ansprechpartner,
                    // email, then the advertise flag as "True" or "False".
                    returnList.Add(company.Name);
                    returnList.Add(company.Ort);
                    returnList.Add(company.Ansprechpartner);
                    returnList.Add(company.Email);
                    returnList.Add(company.DoAdvertise.ToString());
                }
            }

            Logger.logFunctionEnd(methodName, returnList);
            return returnList;
        }

        public void requestOffer(String _snr)
        {
            DBModel.DB.refreshDBModel();
        }

        public void saveCompany(int _companyID, String _name, String _ort, String _ansprechpartner, String _email, Boolean _doAdvertise)
        {
            DBModel.DB.refreshDBModel();
        }

        public String getUpdateLocation(int _toolID, String _toolVersion)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _toolID, _toolVersion);
            // An empty string means either the caller already has the current version or the tool
            // id is unknown.
            String returnString = "";

            DBContainer db = new DBContainer();

            // A row matches only when the stored CurrentVersion differs from the caller's version.
            // For example, CurrentVersion "2.1" against a caller's "2.0" returns the update
            // location, while against "2.1" it finds no row.
            var tool = db.Tools.Where(p => p.ID == _toolID && p.CurrentVersion != _toolVersion).FirstOrDefault();
            if (tool != null)
            {
                returnString = tool.UpdateFileLocation;
            }
            Logger.logFunctionEnd(methodName, returnString);
            return returnString;
        }

        public Dictionary<string, string> getData(Dictionary<string, string> _data)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _data);

            Logger.logFunctionEnd(methodName, null);
            return null;
        }

        // Löse die Registrierung eines Rechners für die Lizenz auf
        public void killLicenseUsage(String _toolID, String _toolName, String _acadVersion, String _machineID, String _key)
        {
            // Only _key and _machineID drive the work; the tool id, tool name and Acad version are
            // only logged.
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _toolID, _toolName, _acadVersion, _machineID, _key);

            if (_key != null)
            {
                // Trimming first lets a key sent with surrounding spaces still pass the exact
                // 37-character length check in Helper.isValidKey; the other key operations trim
                // for the same reason.
                _key = _key.Trim();
            }

            // A well-formed key that no license uses yet is ignored, so nothing is removed.
            if (Helper.isValidKey(_key) && License.isUsedKey(_key))
            {
                License lic = License.getLicenseByKey(_key);
                if (lic != null)
                {
                    LicenseType licType = lic.LicenseType;
                    // This is an exact runtime type comparison, so only a PoolLicense itself
                    // matches, not a subclass. Every other license type keeps its machine
                    // registration.
                    if (licType.GetType() == typeof(PoolLicense))
                    {
                        ((PoolLicense)licType).deleteMachine(_machineID);
                    }
                }
            }
            Logger.logFunctionEnd(methodName, "void");

            return;
        }

        // Registriere eine Toolnamen
        public int registerTool(String _toolName, String _acadVersion)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _toolName, _acadVersion);

            // -1 is the failure value for a null or blank name, or when no tool comes back.
            int toolid = -1;
            if (_toolName != null)
            {
                // Normalising means " abc " and "ABC" both register as tool "ABC"; a name that is
                // blank after trimming returns -1.
                _toolName = _toolName.ToUpper().Trim();
                if (_toolName != "")
                {
                    // Looks the tool up by the normalised name and Acad version, creating it when
                    // absent, and returns its database ID.
                    Tool tool = Tool.getOrCreateToolByName(_toolName, _acadVersion);
                    if (tool != null)
                    {
                        toolid = tool.ID;
                    }
                }
            }

            Logger.logFunctionEnd(methodName, toolid);

            return toolid;
        }

        // wird aufgerufen, wenn das Tool geladen wird
        public bool isExecutable(String _machineId, String _name, String _domain, string _os, String _key)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _machineId, _name, _domain, _os, _key);

            bool returnVal = false;

            // falls ein key angegeben (= ausführen des server-aufruf)
            if (_key != null)
            {
                _key = _key.Trim();
            }

            // A missing or malformed key answers false without any license lookup.
            if (Helper.isValidKey(_key))
            {
                // A well-formed key that is not yet in use goes with the machine data to
                // License.createTestLicenceKey, and that call's result is the answer.
                if (License.isUsedKey(_key) == false)
                {
                    returnVal = License.createTestLicenceKey(_machineId, _name, _domain, _os, _key);
                }
                else
                {
                    License lic = License.getLicenseByKey(_key);
                    if (lic != null)
                    {
                        // For a key already in use, the license type decides from machine id,
                        // name, domain and OS.
                        returnVal = lic.LicenseType.canBeUsed(_machineId, _name, _domain, _os);
                    }
                }
            }

            Logger.logFunctionEnd(methodName, returnVal);
            return returnVal;
        }

        // liefert den aktuellen testlicense für den registrierten rechner zurück.
        public String getActiveTestLicenseKey(String _machineId, string _key)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _machineId, _key);

            // falls ein key angegeben (= ausführen des server-aufruf)
            if (_key != null)
            {
                _key = _key.Trim();
            }

            // Unlike the other key operations, no format check happens here; the trimmed key,
            // possibly null, goes straight to License.getActiveTestLicenceKey.
            String key = License.getActiveTestLicenceKey(_machineId, _key);

            Logger.logFunctionEnd(methodName, key);
            return key;
        }

        public bool activateLicense(String _machineId, String _name, String _domain, string _os, String _key)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _machineId, _name, _domain, _os, _key);

            bool returnVal = false;

            // falls ein key angegeben (= ausführen des server-aufruf)
            if (_key != null)
            {
                _key = _key.Trim();
            }

            // Activation is only attempted for a well-formed key that is already stored; anything
            // else returns false.
            if (Helper.isValidKey(_key) && License.isUsedKey(_key))
            {
                License lic = License.getLicenseByKey(_key);
                // The license type decides whether this machine may be activated and reports the
                // outcome.
                returnVal = lic.LicenseType.activateLicense(_machineId, _name, _domain, _os);
            }

            Logger.logFunctionEnd(methodName, returnVal);
            return returnVal;
        }

        // fügt einem Key eine neue Company hinzu
        // kann auch aufgerufen werden, wenn das Tool schon eine Company hat. Dann wird einfach true zurückgegeben
        public bool addCompany(String _name, String _ort, String _ansprechpartner, String _email, bool _doAdvertise, String _key)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _ort, _ansprechpartner, _email, _doAdvertise, _key);

            bool returnVal = false;

            // falls ein key angegeben (= ausführen des server-aufruf)
            if (_key != null)
            {
                _key = _key.Trim();
            }

            if (Helper.isValidKey(_key) && License.isUsedKey(_key))
            {
                License lic = License.getLicenseByKey(_key);
                if (lic != null)
                {
                    // A license that already has a company answers true, and the submitted company
                    // data is not used.
                    if (lic.Company != null)
                    {
                        returnVal = true;
                    }
                    else
                    {
                        // An existing company is reused only when name, email, Ansprechpartner and
                        // Ort all match ignoring case, e.g. "abc" matches "ABC". The advertise
                        // flag is not compared, so a matched company keeps its stored flag.
                        Company company = DB.getDBModel().Companies.Where(_c => _c.Name.ToUpper() == _name.ToUpper() && _c.Email.ToUpper() == _email.ToUpper() && _c.Ansprechpartner.ToUpper() == _ansprechpartner.ToUpper() && _c.Ort.ToUpper() == _ort.ToUpper()).FirstOrDefault();
                        if (company == null)
                        {
                            // With no match, a new company is created from the submitted fields; a
                            // null result ends the call with false.
                            company = Company.addCompany(_name, _ort, _ansprechpartner, _email, _doAdvertise, true);
                        }
                        if (company == null)
                        {
                            return false;
                        }
                        // The license is linked to the company, and the result of company.update()
                        // becomes the return value.
                        lic.Company = company;
                        returnVal = company.update();
                    }
                }
            }

            Logger.logFunctionEnd(methodName, returnVal);
            return returnVal;
        }

        // liefert Informationen über die Lizenz
        public Dictionary<string, string> getLicenseInfo(String _key)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _key);

            // Stays null for a malformed or unknown key; callers never get a partial dictionary.
            Dictionary<string, string> returnDict = null;

            // falls ein key angegeben (= ausführen des server-aufruf)
            if (_key != null)
            {
                _key = _key.Trim();
            }

            if (Helper.isValidKey(_key) && License.isUsedKey(_key))
            {
                License lic = License.getLicenseByKey(_key);
                if (lic != null)
                {
                    returnDict = new Dictionary<string, string>();
                    // Key echoes the trimmed input, and ValidTo is the string form of the license
                    // type's expiration date.
                    returnDict.Add("ToolID", lic.Tool.ID.ToString());
                    returnDict.Add("LicenseType", lic.LicenseType.getTypeName());
                    returnDict.Add("Key", _key);
                    returnDict.Add("LicenseID", lic.ID.ToString());
                    returnDict.Add("ValidTo", lic.LicenseType.getExpirationDate().ToString());
                }
            }

            Logger.logFunctionEnd(methodName, returnDict);
            return returnDict;
        }

        public Dictionary<string, string> getLicenseInfoByMachineId(String _machineId, String _toolName, String _acadVersion)
        {
            DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _machineId, _toolName, _acadVersion);

            Dictionary<string, string> returnDict = null;

            // Each step narrows the search, and any miss leaves the result null: Acad version by
            // number, tools by name, those tools for that version, then the first matching
            // license.
            AcadVersion acadVerObj = AcadVersion.getAcadVersionByNumber(_acadVersion);
            if (acadVerObj != null)
            {
                List<Tool> tools = Tool.getToolsByName(_toolName);
                if (tools != null && tools.Count != 0)
                {
                    tools = Tool.getToolsByAcadVersion(tools, acadVerObj);
                    if (tools != null && tools.Count != 0)
                    {
                        // Only the first tool for this name and version is considered, even if
                        // several exist.
                        Tool tool = tools[0];
                        List<License> licenses = License.getLicensesByTool(null, tool);
                        if (licenses != null && licenses.Count != 0)
                        {
                            License license = null;
                            // Picks the first license whose type has this machine registered; list
                            // order decides if several do.
                            foreach (License lic in licenses)
                            {
                                if (lic.LicenseType.hatMachine(_machineId))
                                {
                                    license = lic;
                                    break;
                                }
                            }
                            if (license != null)
                            {
                                returnDict = new Dictionary<string, string>();
                                returnDict.Add("ToolID", license.Tool.ID.ToString());
                                returnDict.Add("LicenseType", license.LicenseType.getTypeName());
                                // The key is rebuilt rather than read from storage. Tool 42,
                                // version number "24.1" and serial 7 give "0024.100" +
                                // "0000000042" + "0000000000000000007".
                                returnDict.Add("Key", Helper.buildLicenseKey(tool.ID, acadVerObj.Number, license.SerialNumber));
                                returnDict.Add("LicenseID", license.ID.ToString());
                                returnDict.Add("ValidTo", license.LicenseType.getExpirationDate().ToString());
                            }
                        }
                    }
                }
            }

            Logger.logFunctionEnd(methodName, returnDict);
            return returnDict;
        }

        // liefert Informationen über die Company, die den Key benutzt
        public Dictionary<string, string> getCompany(String _key)
        {
            DBModel.DB.refreshDBModel();
            String methodName = Logger.getMethodFullName();
            Logger.logFunctionStart(methodName, _key);

            Dictionary<string, string> returnDict = null;

            // falls ein key angegeben (= ausführen des server-aufruf)
            if (_key != null)
            {
                _key = _key.Trim();
            }

            if (Helper.isValidKey(_key) && License.isUsedKey(_key))
            {
                License lic = License.getLicenseByKey(_key);
                if (lic != null)
                {
                    // A valid key whose license has no company returns null, the same as an
                    // unknown key.
                    Company company = lic.Company;
                    if (company != null)
                    {
                        returnDict = new Dictionary<string, string>();
                        // The keys are German field names, and "Werbung" carries the advertise
                        // flag as "True" or "False"; requestCompany returns the same data as a
                        // positional list instead.
                        returnDict.Add("Name", company.Name);
                        returnDict.Add("Ort", company.Ort);
                        returnDict.Add("Ansprechpartner", company.Ansprechpartner);
                        returnDict.Add("Email", company.Email);
                        returnDict.Add("Werbung", company.DoAdvertise.ToString());
                    }
                }
            }

            Logger.logFunctionEnd(methodName, returnDict);
            return returnDict;
        }
    }
}
