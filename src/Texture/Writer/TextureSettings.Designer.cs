namespace EvviRex.Texture.Writer {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class TextureSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static TextureSettings defaultInstance = ((TextureSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TextureSettings())));
        
        public static TextureSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TopLeft")]
        public global::EvviRex.Texture.Object.TextureOrigin TextureOriginWrite {
            get {
                return ((global::EvviRex.Texture.Object.TextureOrigin)(this["TextureOriginWrite"]));
            }
            set {
                this["TextureOriginWrite"] = value;
            }
        }
    }
}
