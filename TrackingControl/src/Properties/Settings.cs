using System.Configuration;

namespace TrackingControl.Properties
{
    /// <summary>
    /// Application settings, read from TrackingControl.exe.config (App.config); each has a default.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// State notification interval (ms).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1000")]
        public int StateInterval
        {
            get { return (int)this["StateInterval"]; }
        }

        /// <summary>
        /// true: this instance also sends the camera list, categories, thumbnails and license state.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool MasterControl
        {
            get { return (bool)this["MasterControl"]; }
        }

        /// <summary>
        /// Sub-image notification interval (ms).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("200")]
        public int ImageInterval
        {
            get { return (int)this["ImageInterval"]; }
        }

        /// <summary>
        /// Timeout of thumbnail requests to cameras (ms).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("3000")]
        public int ThumbnailTimeout
        {
            get { return (int)this["ThumbnailTimeout"]; }
        }
    }
}
