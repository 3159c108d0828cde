namespace AcRaumdatenZuBauteil.Properties {
    
    
    /// <summary>
    /// Benutzereinstellung: Pfad der Raumdaten-Konfiguration ("" bis zum ersten Lauf).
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
        public string ConfigFile {
            get { return ((string)(this["ConfigFile"])); }
            set { this["ConfigFile"] = value; }
        }
    }
}
