namespace GarreLix.FileSystem.VShell.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting01 {
            get {
                return ((string)(this["Setting01"]));
            }
            set {
                this["Setting01"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting02 {
            get {
                return ((string)(this["Setting02"]));
            }
            set {
                this["Setting02"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting03 {
            get {
                return ((string)(this["Setting03"]));
            }
            set {
                this["Setting03"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting04 {
            get {
                return ((string)(this["Setting04"]));
            }
            set {
                this["Setting04"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting05 {
            get {
                return ((string)(this["Setting05"]));
            }
            set {
                this["Setting05"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting06 {
            get {
                return ((string)(this["Setting06"]));
            }
            set {
                this["Setting06"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting07 {
            get {
                return ((string)(this["Setting07"]));
            }
            set {
                this["Setting07"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting08 {
            get {
                return ((string)(this["Setting08"]));
            }
            set {
                this["Setting08"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting09 {
            get {
                return ((string)(this["Setting09"]));
            }
            set {
                this["Setting09"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting10 {
            get {
                return ((string)(this["Setting10"]));
            }
            set {
                this["Setting10"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting11 {
            get {
                return ((string)(this["Setting11"]));
            }
            set {
                this["Setting11"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting12 {
            get {
                return ((string)(this["Setting12"]));
            }
            set {
                this["Setting12"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting13 {
            get {
                return ((string)(this["Setting13"]));
            }
            set {
                this["Setting13"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting14 {
            get {
                return ((string)(this["Setting14"]));
            }
            set {
                this["Setting14"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting15 {
            get {
                return ((string)(this["Setting15"]));
            }
            set {
                this["Setting15"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting16 {
            get {
                return ((string)(this["Setting16"]));
            }
            set {
                this["Setting16"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting17 {
            get {
                return ((string)(this["Setting17"]));
            }
            set {
                this["Setting17"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1220")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting18 {
            get {
                return ((string)(this["Setting18"]));
            }
            set {
                this["Setting18"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting19 {
            get {
                return ((string)(this["Setting19"]));
            }
            set {
                this["Setting19"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting20 {
            get {
                return ((string)(this["Setting20"]));
            }
            set {
                this["Setting20"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting21 {
            get {
                return ((string)(this["Setting21"]));
            }
            set {
                this["Setting21"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting22 {
            get {
                return ((string)(this["Setting22"]));
            }
            set {
                this["Setting22"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting23 {
            get {
                return ((string)(this["Setting23"]));
            }
            set {
                this["Setting23"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting24 {
            get {
                return ((string)(this["Setting24"]));
            }
            set {
                this["Setting24"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("390")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting25 {
            get {
                return ((string)(this["Setting25"]));
            }
            set {
                this["Setting25"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting26 {
            get {
                return ((string)(this["Setting26"]));
            }
            set {
                this["Setting26"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting27 {
            get {
                return ((string)(this["Setting27"]));
            }
            set {
                this["Setting27"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting28 {
            get {
                return ((string)(this["Setting28"]));
            }
            set {
                this["Setting28"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("590")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting29 {
            get {
                return ((string)(this["Setting29"]));
            }
            set {
                this["Setting29"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting30 {
            get {
                return ((string)(this["Setting30"]));
            }
            set {
                this["Setting30"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string InitialDirectory {
            get {
                return ((string)(this["InitialDirectory"]));
            }
            set {
                this["InitialDirectory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public double Setting31 {
            get {
                return ((double)(this["Setting31"]));
            }
            set {
                this["Setting31"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool Setting32 {
            get {
                return ((bool)(this["Setting32"]));
            }
            set {
                this["Setting32"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting33 {
            get {
                return ((string)(this["Setting33"]));
            }
            set {
                this["Setting33"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting34 {
            get {
                return ((string)(this["Setting34"]));
            }
            set {
                this["Setting34"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting35 {
            get {
                return ((string)(this["Setting35"]));
            }
            set {
                this["Setting35"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting36 {
            get {
                return ((string)(this["Setting36"]));
            }
            set {
                this["Setting36"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting37 {
            get {
                return ((string)(this["Setting37"]));
            }
            set {
                this["Setting37"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting38 {
            get {
                return ((string)(this["Setting38"]));
            }
            set {
                this["Setting38"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting39 {
            get {
                return ((string)(this["Setting39"]));
            }
            set {
                this["Setting39"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Setting40 {
            get {
                return ((string)(this["Setting40"]));
            }
            set {
                this["Setting40"] = value;
            }
        }
    }
}
