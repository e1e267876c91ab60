// The program's settings: the properties the code reads; the defaults of the keys that 014 shares are 014's.
namespace Galrilix.Network.Emails.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentCulture {
            get { return ((string)(this["CurrentCulture"])); }
            set { this["CurrentCulture"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentBaseSkin {
            get { return ((string)(this["CurrentBaseSkin"])); }
            set { this["CurrentBaseSkin"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTopBarAutoHide {
            get { return ((bool)(this["ShowTopBarAutoHide"])); }
            set { this["ShowTopBarAutoHide"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double EmailContentWidth {
            get { return ((double)(this["EmailContentWidth"])); }
            set { this["EmailContentWidth"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string WebDomainAndAppRoot {
            get { return ((string)(this["WebDomainAndAppRoot"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProductCategory {
            get { return ((string)(this["ProductCategory"])); }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string tskwintitle {
            get { return ((string)(this["tskwintitle"])); }
            set { this["tskwintitle"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool _351854767 {
            get { return ((bool)(this["_351854767"])); }
            set { this["_351854767"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<mailboxes />")]
        public global::System.Xml.XmlDocument _1774135471 {
            get { return ((global::System.Xml.XmlDocument)(this["_1774135471"])); }
            set { this["_1774135471"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public string __1539026370 {
            get { return ((string)(this["__1539026370"])); }
            set { this["__1539026370"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int __1147243355 {
            get { return ((int)(this["__1147243355"])); }
            set { this["__1147243355"] = value; }
        }
    }
}
