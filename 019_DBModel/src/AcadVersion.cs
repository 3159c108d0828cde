/*
 * Wraps an entity-model row holding an AutoCAD version's ID, name and number, and keeps a lazily
 * loaded static list of all such rows. Both lookups by number query the model's AcadVersions set
 * directly, using trimmed, upper-cased input. add appends to the cached list only after the model
 * insert succeeds. getOrCreateAcadVersion first tries the lookup and falls back to
 * createAcadVersion, which inserts a row named "n.a." and saves it. Deleting is refused while the
 * tool lookup for this version returns at least one entry.
 */
namespace DBModel
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using ControlBuilder.UI;
    using QuaviNor;
    
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="DB", Name="AcadVersion")]
    [Key("PName")]
    public class AcadVersion : EntityObject
    {
        private const string _bezeichnung = "Autocad ";
        private const Char PadChar = '0';
        private const Char MidChar = '.';
        private const string UniversalAcadVersionNumber = "R##.###";

  
        private static List<AcadVersion> _data;
        /// <summary>
        /// The list is loaded on first read, so callers never get null from it; add appends to it
        /// afterwards and refreshData reloads it from the model.
        /// </summary>
        public static List<AcadVersion> Data
        {
            get
            {
                if (_data == null)
                {
                    initData();
                }

                return _data;
            }
        }

        public const int AutocadKeyLength = 8;

        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Change events fire only when the value differs, so assigning the current ID
                // raises no notifications.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    ReportPropertyChanged("ID");
                }
            }
        }
        private global::System.Int16 _ID;
        /// <summary>
        /// Pass-through to ID that carries the AttOrder and ControlConfig attributes; it stores
        /// nothing of its own.
        /// </summary>
        [AttOrder(0)]
        [ControlConfig("Id", CSamplesKey.SimpleText, false, -1, 1, 30, 70, 20)]
        public Int16 PID
        {
            get { return ID; }
            set { ID = value; }
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Unlike ID, Name reports a change on every assignment, even of the same text; the
                // false argument makes SetValidValue reject null.
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        [AttOrder(1)]
        [ControlConfig("Name", CSamplesKey.SimpleText, false, 1, 2, 30, 70, 20)]
        public string PName
        {
            get { return Name; }
            set { Name = value; }
        }


        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Number
        {
            get
            {
                return _Number;
            }
            set
            {
                ReportPropertyChanging("Number");
                _Number = StructuralObject.SetValidValue(value, false, "Number");
                ReportPropertyChanged("Number");
            }
        }
        private global::System.String _Number;
        [AttOrder(2)]
        [ControlConfig("Nummer", CSamplesKey.SimpleText, false, 1, 3, 30, 70, 20)]
        public string PNummer
        {
            get { return Number; }
            set { Number = value; }
        }

        #endregion


        public AcadVersion()
        {
        }

        /// <summary>
        /// Builds an entity for the given number with the placeholder name "n.a."; it is not
        /// registered with the model until dbAdd runs.
        /// </summary>
        public AcadVersion(string _n)
        {
            Number = _n;
            Name = "n.a.";
        }

        private static void initData()
        {
            // Replaces the cached list wholesale with a fresh snapshot of the model's AcadVersions
            // set.
            _data = DB.getDBModel().AcadVersions.ToList();
        }


        /// <summary>
        /// Registers this object with the model and, when _doUpdate is true, saves at once. If the
        /// save returns false, the object is detached again so the model does not keep a pending
        /// insert. With _doUpdate false the object stays registered and true is returned without
        /// saving.
        /// </summary>
        private bool dbAdd(bool _doUpdate)
        {
            try
            {
                
                DB.getDBModel().AcadVersions.AddObject(this);
                
                if (!_doUpdate)
                {
                    return true;
                }
                
                if (DB.updateModel())
                {
                    return true;
                }

                DB.getDBModel().AcadVersions.Detach(this);
                return false;
            }
            catch (Exception exp)
            {
                Logger.writeError(exp);
                // The Added-state check limits detaching to an object that AddObject had
                // registered before the exception.
                if (_doUpdate && this.EntityState == System.Data.EntityState.Added)
                {
                    DB.getDBModel().AcadVersions.Detach(this);
                }
                return false;
            }
        }

        private static string getAutocadLeftPart(String _key)
        {
            return Helper.getAutocadLeftPart(_key);
        }

        private static string getAutocadRightPart(String _key)
        {
            return Helper.getAutocadRightPart(_key);
        }

        private bool dbDelete(bool _doUpdate)
        {
            try
            {

                DB.getDBModel().AcadVersions.DeleteObject(this);
                
                if (!_doUpdate)
                {
                    return true;
                }
                
                return DB.updateModel();
            }
            catch (Exception exp)
            {
                Logger.writeError(exp);
                return false;
            }

        }

        #region public methods

        /// <summary>
        /// Prefixes the stored name with the label constant, e.g. a name of "2010" yields "Autocad
        /// 2010".
        /// </summary>
        public string getBezeichnung()
        {
            return (_bezeichnung + _Name);
        }

        public String getDeleteWarning()
        {
            return "";
        }
        
        public static bool isValidAutocadKey(string _key)
        {
            return Helper.isValidAutocadKey(_key);
        }

        public static AcadVersion getAutocadVersion(string _key)
        {
            // The input is normalised before validation, and the query upper-cases each stored
            // Number too, so matching ignores letter case on both sides.
            _key = _key.Trim().ToUpper();
            string _k = _key.Trim('0');

            // Only the shape of the key is checked here (eight characters, four before and three
            // after a single '.'), not whether such a version exists.
            if (!isValidAutocadKey(_key))
            {
                return null;
            }

            return (DB.getDBModel().AcadVersions.Where(_a => _a.Number.ToUpper() == _key).FirstOrDefault()); 
        }

        public string getName()
        {
            return Name;
        }

        public bool canBeDeleted()
        {
            // The version counts as deletable only when the tool lookup returns null or an empty
            // list.
            List<Tool> tList = Tool.getToolsByAcadVersion(null,this);

            if (tList == null || tList.Count < 1)
            {
                return true;
            }

            return false;
        }

        public static void refreshData()
        {
            initData();
        }

        public bool add(bool _doUpdate)
        {
            if (!dbAdd(_doUpdate))
            {
                return false;
            }

            // Reading Data rather than _data makes sure the list is loaded before the Add. The
            // Contains check keeps a repeated add from listing the same instance twice.
            if (!Data.Contains(this))
            {
                _data.Add(this);
            }

            return true;
        }

        public bool delete(bool _update)
        {

            // The check runs before anything touches the model, so a refusal shows the German
            // error dialog and leaves the model unchanged.
            if (!canBeDeleted())
            {
                Helper.showError("Die Autocad-Version '" + this.Name + "' kann nicht gelöscht werden!");
                return false;
            }

            return dbDelete(_update);
        }

        public static AcadVersion getNewInstance()
        {
            return new AcadVersion();
        }

        public bool update()
        {
            return DB.updateModel();
        }

        public static AcadVersion getAcadVersionByNumber(string _av)
        {
            if (_av == null)
            {
                return null;
            }

            // Null or blank input returns null without querying. Otherwise the trimmed,
            // upper-cased text is compared with each stored Number upper-cased, so " r18.1 "
            // matches a stored "R18.1".
            _av = _av.Trim().ToUpper();

            if (_av == "")
            {
                return null;
            }

            return DB.getDBModel().AcadVersions.Where(_a => _a.Number.ToUpper() == _av).FirstOrDefault();
        }

        public static AcadVersion getOrCreateAcadVersion(string _n)
        {
            // Null or blank input falls back to UniversalAcadVersionNumber, so such a caller still
            // gets a version row unless creation fails.
            if (_n == null || _n.Trim() == "")
            {
                _n = UniversalAcadVersionNumber;
            }

            // An existing row is returned as is. Only a miss leads to an insert that is saved
            // immediately, and a failed insert yields null.
            AcadVersion acadVersion = getAcadVersionByNumber(_n);

            if (acadVersion != null)
            {
                return acadVersion;
            }

            return (createAcadVersion(_n, true));
        }

        /// <summary>
        /// Returns null when the insert or the save fails. A failed save does not leave the object
        /// attached to the model.
        /// </summary>
        private static AcadVersion createAcadVersion(String _n, bool _doUpdate)
        {
            AcadVersion acadVersion = new AcadVersion(_n);
            
            if (!acadVersion.dbAdd(_doUpdate))
            {
                return null;
            }

            return acadVersion;
        }

        public static AcadVersion getUniversalAcadVersion()
        {
            // Same result as calling getOrCreateAcadVersion with a blank argument.
            return getOrCreateAcadVersion(UniversalAcadVersionNumber);
        }
        #endregion

        #region overridden Methods

        public override String ToString()
        {
            String val = "";

            // Produces text such as "ID=>3, Name=>n.a., Nummer=>0018.100".
            val += "ID=>" + ID;
            val += ", Name=>" + Name;
            val += ", Nummer=>" + Number;

            return val;
        }

        #endregion

        /// <summary>
        /// Create a new AcadVersion object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="number">Initial value of the Number property.</param>
        public static AcadVersion CreateAcadVersion(Int16 id, String name, String number)
        {
            return new AcadVersion { ID = id, Name = name, Number = number };
        }
    
    }
}
