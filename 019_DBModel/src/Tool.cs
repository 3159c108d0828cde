/*
 * Represents a tool as an Entity Framework entity with an ID key, version strings, an update file
 * location, a name and a freeware flag, linked to one AcadVersion and to many Users. All tools are
 * kept in a static cache that loads from the shared DB.getDBModel() context on first use. Adding
 * and deleting go through that same context and save through DB.updateModel only when the caller
 * asks. The P-prefixed properties wrap the entity values for the ControlBuilder form.
 * funcSetUpdatePath posts a chosen file to the uploader as multipart form data, rewrites the
 * stored path on success and notifies a parent control through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using ControlBuilder.UI;

namespace DBModel
{
    /// <summary>
    /// EdmEntityType maps this class to the entity type Tool in the DB namespace; the relationship
    /// names used below are in that same namespace.
    /// </summary>
    [EdmEntityType(NamespaceName="DB", Name="Tool")]
    [DataContract(IsReference=true)]
    [Key("PCombinedName")]
    [Serializable()]
    public class Tool : EntityObject
    {
        private int _ID;
        private string _CurrentVersion;
        private string _PreviousVersion;
        private string _UpdateFileLocation;
        private string _Name;
        /// <summary>
        /// One list shared by every instance. Data fills it on first use and refreshData reloads
        /// it; add appends to it, and it is not changed anywhere else in this class.
        /// </summary>
        private static List<Tool> _data;
        /// <summary>
        /// Set by setParent and read only by tellParent.
        /// </summary>
        private Control _parent;
        private Boolean _IsFreeWare;

        #region Factory Method
        
        /// <summary>
        /// Create a new Tool object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="currentVersion">Initial value of the CurrentVersion property.</param>
        /// <param name="previousVersion">Initial value of the PreviousVersion property.</param>
        /// <param name="updateFileLocation">Initial value of the UpdateFileLocation property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static Tool CreateTool(int id, string currentVersion, string previousVersion, string updateFileLocation, string name)
        {
            // Values are assigned through the property setters, so each one is validated and
            // reported as a change, the same as a later edit would be.
            Tool tool = new Tool();
            tool.ID = id;
            tool.CurrentVersion = currentVersion;
            tool.PreviousVersion = previousVersion;
            tool.UpdateFileLocation = updateFileLocation;
            tool.Name = name;
            return tool;
        }

        #endregion

        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Only the ID setter skips the change report when the value is the same; the other
                // setters report on every assignment, even an unchanged one.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    ReportPropertyChanged("ID");
                }
            }
        }
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string CurrentVersion
        {
            get
            {
                return _CurrentVersion;
            }
            set
            {
                ReportPropertyChanging("CurrentVersion");
                // Passing false marks the property as non-nullable, so SetValidValue throws when
                // null is assigned; the same holds for the other string properties.
                _CurrentVersion = StructuralObject.SetValidValue(value, false, "CurrentVersion");
                ReportPropertyChanged("CurrentVersion");
            }
        }
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string PreviousVersion
        {
            get
            {
                return _PreviousVersion;
            }
            set
            {
                ReportPropertyChanging("PreviousVersion");
                _PreviousVersion = StructuralObject.SetValidValue(value, false, "PreviousVersion");
                ReportPropertyChanged("PreviousVersion");
            }
        }
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string UpdateFileLocation
        {
            get
            {
                return _UpdateFileLocation;
            }
            set
            {
                ReportPropertyChanging("UpdateFileLocation");
                _UpdateFileLocation = StructuralObject.SetValidValue(value, false, "UpdateFileLocation");
                ReportPropertyChanged("UpdateFileLocation");
            }
        }
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
            }
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public Boolean IsFreeWare
        {
            get
            {
                return _IsFreeWare;
            }
            set
            {
                ReportPropertyChanging("IsFreeWare");
                _IsFreeWare = StructuralObject.SetValidValue(value, "IsFreeWare");
                ReportPropertyChanged("IsFreeWare");
            }
        }

        #endregion

        #region Navigation Properties
        
        [EdmRelationshipNavigationPropertyAttribute("DB", "AcadVersionTool", "AcadVersion")]
        [DataMember()]
        [XmlIgnore]
        [SoapIgnore]
        public AcadVersion AcadVersion
        {
            get
            {
                // Reads the related AcadVersion through the relationship manager; Value is null
                // when no version is attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AcadVersion>("DB.AcadVersionTool", "AcadVersion").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AcadVersion>("DB.AcadVersionTool", "AcadVersion").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<AcadVersion> AcadVersionReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AcadVersion>("DB.AcadVersionTool", "AcadVersion");
            }
            set
            {
                // A null assignment is ignored; a non-null reference is attached as this entity's
                // AcadVersion relationship.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<AcadVersion>("DB.AcadVersionTool", "AcadVersion", value);
                }
            }
        }
        
        [EdmRelationshipNavigationPropertyAttribute("DB", "UserTool", "User")]
        [DataMember()]
        [XmlIgnore]
        [SoapIgnore]
        public EntityCollection<User> Users
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<User>("DB.UserTool", "User");
            }
            set 
            {
                // As with AcadVersionReference, a null collection is ignored rather than clearing
                // the relationship.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<User>("DB.UserTool", "User", value);
                }
            }
        }

        #endregion


        /// <summary>
        /// The first read loads every tool from the model via initData; later reads return the same
        /// cached list.
        /// </summary>
        public static List<Tool> Data
        {
            get { if (_data == null) { initData(); } return _data; }
        }

        /// <summary>
        /// Prefix that getBezeichnung puts in front of the name.
        /// </summary>
        private const string _bezeichnung = "das Tool ";
        /// <summary>
        /// Leading characters that getId strips from a tool key before parsing it.
        /// </summary>
        private const char PadChar = '0';
        public const int ToolKeyLength = 10;

        /// <summary>
        /// The P-prefixed properties pass straight through to the entity properties; AttOrder
        /// values 0 to 6 give their order.
        /// </summary>
        [ControlConfig("Id", CSamplesKey.SimpleText, false, -1, 1, 30, 70, 20)]
        [AttOrder(0)]
        public int PID { get { return ID; } set { ID = value; } }

        [ControlConfig("Name", CSamplesKey.SimpleText, false, 1, 2, 30, 70, 20)]
        [AttOrder(1)]
        public string PName { get { return Name; } set { Name = value; } }
        /// <summary>
        /// Example: with Name "Plot" and an AcadVersion named "V1" this gives "Plot (V1)"; with no
        /// version it gives just "Plot". The Key attribute, the upload destination and
        /// getToolByCombinedName all rely on this value.
        /// </summary>
        public string PCombinedName { get {

            if (AcadVersion != null) {
                return Name+" ("+AcadVersion.Name+")";
            } 
            return Name;
        
        } }
        
        [ControlConfig("Aktuelle Version", CSamplesKey.SimpleText, false, 1, 3, 30, 70, 20)]
        [AttOrder(2)]
        public string PAktuelleVersion { get { return CurrentVersion; } set { CurrentVersion = value; } }

        [ControlConfig("Letzte Version", CSamplesKey.SimpleText, false, 1, -1, 30, 70, 20)]
        [AttOrder(3)]
        public string PLetzteVersion { get { return PreviousVersion; } set { PreviousVersion = value; } }

        [ControlConfig("Upload-Pfad", CSamplesKey.SimpleText, false, 1, -1, 30, 70, 20)]
        [AttOrder(4)]
        public string PUploadPfad { get { return UpdateFileLocation; } set { UpdateFileLocation = value; } }

        /// <summary>
        /// The element set name matches the static AutocadVersions property below.
        /// </summary>
        [ControlConfig("Autocad-Version", CSamplesKey.InSetSimpleComboBox, false, 1, 4, 30, 70, 20)]
        [AttOrder(5)]
        [ElementSet("AutocadVersions")]
        public string PAutocadVersionName { get {

            // Without a linked version the field shows an empty string.
            if (AcadVersion != null) {
                return AcadVersion.PName;
            }

            return ""; } 
        set {
            
            // The setter matches case-insensitively against all known versions. When several
            // match, the last one wins; when none match, AcadVersion is left as it was.
            foreach (AcadVersion _ac in Tool.AutocadVersions) {
                if (_ac.PName.ToUpper() == value.ToUpper()) {
                    AcadVersion = _ac;
                }
            }
                
        } }

        [ControlConfig("FreeWare",CSamplesKey.SimpleCheckBox,false,1,5,30,70,20)]
        [AttOrder(6)]
        public bool PIsFreeWare { get { return IsFreeWare; } set { IsFreeWare = value; } }

        /// <summary>
        /// Passes through to the AcadVersion cache.
        /// </summary>
        public static List<AcadVersion> AutocadVersions { get { 
            
            return AcadVersion.Data; } }
        
        public Tool() { 
        
        }
        /// <summary>
        /// Starts a new tool at version "0.0" for both the current and previous version, with a
        /// single backslash as its location.
        /// </summary>
        public Tool(string _toolName, AcadVersion _ac)
        {
            Name = _toolName;
            AcadVersion = _ac;
            CurrentVersion = "0.0";
            PreviousVersion = "0.0";
            UpdateFileLocation = "\\";            
        }

        #region datafunctions

        /// <summary>
        /// Example: "00042" is trimmed to "42" and parsed to 42. getTool only calls this after
        /// isValidToolKey has accepted the key.
        /// </summary>
        private static int getId(string _key) { 
        
            _key = _key.TrimStart(PadChar);
            return Convert.ToInt32(_key);
        
        }

       
        /// <summary>
        /// Replaces the cached list with a new one, so a caller still holding the old list does not
        /// see the reload.
        /// </summary>
        private static void initData() {

            _data = DB.getDBModel().Tools.ToList();
        
        }

        /// <summary>
        /// AddObject registers this entity in the shared context. When _doUpdate is false the
        /// insert stays pending until a later DB.updateModel call. Any exception is logged and
        /// turned into false.
        /// </summary>
        private Boolean dbAdd(Boolean _doUpdate)
        {
            try
            {
                DB.getDBModel().Tools.AddObject(this);
                if (_doUpdate)
                {
                    return DB.updateModel();
                }
                
                return true;
            }
            catch (Exception _e)
            {
                Logger.writeError(_e);
            }

            return false;
        }

        /// <summary>
        /// Marks the entity deleted in the shared context and, like dbAdd, saves only when asked;
        /// exceptions are logged and give false.
        /// </summary>
        private Boolean dbDelete(bool _doUpdate)
        {
            try
            {
                DB.getDBModel().Tools.DeleteObject(this);

                if (_doUpdate)
                {
                    return DB.updateModel();
                }

                return true;
            }
            catch (Exception _e)
            {
                Logger.writeError(_e);
            }

            return false;
            
        }

        #endregion

        /// <summary>
        /// Looks up a public method named updateModifiedContents on the parent's runtime type and
        /// calls it with the property name and its new value. When there is no parent, or no such
        /// method, nothing happens.
        /// </summary>
        private void tellParent(string _name, object _o)
        {
            if (_parent != null) {
                System.Reflection.MethodInfo _mi = _parent.GetType().GetMethod("updateModifiedContents");
                if (_mi != null) {
                    _mi.Invoke(_parent,new object[]{_name,_o});
                }
            }
        }

        /// <summary>
        /// Sends the file at PUploadPfad to the uploader and returns its short file name when the
        /// server's reply mentions that name, otherwise null.
        /// </summary>
        private string uploadFile()
        {
            string _location = PUploadPfad;
            string _shortName = System.IO.Path.GetFileName(_location);

            // The destination folder is the filtered combined name; funcSetUpdatePath builds the
            // stored server path from the same filtered value, so the two must stay in step.
            string _query = "?Destination=" + DB.filterPath(PCombinedName);
            string _targetURI = DB.getAbsoluteUploaderPath()+_query;

            // A fresh GUID serves as the multipart boundary, so it is very unlikely to appear
            // inside the file content.
            string _formDataBoundary = System.Guid.NewGuid().ToString();

            System.Net.HttpWebRequest _request = System.Net.WebRequest.Create(_targetURI) as System.Net.HttpWebRequest;
            _request.Method = "POST";
            _request.ContentType = string.Format("multipart/form-data; boundary={0}", _formDataBoundary);

            System.Text.StringBuilder _sb = new System.Text.StringBuilder();
            // The body is built as an opening boundary line, the part headers and a blank line,
            // then the raw file, then CRLF and the boundary again.
            _sb.AppendFormat("--{0}", _formDataBoundary);
            _sb.AppendFormat("\r\n");
            _sb.AppendFormat("Content-Disposition: form-data; name=\"media\"; filename=\"" + _shortName + "\"");
            _sb.AppendFormat("\r\n");
            _sb.AppendFormat("Content-Type:  application/octet-stream");
            _sb.AppendFormat("\r\n");
            _sb.AppendFormat("\r\n");

            byte[] _fileBytes;
            using (System.IO.FileStream _fs = new System.IO.FileStream(_location, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                _fileBytes = new byte[_fs.Length];
                _fs.Read(_fileBytes, 0, _fileBytes.Length);
                // The file bytes are turned into text with Latin-1, which keeps every byte as one
                // character, and turned back into bytes below with the same encoding. The body length
                // is therefore taken from the re-encoded string, not from the file length.
                _sb.Append(System.Text.Encoding.GetEncoding(28591).GetString(_fileBytes));
            };
            _sb.AppendFormat("\r\n");
            _sb.AppendFormat("--{0}", _formDataBoundary);

            byte[] _dataBytes = System.Text.Encoding.GetEncoding(28591).GetBytes(_sb.ToString());
            // HttpWebRequest needs ContentLength before GetRequestStream is called; it is the
            // length of the encoded body, not of the file.
            _request.ContentLength = _dataBytes.Length;

            using (System.IO.Stream _requestStream = _request.GetRequestStream())
            {
                _requestStream.Write(_dataBytes, 0, _dataBytes.Length);
            }

            // Network and HTTP errors raised here or in GetRequestStream are not caught in this
            // method.
            System.Net.HttpWebResponse _response = _request.GetResponse() as System.Net.HttpWebResponse; 
            Boolean _fileExisting = false;

            using (System.IO.StreamReader _sr = new System.IO.StreamReader(_response.GetResponseStream()))
            {
                string _res = _sr.ReadToEnd();
                // Success is judged only by whether the response text contains the short file
                // name.
                if (_res.Contains(_shortName))
                {
                    _fileExisting = true;
                }
            };

            if (_fileExisting == false)
            {
                return null;
            }
            
            return _shortName;
        }

        /// <summary>
        /// Returns the tools of the first list that the second does not contain. Example: first {A,
        /// B} and second {B} gives {A}. A null or empty second list returns the first list object
        /// itself, and a null or empty first list then gives a new empty list.
        /// </summary>
        public static List<Tool> getDiffs(List<Tool>_firstSet, List<Tool>_secondSet)
        {
            if (_secondSet == null || _secondSet.Count == 0) { return _firstSet; }
            List<Tool> _diffs = new List<Tool>();
            if (_firstSet == null || _firstSet.Count == 0) { return _diffs; }

            foreach (Tool _t in _firstSet) { 
            
                if (!_secondSet.Contains(_t)) {
                    _diffs.Add(_t);
                }            
            }
            return _diffs;
        }

        public void setParent(Control _c) { 
            _parent = _c;
        
        }
        /// <summary>
        /// Key validation is delegated entirely to the helper.
        /// </summary>
        public static bool isValidToolKey(string _key) {

            return QuaviNor.Helper.isValidToolKey(_key);
        }

        /// <summary>
        /// An invalid key returns null without querying the model; a valid key is converted to an
        /// ID and looked up in the database, not in the cache. An ID with no match also gives null.
        /// </summary>
        public static Tool getTool(string _key) {

            string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method, _key);
            Tool _res = null;
            if (isValidToolKey(_key))
            {
                int _id = getId(_key);
                _res = (from _t in DB.getDBModel().Tools where _t.ID == _id select _t).FirstOrDefault();
            }
            Logger.logFunctionEnd(_method, _res);
            return _res;           
        }

        /// <summary>
        /// Builds the key from ID through the helper; getTool turns such a key back into an ID
        /// through getId.
        /// </summary>
        public string getToolKey() {

            return QuaviNor.Helper.buildToolKey(ID);        
        }

        public string getName() {

            return Name;
        }
        /// <summary>
        /// Reads the backing field directly, giving the prefix followed by the name.
        /// </summary>
        public string getBezeichnung() {
            return (_bezeichnung + _Name);
        }

        public string getDeleteWarning() { return ""; }
        /// <summary>
        /// True only when License.getLicensesByTool finds no licenses for this tool, whether it
        /// returns null or an empty list.
        /// </summary>
        public Boolean canBeDeleted() {
            List<License> _ls = License.getLicensesByTool(null,this);
            if (_ls == null || _ls.Count == 0) {
                return true;
            
            }
                return false;
        }
        /// <summary>
        /// A null list is replaced by all tools read from the model, not from the cache. Each tool
        /// is compared by reference with _ac, so a null _ac selects tools without a version. An
        /// empty input gives null, while no matches gives an empty list.
        /// </summary>
        public static List<Tool> getToolsByAcadVersion(List<Tool> _ts, AcadVersion _ac) {

            string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method,_ts,_ac);
            List<Tool> _tools = null;
            if (_ts == null) {
                _ts = DB.getDBModel().Tools.ToList();
            }
            if (_ts != null && _ts.Count != 0)
            {
                _tools = new List<Tool>();
                foreach (Tool _t in _ts)
                {
                    if (_t.AcadVersion == _ac)
                    {
                        _tools.Add(_t);
                    }
                }
            }

            Logger.logFunctionEnd(_method, _tools);
            return _tools;
        }

        /// <summary>
        /// Forces a reload of the cache from the model.
        /// </summary>
        public static void refreshData() {
            
            initData();
        
        }
        /// <summary>
        /// Only after dbAdd succeeds are the admins given the tool and the cache updated. Reading
        /// Data can load the cache from the model, and after a save that list can already hold this
        /// tool; the Contains check keeps it from being added twice.
        /// </summary>
        public Boolean add(Boolean _doUpdate) { 
        
         string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method,_doUpdate);
            Boolean _succ = false;
            if (dbAdd(_doUpdate))
            {
                tellAdmins(_doUpdate);
                if (!Data.Contains(this))
                {
                    _data.Add(this);
                }
                _succ = true;
            }
            Logger.logFunctionEnd(_method,_succ);
            return _succ;        
        }

        /// <summary>
        /// Each admin gets the tool through addTool, with the same save flag the caller passed to
        /// add.
        /// </summary>
        public void tellAdmins(Boolean _doUpdate) { 
        
            List<User> _admins = User.getAdmins();
            foreach (User _u in _admins) {
                _u.addTool(this, _doUpdate);            
            }        
        }

        /// <summary>
        /// A tool that still has licenses is refused with an error message and false. Otherwise the
        /// result of dbDelete is returned; the cache is not touched.
        /// </summary>
        public Boolean delete(Boolean _update) {

            if (!canBeDeleted())
            {
                QuaviNor.Helper.showError("Das Tool '" + Name + "' kann nicht gelöscht werden!");
                return false;
            }
            return dbDelete(_update);
        }
        public static Tool getNewInstance() {

            return new Tool();
        }

        /// <summary>
        /// Just delegates to DB.updateModel and logs the call; nothing in it is specific to this
        /// instance.
        /// </summary>
        public Boolean update() {
            string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method, new object[] { null });
            Boolean _succ = DB.updateModel();
            Logger.logFunctionEnd(_method, _succ);
            return _succ;
        }

        /// <summary>
        /// The search term is trimmed and upper-cased, and the stored names are only upper-cased,
        /// so the match ignores case. The query runs against the model, not the cache.
        /// </summary>
        public static List<Tool> getToolsByName(string _toolName) {

            string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method,_toolName);
            _toolName = _toolName.ToUpper().Trim();
            List<Tool>_tools = DB.getDBModel().Tools.Where(_t => _t.Name.ToUpper() == _toolName).ToList();
            Logger.logFunctionEnd(_method, _tools);
            return _tools;
        }

        /// <summary>
        /// Resolves or creates the version first; if that gives null, the result is null. Among the
        /// tools with that name, the first whose version ID matches is returned. Otherwise a new
        /// tool is created and saved at once.
        /// </summary>
        public static Tool getOrCreateToolByName(string _toolName, string _acadVersionName)
        {
            string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method, _toolName,_acadVersionName);
            Tool _res = null;
            AcadVersion _acadVersion = AcadVersion.getOrCreateAcadVersion(_acadVersionName);
            if (_acadVersion != null)
            {
                List<Tool> _ts = getToolsByName(_toolName);
                if (_ts.Count != 0)
                {
                    foreach (Tool _t in _ts)
                    {
                        if (_t.AcadVersion.ID == _acadVersion.ID)
                        {
                            _res = _t;
                            break;
                        }
                    }
                }

                if (_res == null)
                {
                    _res = createTool(_toolName, _acadVersion, true);
                }
            }
            Logger.logFunctionEnd(_method, _res);
            return _res;
        }

        /// <summary>
        /// Builds a tool with the default version strings and adds it; a failed add returns null
        /// instead of the unsaved instance.
        /// </summary>
        public static Tool createTool(string _toolName, AcadVersion _ac, Boolean _doUpdate) { 
            
            string _method = Logger.getMethodFullName(1);
            Logger.logFunctionStart(_method,_ac,_doUpdate);
            Tool _t = new Tool(_toolName,_ac);
            if (!_t.add(_doUpdate)) {
                _t = null;        
            }
            Logger.logFunctionEnd(_method,_t);
            return _t;        
        }

        /// <summary>
        /// Gives the scalar values and the linked version's ID as one comma-separated line.
        /// </summary>
        public override string ToString()
        {

            string _res = "";
            _res += "ID=>" + ID;
            _res += ", Name=>" + Name;
            _res += ", CurrentVersion=>" + CurrentVersion ;
            _res += ", PreviousVersion=>" + PreviousVersion;
            _res += ", UpdateFileLocation=>" + UpdateFileLocation;
            _res += ", AcadVersion_ID=>" + AcadVersion.ID;
            return _res;
        }

        /// <summary>
        /// Example: update path "/u", combined name "Plot (V1)" and file "a.zip" give "/u/Plot
        /// (V1)/a.zip".
        /// </summary>
        public string buildDefaultUpdatePath(string _fileName)
        {

            return DB.getAbsoluteUpdatePath() + '/' + PCombinedName + '/' + _fileName;
        }

        [ButtonConfig("ok",1,"Neue Version hochladen", CSamplesKey.SimpleButtonClick, new string[] { "edit" })]
        public void funcSetUpdatePath()
        {
            // PUploadPfad is first set to the chosen local file because uploadFile reads from that
            // property. It is replaced with the server path only after a successful upload; after
            // a failure the local path remains.
            OpenFileForm _of = new OpenFileForm("Datei wählen");
            _of.ShowDialog();
            string _res = _of.getValue();
            if (_res != null)
            {
                PUploadPfad = _res;
                string _fName = uploadFile();
                if (_fName != null)
                {
                    string _fp = DB.filterPath(PCombinedName);
                    PUploadPfad = DB.getAbsoluteUpdatePath() + '/' + _fp + '/' + _fName;
                    // Pushes the new path to the parent control so a form showing this tool can
                    // refresh the field.
                    tellParent("PUploadPfad", PUploadPfad);
                    System.Windows.Forms.MessageBox.Show("Die Datei '" + _fName + "' wurde erfolgreich hochgeladen!");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Die Datei '" + System.IO.Path.GetFileName(_res) + "' konnte nicht hochgeladen werden!");
                }
            }
        }

        /// <summary>
        /// Searches the cached Data list, not the database, comparing trimmed, upper-cased combined
        /// names; the first match wins and no match gives null.
        /// </summary>
        public static Tool getToolByCombinedName(string _combName) {
            
            string _method = Logger.getMethodFullName(1);
            Tool _t = null;
            Logger.logFunctionStart(_method, _combName);
            _combName = _combName.ToUpper().Trim();
            foreach (Tool _toolItem in Data)
            {
                if (_toolItem.PCombinedName.ToUpper() == _combName)
                {
                    _t = _toolItem;
                    break;
                }
            }
            Logger.logFunctionEnd(_method, _t);
            return _t;
        }

    }

}
