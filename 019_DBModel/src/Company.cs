/*
 * Wraps an entity-model row describing a company (name, town, contact person, email and an
 * advertising flag) and keeps a lazily loaded static list of all companies. New companies enter in
 * one of two ways. The static addCompany builds, inserts and optionally saves one while logging
 * its start and end. The instance method add inserts an existing object and also appends it to the
 * cached list. Deleting is refused while the license lookup for the company returns any entry.
 * Each mapped property has a P-prefixed twin that carries the UI attributes and passes reads and
 * writes straight through.
 */
namespace DBModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using ControlBuilder.UI;
    using QuaviNor;


    [Serializable()]
    [DataContract(IsReference=true)]
    [Key("PName")]
    [EdmEntityTypeAttribute(NamespaceName = "DB", Name = "Company")]
    public class Company : EntityObject
    {

        #region static members and methods
        /// <summary>
        /// Label put in front of the name by getBezeichnung.
        /// </summary>
        private const string _bezeichnung = "die Firma ";

        private static List<Company> _data;
        
        /// <summary>
        /// Filled from the model on first read; add appends to it afterwards and refreshData
        /// replaces it.
        /// </summary>
        public static List<Company> Data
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

        /// <summary>
        /// Creates and inserts a company, saving at once when _save is true; the result is null
        /// when dbAdd reports failure. Unlike the instance method add, this leaves the cached Data
        /// list as it is.
        /// </summary>
        public static Company addCompany(String _n, String _o, String _a, String _e, bool _d, bool _save)
        {
            
            // The same infoString labels both the start and the end log entry of this call.
            String infoString = Logger.getMethodFullName(1);

            Logger.logFunctionStart(infoString, _n, _o, _a, _e, _d, _save);

            Company c = new Company(_n, _o, _a, _e ,_d);

            if (!c.dbAdd(_save))
            {
                c = null;
            }

            Logger.logFunctionEnd(infoString, c);

            return c;
        }

        public bool update()
        {
            String infoString = Logger.getMethodFullName(1);

            Logger.logFunctionStart(infoString, null);

            // The model save result is returned unchanged and also recorded in the end log entry.
            bool b = DB.updateModel();

            Logger.logFunctionEnd(infoString, b);

            return b;
        }


        #endregion


        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Change events fire only when the new key differs from the current one.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    ReportPropertyChanged("ID");
                }
            }
        }
        private global::System.Int32 _ID;
        /// <summary>
        /// Pass-through to ID. The AttOrder values on these twins run Id 0, Name 1, Ansprechpartner
        /// 2, Ort 3, Email 4, Werbung 5, which is not the order they are declared in.
        /// </summary>
        [AttOrder(0)]
        [ControlConfig("Id", CSamplesKey.SimpleText, false, -1, 1, 30, 70, 20)]
        public int PID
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
                ReportPropertyChanging("Name");
                // The false argument makes SetValidValue refuse null; the same holds for every
                // string property of Company.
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
        public global::System.String Ort
        {
            get
            {
                return _Ort;
            }
            set
            {
                ReportPropertyChanging("Ort");
                _Ort = StructuralObject.SetValidValue(value, false, "Ort");
                ReportPropertyChanged("Ort");
            }
        }
        private global::System.String _Ort;
        [AttOrder(3)]
        [ControlConfig("Ort", CSamplesKey.SimpleText, false, 1, 3, 30, 70, 20)]
        public string POrt
        {
            get { return Ort; }
            set { Ort = value; }
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Ansprechpartner
        {
            get
            {
                return _Ansprechpartner;
            }
            set
            {
                ReportPropertyChanging("Ansprechpartner");
                _Ansprechpartner = StructuralObject.SetValidValue(value, false, "Ansprechpartner");
                ReportPropertyChanged("Ansprechpartner");
            }
        }
        private global::System.String _Ansprechpartner;
        [AttOrder(2)]
        [ControlConfig("Ansprechpartner", CSamplesKey.SimpleText, false, 1, -1, 30, 70, 20)]
        public string PAnsprechpartner
        {
            get { return Ansprechpartner; }
            set { Ansprechpartner = value; }
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Email
        {
            get
            {
                return _Email;
            }
            set
            {
                ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, false, "Email");
                ReportPropertyChanged("Email");
            }
        }
        private global::System.String _Email;
        [AttOrder(4)]
        [ControlConfig("Email", CSamplesKey.SimpleText, false, 1, -1, 30, 70, 20)]
        public string PEmail
        {
            get { return Email; }
            set { Email = value;  }
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean DoAdvertise
        {
            get
            {
                return _DoAdvertise;
            }
            set
            {
                ReportPropertyChanging("DoAdvertise");
                // Unlike the string properties, this bool property takes no nullable flag, so any
                // value passes.
                _DoAdvertise = StructuralObject.SetValidValue(value, "DoAdvertise");
                ReportPropertyChanged("DoAdvertise");
            }
        }
        private global::System.Boolean _DoAdvertise;
        [AttOrder(5)]
        [ControlConfig("Werbung", CSamplesKey.SimpleCheckBox, false, 1, -1, 30, 70, 20)]
        public bool PWerbung
        {
            get { return DoAdvertise; }
            set { DoAdvertise = value; }
        }

        #endregion


        #region Methods
        //constructors

        public Company()
        {
        }

        /// <summary>
        /// Assigns every column except ID; a null text argument is rejected by the property
        /// setters.
        /// </summary>
        public Company(String _name, String _ort, string _ansprechpartner, String _email, bool _doadv)
        {
            Name = _name;
            Ort = _ort;
            Ansprechpartner = _ansprechpartner;
            Email = _email;
            DoAdvertise = _doadv;
        }

        private static void initData()
        {
            // Replaces the cached list with a fresh snapshot of the model's Companies set.
            _data = DB.getDBModel().Companies.ToList();
        }

        /// <summary>
        /// Registers the object with the model and saves only when _doUpdate is true. The save
        /// result, or false after a logged exception, is returned as is, with no detaching step.
        /// </summary>
        private bool dbAdd( bool _doUpdate)
        {
            try
            {
                DB.getDBModel().Companies.AddObject(this);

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

        /// <summary>
        /// Marks the object for deletion and saves only when _doUpdate is true; with false the
        /// deletion stays pending until a later update.
        /// </summary>
        private bool dbDelete(bool _doUpdate)
        {
            try
            {
                DB.getDBModel().Companies.DeleteObject(this);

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


        //public method

        public string getBezeichnung()
        {
            return (_bezeichnung + _Name);
        }

        public string getDeleteWarning()
        {
            return "";
        }

        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Deletable only when the license lookup for this company returns null or an empty list.
        /// </summary>
        public bool canBeDeleted()
        {
            List<License> lList = License.getLicensesByCompany(null,this);

            if (lList == null || lList.Count < 1)
            {
                return true;
            }

            return false;
        }

        public static void refreshData()
        {
            initData();
        }

        /// <summary>
        /// Performs the same insert as addCompany but on an existing instance; after a successful
        /// dbAdd the instance joins the cached list.
        /// </summary>
        public bool add(bool _doUpdate)
        {
            String infoString = Logger.getMethodFullName(1);

            Logger.logFunctionStart(infoString, _doUpdate);

            bool b = false;

            if (dbAdd(_doUpdate))
            {
                // Going through Data loads the list before _data.Add, and Contains keeps a
                // repeated add from listing the instance twice.
                if (!Data.Contains(this))
                {
                    _data.Add(this);
                }
                b = true;
            }

            Logger.logFunctionEnd(infoString, b);
            
            return b;
        }

        public bool delete(bool _update)
        {

            // The refusal happens before any model call: the German error dialog is shown and
            // false is returned.
            if (!canBeDeleted())
            {
                Helper.showError("Die Firma '" + this.Name + "' kann nicht gelöscht werden!");
                return false;
            }

            return dbDelete(_update);
        }

        public static Company getNewInstance()
        {
            return new Company();
        }

        #endregion


        #region overridden Methods

        public override String ToString()
        {
            String val = "";

            val += "ID=>" + ID;
            val += ", Name=>" + Name;
            val += ", Ort=>" + Ort;
            val += ", Ansprechpartner=>" + Ansprechpartner;
            val += ", Email=>" + Email;
            // DoAdvertise.ToString() renders as True or False.
            val += ", Werbung=>" + DoAdvertise.ToString();

            return val;
        }

        #endregion

        /// <summary>
        /// Create a new Company object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="ort">Initial value of the Ort property.</param>
        /// <param name="ansprechpartner">Initial value of the Ansprechpartner property.</param>
        /// <param name="email">Initial value of the Email property.</param>
        /// <param name="doAdvertise">Initial value of the DoAdvertise property.</param>
        public static Company CreateCompany(Int32 id, String name, String ort, String ansprechpartner, String email, Boolean doAdvertise)
        {
            return new Company
            {
                ID = id, 
                Name = name, 
                Ort = ort, 
                Ansprechpartner = ansprechpartner, 
                Email = email, 
                DoAdvertise = doAdvertise
            };
        }
    
    }
}
