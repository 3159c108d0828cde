/*
 * Maps one license row to an Entity Framework entity and adds lookup, persistence and form-editing
 * logic around it. ID and SerialNumber are scalar columns. Company, Tool and LicenseType are
 * reached through the relationship manager. A static list cache, filled lazily from
 * DB.getDBModel().Licenses, is shared by all instances. Key strings are split by Helper into tool
 * and serial-number parts, which drive lookups and the creation and retrieval of per-machine test
 * licenses. The form buttons swap the license type or serial number, record the swapped objects so
 * revertChanges can undo them, and report each change to a parent control by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Objects.DataClasses;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ControlBuilder.UI;
using QuaviNor;

namespace DBModel
{
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so the related
    /// entities that point back at this license are written once instead of recursing.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="DB", Name="License")]
    public class License : EntityObject
    {
        #region private attributes
        /// <summary>
        /// Prefix that getBezeichnung puts in front of getName(); the trailing space separates the
        /// two.
        /// </summary>
        private const string _bezeichnung = "die Lizenz ";
        private const int AutocadKeyLength = 8;
        private const int ToolKeyLength = 10;
        private const int SerialNumberKeyLength = 19;
        /// <summary>
        /// 8 + 10 + 19 = 37 characters in total.
        /// </summary>
        private const int KeyLength = AutocadKeyLength + ToolKeyLength + SerialNumberKeyLength;

        private int _ID;
        private Int64 _SerialNumber;
        private string _type = null;

        /// <summary>
        /// Filled by funcChangeLicenseType with the new and the replaced LicenseType, read by
        /// revertChanges to undo that swap, and replaced with empty lists by
        /// resetTemporarilyObjectsContainers.
        /// </summary>
        private List<object> _newlyAddedObjects = new List<object>();
        private List<object> _newlyDeletedObjects = new List<object>();

        /// <summary>
        /// Static cache shared by every License instance; null means not loaded yet. Data loads it
        /// on first read, refreshData reloads it, and add appends to it.
        /// </summary>
        private static List<License> _data = null;
        /// <summary>
        /// Set by setParent and used only by tellParent to push edited values back to the hosting
        /// control.
        /// </summary>
        private Control _parent = null;
        #endregion

        #region factory methods
        /// <summary>
        /// The object initializer goes through the property setters. ID only raises change
        /// notifications when id differs from the default 0, while SerialNumber raises them on
        /// every assignment.
        /// </summary>
        public static License CreateLicense(global::System.Int32 id, global::System.Int64 serialNumber)
        {
            return new License
            {
                ID = id,
                SerialNumber = serialNumber
            };
        }
        #endregion

        #region Primitiveigenschaften

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Change notifications and validation only run when the key really changes;
                // assigning the current value does nothing.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    ReportPropertyChanged("ID");
                }
            }
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public Int64 SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                // Unlike ID, there is no equality guard, so even an unchanged value is reported as
                // a change to the entity's tracking.
                ReportPropertyChanging("SerialNumber");
                _SerialNumber = StructuralObject.SetValidValue(value, "SerialNumber");
                ReportPropertyChanged("SerialNumber");
            }
        }

        #endregion

        #region Navigationseigenschaften

        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("DB", "ComLic", "Company")]
        [DataMemberAttribute()]
        public Company Company
        {
            get
            {
                // Reads the "Company" end of the "DB.ComLic" association; the result is null when
                // the reference holds no company.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Company>("DB.ComLic", "Company").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Company>("DB.ComLic", "Company").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Company> CompanyReference
        {
            get
            {
                // Returns the EntityReference object itself rather than its value, so callers can
                // inspect or load the reference.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Company>("DB.ComLic", "Company");
            }
            set
            {
                // A null assignment is ignored and the existing reference stays in place.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Company>("DB.ComLic", "Company", value);
                }
            }
        }

        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("DB", "ToolLicense", "Tool")]
        [DataMemberAttribute()]
        public Tool Tool
        {
            get
            {
                // Same pattern as Company, over the "DB.ToolLicense" association.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Tool>("DB.ToolLicense", "Tool").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Tool>("DB.ToolLicense", "Tool").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Tool> ToolReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Tool>("DB.ToolLicense", "Tool");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Tool>("DB.ToolLicense", "Tool", value);
                }
            }
        }

        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("DB", "LicenseLicenseType", "LicenseType")]
        [DataMemberAttribute()]
        public LicenseType LicenseType
        {
            get
            {
                // Same pattern over "DB.LicenseLicenseType"; many members below dereference this
                // value without checking it for null.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LicenseType>("DB.LicenseLicenseType", "LicenseType").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LicenseType>("DB.LicenseLicenseType", "LicenseType").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<LicenseType> LicenseTypeReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LicenseType>("DB.LicenseLicenseType", "LicenseType");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<LicenseType>("DB.LicenseLicenseType", "LicenseType", value);
                }
            }
        }

        #endregion

        public static List<License> Data
        {
            get
            {
                // The first read triggers a full load; after that the same list instance is
                // returned until refreshData replaces it.
                if (_data == null)
                {
                    initData();
                }
                return _data;
            }
        }

        public string Type
        {
            get
            {
                // Computed once per instance and cached. Nothing in this class clears _type, so a
                // later LicenseType change is not reflected here.
                if (_type == null)
                {
                    initType();
                }
                return _type;
            }
        }

        #region Eigenschaften zur Formularanzeige

        /// <summary>
        /// The P-prefixed properties are what the form builder shows. AttOrder sets the order and
        /// ControlConfig the label and control kind; properties without a setter are read-only.
        /// </summary>
        [AttOrder(0)]
        [ControlConfig("Id", CSamplesKey.SimpleText, false, -1, 1)]
        public int PID
        {
            get
            {
                return ID;
            }
        }

        [AttOrder(1)]
        [ControlConfig("Seriennummer", CSamplesKey.SimpleText, false, 1, -1)]
        [ControlBuilder.UI.Formatter(Format.long2string)]
        public Int64 PSerialnumber
        {
            get
            {
                return SerialNumber;
            }
            set
            {
                SerialNumber = value;
            }
        }

        [AttOrder(2)]
        [ControlConfig("Lizenzname", CSamplesKey.SimpleText, false, -1, 2)]
        public string PLizenzName
        {
            get
            {
                // An empty string instead of null when no type is attached, so the form always
                // gets text.
                if (LicenseType == null)
                    return "";
                else
                    return LicenseType.getName();
            }
        }

        [AttOrder(2)]
        [ControlConfig("Lizenz-Objekt", CSamplesKey.SimpleText, false, 1, -1)]
        [ClassType("BasisClass")]
        public LicenseType PLizenzObject
        {
            get
            {                
                return LicenseType;
            }
        }

        [AttOrder(3)]
        [ControlConfig("Autocad-Version", CSamplesKey.SimpleText, false, -1, 3)]
        public string PAutocadVersionName
        {
            get
            {
                // Three cases: no tool gives "", a tool without a version gives a marker text,
                // otherwise the version's name.
                if (Tool == null)
                    return "";
                else if (Tool.AcadVersion == null)
                    return "NO-Autocad-Version!";
                else
                    return Tool.AcadVersion.getName();
            }
        }

        [AttOrder(4)]
        [ControlConfig("Tool", CSamplesKey.InSetSimpleComboBox, false, 1, 4, 30, 70, 20)]
        [ElementSet("Tools")]
        public string PToolName
        {
            get
            {
                if (Tool != null)
                    return Tool.PCombinedName;
                else
                    return "";
            }
            set
            {
                // The setter scans every tool and compares PCombinedName case-insensitively.
                // Without a match Tool is left unchanged. Because the loop does not break, the
                // last match wins when several names differ only in case. A null value throws on
                // ToUpper.
                foreach (Tool t in Tools)
                {
                    if (t.PCombinedName.ToUpper() == value.ToUpper())
                        Tool = t;
                }
            }
        }

        [AttOrder(5)]
        [ControlConfig("Firma", CSamplesKey.InSetSimpleComboBox, false, 1, 5, 30, 70, 20)]
        [ElementSet("Companies")]
        public string PFirmenName
        {
            get
            {
                if (Company != null)
                    return Company.PName;
                else
                    return "";
            }
            set
            {
                // Same lookup as PToolName, over Companies by PName: case-insensitive, with the
                // last match winning and no change when nothing matches.
                foreach (Company c in Companies)
                {
                    if (c.PName.ToUpper() == value.ToUpper())
                        Company = c;
                }
            }
        }

        [AttOrder(6)]
        [ControlConfig("Maschinen", CSamplesKey.SimpleText, false, 1, -1)]
        [ClassType("ListOfClasses")]
        public List<Machine> PDomains
        {
            get
            {
                // Returns a new list, so changes made by the caller do not touch the tracked
                // Machines collection. LicenseType must not be null here.
                if (LicenseType.Machines.Count > 0)
                    return LicenseType.Machines.ToList();
                else
                    return new List<Machine>();
            }
        }

        /// <summary>
        /// The list that the PToolName setter searches, taken from the Tool class's own cache.
        /// </summary>
        public static List<Tool> Tools
        {
            get
            {
                return Tool.Data;
            }
        }

        /// <summary>
        /// The list that the PFirmenName setter searches, taken from the Company class's cache.
        /// </summary>
        public static List<Company> Companies
        {
            get
            {
                return Company.Data;
            }
        }

        #endregion
        #region constructors

        public License()
        {

        }

        public License(long _sn)
        {
            // Assigned through the property, so the change is reported to entity tracking.
            SerialNumber = _sn;
        }

        #endregion
        #region private methodes

        private static void initData()
        {
            // ToList runs the query once and copies every license into memory; later database
            // changes only appear after refreshData.
            _data = DB.getDBModel().Licenses.ToList();
        }

        /// <summary>
        /// Registers this entity with the shared context. It is only saved when _doUpdate is true,
        /// so with false the insert stays pending until some later DB.updateModel. Any exception is
        /// logged and turned into false.
        /// </summary>
        private bool dbAdd(bool _doUpdate)
        {
            try
            {
                DB.getDBModel().Licenses.AddObject(this);
                if (!_doUpdate)
                    return true;
                else
                    return DB.updateModel();
            }
            catch (Exception e)
            {
                Logger.writeError(e);
                return false;
            }
        }

        private void initType()
        {
            // Stores "" when there is no type. Later reads then skip initType, unless getTypeName
            // itself returns null.
            _type = LicenseType == null ? "" : LicenseType.getTypeName();
        }

        /// <summary>
        /// True only when the key's serial number already exists and the license holding it reports
        /// its Type as "TestLicense". Example: a used key whose license is of another type yields
        /// false.
        /// </summary>
        private bool isUsedTestKey(string _key)
        {
            if (!isUsedKey(_key))
                return false;

            string skeyStr = getSerialnumberKey(_key);
            License l = getLicenseBySerialNumber(skeyStr);
            if (l == null)
                return false;
            if (l.Type != "TestLicense")
                return false;
            
            return true;
        }

        /// <summary>
        /// These thin wrappers delegate all key splitting, parsing and validation to Helper, so the
        /// key layout is defined there.
        /// </summary>
        private static string getAutocadKey(string _key)
        {
            return Helper.getAutocadKey(_key);
        }

        private static String getToolKey(string _key)
        {
            return Helper.getToolKey(_key);
        }

        private static string getSerialnumberKey(string _key)
        {
            return Helper.getSerialnumberKey(_key);
        }

        private static Int64 getSerialnumber(string _snStr)
        {
            return Helper.getSerialnumber(_snStr);
        }

        private bool isValidSerialNumber(string _snNr)
        {
            return Helper.isValidSerialNumber(_snNr);
        }

        private bool isValidKey(string _key)
        {
            return Helper.isValidKey(_key);
        }

        /// <summary>
        /// Loads all licenses for tool _t from the database and returns true as soon as any machine
        /// under any of their license types has exactly the given MachineID (ordinal,
        /// case-sensitive string equality).
        /// </summary>
        private static bool hasLicense(string _machineId, Tool _t)
        {
            List<License> ls = getLicensesByTool(null, _t);
            if (ls == null || ls.Count == 0)
                return false;

            foreach (License l in ls)
            {
                // Explicit Load pulls the machine rows from the database when the collection has
                // not been filled yet; without it ToList could see an empty collection.
                if (!l.LicenseType.Machines.IsLoaded)
                    l.LicenseType.Machines.Load();
				List<Machine> ms = l.LicenseType.Machines.ToList();				
                foreach (Machine m in ms)
                {
                    if (m.MachineID == _machineId)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null _ls means "all licenses from the database". The result is null when there is
        /// nothing to filter, otherwise a possibly empty list.
        /// </summary>
        private static List<License> getLicensesByType(List<License> _ls, Type _type)
        {
            if (_ls == null)
                _ls = DB.getDBModel().Licenses.ToList();
            if (_ls == null || _ls.Count == 0)
                return null;

            List<License> newLs = new List<License>();
            foreach (License l in _ls)
            {
                // Exact runtime-type equality: a subclass of _type does not match. Every license
                // must have a LicenseType here.
                if (l.LicenseType.GetType() == _type)
                    newLs.Add(l);
            }

            return newLs;
        }

        /// <summary>
        /// Mirror of dbAdd: the deletion is only marked in the context and saved when _doUpdate is
        /// true, and exceptions are logged and become false.
        /// </summary>
        private bool dbDelete(bool _doUpdate)
        {
            try
            {
                DB.getDBModel().Licenses.DeleteObject(this);
                if (!_doUpdate)
                    return true;
                else
                    return DB.updateModel();
            }
            catch (Exception e)
            {
                Logger.writeError(e);
                return false;
            }
        }

        #endregion
        #region public methodes

        public string getBezeichnung()
        {
            return _bezeichnung + getName();
        }

        public string getDeleteWarning()
        {
            return "Dadurch werden alle verbundenen Lizenztypen und Maschinen gelöscht!";
        }

        /// <summary>
        /// Clears both tracking lists, then calls a public method of the same name on the current
        /// LicenseType's runtime type if one exists, so nested objects are cleared too. Without a
        /// type, or when that type has no such method, it stops after clearing its own lists.
        /// </summary>
        public void resetTemporarilyObjectsContainers()
        {
            _newlyAddedObjects = new List<object>();
            _newlyDeletedObjects = new List<object>();
            if (LicenseType == null)
                return;

            System.Reflection.MethodInfo mi = LicenseType.GetType().GetMethod("resetTemporarilyObjectsContainers");
            if (mi == null)
                return;

            mi.Invoke(LicenseType, null);
        }

        /// <summary>
        /// A null _ls loads every license from the database. The result is null when there are no
        /// licenses at all, otherwise the (possibly empty) subset whose Tool equals _t; a null _t
        /// selects licenses without a tool.
        /// </summary>
        public static List<License> getLicensesByTool(List<License> _ls, Tool _t)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _ls, _t);

            List<License> ret = null;
            if (_ls == null)
                _ls = DB.getDBModel().Licenses.ToList();

            if (_ls != null && _ls.Count > 0)
            {
                ret = new List<License>();
                foreach (License l in _ls)
                {
                    if (l.Tool == _t)
                        ret.Add(l);
                }
            }

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        /// <summary>
        /// Same contract as getLicensesByTool, filtered on Company.
        /// </summary>
        public static List<License> getLicensesByCompany(List<License> _ls, Company _c)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _ls, _c);

            List<License> ls = null;
            if (_ls == null)
                _ls = DB.getDBModel().Licenses.ToList();
            
            if (_ls != null || _ls.Count > 0)
            {
                ls = new List<License>();
                foreach (License l in _ls)
                {
                    if (l.Company == _c)
                        ls.Add(l);
                }
            }

            Logger.logFunctionEnd(methodName, ls);
            return ls;
        }

        public static License getLicenseByKey(string _key)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _key);
            // Only the serial-number part of the key is used; the tool and AutoCAD parts are
            // ignored for this lookup.
            string skeyStr = getSerialnumberKey(_key);
            License l = getLicenseBySerialNumber(skeyStr);

            Logger.logFunctionEnd(methodName, l);
            return l;
        }

        public static License getLicenseBySerialNumber(string _snStr)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _snStr);
            License l = null;
            // Null, empty or whitespace input returns null without touching the database;
            // otherwise the text is trimmed and upper-cased before Helper converts it to a number.
            if (_snStr != null)
            {
                _snStr = _snStr.Trim().ToUpper();
                if (_snStr != "")
                {
                    Int64 sn = getSerialnumber(_snStr);
                    // Queries the context directly rather than the Data cache, so it sees rows
                    // loaded after the cache was filled; the first match wins.
                    l = DB.getDBModel().Licenses.Where(_l => _l.SerialNumber == sn).FirstOrDefault();
                }
            }

            Logger.logFunctionEnd(methodName, l);
            return l;
        }

        public static bool isUsedKey(string _key)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _key);
            bool ret = false;

            // _key must not be null; Trim would throw otherwise. Normalising here means keys that
            // differ only in case or surrounding spaces are treated as the same key.
            _key = _key.Trim().ToUpper();
            string skeyStr = getSerialnumberKey(_key);
            Int64 sn = getSerialnumber(skeyStr);
            // Any becomes an existence query, so no license rows are copied into memory.
            if (DB.getDBModel().Licenses.Any(_l => _l.SerialNumber == sn))
                ret = true;

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        /// <summary>
        /// Builds a new License from the key's serial-number part, with no company. It resolves the
        /// tool from the key's tool part and, when that tool exists and the machine has no license
        /// for it yet, attaches a new TestLicense and registers the machine with it. The result is
        /// whatever Machine.addMachine returns; a missing tool or an existing license gives false.
        /// </summary>
        public static bool createTestLicenceKey(string _machineId, string _name, string _domain, string _os, string _key)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _machineId, _name, _domain, _os, _key);
            bool key = false;

            string skeyStr = getSerialnumberKey(_key);
            Int64 sn = getSerialnumber(skeyStr);
            License l = new License(sn);
            l.Company = null;

            string tkeyStr = getToolKey(_key);
            Tool t = Tool.getTool(tkeyStr);
            if (t != null)
            {
                l.Tool = t;

                // Any existing license type for this machine and tool blocks the creation, not
                // only an earlier test license.
                if (!hasLicense(_machineId, t))
                {
                    LicenseType lt = new TestLicense(l);
                    key = Machine.addMachine(_machineId, _name, _domain, _os, lt, true);
                }
            }

            Logger.logFunctionEnd(methodName, key);
            return key;
        }

        /// <summary>
        /// Returns the license key text of a currently valid test license for the machine and the
        /// key's tool, or null when there is none.
        /// </summary>
        public static string getActiveTestLicenceKey(string _machineId, string _key)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _machineId, _key);

            string ret = null;
            License l = getTestLicenceKey(_machineId, _key, true);
            if (l != null)
                ret = l.getLicenseKey();

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        /// <summary>
        /// Narrows in steps: machines with this ID, then the tool from the key, then licenses for
        /// that tool, then those whose type is exactly TestLicense. The first machine whose
        /// LicenseType is in that set wins; when _checkValidLicense is true it must also pass
        /// hasValidLicense. Any step that finds nothing leaves the result null.
        /// </summary>
        public static License getTestLicenceKey(string _machineId, string _key, bool _checkValidLicense)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _machineId, _key, _checkValidLicense);
            License ret = null;

            List<Machine> ms = Machine.findMachineByMachineID(_machineId);
            if (ms != null && ms.Count > 0)
            {
                string tkeyStr = getToolKey(_key);
                Tool t = Tool.getTool(tkeyStr);
                if (t != null)
                {
                    List<License> ls = getLicensesByTool(null, t);
                    if (ls != null && ls.Count > 0)
                    {
                        ls = getLicensesByType(ls, typeof(TestLicense));
                        if (ls != null && ls.Count > 0)
                        {
                            // The license types are projected out so that each machine can be
                            // matched against them with Contains.
                            List<LicenseType> lts = ls.Select(_i => _i.LicenseType).ToList();
                            foreach (Machine m in ms)
                            {
                                if (lts.Contains(m.LicenseType))
                                {
                                    if (!_checkValidLicense || m.hasValidLicense())
                                    {
                                        // Returns the license reached through the machine's type,
                                        // not an element of ls taken directly.
                                        ret = m.LicenseType.License;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        public string getLicenseKey()
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, null);

            // Tool and Tool.AcadVersion must be set. The key is assembled by Helper from the tool
            // ID, the AutoCAD version number and the stored serial number.
            string ret = Helper.buildLicenseKey(Tool.ID, Tool.AcadVersion.Number, _SerialNumber);            

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        public string getName()
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, null);

            // Example: tool "T", company "C", type name "Test" and version 2012 give "T , C , Test
            // , 2012"; missing tool or company parts are left out. LicenseType must not be null.
            string ret = "";
            if (Tool != null)
                ret += Tool.Name + " , ";
            if (Company != null)
                ret += Company.Name + " , ";
            ret += LicenseType.getTypeName();
            if (Tool != null && Tool.AcadVersion != null)
                ret += " , " + Tool.AcadVersion.Number;

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        public bool canBeDeleted()
        {
            // Always true, so delete always takes its deletion branch.
            return true;
        }
        
        public static void refreshData()
        {
            initData();
        }

        public bool add(bool _doUpdate)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _doUpdate);

            bool ret = false;
            // The cache is only touched after the context accepted the object, so a failed add
            // leaves Data unchanged.
            if (dbAdd(_doUpdate))
            {
                // Reading Data first makes sure _data is loaded before Add. Contains uses the
                // overridden Equals, so an entry with the same ID and serial number is not
                // appended twice.
                if (!Data.Contains(this))
                    _data.Add(this);
                ret = true;
            }

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        public bool delete(bool _update, bool _showMsg)
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, _update, _showMsg);
            bool ret = false;

            string licenseName = getName();
            if (!canBeDeleted())
            {
                string msg = "Die Lizenz '" + licenseName + "' kann nicht gelöscht werden!";
                if (_showMsg)
                    Helper.showError(msg);
                else
                    Logger.writeLog(msg);

            }
            else
            {
                // The license type is deleted first without saving; only when that succeeds is the
                // license deleted, and saved when _update is true. Machines attached to the type
                // go along, as the delete warning states.
                if (LicenseType.delete(false))
                    ret = dbDelete(_update);
            }

            Logger.logFunctionEnd(methodName, ret);
            return ret;
        }

        /// <summary>
        /// Opens a modal type-selection dialog with no preselection. If the dialog returns no type,
        /// a TestLicense is used, so the new license never has a null type.
        /// </summary>
        public static License getNewInstance()
        {
            License l = new License();

            LicenseTypeSelector lts = new LicenseTypeSelector(null);
            SampleDialogForm sdf = new SampleDialogForm("Lizenztyp auswählen", lts, null);
            sdf.ShowDialog();
            l.LicenseType = (LicenseType)sdf.getValue();
            if (l.LicenseType == null)
                l.LicenseType = new TestLicense(l);
            return l;
        }

        public void setParent(Control _c)
        {
            _parent = _c;
            // LicenseType must be set, since the parent is passed on to it as well.
            LicenseType.setParent(_c);
        }

        public bool update()
        {
            string methodName = Logger.getMethodFullName(1);
            Logger.logFunctionStart(methodName, null);

            // DB.updateModel receives no reference to this license, so this saves whatever the
            // shared model has pending.
            bool b = DB.updateModel();

            Logger.logFunctionEnd(methodName, b);
            return b;
        }

        public override Boolean Equals(Object _l)
        {
            // Equal when ID and serial number match; license types are only compared when both
            // sides have one. Example: ID 5 and serial 100 on both sides, one with a null type,
            // still counts as equal.
            License l = _l as License;
            if (l == null)
                return false;
            if (l.ID != ID)
                return false;
            if (l.SerialNumber != SerialNumber)
                return false;
            if (l.LicenseType != null && LicenseType != null)
            {
                if (l.LicenseType.GetType() != LicenseType.GetType())
                    return false;
                if (!l.LicenseType.Equals(LicenseType))
                    return false;
            }
            return true;
        }

        #endregion

        #region Enumeration

        [ButtonConfig("ok", 1, "Lizenztyp ändern", CSamplesKey.SimpleButtonClick, new string[] { "edit" })]
        public void funcChangeLicenseType()
        {
            // The dialog is preselected with the current type; a cancelled or empty choice leaves
            // everything unchanged.
            LicenseTypeSelector lts = new LicenseTypeSelector(LicenseType.GetType());
            SampleDialogForm sdf = new SampleDialogForm("Lizenztyp auswählen", lts, null);
            sdf.ShowDialog();
            LicenseType lt = (LicenseType)sdf.getValue();
            if (lt == null)
                return;
            // Undoes any earlier swap first, so the tracking lists only ever describe one pending
            // swap.
            revertChanges();
            
            // Snapshot taken before LicenseType is reassigned; afterwards the property refers to
            // the new type and the old machines could no longer be reached through it.
            List<Machine> ms = LicenseType.Machines.Count() == 0 ? new List<Machine>() : LicenseType.Machines.ToList();
            LicenseType oldLT = LicenseType;
            LicenseType = lt;
            foreach (Machine m in ms)
            {
                m.LicenseType = LicenseType;
                // Each moved machine gets a new expiration date computed by the new type from the
                // current time.
                m.ExpirationDate = LicenseType.createDefaultExpirationDate(DateTime.Now);
            }
            _newlyAddedObjects.Add(lt);
            _newlyDeletedObjects.Add(oldLT);
            // Marking the old type Deleted removes it on the next save; revertChanges sets it back
            // to Unchanged.
            oldLT.changeState(EntityState.Deleted);

            tellParent("PLizenzObject", lt);
        }

        [ButtonConfig("ok", 1, "neue Seriennummer erstellen", CSamplesKey.SimpleButtonClick, new string[] { "create" })]
        public void funcSetSerialNumber()
        {
            // Goes through PSerialnumber, so the change is tracked, and the form is then told the
            // new value.
            PSerialnumber = Helper.getNextTick();
            tellParent("PSerialnumber", PSerialnumber);
        }

        public void revertChanges()
        {
            // With pending swap records, first detach each newly added type after saving its
            // machines, then restore each replaced type to Unchanged, revert its own changes, move
            // the saved machines back and reattach it. Without records, revert is only forwarded
            // to the current type by reflection.
            if (_newlyAddedObjects.Count > 0 || _newlyDeletedObjects.Count > 0)
            {
                Type t = typeof(LicenseType);
                List<Machine> ms = new List<Machine>();
                foreach (object o in _newlyAddedObjects)
                {
                    Type tOfO = o.GetType();
                    // IsAssignableFrom also matches subclasses such as TestLicense; the direct
                    // equality check is covered by it as well.
                    if (tOfO == t || t.IsAssignableFrom(tOfO))
                    {
                        LicenseType oldLT = (LicenseType)o;
                        // The machines are collected before the type is detached so the next loop
                        // can give them back to the restored type.
                        if (oldLT.Machines.Count > 0)
                            ms = oldLT.Machines.ToList();
                        oldLT.changeState(EntityState.Detached);
                        LicenseType = null;
                    }
                }
                foreach (object o in _newlyDeletedObjects)
                {
                    Type tOfO = o.GetType();
                    if (o.GetType() == t || t.IsAssignableFrom(tOfO))
                    {
                        LicenseType oldLT = (LicenseType)o;
                        oldLT.changeState(EntityState.Unchanged);
                        oldLT.revertChanges();
                        foreach (Machine m in ms)
                        {
                            m.LicenseType = oldLT;
                            // The expiration date is recalculated from the current time, not
                            // restored to its value before the swap.
                            m.ExpirationDate = oldLT.createDefaultExpirationDate(DateTime.Now);
                        }
                        LicenseType = oldLT;
                    }
                }
                // Clears the records and also asks the restored type to clear its own containers.
                resetTemporarilyObjectsContainers();
            }
            else
            {
                if (LicenseType == null)
                    return;
                System.Reflection.MethodInfo mi = LicenseType.GetType().GetMethod("revertChanges");
                if (mi == null)
                    return;
                mi.Invoke(LicenseType, null);
            }
        }

        /// <summary>
        /// Calls a public updateModifiedContents(name, value) on the parent control when one is set
        /// and declares that method; otherwise nothing happens.
        /// </summary>
        private void tellParent(string _name, object _o)
        {
            if (_parent != null)
            {
                System.Reflection.MethodInfo mi = _parent.GetType().GetMethod("updateModifiedContents");
                if (mi != null)
                    mi.Invoke(_parent, new object[] { _name, _o });
            }
        }

        public override string ToString()
        {
            // Missing relations are written as "Null", e.g. "ID=>3, Seriennummer=>42,
            // Firma_ID=>Null, Tool_ID=>7, ...", so it also works on partly filled entities.
            string ret = "";
            ret += "ID=>" + ID;
            ret += ", Seriennummer=>" + SerialNumber;
            ret += ", Firma_ID=>" + (Company == null ? "Null" : Company.ID.ToString());
            ret += ", Tool_ID=>" + (Tool == null ? "Null" : Tool.ID.ToString());
            bool ltIsNull = LicenseType == null;
            string ltName = "Null";
            string ltID = "Null";
            if (!ltIsNull)
            {
                ltName = LicenseType.getTypeName();
                ltID = LicenseType.ID.ToString();
            }
            ret += ", Lizezentyp=>" + ltName;
            ret += ", Lizezentyp_ID=>" + ltID;
            return ret;
        }

        #endregion
    }
}
