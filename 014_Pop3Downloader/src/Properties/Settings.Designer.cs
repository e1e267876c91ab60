namespace Pop3Downloader.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "" +
        "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<mailboxes />")]
        public global::System.Xml.XmlDocument _1774135471 {
            get {
                return ((global::System.Xml.XmlDocument)(this["_1774135471"]));
            }
            set {
                this["_1774135471"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("730")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int _1053656412 {
            get {
                return ((int)(this["_1053656412"]));
            }
            set {
                this["_1053656412"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1276")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int _1110422940 {
            get {
                return ((int)(this["_1110422940"]));
            }
            set {
                this["_1110422940"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int _1500847454 {
            get {
                return ((int)(this["_1500847454"]));
            }
            set {
                this["_1500847454"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int _488904230 {
            get {
                return ((int)(this["_488904230"]));
            }
            set {
                this["_488904230"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string __11061191 {
            get {
                return ((string)(this["__11061191"]));
            }
            set {
                this["__11061191"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string __2022556264 {
            get {
                return ((string)(this["__2022556264"]));
            }
            set {
                this["__2022556264"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string __95218587 {
            get {
                return ((string)(this["__95218587"]));
            }
            set {
                this["__95218587"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string _1444058788 {
            get {
                return ((string)(this["_1444058788"]));
            }
            set {
                this["_1444058788"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int __1147243355 {
            get {
                return ((int)(this["__1147243355"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string __1539026370 {
            get {
                return ((string)(this["__1539026370"]));
            }
            set {
                this["__1539026370"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int __1432387363 {
            get {
                return ((int)(this["__1432387363"]));
            }
            set {
                this["__1432387363"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Documents\\Categories.udsz")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string _27559514 {
            get {
                return ((string)(this["_27559514"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool _351854767 {
            get {
                return ((bool)(this["_351854767"]));
            }
            set {
                this["_351854767"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CurrentCulture {
            get {
                return ((string)(this["CurrentCulture"]));
            }
            set {
                this["CurrentCulture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double _1680441448 {
            get {
                return ((double)(this["_1680441448"]));
            }
            set {
                this["_1680441448"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<mailboxes />")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Xml.XmlDocument MailboxesDocument {
            get {
                return ((global::System.Xml.XmlDocument)(this["MailboxesDocument"]));
            }
            set {
                this["MailboxesDocument"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int AutoClosePassphraseMinutes {
            get {
                return ((int)(this["AutoClosePassphraseMinutes"]));
            }
            set {
                this["AutoClosePassphraseMinutes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool AutoHideTopBar {
            get {
                return ((bool)(this["AutoHideTopBar"]));
            }
            set {
                this["AutoHideTopBar"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DocumentHostSettings {
            get {
                return ((string)(this["DocumentHostSettings"]));
            }
            set {
                this["DocumentHostSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool RememberMailboxes {
            get {
                return ((bool)(this["RememberMailboxes"]));
            }
            set {
                this["RememberMailboxes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double TabHeaderAngle {
            get {
                return ((double)(this["TabHeaderAngle"]));
            }
            set {
                this["TabHeaderAngle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ZoomFactor {
            get {
                return ((string)(this["ZoomFactor"]));
            }
            set {
                this["ZoomFactor"] = value;
            }
        }
    }
}
