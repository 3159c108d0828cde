/*
 * Models licence kinds as Entity Framework entities. LicenseType is the base: it has a key, one
 * related License and a collection of Machines, plus virtual hooks for use checks, activation,
 * expiry, deletion and state changes that subclasses override. CompanyLicense adds a Domains
 * collection and authorises a machine when the domain it reports belongs to the licence,
 * registering that machine on first activation. UI edits to domains are recorded in the two
 * staging lists so that revertChanges can undo them. Every database access goes through
 * DB.getDBModel, so the changes of every entity share one context and are saved together by
 * DB.updateModel.
 */
namespace DBModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [EdmEntityTypeAttribute(NamespaceName="DB", Name="LicenseType")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(PoolLicense))]
    [KnownTypeAttribute(typeof(SingleLicense))]
    [KnownTypeAttribute(typeof(CompanyLicense))]
    [KnownTypeAttribute(typeof(TestLicense))]
    [ControlBuilder.UI.Key("PType")]
    public class LicenseType : EntityObject
    {
        #region Konstanten
        /// <summary>
        /// Type names returned by getTypeName overrides; LicenseType itself reports BaseLic's
        /// value.
        /// </summary>
        public const string TestLic = "TestLicense";
        public const string SingleLic = "SingleLicense";
        public const string PoolLic = "PoolLicense";
        public const string CompanyLic = "CompanyLicense";
        public const string BaseLic = "LicenseType";
        #endregion
        #region Factory-Methode
    
        /// <summary>
        /// Create a new LicenseType object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        public static LicenseType CreateLicenseType(int id)
        {
            LicenseType licenseType = new LicenseType();
            licenseType.ID = id;
            return licenseType;
        }

        #endregion
        #region Primitive-Eigenschaften
    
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
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    // Change events fire only for a different key value, so reassigning the same
                    // ID does not mark the entity modified.
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    ReportPropertyChanged("ID");
                }
            }
        }
        private global::System.Int32 _ID;

        #endregion
        #region Navigations-Eigenschaften
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DB", "LicenseLicenseType", "License")]
        public License License
        {
            get
            {
                // Reads the single License at the "License" end of the DB.LicenseLicenseType
                // association through the relationship manager.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("DB.LicenseLicenseType", "License").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("DB.LicenseLicenseType", "License").Value = value;
            }
        }
        
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<License> LicenseReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("DB.LicenseLicenseType", "License");
            }
            set
            {
                // A null assignment is ignored, so the existing reference object is kept.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<License>("DB.LicenseLicenseType", "License", value);
                }
            }
        }
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DB", "LicenseTypeMachine", "Machine")]
        public EntityCollection<Machine> Machines
        {
            get
            {
                // Machines related through DB.LicenseTypeMachine; the collection belongs to the
                // relationship manager, not to a field.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Machine>("DB.LicenseTypeMachine", "Machine");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Machine>("DB.LicenseTypeMachine", "Machine", value);
                }
            }
        }

        #endregion
        /// <summary>
        /// Objects added or removed through the UI since the last reset; revertChanges walks these
        /// to restore the previous state.
        /// </summary>
        protected List<Object> _newlyAddedObjects = new List<Object>();
        protected List<Object> _newlyDeletedObjects = new List<Object>();
        protected System.Windows.Forms.Control _parent;
        /// <summary>
        /// Static cache of all licence types, filled once and then kept for the process; entities
        /// in it stay tied to the context that loaded them.
        /// </summary>
        private static List<LicenseType> _data;
        public LicenseType(License _l) :this()
        {
            this.License = _l;
        }

        public LicenseType()
        {
        }
        bool dbDelete(bool _doUpdate)
        {
            try
            {
                // Marks this entity deleted in the shared context. Only with _doUpdate true is the
                // deletion saved together with all other pending changes.
                DB.getDBModel().LicenseTypes.DeleteObject(this);

                return (_doUpdate == true ? DB.updateModel() : true);
            }
            catch (Exception _e)
            {
                QuaviNor.Helper.showError(_e);
                return false;
            }
        }
        static void initData()
        {
            // ToList runs the query at once, so the cache is a snapshot.
            _data = DB.getDBModel().LicenseTypes.ToList();
        }
        [ControlBuilder.UI.ControlConfig("Id", ControlBuilder.UI.CSamplesKey.SimpleText, false, -1, -1, 30, 70, 20)]
        [ControlBuilder.UI.AttOrder(0)]
        public int PID
        {
            get
            {
                return this.ID;
            }
        }
        [ControlBuilder.UI.ControlConfig("Typ", ControlBuilder.UI.CSamplesKey.SimpleText, true, -1, -1, 30, 70, 20)]
        [ControlBuilder.UI.AttOrder(1)]
        public string PType
        {
            get
            {
                return this.getTypeName();
            }
        }
        public static List<LicenseType> Data
        {
            get
            {
                if (_data == null)
                    initData();
                return _data;
            }
        }
        public virtual bool canBeUsed(string _machineId, string _name, string _domain, string _os)
        {
            // The base type never allows use or activation; only subclasses can grant a machine
            // access.
            return false;
        }
        public virtual bool activateLicense( string _machineId, string _name, string _domain, string _os)
        {
            return false;
        }
        public virtual string getTypeName()
        {
            return "LicenseType";
        }
        public virtual string getName()
        {
            return "NOName";
        }
        public virtual DateTime createDefaultExpirationDate(DateTime _start)
        {
            // The base ignores _start and returns the current time; CompanyLicense overrides this.
            return DateTime.Now;
        }
        public int getRunInstancesNumber()
        {
            // Loads the related machines explicitly when they are not loaded yet, so the count
            // reflects the database.
            if (!Machines.IsLoaded) Machines.Load();
            return Machines.Count;
        }
        public bool delete(bool _update)
        {
            // Dependent objects go first. The base deleteDependentObjects returns false, so a
            // LicenseType whose subclass does not override it is never deleted here.
            if (!deleteDependentObjects()) return false;
            // A copied list lets the machines be deleted without changing the collection being
            // read. They are deleted without saving, and the final save, if any, happens in
            // dbDelete.
            List<Machine> ms = Machines.ToList();
            if (ms != null && ms.Count > 0)
                if (!Machine.deleteMaschines(ms, false))
                    return false;
            return dbDelete(_update);
        }
        public void resetTemporarilyObjectsContainers()
        {
            // New lists replace the old ones, so callers still holding the old lists are not
            // affected.
            this._newlyAddedObjects = new List<object>();
            this._newlyDeletedObjects = new List<object>();
        }
        public virtual void setParent(System.Windows.Forms.Control _c)
        {
            this._parent = _c;
            // Passes the owning control on to every related machine.
            foreach (Machine m in Machines)
                m.setParent(_c); 
        }
        public virtual void revertChanges()
        {
        }
        public virtual bool deleteDependentObjects()
        {
            return false;
        }
        public virtual void changeState(System.Data.EntityState _newState)
        {
        }
        public bool update()
        {
            return DB.updateModel();
        }
        public System.DateTime getExpirationDate()
        {
            if (!Machines.IsLoaded) Machines.Load();
            // Takes the expiration date of the first machine only; with no machines, indexing [0]
            // throws.
            return Machines.ToList()[0].ExpirationDate;
        }
        public bool hatMachine(string _machineId)
        {
            if (Machines.Count == 0)
                return false;
            foreach (Machine mach in Machines)
            {
                // Plain string equality, so a machine ID that differs only in case does not match.
                if (mach.MachineID == _machineId)
                    return true;
            }
            return false;
        }
    }
    [EdmEntityTypeAttribute(NamespaceName="DB", Name="CompanyLicense")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [ControlBuilder.UI.Key("PType")]
    public class CompanyLicense : LicenseType
    {
        #region Konstanten
        /// <summary>
        /// Same value as CompanyLic.
        /// </summary>
        const string _name = CompanyLic;
        #endregion
        #region Factory-Methode
    
        /// <summary>
        /// Create a new CompanyLicense object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        public static CompanyLicense CreateCompanyLicense(global::System.Int32 id)
        {
            CompanyLicense companyLicense = new CompanyLicense();
            companyLicense.ID = id;
            return companyLicense;
        }
        /// <summary>
        /// Set by loadDomains so that the load or placeholder step happens once per instance.
        /// </summary>
        bool _domainsLoaded = false;

        #endregion
        #region Navigations-Eigenschaften
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DB", "CompanyLicenseDomain", "Domain")]
        public EntityCollection<Domain> Domains
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Domain>("DB.CompanyLicenseDomain", "Domain");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Domain>("DB.CompanyLicenseDomain", "Domain", value);
                }
            }
        }

        #endregion
        public CompanyLicense(License _l)
            : this()
        {
            this.License = _l;
        }

        public CompanyLicense()
        {
        }
        [ControlBuilder.UI.ControlConfig("Domains", ControlBuilder.UI.CSamplesKey.SimpleText, false, 1, -1, 30, 70, 20)]
        [ControlBuilder.UI.AttOrder(3)]
        [ControlBuilder.UI.ClassType("ListOfClasses")]
        public List<Domain> PDomains
        {
            get
            {
                // Domains are loaded before copying, so the returned list contains stored domains,
                // or the placeholder when there are none.
                this.loadDomains();
                return this.Domains.ToList();

            }
            set
            {
                // A new collection is assigned before the given domains are added one by one; a
                // null value throws in the loop.
                this.Domains = new EntityCollection<Domain>();
                foreach (Domain d in value)
                {
                    this.Domains.Add(d);
                }
            }
        }

        void tellParent(string _name, object _o)
        {
            if (this._parent != null)
            {
                // Looks up a public method named updateModifiedContents on the parent control by
                // reflection and calls it with the property name and new value. Without a parent,
                // or without such a method, nothing happens.
                System.Reflection.MethodInfo mi = this._parent.GetType().GetMethod("updateModifiedContents");
                if (mi != null)
                    mi.Invoke(this._parent, new object[] { _name, _o });
            }
        }
        private void addDomain(Domain _d)
        {
            // Recorded for revertChanges. Existing domains are loaded first, so the one-time load
            // does not happen after this addition.
            this._newlyAddedObjects.Add(_d);
            this.loadDomains();
            this.Domains.Add(_d);
        }
        private void deleteDomain(Domain _d)
        {
            this._newlyDeletedObjects.Add(_d);
            this.Domains.Remove(_d);
            System.Data.EntityState eState = _d.EntityState;
            // A domain added but never saved is detached, so it is simply dropped. A saved,
            // unchanged one is marked Deleted, so the next save removes its row. Other states are
            // left as they are.
            switch (eState)
            {
                case System.Data.EntityState.Added:
                    _d.changeState(System.Data.EntityState.Detached);
                    break;
                case System.Data.EntityState.Unchanged:
                    _d.changeState(System.Data.EntityState.Deleted);
                    break;
                default:
                    break;
            }
        }
        private void deleteDomains()
        {
            //---> Domains
            if (this.Domains.Count == 0) return;
            // A snapshot is iterated so the loop does not depend on the live collection while
            // states change; each domain is also recorded for revertChanges.
            List<Domain> temp = Domains.ToList();
            int count = temp.Count;
            for (int i = 0; i < count; i++)
            {
                this._newlyDeletedObjects.Add(temp[i]);
                DB.getDBModel().ObjectStateManager.ChangeObjectState(temp[i], System.Data.EntityState.Deleted);
            }
            //<--- Domains END
        }
        public void loadDomains()
        {
            // Runs at most once per instance, and not at all for a detached licence, which has no
            // context to load from.
            if (this._domainsLoaded == true) return;
            if (this.EntityState == System.Data.EntityState.Detached) return;
                // Domains are fetched when some exist but are not loaded yet, and load errors are
                // swallowed. Otherwise (already loaded, or empty) the placeholder from
                // Domain.getDummyDomain is added.
                if (!this.Domains.IsLoaded && this.Domains.Count > 0)
                {
                    try
                    {
                        this.Domains.Load();
                    }
                    catch
                    {
                    }
                }
                else //Domains-Empty-Fix
                    this.Domains.Add(Domain.getDummyDomain());
                // Set even when the load failed, so no second attempt is made on this instance.
                this._domainsLoaded = true;
            
        }

        public override bool canBeUsed(string _machineId, string _name, string _domain, string _os)
        {
            string name = Logger.getMethodFullName(1);
            Logger.logFunctionStart(name, _machineId, _name, _domain, _os);
            bool ret = false;
            // Only the machine ID decides the result; the name, domain and OS are only logged.
            if (!this.Machines.IsLoaded) this.Machines.Load();
            if (this.Machines.Any( _m => _m.MachineID == _machineId))
                ret = true;
            Logger.logFunctionEnd(name, ret);
            return ret;

        }
        public override bool activateLicense(string _machineId, string _name, string _domain, string _os)
        {
            string name = Logger.getMethodFullName(1);
            Logger.logFunctionStart(name, _machineId, _name, _domain, _os);
            // Status
            // Wenn aktiviert true
            bool ret = false;

            if (!this.Machines.IsLoaded) this.Machines.Load();
            // A machine that is already registered is accepted without a domain check.
            if (this.Machines.Any(_m => _m.MachineID == _machineId))
            {
                ret= true;
            }

            else
            {
                if (_domain != null)
                {
                    // Normalised for a case-insensitive match; " example.local " becomes
                    // "EXAMPLE.LOCAL" and matches a stored "example.local". A null or blank domain
                    // leaves the result false.
                    _domain = _domain.Trim().ToUpper();
                    if (_domain != "")
                    {
                        this.loadDomains();
                        if (this.Domains.Any<Domain>(_d => _d.Name.ToUpper() == _domain))
                        {
                            // Registers the machine on this licence and saves at once.
                            bool added = Machine.addMachine(_machineId, _name, _domain, _os, this, true);
                            if (added)
                            {
                                // Testlizenz für die Maschine löschen
                                License _tl = License.getTestLicenceKey(_machineId, this.License.getLicenseKey(), false);
                                // Once the company licence is activated, a test licence for the
                                // same machine and licence key is removed. Activation counts as
                                // successful only if no test licence exists or its deletion
                                // succeeds.
                                if (_tl != null)
                                {
                                    if (_tl.delete(true, false))
                                    {
                                        ret =true ;
                                    }
                                }
                                else 
                                {
                                    ret = true;
                                }
                            }
                        }
                    }
                }
            }
            Logger.logFunctionEnd(name, ret);
            return ret;
        }
        public override string getTypeName()
        {
            return CompanyLic;
        }
        public override System.DateTime createDefaultExpirationDate(DateTime _start)
        {
            // 365 × 30 = 10950 days, about thirty years, since leap days are not counted.
            return _start.Add(new TimeSpan(365 * 30, 0, 0, 0)); // + 30 Jahre
        }
        public override void revertChanges()
        {
            this.loadDomains();
            foreach (object o in this._newlyAddedObjects)
            {
                // Additions are undone by finding the equal domain (same ID and case-insensitive
                // name), removing it from the collection and detaching it from the context.
                if (o.GetType() == typeof(Domain))
                {
                    Domain d1 = (Domain)o;
                    foreach (Domain d2 in this.Domains)
                    {
                        if (d1.Equals(d2))
                        {
                            this.Domains.Remove(d2);
                            d2.changeState(System.Data.EntityState.Detached);
                            break;
                        }
                    }
                }
            }
            foreach (object o in this._newlyDeletedObjects)
            {
                if (o.GetType() == typeof(Domain))
                {
                    Domain d = (Domain)o;
                    // A domain marked Deleted becomes Unchanged again; any other (a dropped,
                    // never-saved one) is marked Added. It is then put back in the collection.
                    d.changeState(d.EntityState == System.Data.EntityState.Deleted ? System.Data.EntityState.Unchanged : System.Data.EntityState.Added);
                    this.Domains.Add(d);
                }
            }
            // The staging lists are emptied, so a second revert does nothing.
            this.resetTemporarilyObjectsContainers();
        }
        public override void changeState(System.Data.EntityState _newState)
        {
            if (this.Domains.Count > 0)
            {
                // A copy is iterated because state changes can alter the related collection. The
                // domains change state first, then the licence itself.
                List<Domain> temp = this.Domains.ToList();
                int count = temp.Count;
                for (int i = 0; i < count; i++)
                {
                    DB.getDBModel().ObjectStateManager.ChangeObjectState(temp[i], _newState);
                }
            }
            DB.getDBModel().ObjectStateManager.ChangeObjectState(this, _newState);
        }
        public override string getName()
        {
            // For ID 7 this gives "Compnay-Lizenz (7)".
            return "Compnay-Lizenz (" + this.ID + ")";
        }
        [ControlBuilder.UI.ButtonConfig("ok", 1, "Domain hinzufügen", ControlBuilder.UI.CSamplesKey.SimpleButtonClick, new string[] { "edit", "create", "none" })]
        public void funcAddDomian()
        {
            License l = new License();
            // The dialog edits a new empty Domain. A null result means nothing usable was entered,
            // and the method stops.
            ControlBuilder.UI.SampleDialogForm sdf = new ControlBuilder.UI.SampleDialogForm("Bitte erstellen Sie eine neue Domäne", new DBModel.Domain());
            sdf.ShowDialog();
            object o = sdf.getValue();
            if (o == null) return;
            Domain d = (Domain)o;
            this.addDomain(d);
            // After adding, the parent control is told that PDomains changed so it can refresh.
            this.tellParent("PDomains", this.Domains);
        }
        [ControlBuilder.UI.ButtonConfig("ok", 2, "Domain löschen", ControlBuilder.UI.CSamplesKey.SimpleButtonClick, new string[] { "edit", "none" })]
        public void funcDeleteDomian()
        {
            this.loadDomains();
            if (this.Domains.Count == 0) return;
            // The user picks from the currently loaded domains, which may include the placeholder.
            ControlBuilder.UI.SampleDialogForm sdf = new ControlBuilder.UI.SampleDialogForm("Domain zum Löschen auswählen", new DBModel.DomainSelector(Domains.ToList()));
            sdf.ShowDialog();
            Domain d = (Domain)sdf.getValue();
            if (d == null) return;
            this.deleteDomain(d);
            this.tellParent("PDomains", this.Domains);
        }
        public override void setParent(System.Windows.Forms.Control _c)
        {
            // Unlike the base, the parent is passed on to the domains, not to the machines.
            this._parent = _c;
            this.loadDomains();
            foreach (Domain _d in this.Domains)
                _d.setParent(_c);
        }
        public bool domainExists(Domain _d)
        {
            this.loadDomains();
            foreach (Domain d in this.Domains)
            {
                // Uses Domain.Equals, so a domain matches on key and case-insensitive name.
                if (_d.Equals(d)) return true;
            }
            return false;
        }
        public override bool Equals(object _l)
        {
            CompanyLicense l = _l as CompanyLicense;
            if (l == null) return false;
            // Licences are equal when the ID matches, the domain counts match and each domain of
            // this licence is found in the other. Both sides are loaded first, so the placeholder
            // can take part in the comparison.
            if (l.ID != this.ID) return false;
            l.loadDomains();
            this.loadDomains();
            if (l.Domains.Count() != this.Domains.Count) return false;
            foreach (Domain d in this.Domains)
            {
                if (!l.domainExists(d))
                {
                    return false;
                }
            }
            return true;
        }
        public override string ToString()
        {
            string ret = "";
            ret += "ID=>" + this.ID;
            ret += ", Lizenztyp=>" + this.getTypeName();
            // Counts whatever the Domains collection holds now; loadDomains is not called here.
            ret += ", Anzahl_Domains =>" + this.Domains.Count.ToString();
            return ret;
        }
        public override bool deleteDependentObjects()
        {
            // Always reports success after marking every domain deleted, so LicenseType.delete
            // goes on to delete machines and the licence.
            this.deleteDomains();
            return true;
        }
    }
}
