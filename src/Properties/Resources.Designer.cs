namespace EvviRex.ModelConverterX.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("EvviRex.ModelConverterX.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap add {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("add")));
            }
        }
        
        internal static System.Drawing.Bitmap delete {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("delete")));
            }
        }
        
        internal static System.Drawing.Bitmap package_add {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("package_add")));
            }
        }
        
        internal static System.Drawing.Bitmap stop {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("stop")));
            }
        }
        
        internal static System.Drawing.Bitmap plugin_edit {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("plugin_edit")));
            }
        }
        
        internal static System.Drawing.Bitmap toolbarCompare {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("toolbarCompare")));
            }
        }
        
        internal static System.Drawing.Bitmap power_two {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("power_two")));
            }
        }
        
        internal static System.Drawing.Bitmap display_name {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("display_name")));
            }
        }
    }
}
