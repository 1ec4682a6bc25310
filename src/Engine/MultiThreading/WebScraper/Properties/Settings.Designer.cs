namespace Engine.MultiThreading.WebScraper.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool UseValidDomainsList {
            get {
                return ((bool)(this["UseValidDomainsList"]));
            }
            set {
                this["UseValidDomainsList"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ValidDomains {
            get {
                return ((string)(this["ValidDomains"]));
            }
            set {
                this["ValidDomains"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ResultCSVEncoding {
            get {
                return ((int)(this["ResultCSVEncoding"]));
            }
            set {
                this["ResultCSVEncoding"] = value;
            }
        }
    }
}
