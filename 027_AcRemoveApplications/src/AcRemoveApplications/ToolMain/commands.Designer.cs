namespace AcRemoveApplications.ToolMain {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // mit Hilfe eines Tools wie ResGen oder Visual Studio.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class commands {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal commands() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AcRemoveApplications.ToolMain.commands", typeof(commands).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplications {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplications_Description {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplications_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplications_DescriptionAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplications_DescriptionAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsBatch {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsBatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsBatch_Description {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsBatch_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsBatch_DescriptionAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsBatch_DescriptionAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsBatchAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsBatchAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsStandardConfig {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsStandardConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsStandardConfig_Description {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsStandardConfig_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsStandardConfig_DescriptionAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsStandardConfig_DescriptionAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsStandardConfigAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsStandardConfigAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsUnregister {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsUnregister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsUnregister_Description {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsUnregister_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsUnregister_DescriptionAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsUnregister_DescriptionAEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} ähnelt.
        /// </summary>
        public static string cmdAcRemoveApplicationsUnregisterAEC {
            get {
                return ResourceManager.GetString("cmdAcRemoveApplicationsUnregisterAEC", resourceCulture);
            }
        }
    }
}
