namespace ElroLor.Properties {
    
    
    /// <summary>
    /// Benutzereinstellungen: zuletzt gewählte Dateien der UV-Bezeichnungen und der letzte Excel-Ordner.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SR_LastConfigFile {
            get { return ((string)(this["SR_LastConfigFile"])); }
            set { this["SR_LastConfigFile"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SR_LastDatenFile {
            get { return ((string)(this["SR_LastDatenFile"])); }
            set { this["SR_LastDatenFile"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastFolder {
            get { return ((string)(this["LastFolder"])); }
            set { this["LastFolder"] = value; }
        }
    }
}
