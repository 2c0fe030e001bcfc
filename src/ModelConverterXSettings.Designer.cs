namespace EvviRex.ModelConverterX {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class ModelConverterXSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ModelConverterXSettings defaultInstance = ((ModelConverterXSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ModelConverterXSettings())));
        
        public static ModelConverterXSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LicenseId {
            get {
                return ((int)(this["LicenseId"]));
            }
            set {
                this["LicenseId"] = value;
            }
        }
    }
}
