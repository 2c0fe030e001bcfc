/*
 * Holds the user's simulator choice and one install path per simulator as per-user application
 * settings. A single synchronized instance, reached through Default, serves all callers. Each
 * property reads or writes the settings store under its own name. Values live in memory until the
 * settings are saved.
 */
namespace EvviRex.Utils.FS {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class FsUtilsSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes of the store are locked against
        /// concurrent use; the instance is created once, when the class is first used.
        /// </summary>
        private static FsUtilsSettings defaultInstance = ((FsUtilsSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new FsUtilsSettings())));
        
        public static FsUtilsSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// UserScoped gives each user their own stored value, which can be changed and saved at run
        /// time. Until then, the default attribute's text is converted to the enum member of that
        /// name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MicrosoftFlightSimulatorX")]
        public FsVersion PreferredFsVersion {
            get {
                // The string key must match the declared property name exactly; an unknown key
                // makes the indexer throw SettingsPropertyNotFoundException.
                return ((FsVersion)(this["PreferredFsVersion"]));
            }
            set {
                this["PreferredFsVersion"] = value;
            }
        }
        
        /// <summary>
        /// The path settings all follow one pattern: a per-user string, keyed by the property name,
        /// that holds the attribute's default until a path is set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Fs2004Path {
            get {
                // Returns the stored string as it is; no check is made that the folder exists.
                return ((string)(this["Fs2004Path"]));
            }
            set {
                this["Fs2004Path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FsxPath {
            get {
                return ((string)(this["FsxPath"]));
            }
            set {
                this["FsxPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string P3DPath {
            get {
                return ((string)(this["P3DPath"]));
            }
            set {
                this["P3DPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string P3Dv2Path {
            get {
                return ((string)(this["P3Dv2Path"]));
            }
            set {
                this["P3Dv2Path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string P3Dv3Path {
            get {
                return ((string)(this["P3Dv3Path"]));
            }
            set {
                this["P3Dv3Path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string P3Dv4Path {
            get {
                return ((string)(this["P3Dv4Path"]));
            }
            set {
                this["P3Dv4Path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string P3Dv5Path {
            get {
                return ((string)(this["P3Dv5Path"]));
            }
            set {
                this["P3Dv5Path"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string P3Dv6Path {
            get {
                return ((string)(this["P3Dv6Path"]));
            }
            set {
                this["P3Dv6Path"] = value;
            }
        }
    }
}
