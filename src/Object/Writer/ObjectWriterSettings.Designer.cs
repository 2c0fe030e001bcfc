namespace EvviRex.Object.Writer {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class ObjectWriterSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ObjectWriterSettings defaultInstance = ((ObjectWriterSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ObjectWriterSettings())));
        
        public static ObjectWriterSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DrawcallBatching {
            get {
                return ((bool)(this["DrawcallBatching"]));
            }
            set {
                this["DrawcallBatching"] = value;
            }
        }
    }
}
