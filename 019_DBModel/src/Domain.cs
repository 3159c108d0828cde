/*
 * Defines an Entity Framework entity for a domain name with an integer key. It adds PID and PName
 * wrappers whose ControlBuilder attributes describe form fields, plus helpers that add the domain
 * to the shared DB context, validate it, compare it and set its tracked state. A CompanyLicense
 * owns domains through its Domains collection, and addDomain links a new domain to a license
 * before adding it to the context.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace DBModel
{
    [EdmEntityTypeAttribute(NamespaceName="DB", Name="Domain")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [ControlBuilder.UI.Key("PName")]
    public class Domain : EntityObject
    {
        #region Factory-Methode
    
        /// <summary>
        /// Create a new Domain object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static Domain CreateDomain(int id, global::System.String name)
        {
            Domain domain = new Domain();
            domain.ID = id;
            domain.Name = name;
            return domain;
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
                // Change notifications go out only when the key really changes, so setting the
                // same ID again does not mark the entity modified.
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value, "ID");
                    ReportPropertyChanged("ID");
                }
            }
        }
        private global::System.Int32 _ID;
    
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
                // Unlike ID, Name always reports a change, even when set to the same value.
                ReportPropertyChanging("Name");
                // The false argument marks the property non-nullable, so Entity Framework rejects
                // a null name.
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;

        #endregion
        System.Windows.Forms.Control _parent;
        public Domain()
        {

        }
        public Domain(string _name)
            : this()
        {
            // Writes the field directly, so this constructor skips both the null check and change
            // reporting.
            this._Name = _name;
        }
        [ControlBuilder.UI.ControlConfig("Id", ControlBuilder.UI.CSamplesKey.SimpleText, false, -1, 1, 30, 70, 20)]
        [ControlBuilder.UI.AttOrder(0)]
        public int PID
        {
            get
            {
                return this.ID;
            }
            set
            {
                this.ID = value;
            }
        }
        [ControlBuilder.UI.ControlConfig("Name", ControlBuilder.UI.CSamplesKey.SimpleText, false, 1, 2, 30, 70, 20)]
        [ControlBuilder.UI.AttOrder(1)]
        public string PName
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
        bool dbAdd(bool _doUpdate)
        {
            try
            {
                // Adds the entity to the shared context as Added. With _doUpdate true, every
                // pending change in that context is saved, not only this one.
                DB.getDBModel().Domains.AddObject(this);

                return (_doUpdate == true ? DB.updateModel() : true);
            }
            catch (Exception _e)
            {
                // Errors are shown to the user and turned into false.
                QuaviNor.Helper.showError(_e, _e.Message);
                return false;
            }
        }
        bool isValidInstance()
        {
            // A null name, an empty name or a name of only spaces makes the instance invalid.
            if (this.Name == null || this.Name.Trim() == "")
            {
                QuaviNor.Helper.showError("Die Domäne-Instanz ist ungültig!");
                return false;
            }
            return true;
        }
        public static bool addDomain(string _name, CompanyLicense _cl, bool _save)
        {
            // The new domain is first linked to the license's Domains collection, then registered
            // with the context.
            Domain d = new Domain(_name);
            _cl.Domains.Add(d);
            return d.dbAdd(_save);
        }
        public object getValue()
        {
            // Returns null for an invalid instance, so a caller can tell a rejected input from a
            // valid domain.
            if (this.isValidInstance())
                return this;
            return null;
        }
        public void setParent(System.Windows.Forms.Control _c)
        {
            this._parent = _c;
        }
        public override bool Equals(object _d)
        {
            Domain d = _d as Domain;
            if (d == null) return false;
            // Compares the key plus a case-insensitive name, so ID 0 "Example" equals ID 0
            // "EXAMPLE".
            if (this.ID == d.ID && this.Name.ToUpper() == d.Name.ToUpper()) return true;
            return false;
        }
        public bool update()
        {
            return DB.updateModel();
        }
        public static Domain getDummyDomain()
        {
            return new Domain("Platzhalter!");
        }
        public override string ToString()
        {
            string ret = "";
            ret += "ID=>" + this.ID;
            ret += ", Name=>" + this.Name;
            return ret;
        }
        public void changeState(System.Data.EntityState _newState)
        {
            // The entity must be tracked by the current shared context for the state change to
            // apply.
            DB.getDBModel().ObjectStateManager.ChangeObjectState(this, _newState);
        }
    }
}
