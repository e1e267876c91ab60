namespace GarreLix.FileSystem.View.FileSystemVShellDB.Properties {
    
    // Written for the view layer from its callers: DateTimeFormatter reads DateTimeDisplayAs
    // ("local-value", "universal-value"; any other value shows each date in its own kind).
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
    }
}
