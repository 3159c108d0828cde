using QuaviNor;
using ControlBuilder.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DBModel
{
    [Serializable]
    [DataContractAttribute(IsReference = true)]
    [EdmEntityType(NamespaceName = "DB", Name = "Machine")]
    public class Machine : EntityObject
    {
        private string _MachineID;
        private string _Name;
        private string _Domain;
        private string _OS;
        private DateTime _ExpirationDate;
        private Int32 _ID;
        private Control _parent;

        /// <summary>
        /// Create a new Machine object.
        /// </summary>
        /// <param name="machineID">Initial value of the MachineID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="domain">Initial value of the Domain property.</param>
        /// <param name="oS">Initial value of the OS property.</param>
        /// <param name="expirationDate">Initial value of the ExpirationDate property.</param>
        /// <param name="id">Initial value of the ID property.</param>
        public static Machine CreateMachine(global::System.String machineID, global::System.String name, global::System.String domain, global::System.String oS, global::System.DateTime expirationDate, global::System.Int32 id)
        {
            return new Machine
            {
                MachineID = machineID,
                Name = name,
                Domain = domain,
                OS = oS,
                ExpirationDate = expirationDate,
                ID = id,
            };
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String MachineID
        {
            get
            {
                return _MachineID;
            }
            set
            {
                this.ReportPropertyChanging("MachineID");
                // Passing false as isNullable makes Entity Framework throw on a null value instead
                // of storing it.
                _MachineID = StructuralObject.SetValidValue(value, false, "MachineID");
                this.ReportPropertyChanged("MachineID");
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                this.ReportPropertyChanged("Name");
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Domain
        {
            get
            {
                return _Domain;
            }
            set
            {
                this.ReportPropertyChanging("Domain");
                _Domain = StructuralObject.SetValidValue(value, false, "Domain");
                this.ReportPropertyChanged("Domain");
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String OS
        {
            get
            {
                return _OS;
            }
            set
            {
                this.ReportPropertyChanging("OS");
                _OS = StructuralObject.SetValidValue(value, false, "OS");
                this.ReportPropertyChanged("OS");
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.DateTime ExpirationDate
        {
            get
            {
                return _ExpirationDate;
            }
            set
            {
                this.ReportPropertyChanging("ExpirationDate");
                _ExpirationDate = StructuralObject.SetValidValue(value, "ExpirationDate");
                this.ReportPropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // The key is only reported as changing when the value really differs, because
                // Entity Framework rejects changes to the key of an attached entity.
                if (_ID != value)
                {
                    this.ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    this.ReportPropertyChanged("ID");
                }
            }
        }

        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DB", "LicenseTypeMachine", "LicenseType")]
        public LicenseType LicenseType
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DBModel.LicenseType>("DB.LicenseTypeMachine", "LicenseType").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DBModel.LicenseType>("DB.LicenseTypeMachine", "LicenseType").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<LicenseType> LicenseTypeReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DBModel.LicenseType>("DB.LicenseTypeMachine", "LicenseType");
            }
            set
            {
                // A null reference is ignored, because InitializeRelatedReference does not accept
                // null.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DBModel.LicenseType>("DB.LicenseTypeMachine", "LicenseType", value);
                }
            }
        }

        /// <summary>
        /// The layout arguments position the generated edit field; AttOrder sets its place in the
        /// form.
        /// </summary>
        [ControlConfig("Id", CSamplesKey.SimpleText, false, -1, 1, 30, 70, 20), AttOrder(0)]
        public int PID { get { return ID; } set { ID = value; } }

        [ControlConfig("Name", CSamplesKey.SimpleText, false, -1, 2, 30, 70, 20), AttOrder(1)]
        public string PName { get { return Name; } set { Name = value; } }

        [ControlConfig("Maschine-ID", CSamplesKey.SimpleText, false, -1, 2, 30, 70, 20), AttOrder(2)]
        public string PMachineID { get { return MachineID; } set { MachineID = value; } }

        [ControlConfig("Domain", CSamplesKey.SimpleText, false, -1, 3, 30, 70, 20), AttOrder(3)]
        public string PDomain { get { return Domain; } set { Domain = value; } }

        [ControlConfig("Betriebssystem", CSamplesKey.SimpleText, false, -1, 4, 30, 70, 20), AttOrder(4)]
        public string POS { get { return OS; } set { OS = value; } }

        [ControlConfig("Verfallsdatum", CSamplesKey.SimpleCalenderText, false, 1, 5, 30, 70, 20), AttOrder(5)]
        public string PExpirationDate { get { return ExpirationDate.ToString(); } set { ExpirationDate = Convert.ToDateTime( value); } }


        public Machine(string _machineId, string _name, string _domain, string _os, LicenseType _lt) : base()
        {
            MachineID = _machineId;
            Name = _name;
            Domain = _domain;
            OS = _os;

            // temporäres Ablaufdatum setzen
            ExpirationDate = _lt.createDefaultExpirationDate(DateTime.Now);

            // Setting the navigation property links this machine into _lt.Machines through Entity
            // Framework's relationship fixup.
            LicenseType = _lt;
        }

        public Machine() : base()
        {
        }

        /// <summary>
        /// insert the machine into the database
        /// </summary>
        private bool dbAdd(bool _doUpdate)
        {
            try
            {
               DB.getDBModel().Machines.AddObject(this);

               // With _doUpdate false the object is only added to the context, and it stays
               // unsaved until a later DB.updateModel call.
               return _doUpdate ? DB.updateModel() : true;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and turned into false, so callers learn of a
                // failure only through the return value.
                QuaviNor.Helper.showError(ex, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// delete the machine from the database
        /// </summary>
        private bool dbDelete(bool _doUpdate)
        {
            try
            {
                // Löschen
                DB.getDBModel().Machines.DeleteObject(this);

                return _doUpdate ? DB.updateModel() : true;
            }
            catch (Exception ex)
            {
                QuaviNor.Helper.showError(ex);
                return false;
            }
        }

        /// <summary>
        /// tells the parent control about the change
        /// </summary>
        private void tellParent(string _name, object _o)
        {
            if (_parent != null)
            {
                // The method is looked up by name through reflection, so a parent control without
                // a public updateModifiedContents is silently skipped.
                var m = _parent.GetType().GetMethod("updateModifiedContents");
                if (m != null)
                {
                    m.Invoke(_parent, new object[] { _name, _o });
                }
            }
        }

        /// <summary>
        /// records the parent control
        /// </summary>
        public virtual void setParent(Control _c)
        {
            _parent = _c;
        }


        /// <summary>
        /// gets all machines that have the given MachineID 
        /// </summary>
        public static List<Machine> findMachineByMachineID(string _id)
        {
            List<Machine> retVal = new List<Machine>();
            // Loads every machine into memory and compares there, so the comparison is a
            // case-sensitive ordinal string match.
            List<DBModel.Machine> l = DB.getDBModel().Machines.ToList();
            foreach (DBModel.Machine m in l)
            {
                if (m.MachineID == _id)
                {
                    retVal.Add(m);
                }
            }
            return retVal;
        }


        /// <summary>
        /// gets the number of running instances
        /// </summary>
        public static int getRunInstancesNumber(DBModel.LicenseType _lt)
        {
            // Counts the machines linked to _lt in the database; the result is 0 for a licence
            // that has no machines.
            return DB.getDBModel().Machines.Where(_m => _m.LicenseType == _lt).Count();
        }

        /// <summary>
        /// adds a new machine
        /// </summary>
        public static bool addMachine(string _machineId, string _name, string _domain,
            string _os, LicenseType _lt, bool _save)
        {
            Machine m = new Machine(_machineId, _name, _domain, _os, _lt);
            if (_save)
            {
                return m.dbAdd(true);
            }
            else
            {
                return m.dbAdd(false);
            }
        }

        /// <summary>
        /// return information if this machine has a valid license
        /// currently only single and test licenses are considered
        /// </summary>
        public bool hasValidLicense()
        {
            // An exact type comparison is used, so a pool licence, or any subclass of these types,
            // always yields false here.
            bool isTest = (LicenseType.GetType() == typeof(TestLicense));
            bool isSingle = (LicenseType.GetType() == typeof(SingleLicense));
            if (isTest || isSingle)
            {
                // Expiry is exclusive: at exactly ExpirationDate the licence is no longer valid.
                if (DateTime.Now < this.ExpirationDate)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// delete the machine
        /// </summary>
        public bool delete(bool _update)
        {
            return dbDelete(_update);
        }    
        
        /// <summary>
        /// delete the machines from _ms
        /// </summary>
        static public bool deleteMaschines(List<Machine> _ms, bool _doUpdate)
        {
            // Stops at the first deletion that fails, so machines earlier in the list are already
            // marked deleted in the context but not saved yet.
            foreach (Machine m in _ms)
            {
                if(!m.delete( _doUpdate))
                {
                    // returned false, then bail out
                    return false;
                }
            }
            // only do an update at the end (the update routine only changes lines which were changed)
            return DB.updateModel();
        }
    }

    [Serializable]
    [DataContractAttribute(IsReference = true)]
    [EdmEntityType(NamespaceName = "DB", Name = "PoolLicense")]
    [ControlBuilder.UI.Key("PType")]
    public class PoolLicense : LicenseType
    {
        private const string _name = "PoolLicense";

        /// <summary>
        /// Create a new PoolLicense object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="maxStartedInstances">Initial value of the MaxStartedInstances property.</param>
        public static PoolLicense CreatePoolLicense(global::System.Int32 id, global::System.Int32 maxStartedInstances)
        {
            return new PoolLicense
            {
                ID = id,
                MaxStartedInstances = maxStartedInstances,
            };
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 MaxStartedInstances
        {
            get
            {
                return _MaxStartedInstances;
            }
            set
            {
                this.ReportPropertyChanging("MaxStartedInstances");
                _MaxStartedInstances = StructuralObject.SetValidValue(value, "MaxStartedInstances");
                this.ReportPropertyChanged("MaxStartedInstances");
            }
        }
        private Int32 _MaxStartedInstances;

        [ControlConfig("Anzahl Rechner", CSamplesKey.PositiveNumberSimpleText, false, 1, -1, 30, 70, 20), AttOrder(1)]
        public int PMaxStartedInstances { get { return MaxStartedInstances; } set { MaxStartedInstances = value; } }

        public PoolLicense() : base()
        {
        }

        /// <summary>
        /// checks if a machine ist part of the pool
        /// </summary>
        private bool machineExists(Machine _machine)
        {
            // Machines is an EntityCollection and must be loaded before it is read, otherwise it
            // holds only the entities already tracked by the context.
            if (!Machines.IsLoaded)
            {
                Machines.Load();
            }
            // Load has already run here, so the count check only makes the empty case explicit.
            if (Machines == null || Machines.ToList().Count == 0)
            {
                return false;
            }
            foreach (Machine m in Machines)
            {
                // Compares object references, so it only finds the same tracked entity instance,
                // not another Machine with an equal MachineID.
                if (m == _machine)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// prüft, ob die Maschine schon im Pool ist
        /// </summary>
        public override bool canBeUsed(string _machineId, string _name, string _domain, string _os)
        {
            string meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId, _name, _domain, _os });

            bool retVal = false;
            if (!Machines.IsLoaded)
            {
                Machines.Load();
            }
            // ist die Maschine schon im Pool?
            if (Machines.Any(_m => _m.MachineID == _machineId))
            {
                retVal = true;
            }
            
            Logger.logFunctionEnd(meth, retVal);
            return retVal;
        }

        /// <summary>
        /// behandelt die Anmeldung einer Maschine mit einer Pool-Lizenz
        /// </summary>
        public override bool activateLicense(string _machineId, string _name, string _domain, string _os)
        {
            string meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId, _name, _domain, _os });

            bool retVal = false;
            if (!Machines.IsLoaded)
            {
                Machines.Load();
            }
            // ist die Maschine schon im Pool?
            if (Machines.Any(_m => _m.MachineID == _machineId))
            {
                retVal = true;
            }
            else if (Machines.Count < MaxStartedInstances)
            {
                // die Maschine darf gestartet werden
                // -> Maschine in die DB eintragen
                bool ret = Machine.addMachine(_machineId, _name, _domain, _os, this, true);
                if (ret)
                {
                    // noch den Testlizenzyklus für diese Maschine beenden, falls noch offen,
                    // um zu verhindern, dass die Maschine später nochmal als Test-Maschine
                    // identifiziert wird 
                    DBModel.License testl = License.getTestLicenceKey(_machineId, this.License.getLicenseKey(), false);
                    if (testl != null)
                    {
                        if (testl.delete(true, false))
                        {
                            retVal = true;
                        }
                    }
                    else
                    {
                        retVal = true;
                    }
                }
            }

            Logger.logFunctionEnd(meth, retVal);
            return retVal;
        }

        /// <summary>
        /// Gibt die Lizenzart zurück
        /// </summary>
        public override string getTypeName()
        {
            return _name;
        }

        /// <summary>
        /// löscht die Maschine <_machineID> aus der Poollizenz
        /// </summary>
        public bool deleteMachine(string _machineId)
        {
            String meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId});

            bool retVal = false;

            if(!Machines.IsLoaded)
            {
                Machines.Load();
            }
            DBModel.Machine machine = Machines.Where((_m) => { return _m.MachineID == _machineId; }).FirstOrDefault();

            if (machine == null)
            {
                // A machine that is not in the pool counts as success, so calling this twice for
                // the same MachineID is harmless.
                retVal = true; // schon gelöscht, also ist das Ziel erreicht
            }
            else
            {
                // Removing from the collection only detaches the relationship in the context;
                // update() must run afterwards for the change to reach the database.
                Machines.Remove(machine);
                retVal = update();
            }

            Logger.logFunctionEnd(meth, retVal);

            return retVal;
        }

        /// <summary>
        /// gives back the license name
        /// </summary>
        public override string getName()
        {
            return "Pool-Lizenz (" + ID + ")";
        }

        /// <summary>
        /// calculates the expiration date according to the license data
        /// </summary>
        public override DateTime createDefaultExpirationDate(DateTime _start)
        {
            // Pool machines get a fixed span of 10950 days, which is about 30 years, from _start;
            // Machine's constructor passes DateTime.Now.
            return _start.Add(new TimeSpan(10950, 0, 0, 0));
        }


        public override void revertChanges()
        {
            return;
        }

        /// <summary>
        /// change the state of the entity
        /// </summary>
        public override void changeState(System.Data.EntityState _newState)
        {
            DB.getDBModel().ObjectStateManager.ChangeObjectState(this, _newState);
        }


        /// <summary>
        /// records the parent control
        /// </summary>
        public override void setParent(Control _c)
        {
            _parent = _c;
        }

        /// <summary>
        /// shows all fields by converting the whole object into a string
        /// </summary>
        public override string ToString()
        {
            string retVal = "";

            retVal += "ID=>" + ID;
            retVal += ", Lizenztyp=>" + getTypeName();
            retVal += ", Anzahl_Rechner =>" + MaxStartedInstances.ToString();

            return retVal;
        }

        /// <summary>
        /// delete the dependent objects of a licence
        /// </summary>
        /// <returns></returns>
        public override bool deleteDependentObjects()
        {
            return true;
        }
    }

    [Serializable]
    [DataContractAttribute(IsReference = true)]
    [EdmEntityType(NamespaceName = "DB", Name = "SingleLicense")]
    [ControlBuilder.UI.Key("PType")]
    public class SingleLicense : LicenseType
    {
        private const string _name = "SingleLicense";

        /// <summary>
        /// Create a new SingleLicense object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        public static SingleLicense CreateSingleLicense(global::System.Int32 id)
        {
            return new SingleLicense
            {
                ID = id,
            };
        }

        public SingleLicense() : base()
        {
        }

        /// <summary>
        /// checks if a license can be used for activation of the machine, because it is already valid for this machine
        /// </summary>
        public override bool canBeUsed(string _machineId, string _name, string _domain, string _os)
        {
            string meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId, _name, _domain, _os });

            bool retVal = false;
            if (!Machines.IsLoaded)
            {
                Machines.Load();
            }
            // is the machine already in the list?
            if (Machines.Any(_m => _m.MachineID == _machineId))
            {
                // is the expiration date still ahead?
                Machine m = Machines.Where(_m => _m.MachineID == _machineId).First();
                if (m.ExpirationDate > DateTime.Now)
                {
                    retVal = true;
                }
            }

            Logger.logFunctionEnd(meth, retVal);
            return retVal;
        }

        /// <summary>
        /// activates the license if that is possible
        /// </summary>
        public override bool activateLicense(string _machineId, string _name, string _domain, string _os)
        {
            string meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId, _name, _domain, _os });

            bool retVal = false;
            if (!Machines.IsLoaded)
            {
                Machines.Load();
            }
            // is the machine already in the list?
            if (Machines.Any(_m => _m.MachineID == _machineId))
            {
                // is the expiration date still ahead?
                Machine m = Machines.Where(_m => _m.MachineID == _machineId).First();
                if (m.ExpirationDate > DateTime.Now)
                {
                    retVal = true;
                }
            }

            // register the machine if the license is not yet used by any machine
            if (!retVal && Machines.Count == 0)
            {
                bool ret = Machine.addMachine(_machineId, _name, _domain, _os, this, true);
                if (ret)
                {
                    DBModel.License testl = License.getTestLicenceKey(_machineId, this.License.getLicenseKey(), false);
                    if (testl != null)
                    {
                        // noch den Testlizenzzyklus für diese Maschine beenden, falls noch offen,
                        // um zu verhindern, dass die Maschine später nochmal als Test-Maschine
                        // identifiziert wird 
                        if (testl.delete(true, false))
                        {
                            // When an open test licence cycle is ended for this machine, the
                            // result is deliberately false even though the machine was added; the
                            // existing comment ties this to how the caller writes its URL, so
                            // callers must not treat false here as "not registered".
                            retVal = false; // - Das muss "false" sein, damit die Schreibung im URL richtig durchgeführt wird
                        }
                    }
                    else
                    {
                        retVal = true;
                    }
                }
            }

            Logger.logFunctionEnd(meth, retVal);
            return retVal;
        }

        /// <summary>
        /// gives back the license name
        /// </summary>
        public override string getTypeName()
        {
            return _name;
        }

        /// <summary>
        /// gives back the license name
        /// </summary>
        public override string getName()
        {
            return "Single-Lizenz (" + ID + ")";
        }

        /// <summary>
        /// calculates the expiration date according to the license data
        /// </summary>
        public override DateTime createDefaultExpirationDate(DateTime _start)
        {
            // Same fixed 10950-day span as the pool licence; for single licences the real limit is
            // the one-machine rule in activateLicense.
            return _start.Add(new TimeSpan(10950, 0, 0, 0));
        }

        /// <summary>
        /// records the parent control
        /// </summary>
        public override void setParent(Control _c)
        {
            _parent = _c;
        }

        public override void revertChanges()
        {
            return;
        }

        /// <summary>
        /// change the state of the entity
        /// </summary>
        public override void changeState(System.Data.EntityState _newState)
        {
            DB.getDBModel().ObjectStateManager.ChangeObjectState(this, _newState);
        }

        /// <summary>
        /// delete the dependent objects of a licence
        /// </summary>
        /// <returns></returns>
        public override bool deleteDependentObjects()
        {
            return true;
        }

        /// <summary>
        /// shows all fields by converting the whole object into a string
        /// </summary>
        public override string ToString()
        {
            string retVal = "";

            retVal += "ID=>" + ID;
            retVal += ", Lizenztyp=>" + getTypeName();

            return retVal;
        }
    }

    [Serializable]
    [DataContractAttribute(IsReference = true)]
    [EdmEntityType(NamespaceName = "DB", Name = "TestLicense")]
    [ControlBuilder.UI.Key("PType")]
    public class TestLicense : LicenseType
    {
        private const string _name = "TestLicense";

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                this.ReportPropertyChanging("Duration");
                _Duration = StructuralObject.SetValidValue(value, "Duration");
                this.ReportPropertyChanged("Duration");
            }
        }
        private Int32 _Duration;

        /// <summary>
        /// Create a new TestLicense object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="duration">Initial value of the Duration property.</param>
        public static TestLicense CreateTestLicense(global::System.Int32 id, global::System.Int32 duration)
        {
            return new TestLicense
            {
                ID = id,
                Duration = duration,
            };
        }

        /// <summary>
        /// _l must not be null, because its Tool is read here; a null Tool is treated as not
        /// freeware.
        /// </summary>
        public TestLicense(License _l) : base(_l)
        {
            // falls es sich um eine Freeware handelt, dann keine Dauerbegrenzung einstellen
            Tool tool = _l.Tool;
            if ( ( tool != null) && ( tool.IsFreeWare ) )
            {
                Duration = 10950;
            }
            else
            {
                Duration = 10;
            }
        }

        public TestLicense() : base()
        {
        }

        /// <summary>
        /// prüft, ob die Testlizenz benutzt werden kann
        /// diese Lizenzen dürfen nur einmalig benutzt werden
        /// - daher wird hierbei das Ablaufdatum genutzt
        /// </summary>
        public override bool canBeUsed(string _machineId, string _name, string _domain, string _os)
        {
            string meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId, _name, _domain, _os });

            // A test licence can be used only by a machine that is already registered and whose
            // ExpirationDate is still in the future; an unknown machine always gets false.
            bool retVal = false;
            if (!Machines.IsLoaded)
            {
                Machines.Load();
            }
            // ist die Maschine schon bekannt?
            if (Machines.Any(_m => _m.MachineID == _machineId))
            {
                // Ist das Verfallsdatum schon erreicht
                Machine m = Machines.Where(_m => _m.MachineID == _machineId).First();
                if(m.ExpirationDate > DateTime.Now)
                {
                    // gefunden
                    retVal = true;
                }
            }
            Logger.logFunctionEnd(meth, retVal);
            return retVal;
        }

        /// <summary>
        /// behandelt die Anmeldung einer Maschine mit einer test-Lizenz
        /// </summary>
        public override bool activateLicense(string _machineId, string _name, string _domain, string _os)
        {
            string meth = Logger.getMethodFullName(1);
            Logger.logFunctionStart(meth, new object[] { _machineId, _name, _domain, _os });

            // Test licences can never be activated through this path; they are only checked
            // through canBeUsed against machines that are already registered.
            bool retVal = false;
            Logger.logFunctionEnd(meth, retVal);
            return retVal;
        }

        /// <summary>
        /// Gibt die Lizenzart zurück
        /// </summary>
        public override string getTypeName()
        {
            return _name;
        }

        /// <summary>
        /// gives back the license name
        /// </summary>
        public override string getName()
        {
            return "Test-Lizenz (" + ID + ")";
        }

        /// <summary>
        /// calculates the expiration date according to the license data
        /// </summary>
        public override DateTime createDefaultExpirationDate(DateTime _start)
        {
            // Example: Duration 10 with _start 1 March 12:00 gives 11 March 12:00. A Duration of 0
            // expires immediately, so canBeUsed would then return false at once.
            return _start.Add(new TimeSpan(_Duration, 0, 0, 0));
        }


        /// <summary>
        /// records the parent control
        /// </summary>
        public override void setParent(Control _c)
        {
            _parent = _c;
        }

        public override void revertChanges()
        {
            return;
        }

        /// <summary>
        /// shows all fields by converting the whole object into a string
        /// </summary>
        public override string ToString()
        {
            string retVal = "";

            retVal += "ID=>" + ID;
            retVal += ", Lizenztyp=>" + getTypeName();
            retVal += ", Dauer (in Tagen)=>" + Duration.ToString();

            return retVal;
        }

        /// <summary>
        /// assigns a new state to the licence
        /// </summary>
        public override void changeState(EntityState _newState)
        {
            DB.getDBModel().ObjectStateManager.ChangeObjectState(this, _newState);
        }

        public override bool deleteDependentObjects()
        {
            return true;
        }

    }
}
