/*
 * Maps a user entity of the model with change-notifying scalar properties, plus a Tools collection
 * reached through the relationship manager. A static cache of all users is loaded lazily from
 * DB.getDBModel(). The P-prefixed properties wrap the entity properties for UI controls described
 * by their attributes. PPassword converts any new password, and PTools turns a replacement list
 * into removals and additions. add and delete register or remove the object in the model and keep
 * the cache in step. They save through DB.updateModel only when asked and log failures.
 */
namespace DBModel
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using ControlBuilder.UI;
    using csExtensions.Security;

    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="DB", Name="User")]
    [Key("PUsername")]
    public class User : EntityObject
    {
        /// <summary>
        /// IsAdmin keeps its default of false, and the password is stored exactly as given, without
        /// createPassword.
        /// </summary>
        public static User CreateUser(int id, string username, string password)
        {
            User user = new User();
            user.ID = id;
            user.Username = username;
            user.Password = password;
            return user;
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int ID
        {
            get
            {
                return this._ID;
            }
            // Notifies the change tracker only when the value differs, so assigning the same ID is
            // not recorded as a change.
            set
            {
                if ((this._ID != value))
                {
                    this.ReportPropertyChanging("ID");
                    this._ID = StructuralObject.SetValidValue(value, "ID");
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        private int _ID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string Username
        {
            get
            {
                return this._Username;
            }
            // Unlike ID, this notifies on every assignment; SetValidValue with isNullable false
            // rejects null by throwing.
            set
            {
                this.ReportPropertyChanging("Username");
                this._Username = StructuralObject.SetValidValue(value, false, "Username");
                this.ReportPropertyChanged("Username");
            }
        }
        private string _Username;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string Password
        {
            get
            {
                return this._Password;
            }
            set
            {
                this.ReportPropertyChanging("Password");
                this._Password = StructuralObject.SetValidValue(value, false, "Password");
                this.ReportPropertyChanged("Password");
            }
        }
        private string _Password;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public bool IsAdmin
        {
            get
            {
                return this._IsAdmin;
            }
            set
            {
                this.ReportPropertyChanging("IsAdmin");
                this._IsAdmin = StructuralObject.SetValidValue(value, "IsAdmin");
                this.ReportPropertyChanged("IsAdmin");
            }
        }
        private bool _IsAdmin;

        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("DB", "UserTool", "Tool")]
        public EntityCollection<Tool> Tools
        {
            get
            {
                // Fetches the Tool collection of the "DB.UserTool" relationship on every read; the
                // setter ignores null and otherwise passes the collection to the relationship
                // manager.
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Tool>("DB.UserTool", "Tool");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Tool>("DB.UserTool", "Tool", value);
                }
            }
        }

        /// <summary>
        /// Null until Data is first read; initData replaces the whole list, while add and delete
        /// change it in place.
        /// </summary>
        private static List<User> _data;

        public static List<User> Data
        {
            get
            {
                if (_data == null)
                    initData();

                return _data;
            }
        }



        #region UI-Relevant Fields

        [ControlConfig("Id", CSamplesKey.SimpleText, false, -1, 1, 30, 70, 20)]
        [AttOrder(0)]
        public int PID 
        { 
            get { return ID; } 
            set { ID = value; } 
        }

        /// <summary>
        /// The ElementSet name matches the static AllUsers property below, which lists the
        /// usernames from Data.
        /// </summary>
        [ControlConfig("Benutzername", CSamplesKey.NotEmptyNewSimpleText, false, 1, 2, 30, 70, 20)]
        [ElementSet("AllUsers")]
        [AttOrder(1)]
        public string PUsername
        {
            get { return Username; }
            set { Username = value; }
        }

        [ControlConfig("Kennwort", CSamplesKey.NotEmptySimplePassword, false, 1, -1, 30, 70, 20)]
        [AttOrder(2)]
        public string PPassword
        {
            get { return Password; }
            // Password holds the converted value, so writing back the value that was read leaves
            // it untouched, while any other text goes through createPassword first. Example: with
            // stored value H, writing H keeps H; writing "secret" stores createPassword("secret").
            set
            {
                if (value != Password) // password has changed
                {
                    value = createPassword(value);
                }
                Password = value;
            }
        }

        [ControlConfig("Administrator", CSamplesKey.SimpleCheckBox, false, 0, -1, 30, 70, 20)]
        [AttOrder(3)]
        public bool PIsAdmin
        {
            get { return IsAdmin; }
            set { IsAdmin = value; }
        }

        [ControlConfig("Tools", CSamplesKey.SimpleListView, false, 0, -1, 30, 70, 20)]
        [AttOrder(4)]
        [ElementSet("AllTools")]
        public List<object> PTools
        {
            // Returns a new list, so editing it does not change Tools until it is assigned back.
            get { return Tools.ToList<object>(); }
            set
            {
                // Each element must be a Tool, or the cast throws before Tools is touched.
                // Whatever getDiffs(before, new) returns is removed and whatever getDiffs(new,
                // before) returns is added. Both are separate lists, so Tools can change while
                // they are looped over.
                List<Tool> toolsBefore = Tools.ToList();
                List<Tool> newTools = new List<Tool>();

                foreach (var v in value)
                    newTools.Add((Tool)v);

                List<Tool> deteltTools = Tool.getDiffs(toolsBefore, newTools);
                List<Tool> addTools = Tool.getDiffs(newTools, toolsBefore);

                foreach (var v in deteltTools)
                    Tools.Remove(v);

                foreach (var v in addTools)
                    Tools.Add(v);
            }
        }
        public static List<Tool> AllTools
        {
            get
            {
                return Tool.Data;
            }
        }

        public static List<string> AllUsers
        {
            get
            {
                return User.Data.Select(_i => _i.Username).ToList();
            }
        }



        #endregion UI-Relevant Fields



        #region DB-Methods

        private static void initData()
        {
            // Queries every user from the model into a new list, so refreshData drops all in-place
            // changes that add and delete made to the old one.
            _data = DB.getDBModel().Users.ToList<User>();
        }

        /// <summary>
        /// Methode um die Liste der Tools als Strings auszugeben.
        /// </summary>
        /// <returns>Liste der Tool-Namen als List<string/></returns>
        private List<string> getStringTools()
        {
            List<string> _return = new List<string>();

            if (Tools.Count == 0)
                return _return;

            foreach(Tool t in Tools)
            {
                _return.Add(t.PCombinedName);
            }

            return _return;
        }

        private void setStringTools(List<string> _strTools)
        {
            Tools = new EntityCollection<Tool>();

            foreach(string s in _strTools)
            {
                var t = Tool.getToolByCombinedName(s);
                if (t != null)
                    Tools.Add(t);
            }
        }

        /// <summary>
        /// Methode um ein neues Objekt zu adden.
        /// </summary>
        /// <param name="_doUpdate">Flag ob vom DBModel ein Updatet gemacht werden soll.</param>
        /// <returns>true wenn erfolgreich, sonst false.</returns>
        private bool dbAdd(bool _doUpdate)
        {
            // AddObject only registers the user with the model, and the row is saved only when
            // _doUpdate is true. Any exception is logged and reported as false.
            try
            {
                DB.getDBModel().Users.AddObject(this);
                if (_doUpdate)
                    return DB.updateModel();
                else
                    return true;
            }
            catch (Exception _exp)
            {
                Logger.writeError(_exp);
                return false;
            }
        }

        private bool dbDelete(bool _doUpdate)
        {
            try
            {
                DB.getDBModel().Users.DeleteObject(this);
                if (_doUpdate)
                    return DB.updateModel();
                else
                    return true;
            }
            catch (Exception _exp)
            {
                Logger.writeError(_exp);
                return false;
            }
        }

        #endregion DB-Methods

        /// <summary>
        /// Methoid um die Daten im Feld Data zu aktualisieren
        /// </summary>
        public static void refreshData()
        {
            initData();
        }

        public static string createPassword(string _pass)
        {
            return csExtensions.Security.md5.ToMD5(_pass, true);
        }

        /// <summary>
        /// Methode um nach einer Aktualisierung einer Eigenschaft das DB-Objekt zu aktualisieren.
        /// </summary>
        /// <returns>True wenn erfogreich, ansonsten false.</returns>
        public bool update()
        {
            // Logs the start with a single null argument and the end with the save result, around
            // one call to DB.updateModel.
            string funcKey = Logger.getMethodFullName();
            Logger.logFunctionStart(funcKey, new object[] { null });

            bool ret = DB.updateModel();

            Logger.logFunctionEnd(funcKey, ret);
            return ret;
        }

        /// <summary>
        /// Methode um dem User ein Tool hinzuzufügen.
        /// </summary>
        /// <param name="_t">Hinzuzufügendes Tool.</param>
        /// <param name="_doUpdate">Muss ein Update gemacht werden.</param>
        /// <returns>True wenn erfolgreich, sonst false.</returns>
        public bool addTool(Tool _t, bool _doUpdate)
        {
            // Contains keeps a tool from being linked twice; with _doUpdate false the ||
            // short-circuits and true is returned without saving.
            if (!Tools.Contains(_t))
                Tools.Add(_t);

            return (!_doUpdate) || update();
        }

        public bool addTools(List<Tool> _ts, bool _doUpdate)
        {
            // Each tool is added without saving, so at most one update runs for the whole list.
            foreach (Tool t in _ts)
                addTool(t, false);

            return (!_doUpdate) || update();
        }

        /// <summary>
        /// Methode um alle User als Admin zurückzugeben.
        /// </summary>
        /// <returns>User-Liste gefiltered auf IsAdmin.</returns>
        public static List<User> getAdmins()
        {
            // Reads Data, so the first call loads the cache from the model.
            return Data.Where(_i => _i.IsAdmin).ToList();
        }





        #region Implements-Features

        /// <summary>
        /// Methode um eine neue Instanz dieser Klasse zurückzugeben.
        /// </summary>
        public static User getNewInstance()
        {
            return new User();
        }

        /// <summary>
        /// Methode um die Benungnung des Objektes zurückzugeben.
        /// </summary>
        public string getBezeichnung()
        {
            return Username;
        }

        /// <summary>
        /// Methode um die einen Löschhinweis des Objektes auszugeben.
        /// </summary>
        public string getDeleteWarning()
        {
            return "";
        }

        /// <summary>
        /// Methode um das Objekt einzufügen / hinzuzufügen.
        /// </summary>
        /// <param name="_doUpdate">Muss ein Update gemacht werden.</param>
        /// <returns>True wenn erfolgreich, sonst false.</returns>
        public bool add(bool _doUpdate)
        {
            string funcKey = Logger.getMethodFullName();
            Logger.logFunctionStart(funcKey, new object[] { _doUpdate });

            bool ret = false;

            // Admins are linked to every tool in Tool.Data right after registration, saving again
            // when _doUpdate is set. Data is read before _data.Add, which loads the cache so _data
            // is not null. The Contains check keeps the user from being listed twice.
            if (dbAdd(_doUpdate))
            {
                if (IsAdmin)
                    addTools(Tool.Data, _doUpdate);

                if(!Data.Contains(this))
                    _data.Add(this);

                ret = true;
            }

            Logger.logFunctionEnd(funcKey, ret);
            return ret;
        }

        /// <summary>
        /// Methode um das Objekt aus der Datenbank zu löschen.
        /// </summary>
        /// <param name="_update">Muss ein Update gemacht werden.</param>
        /// <returns>True wenn erfolgreich, sonst false.</returns>
        public bool delete(bool _update)
        {
            if (!canBeDeleted())
            {
                QuaviNor.Helper.showError("Der Benutzer '" + this.Username + "' kann nicht gelöscht werden!");
                return false;
            }

            // Tools is copied first, since removing from the collection being enumerated would
            // throw; every tool link is cleared before the user itself is deleted.
            List<Tool> tools = Tools.ToList();

            foreach (Tool t in tools)
                Tools.Remove(t);

            bool ret = dbDelete(_update);
            // The cache is changed only if it was loaded before; otherwise the next read of Data
            // loads it anew.
            if (ret && _data != null)
                _data.Remove(this);

            return ret;
        }

        public bool canBeDeleted()
        {
            return true;
        }
        #endregion Implements-Features

        /// <summary>
        /// Example: ID 3, Username "u1" and IsAdmin false give "ID=&gt;3, Benutzername=&gt;u1,
        /// Admin=&gt;False".
        /// </summary>
        public override string ToString()
        {
            string _s = "";

            _s += "ID=>" + this.ID;
            _s += ", Benutzername=>" + this.Username;
            _s += ", Admin=>" + this.IsAdmin;

            return _s;
        }
    }
}
