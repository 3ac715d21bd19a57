/*
 * Exposes two read-only application settings, a DB2 connection string and a schema name, through
 * one shared instance that the repositories read on every database call.
 */
namespace CourseManager.Domain.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0" +
        ".0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the instance so that reads from several
        /// threads go through a thread-safe wrapper.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application-scoped and without a setter, so the value comes from the configuration file,
        /// or from the default attribute when the file has none, and cannot be changed at runtime.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Server=db.example:50000;Database=COURSE;UID=DB2ADMIN;PWD=<password>;")]
        public string ConnectionString {
            get {
                return ((string)(this["ConnectionString"]));
            }
        }
        
        /// <summary>
        /// Prefixed to every table name the repositories use, as in Schema + ".Course".
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ADMINISTRATOR")]
        public string Schema {
            get {
                return ((string)(this["Schema"]));
            }
        }
    }
}
