namespace GarreLix.FileSystem.View.FileSystemVShellDB.Properties {
    
    // Written for the view layer from its callers: DateTimeFormatter reads DateTimeDisplayAs
    // ("local-value", "universal-value"; any other value shows each date in its own kind); SyntaxCodeGen
    // reads the year range of DateParser (defaults: DateTime's range).
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DateTimeDisplayAs {
            get {
                return ((string)(this["DateTimeDisplayAs"]));
            }
            set {
                this["DateTimeDisplayAs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9999")]
        public int DateParserMaxYear {
            get {
                return ((int)(this["DateParserMaxYear"]));
            }
            set {
                this["DateParserMaxYear"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int DateParserMinYear {
            get {
                return ((int)(this["DateParserMinYear"]));
            }
            set {
                this["DateParserMinYear"] = value;
            }
        }
    }
}
