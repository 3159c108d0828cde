namespace AcRemoveApplications.PrisaLor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommonRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommonRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AcRemoveApplications.Lizenz.CommonRes", typeof(CommonRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string activationTitle {
            get {
                return ResourceManager.GetString("activationTitle", resourceCulture);
            }
        }
        
        internal static string companyDataSavingError {
            get {
                return ResourceManager.GetString("companyDataSavingError", resourceCulture);
            }
        }
        
        internal static string freewareText {
            get {
                return ResourceManager.GetString("freewareText", resourceCulture);
            }
        }
        
        internal static string licenseError {
            get {
                return ResourceManager.GetString("licenseError", resourceCulture);
            }
        }
        
        internal static string licenseUpdateMsg {
            get {
                return ResourceManager.GetString("licenseUpdateMsg", resourceCulture);
            }
        }
        
        internal static string licenseUpdateTitle {
            get {
                return ResourceManager.GetString("licenseUpdateTitle", resourceCulture);
            }
        }
        
        internal static string needUserDataMsg {
            get {
                return ResourceManager.GetString("needUserDataMsg", resourceCulture);
            }
        }
        
        internal static string needUserDataTitle {
            get {
                return ResourceManager.GetString("needUserDataTitle", resourceCulture);
            }
        }
        
        internal static string newUpdateMsg {
            get {
                return ResourceManager.GetString("newUpdateMsg", resourceCulture);
            }
        }
        
        internal static string noLicenseUpdateMsg {
            get {
                return ResourceManager.GetString("noLicenseUpdateMsg", resourceCulture);
            }
        }
        
        internal static string noUpdateMsg {
            get {
                return ResourceManager.GetString("noUpdateMsg", resourceCulture);
            }
        }
        
        internal static string ReminderFreewareButton {
            get {
                return ResourceManager.GetString("ReminderFreewareButton", resourceCulture);
            }
        }
        
        internal static string ReminderFreewareThankyou {
            get {
                return ResourceManager.GetString("ReminderFreewareThankyou", resourceCulture);
            }
        }
        
        internal static string ReminderFreewareTitle {
            get {
                return ResourceManager.GetString("ReminderFreewareTitle", resourceCulture);
            }
        }
        
        internal static string ReminderFreewareValid {
            get {
                return ResourceManager.GetString("ReminderFreewareValid", resourceCulture);
            }
        }
        
        internal static string ReminderTestwareButton {
            get {
                return ResourceManager.GetString("ReminderTestwareButton", resourceCulture);
            }
        }
        
        internal static string ReminderTestwareThankyou {
            get {
                return ResourceManager.GetString("ReminderTestwareThankyou", resourceCulture);
            }
        }
        
        internal static string ReminderTestwareTitle {
            get {
                return ResourceManager.GetString("ReminderTestwareTitle", resourceCulture);
            }
        }
        
        internal static string ReminderTestwareValid {
            get {
                return ResourceManager.GetString("ReminderTestwareValid", resourceCulture);
            }
        }
        
        internal static string testwareText {
            get {
                return ResourceManager.GetString("testwareText", resourceCulture);
            }
        }
        
        internal static string UpdateTitle {
            get {
                return ResourceManager.GetString("UpdateTitle", resourceCulture);
            }
        }
    }
}
