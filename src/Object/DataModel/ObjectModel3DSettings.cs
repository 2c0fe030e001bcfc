/*
 * Keeps the default image complexity for new placements as a user-scoped application setting, and
 * hands out one shared, thread-synchronized instance through Default.
 */
namespace EvviRex.Object.DataModel {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class ObjectModel3DSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized.
        /// </summary>
        private static ObjectModel3DSettings defaultInstance = ((ObjectModel3DSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ObjectModel3DSettings())));
        
        public static ObjectModel3DSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public ImageComplexity DefaultImageComplexity {
            get {
                // The indexer returns object; without a saved value it yields the declared default
                // "Normal" converted to ImageComplexity.
                return ((ImageComplexity)(this["DefaultImageComplexity"]));
            }
            set {
                this["DefaultImageComplexity"] = value;
            }
        }
    }
}
