/*
 * Keeps one per-user setting, the model file path, stored and read by name through the settings
 * base class, with one shared synchronized instance.
 */
namespace UCEditor.Properties
{
    /// <summary>
    /// The user's settings: the model file opened on start.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that threads can share Default.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string Path
        {
            // The key must match the property name, because the base class registers each setting
            // under its property's name.
            get { return (string)this["Path"]; }
            set { this["Path"] = value; }
        }
    }
}
