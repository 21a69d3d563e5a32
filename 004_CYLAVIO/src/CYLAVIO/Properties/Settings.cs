namespace CYLAVIO.Properties {
    /// <summary>
    ///   The plug-in's user settings: the language and whether the palette was open.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string Language {
            get {
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IsOpen {
            get {
                return ((int)(this["IsOpen"]));
            }
            set {
                this["IsOpen"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IsWasOpen {
            get {
                return ((int)(this["IsWasOpen"]));
            }
            set {
                this["IsWasOpen"] = value;
            }
        }
    }
}
